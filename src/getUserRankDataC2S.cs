/*
 * Requests the user rank data for one activity, or runs a supplied pseudo table through
 * getUserRankDataS2C locally.
 */
using System.Collections;

public class getUserRankDataC2S :  CSCommunication.Sender{

	public static void Send( string activity_id , int activity_type , Hashtable pseudo = null)
	{
		if( pseudo == null)
		{
			Hashtable ht = new Hashtable();
			ht.Add("activityId", activity_id);
			ht.Add("activityType", activity_type);

			CSCommunication.SendPacket(typeof(getUserRankDataC2S).Name, ht, true);
		}
		else
		{
			getUserRankDataS2C st = new getUserRankDataS2C();
			st.Parse( pseudo );
		}
	}
}
