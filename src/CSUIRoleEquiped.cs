/*
 * Runs a panel of equipped slots that slides in and out, reached through the static instance.
 * Awake stores the content's home position and hides the panel, so Start refreshes the slots only
 * on first activation. BringPanel shows the panel and moves the content 260 units right of home
 * back to home in 0.3 seconds. DropPanel moves it back out and hides the panel when the tween
 * completes.
 */
using UnityEngine;

public class CSUIRoleEquiped : MonoBehaviour
{
    public static CSUIRoleEquiped instance { get; private set; }

    [SerializeField]
    Transform m_contents;

    [SerializeField]
    CSUIEquipedSlot[] m_equipedSlots;

    Vector3 m_orgPos;
    void Awake()
    {
        instance = this;
        m_orgPos = m_contents.localPosition;
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        // Cleared only if it still points to this component.
        if(instance == this)
            instance = null;
    }

    void Start()
    {
        RefreshInfo();
    }
    public void BringPanel()
    {
        gameObject.SetActive(true);
        m_contents.localPosition = new Vector3(m_orgPos.x + 260, m_orgPos.y, m_orgPos.z);
        // Stops a running drop tween, so its completion callback cannot hide the panel that is
        // being brought in.
        Holoville.HOTween.HOTween.Kill(m_contents);
        Holoville.HOTween.HOTween.To(m_contents, 0.3f, new Holoville.HOTween.TweenParms()
            .Prop("localPosition", m_orgPos).Ease(Holoville.HOTween.EaseType.Linear).AutoKill(true));
    }

    public void DropPanel()
    {
        Holoville.HOTween.HOTween.Kill(m_contents);
        Holoville.HOTween.HOTween.To(m_contents, 0.3f, new Holoville.HOTween.TweenParms()
            .Prop("localPosition", new Vector3(m_orgPos.x + 260, m_orgPos.y, m_orgPos.z))
            .Ease(Holoville.HOTween.EaseType.Linear)
            .OnComplete(()=>
                {
                    gameObject.SetActive(false);
                })
            .AutoKill(true));
    }

    public void RefreshInfo()
    {
        foreach(var slot in m_equipedSlots)
        {
            slot.Refresh();
        }
    }
}
