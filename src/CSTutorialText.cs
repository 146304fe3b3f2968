/*
 * Fills one tutorial dialogue box. SetData shows a speaker's portrait, name and localized text in
 * the layout chosen by m_TextType. SetButtonEvent reveals a lower button wired to a callback.
 * SetData hides that button every time, so SetButtonEvent has to be called after it.
 */
using UnityEngine;

public class CSTutorialText : MonoBehaviour
{
    public CSTutorialTextType m_TextType;// 類型
    public UILabel m_NameLabel = null;// 角色名子
    public UISprite m_RolePic = null;// 頭像(下部訊息會用到)
    public CSTexture m_RoleTexture = null;
    public CSTexture m_FaceTexture = null;
    public UILocalize m_Label = null;// 文字
    public UISprite m_BackgroundPic = null;// 框
    public UIAnchor m_Anchor = null;// 下部訊息錨點
    public GameObject m_ButtonEvent = null;// 下按鈕
    public UILabel m_ButtonEventName = null;// 下按鈕敘述

    /// <summary>
    /// The speaker visuals are rebuilt only when this id changes, so lines in a row from the same
    /// speaker keep the current portrait and name.
    /// </summary>
    private string m_RoleID = string.Empty;// 角色編號(判斷要不要重設角色資訊)
    private System.Action m_EventCallback = null;// 下按鈕回調

    public void SetData(string RoleID, string Text, UIAnchor.Side Side)
    {     
        if (m_RoleID != RoleID)
        {
            m_RoleID = RoleID;
            
            // 角色頭像
            CSRoleSettingData.CSRoleData _RoleData = CSRoleSettingData.GetRoleDataByID(m_RoleID);

            if (m_TextType == CSTutorialTextType.Icon)
            {
                // 頭像名子 = head_XXXXXXX
                m_RolePic.spriteName = "head_" + RoleID;                
            }
            else if (m_TextType == CSTutorialTextType.Role)
            {
                m_RoleTexture.SetTexture("Role_Q", ("Texture/Character/" + m_RoleID), -1, null);
            }
            else if ((m_TextType == CSTutorialTextType.RoleRight) || (m_TextType == CSTutorialTextType.RoleLeft))
            {
                int _Roleid = 0;
                // For the two side layouts, role ids that are not integers skip the portrait setup
                // entirely.
                if (int.TryParse(m_RoleID, out _Roleid))
                {
                    if (_RoleData != null)
                    {
                        // 變更大小
                        m_RoleTexture.m_Texture.width = (int)_RoleData.m_RoleSize.x;
                        m_RoleTexture.m_Texture.height = (int)_RoleData.m_RoleSize.y;

                        m_FaceTexture.m_Texture.width = (int)_RoleData.m_FaceSize.x;
                        m_FaceTexture.m_Texture.height = (int)_RoleData.m_FaceSize.y;

                        // 變更表情Offset
                        m_FaceTexture.transform.localPosition = new Vector3(_RoleData.m_FaceOffset.x, _RoleData.m_FaceOffset.y, 0);

                        // 切換圖片
                        m_RoleTexture.SetTexture("Role_Normal", ("Texture/Character/" + m_RoleID), -1, null);
                        // The face sprite comes from the role's default face under
                        // Texture/Character/Face, placed at the configured offset and size.
                        m_FaceTexture.SetTexture(_RoleData.m_FaceDefault, "Texture/Character/Face", -1, null);
                    }
                    else
                    {
                        // Without role settings, the side portrait and face objects are hidden.
                        m_RoleTexture.gameObject.SetActive(false);
                        m_FaceTexture.gameObject.SetActive(false);
                    }
                }
            }

            // 角色名子
            CSDatabase.RoleInfo _RoleInfo = CSDatabase.instance.GetRoleInfoById(m_RoleID);
            // Name and colour are applied independently, so a role with database info but no
            // settings keeps the previous label colour.
            if (_RoleInfo != null)
            {
                m_NameLabel.text = _RoleInfo.m_name + ":";
            }

            if (_RoleData != null)
            {
                m_NameLabel.color = _RoleData.m_RoleColor;
            }
        }

        if ((m_TextType == CSTutorialTextType.Icon) && (m_Anchor != null))
        {
            // 重設角色訊息框定位點            
            m_Anchor.side = Side;
            // The anchor is disabled and re-enabled so it applies the new side.
            m_Anchor.enabled = false;
            m_Anchor.enabled = true;
        }

        // 設定文字
        m_Label.enabled = false;
        {            
            // The key is changed while the localize component is disabled, and enabling it again
            // applies the new key to the label.
            m_Label.key = Text;
        }
        m_Label.enabled = true;

        // 設定下按鈕
        m_ButtonEvent.SetActive(false);
    }

    /// <summary>
    /// The defaults give an empty description and no callback. The button is shown either way, and
    /// ClickButtonEvent does nothing without a callback.
    /// </summary>
    public void SetButtonEvent(string depiction = "", System.Action callback = null)
    {
        m_ButtonEvent.SetActive(true);
        m_ButtonEventName.text = depiction;

        m_EventCallback = callback;
    }

    private void ClickButtonEvent()
    {
        if (m_EventCallback != null)
        {
            m_EventCallback();
        }
    }
}
