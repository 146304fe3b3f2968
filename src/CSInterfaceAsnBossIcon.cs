/*
 * Shows an NPC's head icon and picks a coloured frame sprite from the NPC's head-frame code.
 */
using UnityEngine;

public class CSInterfaceAsnBossIcon : MonoBehaviour
{
    public UISprite m_Icon;
    public UISprite m_Border;

    void Start()
    {
    }

    public void SetData(CSDatabase.NpcInfo _npc)
    {
        // With no head icon the method returns before touching either sprite, so both keep
        // whatever they showed last.
        if( string.IsNullOrEmpty( _npc.m_headIcon ) )
        {
            return;
        }

        CSCommonFunctionScript.SetSpriteIconAuto( m_Icon, _npc.m_headIcon );

        string Border = "item_frame_";
        // Codes "0" to "6" each map to a frame suffix, so "3" gives item_frame_blue. Any other
        // code, including null, falls to the default and uses the gray frame.
        switch ( _npc.m_headFrame )
        {
         case "0":
            Border += "Gray";
            break;
         case "1":
            Border += "witer";
            break;
         case "2":
            Border += "green";
            break;
         case "3":
            Border += "blue";
            break;
         case "4":
            Border += "Purple";
            break;
         case "5":
            Border += "gold";
            break;
         case "6":
            Border += "red";
            break;
         default:
            Border += "Gray";
            break;

        }

        m_Border.spriteName = Border;
    }

    
}
