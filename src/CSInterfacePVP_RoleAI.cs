/*
 * Lets the player choose the fight mode and punch type of a PvP role's AI. Show fills in the
 * role's name and picture and turns the role's stored PVP_AIType, or the default when it is empty,
 * into m_FightMode and m_FistType. The click handlers change these and move a highlight marker
 * onto the chosen button. Click_Close saves the choice through SetFightAIType, which either closes
 * at once when nothing changed or sends SetPvPRoleAITypeC2S and waits for SetPvPRoleAITypeS2C,
 * listened to only while enabled.
 */
using Holoville.HOTween.Core;
using System;
using System.Collections;
using UnityEngine;

public class CSInterfacePVP_RoleAI : MonoBehaviour
{
	[SerializeField]
	private UIPanel m_Panel;
	[SerializeField]
	private CSTexture m_RoleTexture;
	[SerializeField]
	private CSTexture m_FaceTexture;
	[SerializeField]
	private Vector2[] m_RoleOffset;
	[SerializeField]
	private UILabel m_RoleName;
	[SerializeField]
	private GameObject m_ChooseMode;
	[SerializeField]
	private GameObject m_ChooseFist;
	[SerializeField]
	private GameObject[] m_Mode;
	[SerializeField]
	private GameObject[] m_Fist;
	[SerializeField]
	private GameObject m_Rule;
	/// <summary>
	/// The role being edited; SetFightAIType writes its PVP_AIType before the server confirms.
	/// </summary>
	private PacketRoleInfo m_Data;
	private CSDatabase.FIGHTMODE m_FightMode;
	private CSDatabase.FISTTYPE m_FistType;
	/// <summary>
	/// Holds the AI type to restore if the server rejects the change.
	/// </summary>
	private string m_PrevAIType;

	private void Start()
	{
		this.m_Rule.SetActive(false);
	}

	private void OnEnable()
	{
		SetPvPRoleAITypeS2C.onRespond += new Action<int>(this.OnRespond_SetPvPRoleAIType);
	}

	private void OnDisable()
	{
		SetPvPRoleAITypeS2C.onRespond -= new Action<int>(this.OnRespond_SetPvPRoleAIType);
	}

	public void Show(PacketRoleInfo role)
	{
		this.m_Data = role;
		CSDatabase.RoleInfo roleInfoById = CSDatabase.instance.GetRoleInfoById(role.RoleID);
		this.m_RoleName.text = roleInfoById.m_name;
		CSRoleSettingData.CSRoleData roleDataByID = CSRoleSettingData.GetRoleDataByID(role.RoleID);
		// Without setting data for the role, the textures and their positions are left unchanged.
		if (roleDataByID != null)
		{
			this.m_FaceTexture.m_Texture.width = (int)roleDataByID.m_FaceSize.x;
			this.m_FaceTexture.m_Texture.height = (int)roleDataByID.m_FaceSize.y;
			this.m_FaceTexture.transform.localPosition = new Vector3(roleDataByID.m_FaceOffset.x, roleDataByID.m_FaceOffset.y, 0f);
			// The role ID is parsed as a number and 1100001 is subtracted to index m_RoleOffset,
			// e.g. 1100003 gives index 2. int.Parse throws on a non-numeric ID, and the index must
			// fall within m_RoleOffset.
			int roleIndex = int.Parse(role.RoleID) - 1100001;
			this.m_RoleTexture.transform.localPosition = new Vector3(this.m_RoleOffset[roleIndex].x, this.m_RoleOffset[roleIndex].y, 0f);
			this.m_RoleTexture.m_Texture.width = (int)roleDataByID.m_RoleSize.x;
			this.m_RoleTexture.m_Texture.height = (int)roleDataByID.m_RoleSize.y;
			this.m_RoleTexture.SetTexture("Role_Normal", "Texture/Character/" + role.RoleID, -1, null);
			this.m_FaceTexture.SetTexture(roleDataByID.m_FaceDefault, "Texture/Character/Face", -1, null);
		}
		// Falls back to the default AI type when the role has none; a string that fails to parse
		// leaves aiType at 0 because TryParse sets it.
		int aiType = CSDataCenter.s_instance.m_AITypeInit_PVP;
		if (!string.IsNullOrEmpty(role.PVP_AIType))
		{
			int.TryParse(role.PVP_AIType, out aiType);
		}
		this.m_FightMode = CSGlobalScript.s_FightAIMode(aiType);
		// A mode or fist that maps to NULL falls back to ATTACK or JAB, so that a selection is
		// shown.
		if (this.m_FightMode == CSDatabase.FIGHTMODE.NULL)
		{
			this.m_FightMode = CSDatabase.FIGHTMODE.ATTACK;
		}
		this.m_FistType = CSGlobalScript.s_FightAIFist(aiType);
		if (this.m_FistType == CSDatabase.FISTTYPE.NULL)
		{
			this.m_FistType = CSDatabase.FISTTYPE.JAB;
		}
		this.ChooseMode();
		this.ChooseFist();
	}

