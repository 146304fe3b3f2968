/*
 * Plays a chapter's dialogue lines one after another across the talk items. ShowTalk loads the
 * lines for the current role and chapter, and Show plays the next one. Each item's end callback
 * calls Show again until the list runs out, and ShowEnd then notifies every item. OnDestroy stops
 * role audio and returns both faces to normal unless the application is quitting.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSRoleTalk : MonoBehaviour
{
    [SerializeField]
    private CSRoleTalkItem[] m_RoleTalkItem;

    private int m_PlayIndex;
    private List<CSDatabase.ChapterTalk> m_ChapterTalk;

    private void OnDestroy()
    {
        if (!CSGameApplication.isQuitting)
        {
            CSRoleAudio.s_instance.Stop();
            if(CSCharManager.instance!=null)
            {
                if (CSCharManager.instance.GetFaceManager(ROLE_TYPE.ENEMY) != null)
                {
                    CSCharManager.instance.GetFaceManager(ROLE_TYPE.ENEMY).ChangeState(CSRoleFaceManager.FaceState.NORMAL);
                }

                if (CSCharManager.instance.GetFaceManager(ROLE_TYPE.PLAYER) != null)
                {
                    CSCharManager.instance.GetFaceManager(ROLE_TYPE.PLAYER).ChangeState(CSRoleFaceManager.FaceState.NORMAL);
                }
            }
        }
    }

    public void ShowTalk(int ChapterID)
    {
        m_ChapterTalk = CSDatabase.instance.GetChapterTalkByID(CSDataCenter.m_PKRoleInfo.RoleID, ChapterID);

        // When there are no lines, the items are ended at once and nothing plays.
        if (m_ChapterTalk == null)
        {
            ShowEnd();
            return;
        }

        m_PlayIndex = 0;
        Show();
    }

    private void Show()
    {
        if (m_PlayIndex >= m_ChapterTalk.Count)
        {
            ShowEnd();
            return;
        }

        CSDatabase.ChapterTalk _RoleTalk = m_ChapterTalk[m_PlayIndex];
        // The index advances before playing, so the callback's next Show moves on to the following
        // line.
        m_PlayIndex++;

        // NONE lines are skipped by recursing straight to the next one.
        if (_RoleTalk.m_TalkType == CSDatabase.Talk_Type.NONE)
        {
            Show();
            return;
        }

        // The talk type's numeric value indexes m_RoleTalkItem, so the enum order must match the
        // array order.
        m_RoleTalkItem[(int)_RoleTalk.m_TalkType].Show(_RoleTalk, PlayEnd);

        // Init goes to item 1 for a player line and to item 0 for any other line. It sets that
        // item's animator to state 0 and hides its dialog.
        if (_RoleTalk.m_TalkType == CSDatabase.Talk_Type.PLAYER)
        {
            m_RoleTalkItem[1].Init();
        }
        else
        {
            m_RoleTalkItem[0].Init();
        }
    }

    private void PlayEnd()
    {
        Show();        
    }

    public void ShowEnd()
    {
        foreach (var _RoleTalkItem in m_RoleTalkItem)
        {
            _RoleTalkItem.End();
        }
    }    
}
