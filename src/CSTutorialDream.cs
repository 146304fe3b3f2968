/*
 * Swaps the player's PK role to a tutorial NPC's loadout for a scripted battle and restores it
 * afterwards. InitData saves the six equipment slots and two skill ids, copies the NPC's ones over
 * them, rebuilds the body, and then sets up the chapter and enemy. The caller's callback fires
 * only when CSGameManager invokes the enemy-body callback set here. End must follow InitData,
 * because it writes the saved values back and rebuilds the body again.
 */
using UnityEngine;
using System;

public class CSTutorialDream : MonoBehaviour
{
    public static CSTutorialDream s_instance;

    private string[] m_EquipIn = new string[6];
    private string m_skill1;
    private string m_skill2;
    private Action m_InitCallback;

    void Awake()
    {
        s_instance = this;
    }

    public void InitData(Action InitCallback)
    {
        m_InitCallback = InitCallback;

        for (int i = 0; i <= 5; i++)
        {
            m_EquipIn[i] = CSDataCenter.m_PKRoleInfo.EquipIn[i];
        }
        m_skill1 = CSDataCenter.m_PKRoleInfo.Nirvana_Use[0];
        m_skill2 = CSDataCenter.m_PKRoleInfo.Nirvana_Use[1];

        CSDatabase.NpcInfo Info = CSDatabase.instance.GetNpcInfoById(CSDatabase.s_TutorialNPC);
        // If the tutorial NPC is not found, the player keeps their own loadout, but the snapshot
        // is still taken.
        if (Info != null)
        {
            for (int i = 0; i <= 5; i++)
            {
                CSDataCenter.m_PKRoleInfo.SetEquipIn(i, Info.m_equipIn[i]);
            }
            CSDataCenter.m_PKRoleInfo.Nirvana_Use[0] = Info.m_Skill[0].m_Id;
            CSDataCenter.m_PKRoleInfo.Nirvana_Use[1] = Info.m_Skill[1].m_Id;
        }

        CSCharManager.instance.CreatePlayerBody(CSDataCenter.m_PKRoleInfo, CresteBodyFinish);
    }

    private void CresteBodyFinish()
    {
        CSDatabase.CSTutorialAndLock Data = CSDatabase.instance.GetUnLockData(TutorialType.BattleButton.ToString());
        // The chapter comes from the unlock record of the BattleButton tutorial, and that
        // chapter's NPC becomes the opponent.
        CSGameManager.s_ChapterData = CSDatabase.instance.GetChapterInfoById(Data.m_Value);
        CSGameManager.s_CreateEnemyBodyCB = CresteEnemyBodyFinish;
        CSGameManager.s_FightingNpcInfo = CSDatabase.instance.GetNpcInfoById(CSGameManager.s_ChapterData.m_NPCID);
    }

    private void CresteEnemyBodyFinish()
    {
        // Clearing the callback after calling it makes it fire at most once per InitData.
        if (m_InitCallback != null)
        {
            m_InitCallback();
            m_InitCallback = null;
        }
    }

    public void End(Action Callback)
    {
        for (int i = 0; i <= 5; i++)
        {
            CSDataCenter.m_PKRoleInfo.SetEquipIn(i, m_EquipIn[i]);
        }
        CSDataCenter.m_PKRoleInfo.Nirvana_Use[0] = m_skill1;
        CSDataCenter.m_PKRoleInfo.Nirvana_Use[1] = m_skill2;

        CSCharManager.instance.CreatePlayerBody(CSDataCenter.m_PKRoleInfo, Callback);
    }

    void OnDestroy()
    {
        s_instance = null;
    }
}
