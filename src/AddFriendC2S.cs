/*
 * Sends an add-friend request carrying the given UID, or, when a pseudo table is passed, parses
 * that table locally as the response instead of sending.
 */
using UnityEngine;
using System.Collections;

public class AddFriendC2S : CSCommunication.Sender
{
    public static void Send(string UID,Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSPacketKey.key_auid, UID);
            SendPacket(typeof(AddFriendC2S).Name, param);
        }
        else
        {
            new AddFriendS2C().Parse(pseudo);
        }
    }
}
