/*
 * Lists every role so the player can pick one to register for PvP. Show spawns a
 * CSInterfacePVP_SettingRoleItem per role and keeps them in m_ScriptArray. A click on an item
 * calls ClickItem, which sends RegisterPvPContestantC2S, and the answer arrives through
 * RegisterPvPContestantS2C.onRespond, subscribed only while enabled. On success, SetRoleResult
 * stores the rank, sets the PvP role on CSInterfacePVP and refreshes every item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSInterfacePVP_SettingRole : MonoBehaviour
{
	[SerializeField]
	private UIPanel m_Panel;
	[SerializeField]
	private GameObject m_ItemPrefab;
	[SerializeField]
	private UIScrollView m_ItemScrollView;
	private PacketRoleInfo m_SelectRoleData;
	private ArrayList m_ItemArray = new ArrayList();
	/// <summary>
	/// Kept so that SetRoleResult can refresh the selection shown on each item.
	/// </summary>
	private ArrayList m_ScriptArray = new ArrayList();

	private void Start()
	{
		this.Show();
	}

	private void OnEnable()
	{
		RegisterPvPContestantS2C.onRespond += new Action<int, int>(this.SetRoleResult);
	}

	private void OnDisable()
	{
		RegisterPvPContestantS2C.onRespond -= new Action<int, int>(this.SetRoleResult);
	}

	public void Show()
	{
		Dictionary<string, PacketRoleInfo> allRoleData = CSDataCenter.s_instance.GetAllRoleData();
		foreach (KeyValuePair<string, PacketRoleInfo> keyValuePair in allRoleData)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(this.m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			gameObject.transform.parent = this.m_ItemScrollView.transform;
			gameObject.transform.localScale = Vector3.one;
			// Rows are 145 units apart, so the third row is at y = -290.
			gameObject.transform.localPosition = new Vector3(0f, (float)(-145 * this.m_ItemArray.Count), 0f);
			this.m_ItemArray.Add(gameObject);
			CSInterfacePVP_SettingRoleItem component = gameObject.gameObject.GetComponentInChildren<CSInterfacePVP_SettingRoleItem>();
			component.SetData(this, keyValuePair.Value);
			this.m_ScriptArray.Add(component);
		}
		CSTutorialManager.Instance.DoTutorial(null);
	}

	public void ClickClose()
	{
		CSTutorialManager.Instance.Click(3.40282347E+38f);
		CSTutorialManager.Instance.DoTutorial(null);
		// All popups are hidden before the panel closes.
		CSMessageEquipInfo.s_instance.OnMessageHide();
		CSMessageRolePVP.s_instance.OnMessageHide();
		CSMessageSkillInfo.s_instance.OnMessageHide();
		CSMessageDisplay.s_instance.OnMessageHide();
		CSUIsManager.s_PanelEffect(this.m_Panel, false, new Holoville.HOTween.Core.TweenDelegate.TweenCallback(this.ClickCloseFinish), true);
	}

	public void ClickCloseFinish()
	{
		UnityEngine.Object.Destroy(base.gameObject);
		CSUIsManager.s_SetChildList(base.gameObject, false);
		// CSInterfacePVP updates its prompt once the panel is gone.
		CSInterfacePVP.s_instance.SetPromptPVP();
	}

	public void ClickItem(PacketRoleInfo Data)
	{
		// Choosing a role ends any running tutorial first.
		if (CSTutorialManager.Instance.IsInTutorial())
		{
			CSTutorialManager.Instance.TutorialEnd(false);
		}
		CSMessageWaitServer.s_instance.SetVisible(true);
		CSTutorialManager.Instance.Click(3.40282347E+38f);
		// Saved so that SetRoleResult knows which role was registered.
		this.m_SelectRoleData = Data;
		Hashtable hashtable = null;
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			hashtable = new Hashtable();
			hashtable.Add("res", "0");
			// Without a connection, Send gets a table with res "0" and rank 10; otherwise it gets
			// null.
			hashtable.Add("rank", 10);
		}
		RegisterPvPContestantC2S.Send(this.m_SelectRoleData.RoleID, this.m_SelectRoleData.PVP_AIType, hashtable);
	}

	public void SetRoleResult(int Error, int Rank)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if (Error != 0)
		{
			// On error nothing is stored, and the items keep their current selection.
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("RegisterPvPContestant_" + Error), 3f);
			return;
		}
		CSDataCenter.s_instance.m_PVP_Rank = Rank;
		CSInterfacePVP.s_instance.SetPVP_Role(this.m_SelectRoleData.RoleID);
		foreach (CSInterfacePVP_SettingRoleItem csInterfacePVP_SettingRoleItem in this.m_ScriptArray)
		{
			csInterfacePVP_SettingRoleItem.UpdateSelect();
		}
		CSTutorialManager.Instance.DoTutorial(null);
	}
}
