/*
 * Pops up a message that fades and scales in, then fades and shrinks out when closed before
 * running the caller's close callback. Show loads the prefab asynchronously under the UI attach
 * root and keeps the instance. Later calls reuse it, because closing only deactivates the object.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

public class CSUINotificationPanel : MonoBehaviour
{
    public static CSUINotificationPanel instance { get; private set; }


    [SerializeField]
    private UIPanel m_panel;
    [SerializeField]
    private Transform m_contents;
    [SerializeField]
    private UILabel m_message;
    [SerializeField]
    private UIButton m_closeButton;

    private Action m_onClose;

    void Awake()
    {
        gameObject.SetActive(false);
    }

    private void BringPanel(string message, Action onClose)
    {
        // The bracketed color tag at the front is label markup, so the message renders in that
        // color unless it carries its own tags.
        m_message.text = string.Format("[FFFFFF]{0}", message);
        // Only the latest callback is kept, so a second Show before closing replaces the first
        // one's callback.
        m_onClose = onClose;

        gameObject.SetActive(true);

        m_panel.alpha = 0;
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.Linear).AutoKill(true));

        m_contents.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        // Killing the tween here also discards a pending deactivation from DropPanel, so reopening
        // during a close keeps the panel visible.
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInOutBack).AutoKill(true));
    }

    private void DropPanel()
    {
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear).AutoKill(true));

        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localScale", new Vector3(0.01f, 0.01f, 0.01f)).Ease(EaseType.EaseInOutBack).OnComplete(() =>
        {
            gameObject.SetActive(false);
        }).AutoKill(true));
    }

    public void OnCloseClick()
    {
        // The close animation starts before the callback runs, so a Show from the callback is kept.
        DropPanel();
        if (m_onClose != null) m_onClose();
    }

    public static void Show(string message, Action onClose)
    {
        if (instance == null)
        {
            CSLoadingGameObject.LoadPrefabAndInstanceByAsync("InterfaceNotification", "Prefab/UIs", true, (go) =>
            {
                go.transform.parent = CSUIsManager.s_UIAttach.transform;
                go.transform.localScale = Vector3.one;
                instance = go.GetComponent<CSUINotificationPanel>();
                instance.BringPanel(message, onClose);
            });
        }
        else
        {
            instance.BringPanel(message, onClose);
        }
    }
}
