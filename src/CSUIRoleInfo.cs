/*
 * Drives the role attribute panel. It shows the role's own stats combined with its equipment
 * stats, refreshes the equipped slots, slides the main contents in and out horizontally, and
 * toggles a detail panel with a fade and slide. Awake caches the resting position that BringPanel
 * and DropPanel both offset from, so the contents must be at rest when the object wakes.
 * RefreshInfo runs once at Start and can be called again through the static instance.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSUIRoleInfo : MonoBehaviour
{
    public static CSUIRoleInfo instance { get; private set; }

    [SerializeField]
    private Transform m_contents;

    [SerializeField]
    private CSUIAttributeValueItem m_rolePS;
    [SerializeField]
    private CSUIAttributeValueItem m_roleVigor;
    [SerializeField]
    private CSUIAttributeValueItem m_roleJab;
    [SerializeField]
    private CSUIAttributeValueItem m_roleHook;
    [SerializeField]
    private CSUIAttributeValueItem m_roleUppercut;
    [SerializeField]
    private CSUIAttributeValueItem m_roleDefenseJab;
    [SerializeField]
    private CSUIAttributeValueItem m_roleDefenseHook;
    [SerializeField]
    private CSUIAttributeValueItem m_roleDefenseUpper;

    [SerializeField]
    private CSUIEquipedSlot[] m_equipedSlots;

    [SerializeField]
    private UIPanel m_DetailInfoPanel;
    [SerializeField]
    private Transform m_DetailInfoContents;

    private Vector3 m_orgPos;

    void Awake()
    {
        instance = this;

        // Resting position; every slide is measured from this, so moving the contents before Awake
        // shifts all the slide targets.
        m_orgPos = m_contents.localPosition;

        m_DetailInfoPanel.gameObject.SetActive(false);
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
        // Starts 570 units right of rest, so a resting x of 0 gives 570, then slides back with an
        // overshoot.
        m_contents.localPosition = new Vector3(m_orgPos.x + 570, m_orgPos.y, m_orgPos.z);
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", m_orgPos).Ease(EaseType.EaseOutBack).AutoKill(true));
    }

    public void DropPanel()
    {
        HOTween.Kill(m_contents);
        // Only slides off-screen; the object stays active, so BringPanel can be called again
        // without reactivating it.
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(m_orgPos.x + 570, m_orgPos.y, m_orgPos.z)).Ease(EaseType.EaseOutBack).AutoKill(true));
    }


    public void RefreshInfo()
    {
        // Without the data center, the stat icons keep their current values, but the equipped
        // slots below still refresh.
        if (CSDataCenter.s_instance != null)
        {
            CSPropertyValue a = CSDataCenter.GetRoleSelfPropertyValue();//人物自身属性
            CSPropertyValue b = CSDataCenter.GetRoleEquipPropertyValue();

            // After this, a holds the sum of the own and equipment values, which every icon below
            // reads.
            a.Add(b);

            m_roleJab.ShowIcon(CSDatabase.PropertyCode.Jab, a.Jab, 0f, false);
            m_roleHook.ShowIcon(CSDatabase.PropertyCode.Hook, a.Hook, 0f, false);
            m_roleUppercut.ShowIcon(CSDatabase.PropertyCode.Upper, a.Upper, 0f, false);
            m_roleVigor.ShowIcon(CSDatabase.PropertyCode.Vigor, a.Vigor, 0f, false);
            m_rolePS.ShowIcon(CSDatabase.PropertyCode.Spirit, a.Spirit, 0f, false);
            // Unlike the attack entries, the defense entries pass the standard attribute value
            // instead of 0 and also draw a range.
            m_roleDefenseJab.ShowIcon(CSDatabase.PropertyCode.Defense_Jab, a.Defense_Jab, CSGlobalScript.s_StandardAttributeValue, false);
            m_roleDefenseJab.ShowIconRange(CSDatabase.PropertyCode.Defense_Jab, a.Defense_Jab, false);
            m_roleDefenseHook.ShowIcon(CSDatabase.PropertyCode.Defense_Hook, a.Defense_Hook, CSGlobalScript.s_StandardAttributeValue, false);
            m_roleDefenseHook.ShowIconRange(CSDatabase.PropertyCode.Defense_Hook, a.Defense_Hook, false);

            m_roleDefenseUpper.ShowIcon(CSDatabase.PropertyCode.Defense_Upper, a.Defense_Upper, CSGlobalScript.s_StandardAttributeValue, false);
            m_roleDefenseUpper.ShowIconRange(CSDatabase.PropertyCode.Defense_Upper, a.Defense_Upper, false);
        }

        foreach (CSUIEquipedSlot item in m_equipedSlots)
        {
            item.Refresh();
        }
    }

    public void OnClickInfo()
    {
        // The panel is still active while the hide tween runs, so a click during it restarts the
        // hide rather than reopening the panel.
        if (m_DetailInfoPanel.gameObject.activeSelf)
        {
            HideDetailInfo();
        }
        else
        {
            ShowDetailInfo();
        }
    }

    private void ShowDetailInfo()
    {
        m_DetailInfoPanel.gameObject.SetActive(true);
        m_DetailInfoPanel.alpha = 0;
        HOTween.Kill(m_DetailInfoPanel);
        HOTween.To(m_DetailInfoPanel, 0.5f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.Linear).AutoKill(true));

        // The detail contents slide in from 1000 units right to local zero while the panel fades
        // in over the same 0.5 s.
        m_DetailInfoContents.localPosition = new Vector3(1000, 0, 0);
        HOTween.Kill(m_DetailInfoContents);
        HOTween.To(m_DetailInfoContents, 0.5f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseInOutBack).AutoKill(true));
    }

    private void HideDetailInfo()
    {
        HOTween.Kill(m_DetailInfoPanel);
        HOTween.To(m_DetailInfoPanel, 0.5f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear).AutoKill(true));

        HOTween.Kill(m_DetailInfoContents);
        // Deactivation waits for the slide-out to finish, and the Kill in ShowDetailInfo cancels
        // it if the panel is reopened first.
        HOTween.To(m_DetailInfoContents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(1000, 0, 0)).Ease(EaseType.EaseInOutBack).OnComplete(() =>
        {
            m_DetailInfoPanel.gameObject.SetActive(false);
        }).AutoKill(true));
    }
}
