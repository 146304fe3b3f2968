/*
 * Info popup for a player, with two entry points. OnMessageDisplay takes PVP player data and shows
 * name, level, rank, wins, six equipment slots and attribute icons. OnMessageDisplayAttribute
 * takes a role packet plus a property value, hides the equipment and shows the properties
 * background instead. Both position the panel through UpdatePos, either next to the mouse or at a
 * fixed local position.
 */
using System;
using UnityEngine;

public class CSMessageRolePVP : MonoBehaviour
{
	public static CSMessageRolePVP s_instance;

	public UIPanel m_Panel;

	public UISprite m_PlayerIcon;

	public UISprite m_PlayerBG;

	public UILabel m_PlayerName;

	public UILabel m_PlayerLv;

	public UILabel m_Rank;

	public UILabel m_Win;

	public GameObject m_Equip;

	public GameObject m_PropertyValue;

	public CSUIAttributeValueItem[] m_AttributeValueItem;

	public UISprite m_PropertiesBG;

	public GameObject m_ItemPrefab;

	/// <summary>
	/// Six equipment views, created on first use and reused. OnMessageDisplay reads
	/// PlayerData.m_Equip[0] to [5], so that list must hold at least six entries.
	/// </summary>
	private CSItemObject[] m_ItemObject = new CSItemObject[6];

	public GameObject[] m_ItemAttach = new GameObject[6];

	private void Awake()
	{
		CSMessageRolePVP.s_instance = this;
	}

	private void Start()
	{
		this.OnMessageHide();
	}

	private void InitRoleIcon(string RoleID, int RoleLv, string RoleName)
	{
		// Head and bar sprite names are the role id with a fixed prefix, so the atlas needs
		// matching names for every role id.
		this.m_PlayerIcon.spriteName = "head_" + RoleID;
		this.m_PlayerBG.spriteName = "bar_" + RoleID;
		this.m_PlayerLv.text = Localization.Get("LvText") + ":" + RoleLv.ToString();
		this.m_PlayerName.text = RoleName;
	}

	public void OnMessageDisplay(CSPVP_PlayerData PlayerData, Vector3 Pos, bool IsMousePos)
	{
		this.m_Panel.gameObject.SetActive(true);
		this.InitRoleIcon(PlayerData.m_RoleID, PlayerData.m_RoleLv, PlayerData.m_RoleName);
		this.m_Rank.text = PlayerData.m_RoleRank.ToString();
		this.m_Win.text = PlayerData.m_Win.ToString();
		this.m_Equip.SetActive(true);
		this.m_PropertyValue.SetActive(true);
		// The properties background is off here and on only in the attribute-only variant.
		this.m_PropertiesBG.gameObject.SetActive(false);
		for (int i = 0; i < 6; i++)
		{
			CSPVP_PlayerEquip cSPVP_PlayerEquip = PlayerData.m_Equip[i];
			this.m_ItemObject[i] = CSItemObject.CloneAndSetObject(this.m_ItemObject[i], this.m_ItemPrefab, this.m_ItemAttach[i], false);
			this.m_ItemObject[i].SetEquitData(cSPVP_PlayerEquip.m_ID, cSPVP_PlayerEquip.m_Lv, cSPVP_PlayerEquip.m_Quality, true);
			this.m_ItemObject[i].SetFrame(cSPVP_PlayerEquip.m_Quality, null);
			this.m_ItemObject[i].SetPlugBuff(cSPVP_PlayerEquip.m_BuffSlot.Count);
		}
		CSUIAttributeValueItem.SetIconData(this.m_AttributeValueItem, PlayerData.m_PropertyValue);
		this.UpdatePos(Pos, IsMousePos);
	}

	public void OnMessageDisplayAttribute(PacketRoleInfo PlayerData, Vector3 Pos, bool IsMousePos, CSPropertyValue PropertyValue)
	{
		this.m_Panel.gameObject.SetActive(true);
		CSDatabase.RoleInfo roleInfoById = CSDatabase.instance.GetRoleInfoById(PlayerData.RoleID);
		// The display name comes from the database entry for the role id, not from the packet, and
		// that entry is used without a null check.
		this.InitRoleIcon(PlayerData.RoleID, PlayerData.LV, roleInfoById.m_name);
		this.m_Equip.SetActive(false);
		this.m_PropertyValue.SetActive(true);
		this.m_PropertiesBG.gameObject.SetActive(true);
		CSUIAttributeValueItem.SetIconData(this.m_AttributeValueItem, PropertyValue);
		this.UpdatePos(Pos, IsMousePos);
	}

	private void UpdatePos(Vector3 Pos, bool IsMousePos)
	{
		if (IsMousePos)
		{
			// In mouse mode, Pos is an offset. It is first divided by the UI root's pixel size
			// adjustment, added to the mouse screen position, then converted to world space by the
			// UI camera. For example, with Pos (100,0,0) and an adjustment of 2, the panel lands
			// 50 pixels right of the cursor. The z component goes into ScreenToWorldPoint as
			// depth.
			Pos /= CSSceneManager.s_instance.m_UIRoot.pixelSizeAdjustment;
			Pos += Input.mousePosition;
			Pos = UICamera.mainCamera.ScreenToWorldPoint(Pos);
			this.m_Panel.transform.position = Pos;
		}
		else
		{
			// In fixed mode, Pos is used as a local position without scaling.
			this.m_Panel.transform.localPosition = Pos;
		}
	}

	public void OnMessageHide()
	{
		this.m_Panel.gameObject.SetActive(false);
	}
}
