/*
 * Shows the PK role's name, level and skill slots on a nameplate that slides in from the left and
 * back out. Awake caches the resting position, Start fills in the labels, and RefreshInfo can be
 * rerun through the static instance.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSUIRoleNameplate : MonoBehaviour
{
    public static CSUIRoleNameplate instance { get; private set; }

    [SerializeField]
    private Transform m_contents;
    [SerializeField]
    private UILabel m_roleName;
    [SerializeField]
    private UILabel m_roleLevel;
    [SerializeField]
    private CSUIEquipedSlot m_skillSlot;
    public CSUIEquipedSlot m_skillSlot2;
    [SerializeField]
    private CSUIEquipedSlot m_passiveSkillSlot;

    private Vector3 m_orgPos;

    void Awake()
    {
        instance = this;

        m_orgPos = m_contents.localPosition;
    }

    void OnDestroy()
    {
        if (instance == this) instance = null;
    }

    void Start()
    {
        RefreshInfo();
    }

    public void BringPanel()
    {
        // Starts 380 units left of rest, the opposite direction from the role info panel's entry.
        m_contents.localPosition = new Vector3(m_orgPos.x -380, m_orgPos.y, m_orgPos.z);
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", m_orgPos).Ease(EaseType.EaseOutBack).AutoKill(true));
    }

    public void DropPanel()
    {
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(m_orgPos.x - 380, m_orgPos.y, m_orgPos.z)).Ease(EaseType.EaseOutBack).AutoKill(true));
    }

    public void RefreshInfo()
    {
        if (CSDataCenter.m_PKRoleInfo != null)
        {
            CSDatabase.RoleInfo roleInfo = CSDatabase.instance.GetRoleInfoById(CSDataCenter.m_PKRoleInfo.RoleID);
            if (roleInfo != null)
            {
                // If the database has no entry for the ID, the label keeps its previous name.
                m_roleName.text =roleInfo.m_name;
            }
            // The localized prefix is joined before formatting, so level 12 shows that prefix
            // followed by 12.
            m_roleLevel.text = string.Format(Localization.Get("LvText") + "{0}", CSDataCenter.m_PKRoleInfo.LV);
        }

        m_skillSlot.Refresh();
        // The second skill slot is public and optional, so it is null-checked; the other two slots
        // are refreshed without a check.
        if (m_skillSlot2 != null)
        {
            m_skillSlot2.Refresh();
        }
        m_passiveSkillSlot.Refresh();
    }
}
