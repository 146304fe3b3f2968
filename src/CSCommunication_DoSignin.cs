/*
 * Sends an empty sign-in request and reports the result code with a SignInData built from the
 * reply. "res" is required, and its absence reports -1 with null. "reward" and "change_reward" are
 * optional: the change replaces id and amount only when its originals match the reward, and it
 * records those originals.
 */
using System.Collections;

public class DoSigninC2S : CSCommunication.Sender{
	public static void Send( Hashtable pseudo=null )
	{
		//10177.每日登入
		if(pseudo == null){
			//發封包
			Hashtable ht = new Hashtable();
			SendPacket(typeof(DoSigninC2S).Name, ht, true);
			}
		else{
			new DoSigninS2C().Parse(pseudo);
			}
		}
	}
public class DoSigninS2C : CSCommunication.Receiver{
	public static event System.Action<int, CSRespondData.SignInData> onRespond;
	public override void Parse(Hashtable param)
	{
		//拿目前的命令編號
		string read = "res";
		if(!param.ContainsKey(read)){
			UnityEngine.Debug.LogWarning("packet key: " + read + " is not exist!");
			if(onRespond != null)
				onRespond(-1, null);
			return;
			}
		int res = int.Parse(param[read].ToString());
		CSRespondData.SignInData resData = new CSRespondData.SignInData();
		// When "reward" is absent, id and amount keep their defaults, and the change check below
		// compares against those defaults.
		read = "reward";
		if(param.ContainsKey(read)){
			Hashtable data = param[read] as Hashtable;
			resData.id = data["id"].ToString();
			resData.amount = int.Parse(data["amount"].ToString());
			}
		else
			UnityEngine.Debug.LogWarning("packet key: " + read + " is not exist!");
		read = "change_reward";
		if(param.ContainsKey(read)){
			Hashtable data = param[read] as Hashtable;
			// Both original keys must exist and match. Otherwise resData keeps the plain reward
			// and the change is ignored silently.
			if(data.ContainsKey("original_id") &&
			   data.ContainsKey("original_amount") &&
			   data["original_id"].ToString() == resData.id &&
			   int.Parse(data["original_amount"].ToString()) == resData.amount){
				resData.id = data["id"].ToString();
				resData.amount = int.Parse(data["amount"].ToString());
				resData.original_id = data["original_id"].ToString();
				resData.original_amount = int.Parse(data["original_amount"].ToString());
				}
			}
		else
			UnityEngine.Debug.LogWarning("packet key: " + read + " is not exist!");
		if(onRespond != null)
			onRespond(res, resData);
		}
	}
