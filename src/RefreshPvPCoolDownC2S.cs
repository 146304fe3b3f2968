/*
 * With no pseudo table, sends an empty request; with one, parses it locally as the reply so
 * RefreshPvPCoolDownS2C subscribers fire without sending anything.
 */
using System.Collections;
using static CSCommunication ;

public class RefreshPvPCoolDownC2S : Sender
{
	public static void Send (Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable hashParam = new Hashtable ();
			
			SendPacket(typeof(RefreshPvPCoolDownC2S).Name, hashParam, true);
		}
		else
		{
			RefreshPvPCoolDownS2C delay = new RefreshPvPCoolDownS2C() ;
			delay.Parse ( pseudo ) ;
		}
	}
}
