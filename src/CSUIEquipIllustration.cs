/*
 * Item description side panel that uses the same slide-and-fade pattern as the detail panel, with
 * 0.5 s fades. Awake records the authored suit label texts. Each BringPanel calls RefreshInfo to
 * show the item's description and either the restored suit labels, with its own piece highlighted,
 * or blank suit labels.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSUIEquipIllustration : MonoBehaviour
{
	public UIPanel m_panel;
	public UILabel m_introduction;
	public UILabel m_attribution;
	public UILabel m_addition;
	public UILabel m_bikini;
	public UILabel m_gloves;
	public UILabel m_shoes;

	private CSDatabase.InventoryInfo m_inventoryInfo;
	private Vector3 m_orgPos;
	/// <summary>
	/// Authored label texts, restored whenever the shown item belongs to a suit.
	/// </summary>
	private string m_orgAddition;
	private string m_orgBikini;
	private string m_orgGloves;
	private string m_orgShoes;

	public static CSUIEquipIllustration instance{ get; private set; }
	void Awake()
	{
		instance = this;
		m_orgPos = transform.localPosition;
		m_orgAddition = m_addition.text;
		m_orgBikini = m_bikini.text;
		m_orgGloves = m_gloves.text;
		m_orgShoes = m_shoes.text;
		gameObject.SetActive(false);
	}
	void OnDestroy()
	{
		if(instance == this) instance = null;
	}
	/// <summary>
	/// A null item keeps the previous content. For a gloves item in a suit, the gloves label turns
	/// green and the bikini and shoes labels grey; other item types leave all three grey.
	/// </summary>
	private void RefreshInfo(CSDatabase.InventoryInfo inventoryInfo)
	{
		if(inventoryInfo == null) return;
		m_inventoryInfo = inventoryInfo;

		m_introduction.text = m_inventoryInfo.m_description;
		m_attribution.text = string.Empty;

		if(!string.IsNullOrEmpty(m_inventoryInfo.m_suitId))
		{
			m_addition.text = m_orgAddition;
			m_bikini.text = m_orgBikini;
			m_gloves.text = m_orgGloves;
			m_shoes.text = m_orgShoes;
			m_bikini.color = Color.gray;
			m_gloves.color = Color.gray;
			m_shoes.color = Color.gray;
			switch(m_inventoryInfo.m_type)
			{
			case CSDatabase.InventoryType.Bikini:
				m_bikini.color = Color.green;
				break;
			case CSDatabase.InventoryType.Gloves:
				m_gloves.color = Color.green;
				break;
			case CSDatabase.InventoryType.Shoes:
				m_shoes.color = Color.green;
				break;
			}
		}
		else
		{
			m_addition.text = string.Empty;
			m_bikini.text = string.Empty;
			m_gloves.text = string.Empty;
			m_shoes.text = string.Empty;
		}
	}
	public bool isBring()
	{
		return gameObject.activeSelf;
	}
	public void BringPanel(CSDatabase.InventoryInfo inventoryInfo)
	{
		gameObject.SetActive(true);

		// Stops a pending close from hiding the panel after it reopens.
		HOTween.Kill(m_panel);
		HOTween.Kill(transform);

		RefreshInfo(inventoryInfo);

		m_panel.alpha = 0;
		HOTween.To(m_panel, .5f, new TweenParms().Prop("alpha",1).Ease(EaseType.Linear).AutoKill(true));

		transform.localPosition = new Vector3(m_orgPos.x + 400, m_orgPos.y, m_orgPos.z);
		HOTween.To(transform, .5f, new TweenParms().Prop("localPosition", m_orgPos).Ease(EaseType.EaseInOutBack).AutoKill(true));
	}
	public void DropPanel()
	{
		HOTween.To(m_panel, .5f, new TweenParms().Prop("alpha",0).Ease(EaseType.Linear).AutoKill(true));

		HOTween.To(transform, .5f, new TweenParms().Prop("localPosition", new Vector3(m_orgPos.x + 400, m_orgPos.y, m_orgPos.z)).Ease(EaseType.EaseInOutBack).OnComplete(()=>{gameObject.SetActive(false);}).AutoKill(true));
	}
	/// <summary>
	/// Closes the whole equipment view, which in turn drops this panel and its sibling panels.
	/// </summary>
	public void OnCloseClick()
	{
		CSUIEquipTest.instance.DropPanel();
	}
}
