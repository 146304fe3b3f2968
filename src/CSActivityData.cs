/// <summary>
/// Holds one activity's settings, rewards and progress, and rates it against the current time from
/// CSDataCenter as closed, running or not yet open.
/// </summary>
public class CSActivityData
{
	public enum OpenState
	{
		Close,
		Doing,
		NotOpen,
		None
	}

	public string m_ID;

	public ActivityType m_Type;

	public int m_OriginalType;

	public string m_Title;

	public long m_TimeStart;

	public long m_TimeEnd;

	public string m_Description;

	public System.Collections.Generic.List<CSActivityReward> m_Reward;

	public string m_Icon;

	public int m_Progress;

	public string m_TargetItem;

	public int m_Note;

	public System.Collections.Generic.List<int> m_LabelNote;

	public CSActivityTypeData m_ActivityTypeData;

	/// <summary>
	/// Both bounds are inclusive, so a time equal to m_TimeStart or m_TimeEnd counts as Doing; None
	/// is never returned.
	/// </summary>
	public CSActivityData.OpenState GetOpenState()
	{
		long nowTime = CSDataCenter.s_instance.GetNowTime();
		if (nowTime > this.m_TimeEnd)
		{
			return CSActivityData.OpenState.Close;
		}
		if (nowTime < this.m_TimeStart)
		{
			return CSActivityData.OpenState.NotOpen;
		}
		return CSActivityData.OpenState.Doing;
	}
}
