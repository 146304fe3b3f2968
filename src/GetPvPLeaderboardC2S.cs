/*
 * Requests leaderboard rows between start and end, sent unchanged under this class's name. A
 * non-null pseudo is parsed locally by GetPvPLeaderboardS2C instead.
 */
using System.Collections;
using static CSCommunication;

public class GetPvPLeaderboardC2S : Sender
{
	public static void Send(int start, int end, Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable ht = new Hashtable();
			ht.Add("start", start);
			ht.Add("end", end);

			SendPacket(typeof(GetPvPLeaderboardC2S).Name, ht);
		}
		else
		{
			new GetPvPLeaderboardS2C().Parse(pseudo);
		}
	}
}
