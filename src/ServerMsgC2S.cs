/*
 * Sends an empty request, or, with a pseudo table, parses it locally through ServerMsgS2C instead
 * of sending.
 */
using System.Collections;
using static CSCommunication ;

public class ServerMsgC2S : Sender
{
	public static void Send (Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable hashParam = new Hashtable ();
			
			SendPacket(typeof(ServerMsgC2S).Name, hashParam, false);
		}
		else
		{
			ServerMsgS2C delay = new ServerMsgS2C() ;
			delay.Parse ( pseudo ) ;
		}
	}
}
