/*
 * Pops up the reward just claimed from sign-in, with its item icon and amount, and plays an effect
 * before its close button appears. ShowReward opens the popup; ClickClose plays the closing effect
 * and then deactivates the object.
 */
using UnityEngine;

public class CSInterfaceSignInRewardMessage : MonoBehaviour
{
    [SerializeField] UIPanel m_Panel; 
    [SerializeField] private GameObject m_ItemObjectAttach;
    [SerializeField] private UILabel m_ItemAmount;
    [SerializeField] private CSPlayEffect m_Effect;
    [SerializeField] private GameObject m_Button;
    [SerializeField] private GameObject m_ItemPrefab;

    public void ShowReward(CSDatabase.RewardInfo Data)
    {
        this.gameObject.SetActive(true);
        CSUIsManager.s_PanelEffect(m_Panel, true);
        // The button stays hidden until the effect's callback ShowFinish runs, so the popup can be
        // closed only after the effect.
        m_Button.gameObject.SetActive(false);
        CSItemObject Script = CSItemObject.CloneAndSetObject(null, m_ItemPrefab , m_ItemObjectAttach,false);
        Script.ShowNewJigsawNumber(Data , false , CSMessageItem.s_instance.OverItem);
        // The amount is shown with an x prefix, e.g. "x5".
        m_ItemAmount.text = "x" +Data.m_Amount;
        m_Effect.Play(ShowFinish);
    }
    private void ShowFinish()
    {
        m_Button.gameObject.SetActive(true);
    }
    public void ClickClose()
    {
        CSUIsManager.s_PanelEffect(m_Panel, false, CloseFinish);
    }
    public void CloseFinish()
    {
      this.gameObject.SetActive(false);
    }
}
