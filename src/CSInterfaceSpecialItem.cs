/*
 * Fills one special-chapter card with its cost, chapter icon, difficulty icon and difficulty
 * label. It greys the card when the player's level is below the chapter's unlock level. Clicking
 * repeats that level check: a locked card shows a requirement message for three seconds, and an
 * unlocked card hands its chapter back to CSInterfaceSpecial.Click.
 */
using UnityEngine;
using System;

public class CSInterfaceSpecialItem : MonoBehaviour
{
    /// <summary>
    /// Indexed by m_Mode. Index 0 gives an empty sprite name.
    /// </summary>
    public static string[] s_DifficultyWord = { string.Empty, "I_word", "II_word", "III_word", "IV_word" };

    [SerializeField]
    UILabel m_Difficulty;
    [SerializeField]
    UILabel m_Cost;

    [SerializeField]
    UISprite m_Icom;
    [SerializeField]
    UISprite m_DifficultyIcon;

    [SerializeField]
    UISprite[] m_GraySprite;

    CSInterfaceSpecial m_InterfaceSpecial;
    CSDatabase.ChapterInfo m_Data;

    [SerializeField]
    Color m_GrayColor = new Color(0.50980395f, 0.50980395f, 0.50980395f);

    public void SetData(CSInterfaceSpecial InterfaceSpecial, CSDatabase.ChapterInfo Data)
    {
        m_InterfaceSpecial = InterfaceSpecial;
        m_Data = Data;

        m_Cost.text = m_Data.m_AP_Need.ToString();
        m_Icom.spriteName = "H_button_0" + m_Data.m_Chapter;

        // Sections above 4 get an empty sprite name. Otherwise m_Mode selects the numeral sprite,
        // so m_Mode must lie between 0 and 4.
        if (m_Data.m_Section <= 4)
        { m_DifficultyIcon.spriteName = s_DifficultyWord[m_Data.m_Mode]; }
        else
        { m_DifficultyIcon.spriteName = string.Empty; }
        m_DifficultyIcon.MakePixelPerfect();

        m_Difficulty.text = Localization.Get("SpecialDifficulty_" + m_Data.m_Mode);

        // 不能攻擊
        if (CSDataCenter.m_PKHallRoad.LV < m_Data.m_UnlockLv)
        {
            foreach (UISprite Obj in m_GraySprite)
            { Obj.color = Color.black; }

            m_Difficulty.color = m_GrayColor;
        }
    }

    void OnClick()
    {
        CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
        CSTutorialManager.Instance.Click(float.MaxValue);
        CSTutorialManager.Instance.DoTutorial(null);
        // The lock check is repeated on click, so a locked card can never open the chapter even
        // though it still receives clicks.
        if (CSDataCenter.m_PKHallRoad.LV < m_Data.m_UnlockLv)
        {
            string Content = Localization.Get("Gym Lv Req:");
            string Unlock = Localization.Get("Unlock");
            // The level sits between the two localized phrases, colored with CSMessage.s_Color and
            // closed by [-].
            string Message = String.Format("{0} {1} {2}", Content, CSMessage.s_Color + m_Data.m_UnlockLv + "[-]", Unlock);
            CSMessageDisplay.s_instance.OnMessageDisplay(Message, 3.0f);
        }
        else
        { m_InterfaceSpecial.Click(m_Data); }
    }
}
