/*
 * Collects activity progress records from one or more reply packets into a shared static list. It
 * raises onRespond with that list only when the reply's "size" is 0 or absent, then clears the
 * list. Replies with a non-zero size keep adding records for a later packet to deliver. A pseudo
 * table is parsed locally.
 */
using System.Collections;
using System.Collections.Generic;

public class GetActivityRecordC2S : CSCommunication.Sender{
	public static void Send( Hashtable pseudo=null )
	{
		///10189.活動進度取得
		if(pseudo == null){
			//發封包
			Hashtable ht = new Hashtable();
			SendPacket(typeof(GetActivityRecordC2S).Name, ht, true);
			}
		else
			new GetActivityRecordS2C().Parse(pseudo);
		}
	}
public class GetActivityRecordS2C : CSCommunication.Receiver{
	public static event System.Action<int, List<CSRespondData.ActivitRecordData>> onRespond;
	/// <summary>
	/// Records accumulate across Parse calls until a packet with size 0 flushes them. The same list
	/// object is cleared right after the event, so subscribers that keep the data must copy it
	/// during the callback.
	/// </summary>
	static public List<CSRespondData.ActivitRecordData> s_ActivityRecordData = new List<CSRespondData.ActivitRecordData>();
	public override void Parse(Hashtable param)
	{
		//拿目前的命令編號
		string read = "res";
		// Returning here leaves any records gathered from earlier packets in the static list.
		if(!param.ContainsKey(read)){
			UnityEngine.Debug.LogWarning("packet key: " + read + " is not exist!");
			if(onRespond != null)
				onRespond(-1, null);
			return;
			}
		int res = int.Parse(param[read].ToString());

		read = "list";
		if(param.ContainsKey(read)){
			ArrayList ary = param[read] as ArrayList;
			foreach(Hashtable data in ary){
				if(data.Count == 0)
					continue;
				CSRespondData.ActivitRecordData resData = new CSRespondData.ActivitRecordData();
				resData.id = ParseString(data, "id");
				resData.originalType = ParseInt(data, "type");
				// The converted type decides how "progress" is read. Types 11 and 13 hold one
				// number, 12 takes the first item of a list, and 14 takes every item of a list.
				// Any other type is skipped and never stored.
				resData.type = CSDatabase.OriginalTypeToType(resData.originalType);
				object progressObject = data["progress"];
				if(resData.type == 11) {
					resData.progress.Add(int.Parse(progressObject.ToString()));
					}
				else if(resData.type == 12) {
					ArrayList uiList = progressObject as ArrayList;
					resData.progress.Add(int.Parse(uiList[0].ToString()));
					}
				else if(resData.type == 13) {
					resData.progress.Add(int.Parse(progressObject.ToString()));
					}
				else if(resData.type == 14) {
					ArrayList uiList = progressObject as ArrayList;
					foreach(object item in uiList) {
						resData.progress.Add(int.Parse(item.ToString()));
						}
					}
				else {
					continue;
					}
				s_ActivityRecordData.Add(resData);
				}
			}
		else
			UnityEngine.Debug.LogWarning("packet key: " + read + " is not exist!");

		// Starting at 0 means a missing "size" ends the sequence just as an explicit 0 does.
		int size = 0;
		read = "size";
		if(!param.ContainsKey(read)){
			UnityEngine.Debug.LogWarning("packet key: " + read + " is not exist!");
			}
		else {
			size = int.Parse(param[read].ToString());
			}	
		
		if(size == 0) {
			if(onRespond != null)
				onRespond(res, s_ActivityRecordData);
			s_ActivityRecordData.Clear();
			}
		}
	}
