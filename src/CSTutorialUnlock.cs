/*
 * Queues unlock notices and their tutorials. s_UnlockLevel adds the unlock ids gained between two
 * levels, plus mission unlocks, whose tutorial is not finished. s_DoWaitList works through the
 * queue head first whenever a notice can be shown. A head that qualifies opens an unlock message
 * whose callback calls DoTutorial, which clears child UI, returns to the lobby if needed and lets
 * s_ShowTutorialCallback start the tutorial. All state lives on the single instance set in Awake,
 * so the static methods need that component to exist.
 */
using UnityEngine;
using System.Collections;

public class CSTutorialUnlock : MonoBehaviour
{
    private static CSTutorialUnlock s_instance;
    /// <summary>
    /// Tutorial chosen by DoTutorial; s_ShowTutorialCallback reads it and resets it to None.
    /// </summary>
    private TutorialType m_ShowCallbackType;

    /// <summary>
    /// Queue of unlock ids, always processed from index 0.
    /// </summary>
    System.Collections.ArrayList m_WaitList = new System.Collections.ArrayList();

    void Awake()
    {
        s_instance = this;
    }

    public static System.Collections.ArrayList s_GetWaitList()
    {
        return s_instance.m_WaitList;
    }

    public static void s_ClearWaitList()
    {
        s_instance.m_WaitList.Clear();
    }

