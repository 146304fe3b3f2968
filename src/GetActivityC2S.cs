/*
 * Requests the activity list with an empty payload, or hands a pseudo table straight to
 * GetActivityS2C.Parse without sending.
 */
using System.Collections;

public class GetActivityC2S : CSCommunication.Sender{
	public static void Send( Hashtable pseudo=null )
	{
		//10188.活動清單取得
		if(pseudo == null){
			//發封包
			Hashtable ht = new Hashtable();
			SendPacket(typeof(GetActivityC2S).Name, ht, true);
			}
		else
			new GetActivityS2C().Parse(pseudo);
		}
	}
