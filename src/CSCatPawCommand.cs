/*
 * Reads a touch on each of two pads and turns its position into a fighter command after a short
 * settle delay. The distance from the pad centre, in sprite widths, picks a zone; in the middle
 * ring the angle picks a sector. Both instances register in the static m_ButtonControl array in
 * Start so each can check the other pad. A centre touch on one pad together with a centre or far
 * touch on the other becomes a block instead of single commands.
 */
using UnityEngine;

public class CSCatPawCommand : MonoBehaviour {
    public enum AttackDirection
    {
        A,
        B,
        C,
        M,
        N,
        O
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

    /// <summary>
    /// Zone from the latest press: A, B and C are the angle sectors, M the centre, O the far ring
    /// and N no pending zone.
    /// </summary>
    public AttackDirection m_AttackDirection;
    /// <summary>
    /// One entry per pad, filled in Start; both must be filled before ConfirmPress runs, since
    /// CheckBothPress reads both.
    /// </summary>
    public static CSCatPawCommand[] m_ButtonControl = new CSCatPawCommand[(int)ButtonDirection.max];
    void Start()
    {
        m_ButtonControl[(int)m_ButtonDirection] = this;
    }
    void OnEnable()
    {
        m_AttackDirection = AttackDirection.N;
    }
    void OnPress(bool IsPress)
    {
        if (IsPress)
        {
            // Uses the most recent touch, the last one in Input's touch list.
            ChangePosition(Input.GetTouch(Input.touchCount - 1).position);
        }
        else
        {
            ReleaseButton();
            if (CSPlayerStateManager.s_instance.m_IsInBlock)
            {
                CSPlayerStateManager.s_instance.m_IsInBlock = false;
            }
        }
    }
    private void ChangePosition(Vector3 position)
    {
        //Change position of control
        Vector3 Pos = UICamera.currentCamera.ScreenToWorldPoint(position);
        Pos.z = 0;
        // The knob is not clamped here, so its local position can reach the outer rings.
        m_Controller.transform.position = Pos;

        //Check Attack Direction
        CheckAttackDirection(m_Controller.transform.localPosition);
    }
    /// <summary>
    /// Example with a sprite 100 wide: a distance of 150 or more is O, 120 up to 150 keeps the
    /// previous zone, below 70 is M, and between 70 and 120 the angle decides.
    /// </summary>
    private void CheckAttackDirection(Vector3 position)
    {
        if (Vector3.Distance(position, Vector3.zero) >= m_Sprite.width * 1.5f)
        {
            m_AttackDirection = AttackDirection.O;
        }
        else if (Vector3.Distance(position, Vector3.zero) >= m_Sprite.width * 1.2f)
        {
            //Do nothing
        }
        else if (Vector3.Distance(position, Vector3.zero) < m_Sprite.width * 0.7f)
        {
            m_AttackDirection = AttackDirection.M;
        }
        else
        {
            // A slope |y/x| at or above tan 60° (about 1.73) is A, at or below tan 30° (about
            // 0.58) is C, and anything between is B. A touch at (60, 60) has slope 1 and distance
            // about 85, so it is B. With x equal to 0 the slope is infinite and gives A.
            float Slope = position.y / position.x;
            Slope = Mathf.Abs(Slope);
            if (Slope >= Mathf.Tan(60 * Mathf.Deg2Rad))
            {
                m_AttackDirection = AttackDirection.A;
            }
            else if (Slope <= Mathf.Tan(30 * Mathf.Deg2Rad))
            {
                m_AttackDirection = AttackDirection.C;
            }
            else
            {
                m_AttackDirection = AttackDirection.B;
            }
        }
        // Every new press restarts a 0.05-second timer, so only the last zone within that window
        // is confirmed, and the other pad has time to record its own zone for the block check.
        CancelInvoke("ConfirmPress");
        Invoke("ConfirmPress", 0.05f);
    }
    private void ConfirmPress()
    {
        // On a two-pad block, both pads' pending confirms are cancelled and both zones reset to N,
        // so neither pad also fires an attack.
        if (CheckBothPress())
        {
            if (!CSPlayerStateManager.s_instance.m_IsInBlock)
            {
                m_ButtonControl[(int)ButtonDirection.left].PressButtonEffect(AttackDirection.M);
                m_ButtonControl[(int)ButtonDirection.right].PressButtonEffect(AttackDirection.M);
                CSCommandManager.OnSendChangeState((int)CSRoleStateManager.STATE_TYPE.BLOCK, null);
            }
            m_ButtonControl[(int)ButtonDirection.left].CancelInvoke("ConfirmPress");
            m_ButtonControl[(int)ButtonDirection.right].CancelInvoke("ConfirmPress");
            m_ButtonControl[(int)ButtonDirection.left].m_AttackDirection = AttackDirection.N;
            m_ButtonControl[(int)ButtonDirection.right].m_AttackDirection = AttackDirection.N;
        }
        else
        {
            PressButton(m_AttackDirection);
        }
        m_AttackDirection = AttackDirection.N;
    }
    /// <summary>
    /// True when one pad is at M and the other is at M or O.
    /// </summary>
    private bool CheckBothPress()
    {
        if (m_ButtonControl[(int)ButtonDirection.left].m_AttackDirection == AttackDirection.M)
        {
            if (m_ButtonControl[(int)ButtonDirection.right].m_AttackDirection == AttackDirection.M)
            {
                return true;
            }
            else if (m_ButtonControl[(int)ButtonDirection.right].m_AttackDirection == AttackDirection.O)
            {
                return true;
            }
        }
        if (m_ButtonControl[(int)ButtonDirection.right].m_AttackDirection == AttackDirection.M)
        {
            if (m_ButtonControl[(int)ButtonDirection.left].m_AttackDirection == AttackDirection.M)
            {
                return true;
            }
            else if (m_ButtonControl[(int)ButtonDirection.left].m_AttackDirection == AttackDirection.O)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Only A, B, C and M enlarge an arrow and send a state; O and N do nothing. M dodges with the
    /// opposite side's parameter.
    /// </summary>
    private void PressButton(AttackDirection atk)
    {
        if (atk == AttackDirection.A || atk == AttackDirection.B || atk == AttackDirection.C || atk == AttackDirection.M)
        {
            PressButtonEffect(atk);
        }
        if (m_ButtonDirection == ButtonDirection.left)
        {
            switch (atk)
            {
                case AttackDirection.A:
                    CSCommandManager.OnSendChangeState((int)CSRoleStateManager.STATE_TYPE.ATTACK_T, CSGlobalScript.s_LeftDefaultParameter);
                    break;
                case AttackDirection.B:
                    CSCommandManager.OnSendChangeState((int)CSRoleStateManager.STATE_TYPE.ATTACK_L, CSGlobalScript.s_LeftDefaultParameter);
                    break;
                case AttackDirection.C:
                    CSCommandManager.OnSendChangeState((int)CSRoleStateManager.STATE_TYPE.ATTACK_A, CSGlobalScript.s_LeftDefaultParameter);
                    break;
                case AttackDirection.M:
                    CSCommandManager.OnSendChangeState((int)CSRoleStateManager.STATE_TYPE.DODGE_R, CSGlobalScript.s_RightDefaultParameter);
                    break;
            }
        }
        else if (m_ButtonDirection == ButtonDirection.right)
        {
            switch (atk)
            {
                case AttackDirection.A:
                    CSCommandManager.OnSendChangeState((int)CSRoleStateManager.STATE_TYPE.ATTACK_T, CSGlobalScript.s_RightDefaultParameter);
                    break;
                case AttackDirection.B:
                    CSCommandManager.OnSendChangeState((int)CSRoleStateManager.STATE_TYPE.ATTACK_L, CSGlobalScript.s_RightDefaultParameter);
                    break;
                case AttackDirection.C:
                    CSCommandManager.OnSendChangeState((int)CSRoleStateManager.STATE_TYPE.ATTACK_A, CSGlobalScript.s_RightDefaultParameter);
                    break;
                case AttackDirection.M:
                    CSCommandManager.OnSendChangeState((int)CSRoleStateManager.STATE_TYPE.DODGE_R, CSGlobalScript.s_LeftDefaultParameter);
                    break;
            }
        }
    }
    /// <summary>
    /// m_Button is indexed by AttackDirection, so it needs at least four sprites, for A, B, C and
    /// M.
    /// </summary>
    private void PressButtonEffect(AttackDirection atk)
    {
        m_Button[(int)atk].transform.localScale = Vector3.one * 1.2f;
    }
    private void ReleaseButton()
    {
        for (int i = 0; i < m_Button.Length; ++i)
        {
            m_Button[i].transform.localScale = Vector3.one;
        }
    }
}
