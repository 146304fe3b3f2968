/*
 * Maps keys to editor actions: F1 asks the manager to show a message, and the 2 key calls
 * OnEditor.
 */
using UnityEngine;

public class CSEditorButton : MonoBehaviour
{
    private CSEditorManager m_CSEditorManager;
    private CSEditorData m_CSEditorData;
    private CSEditorCharacter m_CSEditorCharacter;

    // Use this for initialization
    void Start()
    {
        // These are read in Start rather than Awake, so each singleton's Awake has already
        // assigned s_instance.
        m_CSEditorManager = CSEditorManager.s_instance;
        m_CSEditorData = CSEditorData.s_instance;
        m_CSEditorCharacter = CSEditorCharacter.s_instance;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F1))
        {
            OnExplain();
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            OnEditor();
        }
    }

    public void OnExplain()
    {
        m_CSEditorManager.OnShowMessage("功能說明");
    }

    public void OnEditor()
    {
    }
}
