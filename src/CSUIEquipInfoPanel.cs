/*
 * Shows one equipment item in an NGUI panel: its name, icon, star level, fragment progress bar,
 * six accessory slots and eight attribute values. It also sends the make, star-up, quality-up and
 * detach-accessory requests. One panel is kept in the static `instance`. `Show` loads the prefab
 * once and calls `BringPanel`, which calls `RefreshInfo` to draw everything from
 * `m_inventoryInfo`. Button handlers check fragments, coins and slots before sending a C2S
 * request; when there is no network connection they pass a locally built Hashtable instead of
 * null. The S2C handlers, subscribed only while the panel is enabled, deduct coins and fragments,
 * change the local item data, redraw, and tell other open panels to refresh. Star-up and
 * quality-up first copy the item with `CopyOriginalEquip`, so the result popups can compare the
 * item before and after.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CSUIEquipInfoPanel : MonoBehaviour
{
	#region Member
	[SerializeField] UIPanel m_panel;
	[SerializeField] Transform m_contents;
	[SerializeField] UILabel m_name;
	[SerializeField] UISprite m_icon;
	[SerializeField] UISprite m_iconBorder;
	[SerializeField] UISprite m_iconRare;
	[SerializeField] GameObject m_experienceRelate;
	[SerializeField] UISprite m_experienceBar;
	[SerializeField] UILabel m_experienceValue;
	[SerializeField] UILabel m_equipedLimits;
	[SerializeField] CSUIAttributeValueItem[] m_UIAttributeValueItems;
	[SerializeField] CSItemObject m_itemObject;
	[SerializeField] public CSUIComponentSlot[] m_componentSlots;
	[SerializeField] UIButton[] m_componentSlotButtons;
	[SerializeField] GameObject m_PlusBuffButton;
	[SerializeField] CSPlusBuffPanel m_PlusBuffPanel;
	[SerializeField] UIPanel m_FromWhereDataObject;
	[SerializeField] UIPanel m_DropAccessoryPanel;
	[SerializeField] UILabel m_DropAccessoryGeneralCost;
	[SerializeField] UILabel m_DropAccessoryVirtualCost;
	[SerializeField] UILabel m_MakeOrUpgradeButtonText;
	[SerializeField] UISprite m_UpgradeButtonBG;
	[SerializeField] UILabel m_UpgradeButtonText;
	[SerializeField] UISprite m_AdvanceButtonBG;
	[SerializeField] UILabel m_AdvanceButtonText;
	[SerializeField] CSFragmentFromWhereManager m_FragmentFromWhereManager;
	[SerializeField] UISprite[] m_Stars;
	public UILabel m_TotalValue;
	[SerializeField] UILabel m_TotalValueText;
	[SerializeField] UISprite m_NameFrame;

	[SerializeField] GameObject m_GlowStarUp;
	[SerializeField] GameObject m_GlowQualityUp;
	public UILabel m_TempSlotAdditionalValue;
	public UITexture m_FragmentGlow;

	/// <summary>
	/// Full pixel width of the fragment bar at 100%. Awake replaces this default with the bar's
	/// width in the prefab before any tween uses it.
	/// </summary>
	float m_FragmentBarLength = 190;
	/// <summary>
	/// Set by the two detach buttons; DetachAccessoryResponse reads it to decide whether the
	/// returned "coin" comes off general or virtual currency.
	/// </summary>
	bool m_IsUseGeneralCoin = true;

	/// <summary>
	/// The item being shown. It is replaced on every RefreshInfo, and the response handlers edit it
	/// in place (level, quality, amount, slots).
	/// </summary>
	CSDatabase.InventoryInfo m_inventoryInfo;

	/// <summary>
	/// Slot picked by the last OnSlotClick. Both detach requests send it, and
	/// DetachAccessoryResponse empties this slot, so it must not change while a detach is waiting
	/// for a reply.
	/// </summary>
	int m_CurrentSlotIndex = 0;
	int m_UseToDropAccessoryGeneralCoin = 0;
	int m_UseToDropAccessoryVirtualCoin = 0;
	/// <summary>
	/// Local positions of the six slots, saved in Awake. The quality-up animation moves every slot
	/// onto the icon, and RefreshDataAfterAnimation uses these to put them back.
	/// </summary>
	Vector3[] m_ComponentSlotOriginalPosition;

	public CSDatabase.InventoryInfo inventoryInfo
	{
		get
		{
			return m_inventoryInfo;
		}
	}

	//===== Equipment Animation =====
	CSDatabase.InventoryInfo m_OrigianlEquip;
	[SerializeField] UnityEngine.GameObject m_UpgradeObject;
	[SerializeField] UISprite m_StarUpEffect_ItemBorder;
	[SerializeField] UITexture m_StarUpEffect_ItemGlow;
	/// <summary>
	/// Effect objects spawned by ShineEffect. They are destroyed in RefreshDataAfterAnimation or
	/// OnDestroy; OnDestroy skips the destroy step while the application is quitting.
	/// </summary>
	List<UnityEngine.GameObject> m_Effects = new List<UnityEngine.GameObject>();
	//===== Equipment Animation =====
	#endregion //Member

	#region Function Unity
	void Awake()
	{
		// Set here as well as in Show, so any panel that wakes up becomes the shared instance.
		instance = this;

		m_FromWhereDataObject.gameObject.SetActive(false);
		// Reads the bar width before anything tweens it, so 100% matches the prefab layout.
		m_FragmentBarLength = m_experienceBar.width;
		m_DropAccessoryPanel.gameObject.SetActive(false);
		m_GlowStarUp.SetActive(false);
		m_GlowQualityUp.SetActive(false);

		// Always six entries, so m_componentSlots must hold at least six slots or the loop below
		// throws.
		m_ComponentSlotOriginalPosition = new Vector3[6];
		m_TempSlotAdditionalValue.text = string.Empty;

		m_StarUpEffect_ItemBorder.gameObject.SetActive(false);
		m_StarUpEffect_ItemGlow.gameObject.SetActive(false);

		m_FragmentGlow.gameObject.SetActive(false);

		for (int i = 0; i < m_ComponentSlotOriginalPosition.Length; ++i)
		{
			m_ComponentSlotOriginalPosition[i] = m_componentSlots[i].transform.localPosition;
		}

		// The panel starts hidden. BringPanel turns it on and refreshes it.
		gameObject.SetActive(false);

		// The plus-buff button is shown or hidden once, when the panel wakes, from the static
		// CanShow flag.
		m_PlusBuffButton.gameObject.SetActive(CSPlusBuffPanel.CanShow);
	}

	private void OnEnable()
	{
		// Response handlers are attached only while the panel is enabled, so a hidden panel
		// ignores server replies. OnDisable removes exactly these four.
		MakeS2C.onRespond += MakeResponse;
		LevelUpEquipS2C.onRespond += UpgradeStarResponse;
		EquipDetachPartsS2C.onRespond += DetachAccessoryResponse;
		AdvancedEquipS2C.onRespond += QualityUpResponse;
	}

	private void OnDisable()
	{
		MakeS2C.onRespond -= MakeResponse;
		LevelUpEquipS2C.onRespond -= UpgradeStarResponse;
		EquipDetachPartsS2C.onRespond -= DetachAccessoryResponse;
		AdvancedEquipS2C.onRespond -= QualityUpResponse;
	}

	void OnDestroy()
	{
		// Drops the references this panel holds so they are not kept after it is destroyed.
		m_OrigianlEquip = null;

		// Equipment Animation
		if (!CSGameApplication.isQuitting)
		{
			// Destroys effects still left if the panel goes away during a quality-up animation.
			for (int i = 0; i < m_Effects.Count; ++i)
			{
				UnityEngine.Object.Destroy(m_Effects[i]);
			}

			m_Effects.Clear();
		}

		// m_Effects is null after this, so no effect may be added to it once the panel is
		// destroyed.
		m_Effects = null;
		// Equipment Animation

		m_inventoryInfo = null;
		// Clears the static reference only if it still points to this panel, so a newer panel is
		// never lost.
		if (instance == this)
		{
			instance = null;
		}
	}
	#endregion //Function Unity

	#region Function

	/// <summary>
	/// Updates the fragment text, bar and star-up glow. `Need` is int.MaxValue when no next step
	/// exists; then the text ends in " / -" and the bar is hidden. Example: Amount 15, Need 10
	/// turns the glow on, shows "15 / 10", gives a ratio of 1.5 clamped to 1, and tweens the bar to
	/// the full width.
	/// </summary>
	void UpgradeButtonEnable(int Amount, int Need = int.MaxValue)
	{
		if (Amount >= Need)
		{
			m_GlowStarUp.SetActive(true);
			m_experienceValue.text = Amount + " / " + (int)Need;
		}
		else
		{
			m_GlowStarUp.SetActive(false);
			if (Need != int.MaxValue)
			{
				m_experienceValue.text = Amount + " / " + (int)Need;
			}
			else
			{
				m_experienceValue.text = Amount + " / -";
			}
		}

		// A zero amount also hides the bar and sets its width to 0, so the next tween starts from
		// empty.
		if (Amount == 0 || Need == int.MaxValue)
		{
			m_experienceBar.gameObject.SetActive(false);
			m_experienceBar.width = 0;
		}
		else
		{
			m_experienceBar.gameObject.SetActive(true);
			float Percent = (float)Amount / (float)Need;
			if (Percent > 1)
			{
				Percent = 1;
			}
			
			// Tweens from the current width over half a second, so the bar moves smoothly when
			// values change on an open panel.
			HOTween.To(m_experienceBar, 0.5f, new TweenParms().Prop("width", (int)(Percent * m_FragmentBarLength)).Ease(EaseType.Linear));
		}
	}
    /// <summary>
    /// Redraws the whole panel from one item. With `isfirstenter` true it ends by calling
    /// ResetMakerFragment. With false it only refreshes an open accessories list and returns, which
    /// is how the response handlers call it.
    /// </summary>
    public void RefreshInfo(CSDatabase.InventoryInfo inventoryInfo, bool isfirstenter = true)
    {
		m_inventoryInfo = inventoryInfo;

		//Name
		m_name.text = m_inventoryInfo.m_name;
		//Icon
		CSCommonFunctionScript.SetSpriteIconAuto(m_icon, m_inventoryInfo.m_icon);

		//+屬性值
		m_TotalValue.text = string.Empty;
		//經驗值條
		m_experienceValue.text = string.Empty;
		// The bar is hidden first; UpgradeButtonEnable below decides whether to show it again.
		m_experienceBar.gameObject.SetActive(false);

		//裝備需求等級
		m_equipedLimits.text = Localization.Get("LV_Req") + ":" + m_inventoryInfo.m_equippedLevel;

		//裝備道具Model
		m_itemObject.SetData(m_inventoryInfo.m_id);

		//frame
		m_NameFrame.spriteName = CSDatabase.instance.GetFrameName(m_inventoryInfo.Quality, null);

		//材料
		CSDatabase.FragmentInfo Fragmentinfo = CSDatabase.instance.GetFragmentInfoById(m_inventoryInfo.m_CombineFrom);
		// Fragment data is found through the item's m_CombineFrom. With no fragment record, every
		// star is hidden and the bar gets the "no requirement" value.
		if (Fragmentinfo != null)
		{
			m_FragmentFromWhereManager.SetData(Fragmentinfo.m_id);

			// Shows one star object for each possible star level; the sprite loop further down
			// decides filled or empty.
			for (int j = 0; j < m_Stars.Length; ++j)
			{
				if (j < Fragmentinfo.m_starMaxLv)
				{
					m_Stars[j].gameObject.SetActive(true);
				}
				else
				{
					m_Stars[j].gameObject.SetActive(false);
				}
			}

			if (m_inventoryInfo.m_currentOwn)
			{
				// The amount needed for the next star is taken at the current level: level 2 with
				// a maximum of 5 uses m_condition[2]. At the maximum there is no next step, so the
				// sentinel is passed.
				if (m_inventoryInfo.m_lv < Fragmentinfo.m_starMaxLv)
				{
					UpgradeButtonEnable(Fragmentinfo.Amount, Fragmentinfo.m_condition[m_inventoryInfo.m_lv]);
				}
				else
				{
					UpgradeButtonEnable(Fragmentinfo.Amount, int.MaxValue);
				}
			}
			else
			{
				// An item the player does not own shows the amount needed to make it,
				// m_condition[0].
				UpgradeButtonEnable(Fragmentinfo.Amount, Fragmentinfo.m_condition[0]);
			}
		}
		else
		{
			for (int j = 0; j < m_Stars.Length; ++j)
			{
				m_Stars[j].gameObject.SetActive(false);
			}

			UpgradeButtonEnable(0, int.MaxValue);
		}

		// Owned items draw their real level as stars; unowned items draw their starting level.
		int StarLevelForDraw = 0;
		if (m_inventoryInfo.m_currentOwn == true)
		{
			m_MakeOrUpgradeButtonText.text = Localization.Get("QualityUp");

			//Icon
			m_icon.color = Color.white;
			m_iconBorder.spriteName = CSDatabase.instance.GetFrameName(m_inventoryInfo.Quality, m_inventoryInfo);
			StarLevelForDraw = m_inventoryInfo.m_lv;
		}
		else
		{
			m_MakeOrUpgradeButtonText.text = Localization.Get("Makeup");

			//Icon
			m_icon.color = Color.black;
			// An unowned item gets the frame for quality 0 and a black icon.
			m_iconBorder.spriteName = CSDatabase.instance.GetFrameName(0, m_inventoryInfo);
			StarLevelForDraw = m_inventoryInfo.m_initLv;
		}
		//lv
		for (int i = 0; i < m_Stars.Length; ++i)
		{
			if (i < StarLevelForDraw)
			{
				m_Stars[i].spriteName = "star_icon02";
			}
			else
			{
				m_Stars[i].spriteName = "star_icon_em";
			}
		}

		// Glow stays true only if every slot exists in Slot and holds an id. It is then turned off
		// when the quality is already at its maximum, so the quality-up glow means "all slots
		// filled and an upgrade exists".
		bool Glow = true;
		//插槽, 初始化 m_componentSlots
		for (int i = 0; i < m_componentSlots.Length; ++i)
        {
			// Each slot's quality requirement comes from the table for the item's current quality.
			// If that quality has no entry, the slot keeps whatever was set before.
			if (m_inventoryInfo.m_SlotQualityRequires.ContainsKey(m_inventoryInfo.Quality) == true)
			{
				m_componentSlots[i].SetQualityRequire(m_inventoryInfo.m_SlotQualityRequires[m_inventoryInfo.Quality]);
			}

			// Slot indexes past the end of the item's Slot list are drawn as empty slots.
			if (i >= m_inventoryInfo.Slot.Count)
            {
				if (m_inventoryInfo.m_SlotAccessoryRequires.ContainsKey(m_inventoryInfo.Quality) == true)
				{
					m_componentSlots[i].InitAcc(i, string.Empty, m_inventoryInfo.m_SlotAccessoryRequires[m_inventoryInfo.Quality]);
				}
				else
				{
					m_componentSlots[i].InitAcc(i, string.Empty, null);
				}
				
				m_componentSlotButtons[i].isEnabled = true;
				Glow = false;
			}
			else
            {
				if (m_inventoryInfo.m_SlotAccessoryRequires.ContainsKey(m_inventoryInfo.Quality) == true)
				{
					m_componentSlots[i].InitAcc(i, m_inventoryInfo.Slot[i], m_inventoryInfo.m_SlotAccessoryRequires[m_inventoryInfo.Quality]);
				}
				else
				{
					m_componentSlots[i].InitAcc(i, m_inventoryInfo.Slot[i], null);
				}

				if (string.IsNullOrEmpty(m_inventoryInfo.Slot[i]) == true)
				{
					Glow = false;
				}
				m_componentSlotButtons[i].isEnabled = true;
			}
        }

		if (Glow == true)
		{
			Glow = !CSDatabase.instance.CheckQualityIsMax(m_inventoryInfo);
		}

		if (Glow == true)
		{
			m_GlowQualityUp.SetActive(true);
		}
		else
		{
			m_GlowQualityUp.SetActive(false);
		}
		
		//屬性數值
		CSPropertyValue PlayerProp = CSDataCenter.GetEquipmentPropertyValue(m_inventoryInfo.m_id);
		// The eight properties go to display rows 0 to 7, so m_UIAttributeValueItems needs at
		// least eight entries.
		ShowAttributeValue(0, CSDatabase.PropertyCode.Jab, PlayerProp.Jab);
		ShowAttributeValue(1, CSDatabase.PropertyCode.Hook, PlayerProp.Hook);
		ShowAttributeValue(2, CSDatabase.PropertyCode.Upper, PlayerProp.Upper);
		ShowAttributeValue(3, CSDatabase.PropertyCode.Vigor, PlayerProp.Vigor);
		ShowAttributeValue(4, CSDatabase.PropertyCode.Spirit, PlayerProp.Spirit);
		ShowAttributeValue(5, CSDatabase.PropertyCode.Defense_Jab, PlayerProp.Defense_Jab);
		ShowAttributeValue(6, CSDatabase.PropertyCode.Defense_Hook, PlayerProp.Defense_Hook);
		ShowAttributeValue(7, CSDatabase.PropertyCode.Defense_Upper, PlayerProp.Defense_Upper);

		//總裝備數值
		m_TotalValueText.text = Localization.Get("TotalAttributeValue2");
		float TotalValue = CSPropertyValue.GetAccAllValue(PlayerProp);
		// The total is cut to an int for display, so 123.9 shows as 123.
		m_TotalValue.text = ((int)TotalValue).ToString();

		// Redraws from server responses refresh the accessories list and skip ResetMakerFragment.
		// The callers that need the maker panel reset call it themselves.
		if (isfirstenter == false)
        {
			if (CSUIEquipAccessoriesPanel.instance != null)
            {
				CSUIEquipAccessoriesPanel.instance.RefreshEntries(false);
			}
			return;
		}

		ResetMakerFragment();
	}

	/// <summary>
	/// Plays the star-gain effect on the star at `starIndex`. The item glow is set to full alpha
	/// and faded out while it spins. The new star starts invisible at double size and blends in as
	/// it shrinks to normal. The border fades in, fades out and grows to double size. When the
	/// border finishes, the before/after popup opens only if both items were passed; MakeResponse
	/// passes nulls, so making an item shows no popup.
	/// </summary>
	public void StarUpEffect(CSDatabase.InventoryInfo originalequip, CSDatabase.InventoryInfo afterequip, int starIndex)
    {
		// Item Glow
		m_StarUpEffect_ItemGlow.gameObject.SetActive(true);
		m_StarUpEffect_ItemGlow.alpha = 1;
		CSCommonFunctionScript.AlphaBlending(m_StarUpEffect_ItemGlow, 0.25f, 0, null, 0.25f, EaseType.EaseOutSine, UpdateType.TimeScaleIndependentUpdate);

		// Rotate
		m_StarUpEffect_ItemGlow.transform.localRotation = Quaternion.identity;
		CSCommonFunctionScript.LocalRotateTo(m_StarUpEffect_ItemGlow.transform, new Vector3(0, 0, 1000), 0.5f, EaseType.Linear, null);

		// Star
		m_Stars[starIndex].gameObject.SetActive(true);
		m_Stars[starIndex].alpha = 0;
		CSCommonFunctionScript.AlphaBlending(m_Stars[starIndex], 0.3f, 1, null, 0, EaseType.EaseOutSine, UpdateType.TimeScaleIndependentUpdate);
		m_Stars[starIndex].transform.localScale = Vector3.one * 2;
		CSCommonFunctionScript.LocalScaleTo(m_Stars[starIndex].transform, Vector3.one, 0.3f, EaseType.EaseInSine, null);

		// Item Border
		m_StarUpEffect_ItemBorder.gameObject.SetActive(true);
		m_StarUpEffect_ItemBorder.alpha = 0;
		CSCommonFunctionScript.AlphaBlending(m_StarUpEffect_ItemBorder, 0.1f, 1, null, 0.4f, EaseType.EaseOutSine, UpdateType.TimeScaleIndependentUpdate);
		CSCommonFunctionScript.AlphaBlending(m_StarUpEffect_ItemBorder, 0.3f, 0, null, 0.5f, EaseType.EaseOutSine, UpdateType.TimeScaleIndependentUpdate);
		
		// The border scale is reset first, so a second star-up starts from normal size and not
		// from the end of the last one.
		m_StarUpEffect_ItemBorder.transform.localScale = Vector3.one;
		CSCommonFunctionScript.LocalScaleTo(m_StarUpEffect_ItemBorder.transform, Vector3.one * 2, 0.3f, EaseType.EaseInSine, delegate ()
        {
			if (originalequip != null && afterequip != null)
			{
				CSMessageStarUp.s_instance.OnMessageDisplay(originalequip, afterequip);
			}
		}, 0.5f);
	}

    /// <summary>
    /// A zero value clears the row's text and does not draw an icon, so properties the item lacks
    /// show as blank rows.
    /// </summary>
    void ShowAttributeValue(int Index, CSDatabase.PropertyCode PropertyCode, float Value)
    {
		if (Value == 0f)
        {
			m_UIAttributeValueItems[Index].m_PropertyValue.text = string.Empty;
		}
        else
        {
			m_UIAttributeValueItems[Index].ShowIcon(PropertyCode, Value);
		}
	}

	/// <summary>
	/// Turns the panel on before RefreshInfo and the tweens so both act on an active object. Old
	/// tweens are stopped first, so reopening during an animation restarts from alpha 0 at x 270
	/// and slides in to x -220.
	/// </summary>
	void BringPanel(CSDatabase.InventoryInfo inventoryInfo)
	{
		gameObject.SetActive(true);
		RefreshInfo(inventoryInfo);

		//設定淡入
		m_panel.alpha = 0;
		HOTween.Kill(m_panel);
		HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.Linear).AutoKill(true));
		//設定滑入
		m_contents.localPosition = new Vector3(270, 0, 0);
		HOTween.Kill(m_contents);
		// The tutorial moves on only after the slide-in has finished.
		HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(-220, 0, 0)).Ease(EaseType.EaseInOutBack).OnComplete(delegate() { CSTutorialManager.Instance.DoTutorial(); }).AutoKill(true));
	}

	/// <summary>
	/// Closes the detail, accessories, insert and maker panels, then fades and slides this panel
	/// out. It destroys the panel when the slide ends. OnDestroy then clears `instance`, so the
	/// next Show loads the prefab again.
	/// </summary>
	public void DropPanel()
	{
		CSUIEquipDetailPanel.Hide();
		if (CSUIEquipAccessoriesPanel.instance != null)
		{
			CSUIEquipAccessoriesPanel.instance.DropPanel();
		}
		if (CSUIEquipAccessoryInsertPanel.instance != null)
		{
			CSUIEquipAccessoryInsertPanel.instance.DropPanel();
		}
		if (CSMakerFragment.s_instance != null)
		{
			CSMakerFragment.s_instance.DropPanel();
		}

		//設定淡出
		HOTween.Kill(m_panel);
		HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear).AutoKill(true));

		//設定滑出
		HOTween.Kill(m_contents);
		HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(270, 0, 0)).Ease(EaseType.EaseInOutBack).OnComplete(delegate()
		{
			Destroy(gameObject);
		}).AutoKill(true));
	}

	public void OnCloseClick()
	{
		DropPanel();
		CSTutorialManager.Instance.Click();
		CSTutorialManager.Instance.DoTutorial();

		// If the source list is still open it is slid away as well, even though the panel itself
		// is already leaving.
		if (m_FromWhereDataObject.gameObject.activeSelf)
		{
			HideFromWhereData();
		}
	}

	#region From Where

	/// <summary>
	/// Toggles the list of places to get fragments. Opening it first closes the other side panels
	/// so only one shows at a time. It then fades the list in and slides it from x 270 to x -740,
	/// with the scroll view reset to the top.
	/// </summary>
	public void OnSourceClick()
	{
		if (CSUIEquipAccessoriesPanel.instance != null)
	    {
			CSUIEquipAccessoriesPanel.instance.DropPanel();
		}
		if (CSUIEquipAccessoryInsertPanel.instance != null)
		{
			CSUIEquipAccessoryInsertPanel.instance.DropPanel();
		}
		if (CSUIEquipDetailPanel.isShow)
        {
			CSUIEquipDetailPanel.Hide();
		}
		if (m_PlusBuffPanel.gameObject.activeSelf)
        {
			m_PlusBuffPanel.DropPanel();
		}

		if (m_FromWhereDataObject.gameObject.activeSelf)
        {
			HideFromWhereData();
		}
        else
        {
			m_FromWhereDataObject.gameObject.SetActive(true);
			m_FromWhereDataObject.alpha = 0;
			HOTween.Kill(m_FromWhereDataObject);
			HOTween.To(m_FromWhereDataObject, 0.5f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.Linear).AutoKill(true));
			m_FragmentFromWhereManager.m_ScrollView.ResetPosition();
			m_FromWhereDataObject.transform.localPosition = new Vector3(270, 0, 0);
			HOTween.Kill(m_FromWhereDataObject.transform);
			HOTween.To(m_FromWhereDataObject.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(-740, 0, 0)).Ease(EaseType.EaseInOutBack).AutoKill(true));
		}
	}

	/// <summary>
	/// Fades and slides the source list back to x 270. It is turned off only when the slide ends,
	/// so the animation can be seen.
	/// </summary>
	public void HideFromWhereData()
    {
		HOTween.Kill(m_FromWhereDataObject);
		HOTween.To(m_FromWhereDataObject, 0.5f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear).AutoKill(true));
		
		HOTween.Kill(m_FromWhereDataObject.transform);
		HOTween.To(m_FromWhereDataObject.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(270, 0, 0)).Ease(EaseType.EaseInOutBack).OnComplete(delegate()
		{
			m_FromWhereDataObject.gameObject.SetActive(false);
		}).AutoKill(true));
	}
	#endregion //From Where

	#region Component Slot
	/// <summary>
	/// Decides which side panel a slot click opens. An empty normal slot opens the accessories list
	/// filtered by the slot's quality requirement. A filled normal slot opens the insert panel for
	/// the installed item. A special slot (one with AccessoryRequire) opens the insert panel for
	/// the installed id, or for the required accessory when the slot is empty. An open panel is
	/// reused through ChangeEquipSlotIndex; otherwise a new one is shown and the other kind is
	/// closed.
	/// </summary>
	public void OnSlotClick(int index)
	{
		// Slots cannot be edited on an item the player does not own, so the tutorial is ended and
		// nothing opens.
		if (m_inventoryInfo.m_currentOwn == false)
        {
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("NotOwnEquipment"), 3);
			CSTutorialManager.Instance.TutorialEnd(true);
			return;
		}

		m_CurrentSlotIndex = index;

		CSTutorialManager.Instance.Click();

		//收起父母
		if (m_PlusBuffPanel.gameObject.activeSelf)
		{
			m_PlusBuffPanel.DropPanel();
		}

		// Only the clicked slot shows its selection marker.
		for (int i = 0; i < m_componentSlots.Length; ++i)
		{
			if (i == m_CurrentSlotIndex)
			{
				m_componentSlots[i].m_Selected.SetActive(true);
			}
			else
			{
				m_componentSlots[i].m_Selected.SetActive(false);
			}
		}

		//首先判斷插槽類型, 是一般插槽
		if (string.IsNullOrEmpty(m_componentSlots[index].AccessoryRequire) == true)
        {
			//外部選取的插槽為空
			if (m_componentSlots[m_CurrentSlotIndex].itemInfo == null)
			{
				//有, 滑出裝備選取
				if (CSUIEquipAccessoriesPanel.instance != null)
				{
					CSUIEquipAccessoriesPanel.instance.ChangeEquipSlotIndex(index, m_componentSlots[index].m_QualityRequire);
				}
				else
                {
					if (CSUIEquipDetailPanel.isShow)
					{
						CSUIEquipDetailPanel.Hide();
					}
					HideFromWhereData();
					CSUIEquipAccessoriesPanel.Show(m_inventoryInfo, index, m_componentSlots[index].m_QualityRequire);
					if (CSUIEquipAccessoryInsertPanel.instance != null)
					{
						CSUIEquipAccessoryInsertPanel.instance.DropPanel();
					}
				}
			}
			else
			{
				//外部選取的插槽不為空
				//抽出裝備
				//檢查選取區有無東西
				if (CSUIEquipDetailPanel.isShow)
				{
					CSUIEquipDetailPanel.Hide();
				}
				if (m_FromWhereDataObject.gameObject.activeSelf)
				{
					HideFromWhereData();
				}

				//判斷當裝備信息
				if (CSUIEquipAccessoryInsertPanel.instance != null)
				{
					CSUIEquipAccessoryInsertPanel.instance.ChangeEquipSlotIndex(index, m_componentSlots[m_CurrentSlotIndex].itemInfo.m_id);
				}
				else
                {
					if (CSUIEquipDetailPanel.isShow)
					{
						CSUIEquipDetailPanel.Hide();
					}
					HideFromWhereData();
					CSUIEquipAccessoryInsertPanel.Show(m_inventoryInfo, m_componentSlots[m_CurrentSlotIndex].itemInfo.m_id, index);
					if (CSUIEquipAccessoriesPanel.instance != null)
					{
						CSUIEquipAccessoriesPanel.instance.DropPanel();
					}
				}
			}
        }
		else
        {
			//插槽類型, 是特殊槍頭插槽
			//檢查選取區有無東西
			if (CSUIEquipDetailPanel.isShow)
			{
				CSUIEquipDetailPanel.Hide();
			}
			if (m_FromWhereDataObject.gameObject.activeSelf)
			{
				HideFromWhereData();
			}

			//判斷當裝備信息
			if (CSUIEquipAccessoryInsertPanel.instance != null)
			{
				//有東西, 顯示裝備信息
				if (string.IsNullOrEmpty(m_inventoryInfo.Slot[index]) == true)
				{
					CSUIEquipAccessoryInsertPanel.instance.ChangeEquipSlotIndex(index, m_componentSlots[index].AccessoryRequire);
				}
				else
                {
					CSUIEquipAccessoryInsertPanel.instance.ChangeEquipSlotIndex(index, m_inventoryInfo.Slot[index]);
				}
			}
			else
			{
				if (CSUIEquipDetailPanel.isShow)
				{
					CSUIEquipDetailPanel.Hide();
				}
				HideFromWhereData();

				if (string.IsNullOrEmpty(m_inventoryInfo.Slot[index]) == true)
				{
					//沒東西, 顯示秀出所有裝備
					CSUIEquipAccessoryInsertPanel.Show(m_inventoryInfo, m_componentSlots[index].AccessoryRequire, index);
				}
				else
                {
					CSUIEquipAccessoryInsertPanel.Show(m_inventoryInfo, m_inventoryInfo.Slot[index], index);
				}

				//有, 滑出裝備選取
				if (CSUIEquipAccessoriesPanel.instance != null)
				{
					CSUIEquipAccessoriesPanel.instance.DropPanel();
				}
			}

			if (string.IsNullOrEmpty(m_inventoryInfo.Slot[index]) == true)
            {
				CSDatabase.InventoryInfo Invenotry = new CSDatabase.InventoryInfo();
				Invenotry.m_id = m_inventoryInfo.m_id;
				Invenotry.Slot = new List<string>();
				for (int i = 0; i < m_inventoryInfo.Slot.Count; ++i)
                {
					if (i == index)
                    {
						Invenotry.Slot.Add(m_componentSlots[i].AccessoryRequire);
					}
					else
                    {
						Invenotry.Slot.Add(m_inventoryInfo.Slot[i]);
                    }
				}
				Invenotry.m_lv = m_inventoryInfo.m_lv;
				Invenotry.m_prop = m_inventoryInfo.m_prop;
				Invenotry.m_EquipBaseProperty = m_inventoryInfo.m_EquipBaseProperty;
				Invenotry.m_icon = m_inventoryInfo.m_icon;
				Invenotry.m_levelAddition = m_inventoryInfo.m_levelAddition;
				Invenotry.Quality = m_inventoryInfo.Quality;
				Invenotry.m_type = m_inventoryInfo.m_type;
				Invenotry.m_dataType = m_inventoryInfo.m_dataType;
			}
			// Clears the temporary bonus text after a special slot is picked.
			m_TempSlotAdditionalValue.text = string.Empty;
		}
	}
	#endregion //Component Slot

	#region Upgrade Star
	/// <summary>
	/// Checks a make or star-up request in this order: fragment data exists, the level is below the
	/// maximum, there are enough fragments, and there is enough general coin. Each failure shows a
	/// message and returns. On success a confirm dialog shows the price and calls UpgradeStar_OK on
	/// yes. Unowned items use index 0 of the requirement tables; owned items use their current
	/// level.
	/// </summary>
	public void OnLevelUpClick()
	{
		CSTutorialManager.Instance.Click();
		CSTutorialManager.Instance.DoTutorial();

		//折材料計算
		CSDatabase.FragmentInfo info = CSDatabase.instance.GetFragmentInfoById(m_inventoryInfo.m_CombineFrom);
		if (info == null)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("FragmentNotEnough"), 3);
			CSTutorialManager.Instance.TutorialEnd(true);
			return;
		}

		if (m_inventoryInfo.m_lv >= info.m_starMaxLv)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("ReachMaxStar"), 3);
			return;
		}

		int Need = 1;
		int Price = 1;
		if (m_inventoryInfo.m_currentOwn == true)
		{
			Need = info.m_condition[inventoryInfo.m_lv];
			Price = info.m_combineCostPrice[inventoryInfo.m_lv];
		}
		else
		{
			Need = info.m_condition[0];
			Price = info.m_combineCostPrice[0];
		}

		if (info.Amount < Need)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("FragmentNotEnough"), 3);
			CSTutorialManager.Instance.TutorialEnd(true);
			return;
		}

		//資源折現計算
		if (CSDataCenter.m_PKHallRoad.Coin_General < Price)
		{
			string Content = Localization.Get("Not Enough Money Number");
			// "##" in the localized text is replaced with the price in the message color, and
			// "[-]" closes the NGUI color tag. A price of 500 becomes s_Color + "500[-]".
			Content = Content.Replace("##", CSMessage.s_Color + Price.ToString() + "[-]"); 
			CSMessageDisplay.s_instance.OnMessageDisplay(Content, 3);
			CSTutorialManager.Instance.TutorialEnd(true);
			return;
		}

		// Unowned items get the "make" wording; owned items fall through to the star-up wording.
		if (m_inventoryInfo.m_currentOwn == false)
        {
			if (info.Amount >= Need)
			{
				string Content = Localization.Get("MakeEquipment");
				Content = Content.Replace("##", CSMessage.s_Color + Price.ToString() + "[-]");
				CSMessageChoose.s_instance.OnMessageDisplay(Content, UpgradeStar_OK, null);
				return;
			}
		}

		string Content1 = Localization.Get("UpgradeStarRankCost");
		Content1 = Content1.Replace("##", CSMessage.s_Color + Price.ToString() + "[-]");
		CSMessageChoose.s_instance.OnMessageDisplay(Content1, UpgradeStar_OK, null);
	}
	#endregion Upgrade Star

	#region Quality Up
	/// <summary>
	/// Allows quality-up only for an owned item whose slots all hold ids that resolve to item data,
	/// and whose quality is below the maximum. The cost is the EquipQualityUp entry at the current
	/// quality; for quality 2 that is m_Value[2].m_Cost. If the table is missing or too short, 0 is
	/// shown. Confirming calls YesQualityUp.
	/// </summary>
	public void OnQualityUpClick()
	{
		if (m_inventoryInfo == null || m_inventoryInfo.m_currentOwn == false)
		{
			return;
		}

		for (int i = 0; i < m_inventoryInfo.Slot.Count; ++i)
		{
			if (string.IsNullOrEmpty(m_inventoryInfo.Slot[i]))
			{
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("InfoNeedFullOfAccessory"), 3);
				return;
			}

			CSDatabase.ItemInfo ToNext = CSDatabase.instance.GetItemInfoById(m_inventoryInfo.Slot[i]);
			if (ToNext == null)
			{
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("InfoNeedFullOfAccessory"), 3);
				return;
			}
		}

		if (CSDatabase.instance.CheckQualityIsMax(m_inventoryInfo) == true)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("InfoAlreadyMaxQuality"), 3);
			return;
		}

		// A zero cost is shown when no matching cost entry exists.
		int coin = 0;
		CSDatabase.CSCost encod = CSDatabase.instance.GetCost(CSDatabase.CostType.EquipQualityUp);
		if (encod != null)
		{
			if (m_inventoryInfo.Quality < encod.m_Value.Count)
			{
				coin = encod.m_Value[m_inventoryInfo.Quality].m_Cost;
			}
		}

		string Content = Localization.Get("InfoQualityUpNow");
		Content = Content.Replace("##", CSMessage.s_Color + coin.ToString() + "[-]");
		CSMessageChoose.s_instance.OnMessageDisplay(Content, YesQualityUp, null);
	}
	#endregion //Quality Up 

	#region Drop Accessory
	/// <summary>
	/// Removes the accessory in m_CurrentSlotIndex and pays with general coin. The coin check here
	/// uses the cost data; the amount actually deducted comes from the response.
	/// </summary>
	public void OnDropAccessoryGeneral()
	{
		if (m_inventoryInfo == null)
		{
			return;
		}

		CSDatabase.CSCostData SlotRemoveCost = CSDatabase.instance.GetCostData(CSDatabase.CostType.SlotRemove, true);
		if (SlotRemoveCost == null)
		{
			return;
		}

		//消耗金幣
		m_IsUseGeneralCoin = true;
		m_UseToDropAccessoryGeneralCoin = SlotRemoveCost.m_Cost;
		m_UseToDropAccessoryVirtualCoin = 0;
		if (CSDataCenter.m_PKHallRoad.Coin_General < m_UseToDropAccessoryGeneralCoin)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money"), 3);
			return;
		}

		CSMessageWaitServer.s_instance.SetVisible(true);
		System.Collections.Hashtable parameter = null;
		// Without a network connection, the use count is raised locally and a response Hashtable
		// is built with the new count and current prices. DetachAccessoryResponse then treats it
		// like a server reply.
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			CSDatabase.instance.AddCostTimes(CSDatabase.CostType.SlotRemove);

			int Times = 0;
			CSDatabase.CSCost SlotRemoveCost2 = CSDatabase.instance.GetCost(CSDatabase.CostType.SlotRemove);
			if (SlotRemoveCost2 != null)
			{
				Times = SlotRemoveCost2.m_Times;
			}

			parameter = new System.Collections.Hashtable();
			parameter.Add("res", 0);
			parameter.Add("detach_parts_times", Times);
			parameter.Add("g_coin", SlotRemoveCost.m_Cost);
			parameter.Add("v_coin", SlotRemoveCost.m_Value);
		}
		// The third argument is 0 here and 1 in the virtual-coin version below.
		EquipDetachPartsC2S.Send(m_CurrentSlotIndex, m_inventoryInfo.m_id, 0, parameter);
	}

	/// <summary>
	/// Same as OnDropAccessoryGeneral, but checks virtual coin against the cost's m_Value and sets
	/// the mode so the response charges virtual currency.
	/// </summary>
	public void OnDropAccessoryVirtual()
	{
		if (m_inventoryInfo == null)
		{
			return;
		}

		CSDatabase.CSCostData SlotRemoveCost = CSDatabase.instance.GetCostData(CSDatabase.CostType.SlotRemove, true);
		if (SlotRemoveCost == null)
		{
			return;
		}

		//消耗金幣
		m_IsUseGeneralCoin = false;
		m_UseToDropAccessoryGeneralCoin = 0;
		m_UseToDropAccessoryVirtualCoin = SlotRemoveCost.m_Value;
		if (CSDataCenter.m_PKHallRoad.Coin_Virtual < m_UseToDropAccessoryVirtualCoin)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("NotEnoughVirtualMoney"), 3);
			return;
		}

		CSMessageWaitServer.s_instance.SetVisible(true);
		System.Collections.Hashtable parameter = null;
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			CSDatabase.instance.AddCostTimes(CSDatabase.CostType.SlotRemove);

			int Times = 0;
			CSDatabase.CSCost SlotRemoveCost2 = CSDatabase.instance.GetCost(CSDatabase.CostType.SlotRemove);
			if (SlotRemoveCost2 != null)
			{
				Times = SlotRemoveCost2.m_Times;
			}

			parameter = new System.Collections.Hashtable();
			parameter.Add("res", 0);
			parameter.Add("detach_parts_times", Times);
			parameter.Add("g_coin", SlotRemoveCost.m_Cost);
			parameter.Add("v_coin", SlotRemoveCost.m_Value);
		}
		EquipDetachPartsC2S.Send(m_CurrentSlotIndex, m_inventoryInfo.m_id, 1, parameter);
	}

	public void OnDropAccessoryCancel()
	{
		m_DropAccessoryPanel.gameObject.SetActive(false);
	}
	#endregion //Drop Accessory

	#region Plus Buff
	/// <summary>
	/// Closes every other side panel and then toggles the plus-buff panel.
	/// </summary>
	public void OnPlusBuffClick()
	{
		if (CSUIEquipAccessoriesPanel.instance != null)
		{
			CSUIEquipAccessoriesPanel.instance.DropPanel();
		}
		if (CSUIEquipAccessoryInsertPanel.instance != null)
		{
			CSUIEquipAccessoryInsertPanel.instance.DropPanel();
		}
		if (CSUIEquipDetailPanel.isShow)
		{
			CSUIEquipDetailPanel.Hide();
		}
		if (m_FromWhereDataObject.gameObject.activeSelf)
		{
			HideFromWhereData();
		}

		if (m_PlusBuffPanel.gameObject.activeSelf)
		{
			m_PlusBuffPanel.DropPanel();
		}
		else if (!m_PlusBuffPanel.gameObject.activeSelf)
		{
			m_PlusBuffPanel.BringPanel(m_inventoryInfo);
		}
	}
	#endregion Plus Buff

	#region Detail
	/// <summary>
	/// Toggles the detail panel after closing the other side panels. The source list is slid out
	/// here with the same tweens HideFromWhereData uses.
	/// </summary>
	public void OnDetailClick()
	{
		if (CSUIEquipAccessoriesPanel.instance != null)
		{
			CSUIEquipAccessoriesPanel.instance.DropPanel();
		}
		if (CSUIEquipAccessoryInsertPanel.instance != null)
		{
			CSUIEquipAccessoryInsertPanel.instance.DropPanel();
		}
		if (m_PlusBuffPanel.gameObject.activeSelf)
		{
			m_PlusBuffPanel.DropPanel();
		}
		if (m_FromWhereDataObject.gameObject.activeSelf)
		{
			HOTween.Kill(m_FromWhereDataObject);
			HOTween.To(m_FromWhereDataObject, 0.5f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear).AutoKill(true));

			HOTween.Kill(m_FromWhereDataObject.transform);
			HOTween.To(m_FromWhereDataObject.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(270, 0, 0)).Ease(EaseType.EaseInOutBack).OnComplete(delegate()
			{
				m_FromWhereDataObject.gameObject.SetActive(false);
			}).AutoKill(true));
		}

		if (CSUIEquipDetailPanel.isShow)
		{
			CSUIEquipDetailPanel.Hide();
		}
		else
		{
			CSUIEquipDetailPanel.Show(m_inventoryInfo);
		}
	}
	#endregion Detail

	#endregion //Function

	#region Equipment Animation
	/// <summary>
	/// Turns on the wait overlay, which this method does not turn off. It then redraws the slots
	/// from m_inventoryInfo before animating the slot that was just filled.
	/// </summary>
	public void PlayInsertAnimation(int slotindex)
    {
        CSMessageWaitServer.s_instance.SetVisible(true);

		RefreshInfo(m_inventoryInfo);

		m_componentSlots[slotindex].PlayInsertAnimation();
	}

	/// <summary>
	/// Starts the quality-up sequence. All six slots fly to the icon's parent position with
	/// different durations. Each arrival calls its own ShineEffect. Slot 5 has the longest time
	/// (0.3s), so its ShineEffectFinal runs last and starts the cleanup. The wait overlay stays on
	/// until RefreshDataAfterAnimation.
	/// </summary>
	public void PlayQualityUpAnimation()
	{
		CSMessageWaitServer.s_instance.SetVisible(true);

		Vector3 Focus = m_icon.transform.parent.localPosition;

		QualityUpAnimation(0, Focus, 0.2f, ShineEffect0);
		QualityUpAnimation(1, Focus, 0.23f, ShineEffect1);
		QualityUpAnimation(2, Focus, 0.25f, ShineEffect2);
		QualityUpAnimation(3, Focus, 0.18f, ShineEffect3);
		QualityUpAnimation(4, Focus, 0.17f, ShineEffect4);
		QualityUpAnimation(5, Focus, 0.3f, ShineEffectFinal);		
	}

	void QualityUpAnimation(int Index, Vector3 topos, float MoveTime, TweenDelegate.TweenCallback EndCallback)
	{
		// Each tween ends with the given callback, which is how the shine effects are tied to the
		// moment each slot arrives.
		HOTween.To(m_componentSlots[Index].transform, MoveTime, new TweenParms().Prop("localPosition", topos).Ease(EaseType.EaseInBack).AutoKill(true).OnComplete(EndCallback));
	}

	/// <summary>
	/// Loads the shine prefab asynchronously and places it under the parent of `Icon`. Its
	/// render-queue target is the rare sprite so it draws in order with the icon. It is added to
	/// m_Effects for later cleanup. The slot's own sprite fades out over 0.2s, so the slot looks
	/// absorbed.
	/// </summary>
	void ShineEffect(int Index, UISprite Icon)
	{
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("FX_Advance_Up", "Prefab/Effect", true, (go) => {

			go.transform.parent = Icon.transform.parent;
			go.transform.localPosition = UnityEngine.Vector3.zero;

			RenderQueueModifier Modifier = go.GetComponent<RenderQueueModifier>();
			if (null != Modifier) Modifier.m_target = m_iconRare;

			m_Effects.Add(go);

		}, null);

		HOTween.To(m_componentSlots[Index].m_Sprite, 0.2f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear).AutoKill(true));
	}

	void ShineEffect0()
	{
		// Slots 0 and 1 place their effect under the border's parent; the other slots use the
		// icon's parent.
		ShineEffect(0, m_iconBorder);
	}

	void ShineEffect1()
	{
		ShineEffect(1, m_iconBorder);
	}

	void ShineEffect2()
	{
		ShineEffect(2, m_icon);
	}

	void ShineEffect3()
	{
		ShineEffect(3, m_icon);
	}

	void ShineEffect4()
	{
		ShineEffect(4, m_icon);
	}

	void ShineEffectFinal()
	{
		ShineEffect(5, m_icon);

		// Tweens the icon to the position it already has, so nothing moves. This works as a timer
		// of 1s delay plus 0.1s, and calls RefreshDataAfterAnimation after the last shine.
		HOTween.To(m_icon.transform, 0.1f, new TweenParms().Prop("localPosition", m_icon.transform.localPosition).Ease(EaseType.Linear).AutoKill(true).Delay(1).OnComplete(RefreshDataAfterAnimation));
	}

	/// <summary>
	/// Ends the quality-up sequence. It destroys the effects and empties every accessory id
	/// locally, then redraws without the maker reset. It restores each slot's alpha and saved
	/// position and refreshes the other open panels. Last, it shows the before/after quality popup
	/// from the snapshot taken in YesQualityUp.
	/// </summary>
	void RefreshDataAfterAnimation()
	{
		 CSMessageWaitServer.s_instance.SetVisible(false);

		//清Effect
		for (int i = 0; i < m_Effects.Count; ++i)
        {
			UnityEngine.Object.Destroy(m_Effects[i]);
        }
		m_Effects.Clear();

		//清Accessory
		for (int i = 0; i < m_inventoryInfo.Slot.Count; ++i)
		{
			m_inventoryInfo.Slot[i] = string.Empty;
		}
		RefreshInfo(m_inventoryInfo, false);

		for (int i = 0; i < m_componentSlots.Length; ++i)
		{
			m_componentSlots[i].m_Sprite.alpha = 1;
			m_componentSlots[i].transform.localPosition = m_ComponentSlotOriginalPosition[i];
		}

		if (CSUIRoleAttribute.instance != null)
        {
			CSUIRoleAttribute.instance.RefreshInfo();
		}
		if (CSUIInventory.instance != null)
		{
			CSUIInventory.instance.RefreshEquipInfo();
		}
		if (CSUIEquipDetailPanel.instance != null)
		{
			CSUIEquipDetailPanel.instance.RefreshInfo(m_inventoryInfo);
		}

		CSMessageWaitServer.s_instance.SetVisible(false);
		CSMessageQualityUp.s_instance.OnMessageDisplay(m_OrigianlEquip, m_inventoryInfo);
	}
	#endregion //Equipment Animation
	#region 靜態功能

	/// <summary>
	/// Set in Awake and Show and cleared in OnDestroy. Other panels check it for null to see
	/// whether the info panel is open.
	/// </summary>
	static public CSUIEquipInfoPanel instance { private set; get; }
	/// <summary>
	/// Loads the prefab the first time. Its callback sets the scale, stores the component and
	/// brings the panel in. Later calls reuse the existing panel and only redraw and animate it in.
	/// </summary>
	static public void Show(CSDatabase.InventoryInfo info)
	{
		//開啟服裝展示面板
		if (instance == null)
		{
			CSUIsManager.s_LoadChildUI("InterfaceEquipInfo", (_Prefab) =>
			{
				//設定位置
				_Prefab.transform.localScale = Vector3.one;

				instance = _Prefab.GetComponent<CSUIEquipInfoPanel>();
				instance.BringPanel(info);
			});
		}
		else
		{
			instance.BringPanel(info);
		}
	}
	#endregion 靜態功能

	#region Respond C2S
	/// <summary>
	/// Copies the item field by field before a star-up or quality-up, so the result popups can show
	/// the old values. Slot gets a new list, so emptying the live slots later does not change the
	/// copy. Other reference fields such as m_prop and the requirement dictionaries are shared.
	/// QualityUpResponse gives the live item a new m_prop instead of changing it, so the copy keeps
	/// the old properties.
	/// </summary>
	void CopyOriginalEquip()
	{
		m_OrigianlEquip = new CSDatabase.InventoryInfo();
		m_OrigianlEquip.m_BrokenModel = m_inventoryInfo.m_BrokenModel;
		m_OrigianlEquip.m_buyPrice = m_inventoryInfo.m_buyPrice;
		m_OrigianlEquip.m_ClothType = m_inventoryInfo.m_ClothType;
		m_OrigianlEquip.m_CombineFrom = m_inventoryInfo.m_CombineFrom;
		m_OrigianlEquip.m_currentOwn = m_inventoryInfo.m_currentOwn;
		m_OrigianlEquip.m_dataType = m_inventoryInfo.m_dataType;
		m_OrigianlEquip.m_description = m_inventoryInfo.m_description;
		m_OrigianlEquip.m_dontOpen = m_inventoryInfo.m_dontOpen;
		m_OrigianlEquip.m_EquipBaseProperty = m_inventoryInfo.m_EquipBaseProperty;
		m_OrigianlEquip.m_equippedLevel = m_inventoryInfo.m_equippedLevel;
		m_OrigianlEquip.m_fromWhere = m_inventoryInfo.m_fromWhere;
		m_OrigianlEquip.m_icon = m_inventoryInfo.m_icon;
		m_OrigianlEquip.m_id = m_inventoryInfo.m_id;
		m_OrigianlEquip.m_initLv = m_inventoryInfo.m_initLv;
		m_OrigianlEquip.m_initQuality = m_inventoryInfo.m_initQuality;
		m_OrigianlEquip.m_levelAddition = m_inventoryInfo.m_levelAddition;
		m_OrigianlEquip.m_lv = m_inventoryInfo.m_lv;
		m_OrigianlEquip.m_model = m_inventoryInfo.m_model;
		m_OrigianlEquip.m_name = m_inventoryInfo.m_name;
		m_OrigianlEquip.m_prop = m_inventoryInfo.m_prop;
		m_OrigianlEquip.m_QualityMax = m_inventoryInfo.m_QualityMax;
		m_OrigianlEquip.m_Rare = m_inventoryInfo.m_Rare;
		m_OrigianlEquip.m_sellPrice = m_inventoryInfo.m_sellPrice;
		m_OrigianlEquip.m_SlotAccessoryRequires = m_inventoryInfo.m_SlotAccessoryRequires;
		m_OrigianlEquip.m_SlotQualityRequires = m_inventoryInfo.m_SlotQualityRequires;
		m_OrigianlEquip.m_sound = m_inventoryInfo.m_sound;
		m_OrigianlEquip.m_suitId = m_inventoryInfo.m_suitId;
		m_OrigianlEquip.m_ToFragmentAmount = m_inventoryInfo.m_ToFragmentAmount;
		m_OrigianlEquip.m_type = m_inventoryInfo.m_type;
		m_OrigianlEquip.Quality = m_inventoryInfo.Quality;
		m_OrigianlEquip.Slot = new List<string>();
		for (int i = 0; i < m_inventoryInfo.Slot.Count; ++i)
		{
			m_OrigianlEquip.Slot.Add(m_inventoryInfo.Slot[i]);
		}
	}

	/// <summary>
	/// Runs when the confirm dialog is accepted. It checks fragment data and coin again, then shows
	/// the wait overlay. An owned item is copied and a star-up request is sent. An unowned item
	/// sends a make request for one item from its fragment; offline, the fake reply carries the
	/// equipment id that MakeResponse compares.
	/// </summary>
	public void UpgradeStar_OK()
	{
		CSTutorialManager.Instance.Click();
		CSTutorialManager.Instance.DoTutorial();

		//折材料計算
		CSDatabase.FragmentInfo info = CSDatabase.instance.GetFragmentInfoById(m_inventoryInfo.m_CombineFrom);

		if (info == null)
		{
			CSTutorialManager.Instance.TutorialEnd(true);
			return;
		}

		// An owned item looks up the price at index m_lv - 1; an unowned item uses index 0.
		int Price = 1;
		if (m_inventoryInfo.m_currentOwn == true)
		{
			Price = info.m_combineCostPrice[m_inventoryInfo.m_lv - 1];
		}
		else
		{
			Price = info.m_combineCostPrice[0];
		}

		//資源折現計算
		if (Price > CSDataCenter.m_PKHallRoad.Coin_General)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money"), 3);
			CSTutorialManager.Instance.TutorialEnd(true);
			return;
		}

		CSMessageWaitServer.s_instance.SetVisible(true);

		System.Collections.Hashtable parameter = null;

		if (m_inventoryInfo.m_currentOwn == true)
		{
			//==== Animation ====
			CopyOriginalEquip();
			//==== Animation ====

			CSTutorialManager.Instance.TutorialEnd(false);
			CSTutorialManager.Instance.Click();
			CSTutorialManager.Instance.DoTutorial();

			if (!CSNetworkManager.s_NowNetwork.m_Connection)
			{
				parameter = new System.Collections.Hashtable();
				parameter.Add("res", 0);
			}
			LevelUpEquipC2S.Send(m_inventoryInfo.m_id, parameter);
		}
		else
		{
			//未獲得, 做一把出來
			if (!CSNetworkManager.s_NowNetwork.m_Connection)
			{
				parameter = new System.Collections.Hashtable();
				parameter.Add("res", 0);
				parameter.Add("id", info.m_correspondingEquipment);
			}
			MakeC2S.Send(info.m_id, 1, parameter);
		}
	}

	/// <summary>
	/// Handles the star-up reply. Listed error codes show the localized "LevelUpEquip_" text for
	/// that code; any other code is shown as a raw number. On success the fragment need and price
	/// are read at the level before it goes up, clamped to the last star: at level 5 with a maximum
	/// of 5, index 4 is used. These are deducted before the level changes.
	/// </summary>
	void UpgradeStarResponse(int error)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);

		if (error != 0)
		{
			if (error == 1015 ||
				error == 1002 ||
				error == 1003 ||
				error == 1005 ||
				error == 1016 ||
				error == 1019)
			{
				//取Row2的文字
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("LevelUpEquip_" + error), 3);
			}
			else
			{
				//顯示錯誤代碼
				CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error + "]", 3);
			}
			return;
		}

		if (m_inventoryInfo == null)
        {
			return;
		}

		//計算需求值
		int Price = 0;
		CSDatabase.FragmentInfo fragmentInfo = CSDatabase.instance.GetFragmentInfoById(m_inventoryInfo.m_CombineFrom);
		if (fragmentInfo != null)
		{
			// For an unowned item Need stays 1 and Price stays 0, so one fragment is removed and
			// no coin.
			int Need = 1;
			if (m_inventoryInfo.m_currentOwn == true)
			{
				int StarIndex = m_inventoryInfo.m_lv;
				if (StarIndex >= fragmentInfo.m_starMaxLv)
				{
					StarIndex = fragmentInfo.m_starMaxLv - 1;
				}
				Need = fragmentInfo.m_condition[StarIndex];
				Price = fragmentInfo.m_combineCostPrice[StarIndex];
			}
			fragmentInfo.Amount -= Need;
		}

		CSDataCenter.m_PKHallRoad.Coin_General -= Price;
		CSUIJumpOutNumberPanel.ShowGeneralCoin(-Price);


		// An item with no amount becomes owned at its starting level; otherwise it gains one
		// level.
		if (m_inventoryInfo.Amount <= 0)
		{
			//原本沒有, 幫我做一把出來
			m_inventoryInfo.m_currentOwn = true;
			m_inventoryInfo.Amount = 1;
			m_inventoryInfo.m_lv = m_inventoryInfo.m_initLv;
		}
		else
        {
			m_inventoryInfo.m_lv = m_inventoryInfo.m_lv + 1;
		}

		// The star just earned is at index level - 1; going to level 3 lights star index 2.
		StarUpEffect(m_OrigianlEquip, m_inventoryInfo, m_inventoryInfo.m_lv - 1);

		RefreshInfo(m_inventoryInfo, false);

		CSUIInventory.instance.RefreshEquipInfo();

		if (CSUIRoleAttribute.instance != null)
		{
			CSUIRoleAttribute.instance.RefreshInfo();
		}

		//裝備資料同步
		if (CSUIEquipDetailPanel.instance != null)
		{
			CSUIEquipDetailPanel.instance.RefreshInfo(m_inventoryInfo);
		}
		if (CSTutorialManager.Instance != null)
        {
			CSTutorialManager.Instance.TutorialEndOther(TutorialType.EquipStarUp);
		}
	}

	/// <summary>
	/// Handles the make reply. A reply whose "id" does not match the shown item is ignored, so
	/// switching items while waiting does not change the wrong panel. On success it deducts the
	/// fragments and price (index 0 for unowned items), marks the item owned and registers it in
	/// the database. It then plays the star effect without a popup and redraws. Because
	/// RefreshInfo(false) skips the maker reset, that reset is called here directly.
	/// </summary>
	void MakeResponse(int error, System.Collections.Hashtable parameter)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);

		if (m_inventoryInfo == null)
		{
			return;
		}

		if (error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Make_" + error), 3);
			return;
		}

		if (parameter.Contains("id") == true)
		{
			//請檢查是否與重選裝備不同, 否則不改變畫面
			if (!parameter["id"].ToString().Equals(m_inventoryInfo.m_id))
			{
				return;
			}
		}

		//計算需求值
		int Price = 0;
		CSDatabase.FragmentInfo fragmentInfo = CSDatabase.instance.GetFragmentInfoById(m_inventoryInfo.m_CombineFrom);
		if (fragmentInfo != null)
        {
			int Need = 1;
			if (m_inventoryInfo.m_currentOwn == true)
			{
				int StarIndex = m_inventoryInfo.m_lv;
				if (StarIndex >= fragmentInfo.m_starMaxLv)
				{
					StarIndex = fragmentInfo.m_starMaxLv - 1;
				}
				Need = fragmentInfo.m_condition[StarIndex];
				Price = fragmentInfo.m_combineCostPrice[StarIndex];
			}
			else
            {
				Need = fragmentInfo.m_condition[0];
				Price = fragmentInfo.m_combineCostPrice[0];
			}
			fragmentInfo.Amount -= Need;
		}

		CSDataCenter.m_PKHallRoad.Coin_General -= Price;
		CSUIJumpOutNumberPanel.ShowGeneralCoin(-Price);


		m_inventoryInfo.m_currentOwn = true;
		// A new item starts at level 1, with six empty slots if it had none; an item already held
		// gains one level.
		if (m_inventoryInfo.Amount <= 0)
        {
			//原本沒有, 幫我做一把出來
			m_inventoryInfo.Amount = 1;
			m_inventoryInfo.m_lv = 1;
			if (m_inventoryInfo.Slot.Count <= 0)
            {
				for (int i = 0; i < 6; ++i)
				{
					m_inventoryInfo.Slot.Add(string.Empty);
				}
			}
		}
        else
        {
			m_inventoryInfo.m_lv = m_inventoryInfo.m_lv + 1;
		}
		// The server may send a starting quality, which replaces the local one before the item is
		// registered.
		if (parameter != null && parameter.ContainsKey("quality"))
        {
			m_inventoryInfo.Quality = int.Parse(parameter["quality"].ToString());
		}

		CSRespondData.Equip Temp = new CSRespondData.Equip();
		Temp.id = m_inventoryInfo.m_id;
		// The registered record takes the starting level, not the m_lv just set above.
		Temp.lv = m_inventoryInfo.m_initLv;
		Temp.prop = m_inventoryInfo.m_prop;
		Temp.quality = m_inventoryInfo.Quality;
		Temp.slot = m_inventoryInfo.Slot;
		Temp.buffProperty = m_inventoryInfo.m_BuffProperty;
		Temp.buffSlot = m_inventoryInfo.m_BuffSlot;
		CSDatabase.instance.SetInventoryOwn(Temp, true);

		StarUpEffect(null, null, m_inventoryInfo.m_lv - 1);

		RefreshInfo(m_inventoryInfo, false);

		ResetMakerFragment();

		CSUIInventory.instance.RefreshEquipInfo();

		if (CSUIEquipAccessoryCombinePanel2.instance != null)
		{
			CSUIEquipAccessoryCombinePanel2.Hide();
		}
	}

	/// <summary>
	/// Handles the detach reply. The confirm panel is closed whatever the result. The returned
	/// "coin" is deducted from the currency chosen by m_IsUseGeneralCoin. The SlotRemove use count
	/// and the prices at that count are updated from the reply, and the selected slot is emptied
	/// and redrawn.
	/// </summary>
	void DetachAccessoryResponse(int error, System.Collections.Hashtable parameter)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);

		m_DropAccessoryPanel.gameObject.SetActive(false);

		if (error != 0)
		{
			if (error == 1002 ||
				error == 1003 ||
				error == 1005 ||
				error == 1015 ||
				error == 1019)
			{
				//取Row2的文字
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("EquipDetachParts_" + error), 3);
			}
			else
			{
				//顯示錯誤代碼
				CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error + "]", 3);
			}
			return;
		}
		if (m_inventoryInfo == null)
        {
			return;
		}

		m_UseToDropAccessoryGeneralCoin = 0;
		m_UseToDropAccessoryVirtualCoin = 0;

		int Coin = 0;

		if (parameter.Contains("coin"))
		{
			Coin = int.Parse(parameter["coin"].ToString());
		}

		if (m_IsUseGeneralCoin)
		{
			CSDataCenter.m_PKHallRoad.Coin_General -= Coin;
			CSUIJumpOutNumberPanel.ShowGeneralCoin(-Coin);
		}
		else
		{
			CSDataCenter.m_PKHallRoad.Coin_Virtual -= Coin;
			CSUIJumpOutNumberPanel.ShowVirtualCoin(-Coin);
		}

		CSDatabase.CSCost SlotRemoveCost = CSDatabase.instance.GetCost(CSDatabase.CostType.SlotRemove);
		if (SlotRemoveCost != null && parameter != null)
		{
			if (parameter.Contains("detach_parts_times"))
			{
				SlotRemoveCost.m_Times = int.Parse(parameter["detach_parts_times"].ToString());
				// The count is clamped to the last price entry: with 3 entries a count of 5
				// becomes 2, so the indexing below stays in range.
				if (SlotRemoveCost.m_Times >= SlotRemoveCost.m_Value.Count)
				{
					SlotRemoveCost.m_Times = SlotRemoveCost.m_Value.Count - 1;
				}
			}

			if (parameter.Contains("g_coin"))
			{
				SlotRemoveCost.m_Value[SlotRemoveCost.m_Times].m_Cost = int.Parse(parameter["g_coin"].ToString());
			}

			if (parameter.Contains("v_coin"))
			{
				SlotRemoveCost.m_Value[SlotRemoveCost.m_Times].m_Value = int.Parse(parameter["v_coin"].ToString());
			}
		}

		m_inventoryInfo.Slot[m_CurrentSlotIndex] = string.Empty;
		RefreshInfo(m_inventoryInfo, false);

		if (CSUIRoleAttribute.instance != null)
        {
			CSUIRoleAttribute.instance.RefreshInfo();
		}
	}
	#endregion //Respond C2S

	#region Respond S2C2

	/// <summary>
	/// Copies the item first so the popup after the animation can compare old and new quality.
	/// Offline, it builds a fake reply: the properties of all filled accessories are summed and
	/// scaled by 1.22, and only positive values are sent under keys "1" to "8". A Jab total of 100
	/// is sent as 122. Key "4" holds Spirit and "5" holds Vigor.
	/// </summary>
	void YesQualityUp()
	{
		CSMessageWaitServer.s_instance.SetVisible(true);

		//=== Animation ===
		CopyOriginalEquip();
		//=== Animation ===

		System.Collections.Hashtable parameter = null;
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			int coin = 0;
			CSDatabase.CSCost encod = CSDatabase.instance.GetCost(CSDatabase.CostType.EquipQualityUp);
			if (encod != null)
			{
				if (m_inventoryInfo.Quality < encod.m_Value.Count)
				{
					coin = encod.m_Value[m_inventoryInfo.Quality].m_Cost;
				}
			}

			parameter = new System.Collections.Hashtable();
			parameter.Add("res", 0);

			System.Collections.Hashtable prop = new System.Collections.Hashtable();
			CSPropertyValue add = new CSPropertyValue();
			foreach (string Integ in m_inventoryInfo.Slot)
			{
				if (string.IsNullOrEmpty(Integ) == false)
                {
					CSDataCenter.AddPropertyValue(add, Integ);
				}
			}
			add.Jab *= 1.22f;
			add.Hook *= 1.22f;
			add.Upper *= 1.22f;
			add.Vigor *= 1.22f;
			add.Spirit *= 1.22f;
			add.Defense_Jab *= 1.22f;
			add.Defense_Hook *= 1.22f;
			add.Defense_Upper *= 1.22f;

			if (add.Jab > 0) prop.Add("1", add.Jab);
			if (add.Hook > 0) prop.Add("2", add.Hook);
			if (add.Upper > 0) prop.Add("3", add.Upper);
			if (add.Spirit > 0) prop.Add("4", add.Spirit);
			if (add.Vigor > 0) prop.Add("5", add.Vigor);
			if (add.Defense_Jab > 0) prop.Add("6", add.Defense_Jab);
			if (add.Defense_Hook > 0) prop.Add("7", add.Defense_Hook);
			if (add.Defense_Upper > 0) prop.Add("8", add.Defense_Upper);

			parameter.Add("prop", prop);
			parameter.Add("coin", coin);
		}
		AdvancedEquipC2S.Send(m_inventoryInfo.m_id, parameter);
	}

	/// <summary>
	/// Handles the quality-up reply. Listed error codes show the localized "AdvancedEquip_" text;
	/// other codes are shown raw. On success it deducts the coin, raises the quality by one,
	/// replaces the properties with the returned set, and starts the animation, which clears the
	/// accessories at its end.
	/// </summary>
	void QualityUpResponse(int error, int coin, System.Collections.Generic.Dictionary<string, float> propdic)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		m_DropAccessoryPanel.gameObject.SetActive(false);

		if (error != 0)
		{
			if (error == 1015 ||
				error == 1002 ||
				error == 1003 ||
				error == 1005 ||
				error == 1016)
			{
				//取Row2的文字
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("AdvancedEquip_" + error), 3);
			}
			else
			{
				//顯示錯誤代碼
				CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error + "]", 3);
			}
			return;
		}
		if (m_inventoryInfo == null)
		{
			return;
		}

		CSDataCenter.m_PKHallRoad.Coin_General -= coin;
		CSUIJumpOutNumberPanel.ShowGeneralCoin(-coin);

		m_inventoryInfo.Quality += 1;
		m_inventoryInfo.m_prop = propdic;

		PlayQualityUpAnimation();
	}
	#endregion //Respond S2C2

	/// <summary>
	/// Closes the accessories, insert, source and detail panels and leaves this panel open.
	/// </summary>
	public void OnCloseOtherPanelClick()
	{
		if (CSUIEquipAccessoriesPanel.instance != null)
		{
			CSUIEquipAccessoriesPanel.instance.DropPanel();
		}
		if (CSUIEquipAccessoryInsertPanel.instance != null)
		{
			CSUIEquipAccessoryInsertPanel.instance.DropPanel();
		}

		if (m_FromWhereDataObject.gameObject.activeSelf)
		{
			HOTween.Kill(m_FromWhereDataObject);
			HOTween.To(m_FromWhereDataObject, 0.5f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear).AutoKill(true));

			HOTween.Kill(m_FromWhereDataObject.transform);
			HOTween.To(m_FromWhereDataObject.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(270, 0, 0)).Ease(EaseType.EaseInOutBack).OnComplete(delegate()
			{
				m_FromWhereDataObject.gameObject.SetActive(false);
			}).AutoKill(true));
		}
		if (CSUIEquipDetailPanel.isShow)
		{
			CSUIEquipDetailPanel.Hide();
		}
	}

	/// <summary>
	/// Shows the maker-fragment panel for the current item. Its callback decides whether the
	/// upgrade controls show: a false result shows them. A true result hides them only if the
	/// database has no owned record for this id.
	/// </summary>
	public void ResetMakerFragment()
	{
		CSMakerFragment.Show(m_inventoryInfo, (_Result) =>
		{
			if (_Result == false)
			{
				m_UpgradeObject.SetActive(true);
			}
			else if (CSDatabase.instance.GetInventoryOwn(m_inventoryInfo.m_id) == null)
			{
				m_UpgradeObject.SetActive(false);
			}
			else
			{
				m_UpgradeObject.SetActive(true);
			}

		});
	}

}
