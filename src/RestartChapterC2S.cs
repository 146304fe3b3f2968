/*
 * Sends the chapter string, or, with a pseudo table, parses it locally through RestartChapterS2C
 * instead of sending.
 */
using System.Collections;
using static CSCommunication ;

public class RestartChapterC2S : Sender
{
	public static void Send (string chapter , Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable hashParam = new Hashtable ();
			hashParam.Add("chapter", chapter);
			
			SendPacket(typeof(RestartChapterC2S).Name, hashParam, true);
		}
		else
		{
			RestartChapterS2C delay = new RestartChapterS2C() ;
			delay.Parse ( pseudo ) ;
		}
	}
}
