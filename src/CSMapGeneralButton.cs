/*
 * Shows one chapter node on the general map: its icon, highlight, arrows, evaluation stars, anger
 * percentage and whether it can be clicked. Show either blanks the node for null data or stores
 * the chapter and fetches the last level from the map interface. It then runs ShowMapButton for
 * appearance and clickability, and ShowmEvaluate for stars. SetCanClick ties the tint to the
 * collider. ClickItem writes a boss difficulty to PlayerPrefs and hands the chapter to the map
 * interface. Awake must run before Show, because it records the base sprite depth.
 */
using Holoville.HOTween;
using UnityEngine;

public class CSMapGeneralButton : MonoBehaviour
{
    public UISprite m_NullSprite;
    public GameObject m_NowArrow_Blue;
    public GameObject m_NowArrow_Red;
    public UISprite m_Click;
    public UISprite m_Path;
    public BoxCollider m_BoxCollider;
    public GameObject m_EvaluateObject;
    public UISprite[] m_Evaluate;
    public GameObject m_AngryObject;
    public UILabel m_TxtAngry;
    public CSDatabase.ChapterInfo m_ChapterInfoData;
    private int m_InitDepth;

    public TweenColor m_TweenColor;

    public GameObject m_TutorialEffect;
    public GameObject m_TutorialAttach;

    public GameObject m_Target;  

	void Awake ()
	{
	    // The base depth is recorded once, and every later assignment uses either this value or
	    // this plus one. The depth therefore never creeps upward when Show is called repeatedly.
	    m_InitDepth = m_Click.depth;
	}

    public void Show(CSDatabase.ChapterInfo _Data)
    {
        // Every Show restarts the fade from zero alpha.
        m_NullSprite.alpha = 0;
        CSCommonFunctionScript.AlphaBlending(m_NullSprite, 0.5f, 1, null);

        CSPromptManager.s_CheckTargetType(transform, CSPromptManager.TargetType.Fight_General, _Data);

        // Every marker is hidden first, so a reused button keeps nothing from its previous
        // chapter; the branches below re-enable only what applies.
        m_NowArrow_Blue.SetActive(false);
        m_NowArrow_Red.SetActive(false);
        m_Target.SetActive(false);
        m_EvaluateObject.SetActive(false);
        m_AngryObject.SetActive(false);

        if (_Data == null)
        {
            m_ChapterInfoData = null;
            m_Click.depth = m_InitDepth;
            m_TweenColor.enabled = false;

            m_Click.spriteName = "Checkpoint_icon";
            m_Click.MakePixelPerfect();

            SetCanClick(false, true);
        }
        else
        {
            m_ChapterInfoData = _Data;
            gameObject.SetActive(true);

            // The value is fetched once and passed to both helpers, so they compare against the
            // same last level.
            int _Temp = CSInterfaceMapGeneral.s_instance.GetLastLevel(m_ChapterInfoData.m_Mode);
            ShowMapButton(_Temp);

            ShowmEvaluate(_Temp);
        }
    }

    private void ShowmEvaluate(int LastFinishID)
    {
        // Stars and anger appear only for position type 1 chapters whose ID is at or below the
        // last finished level.
        if (m_ChapterInfoData.m_ID <= LastFinishID && m_ChapterInfoData.m_PosType == 1)
        {
            if (m_ChapterInfoData.m_ID <= CSDataCenter.m_PKHallRoad.ChapterLevel_General)
            {
                m_AngryObject.SetActive(true);
                m_TxtAngry.text = CSGlobalScript.s_GetChapterStepAngry(m_ChapterInfoData.m_ID) + "%";
            }

            //带有Evaluate的显示五角星
            int _Count = 0;
            // Only entries equal to 1 or 2 count. For example, an evaluation of {1, 0, 2} gives a
            // count of 2.
            foreach (var _Int in m_ChapterInfoData.m_Evaluate)
            {
                if (_Int == 1 || _Int == 2)
                {
                    _Count++;
                }
            }

            // Stars are hidden and redrawn only when none were earned or the chapter is within the
            // player's general chapter level; otherwise the star sprites keep whatever state they
            // had.
            if (_Count == 0 || m_ChapterInfoData.m_ID <= CSDataCenter.m_PKHallRoad.ChapterLevel_General)
            {
                foreach (var _Element in m_Evaluate)
                {
                    _Element.gameObject.SetActive(false);
                }
                // Counts map to fixed slots: 1 lights slot 1, 2 lights slots 3 and 4, and 3 lights
                // slots 0 to 2. m_Evaluate therefore needs at least five entries, and any count
                // above 3 shows nothing.
                if (_Count == 1)
                {
                    m_Evaluate[1].gameObject.SetActive(true);
                }
                else if (_Count == 2)
                {
                    m_Evaluate[3].gameObject.SetActive(true);
                    m_Evaluate[4].gameObject.SetActive(true);
                }
                else if (_Count == 3)
                {
                    m_Evaluate[0].gameObject.SetActive(true);
                    m_Evaluate[1].gameObject.SetActive(true);
                    m_Evaluate[2].gameObject.SetActive(true);
                }
            }

        }
    }

