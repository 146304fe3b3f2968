/*
 * Requests the reward tiers of one activity, or, with a non-null pseudo, parses that table locally
 * through getRankRewardListS2C instead of sending.
 */
using System.Collections;

public class getRankRewardListC2S :  CSCommunication.Sender{

	public static void Send( string activity_id , int activity_type , Hashtable pseudo = null)
	{
		if( pseudo == null)
		{
			Hashtable ht = new Hashtable();
			ht.Add("activityId", activity_id);
			ht.Add("activityType", activity_type);

			CSCommunication.SendPacket(typeof(getRankRewardListC2S).Name, ht, true);
		}
		else
		{
			getRankRewardListS2C st = new getRankRewardListS2C();
			st.Parse( pseudo );
		}
	}
}
