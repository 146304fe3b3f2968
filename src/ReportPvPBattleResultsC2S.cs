/*
 * Sends the battle_res value, or, with a pseudo table, parses it locally through
 * ReportPvPBattleResultsS2C so its subscribers fire without sending.
 */
using System.Collections;
using static CSCommunication ;

public class ReportPvPBattleResultsC2S : Sender
{
	public static void Send (int battle_res , Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable hashParam = new Hashtable ();
			hashParam.Add("battle_res", battle_res);
			
			SendPacket(typeof(ReportPvPBattleResultsC2S).Name, hashParam, true);
		}
		else
		{
			ReportPvPBattleResultsS2C delay = new ReportPvPBattleResultsS2C() ;
			delay.Parse ( pseudo ) ;
		}
	}
}
