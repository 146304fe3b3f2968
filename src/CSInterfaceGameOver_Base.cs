/*
 * Base for the end-of-battle panels, one per GameOverType, and InitPanel keeps only the panel
 * whose type matches active. On Start it spawns the attached animation, hides the rank
 * description, records a win or loss interaction for the chapter type, runs the subclass Init hook
 * and plays the result effect. That effect's end callback, PlayEnd, opens the button box. Leave
 * resets the time scale, hides the box and camera and hands the target UI name to the game
 * manager, and subclasses extend Init and Leave.
 */
using System;
using UnityEngine;

public class CSInterfaceGameOver_Base : MonoBehaviour
{
    /// <summary>
    /// Rank letters are indexed by evaluate value, so 0 reads F and 1 reads S.
    /// </summary>
    public static string[] s_EvaluateScore = new string[] { "F", "S", "A", "B", "C", "D" };

    [SerializeField]
    private GameOverType m_Type;
    [SerializeField]
    private GameObject m_Box;
    [SerializeField]
    private CSPlayEffect m_Effect;
    [SerializeField]
    private CSEffect_Animation m_Effect_Attach;
    [SerializeField]
    private GameObject m_Effect_Clone;
    [SerializeField]
    private UISprite[] m_RankWord;
    [SerializeField]
    private UISprite[] m_Star;
    [SerializeField]
    private GameObject m_EvaluateDescription;
    [SerializeField]
    private UILabel m_EvaluateDescriptionText;

    [SerializeField]
    private Camera m_SmoothMoveCamera;

    #region Unity methods

    private void Awake()
    {
        HideBox();
    }

    public void HideBox()
    {
        m_Box.SetActive(false);
    }

    public void InitPanel(GameOverType Type)
    {
        // Every panel receives the same call, and only the matching one stays active.
        if (m_Type == Type)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void Start()
    {
        CSCommonFunctionScript.InstantiateUIAnimation(m_Effect_Attach, m_Effect_Clone, true);
        IconRelease();
        SetRoleInteractive();
        Init();
        m_Effect.Play(PlayEnd, false, float.MaxValue, false);
    }

    #endregion Unity methods

    public virtual void Init()
    {
    }

    public void InitRank()
    {
        // Only the first three evaluations get a rank sprite; for example, value 2 sets UI_RankA.
        for (int index = 0; index < 3; index++)
        {
            m_RankWord[index].spriteName = "UI_Rank" + s_EvaluateScore[CSGameManager.s_instance.m_GameEvaluate[index]];
            m_RankWord[index].MakePixelPerfect();
        }
        int starIndex = 0;
        // Stars follow every evaluation, so m_Star needs an entry for each. A star is shown only
        // for S or A, which are values 1 and 2.
        foreach (int star in CSGameManager.s_instance.m_GameEvaluate)
        {
            if ((star == 1) || (star == 2))
            {
                m_Star[starIndex].gameObject.SetActive(true);
            }
            else
            {
                m_Star[starIndex].gameObject.SetActive(false);
            }
            starIndex++;
        }
    }

    private void SetRoleInteractive()
    {
        int type;
        // A loss records 0 and a win records 1. Chapter types not listed record nothing, and PVP
        // and NPC count as Battle.
        if (CSInterfaceGame.s_IsWin == false)
        {
            type = 0;
        }
        else
        {
            type = 1;
        }
        if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml)
        {
            CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Battle, type, CSRoleInteractiveLoc.Null);
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.OutSide)
        {
            CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.OutSide, type, CSRoleInteractiveLoc.Null);
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Special)
        {
            CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Special, type, CSRoleInteractiveLoc.Null);
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.PVP)
        {
            CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Battle, type, CSRoleInteractiveLoc.Null);
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.NPC)
        {
            CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Battle, type, CSRoleInteractiveLoc.Null);
        }
    }

    public void ClickNext()
    {
        m_Box.SetActive(false);
        Leave(true, string.Empty);
    }

    public void PlayEnd()
    {
        m_Box.SetActive(true);
    }

    public virtual void Leave(bool FrontUI, string targetUIName = "")
    {
        // The time scale is set back to 1 before the game manager handles the leave.
        CSSceneManager.s_instance.TimeScaleController(1f);
        m_Box.SetActive(false);
        m_SmoothMoveCamera.gameObject.SetActive(false);
        CSGameManager.s_instance.OnGameLeaveEvent(targetUIName);
    }

    public void IconPress_0()
    {
        // The three icons map to description keys 1 to 3, so IconPress_1 shows Evaluate2 in green
        // above Evaluate2D in white.
        IconPress("1");
    }

    public void IconPress_1()
    {
        IconPress("2");
    }

    public void IconPress_2()
    {
        IconPress("3");
    }

    private void IconPress(string Index)
    {
        m_EvaluateDescription.SetActive(true);
        string str = "[00FF00]" + Localization.Get("Evaluate" + Index) + "[-]\n";
        str = str + "[FFFFFF]" + Localization.Get("Evaluate" + Index + "D") + "[-]";
        m_EvaluateDescriptionText.text = str;
    }

    private void IconRelease()
    {
        m_EvaluateDescription.SetActive(false);
    }
}
