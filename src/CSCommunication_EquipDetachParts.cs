/*
 * Sends an index, id and type, then reports the result code. On success it also passes the raw
 * reply table, so subscribers read any further fields themselves. Failure codes and a missing
 * "res" come with a null table. A pseudo table is parsed locally.
 */
using System.Collections;

public class EquipDetachPartsC2S : CSCommunication.Sender{
	public static void Send( int index, string id, int type, Hashtable pseudo=null )
	{
		//10206.卸除零件
		if(pseudo == null){
			//發封包
			Hashtable ht = new Hashtable();
			ht.Add("index", index);
			ht.Add("id", id);
			ht.Add("type", type);
			SendPacket(typeof(EquipDetachPartsC2S).Name, ht, true);
			}
		else{
			new EquipDetachPartsS2C().Parse(pseudo);
			}
		}
	}
public class EquipDetachPartsS2C : CSCommunication.Receiver{
	public static event System.Action<int, Hashtable> onRespond;
	public override void Parse(Hashtable param)
	{
		//拿目前的命令編號
		string read = "res";
		// Unlike most receivers, this path logs no warning before reporting -1.
		if(!param.ContainsKey(read)){
			if(onRespond != null)
				onRespond(-1, null);
			return;
			}
		int res = int.Parse(param[read].ToString());
		if(res != 0){
			if(onRespond != null)
				onRespond(res, null);
			return;
			}
		// The whole param table, including "res", is passed on unchanged.
		if(onRespond != null)
			onRespond(res, param);
		}
	}
