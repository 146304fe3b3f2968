/*
 * Shows a modal dialog with a message and reports the OK or Cancel choice to the caller's
 * callback. The first Show loads the panel prefab through CSUIsManager and keeps it as instance;
 * later calls reuse it. BringPanel sets the text, stores the callback and tweens the panel in over
 * 0.5 seconds. Both buttons go through DoClick, which clears the stored callback, starts the 0.5
 * second fade and shrink, and then calls the callback. The object deactivates when the shrink
 * finishes.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

public class CSUIActionConfirmPanel : MonoBehaviour
{
    #region static access
    public static CSUIActionConfirmPanel instance { get; private set; }
    #endregion

    #region inspector fields

    [SerializeField]
    private UIPanel m_panel;

    [SerializeField]
    private Transform m_contents;

    [SerializeField]
    private UILabel m_message;

    #endregion

    #region private fields

    private Action<bool> m_onClick;

    #endregion

    #region MonoBehaviour methods

    /// <summary>
    /// The panel starts hidden; only BringPanel activates it.
    /// </summary>
    private void Awake()
    {
        gameObject.SetActive(false);
    }

    #endregion

    #region private methods

    private void DoClick(bool isOkay)
    {
        // The callback is taken and cleared before it is called. A second click during the
        // fade-out then finds null and calls nothing, and a callback that calls Show again keeps
        // its new callback.
        Action<bool> onClick = m_onClick;
        m_onClick = null;
        DropPanel();
        if(onClick != null)
        {
            onClick(isOkay);
        }
    }

    private void BringPanel(string message, Action<bool> onClick)
    {
        // Formatting with "{0}" turns a null message into an empty string.
        m_message.text = string.Format("{0}", message);
        m_onClick = onClick;

        gameObject.SetActive(true);

        // panel
        m_panel.alpha = 0f;
        // Alpha restarts from 0, and any running alpha tween is killed first so that two tweens do
        // not fight over it.
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f, new TweenParms()
                    .Prop("alpha", 1f)
                    .Ease(EaseType.Linear)
                    .AutoKill());

        // contents
        m_contents.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        // Killing the contents tween also drops a pending DropPanel OnComplete, which would
        // otherwise deactivate a panel that has just been shown again.
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.5f, new TweenParms()
                    .Prop("localScale", Vector3.one)
                    .Ease(EaseType.EaseInOutBack)
                    .AutoKill());
    }

    private void DropPanel()
    {
        // panel
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f, new TweenParms()
                    .Prop("alpha", 0)
                    .Ease(EaseType.Linear)
                    .AutoKill());

        // contents
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.5f, new TweenParms()
                    .Prop("localScale", new Vector3(0.01f, 0.01f, 0.01f))
                    .Ease(EaseType.EaseInOutBack)
                    .OnComplete(()=>
                    {
                        gameObject.SetActive(false);
                    })
                    .AutoKill());
    }

    #endregion

    #region UI events

    public void OnOkayClick()
    {
        DoClick(true);
    }

    public void OnCancelClick()
    {
        DoClick(false);
    }

    #endregion

    #region public methods

    public static void Show(string message, Action<bool> onClick)
    {
        if(instance == null)
        {
            CSUIsManager.s_LoadChildUI("InterfaceActionConfirm", (go)=>
            {
                go.transform.localScale = Vector3.one;
                instance = go.GetComponent<CSUIActionConfirmPanel>();
                instance.BringPanel(message, onClick);
            });
        }
        else
        {
            instance.BringPanel(message, onClick);
        }
    }

    #endregion
}
