/*
 * Sends the role id under the key rid together with pvp_ai_type, or, with a pseudo table, parses
 * it locally through RegisterPvPContestantS2C instead.
 */
using System.Collections;
using static CSCommunication ;

public class RegisterPvPContestantC2S : Sender
{
	public static void Send (string roleid, string pvp_ai_type , Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable hashParam = new Hashtable ();
			hashParam.Add("rid", roleid);
			hashParam.Add("pvp_ai_type", pvp_ai_type);
			
			SendPacket(typeof(RegisterPvPContestantC2S).Name, hashParam, true);
		}
		else
		{
			RegisterPvPContestantS2C delay = new RegisterPvPContestantS2C() ;
			delay.Parse ( pseudo ) ;
		}
	}
}
