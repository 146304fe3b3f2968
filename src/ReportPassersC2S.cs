/*
 * Sends chapterID under the key id, or, with a pseudo table, parses it locally through
 * ReportPassersS2C instead of sending.
 */
using System.Collections;
using static CSCommunication ;

public class ReportPassersC2S : Sender
{
	public static void Send (string chapterID , Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable hashParam = new Hashtable ();
			hashParam.Add("id", chapterID);
			
			SendPacket(typeof(ReportPassersC2S).Name, hashParam, true);
		}
		else
		{
			ReportPassersS2C delay = new ReportPassersS2C() ;
			delay.Parse ( pseudo ) ;
		}
	}
}
