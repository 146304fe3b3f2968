/*
 * Sends a battle-fail bulletin request with an empty parameter table and false as SendPacket's
 * third argument; a pseudo table is parsed locally instead.
 */
using UnityEngine;
using System.Collections;

public class BulletinBattleFailC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if(pseudo == null)
        {
            Hashtable param = new Hashtable();
            SendPacket(typeof(BulletinBattleFailC2S).Name, param, false);
        }
        else
        {
            new BulletinBattleFailS2C().Parse(pseudo);
        }
    }
}
