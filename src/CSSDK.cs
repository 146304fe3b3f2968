using UnityEngine;
using System;
using Prime31;


/// <summary>
/// SDK
/// </summary>
public class CSSDK : MonoBehaviour
{
    public static int s_LoginType = -1;

    public static CSSDK s_instance;
    public bool m_IsShowNews;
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
    /// SDK是否啟用退出界面
    /// </summary>
    /// <param name="IsUesSdkExitCB">回傳是否使用SDK退出界面回傳true開啟SDK退出界面</param>
    public void IsUesSdkExit(Action<bool> IsUesSdkExitCB)
    {
   
    }

    /// <summary>
    /// 一般退出界面
    /// </summary>
    /// <param name="ExitResult"></param>
    public void Exit(Action<bool> ExitResult)
    {
  
    }
    /// <summary>
    /// SDK公告
    /// </summary>
    public void ShowNews()
    {
        if (m_IsShowNews)
        {
            return;
        }
        
        // The flag makes ShowNews a one-shot; nothing here resets it.
        m_IsShowNews = true;
    }
    /// <summary>
    /// SDK切換帳號
    /// </summary>
    /// <param name="onLoginSDKResult"></param>
    public void Change(Action<string> onLoginSDKResult)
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
    public void SaveRoleInfo(bool IsNew)
    {
    }

    /// <summary>
    /// 玩家中心
    /// </summary>
    public void ShowAmountCenter()
    {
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
        // Calls less than 1 s after the last accepted one are ignored. No login takes place and
        // the callback is never invoked.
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
        // Reports success at once, with no SDK involved.
        onLogoutSDKResult(true);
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
        // Reports the queried IDs as found straight away, without a store lookup.
        CSIAPManager.ClientQueryProductListSucceeded(productIdentifiers);
    }

    /// <summary>
    /// 付款
    /// </summary>
    /// <param name="ID">商品ID</param>
    public void Pay(string ID)
    {
        // The ID is only stored; completion depends on an external PayResult call.
        m_ProductIdentifier = ID;
    }

    /// <summary>
    /// SDK付款回傳
    /// </summary>
    /// <param name="transactionIdentifier">訂單ID</param>
    public void PayResult(string transactionIdentifier,string extrasParams)
    {
        m_extrasParams = extrasParams;
        // Pairs the last ID passed to Pay with this order, so two overlapping payments would
        // report the later product.
        CSIAPManager.onPayResult(m_ProductIdentifier, transactionIdentifier);
    }
   
    /// <summary>
    /// 顯示管理工具
    /// </summary>
    public void SetToolBarVisible(bool IsVisible)
    {

    }
    public int GetChannelType()
    {
        return CSDataManager.s_instance.m_SDKLoginType;
    }
    public bool IsShowCustomerCenter()
    {
        // Always false, so customer-service entry points stay hidden.
        return false;
    }
}
