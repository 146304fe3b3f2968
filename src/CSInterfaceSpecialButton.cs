/*
 * Marks one special-type button as open or closed. It looks for a matching chapter type and
 * sub-type in CSDataCenter's open-chapter list and tints the icon white when open or black when
 * closed. Clicking an open button asks the owning CSInterfaceSpecial to show its type. Pressing a
 * closed button instead shows a popup listing the deduplicated rewards of all its chapters and the
 * weekdays it opens.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CSInterfaceSpecialButton : MonoBehaviour
{
    [SerializeField]
    CSInterfaceSpecial m_InterfaceSpecial;
    [SerializeField]
    UISprite m_Icon;
    [SerializeField]
    UILabel m_Text;
    [SerializeField]
    CSDatabase.CSChapterType m_ChapterType;
    [SerializeField]
    CSDatabase.CSSpecialType m_Type;
    [SerializeField]
    DayOfWeek[] m_OpenDay;

    public bool m_IsCanUse = true;

    // Awake
    void Awake()
    {
        Init();
    }

    /// <summary>
    /// Runs from Awake and again from CSInterfaceSpecial.Init. An empty open-chapter list leaves
    /// the button closed.
    /// </summary>
    public void Init()
    {
        List<CSDatabase.WeekInfo> Week = CSDataCenter.s_instance.m_OpenChapter;
        foreach (CSDatabase.WeekInfo Data in Week)
        {     
            if (Data.m_Type == (int)m_ChapterType && Data.m_SubType == (int)m_Type)
            {
                SetUse(true);
                return;
            }
        }
        SetUse(false);
    }

    public CSDatabase.CSSpecialType GetButtonType()
    {
        return m_Type;
    }

    void SetUse(bool IsCanUse)
    {
        m_IsCanUse = IsCanUse;
        if (m_IsCanUse)
        { m_Icon.color = Color.white; }
        else
        { m_Icon.color = Color.black; }
    }

    void OnClick()
    {
        CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
        // 重複點擊
        if (m_InterfaceSpecial.m_NowType == m_Type)
        { return; }

        // A closed button does nothing on click; its feedback comes from OnPress instead.
        if (m_IsCanUse)
        { m_InterfaceSpecial.Show(m_Type); }
    }

    /// <summary>
    /// NGUI calls this with true on press and false on release. Open buttons ignore it, and a
    /// release hides the popup.
    /// </summary>
    void OnPress(bool IsOver)
    {
        if (m_IsCanUse)
        { return; }

        if (IsOver == false)
        { CSMessageMultiItem.s_instance.OnMessageHide(); }
        else
        {
            ArrayList Data = CSDatabase.instance.GetChapterData(m_ChapterType, (int)m_Type);

            ArrayList Items = new ArrayList();
            foreach (CSDatabase.ChapterInfo Obj in Data)
            {
                List<CSDatabase.RewardInfo> Reward = CSDatabase.instance.GetChapterRewardOfIconById(Obj.m_ID);
                foreach (CSDatabase.RewardInfo Reward_Obj in Reward)
                {
                    // Rewards are deduplicated by m_ID across all chapters, keeping the first one
                    // seen. If two chapters both give reward 5, it is listed once.
                    bool IsHave = false;
                    foreach (CSDatabase.RewardInfo Check_Obj in Items)
                    {
                        if (Check_Obj.m_ID == Reward_Obj.m_ID)
                        { IsHave = true; }
                    }
                    if (IsHave)
                    { continue; }

                    Items.Add(Reward_Obj);
                }
            }

            string Message = Localization.Get("Message_OpenTime");
            string Need = string.Empty;
            List<DayOfWeek> Days = CSDatabase.instance.GetChapterOpen((int)m_ChapterType, (int)m_Type);
            // Day names are joined with the ideographic comma, so two days give "A、B". Each name
            // is looked up as Message_OpenTime followed by the enum name, such as
            // Message_OpenTimeMonday.
            foreach (DayOfWeek Obj in Days)
            {
                if (Need != string.Empty)
                { Need += "、"; }
                Need += Localization.Get("Message_OpenTime" + Obj);
            }
            Message = Message.Replace("##", Need);

            CSMessageMultiItem.s_instance.OnMessageDisplay(m_Text.text, Message, Items);
        }
    }
}
