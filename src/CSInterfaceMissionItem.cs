using UnityEngine;

/// <summary>
/// One row of the mission screen: name, description, progress, up to two rewards, and the claim
/// button of a finished mission. Clicking a finished row claims it.
/// </summary>
public class CSInterfaceMissionItem : MonoBehaviour
{
	[SerializeField] UILabel m_Name;
	[SerializeField] UILabel m_Description;
	[SerializeField] UILabel m_Progress;
	[SerializeField] CSInterfaceMissionReward[] m_Reward;
	[SerializeField] GameObject m_BtnGet;
	[SerializeField] GameObject m_Finished;

	private CSInterfaceMission m_InterfaceMission;
	public CSDatabase.MissionInfo m_Data;

	public void SetData(CSInterfaceMission InterfaceMission, CSDatabase.MissionInfo Data)
	{
		m_InterfaceMission = InterfaceMission;
		m_Data = Data;

		m_Name.text = Data.m_name;
		if (m_Description != null)
		{
			m_Description.text = Data.m_description;
		}
		// Progress is shown as done/target, for example "3/5"; a finished mission shows the target.
		int amount = Data.m_State == CSDatabase.MissionState.Doing ? Mathf.Min(Data.m_finishAmount, Data.m_targetAmount) : Data.m_targetAmount;
		m_Progress.text = amount + "/" + Data.m_targetAmount;

		for (int i = 0; i < m_Reward.Length; i++)
		{
			if (Data.m_reward != null && i < Data.m_reward.Count)
			{
				m_Reward[i].SetData(Data.m_reward[i]);
			}
			else
			{
				m_Reward[i].gameObject.SetActive(false);
			}
		}

		m_BtnGet.SetActive(Data.m_State == CSDatabase.MissionState.Finish);
		if (m_Finished != null)
		{
			m_Finished.SetActive(Data.m_State == CSDatabase.MissionState.GetFinish);
		}
	}

	public void ClickGet()
	{
		CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
		m_InterfaceMission.ClickGet(m_Data);
	}
}
