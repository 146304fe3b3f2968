/*
 * Sets up and plays the clothing-break explosion for the player and the enemy, using slot 1 of
 * each side's equipment. Start picks models from the chapter and equipment data and loads them
 * asynchronously. The load callbacks fill m_BrokeModel (a hidden model that gets blown apart) and
 * m_WearModelName (the model to put on afterwards). Both arrays are indexed by (int)ROLE_TYPE.
 * ExplodeObject shows the broken model and schedules DoExploaderPlayer/Enemy through Invoke. When
 * ExplosionFinished arrives, the callbacks swap the avatar's parts and destroy the broken model.
 * ExplodeObject returns false until both loads for that side have completed.
 */
using System;
using UnityEngine;

public class CSExploderAllObjects : MonoBehaviour
{
    public static CSExploderAllObjects s_instance;

    public Exploder.ExploderObject ExploderObjectInstance;

    /// <summary>
    /// Indexed by (int)ROLE_TYPE with length 2, so every ROLE_TYPE cast used here must be 0 or 1. A
    /// null slot means nothing is loaded or it was already consumed.
    /// </summary>
    private GameObject[] m_BrokeModel = new GameObject[2];
    /// <summary>
    /// Holds the model name that ChangePart applies once the explosion finishes. It is set in
    /// LoadWearModel and compared against string.Empty in ExplodeObject.
    /// </summary>
    private string[] m_WearModelName = new string[2];

    private CSDatabase.InventoryInfo m_EquipPlayer;
    private CSDatabase.InventoryInfo m_EquipEnemy;

    /// <summary>
    /// The last decimal digit of the chapter id, for example 123 % 10 = 3. Step 3 suppresses the
    /// enemy explosion, and steps 0 to 3 pick parts in GetBrokePart and GetWearPart.
    /// </summary>
    private int m_ChapterStep;

    // Delay Time
    private float m_DeleyTime = 0.1f;

    // ShowTime
    private float m_ShowTime = 1.0f;

    // IOS
    private bool IOS;

    void Awake()
    {
        s_instance = this;
    }

    void Start()
    {
        IOS = false;
        // The step must be known before anything reads it, because GetBrokePart and GetWearPart
        // below depend on it.
        m_ChapterStep = CSGameManager.s_ChapterData.m_ID % 10;
        print("//////////////////////////m_ChapterStep" + m_ChapterStep);


        if (m_ChapterStep == 3
            )
            {
                m_BrokeModel[0] = null;
            }

        // Equipment slot 1 of the player. A null result means nothing is loaded for the player, so
        // ExplodeObject(PLAYER) keeps returning false.
        m_EquipPlayer = CSDatabase.instance.GetInventoryInfoById(CSDataCenter.m_PKRoleInfo.EquipIn[1]);
        if (m_EquipPlayer != null)
        {
            // The player's equipment model itself becomes the model that is blown apart.
            LoadBrokeModel(m_EquipPlayer.m_model, ROLE_TYPE.PLAYER);
            if (CSDataCenter.s_instance.m_BrokenAutoName)
            {
                // This load only produces a name. LoadWearModelPlayer records the name and
                // destroys the loaded instance.
                CSLoadingGameObject.LoadPrefabAndInstanceByAsync(
                    (m_EquipPlayer.m_model + "_B"), "Prefab/Avatar", true, LoadWearModelPlayer);
            }
            else
            {
                CSLoadingGameObject.LoadPrefabAndInstanceByAsync(
                    m_EquipPlayer.m_BrokenModel, "Prefab/Avatar", true, LoadWearModelPlayer);
            }

        }

        // The enemy uses the same slot index 1. Its broken model comes from the chapter-step rules
        // in GetBrokeModel rather than from the equipment model directly.
        m_EquipEnemy = CSDatabase.instance.GetInventoryInfoById(CSGameManager.s_FightingNpcInfo.m_equipIn[1]);
        if (m_EquipEnemy != null)
        {
                LoadBrokeModel(GetBrokeModel(GetBrokePart()), ROLE_TYPE.ENEMY);

            if (CSDataCenter.s_instance.m_BrokenAutoName)
            {
                CSLoadingGameObject.LoadPrefabAndInstanceByAsync(
                    (m_EquipEnemy.m_model + "_B"), "Prefab/Avatar", true, LoadWearModelEnemy);
            }
            else
            {
                CSLoadingGameObject.LoadPrefabAndInstanceByAsync(
                    GetWearModel(GetWearPart()), "Prefab/Avatar", true, LoadWearModelEnemy);
            }
        }
    }

