/*
 * Drives one fighter (an NPC, or the player's fighter during auto-fight) by choosing states from a
 * behaviour table looked up by AI type name. Init stores the fighter and its opponent and loads
 * the table. Update counts down the detect, idle, block and skill timers and, when they expire,
 * picks an action by weighted dice rolls. Punch combinations are queued in m_Combination and sent
 * one state at a time through SendCommand to the fighter's ChangeState. The fighter's state
 * machine must call OnReceiveCommandDoFirst when a state starts and OnReceiveCommandDoLast when it
 * ends, because those callbacks arm the timers and pop finished combo entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSAICommand : CSCommandManager
{
    private CSRoleStateManager m_RoleMatch;
    private CSRoleStateManager m_RoleUser;

    /// <summary>
    /// Queue of state indices for the current combination; only index 0 is ever sent, and it is
    /// removed in OnReceiveCommandDoLast once a state with that index ends.
    /// </summary>
    public List<int> m_Combination = new List<int>();
    public bool m_First = false;

    // NPC AIName
    public string m_NPCType;

    private CSAI m_AIBehavior;

    //NPC Idle
    public bool m_InIdle = false;
    /// <summary>
    /// Seconds until the next idle decision; it counts down only while m_InIdle is set.
    /// </summary>
    public float m_InIdletimer = 0f;

    //NPC Block
    public bool m_InBlock = false;
    /// <summary>
    /// Seconds the fighter holds its guard; once it reaches zero, Update clears the fighter's
    /// m_IsInBlock every frame until the block state ends.
    /// </summary>
    public float m_BlockTimer;

    //NPC keepaway
    public bool m_InKOLose = false;
    /// <summary>
    /// KO-timer value at which the simulated climb succeeds; float.MaxValue means the KO timer
    /// never reaches it.
    /// </summary>
    public float m_Climbtimer;

    //NPC detect
    public bool m_InDetect = false;
    public float m_DetectTimer = 0.0f;

    public int m_CurrentStateIndex = 0;
    /// <summary>
    /// Skill cooldown in seconds; CheckPlaySkill refuses any skill while it is above zero.
    /// </summary>
    private float m_UseSkillTimer = 0.0f;

    /// <summary>
    /// Delay before the KO touch value starts draining after a random bump; see the KO branch of
    /// Update.
    /// </summary>
    private float m_NoTouchTimer = 0.0f;

    //NPC keepaway touchValue
    public float m_KOTouchValue = 0f;

    /// <summary>
    /// Cooldown applied each time a SKILL_ATTACK state ends.
    /// </summary>
    public float m_UseSkillTimerInit = 10f;

    /// <summary>
    /// Selects which scripted attack Update repeats every frame during the BattleButton tutorial;
    /// Init resets it to NONE.
    /// </summary>
    public enum INTUTORIAL
    {
        NONE,
        BLOCK,
        DODGE,
    }
    public INTUTORIAL m_InTutorial = INTUTORIAL.NONE;

    /// <summary>
    /// True only when fighter, opponent and behaviour table are all present and, for a player-type
    /// fighter, only while auto-fight is on; the AI entry points check it first.
    /// </summary>
    private bool CheckUse
    {
        get
        {
            if (m_RoleUser == null)
            {
                return false;
            }
            if (m_RoleMatch == null)
            {
                return false;
            }
            if (m_AIBehavior == null)
            {
                return false;
            }

            //is auto fitht, the player auto fight
            if (CSGameManager.s_InAutoFight == false && m_RoleUser.m_RoleType == ROLE_TYPE.PLAYER)
            {
                return false;
            }
            
            return true;
        }
    }

    #region CommandActivity

    /// <summary>
    /// Must run before the AI acts: it binds both fighters, reloads the behaviour table and resets
    /// the timers and flags. The first detect check fires after one detect period, or after 1
    /// second if no table was found.
    /// </summary>
    public void Init(CSRoleStateManager User, CSRoleStateManager Match)
    {
        m_RoleUser = User;
        m_RoleMatch = Match;
        m_First = false;

        m_InTutorial = INTUTORIAL.NONE;

        // Must come after m_RoleUser is assigned, since ResetAIBehavior reads its role type.
        ResetAIBehavior();

        if (m_AIBehavior != null)
        {
            m_DetectTimer = m_AIBehavior.m_Frequency_Detect;
        }
        else
        {
            m_DetectTimer = 1f;
        }

        m_NoTouchTimer = 0.5f;

        m_Combination.Clear();

        m_InIdle = false;
        // Idle and climb timers start at float.MaxValue so neither expires before
        // OnReceiveCommandDoFirst sets a real value.
        m_InIdletimer = float.MaxValue;

        m_InBlock = false;
        m_BlockTimer = 0.0f;

        m_InKOLose = false;
        m_Climbtimer = float.MaxValue;

        m_InDetect = false;

        m_UseSkillTimer = 0.0f;
        m_KOTouchValue = 0f;
    }

    /// <summary>
    /// For a player fighter in auto-fight the type name comes from CSGlobalScript.s_FightAIType;
    /// for an NPC it comes from the current NPC info, falling back to the chapter's type when that
    /// is empty. In any other case m_NPCType keeps its previous value. If no table matches, the PVP
    /// default type is tried; if that also fails, m_AIBehavior stays null and CheckUse blocks all
    /// AI work.
    /// </summary>
    public void ResetAIBehavior()
    {
        if (CSGameManager.s_InAutoFight && m_RoleUser.m_RoleType == ROLE_TYPE.PLAYER)
        {
            m_NPCType = CSGlobalScript.s_FightAIType(CSDataCenter.s_FightMode, CSDataCenter.s_FightFist, CSDatabase.AIBehaviorMode.Real).ToString();
        }
        else if (m_RoleUser.m_RoleType == ROLE_TYPE.NPC)
        {
            if (!string.IsNullOrEmpty(CSGameManager.s_FightingNpcInfo.AIType))
            {
                m_NPCType = CSGameManager.s_FightingNpcInfo.AIType;
            }
            else {
                m_NPCType = CSGameManager.s_ChapterData.m_NPCType;
            }
        }

        m_AIBehavior = CSReadAIBehavior.s_instance.GetDataByID(m_NPCType);
        if (m_AIBehavior == null)
        {
            m_AIBehavior = CSReadAIBehavior.s_instance.GetDataByID(CSDataCenter.s_instance.m_AITypeInit_PVP.ToString());
        }
        if (m_AIBehavior == null)
        {
            return;
        }
    }

    /// <summary>
    /// Makes the opening decision when a round starts, then sends the queue head, if any, through
    /// OnRunCommand.
    /// </summary>
    public void GameStartRun()
    {
        if (!CheckUse)
        {
            return;
        }

        OnReceiveCommandIdle();
        OnRunCommand();
    }

    // Update is called once per frame
    void Update()
    {
        // The KO touch simulation comes before the GAMEING check, so it also runs during GAME_KO.
        // All later logic runs only while the state is GAMEING, outside the tutorial cases, and
        // while the opponent is not counterattacking.
        if (!CheckUse)
        {
            return;
        }

        // Simulates the fighter tapping to get up from a knockdown, for fighters whose
        // Skill_KOClimb is 0, by moving the shared KOTouchValue.
        if (CSGameManager.s_GameState == GAMESTATE.GAME_KO
            && m_InKOLose
            && CSGameManager.s_instance.m_KOTouchEnable
            && m_RoleUser.m_RoleData.Skill_KOClimb == 0)
        {
            // Once the KO timer reaches the climb time picked in OnReceiveCommandDoFirst, the
            // touch value is forced to 100.
            if (CSGameManager.s_instance.m_KOTimer >= m_Climbtimer)
            {
                CSGameManager.s_instance.KOTouchValue = 100;
            }
            else
            {
                int _Add = UnityEngine.Random.Range(1, 5);

                // _Mistake is 0 to 99, so _Mistake % 10 == 0 holds for 10 of 100 values. That
                // gives a 10% chance per frame to raise the value by 1 to 4 (only while it is at
                // most 80) and restart the 0.35-second drain delay.
                int _Mistake = UnityEngine.Random.Range(0, 100);

                if (_Mistake % 10 == 0)
                {
                    if (CSGameManager.s_instance.KOTouchValue <= 80)
                    {
                        CSGameManager.s_instance.KOTouchValue += _Add;
                    }
                    m_NoTouchTimer = 0.35f;
                }
                else
                {
                    // Otherwise, once the delay has run out, each frame lowers the value by 1 to 4
                    // and stops at 0; for example, 3 minus 4 becomes 0, not -1.
                    m_NoTouchTimer -= Time.deltaTime;
                    if (m_NoTouchTimer <= 0)
                    {
                        if ((CSGameManager.s_instance.KOTouchValue - _Add) >= 0)
                        {
                            CSGameManager.s_instance.KOTouchValue -= _Add;
                        }
                        else
                        {
                            CSGameManager.s_instance.KOTouchValue = 0;
                        }
                    }

                }

            }
        }

        if (CSGameManager.s_GameState != GAMESTATE.GAMEING)
        {
            return;
        }

        // In the BattleButton tutorial the AI repeats the scripted attack chosen by m_InTutorial
        // every frame and skips normal behaviour; in the BoxingCombo tutorial it does nothing.
        if(CSTutorialManager.Instance.IsInTutorial())
        {
            if(CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton)
            {
                switch (m_InTutorial)
                {
                    case INTUTORIAL.NONE:
                        break;
                    case INTUTORIAL.BLOCK:
                        InTutorialCommand_Block();
                        break;
                    case INTUTORIAL.DODGE:
                        InTutorialCommand_Dodge();
                        break;
                }
                return;
            }
            else if(CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BoxingCombo)
            {
                return;
            }
        }

        //COUNTERATTACK IGNORE
        if (m_RoleMatch.m_IsInCounterattack == true)
        {
            return;
        }

        //Defend Detect
        {
            // Every m_Frequency_Detect seconds, if the AI is not already reacting and the opponent
            // is in an attack or skill state, it reacts once via OnReceiveCommandUnderHit.
            // m_InDetect stays set until the reaction ends, so one attack triggers one reaction.
            if (m_DetectTimer > 0.0f)
            {
                m_DetectTimer -= Time.deltaTime;
            }
            else if (m_DetectTimer <= 0.0f)
            {
                m_DetectTimer = m_AIBehavior.m_Frequency_Detect;

                if (!m_InDetect)
                {
                    if (m_RoleMatch.CurrentStateIndex == (int)CSRoleStateManager.STATE_TYPE.ATTACK_L ||
                        m_RoleMatch.CurrentStateIndex == (int)CSRoleStateManager.STATE_TYPE.ATTACK_A ||
                        m_RoleMatch.CurrentStateIndex == (int)CSRoleStateManager.STATE_TYPE.ATTACK_T ||
                        m_RoleMatch.CurrentStateIndex == (int)CSRoleStateManager.STATE_TYPE.SKILL_ATTACK)
                    {
                        m_InDetect = true;
                        // There is no reaction while the fighter is guarding, down, getting up, in
                        // a KO state, hurt or climbing. m_InDetect is still set, though, and
                        // OnReceiveCommandDoLast clears it later.
                        if (m_RoleUser.CurrentStateIndex != (int)CSRoleStateManager.STATE_TYPE.BLOCK &&
                            m_RoleUser.CurrentStateIndex != (int)CSRoleStateManager.STATE_TYPE.KNOCKDOWN &&
                            m_RoleUser.CurrentStateIndex != (int)CSRoleStateManager.STATE_TYPE.GETUP &&
                            m_RoleUser.CurrentStateIndex != (int)CSRoleStateManager.STATE_TYPE.KO_WIN &&
                            m_RoleUser.CurrentStateIndex != (int)CSRoleStateManager.STATE_TYPE.KO_LOSE &&
                            m_RoleUser.CurrentStateIndex != (int)CSRoleStateManager.STATE_TYPE.HURT &&
                            m_RoleUser.CurrentStateIndex != (int)CSRoleStateManager.STATE_TYPE.CLIMB
                            )
                        {
                            OnReceiveCommandUnderHit();
                        }
                    }
                }
            }
        }

        //Idle Timer
        if (m_InIdle == true)
        {
            if (m_InIdletimer > 0.0f)
            {
                m_InIdletimer -= Time.deltaTime;
            }
            else if (m_InIdletimer <= 0.0f)
            {

                // Each time the idle period expires the AI decides again; while the opponent is
                // getting up it always starts a combination instead of rolling the normal odds.
                m_InIdletimer = m_AIBehavior.m_Frequency_Idle;

                if (m_RoleMatch.CurrentStateIndex == (int)CSRoleStateManager.STATE_TYPE.GETUP)
                {
                    CombinationOfProbability();
                }
                else
                {
                    OnReceiveCommandIdle();
                }
            }
        }

        //Block Timer
        if (m_InBlock == true)
        {
            if (m_BlockTimer > 0.0f)
            {
                m_BlockTimer -= Time.deltaTime;
            }
            else if (m_BlockTimer <= 0.0f)
            {
                // m_InBlock itself stays set; it is cleared when the block state ends or any new
                // state starts.
                m_RoleUser.m_IsInBlock = false;
            }
        }

        //skill
        if (m_UseSkillTimer > 0.0f)
        { m_UseSkillTimer -= Time.deltaTime; }


    }

    private void UpdateTouchValue()
    {
        CSGameManager.s_instance.KOTouchValue = m_KOTouchValue;
    }

    /// <summary>
    /// Reacting to an incoming attack drops any queued combination before rolling the passive odds.
    /// </summary>
    private void OnReceiveCommandUnderHit()
    {
        if (!CheckUse)
        {
            return;
        }
        m_Combination.Clear();

        BehaviorOfProbability_Passive();
    }

    /// <summary>
    /// Called when the fighter leaves a state; the parameter, not the field of the same name, holds
    /// the ending state. It ends the detect reaction when no combination remains or the fighter is
    /// down or KO'd. It also disarms the timer tied to that state, starts the skill cooldown after
    /// a skill, and pops the queue head if it matches the finished state.
    /// </summary>
    public void OnReceiveCommandDoLast(int m_CurrentStateIndex)
    {
        if (m_RoleUser == null)
        {
            return;
        }
        if (m_RoleMatch == null)
        {
            return;
        }
        if (m_AIBehavior == null)
        {
            return;
        }

        if (m_Combination.Count == 0 || m_CurrentStateIndex == (int)CSRoleStateManager.STATE_TYPE.GETUP || 
            m_CurrentStateIndex == (int)CSRoleStateManager.STATE_TYPE.KNOCKDOWN || m_CurrentStateIndex == (int)CSRoleStateManager.STATE_TYPE.KO_LOSE ||
            m_CurrentStateIndex == (int)CSRoleStateManager.STATE_TYPE.KO_WIN || m_CurrentStateIndex == (int)CSRoleStateManager.STATE_TYPE.TKO)
        {
            m_InDetect = false;
        }

        switch (m_CurrentStateIndex)
        {
            case (int)CSRoleStateManager.STATE_TYPE.IDLE:
                {
                    m_InIdle = false;
                    m_InIdletimer = 0;
                }
                break;
            case (int)CSRoleStateManager.STATE_TYPE.BLOCK:
                {
                    m_InBlock = false;
                    m_BlockTimer = 0.0f;
                }
                break;
            case (int)CSRoleStateManager.STATE_TYPE.KO_LOSE:
                {
                    m_InKOLose = false;
                    m_Climbtimer = float.MaxValue;
                }
                break;
            case (int)CSRoleStateManager.STATE_TYPE.SKILL_ATTACK:
                {
                    m_UseSkillTimer = m_UseSkillTimerInit;
                }
                break;
        }

        if (m_Combination.Count > 0)
        {
            // A state that ends without matching the head leaves the queue unchanged, so the same
            // head is sent again at the next idle decision.
            if (m_CurrentStateIndex == m_Combination[0])
            {
                m_Combination.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Called when the fighter enters a state. Any new state ends a running guard. IDLE arms the
    /// idle decision timer, BLOCK picks a guard time between the table's min and max, and KO_LOSE
    /// prepares the simulated climb.
    /// </summary>
    public void OnReceiveCommandDoFirst(int m_CurrentStateIndex)
    {
        if (m_RoleUser == null)
        {
            return;
        }
        if (m_RoleMatch == null)
        {
            return;
        }
        if (m_AIBehavior == null)
        {
            return;
        }

        if (m_InBlock == true)
        {
            m_InBlock = false;
            m_BlockTimer = 0.0f;
        }

        switch (m_CurrentStateIndex)
        {
            case (int)CSRoleStateManager.STATE_TYPE.DODGE_R:
                {

                }
                break;
            case (int)CSRoleStateManager.STATE_TYPE.IDLE:
                {
                    m_InIdle = true;
                    m_InIdletimer = m_AIBehavior.m_Frequency_Idle;
                }
                break;
            case (int)CSRoleStateManager.STATE_TYPE.BLOCK:
                {
                    m_InBlock = true;

                    m_BlockTimer = UnityEngine.Random.Range(m_AIBehavior.m_Continued_Defense.m_Min, m_AIBehavior.m_Continued_Defense.m_Max);
                }
                break;
            case (int)CSRoleStateManager.STATE_TYPE.KO_LOSE:
                {
                    m_InKOLose = true;

                    int _NowCount = CSGameManager.s_instance.m_RoleFightInfo[m_RoleUser.m_RoleType].IndexTKOTotal;

                    // Example: with m_RebirthCount 2, a TKO total of 2 still gives a climb time
                    // between the chapter's min and max. A total of 3 leaves m_Climbtimer at
                    // float.MaxValue, so the touch value is never forced to 100.
                    if (CSGameManager.s_ChapterData.m_RebirthCount - _NowCount >= 0)
                    {
                        float _Maxtimer = CSGameManager.s_ChapterData.m_RebirthMaxTime;
                        float _Mintimer = CSGameManager.s_ChapterData.m_RebirthMinTime;
                        m_Climbtimer = UnityEngine.Random.Range(_Mintimer, _Maxtimer);
                    }

                }
                break;
        }
    }

    /// <summary>
    /// Sends the queued combination head if one exists; otherwise it tries a skill and, if none
    /// starts, rolls the normal odds.
    /// </summary>
    public void OnReceiveCommandIdle()
    {
        if (!CheckUse)
        {
            return;
        }

        if (CSGameManager.s_GameState != GAMESTATE.GAMEING)
        {
            return;
        }

        if (m_Combination.Count > 0)
        {
            OnRunCommand();
        }
        else
        {
            if (BehaviorOfSkill()) return;
            BehaviorOfProbability_Normal();
        }
    }

    /// <summary>
    /// No skill is started while either fighter is already in a skill.
    /// </summary>
    private bool BehaviorOfSkill()
    {
        if (m_RoleUser.m_IsInSkill)
        {
            return false;
        }
        if (m_RoleMatch.m_IsInSkill)
        {
            return false;
        }

        int _index = CheckPlaySkillIndex();

        bool check = CheckPlaySkill(_index);

        return check;
    }

    /// <summary>
    /// When both slots hold a skill, a slot qualifies only if its m_SkillEffectHpLess value is at
    /// or above PercentBlood, with a random pick if both qualify. When only one slot holds a skill
    /// it is returned without the health check. int.MaxValue means no slot, and CheckPlaySkill
    /// rejects it through the length test.
    /// </summary>
    private int CheckPlaySkillIndex()
    {
        if (m_RoleUser.m_RoleData.m_SkillData[0].m_SkillInfo != null)
        {
            if (m_RoleUser.m_RoleData.m_SkillData[1].m_SkillInfo != null)
            {
                if (m_RoleUser.m_RoleData.m_SkillData[0].m_SkillEffectHpLess.m_value >= m_RoleUser.m_RoleData.PercentBlood
                    && m_RoleUser.m_RoleData.m_SkillData[1].m_SkillEffectHpLess.m_value >= m_RoleUser.m_RoleData.PercentBlood)
                {
                    // A roll of 1 to 99 modulo 2 gives 1 for the 50 odd values and 0 for the 49
                    // even ones.
                    int _temp = UnityEngine.Random.Range(1, 100);
                    _temp = _temp % 2;

                    return _temp;
                }
                else if (m_RoleUser.m_RoleData.m_SkillData[0].m_SkillEffectHpLess.m_value >= m_RoleUser.m_RoleData.PercentBlood)
                {

                    return 0;
                }
                else if (m_RoleUser.m_RoleData.m_SkillData[1].m_SkillEffectHpLess.m_value >= m_RoleUser.m_RoleData.PercentBlood)
                {

                    return 1;
                }
            }
            if (m_RoleUser.m_RoleData.m_SkillData[1].m_SkillInfo == null)
            {
                return 0;
            }
        }

        if (m_RoleUser.m_RoleData.m_SkillData[0].m_SkillInfo == null
            && m_RoleUser.m_RoleData.m_SkillData[1].m_SkillInfo != null)
        {
            return 1;
        }

        return int.MaxValue;
    }

    /// <summary>
    /// Starts the skill in the given slot through the game manager's m_NowBattleSkill only when the
    /// slot exists, holds a skill, is enabled and the cooldown is over; returns whether it started.
    /// </summary>
    private bool CheckPlaySkill(int index)
    {
        //Check Skill Index
        if (m_RoleUser.m_RoleData.m_SkillData.Length <= index)
        {
            return false;
        }

        //Check The Skill Can Use
        if (m_RoleUser.m_RoleData.m_SkillData[index].m_SkillInfo == null)
        {
            return false;
        }

        //Check Skill Enabled
        if (!m_RoleUser.m_RoleData.m_SkillData[index].m_CanUseSkill)
        {
            return false;
        }

        //Check CoolDown
        if (m_UseSkillTimer > 0.0f)
        {
            return false;
        }

        CSGameManager.s_instance.m_NowBattleSkill = m_RoleUser.m_RoleData.m_BattleSkill[index];
        CSGameManager.s_instance.m_NowBattleSkill.Play();
        return true;
    }

    /// <summary>
    /// Sends only the queue head; the parity of a 1 to 99 roll picks the left or right default
    /// parameter, left for the 49 even values.
    /// </summary>
    public void OnRunCommand()
    {
        if (!CheckUse)
        {
            return;
        }

        if (m_Combination.Count == 0)
        {
            return;
        }

        int _value = UnityEngine.Random.Range(1, 100);
        if (_value % 2 == 0)
        {

            SendCommand(m_Combination[0], CSGlobalScript.s_LeftDefaultParameter);

        }
        else
        {

            SendCommand(m_Combination[0], CSGlobalScript.s_RightDefaultParameter);
        }
    }

    #endregion

    #region BehaviorOfProbability

    /// <summary>
    /// Rolls 1 to 99 against cumulative weights. Example: with Attack 40, Defense 30 and Dodge 20,
    /// rolls 1-40 start a combination, 41-70 block, 71-90 dodge, and 91-99 do nothing until the
    /// next idle decision.
    /// </summary>
    private void BehaviorOfProbability_Normal()
    {
        int value = UnityEngine.Random.Range(1, 100);
        if (value <= m_AIBehavior.m_Probability_Normal.Attack)
        {
            CombinationOfProbability();
        }
        else if (value <= m_AIBehavior.m_Probability_Normal.Attack
        + m_AIBehavior.m_Probability_Normal.Defense)
        {
            SendCommand((int)CSRoleStateManager.STATE_TYPE.BLOCK, null);
        }
        else if (value <= m_AIBehavior.m_Probability_Normal.Attack
            + m_AIBehavior.m_Probability_Normal.Defense
            + m_AIBehavior.m_Probability_Normal.Dodge)
        {
            // The dodge side is random: rolls 1 to 49 go left, 50 to 99 go right.
            int _Sp = UnityEngine.Random.Range(1, 100);
            if (_Sp < 50)
            {
                SendCommand((int)CSRoleStateManager.STATE_TYPE.DODGE_R, CSGlobalScript.s_LeftDefaultParameter);

            }
            else
            {
                SendCommand((int)CSRoleStateManager.STATE_TYPE.DODGE_R, CSGlobalScript.s_RightDefaultParameter);
            }
        }
    }

    /// <summary>
    /// Uses the passive weights in the same cumulative way. An attack roll splits between a
    /// combination (rolls 51 to 99) and a skill attempt. A block or dodge clears m_InDetect at
    /// once, and the dodge follows the side of the opponent's action, sending nothing for any other
    /// direction.
    /// </summary>
    private void BehaviorOfProbability_Passive()
    {
        int _Random = UnityEngine.Random.Range(1, 100);
        if (_Random <= m_AIBehavior.m_Probability_Passive.Attack)
        {
            int _Priority = UnityEngine.Random.Range(1, 100);
            if (_Priority > 50)
            {
                CombinationOfProbability();
                OnRunCommand();
            }
            else
            {
                BehaviorOfSkill();
            }
        }
        else if (_Random <= m_AIBehavior.m_Probability_Passive.Attack + m_AIBehavior.m_Probability_Passive.Defense)
        {
            SendCommand((int)CSRoleStateManager.STATE_TYPE.BLOCK, null);
            m_InDetect = false;
        }
        else if (_Random <= m_AIBehavior.m_Probability_Passive.Attack + m_AIBehavior.m_Probability_Passive.Defense + m_AIBehavior.m_Probability_Passive.Dodge)
        {
            switch (m_RoleMatch.m_ActionDirection)
            {
                case DIRECTION_TYPE.LEFT:
                    {
                        SendCommand((int)CSRoleStateManager.STATE_TYPE.DODGE_R, CSGlobalScript.s_LeftDefaultParameter);
                    }
                    break;
                case DIRECTION_TYPE.RIGHT:
                    {
                        SendCommand((int)CSRoleStateManager.STATE_TYPE.DODGE_R, CSGlobalScript.s_RightDefaultParameter);
                    }
                    break;
            }
            m_InDetect = false;
        }

    }
    #endregion

    #region BehaviorOfCombination (BOC)

    /// <summary>
    /// Chooses one of the first three table combinations by cumulative weights, and a roll above
    /// their sum queues nothing. Example: with weights 30, 30 and 20, a roll of 55 picks
    /// combination 1.
    /// </summary>
    private void CombinationOfProbability()
    {
        int _CombinationRandom = UnityEngine.Random.Range(1, 100);

        if (_CombinationRandom <= m_AIBehavior.m_Combination[0].m_Probability)
        {
            CombinationPunches(0);
        }
        else if (_CombinationRandom <= m_AIBehavior.m_Combination[0].m_Probability + m_AIBehavior.m_Combination[1].m_Probability)
        {
            CombinationPunches(1);
        }
        else if (_CombinationRandom <= m_AIBehavior.m_Combination[0].m_Probability + m_AIBehavior.m_Combination[1].m_Probability + m_AIBehavior.m_Combination[2].m_Probability)
        {
            CombinationPunches(2);
        }

    }

    /// <summary>
    /// Appends the chosen combination's three table entries and sends the head at once.
    /// </summary>
    private void CombinationPunches(int _No)
    {
        for (int i = 0; i < 3; i++)
        {
            // Each table entry plus one is a state index; a result equal to IDLE is skipped, so a
            // combination can hold fewer than three moves.
            int _CombinationPunches = m_AIBehavior.m_Combination[_No].m_Boxing[i] + 1;


            if (_CombinationPunches != (int)CSRoleStateManager.STATE_TYPE.IDLE)
            {
                m_Combination.Add(_CombinationPunches);
            }
        }

        OnRunCommand();
    }

    #endregion

    /// <summary>
    /// IDLE is dropped while the fighter is down, getting up, KO'd, hurt or climbing. Every command
    /// is dropped during the BattleButton tutorial or while the opponent counterattacks.
    /// </summary>
    private void SendCommand(int AttackIndex, Hashtable Parameter)
    {
        if (AttackIndex == (int)CSRoleStateManager.STATE_TYPE.IDLE)
        {
            if (m_RoleUser.CurrentStateIndex == (int)CSRoleStateManager.STATE_TYPE.KNOCKDOWN ||
                m_RoleUser.CurrentStateIndex == (int)CSRoleStateManager.STATE_TYPE.GETUP ||
                m_RoleUser.CurrentStateIndex == (int)CSRoleStateManager.STATE_TYPE.KO_WIN ||
                m_RoleUser.CurrentStateIndex == (int)CSRoleStateManager.STATE_TYPE.KO_LOSE ||
                m_RoleUser.CurrentStateIndex == (int)CSRoleStateManager.STATE_TYPE.HURT ||
                m_RoleUser.CurrentStateIndex == (int)CSRoleStateManager.STATE_TYPE.CLIMB
                )
            {
                return;
            }
        }

        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton)
        {
            return;
        }

        //COUNTERATTACK IGNORE
        if (m_RoleMatch.m_IsInCounterattack == true)
        {
            return;
        }

        m_RoleUser.ChangeState(AttackIndex, Parameter);
    }
    #region InTutorialCommand
    /// <summary>
    /// Tutorial moves call ChangeState directly because SendCommand drops every command during the
    /// BattleButton tutorial.
    /// </summary>
    private void InTutorialCommand_Block()
    {
        m_RoleUser.ChangeState((int)CSRoleStateManager.STATE_TYPE.ATTACK_A, CSGlobalScript.s_LeftDefaultParameter);
    }

    private void InTutorialCommand_Dodge()
    {
        m_RoleUser.ChangeState((int)CSRoleStateManager.STATE_TYPE.ATTACK_T, CSGlobalScript.s_LeftDefaultParameter);
    }

    private void InTutorialCommand_Idle()
    {
        m_RoleUser.ChangeState((int)CSRoleStateManager.STATE_TYPE.IDLE, null);
    }
    #endregion
}
