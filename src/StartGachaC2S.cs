/*
 * Sends a gacha request with type, count and flag, or hands a pseudo reply to StartGachaS2C
 * without sending anything.
 */
using System.Collections;
using UnityEngine;

public class StartGachaC2S : CSCommunication.Sender
{
	public static void Send(int type, int count, int flag, Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable param = new Hashtable();
            // Cosplay gacha requests go out under the virtual type.
            if (type == (int)CSConst.GachaType.GACHA_TYPE_COSPLAY)
                type = (int)CSConst.GachaType.GACHA_TYPE_VIRTUAL;

			param.Add("type", type);
			param.Add("count", count);
			param.Add("flag", flag);

			CSCommunication.SendPacket(typeof(StartGachaC2S).Name, param);
		}
		else
			(new StartGachaS2C()).Parse(pseudo);
	}
}