    // 設定玩家相關Model
    private void LoadWearModelPlayer(GameObject GO)
    {
        LoadWearModel(GO, ROLE_TYPE.PLAYER, m_EquipPlayer);
    }

    // 設定對手相關Model
    private void LoadWearModelEnemy(GameObject GO)
    {
        LoadWearModel(GO, ROLE_TYPE.ENEMY, m_EquipEnemy);
    }

    // 讀取裝備 & 破裝Model
    private void LoadWearModel(GameObject GO, ROLE_TYPE Type, CSDatabase.InventoryInfo InventoryInfo)
    {
        // A non-null GO proves the prefab exists. The name is then recomputed by the same rule
        // Start used, and the instance is discarded.
        if (GO != null)
        {
            // 自動破裝
            if (CSDataCenter.s_instance.m_BrokenAutoName)
            {
                m_WearModelName[(int)Type] = InventoryInfo.m_model + "_B";
            }
            else
            {
                // 對手
                if (Type == ROLE_TYPE.ENEMY)
                {
                    m_WearModelName[(int)Type] = GetWearModel(GetWearPart());
                }
                    // 玩家
                else
                {
                    m_WearModelName[(int)Type] = InventoryInfo.m_BrokenModel;
                }
            }
            // Only the name is kept. ChangePart reloads the model when the explosion finishes.
            Destroy(GO);
        }
        else if (GetWearPart() == PART.BIKINI)
        {
            m_WearModelName[(int)Type] = CSDataCenter.s_instance.m_BrokenMolde;
        }
    }

    // 讀取破裝Model(共用)
    private void LoadBrokeModel(string ModelName, ROLE_TYPE Type)
    {
        // 對手Model
        if (Type == ROLE_TYPE.ENEMY)
        {
            CSLoadingGameObject.LoadPrefabAndInstanceByAsync(
                ModelName, "Prefab/Avatar", true, LoadBrokeModelEnemyFinish);
        }
            // 玩家Model
        else if (Type == ROLE_TYPE.PLAYER)
        {
            CSLoadingGameObject.LoadPrefabAndInstanceByAsync(
                ModelName, "Prefab/Avatar", true, LoadBrokeModelPlayerFinish);
        }
    }

    // [對手]讀取破裝Model完成
    private void LoadBrokeModelEnemyFinish(GameObject GO)
    {
        SaveBrokeModel(ROLE_TYPE.ENEMY, GO);
    }

    // [玩家]讀取破裝Model完成
    private void LoadBrokeModelPlayerFinish(GameObject GO)
    {
        SaveBrokeModel(ROLE_TYPE.PLAYER, GO);
    }

    // 儲存破裝Model，並隱藏Model
    private void SaveBrokeModel(ROLE_TYPE Type, GameObject GO)
    {
        m_BrokeModel[(int)Type] = GO;
        // The broken model is handed to the avatar before the null check, so CloneExploadeBikini
        // also receives a failed (null) load.
        CSCharManager.instance.m_CSCharControl[(int)Type].m_CSPartAvatarChar.CloneExploadeBikini(GO);
        if (GO != null)
        {
            // The model stays hidden until ExplodeObject activates it.
            GO.SetActive(false);
        }
    }

    void aaa()
    {
        // A time scale of 0 also stalls the Invoke timers used in this class, because Invoke runs
        // on scaled time.
        Time.timeScale = 0;
    }

