using System.Collections;

/// <summary>
/// Reports a finished assassin chapter: the scores, rates and pass flag as the normal report, and
/// the values of the chapter conditions.
/// </summary>
public class reportAssassinChapterC2S : CSCommunication.Sender
{
	public static void Send (ArrayList score, ArrayList rate, bool isPass,
	                         int dodge, int trickk, int stamina,
	                         int turn, int attk, int defe,
	                         int success, int med, int speed, int combo, Hashtable pseudo = null)
	{
		// A pseudo reply is parsed locally instead of sending anything.
		if (pseudo == null)
		{
			Hashtable hashParam = new Hashtable ();
			hashParam.Add("score", score);
			hashParam.Add("rate", rate);
			hashParam.Add("isPass", isPass);
			hashParam.Add("dodge", dodge);
			hashParam.Add("trickk", trickk);
			hashParam.Add("stamina", stamina);
			hashParam.Add("turn", turn);
			hashParam.Add("attk", attk);
			hashParam.Add("defe", defe);
			hashParam.Add("success", success);
			hashParam.Add("med", med);
			hashParam.Add("speed", speed);
			hashParam.Add("combo", combo);
			
			SendPacket(typeof(reportAssassinChapterC2S).Name, hashParam, true);
		}
		else
		{
			reportAssassinChapterS2C delay = new reportAssassinChapterS2C() ;
			delay.Parse ( pseudo ) ;
		}
	}
}
