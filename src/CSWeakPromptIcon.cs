/*
 * Shows a small prompt icon for a property, equipment, role or skill and decides what pressing it
 * does. Each Show method sets the icon, its size, the background and whether a message is used.
 * IconPress then either sends the localized AwareOf text, with ## replaced by the item name, to
 * the fighting interface, or defers to the attribute item.
 */
using UnityEngine;

public class CSWeakPromptIcon : MonoBehaviour
{
    public CSUIAttributeValueItem m_UIAttributeValueItem;
    public UISprite m_Icon;
    public UISprite m_Background;

    private string m_Message;
    private bool m_UseMessage;

    public void ShowProp(CSDatabase.PropertyCode property, float value)
    {        
        // The property branch builds no message, so a press is routed to the attribute item
        // instead.
        m_UIAttributeValueItem.ShowIconRange(property, value, false);
        m_Icon.width = 64;
        m_Icon.height = 64;
        m_Background.gameObject.SetActive(false);
        m_UseMessage = false;
    }

    public void ShowEquip(string spriteName,string itemName)
    {
        CSCommonFunctionScript.SetSpriteIconAuto(m_Icon, spriteName);        
        m_Icon.width = 64;
        m_Icon.height = 64;
        m_Message = Localization.Get("AwareOf");
        // Every ## in the localized template is replaced by the item name.
        m_Message = m_Message.Replace("##",itemName);
        m_Background.gameObject.SetActive(true);
        m_UseMessage = true;
    }

    public void ShowRole(string spriteName,string itemName)
    {
        // Role and skill icons take their atlas from the fighting interface, so that instance must
        // exist before these methods are called.
        m_Icon.atlas = CSInterfaceFighting.s_instance.AtlasRole;
        m_Icon.spriteName = spriteName;
        m_Icon.width = 64;
        m_Icon.height = 64;
        m_Message = Localization.Get("AwareOf");
        m_Message = m_Message.Replace("##", itemName);
        m_Background.gameObject.SetActive(false);
        m_UseMessage = true;
    }

    public void ShowSkill(string spriteName,string itemName)
    {
        m_Icon.atlas = CSInterfaceFighting.s_instance.AtlasSkill;
        m_Icon.spriteName = spriteName;
        // Skill icons are sized 60 rather than the 64 used by the other kinds.
        m_Icon.width = 60;
        m_Icon.height = 60;
        m_Message = Localization.Get("AwareOf");
        m_Message = m_Message.Replace("##", itemName);
        m_Background.gameObject.SetActive(true);
        m_UseMessage = true;
    }

    public void IconPress()
    {
        if (m_UseMessage)
        {
            CSInterfaceFighting.s_instance.IconMessage(m_Message);
        }
        else
        {
            m_UIAttributeValueItem.IconPress();
        }                
    }
}