    private void ShowMapButton(int LastFinishID)
    {
        // Subtracting ID % 10 rounds each ID down to its multiple of ten, so this matches any
        // chapter in the arrow's group of ten. For example, IDs 23 and 27 both give 20, while 31
        // gives 30.
        if (m_ChapterInfoData.m_ID - m_ChapterInfoData.m_ID % 10 == CSInterfaceMapGeneral.GetArrow() - CSInterfaceMapGeneral.GetArrow() % 10)
        {
            if (m_ChapterInfoData.m_PosType == 1)
            {
                m_Target.SetActive(true);
            }
             m_TweenColor.enabled = true;
        }
        else
        {
            m_TweenColor.enabled = false;
        }
        if (m_ChapterInfoData.m_ID == LastFinishID)
        {
            m_NowArrow_Blue.SetActive(true);
        }

        if (m_ChapterInfoData.m_PosType == 1)
        {
            // Type 1 nodes always use the chapter's own icon, drawn one layer above the base
            // depth.
            m_Click.spriteName = m_ChapterInfoData.m_Icon;
            m_Click.depth = m_InitDepth + 1;
        }
        else if (m_ChapterInfoData.m_PosType == 0)
        {
            if (m_ChapterInfoData.m_Icon != null)
            {
                m_Click.spriteName = m_ChapterInfoData.m_Icon;
                m_Click.depth = m_InitDepth + 1;
            }
            else
            {
                // The lower and higher branches use the same sprite; only the last finished level
                // gets the _02 variant.
                if (m_ChapterInfoData.m_ID < LastFinishID)
                {
                    m_Click.spriteName = "Checkpoint_icon";
                }
                else if (m_ChapterInfoData.m_ID == LastFinishID)
                {
                    m_Click.spriteName = "Checkpoint_icon_02";
                }
                else
                {
                    m_Click.spriteName = "Checkpoint_icon";
                }
                m_Click.depth = m_InitDepth;
            }
            
        }
        m_Click.MakePixelPerfect();
        // Dream chapters are clickable only when they are the arrow chapter and the unlock check
        // returns false; every other Dream chapter is greyed and disabled.
        if (m_ChapterInfoData.m_Type == CSDatabase.CSChapterType.Dream)
        {
            if (CSInterfaceMapGeneral.GetArrow() == m_ChapterInfoData.m_ID)
            {
                CSDatabase.CSTutorialAndLock _TutorialAndLock = CSDatabase.instance.GetUnLockDataByValue(m_ChapterInfoData.m_ID);
                if (!CSDatabase.instance.GetLockResult(_TutorialAndLock))
                {
                    SetCanClick(true, false);
                }
                else
                {
                    m_TweenColor.enabled = false;

                    SetCanClick(false, true);
                }               
            }
            else
            {
                SetCanClick(false, true);
            }     
        }
        else
        {
            int _Temp = 0;
            _Temp = CSDataCenter.m_PKHallRoad.ChapterLevel_General;
            if (m_ChapterInfoData.m_ID <= _Temp)
            {
                // Without a network connection, any chapter at or below the general chapter level
                // is clickable.
                if (!CSNetworkManager.s_NowNetwork.m_Connection)
                {
                    SetCanClick(true, false);
                }
                else
                {
                    if (m_ChapterInfoData.m_PosType == 1)
                    {
                        SetCanClick(true, false);
                    }
                    else
                    {
                        // When online, a node that is not type 1 within the level is clickable
                        // only if its ID equals ChapterLevel_General exactly.
                        if (m_ChapterInfoData.m_ID == _Temp)
                        {
                            SetCanClick(true, false);
                        }
                        else
                        {
                            SetCanClick(false, true);
                        }
                    }
                }
            }
            else
            {
                // Beyond the level, type 1 nodes are greyed, while other nodes stay white but lose
                // their collider.
                if (m_ChapterInfoData.m_PosType == 1)
                {
                    SetCanClick(false, true);
                }
                else
                {
                    SetCanClick(false, false);
                }
            }
        }
        
    }

    private void SetCanClick(bool IsCanClick, bool IsGray)
    {
        // Grey means a black tint; only the collider decides whether a click registers.
        if (IsGray)
        {
            m_Click.color = Color.black;
        }
        else
        {
            m_Click.color = Color.white;
        }
        m_BoxCollider.enabled = IsCanClick;
    }

    public void ClickItem()
    {
        
        Debug.Log("cccccccccccccccccccccChapter"+ m_ChapterInfoData.m_Chapter);
        Debug.Log("cccccccccccccccccccccChapter" + m_ChapterInfoData.m_ID);
        //一般悬赏玩法的时候固定boss难度
        Debug.Log("cccccccccccccccccccccChapter" + m_ChapterInfoData.m_Section);
        // Section 18 copies the int stored under bossdifficult into the float superboss. Any other
        // section writes 0, so a value from an earlier click never carries over.
        if (m_ChapterInfoData.m_Section == 18)     //一般悬赏boss
        {
            PlayerPrefs.SetFloat("superboss", PlayerPrefs.GetInt("bossdifficult"));
        }
        else
        {
            PlayerPrefs.SetFloat("superboss", 0);
        }
        CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
        CSInterfaceMapGeneral.s_instance.OnOpenInformation(m_ChapterInfoData);
    }
}
