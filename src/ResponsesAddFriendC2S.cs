/*
 * Sends the type and the UID under the key auid, or, with a pseudo table, parses it locally
 * through ResponsesAddFriendS2C instead of sending.
 */
using System.Collections;
using static CSCommunication ;

public class ResponsesAddFriendC2S : Sender
{
	public static void Send (int type, string UID , Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable hashParam = new Hashtable ();
			hashParam.Add("type", type);
			hashParam.Add("auid", UID);
			
			SendPacket(typeof(ResponsesAddFriendC2S).Name, hashParam, true);
		}
		else
		{
			ResponsesAddFriendS2C delay = new ResponsesAddFriendS2C() ;
			delay.Parse ( pseudo ) ;
		}
	}
}
