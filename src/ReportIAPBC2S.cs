/*
 * Sends the pay_order string with false as the last SendPacket argument, or, with a pseudo table,
 * parses it locally through ReportIAPBS2C.
 */
using System.Collections;
using static CSCommunication ;

public class ReportIAPBC2S : Sender
{
	public static void Send (string pay_order, Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable hashParam = new Hashtable ();
			hashParam.Add("pay_order", pay_order);
			
			SendPacket(typeof(ReportIAPBC2S).Name, hashParam, false);
		}
		else
		{
			ReportIAPBS2C delay = new ReportIAPBS2C() ;
			delay.Parse ( pseudo ) ;
		}
	}
}
