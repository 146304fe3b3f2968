using UnityEngine;
using System;

/// <summary>
/// SDK
/// </summary>
public class CSSDK_IOS : MonoBehaviour
{
    
    public static int s_LoginType = -1;
    
    public static CSSDK_IOS s_instance;
    float m_ClickTime;

    string m_ProductIdentifier;
    public string m_extrasParams;

    void Awake()
    {
        s_instance = this;
    }

    void Start()
    {
    }

    /// <summary>
    /// SDK取得是否為快速登入
    /// </summary>
    /// <returns>1=快速登入</returns>
    public int IsUseQuickSdk()
    {
        // Always 0, meaning quick login is never used.
        return 0;
    }


    /// <summary>
    /// 存取角色資料
    /// </summary>
    public void SaveRoleInfo()
    {
    }

    /// <summary>
    /// 會員中心
    /// </summary>
    public void ShowAmountCenter()
    {
    }

    /// <summary>
    /// 是否顯示會員中心
    /// </summary>
    /// <returns></returns>
    public bool IsShowUserCenter()
    {
        // All IsShow methods return false, so these features stay hidden.
        return false;
    }

    /// <summary>
    /// 顯示客服
    /// </summary>
    public void ShowCustomerService()
    {
    }

    /// <summary>
    /// 是否顯示客服
    /// </summary>
    /// <returns></returns>
    public bool IsShowCustomerCenter()
    {
        return false;
    }

    /// <summary>
    /// 顯示論壇
    /// </summary>
    public void ShowBBS()
    {
    }

    /// <summary>
    /// 是否顯示論壇
    /// </summary>
    /// <returns></returns>
    public bool IsShowBBS()
    {
        return false;
    }

    public int GetLoginType()
    {
        return CSDataManager.s_instance.m_SDKLoginType;
    }

    /// <summary>
    /// 登入
    /// </summary>
    public void Login(Action<string> onLoginSDKResult)
    {
        // Same 1 s guard as the other SDK class; the callback is never called.
        if (Time.realtimeSinceStartup - m_ClickTime < 1)
        {
            return;
        }
        m_ClickTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// SDK登出
    /// </summary>
    public void Logout(Action<bool> onLogoutSDKResult)
    {
    }

    /// <summary>
    /// 初始化商店連線
    /// </summary>
    public void InitIAP()
    {
        CSIAPManager.BillingSupportedEvent();
    }

    /// <summary>
    /// 查詢商品資訊
    /// </summary>
    /// <param name="productIdentifiers">商品 ID 陣列</param>
    public void QueryProductList(string[] productIdentifiers)
    {
        CSIAPManager.ClientQueryProductListSucceeded(productIdentifiers);
    }

    /// <summary>
    /// 付款
    /// </summary>
    /// <param name="ID">商品ID</param>
    public void Pay(string ID)
    {
        m_ProductIdentifier = ID;
    }

    /// <summary>
    /// SDK付款回傳
    /// </summary>
    /// <param name="transactionIdentifier">訂單ID</param>
    public void PayResult(string transactionIdentifier, string extrasParams)
    {
        // Only stores extrasParams. Unlike the other SDK class, CSIAPManager is not told about the
        // payment.
        m_extrasParams = extrasParams;
    }

    /// <summary>
    /// 顯示管理工具
    /// </summary>
    public void SetToolBarVisible(bool IsVisible)
    {
    }

    /// <summary>
    /// 暫停遊戲
    /// </summary>
    public void Pause()
    {
    }

    public int GetChannelType()
    {
        // Always 0, unlike GetLoginType, which reads the saved login type.
        return 0;
    }
}
