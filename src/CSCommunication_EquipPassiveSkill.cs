/*
 * EquipPassiveSkillS2C.Parse reads the "res" code from a reply and raises onRespond with it,
 * logging a warning and reporting -1 when the key is missing.
 */
using System.Collections;

public class EquipPassiveSkillC2S : CSCommunication.Sender{
	public static void Send( string id, Hashtable pseudo=null )
	{
		///10202.設定使用被動技【裝備】
		if(pseudo == null){
			Hashtable ht = new Hashtable();
			ht.Add("id", id);
			}
		else{
			}	
		}
	}
public class EquipPassiveSkillS2C : CSCommunication.Receiver{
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
		int res = int.Parse(param[read].ToString());
		if(onRespond != null)
			onRespond(res);
		}	
	}
