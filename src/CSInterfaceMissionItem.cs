using UnityEngine;

/// <summary>
/// One row of the mission screen: name, progress, rewards, the claim button of a finished mission
/// and the mark of a claimed one.
/// </summary>
public class CSInterfaceMissionItem : MonoBehaviour
{
	[SerializeField] UILabel m_Name;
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
		// Progress is shown as done/target, for example "3/5"; a finished mission shows the target.
		int amount = Data.m_State == CSDatabase.MissionState.Doing ? Mathf.Min(Data.m_finishAmount, Data.m_targetAmount) : Data.m_targetAmount;
		m_Progress.text = amount + "/" + Data.m_targetAmount;

		m_BtnGet.SetActive(Data.m_State == CSDatabase.MissionState.Finish);
		m_Finished.SetActive(Data.m_State == CSDatabase.MissionState.GetFinish);

		for (int i = 0; i < m_Reward.Length; i++)
		{
			if (i < Data.m_reward.Count)
			{
				m_Reward[i].SetData(Data.m_reward[i]);
			}
			else
			{
				m_Reward[i].gameObject.SetActive(false);
			}
		}
	}

	public void ClickGet()
	{
		CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
		m_InterfaceMission.ClickGet(m_Data);
	}
}
