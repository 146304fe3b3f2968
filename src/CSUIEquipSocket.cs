/*
 * Socket button that toggles the component panel for the equipment stored by Init. When that panel
 * is not shown, the click closes the illustration panel and opens the component panel; otherwise
 * it closes the component panel.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class CSUIEquipSocket : MonoBehaviour
{
    public UISprite m_frame;
    public UISprite m_border;
    public UISprite m_icon;
    public UILabel m_status;

    private CSDatabase.InventoryInfo m_inventoryInfo;

    public void Init(CSDatabase.InventoryInfo info)
    {
        m_inventoryInfo = info;
    }

    public void OnSocketClick()
    {
        if (!CSUIEquipComponent.instance.isBring())
        {
            CSUIEquipIllustration.instance.DropPanel();
            CSUIEquipComponent.instance.BringPanel(m_inventoryInfo);
        }
        else
        {
            CSUIEquipComponent.instance.DropPanel();
        }
    }
    
}