	private void Click_Defense()
	{
		this.m_FightMode = CSDatabase.FIGHTMODE.DEFENSE;
		this.ChooseMode();
	}

	private void Click_Dodge()
	{
		this.m_FightMode = CSDatabase.FIGHTMODE.DODGE;
		this.ChooseMode();
	}

	private void Click_Attack()
	{
		this.m_FightMode = CSDatabase.FIGHTMODE.ATTACK;
		this.ChooseMode();
		// Attack, like Jab, also moves the tutorial on.
		CSTutorialManager.Instance.DoTutorial(null);
		CSTutorialManager.Instance.Click(3.40282347E+38f);
	}

	private void Click_Jab()
	{
		this.m_FistType = CSDatabase.FISTTYPE.JAB;
		this.ChooseFist();
		CSTutorialManager.Instance.DoTutorial(null);
		CSTutorialManager.Instance.Click(3.40282347E+38f);
	}

	private void Click_Hook()
	{
		this.m_FistType = CSDatabase.FISTTYPE.HOOK;
		this.ChooseFist();
	}

	private void Click_Upper()
	{
		this.m_FistType = CSDatabase.FISTTYPE.UPPER;
		this.ChooseFist();
	}

	public void Click_Close()
	{
		CSTutorialManager.Instance.Click(3.40282347E+38f);
		CSTutorialManager.Instance.DoTutorial(null);
		// Closing is where the choice is saved; the panel is then closed by SetFightAIType or by
		// the server reply.
		this.SetFightAIType();
	}

	private void CloseFinish()
	{
		UnityEngine.Object.Destroy(base.gameObject);
		CSUIsManager.s_SetChildList(base.gameObject, false);
		Resources.UnloadUnusedAssets();
	}

	public void Click_Rule()
	{
		this.m_Rule.SetActive(true);
		// The rule panel is registered as a child while it is open and unregistered when it is
		// closed.
		CSUIsManager.s_SetChildList(this.m_Rule, true);
		CSTutorialManager.Instance.Click(3.40282347E+38f);
		CSTutorialManager.Instance.DoTutorial(null);
	}

	private void Click_CloseRule()
	{
		this.m_Rule.SetActive(false);
		CSUIsManager.s_SetChildList(this.m_Rule, false);
		CSTutorialManager.Instance.Click(3.40282347E+38f);
		CSTutorialManager.Instance.DoTutorial(null);
	}

	private void ChooseMode()
	{
		// The enum's integer value minus 1 indexes m_Mode, so value 2 moves the marker under
		// m_Mode[1]; a value below 1 hides the marker.
		int num = (int)this.m_FightMode - 1;
		if (num < 0)
		{
			this.m_ChooseMode.SetActive(false);
			return;
		}
		this.m_ChooseMode.SetActive(true);
		// Reparenting and zeroing the local position places the marker on the chosen button.
		this.m_ChooseMode.transform.parent = this.m_Mode[num].transform;
		this.m_ChooseMode.transform.localPosition = Vector3.zero;
	}

	private void ChooseFist()
	{
		int num = (int)this.m_FistType - 1;
		if (num < 0)
		{
			this.m_ChooseFist.SetActive(false);
			return;
		}
		this.m_ChooseFist.SetActive(true);
		this.m_ChooseFist.transform.parent = this.m_Fist[num].transform;
		this.m_ChooseFist.transform.localPosition = Vector3.zero;
	}

	private void SetFightAIType()
	{
		// If the chosen mode and fist give the same type string the role already has, the panel
		// closes without sending a request.
		if (this.m_Data.PVP_AIType == CSGlobalScript.s_FightAIType(this.m_FightMode, this.m_FistType, CSDatabase.AIBehaviorMode.Real).ToString())
		{
			CSUIsManager.s_PanelEffect(this.m_Panel, false, new Holoville.HOTween.Core.TweenDelegate.TweenCallback(this.CloseFinish), true);
			return;
		}
		CSMessageWaitServer.s_instance.SetVisible(true);
		// The new type is written to the role before the reply comes back, and it is restored
		// on failure.
		this.m_PrevAIType = this.m_Data.PVP_AIType;
		this.m_Data.PVP_AIType = CSGlobalScript.s_FightAIType(this.m_FightMode, this.m_FistType, CSDatabase.AIBehaviorMode.Real).ToString();
		Hashtable hashtable = null;
		// Without a connection, a table with res "0" goes to Send; otherwise Send gets null.
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			hashtable = new Hashtable();
			hashtable.Add("res", "0");
		}
		SetPvPRoleAITypeC2S.Send(this.m_Data.RoleID, this.m_Data.PVP_AIType, hashtable);
	}

	/// <summary>
	/// A nonzero result code restores the previous AI type; the panel closes either way.
	/// </summary>
	private void OnRespond_SetPvPRoleAIType(int result)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if (result != 0)
		{
			this.m_Data.PVP_AIType = this.m_PrevAIType;
		}
		CSUIsManager.s_PanelEffect(this.m_Panel, false, new Holoville.HOTween.Core.TweenDelegate.TweenCallback(this.CloseFinish), true);
	}
}
