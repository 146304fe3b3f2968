/*
 * Equipment quality-up popup that shows the item before and after, plus one total comparison row.
 * OnMessageDisplay fills both item entries, adds frame and stars to the "before" entry only, and
 * sums eight property values for each item into a total. The first content row shows that total.
 * ClickOK runs the stored callback, then tweens the panel out, and ClickOK_Finish deactivates it.
 */
using System;
using UnityEngine;

public class CSMessageQualityUp : MonoBehaviour
{
	public static CSMessageQualityUp s_instance;

	public UIPanel m_Panel;

	public CSUIItemListEntry m_BeforeObject;

	public CSUIItemListEntry m_AfterObject;

	public CSMessageQualityUpItem[] m_ContentItems;

	private Action m_ClickOK;

	private void Awake()
	{
		CSMessageQualityUp.s_instance = this;
	}

	private void Start()
	{
		base.gameObject.SetActive(false);
	}

	public void OnMessageDisplay(CSDatabase.InventoryInfo originalequip, CSDatabase.InventoryInfo afterequip, Action clickOK = null)
	{
		this.m_Panel.gameObject.SetActive(true);
		CSUIsManager.s_SetChildList(base.gameObject, true);
		CSUIsManager.s_PanelEffect(this.m_Panel, true, null, true);
		this.m_BeforeObject.Init(originalequip, false);
		this.m_BeforeObject.m_itemObject.SetFrame(originalequip.Quality, originalequip);
		this.m_BeforeObject.m_itemObject.ShowStar(originalequip.m_lv);
		this.m_AfterObject.Init(afterequip, false);
		this.m_ClickOK = clickOK;
		// Both totals are computed from the items themselves, so their levels are included.
		CSPropertyValue beforePropertyValue = CSDataCenter.CalculateEquipmentPropertyValue(originalequip, 0);
		// The total adds the eight attack, power and defense fields. It is kept as a float and
		// truncated toward zero by the int casts below, so 41.9 shows as 41.
		float beforeTotal = beforePropertyValue.Jab + beforePropertyValue.Hook + beforePropertyValue.Upper + beforePropertyValue.Spirit + beforePropertyValue.Vigor + beforePropertyValue.Defense_Jab + beforePropertyValue.Defense_Hook + beforePropertyValue.Defense_Upper;
		CSPropertyValue afterPropertyValue = CSDataCenter.CalculateEquipmentPropertyValue(afterequip, 0);
		float afterTotal = afterPropertyValue.Jab + afterPropertyValue.Hook + afterPropertyValue.Upper + afterPropertyValue.Spirit + afterPropertyValue.Vigor + afterPropertyValue.Defense_Jab + afterPropertyValue.Defense_Hook + afterPropertyValue.Defense_Upper;
		// Only the first content row is set here; any other rows keep their previous state.
		// Because istotal is true, SetData ignores the property code and shows the total label
		// instead.
		this.m_ContentItems[0].SetData(CSDatabase.PropertyCode.BloodAddition, (int)beforeTotal, (int)afterTotal, true);
	}

	public void ClickOK()
	{
		if (this.m_ClickOK != null)
		{
			this.m_ClickOK();
		}
		CSUIsManager.s_PanelEffect(this.m_Panel, false, new Holoville.HOTween.Core.TweenDelegate.TweenCallback(this.ClickOK_Finish), true);
	}

	public void ClickOK_Finish()
	{
		this.m_Panel.gameObject.SetActive(false);
		CSUIsManager.s_SetChildList(base.gameObject, false);
	}
}
