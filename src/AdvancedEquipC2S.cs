/*
 * Sends an advanced-equip request with the equipment id under the eid key; a non-null pseudo table
 * skips sending and is parsed locally as the response.
 */
using UnityEngine;
using System.Collections;

public class AdvancedEquipC2S : CSCommunication.Sender
{
    public static void Send(string eid, Hashtable pseudo = null)
    {
        if(pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSPacketKey.key_eid, eid);
            SendPacket(typeof(AdvancedEquipC2S).Name, param);
        }
        else
        {
            new AdvancedEquipS2C().Parse(pseudo);
        }
    }
}
