/*
 * Shows the PvP leaderboard. Start first fills the player's own row from the role registered for
 * PvP, or hides that row and shows the not-joined note. It then requests the board through
 * GetPvPLeaderboardC2S, and the reply arrives through GetPvPLeaderboardS2C.onRespond, subscribed
 * only while enabled. GetRankResult turns each entry into a CSPVP_PlayerData in m_DataArray, and
 * Show spawns one CSInterfacePVP_RankItem per entry. Closing plays the panel effect, then destroys
 * the panel.
 */
using System;
using System.Collections;
using UnityEngine;

public class CSInterfacePVP_Rank : MonoBehaviour
{
	[SerializeField]
	private UIPanel m_Panel;
	[SerializeField]
	private CSInterfacePVP_RankItem m_SelfRank;
	[SerializeField]
	private GameObject m_ItemPrefab;
	[SerializeField]
	private UIScrollView m_ItemScrollView;
	[SerializeField]
	private UILabel m_NotJoinNote;
	private ArrayList m_ItemArray = new ArrayList();
	/// <summary>
	/// Passed to the leaderboard request as its second argument, after 1.
	/// </summary>
	private static int s_RankCount = 51;
	private CSPVP_PlayerData m_SelfRankData = new CSPVP_PlayerData();
	private ArrayList m_DataArray = new ArrayList();

	private void OnEnable()
	{
		GetPvPLeaderboardS2C.onRespond += new Action<int, ArrayList>(this.GetRankResult);
	}

	private void OnDisable()
	{
		GetPvPLeaderboardS2C.onRespond -= new Action<int, ArrayList>(this.GetRankResult);
	}

	private void Start()
	{
		// A null result from GetRoleById is what selects the not-joined view.
		PacketRoleInfo roleById = CSDataCenter.s_instance.GetRoleById(CSDataCenter.s_instance.m_PVP_Role);
		if (roleById != null)
		{
			this.m_SelfRankData.m_RoleID = roleById.RoleID;
			this.m_SelfRankData.m_RoleLv = roleById.LV;
			// The name comes from CSDataCenter.m_PKHallRoad rather than from the role, and the
			// rank comes from m_PVP_Rank.
			this.m_SelfRankData.m_RoleName = CSDataCenter.m_PKHallRoad.Name;
			this.m_SelfRankData.m_RoleRank = CSDataCenter.s_instance.m_PVP_Rank;
			this.m_SelfRank.SetData(this.m_SelfRankData);
			this.m_NotJoinNote.gameObject.SetActive(false);
		}
		else
		{
			this.m_SelfRank.Hide();
			this.m_NotJoinNote.gameObject.SetActive(true);
		}
		this.GetRankData();
	}

	private void GetRankData()
	{
		CSMessageWaitServer.s_instance.SetVisible(true);
		Hashtable offlineReply = null;
		// Without a connection, ten generated entries with res "0" are handed to Send; they carry
		// no rank field. When connected, Send gets null.
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			offlineReply = new Hashtable();
			ArrayList arrayList = new ArrayList();
			for (int i = 0; i < 10; i++)
			{
				Hashtable entry = new Hashtable();
				entry.Add("auid", UnityEngine.Random.Range(100000, 999999).ToString());
				entry.Add("name", "Beleive" + UnityEngine.Random.Range(1, 100).ToString());
				entry.Add("rid", (1100001 + UnityEngine.Random.Range(0, 6)).ToString());
				entry.Add("lv", UnityEngine.Random.Range(50, 100));
				arrayList.Add(entry);
			}
			offlineReply.Add("res", "0");
			offlineReply.Add("list", arrayList);
		}
		GetPvPLeaderboardC2S.Send(1, CSInterfacePVP_Rank.s_RankCount, offlineReply);
	}

	public void GetRankResult(int Error, ArrayList ResultData)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if (Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetPvPLeaderboard_" + Error), 3f);
			return;
		}
		// Each element must be a CSRespondData.PvpRank for the foreach cast to succeed. Entries
		// are appended after any already in m_DataArray.
		foreach (CSRespondData.PvpRank pvpRank in ResultData)
		{
			CSPVP_PlayerData csPVP_PlayerData = new CSPVP_PlayerData();
			csPVP_PlayerData.m_RoleUID = pvpRank.auid;
			csPVP_PlayerData.m_RoleRank = pvpRank.rank;
			csPVP_PlayerData.m_RoleID = pvpRank.rid;
			csPVP_PlayerData.m_RoleName = pvpRank.name;
			csPVP_PlayerData.m_RoleLv = pvpRank.lv;
			this.m_DataArray.Add(csPVP_PlayerData);
		}
		this.Show();
	}

	public void Show()
	{
		foreach (CSPVP_PlayerData csPVP_PlayerData in this.m_DataArray)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(this.m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			gameObject.transform.parent = this.m_ItemScrollView.transform;
			gameObject.transform.localScale = Vector3.one;
			// Rows sit 100 units apart, so the fifth row is at y = -400.
			gameObject.transform.localPosition = new Vector3(0f, (float)(-100 * this.m_ItemArray.Count), 0f);
			this.m_ItemArray.Add(gameObject);
			CSInterfacePVP_RankItem component = gameObject.gameObject.GetComponentInChildren<CSInterfacePVP_RankItem>();
			component.SetData(csPVP_PlayerData);
		}
	}

	public void ClickClose()
	{
		CSUIsManager.s_PanelEffect(this.m_Panel, false, new Holoville.HOTween.Core.TweenDelegate.TweenCallback(this.CloseFinish), true);
	}

	public void CloseFinish()
	{
		UnityEngine.Object.Destroy(base.gameObject);
		CSUIsManager.s_SetChildList(base.gameObject, false);
		Resources.UnloadUnusedAssets();
	}

	private void IconPress()
	{
		// Pressing the own-rank icon shows the player's own data in the role popup at offset (80,
		// 0).
		CSMessageRolePVP.s_instance.OnMessageDisplay(this.m_SelfRankData, new Vector3(80f, 0f, 0f), false);
	}

	private void IconRelease()
	{
		CSMessageRolePVP.s_instance.OnMessageHide();
	}
}
