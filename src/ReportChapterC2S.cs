/*
 * Sends the score and rate lists with the isPass flag, or, with a pseudo table, parses it locally
 * through ReportChapterS2C instead of sending.
 */
using System.Collections;
using static CSCommunication ;

public class ReportChapterC2S : Sender
{
	public static void Send (ArrayList score, ArrayList rate, bool isPass , Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable hashParam = new Hashtable ();
			hashParam.Add("score", score);
			hashParam.Add("rate", rate);
			hashParam.Add("isPass", isPass);
			
			SendPacket(typeof(ReportChapterC2S).Name, hashParam, true);
		}
		else
		{
			ReportChapterS2C delay = new ReportChapterS2C() ;
			delay.Parse ( pseudo ) ;
		}
	}
}
