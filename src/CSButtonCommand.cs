/*
 * Turns a press on one of two NGUI pads, left or right, into fighter commands. While a pad is
 * held, the knob follows the touch within a clamped radius and its offset chooses the move.
 * Holding both pads together requests a block. The static m_ButtonPress array is shared by both
 * pads, so each can see whether the other is held.
 */
using UnityEngine;

public class CSButtonCommand : MonoBehaviour {
    /// <summary>
    /// One flag per pad, indexed by ButtonDirection; it is cleared when the pad is enabled and set
    /// in OnPress.
    /// </summary>
    public static bool[] m_ButtonPress = new bool[(int)ButtonDirection.max];
    public enum AttackDirection
    {
        left,
        right,
        top,
        bottom,
        center
    }
    public enum ButtonDirection
    {
        left,
        right,
        max
    }
    [SerializeField]
    private ButtonDirection m_ButtonDirection;
    [SerializeField]
    private UISprite m_Sprite;
    [SerializeField]
    private GameObject m_Controller;
    [SerializeField]
    private UISprite[] m_Button;

    void OnEnable()
    {
        m_ButtonPress[(int)m_ButtonDirection] = false;
    }

    /// <summary>
    /// NGUI calls this on press and on release. Release recentres the knob, shrinks all arrows back
    /// and lowers the player's guard flag.
    /// </summary>
    void OnPress(bool IsPress)
    {
        m_ButtonPress[(int)m_ButtonDirection] = IsPress;
        if (IsPress == false)
        {
            m_Controller.transform.localPosition = Vector3.zero;
            ReleaseButtonEffect();
            if (CSPlayerStateManager.s_instance.m_IsInBlock)
            {
                CSPlayerStateManager.s_instance.m_IsInBlock = false;
            }
        }
        else
        {
            ChangePosition(Input.mousePosition);
        }
    }
    /// <summary>
    /// While the player is already blocking, the knob stays where it is, but the direction is still
    /// evaluated.
    /// </summary>
    private void ChangePosition(Vector3 position)
    {
        //Change position of control normally
        if (CSPlayerStateManager.s_instance.CurrentStateIndex != (int)CSRoleStateManager.STATE_TYPE.BLOCK)
        {
            Vector3 Pos = UICamera.currentCamera.ScreenToWorldPoint(position);
            Pos.z = 0;
            m_Controller.transform.position = Pos;
            // Example: a sprite 200 wide limits the knob to 70 units from the centre.
            m_Controller.transform.localPosition = Vector3.ClampMagnitude(m_Controller.transform.localPosition, m_Sprite.width * 0.35f);
        }

        //Check Attack Direction
        CheckAttackDirection(m_Controller.transform.localPosition);
    }
    private void CheckAttackDirection(Vector3 position)
    {
        // Holding both pads blocks and snaps the knob back to centre; the block is sent only while
        // the guard flag is down.
        if (m_ButtonPress[(int)ButtonDirection.left] && m_ButtonPress[(int)ButtonDirection.right])
        {
            if (!CSPlayerStateManager.s_instance.m_IsInBlock)
            {
                CSCommandManager.OnSendChangeState((int)CSRoleStateManager.STATE_TYPE.BLOCK, null);
                m_Controller.transform.localPosition = Vector3.zero;
            }
        }
        else if (Vector3.Distance(position, Vector3.zero) < m_Sprite.width * 0.2f)
        {
            // A press within 0.2 of the sprite width (40 units for width 200) is a centre punch
            // sent with the pad's own side.
            PressButtonEffect(AttackDirection.center);
            if (m_ButtonDirection == ButtonDirection.left)
            {
                CSCommandManager.OnSendChangeState((int)CSRoleStateManager.STATE_TYPE.ATTACK_L, CSGlobalScript.s_LeftDefaultParameter);
            }
            else if (m_ButtonDirection == ButtonDirection.right)
            {
                CSCommandManager.OnSendChangeState((int)CSRoleStateManager.STATE_TYPE.ATTACK_L, CSGlobalScript.s_RightDefaultParameter);
            }
        }
        else
        {
            // A slope |y/x| of at most 1 counts as horizontal, anything steeper as vertical. With
            // x equal to 0 the division gives an infinity, so a press straight above or below
            // lands in the vertical branch. Example: a knob at (50, 30) gives 0.6, a horizontal
            // push.
            float Slope = position.y / position.x;
            if (Slope >= -1 && Slope <= 1)
            {
                // On the left pad a push to negative x dodges and positive x throws ATTACK_A; the
                // right pad mirrors this, and both dodges carry the opposite side's parameter.
                if (position.x < 0)
                {
                    if (m_ButtonDirection == ButtonDirection.left)
                    {
                        PressButtonEffect(AttackDirection.right);
                        CSCommandManager.OnSendChangeState((int)CSRoleStateManager.STATE_TYPE.DODGE_R, CSGlobalScript.s_RightDefaultParameter);
                    }
                    else if (m_ButtonDirection == ButtonDirection.right)
                    {
                        PressButtonEffect(AttackDirection.left);
                        CSCommandManager.OnSendChangeState((int)CSRoleStateManager.STATE_TYPE.ATTACK_A, CSGlobalScript.s_RightDefaultParameter);
                    }
                }
                else
                {
                    if (m_ButtonDirection == ButtonDirection.left)
                    {
                        PressButtonEffect(AttackDirection.left);
                        CSCommandManager.OnSendChangeState((int)CSRoleStateManager.STATE_TYPE.ATTACK_A, CSGlobalScript.s_LeftDefaultParameter);
                    }
                    else if (m_ButtonDirection == ButtonDirection.right)
                    {
                        PressButtonEffect(AttackDirection.right);
                        CSCommandManager.OnSendChangeState((int)CSRoleStateManager.STATE_TYPE.DODGE_R, CSGlobalScript.s_LeftDefaultParameter);
                    }
                }
            }
            else
            {
                if (position.y > 0)
                {
                    PressButtonEffect(AttackDirection.top);
                    if (m_ButtonDirection == ButtonDirection.left)
                    {
                        CSCommandManager.OnSendChangeState((int)CSRoleStateManager.STATE_TYPE.ATTACK_T, CSGlobalScript.s_LeftDefaultParameter);
                    }
                    else if (m_ButtonDirection == ButtonDirection.right)
                    {
                        CSCommandManager.OnSendChangeState((int)CSRoleStateManager.STATE_TYPE.ATTACK_T, CSGlobalScript.s_RightDefaultParameter);
                    }
                }
                else
                {
                    // Pushing down uses skill slot 0 on the left pad and slot 1 on the right, only
                    // when CheckUseSkill allows it.
                    PressButtonEffect(AttackDirection.bottom);
                    if (m_ButtonDirection == ButtonDirection.left)
                    {
                        if (CSInterfaceGame.s_Skill.CheckUseSkill(0))
                        {
                            CSInterfaceGame.s_Skill.Use(0);
                        }
                    }
                    else if (m_ButtonDirection == ButtonDirection.right)
                    {
                        if (CSInterfaceGame.s_Skill.CheckUseSkill(1))
                        {
                            CSInterfaceGame.s_Skill.Use(1);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// m_Button is indexed by AttackDirection, so it needs at least five sprites in enum order.
    /// </summary>
    private void PressButtonEffect(AttackDirection atk)
    {
        m_Button[(int)atk].transform.localScale = Vector3.one * 1.2f;
    }
    private void ReleaseButtonEffect()
    {
        for (int i = 0; i < m_Button.Length; ++i)
        {
            m_Button[i].transform.localScale = Vector3.one;
        }
    }
}
