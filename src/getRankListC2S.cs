/*
 * Requests rank entries _start to _end for one activity. A non-null pseudo skips the network and
 * feeds that table straight to getRankListS2C.Parse, as if the server had replied.
 */
using System.Collections;

public class getRankListC2S :  CSCommunication.Sender{

	public static void Send( string activity_id , int activity_type , int _start , int _end , Hashtable pseudo = null)
	{
		if( pseudo == null)
		{
			Hashtable ht = new Hashtable();
			ht.Add("activityId", activity_id);
			ht.Add("activityType", activity_type);
			ht.Add("start", _start);
			ht.Add("end", _end);

			CSCommunication.SendPacket(typeof(getRankListC2S).Name, ht, true);
		}
		else
		{
			getRankListS2C st = new getRankListS2C();
			st.Parse( pseudo );
		}
	}
}
