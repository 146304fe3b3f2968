/*
 * Sends an index, eid and pid and reports only the result code through onRespond, or -1 when "res"
 * is absent. A pseudo table is parsed locally instead of sent.
 */
using System.Collections;

public class EquipInsertPartsC2S : CSCommunication.Sender{
	public static void Send( int index, string eid, string pid, Hashtable pseudo=null )
	{
		//10205.零件上膛
		if(pseudo == null){
			//發封包
			Hashtable ht = new Hashtable();
			ht.Add("index", index);
			ht.Add("eid", eid);
			ht.Add("pid", pid);
			SendPacket(typeof(EquipInsertPartsC2S).Name, ht, true);
			}
		else{
			new EquipInsertPartsS2C().Parse(pseudo);
			}
		}
	}
public class EquipInsertPartsS2C : CSCommunication.Receiver{
	public static event System.Action<int> onRespond;
	public override void Parse(Hashtable param)
	{
		//拿目前的命令編號
		string read = "res";
		if(!param.ContainsKey(read)){
			if(onRespond != null)
				onRespond(-1);
			return;
			}
		int res = int.Parse(param[read].ToString());
		// Both branches raise the same event with res, so success and failure differ only in the
		// value subscribers see.
		if(res != 0){
			if(onRespond != null)
				onRespond(res);	
			return;
			}
		if(onRespond != null)
			onRespond(res);
		}
	}
