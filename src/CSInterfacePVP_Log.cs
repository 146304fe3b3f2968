/*
 * Shows the PvP battle log. On start it either requests the records from the server or, when
 * CSDataCenter already holds them, lists them at once. The request goes out through
 * GetPvPBattleRecordC2S, and the answer comes back through GetPvPBattleRecordS2C.onRespond, which
 * this panel listens to only while enabled. GetRecordResult copies the records into CSDataCenter,
 * sets m_IsGetPvpRecord and calls Show. Show reads the shared list, sorts it by battle time and
 * spawns one CSInterfacePVP_LogItem row per record, with the newest at the top.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSInterfacePVP_Log : MonoBehaviour
{
	[SerializeField]
	private UIPanel m_Panel;
	[SerializeField]
	private GameObject m_ItemPrefab;
	[SerializeField]
	private UIScrollView m_ItemScrollView;
	[SerializeField]
	private UILabel m_NoPvpLogText;
	/// <summary>
	/// Holds every row spawned by Show; its count sets the next row's vertical offset.
	/// </summary>
	private ArrayList m_ItemArray = new ArrayList();

	private void OnEnable()
	{
		GetPvPBattleRecordS2C.onRespond += new Action<int, ArrayList>(this.GetRecordResult);
	}

	private void OnDisable()
	{
		// Removal works with a new delegate because delegates with the same target and method
		// compare equal.
		GetPvPBattleRecordS2C.onRespond -= new Action<int, ArrayList>(this.GetRecordResult);
	}

	private void Start()
	{
		// m_IsGetPvpRecord is set only after a successful reply, so a later opening reuses the
		// records cached in CSDataCenter instead of asking again.
		if (!CSDataCenter.s_instance.m_IsGetPvpRecord)
		{
			this.GetRecordData();
		}
		else
		{
			this.Show();
		}
	}

	private void GetRecordData()
	{
		CSMessageWaitServer.s_instance.SetVisible(true);
		Hashtable offlineReply = null;
		// When not connected, a reply table with res "0" and ten generated records is built and
		// passed to Send; when connected, Send gets null.
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			offlineReply = new Hashtable();
			ArrayList arrayList = new ArrayList();
			for (int i = 0; i < 10; i++)
			{
				long battleTime = 0L;
				// Integer Random.Range excludes its upper bound, so each record picks one of four
				// windows and lands a random 1 to 259199, 86399, 3599 or 59 units before
				// GetNowTime.
				int timeRange = UnityEngine.Random.Range(0, 4);
				if (timeRange == 0)
				{
					battleTime = CSDataCenter.s_instance.GetNowTime() - (long)UnityEngine.Random.Range(1, 259200);
				}
				else if (timeRange == 1)
				{
					battleTime = CSDataCenter.s_instance.GetNowTime() - (long)UnityEngine.Random.Range(1, 86400);
				}
				else if (timeRange == 2)
				{
					battleTime = CSDataCenter.s_instance.GetNowTime() - (long)UnityEngine.Random.Range(1, 3600);
				}
				else if (timeRange == 3)
				{
					battleTime = CSDataCenter.s_instance.GetNowTime() - (long)UnityEngine.Random.Range(1, 60);
				}
				Hashtable record = new Hashtable();
				record.Add("ctime", battleTime * 1000L);
				record.Add("opponent_auid", UnityEngine.Random.Range(100000, 999999).ToString());
				record.Add("opponent_name", "Beleive" + UnityEngine.Random.Range(1, 100).ToString());
				record.Add("opponent_rid", (1100001 + UnityEngine.Random.Range(0, 6)).ToString());
				record.Add("opponent_lv", UnityEngine.Random.Range(50, 100));
				record.Add("variation", UnityEngine.Random.Range(-1000, 1000));
				arrayList.Add(record);
			}
			offlineReply.Add("res", "0");
			offlineReply.Add("list", arrayList);
		}
		GetPvPBattleRecordC2S.Send(offlineReply);
	}

	private void GetRecordResult(int Error, ArrayList ResultData)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		// Any nonzero code shows the localized text for GetPvPBattleRecord_ plus the code, e.g.
		// GetPvPBattleRecord_3, and leaves the flag unset so the next opening asks again.
		if (Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetPvPBattleRecord_" + Error), 3f);
			return;
		}
		// The foreach casts each element, so every entry must be a CSRespondData.PvpBattleRecord.
		foreach (CSRespondData.PvpBattleRecord pvpBattleRecord in ResultData)
		{
			CSDataCenter.s_instance.AddPvpRecord(pvpBattleRecord.ctime, pvpBattleRecord.opponent_auid, pvpBattleRecord.opponent_name, pvpBattleRecord.opponent_rid, pvpBattleRecord.opponent_lv, pvpBattleRecord.variation);
		}
		CSDataCenter.s_instance.m_IsGetPvpRecord = true;
		this.Show();
	}

	public void Show()
	{
		// Viewing the log clears the change flag and the PvP note on the lobby button.
		CSDataCenter.s_instance.m_PvpLogChange = false;
		if (CSInterfaceLobby.s_instance != null)
		{
			CSInterfaceLobby.s_instance.UpdateNote(CSLobbyButton.LOBBYBUTTONTYPE.PVP, false);
		}
		ArrayList m_PVP_RecordData = CSDataCenter.s_instance.m_PVP_RecordData;
		// The sort is in place on the shared list and ascending by m_BattleTime; walking it from
		// the end puts the newest record in the first row. Example: times 5, 9, 7 sort to 5, 7, 9
		// and the rows show 9, 7, 5.
		m_PVP_RecordData.Sort(new CSInterfacePVP_Log.TimeDoingComparer());
		for (int i = m_PVP_RecordData.Count - 1; i >= 0; i--)
		{
			CSPVP_PlayerData c = m_PVP_RecordData[i] as CSPVP_PlayerData;
			GameObject gameObject = UnityEngine.Object.Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			gameObject.transform.parent = m_ItemScrollView.transform;
			gameObject.transform.localScale = Vector3.one;
			// Rows are stacked 100 units apart, so the third row gets y = -200.
			gameObject.transform.localPosition = new Vector3(0f, (float)(-100 * m_ItemArray.Count), 0f);
			this.m_ItemArray.Add(gameObject);
			CSInterfacePVP_LogItem component = gameObject.gameObject.GetComponentInChildren<CSInterfacePVP_LogItem>();
			component.SetData(this, c);
		}
		// The empty-log label is shown only when CSDataCenter has no records.
		if (m_PVP_RecordData.Count > 0)
		{
			m_NoPvpLogText.gameObject.SetActive(false);
		}
		else
		{
			m_NoPvpLogText.gameObject.SetActive(true);
		}
	}

	public void ClickClose()
	{
		CSUIsManager.s_PanelEffect(this.m_Panel, false, new Holoville.HOTween.Core.TweenDelegate.TweenCallback(this.CloseFinish), true);
	}

	public void CloseFinish()
	{
		// Unity's Destroy takes effect after the current frame, so base.gameObject is still usable
		// by s_SetChildList on the next line.
		UnityEngine.Object.Destroy(base.gameObject);
		CSUIsManager.s_SetChildList(base.gameObject, false);
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Orders records by ascending m_BattleTime; a pair where either side is not a CSPVP_PlayerData
	/// counts as equal.
	/// </summary>
	public class TimeDoingComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			if (!(x is CSPVP_PlayerData) || !(y is CSPVP_PlayerData))
			{
				return 0;
			}
			CSPVP_PlayerData recordX = (CSPVP_PlayerData)x;
			CSPVP_PlayerData recordY = (CSPVP_PlayerData)y;
			if (recordX.m_BattleTime < recordY.m_BattleTime)
			{
				return -1;
			}
			if (recordX.m_BattleTime > recordY.m_BattleTime)
			{
				return 1;
			}
			return 0;
		}
	}
}
