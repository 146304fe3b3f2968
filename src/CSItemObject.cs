/*
 * Fills one NGUI item slot from an ID. SetData first resets the slot's optional widgets. It sends
 * the currency IDs and "ap" to SetCoinData; any other ID is looked up in CSDatabase's item,
 * logistics, inventory and fragment tables in that order, and the first hit is copied into a new
 * m_Info. ShowStar, ShowQualityFrame, ShowInit and NotShowEquipAmount read m_Info, so they depend
 * on SetData having run, and ShowQualityFrame and ShowInit dereference it directly. Callbacks
 * passed to SetData are stored and invoked from NGUI's OnClick and OnPress messages, while the
 * other public helpers restyle frames, stars, buff counts and amount text.
 */
using System;
using UnityEngine;

public class CSItemObject : MonoBehaviour
{
	public UISprite m_Frame;

	public UISprite m_Pic;

	public UISprite m_Fragment;

	public UISprite m_FragmentIndicator;

	public UILabel m_Amount;

	/// <summary>
	/// When set, a SetData call with neither callback disables the collider and the drag-scroll
	/// view, so the slot stops taking input.
	/// </summary>
	public bool m_IsRemoveBox;

	public UISprite m_AddIcon;

	public UISprite m_Rare;

	public UILabel m_PlugBuff;

	/// <summary>
	/// Built by SetData: null after a coin ID, and an empty BaseInfo with no id when the ID is not
	/// found.
	/// </summary>
	public CSDatabase.BaseInfo m_Info;

	private Action<CSItemObject> m_ClcikCallback;

	private Action<CSItemObject> m_OverCallback;

	/// <summary>
	/// Found among the children in Awake, replacing any inspector value; SetData enables it
	/// whenever a callback is given.
	/// </summary>
	public BoxCollider m_Box;

	private UIDragScrollView m_UIDragScrollView;

	/// <summary>
	/// Indexed by level minus one: level lv lights m_Star[lv-1], and at most one star is active at
	/// a time.
	/// </summary>
	public GameObject[] m_Star;

	public int m_Index;

	public GameObject m_ShowEffect;

	public UISprite m_EffectQuality;

	public UISprite m_EffectFrame;

	public UILabel m_JigsawNumber;

	public GameObject m_ShowRareEffect;

	/// <summary>
	/// When true, SetData ends with ShowInit, which resets logistics and inventory entries to their
	/// initial level and quality.
	/// </summary>
	public bool m_ShowInit = true;

