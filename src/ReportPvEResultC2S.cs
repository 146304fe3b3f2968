/*
 * Reports a chapter result to the server. Unlike the other senders it has no pseudo path, and it
 * sends nothing while the current connection flag is false.
 */
using System.Collections;
using static CSCommunication ;
using static CSDatabase;


public class ReportPvEResultC2S : Sender
{
	public static void Send( CSDatabase.ChapterInfo chapter, int result, Hashtable prop, Hashtable prop1)
	{
		if(CSNetworkManager.s_NowNetwork.m_Connection == false)
			return;
				
		Hashtable hashParam = new Hashtable();
		hashParam.Add("ch_id", chapter.m_ID);
		hashParam.Add("result", result);
		hashParam.Add("prop",prop);
		// prop1 is included only for PVP chapters; for other types that argument is ignored.
		if(chapter.m_Type == CSChapterType.PVP)
		{	
			hashParam.Add("prop1",prop1);
		}
				
		
		SendPacket(typeof(ReportPvEResultC2S).Name, hashParam, false);
	}
}
