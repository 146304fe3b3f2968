/*
 * Sends store_id as the only request field, or, given a pseudo table, parses it locally through
 * RefreshStoreS2C instead of sending.
 */
using System.Collections;
using static CSCommunication ;

public class RefreshStoreC2S : Sender
{
	public static void Send (int store_id , Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable hashParam = new Hashtable ();
			hashParam.Add("store_id", store_id);
			
			SendPacket(typeof(RefreshStoreC2S).Name, hashParam, true);
		}
		else
		{
			RefreshStoreS2C delay = new RefreshStoreS2C() ;
			delay.Parse ( pseudo ) ;
		}
	}
}
