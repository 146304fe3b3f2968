/*
 * Sends id and amount, or, with a pseudo table, parses it locally through SellS2C instead of
 * sending.
 */
using System.Collections;
using static CSCommunication ;

public class SellC2S : Sender
{
	public static void Send ( string id, int amount , Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable hashParam = new Hashtable ();
			hashParam.Add("id", id);
			hashParam.Add("amount", amount);
			
			SendPacket(typeof(SellC2S).Name, hashParam, true);
		}
		else
		{
			SellS2C delay = new SellS2C() ;
			delay.Parse ( pseudo ) ;
		}
	}
}
