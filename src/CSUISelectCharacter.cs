/*
 * Runs a character-selection screen that maps each roster slot index to a role id by adding it to
 * kRoleBaseId. Each role's status (owned or free, purchasable, or gated by the player's hall
 * level) decides the portrait tint, the info widgets, the unlock prompt and whether picking the
 * role makes it the active one. Start restores the last used role, and every later selection goes
 * through PickCharacter. PickCharacter redraws the portrait, then has SwitchShowTag redraw one of
 * three tabs from the role cached in m_NowRoleInfo. A purchase is sent through BuyRoleC2S after a
 * confirm dialog, and the reply comes back through the BuyRoleS2C event, which is only subscribed
 * while the object is enabled. A successful purchase unlocks the role, plays a fading copy of the
 * portrait and requests a role change, whose callback rebuilds the player body.
 */
using UnityEngine;
using System;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CSUISelectCharacter : MonoBehaviour
{
	/// <summary>
	/// Roster index 0 maps to role id "1100001" and index 3 to "1100004"; Start reverses this by
	/// subtracting it from the stored last used id.
	/// </summary>
	private const int kRoleBaseId = 1100001;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy only if it still points at this object, so destroying
	/// an older screen does not wipe a newer one's registration.
	/// </summary>
	public static CSUISelectCharacter instance { get; private set; }

	public Transform m_contents;
	public CSTexture m_RoleTexture;
	public CSTexture m_FaceTexture;
	/// <summary>
	/// Added to the portrait's start position in SetRoleTexture and indexed directly by roster
	/// index, so it needs an entry for each switcher.
	/// </summary>
	public Vector3[] m_RoleTextureOffsetPos;

	public UILabel m_name;
	public UILabel m_level;
	public UILabel m_unlockPrestige;
	public UILabel m_unlockPrice;
	public UISprite m_cashIcon;
	public UIButton m_unlockButton;

	public Transform m_AttributesPanel;
	public CSUIAttributeValueItem[] m_AbilityValueItems;
	public CSItemObject[] m_Equips;
	public CSUICharacterEquipScript[] m_UICharacterEquipScript;
	public CSUICharacterSkillScript[] m_UICharacterSkillScripts;
	/// <summary>
	/// Roster cursor read by purchase replies, role-change callbacks and the unlock prompt, so it
	/// must hold the slot being shown when those run.
	/// </summary>
	int m_currentIndex;

	public UILabel m_CharacterName;
	public GameObject m_CharacterLevelPanel;
	public UILabel m_CharacterLevel;
	public Transform m_CharacterLevelText;
	public UIPanel m_CharacterExpPanel;
	public GameObject m_CharacterExpBG;
	public UILabel m_CharacterExpValue;
	/// <summary>
	/// Full width of the experience bar's clip region; Awake replaces this default with the panel's
	/// authored width, which SetExplainTag scales by the experience fraction.
	/// </summary>
	float m_OriginalExpClippingX = 450;
	public GameObject m_ExplainBorder;

	public CSUISelectCharacterSwitcherScript[] m_Switchers;
	public Transform m_SelectIndicator;

	public UILabel[] m_TagLabels;
	/// <summary>
	/// Tab currently shown; SwitchShowTag sets it and SetExplainTag uses it to decide which tab's
	/// data to rebuild.
	/// </summary>
	TagType m_CurrentTagType;

	/// <summary>
	/// Role whose data the tabs and the audio-download actions use; it is null when the database
	/// has no entry for the slot last described.
	/// </summary>
	CSDatabase.RoleInfo m_NowRoleInfo;

	public CSUISelectCharacterIntroduction m_SelectCharacterIntroduction;

	public GameObject m_AudioButton;

	Tweener m_tweener;

	/// <summary>
	/// Sent with the change-role interaction when the screen is destroyed: it stays 0 if nothing
	/// happened, becomes 1 after the first completed role change, and becomes 2 after a successful
	/// purchase. A later role change never overwrites a nonzero value.
	/// </summary>
	public int m_LastAction = 0;

	void Awake()
	{
		instance = this;
		// Captures the authored clip width before any role is drawn, because SetExplainTag later
		// shrinks this same region and reading it afterwards would compound the scaling.
		m_OriginalExpClippingX = m_CharacterExpPanel.baseClipRegion.z;
	}

	void OnDestroy()
	{
		// Skipped while the application is quitting, so the interaction is only recorded when the
		// screen closes during play.
		if (!CSGameApplication.isQuitting)
		{
			CSDataCenter.s_instance.
				AddRoleInteractiveData(CSRoleInteractiveType.ChangeRole, m_LastAction);
		}

		if (instance == this)
		{
			instance = null;
		}
	}

	void OnEnable()
	{
		// Paired with the removal in OnDisable, so purchase replies reach this screen only while
		// it is active and the handler is not registered twice.
		BuyRoleS2C.onRespond += OnBuyRoleRespond;

		if (CSCharManager.instance != null)
		{
			// The character manager's object stays hidden while this screen is active and is shown
			// again in OnDisable.
			CSCharManager.instance.gameObject.SetActive(false);
		}
	}

	void OnDisable()
	{
		BuyRoleS2C.onRespond -= OnBuyRoleRespond;

		if (CSCharManager.instance != null)
		{
			CSCharManager.instance.gameObject.SetActive(true);
		}
	}

	Vector3 m_RoleTextureInitPos;
	void Start()
	{
		// Recorded once; SetRoleTexture always adds the per-role offset to this base rather than
		// to the current position, so offsets never accumulate.
		m_RoleTextureInitPos = m_RoleTexture.transform.localPosition;
		for (int i = 0; i < m_Switchers.Length; i++)
		{
			SetCharacterIconColor(i);
		}

		m_currentIndex = 0;
		// Without a hall record or a stored last role, the roster starts at index 0; a Last_Use of
		// "1100003" gives index 2.
		if (CSDataCenter.m_PKHallRoad != null &&
			!string.IsNullOrEmpty(CSDataCenter.m_PKHallRoad.Last_Use))
		{
			int lastRoleId =
				int.Parse(CSDataCenter.m_PKHallRoad.Last_Use);

			m_currentIndex = lastRoleId - kRoleBaseId;
		}

		// Runs before PickCharacter so that m_NowRoleInfo is filled in when PickCharacter calls
		// SwitchShowTag. Because m_currentIndex already equals the index, PickCharacter takes the
		// same-slot path and neither redraws the portrait nor requests a role change.
		SetExplainTag(m_currentIndex);
		SetRoleTexture(m_currentIndex);

		PickCharacter (m_currentIndex);

		// The input blocker starts hidden; ResetDownloadData shows it again until the asset loader
		// finishes initializing.
		m_NotClick.SetActive(false);
	}

	void SetRoleTexture(int index)
	{
		// Both textures are cleared first, so a role without setting data leaves no earlier
		// portrait behind.
		m_RoleTexture.Clear();
		m_FaceTexture.Clear();

		CSDatabase.RoleInfo roleInfo = GetRoleInfo(index);

		m_RoleTexture.transform.localPosition = m_RoleTextureInitPos + m_RoleTextureOffsetPos[index];

		CSRoleSettingData.CSRoleData roleData =
			CSRoleSettingData.GetRoleDataByID(roleInfo.m_id);
		
		if (roleData != null)
		{
			string tex = "Role_Select";
			Vector2 size = roleData.m_RoleSelectSize;
			// A zero selection size means the role has no dedicated selection art, so its normal
			// body texture is used with a separate face texture laid over it. When a selection
			// size is set, the face texture stays cleared.
			if (size == Vector2.zero)
			{
				tex = "Role_Normal";
				size = roleData.m_RoleSize;

				m_FaceTexture.m_Texture.width = (int)roleData.m_FaceSize.x;
				m_FaceTexture.m_Texture.height = (int)roleData.m_FaceSize.y;
				m_FaceTexture.transform.localPosition
					= new Vector3(roleData.m_FaceOffset.x, roleData.m_FaceOffset.y, 0);

				m_FaceTexture.SetTexture(roleData.m_FaceDefault,
									"Texture/Character/Face");
			}
			m_RoleTexture.SetTexture(tex, "Texture/Character/" + roleInfo.m_id);
			m_RoleTexture.m_Texture.width = (int)size.x;
			m_RoleTexture.m_Texture.height = (int)size.y;
		}
		// The tint is applied after the textures are set, so it colors the newly loaded images.
		UpdateRoleState(index);
	}

	void UpdateRoleState(int index)
	{
		// Unknow falls to the default case and is drawn in white, like Enabled.
		RoleStatus roleStatus = GetRoleStatus(index);
		switch (roleStatus)
		{
			default:
			case RoleStatus.Enabled:
				{
					m_RoleTexture.m_Texture.color = Color.white;
					m_FaceTexture.m_Texture.color = Color.white;
				}
				break;
			case RoleStatus.Disabled:
				{
					m_RoleTexture.m_Texture.color = Color.black;
					m_FaceTexture.m_Texture.color = Color.black;
				}
				break;
			case RoleStatus.Locked:
				{
					// Locked roles get 1/255 on each channel: nearly black, but a different value
					// from the pure black used for Disabled.
					m_RoleTexture.m_Texture.color = new Color(1f / 255f, 1f / 255f, 1f / 255f);
					m_FaceTexture.m_Texture.color = new Color(1f / 255f, 1f / 255f, 1f / 255f);
				}
				break;
		}
	}

	/// <summary>
	/// Reply to a purchase request, where error 0 means success. The wait overlay shown by the
	/// confirm callback is hidden first on every path.
	/// </summary>
	void OnBuyRoleRespond(int error)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);

		if (error == 0)
		{
			// Uses m_currentIndex as it is when the reply arrives, so the unlock applies to
			// whichever slot is current at that moment.
			UnlockCharacter(m_currentIndex);
			m_LastAction = 2;
			if (CSTalkingData.s_instance != null)
			{
				// Reports the price captured in CheckAndShowUnlockConfirm, keyed by the slot
				// index, for example "BuyRole_2".
				CSTalkingData.s_instance.
					OnPurchase("BuyRole_" + m_currentIndex.ToString(),
					m_BuyRolePrice, 1);
			}
		}
		else if (error == 1002 || error == 1003 || error == 1008 ||
				error == 1012 || error == 1015 || error == 1016 ||
				error == 1019 || error == 1021)
		{
			// These listed codes have localized texts under "BuyRole_" plus the code, for example
			// "BuyRole_1008". Any other code shows its raw number instead.
			CSMessageDisplay.s_instance.OnMessageDisplay(
					Localization.Get("BuyRole_" + error), 3.0f);
		}
		else
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(
					"錯誤代碼[" + error + "]", 3.0f);
		}

		return;
	}

	public string GetRoleId(int index)
	{
		// No range check is made here; GetRoleInfo passes whatever id results on to the database
		// lookup.
		return (kRoleBaseId + index).ToString();
	}

	CSDatabase.RoleInfo GetRoleInfo(int index)
	{
		string roleId = GetRoleId(index);
		return CSDatabase.instance.GetRoleInfoById(roleId);
	}

	public RoleStatus GetRoleStatus(int index)
	{
		CSDatabase.RoleInfo roleInfo = GetRoleInfo(index);

		return GetRoleStatus(roleInfo);
	}

	RoleStatus GetRoleStatus(CSDatabase.RoleInfo roleInfo)
	{
		// Checks in this order: missing role info or hall data gives Unknow; a zero price or an
		// owned role gives Enabled; a hall LV at or above the unlock level gives Disabled (the
		// role can be bought); anything else gives Locked. For example, price 500, not owned, LV 4
		// and unlockLevel 5 give Locked, while LV 5 gives Disabled.
		if (roleInfo != null &&
			CSDataCenter.m_PKHallRoad != null)
		{
			if (roleInfo.m_price == 0 ||
				CSDataCenter.m_PKHallRoad.m_ownRoles.ContainsKey(roleInfo.m_id))
			{
				return RoleStatus.Enabled;
			}
			else if (CSDataCenter.m_PKHallRoad.LV >= roleInfo.m_unlockLevel)
			{
				return RoleStatus.Disabled;
			}
			else
			{
				return RoleStatus.Locked;
			}
		}
		else
		{
			return RoleStatus.Unknow;
		}
	}

	void SetCharacterIconColor(int index)
	{
		// The switcher draws its own icon color from the index it is given.
		m_Switchers[index].SetCharacterIconColor(index);
	}

	/// <summary> 設置當前選擇的角色說明標籤 </summary>
	/// <param name="index"> 選擇的角色索引 </param>
	void SetExplainTag(int index)
	{
		// Every purchase and status widget is hidden first, so each status branch only turns on
		// what it needs. On null role info everything stays hidden and m_NowRoleInfo becomes null.
		m_name.gameObject.SetActive(false);
		m_level.gameObject.SetActive(false);
		m_unlockPrestige.gameObject.SetActive(false);
		m_unlockPrice.gameObject.SetActive(false);
		m_cashIcon.gameObject.SetActive(false);
		m_unlockButton.gameObject.SetActive(false);
		m_AudioButton.SetActive(false);

		CSDatabase.RoleInfo roleInfo = GetRoleInfo(index);

		m_NowRoleInfo = roleInfo;
		if (roleInfo == null)
		{
			return;
		}

		// Only the active tab's data is rebuilt here, while skills are refreshed for every tab.
		if (m_CurrentTagType == TagType.GrowAttribute)
		{
			SetRoleGrowAttributeData(roleInfo);
		}
		else if (m_CurrentTagType == TagType.Attribute)
		{
			SetRoleAttributeData(roleInfo);
		}
		else if (m_CurrentTagType == TagType.Equipment)
		{
			SetEquipData(roleInfo);
		}

		SetSkillData(roleInfo);

		RoleStatus roleStatus = GetRoleStatus(roleInfo);
		switch (roleStatus)
		{
			default:
			case RoleStatus.Enabled:
				{
					m_CharacterExpPanel.gameObject.SetActive(true);
					m_CharacterExpBG.SetActive(true);
					PacketRoleInfo role = CSDataCenter.s_instance.GetRoleById(roleInfo.m_id);
					int roleExp = 0;
					float roleExpClipping = 0;
					if (role != null)
					{
						roleExp = CSDatabase.instance.GetRoleExp(role.LV);
						// Fraction of the current level's experience requirement: Exp 150 of 600
						// gives 0.25, which turns a 450 clip width into 112.5.
						roleExpClipping = role.Exp * 1f / roleExp * 1f;
						m_CharacterExpValue.text = (role.Exp) + "/" + roleExp;
					}
					else
					{
						roleExp = CSDatabase.instance.GetRoleExp(1);
						roleExpClipping = 0;
						m_CharacterExpValue.text = "0/" + roleExp;
					}
					// A zero or negative fraction is raised to 0.0001 so the clip region keeps a
					// tiny nonzero width.
					if (roleExpClipping <= 0)
					{
						roleExpClipping = 0.0001f;
					}
					m_CharacterExpPanel.baseClipRegion = new Vector4(m_CharacterExpPanel.baseClipRegion.x, m_CharacterExpPanel.baseClipRegion.y,
						m_OriginalExpClippingX * roleExpClipping, m_CharacterExpPanel.baseClipRegion.w);
					m_ExplainBorder.SetActive(false);
					m_name.gameObject.SetActive(false);
					m_level.gameObject.SetActive(false);
					m_name.text = roleInfo.m_name;
					m_CharacterName.text = roleInfo.m_name;
					m_CharacterLevelPanel.SetActive(true);
					PacketRoleInfo roleData = CSDataCenter.s_instance.GetRoleById(roleInfo.m_id);
					if (roleData != null)
					{
						m_CharacterLevel.text = roleData.LV.ToString();
					}
					else
					{
						m_CharacterLevel.text = "1";
					}
					// Keeps the level caption 5 units left of the level number's printed width, so
					// it follows numbers of any width.
					m_CharacterLevelText.transform.localPosition
						= new Vector3(m_CharacterLevel.transform.localPosition.x - m_CharacterLevel.printedSize.x - 5,
						m_CharacterLevelText.transform.localPosition.y, 0);

					// The download button is shown only when no audio data is recorded for the
					// role.
					if (CSRoleAudio.s_instance.HasRoleAudioData(roleInfo.m_id + ""))
					{
						m_AudioButton.SetActive(false);
					}
					else
					{
						m_AudioButton.SetActive(true);
					}
				}
				break;
			case RoleStatus.Disabled:
				{
					m_CharacterExpPanel.gameObject.SetActive(false);
					m_CharacterExpBG.SetActive(false);
					m_CharacterExpValue.text = string.Empty;
					m_ExplainBorder.SetActive(true);
					m_unlockButton.gameObject.SetActive(true);
					m_cashIcon.gameObject.SetActive(true);
					m_unlockPrice.gameObject.SetActive(true);
					m_name.gameObject.SetActive(false);
					m_level.gameObject.SetActive(false);
					m_name.text = roleInfo.m_name;
					m_CharacterName.text = roleInfo.m_name;
					m_CharacterLevelPanel.SetActive(false);
					string tempText = Localization.Get("Unlock");
					// The price is drawn in the shared highlight color, then the localized unlock
					// word in white, using bracketed color codes.
					m_unlockPrice.text = string.Format(CSMessage.s_Color + "{0} [FFFFFF]{1}", roleInfo.m_price, tempText);
				}
				break;
			case RoleStatus.Locked:
				{
					m_CharacterExpPanel.gameObject.SetActive(false);
					m_CharacterExpBG.SetActive(false);
					m_CharacterExpValue.text = string.Empty;
					m_ExplainBorder.SetActive(true);
					m_name.gameObject.SetActive(false);
					m_level.gameObject.SetActive(false);
					m_name.text = roleInfo.m_name;
					m_CharacterName.text = roleInfo.m_name;
					m_CharacterLevelPanel.SetActive(false);
					m_unlockPrestige.gameObject.SetActive(true);
					string tempText1 = Localization.Get("Gym Lv Req:");
					string tempText2 = Localization.Get("Unlock");
					// Renders the level requirement text in white, the unlock level in the
					// highlight color, then the unlock word in white.
					m_unlockPrestige.text = string.Format("[FFFFFF]{0}" + CSMessage.s_Color + "{1} [FFFFFF]{2}",
																	tempText1, roleInfo.m_unlockLevel, tempText2);
				}
				break;
		}
	}

	void SetAbilityValue(int Index, CSDatabase.PropertyCode PropertyCode, float Value, string TextKey, float GrowValue, bool IsFloat)
	{
		// Fills one ability row: ShowIcon draws the value, and the text is the localized label
		// plus a green "x" and the grow value. Growth rates are shown raw, while current totals
		// are truncated to whole numbers.
		CSUIAttributeValueItem UIAttributeValueItem = m_AbilityValueItems[Index];
		UIAttributeValueItem.ShowIcon(PropertyCode, Value, 0, false);
		if (IsFloat)
		{
			UIAttributeValueItem.m_PropertyValue.text = Localization.Get(TextKey) + "[00FF00]x" + GrowValue;
		}
		else
		{
			UIAttributeValueItem.m_PropertyValue.text = Localization.Get(TextKey) + "[00FF00]x" + (int)GrowValue;
		}
		UIAttributeValueItem.m_PropertyValue.color = Color.white;
	}

	void SetAbilityValueAdd(int Index, CSDatabase.PropertyCode PropertyCode, float Value, string TextKey, float GrowValue, Color TextColor)
	{
		CSUIAttributeValueItem UIAttributeValueItem = m_AbilityValueItems[Index];
		UIAttributeValueItem.ShowIconRange(PropertyCode, Value, false);
		// float.MaxValue is a sentinel meaning TextKey is already the final text and is shown
		// without localization or a suffix; the weakness row uses this.
		if (GrowValue != float.MaxValue)
		{
			UIAttributeValueItem.m_PropertyValue.text = Localization.Get(TextKey) + "[00FF00]x" + GrowValue;
		}
		else
		{
			UIAttributeValueItem.m_PropertyValue.text = TextKey;
		}
		UIAttributeValueItem.m_PropertyValue.color = TextColor;
	}

	void SetRoleGrowAttributeData(CSDatabase.RoleInfo roleInfo)
	{
		// Rows 0 to 4 show the base offense and spirit values with their growth rates; rows 5 to 7
		// depend on the role's combined defense totals computed below.
		SetAbilityValue(0, CSDatabase.PropertyCode.Jab, roleInfo.m_baseJab, "JabAttackPower", roleInfo.m_grownJab, true);
		SetAbilityValue(1, CSDatabase.PropertyCode.Hook, roleInfo.m_baseHook, "HookAttackPower", roleInfo.m_grownHook, true);
		SetAbilityValue(2, CSDatabase.PropertyCode.Upper, roleInfo.m_baseUppercut, "UpperCutAttackPower", roleInfo.m_grownUppercut, true);
		SetAbilityValue(3, CSDatabase.PropertyCode.Vigor, roleInfo.m_baseVigor, "VigorPower", roleInfo.m_grownVigor, true);
		SetAbilityValue(4, CSDatabase.PropertyCode.Spirit, roleInfo.m_baseSpirit, "SpiritPower", roleInfo.m_grownSpirit, true);
		m_AbilityValueItems[5].gameObject.SetActive(true);
		string tempText = Localization.Get("AwareOf");
		PacketRoleInfo role = CSDataCenter.s_instance.GetRoleById(roleInfo.m_id);
		CSPropertyValue lPrimary = null;
		CSPropertyValue lSecondary = null;
		// An owned role uses its own properties and equipment, except that the active role takes
		// its equipment from the parameterless lookup. A role that is not owned uses base
		// properties plus its default equipment valued at level 0.
		if (role != null)
		{
			lPrimary = CSDataCenter.GetRolePropertyValue(role);
			lSecondary = CSDataCenter.GetRoleEquipPropertyValue(role);
			if(roleInfo.m_id.Equals(CSDataCenter.s_instance.GetNowRole()))
			{
				lSecondary = CSDataCenter.GetRoleEquipPropertyValue();
			}
		}
		else
		{
			CSPropertyValue baseValue = new CSPropertyValue();
			lPrimary = CSDataCenter.GetRolePropertyValue(roleInfo.m_id, baseValue);
			lSecondary = new CSPropertyValue();
			for (int i = 0; i < roleInfo.m_defaultEquip.Length; ++i)
			{
				var equip = CSDatabase.instance.GetInventoryInfoById(roleInfo.m_defaultEquip[i]);
				lSecondary.Add(CSDataCenter.CalculateEquipmentPropertyValue(equip, 0));
			}
		}
		lPrimary.Add(lSecondary);
		// Only the first defense below the threshold is flagged, checked in the order Jab, Hook,
		// Upper. That defense goes to row 7 in red, with "##" in the localized text replaced by
		// its name, and the other two show their growth in rows 5 and 6. When none is below the
		// threshold, rows 5 to 7 all show growth in white.
		if (lPrimary.Defense_Jab < CSGlobalScript.s_NormalAndWeakAttributeValue)
		{
			tempText = tempText.Replace("##", Localization.Get("Strengthen_Jab"));
			SetAbilityValueAdd(7, CSDatabase.PropertyCode.Defense_Jab, roleInfo.m_baseDefenseJab, tempText, float.MaxValue, Color.red);
			SetAbilityValueAdd(5, CSDatabase.PropertyCode.Defense_Hook, CSGlobalScript.s_NormalAndWeakAttributeValue + 1, "DefendHookPower", roleInfo.m_grownDefendHook, Color.white);
			SetAbilityValueAdd(6, CSDatabase.PropertyCode.Defense_Upper, CSGlobalScript.s_NormalAndWeakAttributeValue + 1, "DefendUpperCutPower", roleInfo.m_grownDefendUppercut, Color.white);
		}
		else if (lPrimary.Defense_Hook < CSGlobalScript.s_NormalAndWeakAttributeValue)
		{
			tempText = tempText.Replace("##", Localization.Get("Strengthen_Hook"));
			SetAbilityValueAdd(7, CSDatabase.PropertyCode.Defense_Hook, roleInfo.m_baseDefenseHook, tempText, float.MaxValue, Color.red);
			SetAbilityValueAdd(5, CSDatabase.PropertyCode.Defense_Jab, CSGlobalScript.s_NormalAndWeakAttributeValue + 1, "DefendJabPower", roleInfo.m_grownDefendJab, Color.white);
			SetAbilityValueAdd(6, CSDatabase.PropertyCode.Defense_Upper, CSGlobalScript.s_NormalAndWeakAttributeValue + 1, "DefendUpperCutPower", roleInfo.m_grownDefendUppercut, Color.white);
		}
		else if (lPrimary.Defense_Upper < CSGlobalScript.s_NormalAndWeakAttributeValue)
		{
			tempText = tempText.Replace("##", Localization.Get("Strengthen_UpperCut"));
			SetAbilityValueAdd(7, CSDatabase.PropertyCode.Defense_Upper, roleInfo.m_baseDefenseUpper, tempText, float.MaxValue, Color.red);
			SetAbilityValueAdd(5, CSDatabase.PropertyCode.Defense_Jab, CSGlobalScript.s_NormalAndWeakAttributeValue + 1, "DefendJabPower", roleInfo.m_grownDefendJab, Color.white);
			SetAbilityValueAdd(6, CSDatabase.PropertyCode.Defense_Hook, CSGlobalScript.s_NormalAndWeakAttributeValue + 1, "DefendHookPower", roleInfo.m_grownDefendHook, Color.white);
		}
		else
		{
			SetAbilityValueAdd(5, CSDatabase.PropertyCode.Defense_Jab, CSGlobalScript.s_NormalAndWeakAttributeValue + 1, "DefendJabPower", roleInfo.m_grownDefendJab, Color.white);
			SetAbilityValueAdd(6, CSDatabase.PropertyCode.Defense_Hook, CSGlobalScript.s_NormalAndWeakAttributeValue + 1, "DefendHookPower", roleInfo.m_grownDefendHook, Color.white);
			SetAbilityValueAdd(7, CSDatabase.PropertyCode.Defense_Upper, CSGlobalScript.s_NormalAndWeakAttributeValue + 1, "DefendUpperCutPower", roleInfo.m_grownDefendUppercut, Color.white);
		}
	}

	void SetRoleAttributeData(CSDatabase.RoleInfo roleInfo)
	{
		// Builds the same combined totals as the growth tab, but each row shows the total itself,
		// both as the icon value and as the text suffix.
		PacketRoleInfo role = CSDataCenter.s_instance.GetRoleById(roleInfo.m_id);
		CSPropertyValue lPrimary = null;
		CSPropertyValue lSecondary = null;
		if(role != null)
		{
			lPrimary = CSDataCenter.GetRolePropertyValue(role);
			lSecondary = CSDataCenter.GetRoleEquipPropertyValue(role);
			if(roleInfo.m_id.Equals(CSDataCenter.s_instance.GetNowRole()))
			{
				lSecondary = CSDataCenter.GetRoleEquipPropertyValue();
			}
		}
		else
		{
			CSPropertyValue baseValue = new CSPropertyValue();
			lPrimary = CSDataCenter.GetRolePropertyValue(roleInfo.m_id, baseValue);
			lSecondary = new CSPropertyValue();
			for (int i = 0; i < roleInfo.m_defaultEquip.Length; ++i)
			{
				var equip = CSDatabase.instance.GetInventoryInfoById(roleInfo.m_defaultEquip[i]);
				lSecondary.Add(CSDataCenter.CalculateEquipmentPropertyValue(equip, 0));
			}
		}
		
		lPrimary.Add(lSecondary);
		SetAbilityValue(0, CSDatabase.PropertyCode.Jab, lPrimary.Jab, "JabAttackPower", lPrimary.Jab, false);
		SetAbilityValue(1, CSDatabase.PropertyCode.Hook, lPrimary.Hook, "HookAttackPower", lPrimary.Hook, false);
		SetAbilityValue(2, CSDatabase.PropertyCode.Upper, lPrimary.Upper, "UpperCutAttackPower", lPrimary.Upper, false);
		SetAbilityValue(3, CSDatabase.PropertyCode.Vigor, lPrimary.Vigor, "VigorPower", lPrimary.Vigor, false);
		SetAbilityValue(4, CSDatabase.PropertyCode.Spirit, lPrimary.Spirit, "SpiritPower", lPrimary.Spirit, false);

		SetAbilityValueAdd(5, CSDatabase.PropertyCode.Defense_Jab, lPrimary.Defense_Jab, "DefendJabPower", lPrimary.Defense_Jab, Color.white);
		SetAbilityValueAdd(6, CSDatabase.PropertyCode.Defense_Hook, lPrimary.Defense_Hook, "DefendHookPower", lPrimary.Defense_Hook, Color.white);
		SetAbilityValueAdd(7, CSDatabase.PropertyCode.Defense_Upper, lPrimary.Defense_Upper, "DefendUpperCutPower", lPrimary.Defense_Upper, Color.white);
	}

	/// <summary> 設置當前角色的技能數據到 UI 上 </summary>
	/// <param name="roleInfo"> 角色數據 </param>
	void SetSkillData(CSDatabase.RoleInfo roleInfo)
	{
		// 未解鎖
		RoleStatus roleStatus = GetRoleStatus(roleInfo);
		// A role not yet owned shows its two free skills with the second slot unlocked. An owned
		// role shows the skills equipped in the shared PK role record, not ones looked up from
		// roleInfo.
		if (roleStatus == RoleStatus.Disabled ||
			roleStatus == RoleStatus.Locked)
		{
			m_UICharacterSkillScripts[0].SkillId =
				roleInfo.m_GiveFreeSkill1;

			m_UICharacterSkillScripts[1].SkillId =
				roleInfo.m_GiveFreeSkill2;

			m_UICharacterSkillScripts[1].m_LockIcon.SetActive(false);
		}
		else
		{
			if (CSDataCenter.m_PKRoleInfo != null)
			{
				if (!string.IsNullOrEmpty(CSDataCenter.m_PKRoleInfo.Nirvana_Use[0]))
				{
					m_UICharacterSkillScripts[0].SkillId =
						CSDataCenter.m_PKRoleInfo.Nirvana_Use[0];
				}
				else
				{
					m_UICharacterSkillScripts[0].SkillId = string.Empty;
				}

				if (!string.IsNullOrEmpty(CSDataCenter.m_PKRoleInfo.Nirvana_Use[1]))
				{
					m_UICharacterSkillScripts[1].SkillId =
						CSDataCenter.m_PKRoleInfo.Nirvana_Use[1];
				}
				else
				{
					m_UICharacterSkillScripts[1].SkillId = string.Empty;
				}
			}
			else
			{
				m_UICharacterSkillScripts[0].SkillId = string.Empty;
			}

			// The second skill slot is locked unless the VIP skill amount is greater than 1.
			bool isLock =
				CSDataCenter.s_instance.m_VIP.m_SkillAmount > 1 ? false : true;

			m_UICharacterSkillScripts[1].m_LockIcon.SetActive(isLock);
		}
	}

	void SetEquipData(CSDatabase.RoleInfo roleInfo)
	{
		// A role that is not owned shows its default equipment list, while an owned role shows
		// EquipIn slots 0 to 5 of the shared PK role record. Empty or unknown items show the
		// slot's default icon tinted black.
		CSItemObject itemObject = null;
		RoleStatus roleStatus =
			GetRoleStatus(roleInfo);

		// 根據角色是否解鎖來設置裝備
		if (roleStatus == RoleStatus.Disabled ||
			roleStatus == RoleStatus.Locked)
		{
			int index = 0;
			// index advances once per default equipment entry, found or not, so each entry fills
			// the slot at its list position and its placeholder icon comes from that position cast
			// to EquipOrder.
			for (int i = 0; i < roleInfo.m_defaultEquip.Length; i++)
			{
				itemObject = m_Equips[index];
				var equip = CSDatabase.instance.GetInventoryInfoById(roleInfo.m_defaultEquip[i]);
				if (equip == null ||
					index >= m_Equips.Length)
				{
					m_UICharacterEquipScript[index].InventoryId =
						string.Empty;

					itemObject.gameObject.SetActive(true);
					itemObject.SetEquitData(string.Empty, 1, 1);
					CSCommonFunctionScript.SetSpriteIconAuto(
							itemObject.m_Pic, CSDatabase.instance.GetDefaultIconByEquipOrder((CSDatabase.EquipOrder)index));
					itemObject.m_Pic.color = Color.black;
					index += 1;
					continue;
				}

				m_UICharacterEquipScript[index].InventoryId =
					equip.m_id;

				itemObject.gameObject.SetActive(true);

				// Equipment with level 0 or below is drawn as level 1, quality 1.
				if (equip.m_lv <= 0)
				{
					itemObject.SetEquitData(equip.m_id, 1, 1);
					itemObject.m_Pic.color = Color.white;
				}
				else
				{
					itemObject.SetEquitData(
							equip.m_id,
							equip.m_lv,
							equip.Quality);

					itemObject.m_Pic.color = Color.white;
				}

				itemObject.SetPlugBuff(0);

				// 指向為下一個位置
				index += 1;
			}

			// Slots left over after the default list get placeholder icons, but are not cleared of
			// inventory ids or activated here.
			if (index < m_Equips.Length)
			{
				for (int i = index; i < m_Equips.Length; i++)
				{
					itemObject = m_Equips[i];
					itemObject.SetEquitData(string.Empty, 1, 1);
					CSCommonFunctionScript.SetSpriteIconAuto(
						itemObject.m_Pic, CSDatabase.instance.GetDefaultIconByEquipOrder((CSDatabase.EquipOrder)i));
					itemObject.m_Pic.color = Color.black;
				}
			}
		}
		else
		{
			// Reads exactly six slots, EquipIn 0 to 5, so m_Equips, m_UICharacterEquipScript and
			// EquipIn each need at least six entries.
			for (int i = 0, index = 0; i <= 5; i++)
			{
				itemObject = m_Equips[index];

				var equip = CSDatabase.instance.GetInventoryInfoById(CSDataCenter.m_PKRoleInfo.EquipIn[i]);
				if (equip != null)
				{
					m_UICharacterEquipScript[index].InventoryId =
						CSDataCenter.m_PKRoleInfo.EquipIn[i];

					itemObject.gameObject.SetActive(true);

					if (equip.m_lv <= 0)
					{
						itemObject.SetEquitData(
							CSDataCenter.m_PKRoleInfo.EquipIn[i],
							1,
							1);

						itemObject.m_Pic.color = Color.white;
					}
					else
					{
						itemObject.SetEquitData(
							equip.m_id,
							equip.m_lv,
							equip.Quality);

						itemObject.m_Pic.color = Color.white;
					}
				}
				else
				{
					m_UICharacterEquipScript[index].InventoryId = string.Empty;
					itemObject.SetEquitData(string.Empty, 1, 1);
					CSCommonFunctionScript.SetSpriteIconAuto(
						itemObject.m_Pic, CSDatabase.instance.GetDefaultIconByEquipOrder((CSDatabase.EquipOrder)index));
					itemObject.m_Pic.color = Color.black;
				}
				
				// The fragment indicator is hidden on every slot of an owned role.
				m_UICharacterEquipScript[index].m_FragmentIndicator.SetActive(false);

				// 指向為下一個位置
				index += 1;
			}
		}
	}

	/// <summary> 設定已經被選擇的角色 </summary>
	/// <param name="index"> 角色的索引 </param>
	void SetSelectedCharacter(int index, CSRespondData.Role role)
	{
		// Applies the server's change result, copies Last_Use into RoleID, and rebuilds the player
		// body from that record before the skills and the active tab are redrawn.
		CSDataCenter.s_instance.SetDataWithChangeRoleResult(role);

		if (CSDataCenter.m_PKRoleInfo != null)
		{
			CSDataCenter.m_PKRoleInfo.RoleID = CSDataCenter.m_PKHallRoad.Last_Use;
		}

		CSCharManager.instance.CreatePlayerBody(
				CSDataCenter.m_PKRoleInfo, null);

		CSDatabase.RoleInfo roleInfo = GetRoleInfo(index);
		SetSkillData(roleInfo);
		CSCharManager.instance.SetLogistics_Player();

		SwitchShowTag(m_CurrentTagType);
	}

	void UnlockCharacter(int index)
	{
		// PKHallRoad 的解鎖角色數據 
		CSDataCenter.s_instance.SetDataWithBuyRoleResult(GetRoleInfo(index));
		UpdateRoleState(index);

		// A white copy of the portrait fades its alpha to 0 and doubles in scale over 0.6 seconds,
		// then destroys itself; the original stays underneath with its new tint.
		var go = (GameObject)GameObject.Instantiate(m_RoleTexture.m_Texture.gameObject);
		go.transform.parent = m_RoleTexture.m_Texture.transform.parent;
		go.transform.localScale = m_RoleTexture.m_Texture.transform.localScale;
		go.transform.localPosition = m_RoleTexture.m_Texture.transform.localPosition;
		UITexture texture = go.GetComponent<UITexture>();
		
		texture.color = Color.white;
		HOTween.To(texture, 0.6f, new TweenParms().Prop("alpha", 0)
													.Ease(EaseType.Linear)
													.AutoKill(true)
													);
		HOTween.To(go.transform, 0.6f, new TweenParms().Prop("localScale", go.transform.localScale * 2)
															.Ease(EaseType.EaseInBack)
															.OnComplete(() => 
														{
															GameObject.Destroy(go);
														})
															.AutoKill(true)
															);
		SetCharacterIconColor(index);
		SetExplainTag(index);
		// Makes the newly bought role the active one. OnBuyRoleRespond sets m_LastAction to 2
		// right after this, so a callback arriving later leaves it at 2.
		ChangeCharacter(index);
		// Range(0, 100) returns 0 to 99, so the result is 1 or 2: a roll of 37 picks clip "2", and
		// a roll of 40 picks clip "1".
		int tempPlayIndex = (UnityEngine.Random.Range(0, 100) % 2) + 1;
		
		CSRoleAudio.s_instance.PlayAudio(tempPlayIndex + "", "Sound/Role/" + GetRoleId(index));
	}

	void CheckAndShowUnlockConfirm()
	{
		var roleInfo = GetRoleInfo(m_currentIndex);
		// The price is stored for purchase reporting. When it exceeds the virtual coin balance,
		// the in-app purchase prompt opens instead of the confirm dialog.
		m_BuyRolePrice = roleInfo.m_price;
		if (roleInfo.m_price > CSDataCenter.m_PKHallRoad.Coin_Virtual)
		{
			//no enough money
			CSUIsManager.s_Load_Ask_IAP(null);
		}
		else
		{
			string tempText1 = Localization.Get("Need");
			string tempText2 = Localization.Get("Coin");
			string tempText3 = Localization.Get("Unlock");

			// Format order: the need word, the price, the coin word, then on a new line the unlock
			// word and the role name. Confirming shows the wait overlay and sends the purchase for
			// the current slot.
			CSMessageChoose.s_instance.OnMessageDisplay(
				string.Format("[FFFFFF]{2}" + CSMessage.s_Color + " {0} [FFFFFF]{3}\n{4}[FFC800] {1} [-]?",
					roleInfo.m_price, roleInfo.m_name, tempText1, tempText2, tempText3), () =>
			{
				CSMessageWaitServer.s_instance.SetVisible(true);

				Hashtable data = null;

				// When the network manager reports no connection, a table holding "res" = 0 is
				// sent along with the request.
				if (!CSNetworkManager.s_NowNetwork.m_Connection)
				{
					data = new Hashtable();
					data.Add("res", 0);
				}

				BuyRoleC2S.Send(GetRoleId(m_currentIndex), data);
			}, null, true, 140, string.Empty, string.Empty);
		}
	}

	void ChangeCharacter(int index)
	{
		// The callback reads m_currentIndex when it runs, not the index argument, so it redraws
		// whichever slot is current by then.
		CSDataCenter.s_instance.ChangeRole(GetRoleId(index), (CSRespondData.Role role) => 
		{
			SetSelectedCharacter(m_currentIndex, role);
			if (m_LastAction == 0)
			{
				m_LastAction = 1;
			}
		});
	}

	/// <summary> 選擇角色 </summary>
	/// <param name="index"> 角色的索引 </param>
	public void PickCharacter(int index)
	{
		// 重設原本的指示器
		m_Switchers[m_currentIndex].m_ShowName.color = Color.white;
		// The previous slot's label goes back to white before the new one turns cyan, and the
		// indicator is reparented with its scale and position reset.
		m_Switchers[index].m_ShowName.color = new Color(0, 1, 1);

		m_SelectIndicator.parent = m_Switchers[index].transform;
		m_SelectIndicator.transform.localScale = Vector3.one;
		m_SelectIndicator.transform.localPosition = Vector3.zero;

		// 點選同一位置時彈出解鎖視窗
		if (m_currentIndex == index &&
			GetRoleStatus(index) == RoleStatus.Disabled)
		{
			print ("pChar" + index);
			// Index 2 stores "1100003" under "WIN".
			PlayerPrefs.SetString("WIN", "110000" + (index+1).ToString());
			CheckAndShowUnlockConfirm();
		}
		else if (m_currentIndex != index)
		{
			m_currentIndex = index;

			print ("mChar"+m_currentIndex);
			SetRoleTexture(m_currentIndex);
			SetExplainTag(index);

			var roleStatus = GetRoleStatus(index);
			
			if (roleStatus == RoleStatus.Enabled &&
				CSDataCenter.m_PKHallRoad.Last_Use != GetRoleId(index))
			{
				print ("cChar"+index);
				PlayerPrefs.SetString("WIN", "110000" + (index+1).ToString());
				ChangeCharacter(index);
			}
		}

		// The introduction and the active tab are refreshed on every pick, including a repeat
		// click on the same slot.
		m_SelectCharacterIntroduction.SetData(GetRoleInfo(m_currentIndex));
		SwitchShowTag(m_CurrentTagType);
	}

	public void BringPanel()
	{
		// The attributes panel jumps 1000 units right and slides back to its original position
		// over 0.5 seconds.
		var pos = m_contents.localPosition;
		pos = m_AttributesPanel.localPosition;
		m_AttributesPanel.localPosition = new Vector3(pos.x + 1000, pos.y, pos.z);
		HOTween.To(m_AttributesPanel, 0.5f, new TweenParms().Prop("localPosition", pos)
															.Ease(EaseType.Linear)
															.AutoKill(true)
															);
	}

	public void DropPanel()
	{
		var pos = m_contents.localPosition;
		// Slides the contents 700 units down from wherever they are now, so repeated calls keep
		// moving them further.
		HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(pos.x, pos.y - 700, pos.z))
															.Ease(EaseType.Linear)
															.AutoKill(true)
															);
	}

	/// <summary> 設置選擇的角色顯示資訊，左右用 </summary>
	/// <param name="deltaindex"> 至左或至右用的數值 </param>
	public void SetSelectedCharacter(int deltaindex)
	{
		var info = m_currentIndex + deltaindex;

		// Wraps out-of-range values without modulo: any value below 0 becomes the last slot, and
		// any value past the end becomes slot 0. With 5 switchers, current 3 and delta +4, the
		// result is 0.
		while (info < 0)
		{
			info = m_Switchers.Length - 1;
		}

		while (info >= m_Switchers.Length)
		{
			info = 0;
		}

		PickCharacter(info);
	}

	public void TempSetSelectedCharacter(int deltaindex)
	{
		// Uses the same wrapping but only redraws the info panel. m_currentIndex, the portrait and
		// the active role are left alone, while m_NowRoleInfo does change, so later tab switches
		// draw this neighbor.
		var info = m_currentIndex + deltaindex;

		while (info < 0)
		{
			info = m_Switchers.Length - 1;
		}

		while (info >= m_Switchers.Length)
		{
			info = 0;
		}
		
		CSDatabase.RoleInfo roleInfo = GetRoleInfo(info);
		if (roleInfo == null)
		{
			return;
		}
		
		SetExplainTag(info);
	}

	public void SwitchGrwoAttribute()
	{
		SwitchShowTag(TagType.GrowAttribute);
	}

	/// <summary> 讓屬性可以出現 </summary>
	public void SwitchAttribute()
	{
		SwitchShowTag(TagType.Attribute);
	}

	public void SwitchEquipment()
	{
		SwitchShowTag(TagType.Equipment);
	}

	public void SwitchShowTag(TagType type)
	{
		// Closes the introduction first, then highlights the label whose index equals the enum
		// value and shows either the ability rows or the equipment slots.
		m_SelectCharacterIntroduction.ClickClose();
		m_CurrentTagType = type;
		for (int i = 0; i < m_TagLabels.Length; i++)
		{
			if (i == (int)type)
			{
				m_TagLabels[i].color = new Color(0, 1, 1);
			}
			else
			{
				m_TagLabels[i].color = Color.white;
			}
		}

		switch (m_CurrentTagType)
		{
			case TagType.GrowAttribute:
				// 角色的屬性展開
				for (int i = 0; i < m_AbilityValueItems.Length; i++)
				{
					m_AbilityValueItems[i].gameObject.SetActive(true);
				}

				// 關閉裝備
				for (int i = 0; i < m_Equips.Length; i++)
				{
					m_Equips[i].gameObject.SetActive(false);
				}
				// Each tab redraws from m_NowRoleInfo, so SetExplainTag must have run for the
				// intended slot beforehand.
				SetRoleGrowAttributeData(m_NowRoleInfo);
				break;
			case TagType.Attribute:
				// 角色的屬性展開
				for (int i = 0; i < m_AbilityValueItems.Length; i++)
				{
					m_AbilityValueItems[i].gameObject.SetActive(true);
				}

				// 關閉裝備
				for (int i = 0; i < m_Equips.Length; i++)
				{
					m_Equips[i].gameObject.SetActive(false);
				}
				SetRoleAttributeData(m_NowRoleInfo);
				break;
			case TagType.Equipment:
				// 角色的裝備展開
				for (int i = 0; i < m_Equips.Length; i++)
				{
					m_Equips[i].gameObject.SetActive(true);
				}

				// 關閉屬性
				for (int i = 0; i < m_AbilityValueItems.Length; i++)
				{
					m_AbilityValueItems[i].gameObject.SetActive(false);
				}
				SetEquipData(m_NowRoleInfo);
				break;
		}
	}

	/// <summary> 點擊解鎖的執行 </summary>
	public void OnUnlockClick()
	{
		CheckAndShowUnlockConfirm();
	}

	public void ClickDownloadRoleAudio()
	{
		// The role's audio is marked as saved before the prompt opens; both the cancel path and
		// the no-download path reset this mark.
		CSRoleAudio.s_instance.SaveRoleAudioData(m_NowRoleInfo.m_id + "", true);
		CSMessageAskLoading.s_instance.OnMessageAskDownload(Localization.Get("AskSoundLoadingText"),
			AskDownloadData_OK, AskDownloadData_Cancel, AskDownloadData_NoDownload
		);
	}

	void AskDownloadData_OK()
	{
		// Opens the download interface for the role and hides the button, since the download is
		// now in progress.
		CSInterfaceDownloadRileAudio.Show(m_NowRoleInfo.m_id + "");

		m_AudioButton.SetActive(false);
	}

	void AskDownloadData_Cancel()
	{
		// Cancel resets the loader and shows the button again, while the no-download path below
		// resets it and hides the button.
		ResetDownloadData();
		m_AudioButton.SetActive(true);
	}

	void AskDownloadData_NoDownload()
	{
		ResetDownloadData();
		m_AudioButton.SetActive(false);
	}

	[SerializeField]
	GameObject m_NotClick;
	void ResetDownloadData()
	{
		// Blocks input until the loader reinitializes: it clears the ready and filter state, marks
		// the role's audio as not saved, and re-adds the download data before Initialize rebuilds
		// from it.
		m_NotClick.SetActive(true);
		AssetLoader.instance.ClearReady();
		AssetLoader.instance.ClearNotDownloadFilterData();
		CSRoleAudio.s_instance.SaveRoleAudioData(m_NowRoleInfo.m_id + "", false);
		CSRoleAudio.s_instance.AddDownloadData();

		AssetLoader.instance.Initialize(()=>{
			m_NotClick.SetActive(false);
		});
	}

	/// <summary>
	/// Captured when the unlock prompt opens and reported on purchase success.
	/// </summary>
	int m_BuyRolePrice = 0;

	/// <summary> 角色狀態 </summary>
	public enum RoleStatus
	{
		/// <summary> 未知 </summary>
		Unknow,
		/// <summary> 可用 </summary>
		Enabled,
		/// <summary> 未解鎖但道館等級足夠 </summary>
		Disabled,
		/// <summary> 未解鎖且道館等級不夠 </summary>
		Locked,
	}

	/// <summary> 標籤列表 </summary>
	public enum TagType
	{
		/// <summary>
		/// The values 0 to 2 index m_TagLabels in SwitchShowTag, so inserting or reordering entries
		/// changes which label is highlighted.
		/// </summary>
		GrowAttribute,
		Attribute,
		Equipment
	}
}
