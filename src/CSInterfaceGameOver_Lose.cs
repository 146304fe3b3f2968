/*
 * Loss panel that, on Init, marks an NPC chapter through SetNPCIsWin and sets lock icons for role,
 * skill and equipment. Dream chapters lock all three; otherwise role and skill follow the stored
 * lock results and equipment is unlocked. Each button leaves toward its target interface unless it
 * is locked. Leave registers a scene-loaded callback that opens the chapter story when this
 * chapter is the one that unlocks the battle button.
 */
using System;
using UnityEngine;

public class CSInterfaceGameOver_Lose : CSInterfaceGameOver_Base
{
    [SerializeField]
    private UISprite m_LockRole;
    [SerializeField]
    private UISprite m_LockSkill;
    [SerializeField]
    private UISprite m_LockEquip;
    private bool m_IsDreamLock;

    public override void Init()
    {
        if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.NPC)
        {
            CSDataCenter.s_instance.SetNPCIsWin();
        }
        if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream)
        {
            this.m_IsDreamLock = true;
            this.m_LockRole.gameObject.SetActive(true);
            this.m_LockSkill.gameObject.SetActive(true);
        }
        else
        {
            this.m_IsDreamLock = false;
            this.m_LockRole.gameObject.SetActive(CSDatabase.instance.GetLockResult(CSDatabase.LockType.ChangeRole));
            this.m_LockSkill.gameObject.SetActive(CSDatabase.instance.GetLockResult(CSDatabase.LockType.TrainSkill));
        }
        this.m_LockEquip.gameObject.SetActive(this.m_IsDreamLock);
    }

    public override void Leave(bool FrontUI, string targetUIName = "")
    {
        base.Leave(FrontUI, targetUIName);
        CSGameManager.s_instance.m_LoadSceneFinishCB = new Action(LoadSceneFinishCB);
    }

    private void LoadSceneFinishCB()
    {
        CSDatabase.CSTutorialAndLock unLockData = CSDatabase.instance.GetUnLockData(CSDatabase.LockType.BattleButton.ToString());
        if (unLockData.m_Value == CSGameManager.s_ChapterData.m_ID)
        {
            CSInterfaceStory.Show(CSGameManager.s_ChapterData.m_ID, 1);
        }
    }

    public void ClickChangeRole()
    {
        // Each button returns without leaving when GetLockResult reports true or the panel is in
        // Dream mode. Equipment has only the Dream check.
        if (CSDatabase.instance.GetLockResult(CSDatabase.LockType.ChangeRole, true))
        {
            return;
        }
        if (this.m_IsDreamLock)
        {
            return;
        }
        // FrontUI false and the target name go to the base Leave, which passes the name to
        // OnGameLeaveEvent.
        Leave(false, "InterfaceCharacter");
    }

    public void ClickUpgradeSkill()
    {
        if (CSDatabase.instance.GetLockResult(CSDatabase.LockType.TrainSkill, true))
        {
            return;
        }
        if (this.m_IsDreamLock)
        {
            return;
        }
        Leave(false, "InterfaceTraining");
    }

    public void ClickUpgradeEquip()
    {
        if (this.m_IsDreamLock)
        {
            return;
        }
        Leave(false, "InterfaceEquipment");
    }
}
