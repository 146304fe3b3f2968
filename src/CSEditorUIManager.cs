/*
 * Shows the manager's save file path in an input field when the scene starts.
 */
using UnityEngine;

public class CSEditorUIManager : MonoBehaviour {
    #region 控制項
    private CSEditorManager m_CSEditorManager;
    [SerializeField]
    private UIInput m_FilePath;
    [SerializeField]
    private UILabel m_Message;
    #endregion
    #region 繼承
    void Awake() {
        // This is read in Awake, so the manager's s_instance must already be set; Start then
        // copies its path.
        m_CSEditorManager = CSEditorManager.s_instance;
    }
    void Start() {
        m_FilePath.value = m_CSEditorManager.m_SaveFilePath;
    }
    void Update() {
    }
    #endregion
    #region 方法
    /// <summary>
    /// Click Begin
    /// </summary>
    public void ClickBegin() {
    }
    #endregion
}
