using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Mission screen: one tab for the main missions and one for the daily missions, a row for each
/// mission of the tab shown. A row of a finished mission claims its reward from the server; the
/// reward is then added to the player and shown in the mission-complete message. The tab badges
/// show a finished, unclaimed mission.
/// </summary>
public class CSInterfaceMission : MonoBehaviour
{
	public static CSInterfaceMission s_instance;

	[SerializeField] GameObject m_ItemPrefab;
	[SerializeField] UIScrollView m_ItemScrollView;
	[SerializeField] GameObject m_NoteMission;	// tab badges: a finished, unclaimed mission
	[SerializeField] GameObject m_NoteDaily;
	[SerializeField] CSInterfaceMissionMessage m_MissionMessage;

	private CSDatabase.MissionCycleType m_NowCycle = CSDatabase.MissionCycleType.Mission;
	private List<CSInterfaceMissionItem> m_ItemList = new List<CSInterfaceMissionItem>();
	private CSDatabase.MissionInfo m_GetMission;

	void Awake()
	{
		s_instance = this;
	}

	void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}

	void OnEnable()
	{
		ReceiveMissionRewardS2C.onRespond += GetMissionRewardResult;
	}

	void OnDisable()
	{
		ReceiveMissionRewardS2C.onRespond -= GetMissionRewardResult;
	}

	void Start()
	{
		Init();
	}

	/// <summary>
	/// Fetches the mission progress again and shows it.
	/// </summary>
	public void Init()
	{
		CSDataCenter.s_instance.GetMissionFromServer(Show);
	}

	/// <summary>
	/// Rebuilds the rows of the tab shown, one for each of its missions in the table's order.
	/// </summary>
	public void Show()
	{
		foreach (CSInterfaceMissionItem item in m_ItemList)
		{
			Destroy(item.gameObject);
		}
		m_ItemList.Clear();

		foreach (CSDatabase.MissionInfo info in CSDatabase.instance.GetMissionByCycleType(m_NowCycle))
		{
			GameObject go = (GameObject)Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity);
			go.transform.parent = m_ItemScrollView.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(0, -110 * m_ItemList.Count, 0);

			CSInterfaceMissionItem item = go.GetComponent<CSInterfaceMissionItem>();
			item.SetData(this, info);
			m_ItemList.Add(item);
		}

		UpdateButtonIcon();
	}

	public void ClickMission()
	{
		ChangeTab(CSDatabase.MissionCycleType.Mission);
	}

	public void ClickDaily()
	{
		if (CSDatabase.instance.GetLockResult(CSDatabase.LockType.MissionDaily, true))
		{
			return;
		}
		ChangeTab(CSDatabase.MissionCycleType.Daily);
	}

	private void ChangeTab(CSDatabase.MissionCycleType Cycle)
	{
		CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
		m_NowCycle = Cycle;
		Show();
	}

	/// <summary>
	/// Shows each tab's badge while it has a finished, unclaimed mission, and updates the lobby's.
	/// </summary>
	public void UpdateButtonIcon()
	{
		if (m_NoteMission != null)
		{
			m_NoteMission.SetActive(CSDatabase.instance.IsMissionFinish(CSDatabase.MissionCycleType.Mission));
		}
		if (m_NoteDaily != null)
		{
			m_NoteDaily.SetActive(CSDatabase.instance.IsMissionFinish(CSDatabase.MissionCycleType.Daily));
		}
		CSDataCenter.s_instance.UpdateMissionIcon();
	}

	/// <summary>
	/// Claims the reward of a finished mission; offline the reply is made from the mission's own
	/// reward list.
	/// </summary>
	public void ClickGet(CSDatabase.MissionInfo Mission)
	{
		if (Mission == null || Mission.m_State != CSDatabase.MissionState.Finish || m_GetMission != null)
		{
			return;
		}
		m_GetMission = Mission;

		Hashtable pseudo = null;
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			PacketHallRoad hallRoad = CSDataCenter.m_PKHallRoad;
			ArrayList rewardList = new ArrayList();
			int giveExp = 0;
			foreach (CSDatabase.RewardInfo reward in Mission.m_reward)
			{
				if (reward.m_ID == "exp")
				{
					giveExp += reward.m_Amount;
					continue;
				}
				ArrayList data = new ArrayList();
				data.Add(reward.m_ID);
				data.Add(reward.m_Amount);
				rewardList.Add(data);
			}
			pseudo = new Hashtable();
			pseudo.Add("res", (int)NetworkErrorCode.OK);
			pseudo.Add("lv", hallRoad.LV);
			pseudo.Add("exp", hallRoad.Exp + giveExp);
			pseudo.Add("ap", hallRoad.AP);
			pseudo.Add("ap_time", hallRoad.APLastAddTime * 1000);
			pseudo.Add("give_exp", giveExp);
			pseudo.Add("give_ap", 0);
			pseudo.Add("reward", rewardList);
		}

		CSMessageWaitServer.s_instance.SetVisible(true);
		ReceiveMissionRewardC2S.Send(Mission.m_id, pseudo);
	}

	/// <summary>
	/// The reply's coins are what the mission gave; lv, exp and ap are the new values.
	/// </summary>
	private void GetMissionRewardResult(int Error, CSRespondData.GetMissionItemData Result)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);

		CSDatabase.MissionInfo mission = m_GetMission;
		m_GetMission = null;

		if (Error != (int)NetworkErrorCode.OK || Result == null || mission == null)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("ReceiveMissionReward_" + Error), 3f);
			return;
		}

		PacketHallRoad hallRoad = CSDataCenter.m_PKHallRoad;
		hallRoad.Coin_General += Result.gcoin;
		hallRoad.Coin_Virtual += Result.vcoin;
		hallRoad.Coin_PVP += Result.pcoin;
		hallRoad.Coin_Elite += Result.ecoin;

		List<CSDatabase.RewardInfo> rewardInfo = new List<CSDatabase.RewardInfo>();
		foreach (CSRespondData.Reward reward in Result.reward)
		{
			CSDatabase.instance.SetItemData(reward.id, reward.amount);
			rewardInfo.Add(CSDatabase.NewRewardInfo(reward));
		}
		if (Result.give_exp > 0)
		{
			rewardInfo.Add(CSDatabase.NewRewardInfo("exp", Result.give_exp));
		}
		if (Result.gcoin > 0)
		{
			rewardInfo.Add(CSDatabase.NewRewardInfo("gcoin", Result.gcoin));
		}
		if (Result.vcoin > 0)
		{
			rewardInfo.Add(CSDatabase.NewRewardInfo("vcoin", Result.vcoin));
		}
		if (Result.pcoin > 0)
		{
			rewardInfo.Add(CSDatabase.NewRewardInfo("pcoin", Result.pcoin));
		}
		if (Result.give_ap > 0)
		{
			rewardInfo.Add(CSDatabase.NewRewardInfo("ap", Result.give_ap));
		}

		CSGameManager.s_PKHallRoadApBefore = hallRoad.AP;
		CSGameManager.s_PKHallRoadLevelBefore = hallRoad.LV;
		hallRoad.AP = Result.ap;
		hallRoad.APLastAddTime = Result.ap_time;
		hallRoad.LV = Result.lv;
		hallRoad.Exp = Result.exp;
		CSGameManager.s_PKHallRoadLevelAfter = hallRoad.LV;

		CSDatabase.instance.SetMissionState(mission.m_id, (int)CSDatabase.MissionState.GetFinish);

		if (CSInterfaceBasicInfo.s_instance != null)
		{
			CSInterfaceBasicInfo.s_instance.UpdateLV();
		}

		Show();

		if (m_MissionMessage != null)
		{
			m_MissionMessage.Show(mission, rewardInfo);
		}
	}

	/// <summary>
	/// Called by the mission-complete message when it is closed.
	/// </summary>
	public void ClickMessageClose()
	{
		UpdateButtonIcon();
		CSTutorialManager.Instance.Click(float.MaxValue);
	}
}
