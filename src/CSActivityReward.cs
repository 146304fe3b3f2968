/// <summary>
/// Field-only record of one reward entry: an ID, an index, a state and two RewardInfo lists that
/// start empty.
/// </summary>
public class CSActivityReward
{
	public string m_ID = string.Empty;

	public System.Collections.Generic.List<CSDatabase.RewardInfo> m_Reward = new System.Collections.Generic.List<CSDatabase.RewardInfo>();

	public int m_Index;

	public System.Collections.Generic.List<CSDatabase.RewardInfo> m_TargetItem = new System.Collections.Generic.List<CSDatabase.RewardInfo>();

	public int m_State;
}
