/*
 * Handles the plus buttons on the info bar for general coins, virtual currency and AP; m_Type
 * chooses which one each instance is. Start hides a coin button when its feature is off. Each
 * click opens the matching exchange, purchase or AP dialog unless the lock checked for it is
 * active.
 */
using UnityEngine;

/// <summary>
/// 基本資訊列的按鈕相關細節
/// </summary>
public class CSInterfaceBasicInfoButton : MonoBehaviour
{

    #region custom data type
    private enum ButtonType
    {
        COIN_G,             // 一般金幣
        COIN_V,             // 虛擬貨幣
        AP,                 // 體力
    }
    #endregion

    #region public  Inspector

    [SerializeField]
    private ButtonType m_Type;
    [SerializeField]
    private UIButton m_Button;
    #endregion

    #region Unity base function

    void Start()
    {
        // AP buttons are left as authored; only the two coin types are filtered here.
        if (m_Type == ButtonType.COIN_G)
        {
            m_Button.gameObject.SetActive(CSSceneManager.s_instance.m_IsChangeCoin);
        }
        else if (m_Type == ButtonType.COIN_V)
        {
            if (!CSIAPManager.instance.m_IsUseIAP)
            {
                m_Button.gameObject.SetActive(false);
            }

        }
    }
    #endregion

    #region Click Evnet

    public void ClickAddCoinGeneral()
    {
        // The tutorial step advances on every tap, even when the exchange lock keeps the UI from
        // opening.
        CSTutorialManager.Instance.Click(float.MaxValue);
        CSTutorialManager.Instance.DoTutorial(null);

        if (!CSDatabase.instance.GetLockResult(CSDatabase.LockType.ExchangeCoin))
        {
            CSUIsManager.s_LoadChildUI("InterfaceChangeCoin");
        }
    }

    public void ClickAddCoinVirtual()
    {
        // Both this and ClickAddAP are gated by the BattleAI lock type.
        if (!CSDatabase.instance.GetLockResult(CSDatabase.LockType.BattleAI))
        {
            CSUIsManager.s_Load_IAP();
        }
    }

    public void ClickAddAP() 
    {
        if (!CSDatabase.instance.GetLockResult(CSDatabase.LockType.BattleAI))
        {
            CSMessageChooseAP.s_instance.OnMessageDisplay(null);
        }
    }

    #endregion
}
