using System.Collections;

/// <summary>
/// Sends a skill id and an index, then reports the result code through onRespond, or -1 when "res"
/// is missing. A pseudo table bypasses the network and goes straight to the receiver.
/// </summary>
public class EquipSkillC2S : CSCommunication.Sender{
	public static void Send( string id, int index, Hashtable pseudo=null )
	{
		///10201.設定出擊必殺技
		if(pseudo == null){
			//發封包
			Hashtable ht = new Hashtable();
			ht.Add("id", id);
			ht.Add("index", index);
			SendPacket(typeof(EquipSkillC2S).Name, ht, true);
			}
		else{
			new EquipSkillS2C().Parse(pseudo);
			}			
		}
	}
public class EquipSkillS2C : CSCommunication.Receiver{
	public static event System.Action<int> onRespond;
	public override void Parse(Hashtable param)
	{
		//拿目前的命令編號
		string read = "res";
		if(!param.ContainsKey(read)){
			UnityEngine.Debug.LogWarning("packet key: " + read + " is not exist!");
			if(onRespond != null)
				onRespond(-1);
			return;
			}
		// A non-numeric "res" throws here, and then no event is raised.
		int res = int.Parse(param[read].ToString());					
		if(onRespond != null)
			onRespond(res);
		}
	}
