/*
 * Derives a numeric account id from the shared role info's UID when the component starts, saves it
 * as "StudentID", then posts a "check" request to the invite endpoint. sendMemberInvite posts an
 * "invite" request with a friend id and shows the returned "friend" value in InviteNum. It reads
 * auid, so it sends 0 unless Start has already set it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using LitJson;

public class Invite_ : MonoBehaviour {
	public Text InviteNum;
	public string secret_key;
	public int auid;
	// Use this for initialization
	void Start () {
		if(CSDataCenter.m_PKRoleInfo != null)
		{
			// If the UID has no "_", the whole UID is used; otherwise the second piece is, so
			// "ab_123_x" gives "123".
			string[] lStr = CSDataCenter.m_PKRoleInfo.UID.Split(new string[]{"_"},StringSplitOptions.None);
			string realUID;
			if( lStr.Length==1 )
			{
				realUID = lStr[0];
			}
			else
			{
				realUID = lStr[1];
			}
			// int.Parse throws on a non-integer piece, which ends Start before the request
			// coroutine is started.
			auid = int.Parse( realUID );
			print(realUID);
			PlayerPrefs.SetString("StudentID",realUID);
		}
		StartCoroutine(sendGetMemberInvite());
	}
	
	public void clickMemberInvite(){
	}
	// Update is called once per frame
	void Update () {
	
	}
	
	public IEnumerator sendMemberInvite(string ST){
		Dictionary<string, string> headers = new Dictionary<string, string>();
		WWWForm wwwform = new WWWForm();
		wwwform.AddField("cmd","invite");
		wwwform.AddField("auid",auid.ToString());
		wwwform.AddField("fb_id",ST);
		byte[] rawData = wwwform.data;
		
		string strURL = "https://rewards-api.example/reward/invite_friend.php";
		WWW www = new WWW(strURL,rawData,headers);
		
		
		yield return www;
		
		Debug.Log(strURL);

		Debug.Log("Json data : " + www.text);
		
		// A failed request is only logged, so InviteNum keeps its previous text.
		if (www.error != null)
		{
			Debug.Log("Error load detail member profile : " + www.error);
		}
		else
		{
			JsonData json = JsonMapper.ToObject(www.text);
			// The reply must contain a "friend" key, or the indexer throws before "status" is
			// logged.
			InviteNum.text = json["friend"].ToString();
			Debug.Log(json["status"]);
		}
		
		yield return null;
	}
	
	public IEnumerator sendGetMemberInvite(){
		Dictionary<string, string> headers = new Dictionary<string, string>();
		WWWForm wwwform = new WWWForm();
		wwwform.AddField("cmd","check");
		wwwform.AddField("auid",auid.ToString());
		byte[] rawData = wwwform.data;
		
		string strURL = "https://rewards-api.example/reward/invite_friend.php";
		WWW www = new WWW(strURL,rawData,headers);
		
		yield return www;
		
		Debug.Log(strURL);
		
		Debug.Log("Json data : " + www.text);
		
		if (www.error != null)
		{
			Debug.Log("Error load detail member profile : " + www.error);
		}
		else
		{
			JsonData json = JsonMapper.ToObject(www.text);
		}
		
		yield return null;
	}
}