    /// <summary>
    /// Returns false when that side's broken model is missing or its wear name equals string.Empty.
    /// Otherwise it shows the effect, schedules the explosion and hide steps, and returns true.
    /// Calling it twice after a finished explosion returns false, because Destroy has cleared the
    /// slot.
    /// </summary>
    public bool ExplodeObject(ROLE_TYPE Type)
    {
        if (m_BrokeModel[(int)Type] == null)
        {
            return false;
        }
        if (m_WearModelName[(int)Type] == string.Empty)
        {
            return false;
        }

        // For an enemy at chapter step 3, the broken model is removed instead of shown.
        // DoExploaderEnemy and ShowBrokenBG_Enemy also skip step 3, so no explosion runs for it.
        if (Type == ROLE_TYPE.ENEMY && m_ChapterStep == 3)
        {
            Destroy(ROLE_TYPE.ENEMY);
        }
        else
        {
            m_BrokeModel[(int)Type].SetActive(true);
        }

        if (Type == ROLE_TYPE.PLAYER)
        {
            // PC版本開關
            if (!IOS)
            {
                if (PlayerPrefs.GetInt("sexysystem") == 1)
                {
                    ShowBrokenBG_Player();
                }
            }
            else
            {
                // IOS版本開關
                if (PlayerPrefs.GetInt("sexysystem") == 1)
                {
                    ShowBrokenBG_Player();
                }
            }

            // Invoke looks the methods up by name string, so renaming them breaks these calls
            // without a compile error. With the defaults, the explosion fires at 0.1 s and the
            // hide runs at 1.0 s.
            Invoke("HideCaremaPlayer", m_ShowTime);
            Invoke("DoExploaderPlayer", m_DeleyTime);
        }
        else
        {
            // PC版本開關
            if (!IOS)
            {
                if (PlayerPrefs.GetInt("sexysystem") == 1)
                {
                    if (m_ChapterStep != 3)
                    {
                        ShowBrokenBG_Enemy();
                    }
                }
            }
            else
            {
                // IOS版本開關
                if (PlayerPrefs.GetInt("sexysystem") == 1)
                {
                    if (m_ChapterStep != 3)
                    {
                        ShowBrokenBG_Enemy();
                    }
                }
            }

            Invoke("HideCaremaEnemy", m_ShowTime);
            Invoke("DoExploaderEnemy", m_DeleyTime);
        }
		
        // This flag stays true until HideCaremaPlayer/Enemy resets it after m_ShowTime.
        CSGameManager.s_IsBrokenModel = true;
        CSSceneManager.s_instance.TimeScaleController(CSSceneManager.s_instance.m_LastTimeScale);	

        CSAudioManager.m_AudioManager.PlaySound(true, 30, false);

        return true;
    }

    private void ShowBrokenBG_Player()
    {
        if (IOS)
        {
            // PC版本開關
            if (PlayerPrefs.GetInt("sexysystem") == 1)
            {
                if (CSInterfaceGame.s_Instance != null)
                {
                    CSInterfaceGame.s_Instance.ShowBrokenBG(ROLE_TYPE.PLAYER);
                }
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("sexysystem") == 1)
            {
                if (CSInterfaceGame.s_Instance != null)
                {
                    CSInterfaceGame.s_Instance.ShowBrokenBG(ROLE_TYPE.PLAYER);
                }
            }
        }
    }