	/// <summary>
	/// Caches the child collider and drag-scroll view, and hides the fragment indicator until
	/// SetAmonutText shows it.
	/// </summary>
	private void Awake()
	{
		this.m_Box = base.gameObject.GetComponentInChildren<BoxCollider>();
		this.m_UIDragScrollView = base.gameObject.GetComponentInChildren<UIDragScrollView>();
		if (this.m_FragmentIndicator != null)
		{
			this.m_FragmentIndicator.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows only a currency or AP icon with its amount: frame, effects, rarity and stars are
	/// hidden and input is disabled. m_Info is cleared so later calls see no item, and null is
	/// returned so SetData can pass it straight back.
	/// </summary>
	private CSDatabase.BaseInfo SetCoinData(string SpriteName, int Amount)
	{
		if (this.m_Frame != null)
		{
			this.m_Frame.gameObject.SetActive(false);
		}
		if (this.m_ShowEffect != null)
		{
			this.m_ShowEffect.SetActive(false);
		}
		if (this.m_ShowRareEffect != null)
		{
			this.m_ShowRareEffect.SetActive(false);
		}
		CSCommonFunctionScript.SetSpriteIconAuto(this.m_Pic, SpriteName);
		if (this.m_Box != null)
		{
			this.m_Box.enabled = false;
		}
		if (this.m_Amount != null)
		{
			this.m_Amount.text = Amount.ToString();
		}
		if (this.m_Rare != null)
		{
			this.m_Rare.gameObject.SetActive(false);
		}
		foreach (GameObject gameObject in this.m_Star)
		{
			gameObject.SetActive(false);
		}
		this.m_Info = null;
		return null;
	}

	/// <summary>
	/// Returns m_Info, or null for coins. m_Info.Amount comes from the database (an item's own
	/// Amount, 1 or 0 for owned or unowned logistics and inventory entries, or a fragment's count),
	/// while the label normally shows the Amount argument.
	/// </summary>
	public CSDatabase.BaseInfo SetData(string ID, int Amount = 0, Action<CSItemObject> _ClcikCallback = null, Action<CSItemObject> _OverCallback = null, bool IsShowAmount = false, bool IsFragmentBlack = false, bool IsShowFragmentOwner = true)
	{
		// Every optional overlay is hidden first so that a reused slot keeps nothing from its
		// previous ID.
		if (this.m_AddIcon != null)
		{
			this.m_AddIcon.gameObject.SetActive(false);
		}
		if (this.m_Fragment != null)
		{
			this.m_Fragment.gameObject.SetActive(false);
		}
		if (this.m_JigsawNumber != null)
		{
			this.m_JigsawNumber.gameObject.SetActive(false);
		}
		if (this.m_FragmentIndicator != null)
		{
			this.m_FragmentIndicator.gameObject.SetActive(false);
		}
		if (this.m_Amount != null)
		{
			this.m_Amount.gameObject.SetActive(IsShowAmount);
		}
		if (this.m_PlugBuff != null)
		{
			this.m_PlugBuff.gameObject.SetActive(false);
		}
		// Currency and AP IDs return before the callbacks are stored, so a coin slot keeps
		// whatever callbacks it had before.
		if (ID == "vcoin")
		{
			return this.SetCoinData("vcoin", Amount);
		}
		if (ID == "gcoin")
		{
			return this.SetCoinData("gcoin", Amount);
		}
		if (ID == "pcoin")
		{
			return this.SetCoinData("pcoin", Amount);
		}
		if (ID == "ecoin")
		{
			return this.SetCoinData("ecoin", Amount);
		}
		if (ID == "ap")
		{
			return this.SetCoinData("UI_Icon_Heart", Amount);
		}
		this.m_ClcikCallback = _ClcikCallback;
		this.m_OverCallback = _OverCallback;
		if (this.m_Rare != null)
		{
			this.m_Rare.gameObject.SetActive(false);
		}
		// With no callbacks the collider is left as it was unless m_IsRemoveBox disables it; with
		// either callback it is switched on, so clicks reach OnClick and OnPress.
		if (this.m_ClcikCallback == null && this.m_OverCallback == null)
		{
			if (this.m_IsRemoveBox)
			{
				if (this.m_Box != null)
				{
					this.m_Box.enabled = false;
				}
				if (this.m_UIDragScrollView != null)
				{
					this.m_UIDragScrollView.enabled = false;
				}
			}
		}
		else if (this.m_Box != null)
		{
			this.m_Box.enabled = true;
		}
		if (this.m_Amount != null)
		{
			this.m_Amount.text = Amount.ToString();
		}
		if (this.m_Frame != null)
		{
			this.m_Frame.gameObject.SetActive(true);
		}
		if (this.m_Pic != null)
		{
			// Cleared so that an unresolved ID does not keep the previous icon.
			this.m_Pic.spriteName = string.Empty;
		}
		this.m_Info = new CSDatabase.BaseInfo();
		CSDatabase.BaseInfo baseInfo = null;
		// Quality given to fragments. It stays 1 for inventory and logistics targets and takes the
		// target's Quality when the target is an item.
		int num = 1;
		int amount = 0;
		CSDatabase.ItemInfo itemInfoById = CSDatabase.instance.GetItemInfoById(ID);
		if (itemInfoById != null)
		{
			baseInfo = itemInfoById;
			amount = itemInfoById.Amount;
		}
		if (baseInfo == null)
		{
			// The definition comes from GetLogisticsInfoById, but ownership is checked separately
			// through GetLogisticsOwn and recorded as amount 1 or 0.
			CSDatabase.LogisticsInfo logisticsInfoById = CSDatabase.instance.GetLogisticsInfoById(ID);
			if (logisticsInfoById != null)
			{
				baseInfo = logisticsInfoById;
			}
			logisticsInfoById = CSDatabase.instance.GetLogisticsOwn(ID);
			if (logisticsInfoById != null)
			{
				amount = 1;
			}
			else
			{
				amount = 0;
			}
		}
		CSDatabase.InventoryInfo inventoryInfo2 = null;
		if (baseInfo == null)
		{
			// For an inventory definition, rarity and the plug-buff count are shown from the
			// definition. The variable is then overwritten with the owned record, which decides
			// amount 1 or 0 and is later passed to GetFrameName.
			inventoryInfo2 = CSDatabase.instance.GetInventoryInfoById(ID);
			if (inventoryInfo2 != null)
			{
				baseInfo = inventoryInfo2;
				if (this.m_Rare != null)
				{
					this.m_Rare.gameObject.SetActive(true);
					this.m_Rare.spriteName = CSDatabase.instance.GetRareName(inventoryInfo2.m_Rare);
				}
				this.SetPlugBuff(inventoryInfo2.m_BuffSlot.Count);
			}
			inventoryInfo2 = CSDatabase.instance.GetInventoryOwn(ID);
			if (inventoryInfo2 != null)
			{
				amount = 1;
			}
			else
			{
				amount = 0;
			}
		}
		CSDatabase.FragmentInfo fragmentInfo = null;
		if (baseInfo == null)
		{
			// A fragment borrows the record of its corresponding target, tried as inventory, then
			// logistics, then item. If no target resolves, baseInfo stays null and the ID is
			// logged as not found.
			fragmentInfo = CSDatabase.instance.GetFragmentInfoById(ID);
			if (fragmentInfo != null)
			{
				amount = fragmentInfo.Amount;
				CSDatabase.BaseInfo baseInfo2 = null;
				if (fragmentInfo.m_correspondingEquipment != null || fragmentInfo.m_correspondingEquipment != string.Empty)
				{
					baseInfo2 = CSDatabase.instance.GetInventoryInfoById(fragmentInfo.m_correspondingEquipment);
					if (baseInfo2 != null)
					{
						num = 1;
						CSDatabase.InventoryInfo inventoryInfoById = CSDatabase.instance.GetInventoryInfoById(fragmentInfo.m_correspondingEquipment);
						if (inventoryInfoById != null && this.m_Rare != null)
						{
							this.m_Rare.gameObject.SetActive(true);
							this.m_Rare.spriteName = CSDatabase.instance.GetRareName(inventoryInfoById.m_Rare);
						}
					}
					else
					{
						baseInfo2 = CSDatabase.instance.GetLogisticsInfoById(fragmentInfo.m_correspondingEquipment);
						if (baseInfo2 != null)
						{
							num = 1;
						}
						else
						{
							baseInfo2 = CSDatabase.instance.GetItemInfoById(fragmentInfo.m_correspondingEquipment);
							if (baseInfo2 != null)
							{
								num = baseInfo2.Quality;
							}
						}
					}
				}
				if (baseInfo2 != null)
				{
					baseInfo = baseInfo2;
					if (this.m_Fragment != null)
					{
						this.m_Fragment.gameObject.SetActive(true);
					}
				}
				if (this.m_Amount != null)
				{
					// m_condition[0] is the required count here, so it must have at least one
					// entry. For example, 3 of 10 gets the short colour and, with IsFragmentBlack,
					// a black icon, while 10 of 10 keeps the icon white.
					this.SetAmonutText(fragmentInfo.Amount, fragmentInfo.m_condition[0], IsShowAmount);
					if (fragmentInfo.Amount >= fragmentInfo.m_condition[0])
					{
						this.m_Pic.color = Color.white;
					}
					else if (IsFragmentBlack)
					{
						this.m_Pic.color = Color.black;
					}
					else
					{
						this.m_Pic.color = Color.white;
					}
					// With IsShowFragmentOwner false, the owned/required text is replaced by the
					// plain Amount argument.
					if (!IsShowFragmentOwner)
					{
						this.m_Amount.text = Amount.ToString();
					}
				}
			}
		}
		// An unknown ID logs, leaves the icon cleared and returns the empty m_Info; stars and the
		// frame keep their previous state.
		if (baseInfo == null)
		{
			Debug.Log("Error warn : reward not found :" + ID);
			return this.m_Info;
		}
		this.m_Info.m_id = ID;
		this.m_Info.m_name = baseInfo.m_name;
		this.m_Info.m_icon = baseInfo.m_icon;
		this.m_Info.m_description = baseInfo.m_description;
		this.m_Info.m_lv = baseInfo.m_lv;
		this.m_Info.m_initLv = baseInfo.m_initLv;
		this.m_Info.Quality = baseInfo.Quality;
		this.m_Info.m_initQuality = baseInfo.m_initQuality;
		this.m_Info.m_dataType = baseInfo.m_dataType;
		this.m_Info.Amount = amount;
		// Fragments keep their own name but take the derived quality. For example, a fragment of
		// an item with Quality 4 gets quality 4 and that frame.
		if (fragmentInfo != null)
		{
			this.m_Info.Quality = num;
			this.m_Info.m_name = fragmentInfo.m_name;
		}
		this.SetQualityEffect(this.m_Info.Quality);
		this.ShowQualityFrame();
		if (this.m_Frame != null)
		{
			// Sets the frame again after ShowQualityFrame, this time with the owned inventory
			// record from this call, which is null unless the ID was an owned inventory entry.
			this.m_Frame.spriteName = CSDatabase.instance.GetFrameName(this.m_Info.Quality, inventoryInfo2);
		}
		if (this.m_Info.m_icon == string.Empty)
		{
			Debug.Log("Error warn : " + ID + " icon is null");
		}
		// The slot is activated only when the ID resolves.
		base.gameObject.SetActive(true);
		CSCommonFunctionScript.SetSpriteIconAuto(this.m_Pic, this.m_Info.m_icon);
		// Fragments never show stars; every other entry shows the star for m_Info.m_lv.
		if (fragmentInfo == null)
		{
			this.ShowStar();
		}
		else
		{
			this.ClearStar();
		}
		// ShowInit may overwrite m_lv and Quality with initial values and redraw the stars, frame
		// and effect.
		if (this.m_ShowInit)
		{
			this.ShowInit();
		}
		return this.m_Info;
	}

	public void ClearStar()
	{
		foreach (GameObject gameObject in this.m_Star)
		{
			gameObject.SetActive(false);
		}
	}

	public void SetFrame(int quality, CSDatabase.InventoryInfo inventoryInfo = null)
	{
		if (this.m_Frame != null)
		{
			this.m_Frame.spriteName = CSDatabase.instance.GetFrameName(quality, inventoryInfo);
		}
	}

	/// <summary>
	/// Hidden for zero slots, although the text is still set. For example, 2 slots shows "+2".
	/// </summary>
	public void SetPlugBuff(int equipBuffSlotCount)
	{
		if (this.m_PlugBuff != null)
		{
			this.m_PlugBuff.gameObject.SetActive(equipBuffSlotCount > 0);
			this.m_PlugBuff.text = "+" + equipBuffSlotCount;
		}
	}

	public void SetAmountColot(Color color)
	{
		if (this.m_Amount != null)
		{
			this.m_Amount.color = color;
		}
	}

	public void SetPicColot(Color color)
	{
		if (this.m_Pic != null)
		{
			this.m_Pic.color = color;
		}
	}

	/// <summary>
	/// Lights only m_Star[m_lv-1] for levels 1 to 5 and clears all stars for any other level or a
	/// null m_Info. For example, m_lv 3 activates m_Star[2] and deactivates the rest.
	/// </summary>
	public void ShowStar()
	{
		if (this.m_Star.Length == 0)
		{
			return;
		}
		if (this.m_Info == null)
		{
			this.ClearStar();
			return;
		}
		if (this.m_Info.m_lv >= 1 && this.m_Info.m_lv <= 5)
		{
			for (int i = 0; i < this.m_Star.Length; i++)
			{
				if (i == this.m_Info.m_lv - 1)
				{
					this.m_Star[this.m_Info.m_lv - 1].SetActive(true);
				}
				else
				{
					this.m_Star[i].SetActive(false);
				}
			}
		}
		else
		{
			this.ClearStar();
		}
	}

	/// <summary>
	/// Applies the same rule to an explicit level: it clears all stars first, then lights lv-1.
	/// </summary>
	public void ShowStar(int lv)
	{
		if (this.m_Star.Length == 0)
		{
			return;
		}
		this.ClearStar();
		if (lv >= 1 && lv <= 5)
		{
			this.m_Star[lv - 1].SetActive(true);
		}
	}

	/// <summary>
	/// Called by NGUI when the collider is clicked, and does nothing unless SetData stored a click
	/// callback.
	/// </summary>
	private void OnClick()
	{
		if (this.m_ClcikCallback != null)
		{
			this.m_ClcikCallback(this);
		}
	}

	/// <summary>
	/// A press passes this slot to the hover callback and a release passes null, so the listener
	/// learns both when the slot is pressed and when it is let go.
	/// </summary>
	private void OnPress(bool IsOver)
	{
		if (this.m_OverCallback != null)
		{
			if (IsOver)
			{
				this.m_OverCallback(this);
			}
			else
			{
				this.m_OverCallback(null);
			}
		}
	}

	/// <summary>
	/// Works only when all three effect objects are set. Qualities below 3, including the 0 passed
	/// by ShowInit, hide the effect; 3 or more tints both sprites with the quality colour from
	/// CSDataCenter.
	/// </summary>
	public void SetQualityEffect(int quality = 0)
	{
		if (this.m_ShowEffect == null)
		{
			return;
		}
		if (this.m_EffectQuality == null)
		{
			return;
		}
		if (this.m_EffectFrame == null)
		{
			return;
		}
		if (quality < 3)
		{
			this.m_ShowEffect.SetActive(false);
			return;
		}
		this.m_ShowEffect.SetActive(true);
		Color qualityColor = CSDataCenter.s_instance.GetQualityColor((CSDatabase.QualityCode)quality);
		this.m_EffectQuality.color = qualityColor;
		this.m_EffectFrame.color = qualityColor;
	}

	/// <summary>
	/// Shows an inventory entry using a level and quality supplied by the caller, leaving m_Info
	/// and the callbacks untouched. IsShowStar false skips the stars. An unknown ID clears the
	/// icon, uses the quality-0 frame and hides rarity.
	/// </summary>
	public void SetEquitData(string ID, int Lv, int Quality, bool IsShowStar = true)
	{
		if (this.m_AddIcon != null)
		{
			this.m_AddIcon.gameObject.SetActive(false);
		}
		if (this.m_Fragment != null)
		{
			this.m_Fragment.gameObject.SetActive(false);
		}
		if (this.m_Amount != null)
		{
			this.m_Amount.text = string.Empty;
		}
		if (this.m_PlugBuff != null)
		{
			this.m_PlugBuff.gameObject.SetActive(false);
		}
		this.ClearStar();
		CSDatabase.InventoryInfo inventoryInfoById = CSDatabase.instance.GetInventoryInfoById(ID);
		if (inventoryInfoById != null)
		{
			CSCommonFunctionScript.SetSpriteIconAuto(this.m_Pic, inventoryInfoById.m_icon);
			if (IsShowStar && this.m_Star.Length > 0)
			{
				for (int i = 0; i < this.m_Star.Length; i++)
				{
					if (i == Lv - 1)
					{
						this.m_Star[Lv - 1].SetActive(true);
					}
					else
					{
						this.m_Star[i].SetActive(false);
					}
				}
			}
			this.m_Frame.spriteName = CSDatabase.instance.GetFrameName(Quality, inventoryInfoById);
			if (this.m_Rare != null)
			{
				this.m_Rare.gameObject.SetActive(true);
				this.m_Rare.spriteName = CSDatabase.instance.GetRareName(inventoryInfoById.m_Rare);
			}
			this.SetPlugBuff(inventoryInfoById.m_BuffSlot.Count);
		}
		else
		{
			this.m_Frame.spriteName = CSDatabase.instance.GetFrameName(0, null);
			this.m_Pic.spriteName = string.Empty;
			if (this.m_Rare != null)
			{
				this.m_Rare.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Hides the amount label only when m_Info's id is an inventory ID. It does nothing before
	/// SetData or after a coin ID.
	/// </summary>
	public void NotShowEquipAmount()
	{
		if (this.m_Amount == null)
		{
			return;
		}
		if (this.m_Info == null)
		{
			return;
		}
		CSDatabase.InventoryInfo inventoryInfoById = CSDatabase.instance.GetInventoryInfoById(this.m_Info.m_id);
		if (inventoryInfoById != null)
		{
			this.m_Amount.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// When the fragment is combinable, the add icon is shown and the fragment marker is hidden in
	/// its place.
	/// </summary>
	public void ShowAddIcon(string ID)
	{
		if (this.m_AddIcon == null)
		{
			return;
		}
		bool flag = CSDatabase.instance.IsFragementCombinable(ID);
		this.m_AddIcon.gameObject.SetActive(flag);
		if (flag && this.m_Fragment != null)
		{
			this.m_Fragment.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The count is shown only when it is above 1: 3 shows "3", while 1 stays hidden. Stars are
	/// always cleared.
	/// </summary>
	private void ShowJigsawNumber(int Number)
	{
		if (this.m_JigsawNumber != null)
		{
			this.m_JigsawNumber.gameObject.SetActive(Number > 1);
			this.m_JigsawNumber.text = Number.ToString();
		}
		this.ClearStar();
	}

	/// <summary>
	/// When the reward has an m_OriginalId, the original is shown with its original amount and
	/// m_Amount goes into the jigsaw count; otherwise m_ID is shown directly. No click callback is
	/// stored, and fragment text shows the passed amount.
	/// </summary>
	public void ShowNewJigsawNumber(CSDatabase.RewardInfo Data, bool IsShowAmount, Action<CSItemObject> OverCallback)
	{
		this.m_ShowInit = true;
		if (Data.m_OriginalId != string.Empty)
		{
			this.SetData(Data.m_OriginalId, Data.m_OriginalAmount, null, OverCallback, IsShowAmount, false, false);
			this.ShowJigsawNumber(Data.m_Amount);
		}
		else
		{
			this.SetData(Data.m_ID, Data.m_Amount, null, OverCallback, IsShowAmount, false, false);
		}
		// The add icon is checked against m_ID, not against the original ID.
		this.ShowAddIcon(Data.m_ID);
		this.NotShowEquipAmount();
	}

	/// <summary>
	/// Needs a non-null m_Info. It passes the stored quality and the inventory definition for
	/// m_Info's id (or null) to GetFrameName.
	/// </summary>
	public void ShowQualityFrame()
	{
		if (this.m_Frame != null)
		{
			CSDatabase.InventoryInfo inventoryInfoById = CSDatabase.instance.GetInventoryInfoById(this.m_Info.m_id);
			this.m_Frame.spriteName = CSDatabase.instance.GetFrameName(this.m_Info.Quality, inventoryInfoById);
		}
	}

	/// <summary>
	/// For logistics or inventory IDs, this resets m_lv and Quality to their initial values,
	/// redraws the stars and frame, and hides the quality effect. Items and fragment IDs keep what
	/// SetData gave them.
	/// </summary>
	public void ShowInit()
	{
		CSDatabase.LogisticsInfo logisticsInfoById = CSDatabase.instance.GetLogisticsInfoById(this.m_Info.m_id);
		if (logisticsInfoById != null)
		{
			this.m_Info.m_lv = this.m_Info.m_initLv;
			this.m_Info.Quality = this.m_Info.m_initQuality;
			this.ShowStar();
			this.ShowQualityFrame();
			this.SetQualityEffect(0);
			return;
		}
		CSDatabase.InventoryInfo inventoryInfoById = CSDatabase.instance.GetInventoryInfoById(this.m_Info.m_id);
		if (inventoryInfoById != null)
		{
			this.m_Info.m_lv = this.m_Info.m_initLv;
			this.m_Info.Quality = this.m_Info.m_initQuality;
			this.ShowStar();
			this.ShowQualityFrame();
			this.SetQualityEffect(0);
		}
	}

	/// <summary>
	/// Both components come from Awake, so the prefab must contain a child collider and a
	/// drag-scroll view.
	/// </summary>
	public void SetDragEnable(bool IsEnable)
	{
		this.m_Box.enabled = IsEnable;
		this.m_UIDragScrollView.enabled = IsEnable;
	}

	/// <summary>
	/// Returns a non-null slot unchanged. Otherwise it instantiates the prefab, takes its
	/// CSItemObject, sets the drag state and places it under ItemAttach; the scale and position are
	/// reset afterwards because assigning transform.parent keeps the world placement.
	/// </summary>
	public static CSItemObject CloneAndSetObject(CSItemObject ItemObject, GameObject ItemPrefab, GameObject ItemAttach, bool SetDragEnable = false)
	{
		if (ItemObject == null)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			ItemObject = gameObject.gameObject.GetComponentInChildren<CSItemObject>();
			ItemObject.SetDragEnable(SetDragEnable);
			Transform transform = gameObject.transform;
			transform.parent = ItemAttach.transform;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = Vector3.zero;
		}
		return ItemObject;
	}

	/// <summary>
	/// Builds a colour-tagged owned/required string. For example, 3 and 10 gives "3/10" with the
	/// short colour and the jigsaw indicator, while 10 and 10 gives "10/10" with the reached colour
	/// and the plus indicator. A requirement of 0 gives, for example, "5/-".
	/// </summary>
	public void SetAmonutText(int Amount1, int Amount2, bool IsShowAmount)
	{
		string str;
		if (Amount1 >= Amount2)
		{
			if (this.m_FragmentIndicator != null)
			{
				this.m_FragmentIndicator.gameObject.SetActive(true);
			}
			CSCommonFunctionScript.SetSprite(this.m_FragmentIndicator, "plus_icon03");
			if (Amount2 == 0)
			{
				str = "[FFFFFF]";
			}
			else
			{
				str = "[00FF00]";
			}
		}
		else
		{
			if (this.m_FragmentIndicator != null)
			{
				this.m_FragmentIndicator.gameObject.SetActive(true);
			}
			CSCommonFunctionScript.SetSprite(this.m_FragmentIndicator, "Jigsaw_icon");
			str = "[FF3838]";
		}
		str += Amount1 + "/";
		// A zero requirement replaces the plus indicator set above with the jigsaw indicator.
		if (Amount2 == 0)
		{
			if (this.m_FragmentIndicator != null)
			{
				this.m_FragmentIndicator.gameObject.SetActive(true);
			}
			CSCommonFunctionScript.SetSprite(this.m_FragmentIndicator, "Jigsaw_icon");
			str += "-";
		}
		else
		{
			str += Amount2.ToString();
		}
		// Closes the NGUI colour tag opened above.
		str += "[-]";
		if (this.m_Amount != null)
		{
			this.m_Amount.gameObject.SetActive(IsShowAmount);
			this.m_Amount.text = str;
		}
	}

	/// <summary>
	/// Uses the requirement for the target's current level: m_condition[lv] when the inventory or
	/// logistics target is below s_MaxStarCount and lv is within the array, otherwise 0, which
	/// shows "-". For example, a target at lv 2 with conditions {5,10,20} needs 20. It does nothing
	/// when the target is neither.
	/// </summary>
	public void SetItemAmountText(CSDatabase.FragmentInfo fragmentInfo)
	{
		if (fragmentInfo == null)
		{
			return;
		}
		CSDatabase.InventoryInfo inventoryInfoById = CSDatabase.instance.GetInventoryInfoById(fragmentInfo.m_correspondingEquipment);
		if (inventoryInfoById != null)
		{
			if (inventoryInfoById.m_lv >= CSGlobalScript.s_MaxStarCount)
			{
				this.SetAmonutText(fragmentInfo.Amount, 0, true);
			}
			else if (inventoryInfoById.m_lv < fragmentInfo.m_condition.Length)
			{
				this.SetAmonutText(fragmentInfo.Amount, fragmentInfo.m_condition[inventoryInfoById.m_lv], true);
			}
			else
			{
				this.SetAmonutText(fragmentInfo.Amount, 0, true);
			}
		}
		else
		{
			CSDatabase.LogisticsInfo logisticsInfoById = CSDatabase.instance.GetLogisticsInfoById(fragmentInfo.m_correspondingEquipment);
			if (logisticsInfoById != null)
			{
				if (logisticsInfoById.m_lv >= CSGlobalScript.s_MaxStarCount)
				{
					this.SetAmonutText(fragmentInfo.Amount, 0, true);
				}
				else if (logisticsInfoById.m_lv < fragmentInfo.m_condition.Length)
				{
					this.SetAmonutText(fragmentInfo.Amount, fragmentInfo.m_condition[logisticsInfoById.m_lv], true);
				}
				else
				{
					this.SetAmonutText(fragmentInfo.Amount, 0, true);
				}
			}
		}
	}
}