    public static void s_UnlockLevel(int currentLv, int toLv)
    {
        // Equal levels mean nothing new is unlocked, so the database is not queried.
        if (currentLv == toLv)
        {
            return;
        }

        System.Collections.ArrayList _WaitList = s_instance.m_WaitList;
        System.Collections.ArrayList _DataList = new System.Collections.ArrayList();
        CSDatabase.instance.GetUnLockRoleData(currentLv, toLv, _DataList);

        // Mission unlocks are appended to the same list as the level unlocks.
        CSDatabase.instance.GetUnLockMission(_DataList);

        for (int i = 0; i < _DataList.Count; i++)
        {
            if (!_WaitList.Contains(_DataList[i]))
            {
                string _id = _DataList[i].ToString();

                bool hasFinieTutorial = false;

                // Scans TutorialType values 0 to 31 for a name equal to the id. An id that matches
                // no name counts as unfinished and is queued, and the tutorial currently running
                // counts as finished.
                for (int j = 0; j < 32; ++j)
                {
                    TutorialType type = (TutorialType)j;

                    // 目前教學中
                    string _tutorialType = CSTutorialManager.Instance.GetNowTutorialType().ToString();
                    // 檢查的教學類別
                    string _checkTutorialID = type.ToString();

                    if (_checkTutorialID == _id)
                    {
                        // 已看過教學
                        hasFinieTutorial = CSTutorialManager.Instance.CheckIsFinish((int)type);

                        if (_tutorialType == _checkTutorialID)
                        {
                            hasFinieTutorial = true;
                        }
                    }
                }

                if (!hasFinieTutorial)
                {
                    if (!_WaitList.Contains(_DataList[i]))
                    {
                        _WaitList.Add(_DataList[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns with the queue untouched while it is empty, during a tutorial, before login
    /// completes, while an unlock message is open, in the "Game" scene or on the fighting panel, so
    /// a later call can retry.
    /// </summary>
    public static void s_DoWaitList()
    {
        System.Collections.ArrayList _WaitList = s_instance.m_WaitList;

        if (_WaitList.Count == 0)
        {
            return;
        }

        if (CSTutorialManager.Instance.IsInTutorial())
        {
            return;
        }

        // 只在登入時會有解鎖顯示
        // 若是此時還在登入畫面，則不走解鎖步驟
        if (!CSDataCenter.s_instance.LoginComplete)
        {
            return;
        }

        if (CSUIsManager.s_FindChildUI("InterfaceMessageUnlock") != null)
        {
            return;
        }

        if (CSUIsManager.s_CurrentScene == "Game")
        {
            return;
        }

        if (CSUIsManager.s_MainPanel.name == CSUIString.s_INTERFACE_FIGHTING)
        {
            return;
        }

        // 判斷教學解鎖
        CSDatabase.CSTutorialAndLock _unlockData = CSDatabase.instance.GetUnLockData(_WaitList[0].ToString());
        // Level unlocks wait for the first-lobby tutorial, and an entry whose level is above the
        // current PK hall level is dropped so the next entry is tried recursively. Mission unlocks
        // wait for the main mission tutorial.
        if (_unlockData.m_Type == CSDatabase.TutorialAndLockType.Level)
        {
            if (!CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.FirstTimeInLobby))
            {
                return;
            }

            if (CSDataCenter.m_PKHallRoad.LV < _unlockData.m_Value)
            {
                if (s_instance.m_WaitList.Count > 0)
                {
                    s_instance.m_WaitList.RemoveAt(0);
                }

                s_DoWaitList();
                return;
            }
        }
        else if (_unlockData.m_Type == CSDatabase.TutorialAndLockType.Mission)
        {
            if (!CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.MainMission))
            {
                return;
            }
        }

        // A notice is shown when the entry has no tutorial, or has one whose id names a
        // TutorialType, and its callback hands the entry to DoTutorial. Other entries, including
        // those without a notice, are dropped and the next one is tried.
        if (_unlockData.m_HasNotice)
        {
            bool _IsTutorial = _unlockData.m_HasTutorial;
            bool _CanTutorial = false;

            if (_IsTutorial)
            {
                for (int i = 0; i < 32; ++i)
                {
                    TutorialType type = (TutorialType)i;

                    string _checkTutorialID = type.ToString();
                    string _nowTutorialID = _WaitList[0].ToString();
                    if (_checkTutorialID == _nowTutorialID)
                    {
                        _CanTutorial = true;
                    }
                }
            }

            if (_CanTutorial || !_unlockData.m_HasTutorial)
            {
                CSMessageUnlock.s_instance.CheckUnlcokShowMessage(_unlockData.m_ID,
                    _IsTutorial, delegate
                {
                    s_instance.DoTutorial(_unlockData);
                });
                return;
            }
        }

        if (s_instance.m_WaitList.Count > 0)
        {
            s_instance.m_WaitList.RemoveAt(0);
        }
        s_DoWaitList();
    }

    /// <summary>
    /// Removes the head and shows the matching tutorial when it is unfinished; a finished one is
    /// removed and the next entry is tried.
    /// </summary>
    public void DoTutorial(CSDatabase.CSTutorialAndLock unlockData)
    {
        // 沒有相對等的教學ID
        if (!unlockData.m_HasTutorial)
        {
            if (s_instance.m_WaitList.Count > 0)
            {
                s_instance.m_WaitList.RemoveAt(0);
            }
            s_DoWaitList();
            return;
        }

        for (int i = 0; i < 32; ++i)
        {
            TutorialType type = (TutorialType)i;

            string itemName = type.ToString();

            string _id = unlockData.m_ID.ToString();
            if (itemName == _id && !CSTutorialManager.Instance.CheckIsFinish((int)type))
            {
                s_instance.m_WaitList.RemoveAt(0);

                m_ShowCallbackType = type;

                // All child UIs are deactivated and destroyed first. Outside the lobby the loading
                // screen is shown and the lobby loaded; in the lobby the tutorial starts at once.
                for (int j = 0; j < CSUIsManager.s_ChildList.Count; j++)
                {
                    CSUIsManager.s_ChildList[j].SetActive(false);
                    UnityEngine.Object.Destroy(CSUIsManager.s_ChildList[j]);
                }

                if (CSUIsManager.s_MainPanel.name != CSUIString.s_INTERFACE_LOBBY)
                {
                    CSInterfaceBattleLoading.s_instance.SetVisible(true, null, false);
                    CSUIsManager.s_LoadMainUI(CSUIString.s_INTERFACE_LOBBY, string.Empty, null);
                }
                else
                {
                    s_ShowTutorialCallback();
                }

                return;
            }
        }

        if (s_instance.m_WaitList.Count > 0)
        {
            s_instance.m_WaitList.RemoveAt(0);
        }
        s_DoWaitList();
    }

    public static void s_ShowTutorialCallback()
    {
        // The stored type is reset before showing, so a repeated call finds None.
        TutorialType _callBackType = s_instance.m_ShowCallbackType;

        s_instance.m_ShowCallbackType = TutorialType.None;

        int _state = 0;
        if (_callBackType == TutorialType.EquipGloves)
        {
            // For EquipGloves, 5 is the state passed when its mission is already finished;
            // GetPassState turns any other case into 0.
            _state = 5;
        }

        CSDatabase.CSTutorialAndLock _nowData =
            CSDatabase.instance.GetUnLockData(_callBackType.ToString());
        if (_nowData != null)
        {
            CSTutorialManager.Instance.ShowTutorial(_callBackType
                , null, true, s_instance.GetPassState(_nowData, _state));
        }
    }

    /// <summary>
    /// Returns the given state only for mission-type entries whose mission is in GetFinish state;
    /// every other entry gives 0.
    /// </summary>
    private int GetPassState(CSDatabase.CSTutorialAndLock _TutorialAndLock, int MissionFinishPassState)
    {
        int _PassState = 0;
        if (_TutorialAndLock.m_Type == CSDatabase.TutorialAndLockType.Mission)
        {
            CSDatabase.MissionInfo _mission = CSDatabase.instance.GetMissionInfoById(_TutorialAndLock.m_Value.ToString());
            if (_mission != null)
            {
                if (_mission.m_State == CSDatabase.MissionState.GetFinish)
                {
                    _PassState = MissionFinishPassState;
                }
            }
        }

        return(_PassState);
    }
}
