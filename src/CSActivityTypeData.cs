using UnityEngine;

/// <summary>
/// One row of activity-type settings.
/// </summary>
public class CSActivityTypeData
{
    public int m_ID;    // 流水號
    public string m_ShowReward;  //顯示順序
    public string m_ShowBar;  //顯示順序
    public int m_GetButton;  // 領獎按鈕
    public string m_Button;  // 開啟按鈕名稱
    public string m_Interface;  // 開啟介面名稱
    public int m_Open;  // 啟用開啟機制
    public string m_Icon;   // 活動類型Icon
    public string m_InterfaceSubType;  // 子介面名稱
    public ActivityType m_Type; // 類型
    /// <summary>
    /// With no lock condition set, the interface has no opening lock.
    /// </summary>
    public CSDatabase.LockType m_LockType = CSDatabase.LockType.None;     // 開啟介面條件機制
}
