/*
 * A yes/no box hidden in Awake: the static Show makes it visible with the given text and stores
 * the enter action and the optional cancel action. Each button hides the box before running its
 * action, if one was set.
 */
using UnityEngine;

public class CSEditorDialog : MonoBehaviour {
    static CSEditorDialog s_instance = null;

    public UILabel m_Content;

    System.Action m_Enter;
    System.Action m_Cancel;

    void Awake() {
        s_instance = this;

        gameObject.SetActive(false);
    }

    public static void Show(string content, System.Action enter, System.Action cancel = null) {
        s_instance.gameObject.SetActive(true);
        s_instance.m_Enter = enter;
        s_instance.m_Cancel = cancel;
        s_instance.m_Content.text = content;
    }

    public void ClickEnter() {
        gameObject.SetActive(false);

        if (m_Enter != null) {
            m_Enter();
        }
    }

    public void ClickCancel() {
        gameObject.SetActive(false);

        if (m_Cancel != null) {
            m_Cancel();
        }
    }
}
