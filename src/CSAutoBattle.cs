/*
 * Runs an automatic battle loop while isAuto is set: Update waits for each screen's singleton to
 * appear and schedules the click that moves it on one second later. The flags form a cycle: isInit
 * gates opening the chapter on the map, ClickMapInfo sets isWaitFight, ClickStartBattle sets
 * isInBattle, and ClickWin clears isInit so the cycle repeats. While auto runs, game speed is
 * raised to 10, and tutorials and the system lock are switched off every frame.
 */
using UnityEngine;

public class CSAutoBattle : MonoBehaviour {

    bool isInit;
    bool isWaitFight;
    bool isInBattle;

    public bool isAuto;

    void Awake() 
    {
        // Survives scene loads so the loop continues across scene changes.
        DontDestroyOnLoad(this);
    }

	void ClickPos () {
        Debug.Log("ClickPos");

        CSDataManager.s_instance.SaveShowStory(0);
        CSGameManager.s_ChangeTimeSpeed = 10.0f;

        CSDatabase.ChapterInfo pNewChapterInfo = CSDatabase.instance.GetChapterInfoById(CSDataCenter.m_PKHallRoad.ChapterLevel_General);
        CSInterfaceMapGeneral.s_instance.OnOpenInformation(pNewChapterInfo);

        Invoke("ClickMapInfo", 1.0f);

	}

    void ClickMapInfo()
    {
        Debug.Log("ClickMapInfo");

        CSDatabase.ChapterInfo pNewChapterInfo = CSDatabase.instance.GetChapterInfoById(CSDataCenter.m_PKHallRoad.ChapterLevel_General);

        // When AP runs short the loop stalls: isWaitFight stays false and isInit stays true, so
        // nothing schedules another click.
        if (pNewChapterInfo.m_AP_Need > CSDataCenter.m_PKHallRoad.AP)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay("AP 不足", 3.0f);
            return;
        }

        if (CSInterfaceMapInfo.s_instance == null)
            return;

        CSInterfaceMapInfo.s_instance.OnBeginClick();

        isWaitFight = true;
    }

    void ClickStartBattle()
    {
        Debug.Log("ClickStartBattle");

        isInBattle = true;

        CSInterfaceFighting.s_instance.ClickFightAuto();
    }

    void ClickWin()
    {
        Debug.Log("ClickWin");

        if (CSInterfaceGameOver_WinNormal.s_instance == null)
            return;
        
        CSInterfaceGameOver_WinNormal.s_instance.ClickNext();
        CSMessageLevelUp.s_instance.ClickOK();

        // Clearing isInit lets Update start again from the map once its screen exists.
        isInit = false;
    }

	// Update is called once per frame
	void Update () 
    {
        if (!isAuto)
            return;

        if(!isInit && CSInterfaceMapGeneral.s_instance != null)
        {
            isInit = true;
            Debug.Log("Wait ClickPos");
            Invoke("ClickPos", 1.0f);
        }

        if (isWaitFight && CSInterfaceFighting.s_instance != null)
        {
            isWaitFight = false;
            Debug.Log("Wait ClickStartBattle");
            Invoke("ClickStartBattle", 1.0f);
        }

        if (isInBattle && CSInterfaceGameOver_WinNormal.s_instance != null)
        {
            isInBattle = false;
            Debug.Log("Wait ClickWin");
            Invoke("ClickWin", 1.0f);
        }

        CSSceneManager.s_instance.m_ShowTutorial = false;
        CSSceneManager.s_instance.m_LockSystem = false;

	}

    /// <summary>
    /// Shows the current chapter level in magenta at the top-left.
    /// </summary>
    void OnGUI()
    {
        if (CSDataCenter.m_PKHallRoad != null)
        {
            GUI.contentColor = new Color(1f, 0f, 1f);
            GUI.Label(new Rect(10, 10, 100, 20), CSDataCenter.m_PKHallRoad.ChapterLevel_General.ToString());
        }
    }
}