    private void ShowBrokenBG_Enemy()
    {
        if (IOS)
        {
            // PC版本開關
            if (PlayerPrefs.GetInt("sexysystem") == 1)
            {
                if (m_ChapterStep != 3)
                {
                    if (CSInterfaceGame.s_Instance != null)
                    {
                        CSInterfaceGame.s_Instance.ShowBrokenBG(ROLE_TYPE.ENEMY);
                    }
                }
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("sexysystem") == 1)
            {
                if (m_ChapterStep != 3)
                {
                     if (CSInterfaceGame.s_Instance != null)
                    {
                        CSInterfaceGame.s_Instance.ShowBrokenBG(ROLE_TYPE.ENEMY);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Calls DoExploader only when the PlayerPrefs flag is 1. Otherwise the broken model stays
    /// active and no part swap happens.
    /// </summary>
    private void DoExploaderPlayer()
    {
        if (IOS)
        {
            // PC版本開關
            if (PlayerPrefs.GetInt("sexysystem") == 1)
            {

                DoExploader(ROLE_TYPE.PLAYER);
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("sexysystem") == 1)
            {
                DoExploader(ROLE_TYPE.PLAYER);
            }
        }
    }

    private void DoExploaderEnemy()
    {
        if (IOS)
        {
            if (m_ChapterStep != 3)
            {
                // PC版本開關
                if (PlayerPrefs.GetInt("sexysystem") == 1)
                {
                    DoExploader(ROLE_TYPE.ENEMY);
                }
            }
        }
        else
        {
            if (m_ChapterStep != 3)
            {
                if (PlayerPrefs.GetInt("sexysystem") == 1)
                {
                    DoExploader(ROLE_TYPE.ENEMY);
                }
            }
        }
    }

    private void DoExploader(ROLE_TYPE Type)
    {
        Exploder.ExploderUtils.SetActive(ExploderObjectInstance.gameObject, true);
        // The exploder is moved to the broken model's centroid before Explode, so the fragments
        // originate from that model.
        ExploderObjectInstance.transform.position = Exploder.ExploderUtils.GetCentroid(m_BrokeModel[(int)Type]);

        // 玩家穿在上便的破裝
        if (Type == ROLE_TYPE.PLAYER)
        {
            if (IOS)
            {
                // PC版本開關
                if (PlayerPrefs.GetInt("sexysystem") == 1)
                {
                    // The option setters write to the shared ExploderObjectInstance and nothing
                    // resets them. A later explosion that skips a setter keeps the previous
                    // values.
                    SetExploderOptionByBikini();
                }
            }
            else
            {
                // IOS版本開關
                if (PlayerPrefs.GetInt("sexysystem") == 1)
                {
                    SetExploderOptionByBikini();
                }
            }

            ExploderObjectInstance.Explode(OnExplosionPlayer);
        }
        else
        {
            if (IOS)
            {
                if (m_ChapterStep != 3)
                {
                    // Chapter step 0 breaks HEADGEAR, which takes a weaker blast. Steps 1 and 2
                    // use the bikini settings when the flag is 1.
                    if (GetBrokePart() == PART.HEADGEAR)
                    {
                        SetExploderOptionByHeadgear();
                    }
                    // PC版本開關
                    else if (PlayerPrefs.GetInt("sexysystem") == 1)
                    {
                        SetExploderOptionByBikini();
                    }

                    ExploderObjectInstance.Explode(OnExplosionEnemy);
                }
            }
            else
            {
                if (m_ChapterStep != 3)
                {
                    if (GetBrokePart() == PART.HEADGEAR)
                    {
                        SetExploderOptionByHeadgear();
                    }
                    // PC版本開關
                    else if (PlayerPrefs.GetInt("sexysystem") == 1)
                    {
                        SetExploderOptionByBikini();
                    }

                    ExploderObjectInstance.Explode(OnExplosionEnemy);
                }
            }
        }
    }

    /// <summary>
    /// Runs m_ShowTime after ExplodeObject. It restores the saved time scale only when the game
    /// interface exists.
    /// </summary>
    private void HideCaremaPlayer()
    {
        CSGameManager.s_IsBrokenModel = false;
        if (CSInterfaceGame.s_Instance != null)
        {
            CSSceneManager.s_instance.TimeScaleController(CSSceneManager.s_instance.m_LastTimeScale);	
			
            CSInterfaceGame.s_Instance.HideBrokenBG();
        }
    }

    /// <summary>
    /// Unlike the player version, this restores the time scale even when CSInterfaceGame.s_Instance
    /// is null.
    /// </summary>
    private void HideCaremaEnemy()
    {
        CSGameManager.s_IsBrokenModel = false;
        CSSceneManager.s_instance.TimeScaleController(CSSceneManager.s_instance.m_LastTimeScale);	
		
        if (CSInterfaceGame.s_Instance != null)
        {
            CSInterfaceGame.s_Instance.HideBrokenBG();
		}
    }

    void OnExplosionEnemy(float time, Exploder.ExploderObject.ExplosionState state)
    {
        switch (state)
        {
            case Exploder.ExploderObject.ExplosionState.ExplosionStart:
                break;
            case Exploder.ExploderObject.ExplosionState.ExplosionReloaded:
                break;
            case Exploder.ExploderObject.ExplosionState.ExplosionFinished:
                break;
        }

        // Part swapping waits until the exploder reports ExplosionFinished. The earlier states are
        // ignored.
        if (state != Exploder.ExploderObject.ExplosionState.ExplosionFinished)
        {
            return;
        }

        // Example: a Noraml chapter with m_PosType 1 and ID 120 (step 0) gets HAIR. All other
        // cases get BIKINI.
        PART Part = PART.BIKINI;
        if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml
            && CSGameManager.s_ChapterData.m_PosType == 1
            && m_ChapterStep == 0
            )
        {
            Part = PART.HAIR;
        }
        // Starts a chain of part changes: this call leads to Part1, then Part2, and Part2 finally
        // destroys the broken model.
        CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.ENEMY].m_CSPartAvatarChar.ChangePart(Part, m_WearModelName[(int)ROLE_TYPE.ENEMY], OnExplosionEnemyCallbackPart1);
    }

    void OnExplosionEnemyCallbackPart1(GameObject clone)
    {
        // Normal chapters with m_PosType 1 add a second part: HEADGEAR at step 0, PANTS at other
        // steps. All other chapters go straight to Part2.
        if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml && CSGameManager.s_ChapterData.m_PosType == 1)
        {
            if (m_ChapterStep == 0)
            {
                CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.ENEMY].m_CSPartAvatarChar.AttachPart(PART.HEADGEAR, GetWearModel(PART.HEADGEAR),
                    OnExplosionEnemyCallbackPart2);
            }
            else
            {
                CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.ENEMY].m_CSPartAvatarChar.ChangePart(PART.PANTS, GetWearModel(PART.PANTS),
                    OnExplosionEnemyCallbackPart2);
            }
        }
        else
        {
            OnExplosionEnemyCallbackPart2(clone);
        }
    }

