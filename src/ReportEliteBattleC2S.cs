/*
 * Sends the battle index, the role id and the hp and anger values of both sides, or, with a pseudo
 * table, parses it locally through ReportEliteBattleS2C.
 */
using System.Collections;
using static CSCommunication ;

public class ReportEliteBattleC2S : Sender
{
	public static void Send (int index, string role_id, int role_hp, int playerRage, int tag_hp, int tag_anger , Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable hashParam = new Hashtable ();
			hashParam.Add("index", index);
			hashParam.Add("role_id", role_id);
			hashParam.Add("role_hp", role_hp);
			// The parameter playerRage is sent under the key role_anger.
			hashParam.Add("role_anger", playerRage);
			hashParam.Add("tag_hp", tag_hp);
			hashParam.Add("tag_anger", tag_anger);
			
			SendPacket(typeof(ReportEliteBattleC2S).Name, hashParam, true);
		}
		else
		{
			ReportEliteBattleS2C delay = new ReportEliteBattleS2C() ;
			delay.Parse ( pseudo ) ;
		}
	}
}
