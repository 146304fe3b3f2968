/*
 * Requests PvP battle records with an empty payload under this class's name. A non-null pseudo is
 * parsed locally by GetPvPBattleRecordS2C instead.
 */
using System.Collections;
using static CSCommunication;
using CSRespondData;

public class GetPvPBattleRecordC2S : Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable ht = new Hashtable();
            SendPacket(typeof(GetPvPBattleRecordC2S).Name, ht);
        }
        else
        {
            new GetPvPBattleRecordS2C().Parse(pseudo);
        }
    }
}
