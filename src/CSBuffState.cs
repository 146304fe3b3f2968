/*
 * Tracks one buff on one fighter and its icon in the game UI. init maps the buff type to an effect
 * index, and Use looks that index up and asks the role's CSUIBuffController for an icon slot. Run
 * counts a timed buff down each frame and updates the slot, and End releases it. m_IsUse guards
 * the slot, so End reaches the controller only after a successful Use.
 */
using UnityEngine;

[System.Serializable]
public class CSBuffState
{
    public string m_Name;

    ROLE_TYPE m_RoleType;
    public bool m_IsUse;
    public bool m_IsTimer;

    int m_EffectType; //spine 特效类型
    float m_needTime;
    float m_UseTimer;
    int m_UIBuffIndex;
    CSUIBuffController m_UIBuffController;

    public void init(ROLE_TYPE type,int buffType)
    {
        m_RoleType = type;
        m_Name = ((BUFF_TYPE)buffType).ToString();
        // Buff types missing from this switch keep whatever m_EffectType already held, which is 0
        // on a fresh instance.
        switch (buffType)
        {
            case 0:
                m_EffectType = 4;
                break;
            case 1:
                m_EffectType = 5;
                break;
            case 2:
                m_EffectType = 6;
                break;
            case 3:
                m_EffectType = 7;
                break;
            case 4:
                m_EffectType = 8;
                break;
            case 5:
                m_EffectType = 11;
                break;
            case 9:
                m_EffectType = 14;
                break;
            case 6:
                m_EffectType = 15;
                break;
            case 10:
                m_EffectType = 17;
                break;
            case 11:
                m_EffectType = 18;
                break;
            case 12:
                m_EffectType = 19;
                break;
            case 7:
                m_EffectType = 22;
                break;
            case 8:
                m_EffectType = 23;
                break;
            case 13:
                m_EffectType = 32;
                break;
            case 14:
                m_EffectType = 33;
                break;
            case 15:
                m_EffectType = 34;
                break;
            case 16:
                m_EffectType = 35;
                break;
            case 18:
                m_EffectType = 36;
                break;
            case 17:
                m_EffectType = 37;
                break;
            case 19:
                m_EffectType = 38;
                break;
            case 20:
                m_EffectType = 39;
                break;
            case 21:
                m_EffectType = 40;
                break;
            case 22:
                m_EffectType = 41;
                break;
        }
        m_IsUse = false;
        m_needTime = 0;
    }

    public void Run()
    {
        if (CSGameManager.s_GameState != GAMESTATE.GAMEING) return;
        if (m_IsUse && m_IsTimer)
        {
            // The timer can go below zero on its last frame, and End then runs on the next frame.
            // With needTime 5, after 2 seconds the slot receives 3 / 5 = 0.6.
            if (m_UseTimer > 0)
            {
                m_UseTimer -= Time.deltaTime;
                m_UIBuffController.SetUseTime(m_UIBuffIndex, m_UseTimer / m_needTime);
            }
            else
            {
                End();
            }
        }
    }

    public void Use(float needTime = 0)
    {
        m_needTime = needTime;
        m_UseTimer = needTime;
      
        // An active buff keeps its slot and only restarts its timer.
        if (m_IsUse)
        {
            m_UIBuffController.SetUseTime(m_UIBuffIndex, needTime);
        }
        else
        {
            // If the effect lookup or the controller comes back null, the buff stays inactive and
            // no slot is taken.
            CSDatabase.SkillEffectType type = CSDatabase.instance.GetSkillEffectTypeByIndex(m_EffectType);

            if (type != null)
            {
                if(CSInterfaceGame.s_Instance != null)
                {
                    // The controller array is indexed by the role type's int value.
                    m_UIBuffController = CSInterfaceGame.s_Instance.m_Buff[(int)m_RoleType];
                }

                if (m_UIBuffController == null)
                    return;

                m_IsUse = true;

                m_UIBuffIndex = m_UIBuffController.Use(type.m_Icon, needTime);

                // A needTime of 0 or a negative slot index leaves m_IsTimer false, so the buff
                // lasts until End is called.
                if (needTime > 0 && m_UIBuffIndex >= 0)
                {
                    m_IsTimer = true;
                }
            }
        }
    }

    public void End()
    {
        // A second End returns here without calling the controller again.
        if (!m_IsUse)
            return;
        m_IsUse = false;
        m_IsTimer = false;
        m_UseTimer = 0;
        m_needTime = 0;
        m_UIBuffController.End(m_UIBuffIndex);
    }
}