    void OnExplosionEnemyCallbackPart2(GameObject clone)
    {
        if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml
            && CSGameManager.s_ChapterData.m_PosType == 1
            && m_ChapterStep == 0)
        {
            // Step 0 also attaches the DECORATION from enemy equipment slot 5. No callback is
            // passed, so destruction does not wait for it.
            CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.ENEMY].m_CSPartAvatarChar.AttachPart(PART.DECORATION, GetWearModel(PART.DECORATION), null);
        }
        // Removes the broken model and nulls its slot, so ExplodeObject(ENEMY) returns false
        // afterwards.
        Destroy(ROLE_TYPE.ENEMY);
    }

    void OnExplosionPlayer(float time, Exploder.ExploderObject.ExplosionState state)
    {
        switch (state)
        {
            case Exploder.ExploderObject.ExplosionState.ExplosionStart:
                break;
            case Exploder.ExploderObject.ExplosionState.ExplosionReloaded:
                break;
            case Exploder.ExploderObject.ExplosionState.ExplosionFinished:
                break;
        }

        if (state != Exploder.ExploderObject.ExplosionState.ExplosionFinished)
        {
            return;
        }

        CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_CSPartAvatarChar.ChangePart(PART.BIKINI, m_WearModelName[(int)ROLE_TYPE.PLAYER], null);
        Destroy(ROLE_TYPE.PLAYER);
    }

    // Destroy
    private void Destroy(ROLE_TYPE Type)
    {
        // The explicit UnityEngine.Object qualifier calls the engine's Destroy rather than this
        // overload. The slot is nulled right after so later null checks see it as gone.
        UnityEngine.Object.Destroy(m_BrokeModel[(int)Type]);
        m_BrokeModel[(int)Type] = null;
    }

    #region Item

    // Get Broke Model
    private string GetBrokeModel(PART part)
    {
        string name = string.Empty;
        string Equip = string.Empty;

        // HAIR and HEADGEAR come from enemy equipment slot 0. Every other part comes from slot 1.
        if (part == PART.HAIR || part == PART.HEADGEAR)
        {
            Equip = CSGameManager.s_FightingNpcInfo.m_equipIn[0];
        }
        else
        {
            Equip = CSGameManager.s_FightingNpcInfo.m_equipIn[1];
        }

        CSDatabase.InventoryInfo EquipInfo = CSDatabase.instance.GetInventoryInfoById(Equip);

        // Uses the current chapter data, while GetWearModel uses the chapter whose id is one
        // higher.
        name = CSGlobalScript.s_GetChapterStepModel(part, EquipInfo, CSGameManager.s_ChapterData, true);	
		
		
        return name;
    }

    // Get Wear Model
    private string GetWearModel(PART part)
    {
        string name = string.Empty;
        string Equip = string.Empty;

        // Slot mapping: HAIR/HEADGEAR use 0, BIKINI/PANTS use 1, DECORATION uses 5.
        if (part == PART.HAIR || part == PART.HEADGEAR)
        {
            Equip = CSGameManager.s_FightingNpcInfo.m_equipIn[0];
        }
        else if (part == PART.BIKINI || part == PART.PANTS)
        {
            Equip = CSGameManager.s_FightingNpcInfo.m_equipIn[1];
        }
        else if (part == PART.DECORATION)
        {
            Equip = CSGameManager.s_FightingNpcInfo.m_equipIn[5];
        }

        CSDatabase.InventoryInfo EquipInfo = CSDatabase.instance.GetInventoryInfoById(Equip);
        // Example: current chapter ID 120 looks up chapter 121. That chapter is used only on the
        // Noraml, m_PosType 1 branch.
        CSDatabase.ChapterInfo CurChapterInfo = CSDatabase.instance.GetChapterInfoById((int)(CSGameManager.s_ChapterData.m_ID + 1));
        if (CSGameManager.s_ChapterData.m_Type != CSDatabase.CSChapterType.Noraml
            || CSGameManager.s_ChapterData.m_PosType != 1)
        {
            // Outside Noraml chapters with m_PosType 1, the result is simply the equipment's
            // m_BrokenModel.
            name = EquipInfo.m_BrokenModel;
        }
        else
        {
            name = CSGlobalScript.s_GetChapterStepModel(part, EquipInfo, CurChapterInfo, true);
        }

        return name;
    }

    private PART GetBrokePart()
    {
        PART Part = PART.MAX;

        if (CSGameManager.s_ChapterData.m_Type != CSDatabase.CSChapterType.Noraml)
        {
            return PART.BIKINI;
        }

        if (CSGameManager.s_ChapterData.m_PosType != 1)
        {
            return PART.BIKINI;
        }

        // m_ChapterStep is already id % 10, so this repeats the same digit. Step 0 gives HEADGEAR,
        // steps 1 to 3 give BIKINI, and steps 4 to 9 fall through to PART.MAX.
        switch (m_ChapterStep % 10)
        {
            case 0:
                Part = PART.HEADGEAR;
                break;
            case 1:
            case 2:
            case 3:
                Part = PART.BIKINI;
                break;
        }

        return Part;
    }

    private PART GetWearPart()
    {
        PART Part = PART.MAX;

        if (CSGameManager.s_ChapterData.m_Type != CSDatabase.CSChapterType.Noraml)
        {
            return PART.BIKINI;
        }

        if (CSGameManager.s_ChapterData.m_PosType != 1)
        {
            return PART.BIKINI;
        }

        // Step 0 gives HAIR and steps 1 and 2 give BIKINI. Steps 3 to 9 return PART.MAX, so the
        // BIKINI fallback in LoadWearModel does not apply to them.
        switch (m_ChapterStep % 10)
        {
            case 0:
                Part = PART.HAIR;
                break;
            case 1:
            case 2:
                Part = PART.BIKINI;
                break;
        }

        return Part;
    }
    #endregion

    #region Exploder

    // Exploerder Option
    private void SetExploderOptionByBikini()
    {
        // A strong blast: radius 1, force 50 along the force vector, fragments deactivated after
        // 0.5 s.
        ExploderObjectInstance.Radius = 1;
        ExploderObjectInstance.Force = 50;
        ExploderObjectInstance.UseForceVector = true;
        ExploderObjectInstance.DeactivateTimeout = 0.5f;
        ExploderObjectInstance.FragmentOptions.MaxVelocity = 100;
    }

    // Exploder Option
    private void SetExploderOptionByHeadgear()
    {
        // A much weaker blast for headgear: radius 0.1, force 1, no force vector. It shares the
        // same timeout and velocity cap.
        ExploderObjectInstance.Radius = 0.1f;
        ExploderObjectInstance.Force = 1;
        ExploderObjectInstance.UseForceVector = false;
        ExploderObjectInstance.DeactivateTimeout = 0.5f;
        ExploderObjectInstance.FragmentOptions.MaxVelocity = 100;
    }

    #endregion
}
