/*
 * Equipment summary popup, reached through a static instance, that scales in from 0.01 and can
 * replace its content while open. m_dropping marks the closing tween so BringPanel can tell an
 * open panel from one that is closing. Closing also drops the two side panels. The use button
 * equips the item into a slot chosen by its type, rebuilds the player body and then closes the
 * view, while the attribute button toggles the illustration panel.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSUIEquipSummary : MonoBehaviour
{
	public UIPanel m_panel;

	public UIButton m_attribButton;
	public UIButton m_upgradeStarButton;
	public UIButton m_upgradeLevelButton;
	public UIButton m_useButton;
	public UIButton m_fragmentSourceButton;

	public UILabel m_name;
	public UILabel m_addition;
	public UILabel m_equiped;
	public UISprite m_icon;
	public UISprite m_iconFrame;
	public UISprite m_iconBorder;
	public UISprite m_fragmentProgress;
	public UILabel m_fragmentAmount;
	public UISprite[] m_stars;
	public CSUIEquipSocket[] m_sockets;

	private CSDatabase.InventoryInfo m_inventoryInfo;
	/// <summary>
	/// True from DropPanel until its scale tween completes.
	/// </summary>
	private bool m_dropping;

	public static CSUIEquipSummary instance{ get; private set; }
	void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
	}
	void OnDestroy()
	{
		if(instance == this) instance = null;
	}
	void Start()
	{
		if(CSCharManager.instance != null)
		{
		}
	}
	/// <summary>
	/// A null item keeps the previous content; otherwise the icon, name and every socket are
	/// refreshed.
	/// </summary>
	private void Refresh(CSDatabase.InventoryInfo info)
	{
		if(info == null) return;

		m_inventoryInfo = info;

		CSCommonFunctionScript.SetSpriteIconAuto(m_icon, m_inventoryInfo.m_icon);

		m_name.text = m_inventoryInfo.m_name;

		for(int i=0; i<m_sockets.Length; ++i)
		{
			m_sockets[i].Init(m_inventoryInfo);
		}
	}
	public bool isBring()
	{
		return gameObject.activeSelf;
	}
	public void BringPanel(CSDatabase.InventoryInfo info)
	{
		// The refresh runs before the open check, so calling this on an open panel swaps content
		// without replaying the animation.
		Refresh(info);

		if(isBring() && !m_dropping) return;

		// If the panel is closing, its tweens are killed so the pending completion cannot hide it,
		// and the opening animation replays.
		if(m_dropping)
		{
			HOTween.Kill(transform);
			HOTween.Kill(m_panel);
			m_dropping = false;
		}
		
		gameObject.SetActive(true);

		m_panel.alpha = 0;
		HOTween.To(m_panel, .5f, new TweenParms().Prop("alpha", 1).Ease(EaseType.Linear).AutoKill(true));

		transform.localScale = new Vector3(.01f, .01f, .01f);
		HOTween.To(transform, .5f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack).AutoKill(true));
	}
	public void DropPanel()
	{
		// A hidden panel has nothing to close.
		if(!isBring()) return;

		CSUIEquipIllustration.instance.DropPanel();
		CSUIEquipComponent.instance.DropPanel();

		m_dropping = true;
		HOTween.To(m_panel, .5f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear).AutoKill(true));

		HOTween.To(transform, .5f, new TweenParms().Prop("localScale", new Vector3(.01f, .01f, .01f)).Ease(EaseType.EaseInOutBack).OnComplete(()=>{m_dropping = false; gameObject.SetActive(false);}).AutoKill(true));
	}
	public void OnCloseClick()
	{
		CSUIEquipTest.instance.DropPanel();
	}
	public void OnUseClick()
	{
		// Slot indices: hair 0, bikini 1, gloves 2, waist 3, shoes 4, accessory 5. Any other type
		// changes no slot, but the body is still rebuilt.
		switch(m_inventoryInfo.m_type)
		{
		case CSDatabase.InventoryType.Bikini:
			CSDataCenter.m_PKRoleInfo.SetEquipIn(1, m_inventoryInfo.m_id);
			break;
		case CSDatabase.InventoryType.Gloves:
			CSDataCenter.m_PKRoleInfo.SetEquipIn(2, m_inventoryInfo.m_id);
			break;
		case CSDatabase.InventoryType.Hair:
			CSDataCenter.m_PKRoleInfo.SetEquipIn(0, m_inventoryInfo.m_id);
			break;
		case CSDatabase.InventoryType.Shoes:
			CSDataCenter.m_PKRoleInfo.SetEquipIn(4, m_inventoryInfo.m_id);
			break;
		case CSDatabase.InventoryType.Waist:
			CSDataCenter.m_PKRoleInfo.SetEquipIn(3, m_inventoryInfo.m_id);
			break;
		case CSDatabase.InventoryType.Accessory:
			CSDataCenter.m_PKRoleInfo.SetEquipIn(5, m_inventoryInfo.m_id);
			break;
		}
		// The role info refresh and the view close wait for the body rebuild callback.
		CSCharManager.instance.CreatePlayerBody(CSDataCenter.m_PKRoleInfo
		                                        , ()=>{
			CSUIRoleInfo.instance.RefreshInfo();
			CSUIEquipTest.instance.DropPanel();
		});
	}
	public void OnAttribClick()
	{
		// The detail panel is dropped before the illustration opens, so only one side panel is
		// shown at a time.
		if(!CSUIEquipIllustration.instance.isBring())
		{
			CSUIEquipComponent.instance.DropPanel();
			CSUIEquipIllustration.instance.BringPanel(m_inventoryInfo);
		}
		else CSUIEquipIllustration.instance.DropPanel();
	}
	public void OnUpgradeStarClick()
	{

	}
	public void OnUpgradeLevelClick()
	{

	}
	public void OnFragmentSourceClick()
	{

	}
}
