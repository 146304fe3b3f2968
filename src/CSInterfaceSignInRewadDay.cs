/*
 * Shows one day of the sign-in calendar with its reward item, marking days already claimed and
 * highlighting the current day to claim. SetData fills and activates the slot. ClickGet plays the
 * claim animation; when it ends, the slot is masked and the owner's callback runs.
 */
using UnityEngine;

public class CSInterfaceSignInRewadDay : MonoBehaviour
{
    [SerializeField] private UILabel m_Day;
    [SerializeField] private UISprite m_BackGround;
    [SerializeField] private UISprite m_GetIcon;
    [SerializeField] private UISprite m_Mask;
    [SerializeField] private GameObject m_ItemObjectAttach;
    public string m_ItemID;
    public int m_ItemAmount;
    public int m_Index;
    private System.Action m_GetCallBack;

    private void Awake()
    {
        // Slots start hidden and appear only when SetData fills them, so unused slots in a row
        // stay invisible.
        this.gameObject.SetActive(false);
    }
    public void SetData(GameObject ItemPrefab , int Index , string ItemID , int ItemAmount)
    {
        this.gameObject.SetActive(true);
        m_Index = Index;
        m_ItemID = ItemID;
        m_ItemAmount = ItemAmount;
        m_Day.text = Index.ToString();
        // Days up to the accumulated sign-in count are shown as claimed, with icon and mask.
        if(Index <= CSDataCenter.s_instance.m_AccSignIn)
        {
            m_GetIcon.gameObject.SetActive(true);
            m_Mask.gameObject.SetActive(true);
        }
        else
        {
            m_GetIcon.gameObject.SetActive(false);
            m_Mask.gameObject.SetActive(false);
        }
        CSItemObject Script = CSItemObject.CloneAndSetObject(null, ItemPrefab , m_ItemObjectAttach,false);
        Script.m_ShowInit = true;
        Script.SetData(m_ItemID , m_ItemAmount,null,CSMessageItem.s_instance.OverItem,true,false,false);
        Script.m_Amount.text = m_ItemAmount.ToString();
        Script.NotShowEquipAmount();
        bool isToday = false;
        // The day to highlight depends on whether a claim is still open: with m_AccSignIn 3 it is
        // day 4 if a claim can still be made, otherwise day 3.
        if(CSDataCenter.s_instance.m_SignInCanGet == false)
        {
            if(Index == CSDataCenter.s_instance.m_AccSignIn)
            {
                isToday = true;
            }
        }
        else
        {
            if(Index == CSDataCenter.s_instance.m_AccSignIn + 1)
            {
                isToday = true;
            }
        }
        if(isToday)
        {
            m_BackGround.color = new Color(100f/255,1f,1f);
        }
    }
    public void ClickGet(System.Action GetCallBack)
    {
        m_GetCallBack = GetCallBack;
        m_GetIcon.gameObject.SetActive(true);
        // The get icon animates in, and GetFinish runs when the animation completes.
        CSCommonFunctionScript.AlphaAndScale(m_GetIcon, 0, 3, 0.2f , Holoville.HOTween.EaseType.Linear , GetFinish);
    }
    private void GetFinish()
    {
        // The mask is applied only after the animation, then the stored callback runs if one was
        // given.
        m_Mask.gameObject.SetActive(true);
        if(m_GetCallBack != null)
        {
            m_GetCallBack.Invoke();
        }
    }
}
