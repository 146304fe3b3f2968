/*
 * Runs two in-game purchase flows, SMS and MOL, as chains of coroutines that post WWWForm requests
 * and read LitJson replies. An SMS buy starts in OnClickSmsBuy, which stores the clicked object's
 * name in Obj. BUYSMS then runs smsBuy, which signs an order, sends an SMS with the returned text,
 * waits 30 seconds, then runs smsCheck and, after a 200, smsCheckLocalPayment. A MOL buy is handed
 * to MolManeger.molBuy, and callMethodMOL later enters a matching check-then-reward chain through
 * molCheck and molCheckLocalPayment. Most steps also fire start/end log posts to a separate
 * endpoint, and the SMS log coroutines read the orderid_ and code_ fields that smsBuy sets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Text;
using System.Security.Cryptography;
using LitJson;

/// <summary>
/// Public fields are set on the component in the Unity inspector; partnerid_, gameid_ and userid_
/// are posted with almost every request, so they must be set before any buy starts.
/// </summary>
public class Controller : MonoBehaviour {

	/// <summary>
	/// clickMemberProfile is called each time this component is enabled and again before every MOL
	/// buy.
	/// </summary>
	public checkProfile MonoProfile;

	public GameObject bgSMSAlert;
	public GameObject bgMOLAlert;
	public GameObject bgAlert;
	public Text txtSMSAlert;
	public Text txtMOLAlert;
	public Text txtAlert;
	public Text txtLogout;
	public GameObject ConfirmSMS;

	public UILabel GemTX;
	public UILabel PriceTX;

	public int partnerid_;
	public int gameid_;
	/// <summary>
	/// In this class secret_ is never posted as a form field; it only enters the sig hash in smsBuy
	/// and is passed on to MolManeger.molBuy.
	/// </summary>
	public string secret_;
	/// <summary>
	/// Overwritten by Start when CSDataCenter.m_PKRoleInfo exists; otherwise it keeps its inspector
	/// value.
	/// </summary>
	public int userid_;

	///sms buy
	private string message_ ;
	/// <summary>
	/// message_ and serviceNumber_ are filled only from a status 200 reply in smsBuy and are then
	/// handed to SendSMS.Send.
	/// </summary>
	private string serviceNumber_ ;
	/// <summary>
	/// orderid_, code_ and sig_ are shared state, written at the start of each smsBuy and read by
	/// the SMS log coroutines, so a second smsBuy overwrites the values an earlier flow's logs
	/// still read.
	/// </summary>
	private string orderid_;
	private string code_;
	private string sig_;

	///mol buy
	public UIInput MolInput;

	public static Controller instance;

	/// <summary>
	/// OnClickSmsBuy renames this GameObject to codeName, and Obj holds the clicked object's name,
	/// which smsBuy uses as the purchase code.
	/// </summary>
	public string codeName;
	public string Obj;

	void OnEnable()
	{
		MonoProfile.clickMemberProfile();
	}

	/// <summary>
	/// Takes the numeric user id from the role UID. For example, "abc_123" splits into two parts
	/// and the second part gives 123, while "456" has no '_' and gives 456. int.Parse throws if the
	/// chosen part is not an integer.
	/// </summary>
	void Start () {
		if (CSDataCenter.m_PKRoleInfo != null) {
			string[] UserID = CSDataCenter.m_PKRoleInfo.UID.Split ('_');
			string convert;
			if (UserID.Length == 1) {
				convert = UserID [0];
			} else {
				convert = UserID [1];
			}
			userid_ = int.Parse (convert);
			print ("CONTROL" + convert);
		
		}
	}

	/// <summary>
	/// Only opens the SMS confirm panel and records the clicked object's name; the purchase starts
	/// later, when BUYSMS runs.
	/// </summary>
	public void OnClickSmsBuy (GameObject obj)
	{
		ConfirmSMS.SetActive (true);
		bgSMSAlert.SetActive (false);
		this.gameObject.name = codeName;
		Obj = obj.name;
	}

	/// <summary>
	/// Buys with whatever Obj holds at this moment, which is the last object passed to
	/// OnClickSmsBuy, or the inspector value if that method never ran.
	/// </summary>
	public void BUYSMS()
	{		
		print (Obj);
		StartCoroutine (smsBuy (Obj));

	}

	/// <summary>
	/// The three MOL handlers are identical except for the final string passed to molBuy.
	/// </summary>
	public void OnClickMOLBuyTrue ()
	{
		MonoProfile.clickMemberProfile ();
		bgMOLAlert.SetActive (false);
		MolManeger mol = new MolManeger ();
		UnityEngine.Debug.Log (partnerid_ + "-" + gameid_ + "-" + userid_);
		mol.molBuy (partnerid_, gameid_, secret_, userid_, "BOA-1TRUE");
	}

	public void OnClickMOLBuyAIS()
	{
		MonoProfile.clickMemberProfile ();
		bgMOLAlert.SetActive (false);
		MolManeger mol = new MolManeger ();
		UnityEngine.Debug.Log (partnerid_ + "-" + gameid_ + "-" + userid_);
		mol.molBuy (partnerid_, gameid_, secret_, userid_, "BOA-1AIS");
	}

	public void OnClickMOLBuyDTAC ()
	{
		MonoProfile.clickMemberProfile ();
		bgMOLAlert.SetActive (false);
		MolManeger mol = new MolManeger ();
		UnityEngine.Debug.Log (partnerid_ + "-" + gameid_ + "-" + userid_);
		mol.molBuy (partnerid_, gameid_, secret_, userid_, "BOA-1DTAC");
	}

	/// <summary>
	/// First step of the SMS chain. It creates a new order id, signs it, posts the order, and on a
	/// status 200 sends the SMS and then starts polling with smsCheck.
	/// </summary>
	public IEnumerator smsBuy(string code)
	{
		orderid_ = System.Guid.NewGuid ().ToString ();
		code_ = code;
		// The ints are concatenated as decimal text. With partnerid_ 5, gameid_ 7 and code "g1",
		// the hash input is secret_ + "5" + "7" + "1" + "g1" + the GUID string. The literal "1" is
		// the same value posted as "type".
		sig_ = Controller.MD5Hash (secret_ + partnerid_ + gameid_ + "1" + code_ + orderid_);
		// Started, not awaited, so this log request runs alongside the payment request, and its
		// result never affects the purchase.
		StartCoroutine(LogStartSMSBuy());
		Dictionary<string,string > headers = new Dictionary<string, string>();
		WWWForm paramsWWW = new WWWForm();
		paramsWWW.AddField("partner_id",partnerid_);
		paramsWWW.AddField("game_id",gameid_);
		paramsWWW.AddField("code",code_);
		paramsWWW.AddField("orderid",orderid_);
		paramsWWW.AddField("type","1");
		paramsWWW.AddField("sig",sig_);
		paramsWWW.AddField("user_id",userid_);
		Debug.Log("userid_" + userid_);
		byte []rawData = paramsWWW.data;
		string strURL = "https://api.paygate.example/v2/bypass/payment";
		// Passing post data makes WWW send a POST, and yield return suspends the coroutine until
		// the response or an error arrives.
		WWW wwwDetail = new WWW(strURL,rawData,headers); 
		yield return wwwDetail;
		// This block only logs. The same text is parsed again in the else branch below, which is
		// where the decision is made.
		if (wwwDetail.error == null) {
			JsonData datat = JsonMapper.ToObject(wwwDetail.text);
			Debug.Log("status " + datat["status"].ToString());
			Debug.Log("status " + datat["message_text"].ToString());
		}
		if (wwwDetail.error != null) 
		{
			Debug.Log("Error load detail RequestFriend : " + wwwDetail.error);
		}
		else
		{
			Debug.Log("Load success");
			JsonData data = JsonMapper.ToObject(wwwDetail.text);
			// The end log gets the status as a string and the whole raw response body.
			StartCoroutine(LogENDSMSBuy(data["status"].ToString(),wwwDetail.text));
			// The status is compared as text, so only the exact string "200" continues the flow.
			if (data["status"].ToString() == "200") {
				Debug.Log("service number : " + data["service_number"].ToString());
				message_ = data ["message"].ToString ();
				serviceNumber_ = data ["service_number"].ToString ();
				SendSMS sendsms = new SendSMS ();
				sendsms.Send(message_ , serviceNumber_);
				// The payment check starts only after a fixed 30-second pause that follows the SMS
				// send.
				yield return new WaitForSeconds(30);
				// The current field values are passed as arguments, so this check chain keeps its
				// own order id even if orderid_ changes later.
				StartCoroutine(smsCheck (orderid_ , code_ , sig_ ));

			}
		}
		yield return null;
	}
		
	/// <summary>
	/// Polls the payment check endpoint with type "1". A non-200 reply shows an error alert and
	/// restarts this coroutine at once with the same arguments, so the chain repeats until a 200
	/// arrives or a transport error ends it.
	/// </summary>
	public IEnumerator smsCheck(string orderid, string code, string sig)
	{
		Debug.Log ("Check API SMS Payment 1." + "order id : " + orderid + " 2.code : " + code + " 3.sig : " + sig + " 4.user id : " + userid_ + " 5.partner : " + partnerid_ + " 6.game id : " + gameid_);
		StartCoroutine (LogStartSMSCheck ());
		Dictionary <string, string> headers = new Dictionary<string, string> ();
		WWWForm paramsWWW = new WWWForm ();
		paramsWWW.AddField ("user_id", userid_);
		paramsWWW.AddField ("partner_id", partnerid_);
		paramsWWW.AddField ("game_id", gameid_);
		paramsWWW.AddField ("code", code);
		paramsWWW.AddField ("type", "1");
		paramsWWW.AddField ("orderid", orderid);
		paramsWWW.AddField ("sig", sig);
		byte[] rawData = paramsWWW.data;
		string strURL = "https://api.paygate.example/v2/bypass/payment/check";
		WWW wwwDetail = new WWW (strURL, rawData, headers);
		yield return wwwDetail;
		if (wwwDetail.error != null) {
			txtAlert.text = "Check API Error URL.";
			bgAlert.SetActive (true);
			StartCoroutine (CloseAlert ());
			Debug.Log ("Error load detail RequestFriend : " + wwwDetail.text);
		} 
		else {
			JsonData data = JsonMapper.ToObject (wwwDetail.text);
			StartCoroutine (LogENDSMSCheck (data ["status"].ToString (), wwwDetail.text));
			if (data ["status"].ToString () == "200") {
				Debug.Log (data ["detail"].ToString ());
				txtAlert.text = "Check SMS Payment Success.";
				bgAlert.SetActive (true);
				StartCoroutine (CloseAlert ());
				// The 3-second pause is the same length as CloseAlert's delay, so the reward step
				// begins as the success alert closes.
				yield return new WaitForSeconds(3);
				StartCoroutine(smsCheckLocalPayment(orderid, code, sig));
			} else {
				txtAlert.text = "Check SMS Payment Error.";
				bgAlert.SetActive (true);
				StartCoroutine (CloseAlert ());
				StartCoroutine (smsCheck (orderid, code, sig));
			}
		}
		yield return null;
	}

	/// <summary>
	/// Asks the reward endpoint to credit the SMS order. The body is trimmed before parsing, and a
	/// non-200 reply restarts this coroutine immediately with the same arguments.
	/// </summary>
	public IEnumerator smsCheckLocalPayment(string orderid, string code, string sig)
	{
		StartCoroutine (LogStartSMSReward ());
		Dictionary <string, string> headers = new Dictionary<string, string> ();
		WWWForm paramsWWW = new WWWForm ();
		paramsWWW.AddField ("user_id", userid_);
		paramsWWW.AddField ("partner_id", partnerid_);
		paramsWWW.AddField ("game_id", gameid_);
		paramsWWW.AddField ("code", code);
		paramsWWW.AddField ("type", "1");
		paramsWWW.AddField ("orderid", orderid);
		paramsWWW.AddField ("sig", sig);
		byte[] rawData = paramsWWW.data;
		string strURL = "https://pay-api.paygate.example/reward/local_payment.php";
		WWW wwwDetail = new WWW (strURL, rawData, headers);
		yield return wwwDetail;
		if (wwwDetail.error != null) {
			txtAlert.text = "Check New API Error URL.";
			bgAlert.SetActive (true);
			StartCoroutine (CloseAlert ());
			Debug.Log ("Error load detail RequestFriend : " + wwwDetail.text);
		} 
		else {
			JsonData data = JsonMapper.ToObject (wwwDetail.text.Trim());
			if (data ["status"].ToString () == "200") {
				Debug.Log (data ["detail"].ToString ());
				txtAlert.text = "Check SMS Payment Success in New API.";
				bgAlert.SetActive (true);
				StartCoroutine (CloseAlert ());
			} else {
				txtAlert.text = "Check SMS Payment Error in New API.";
				bgAlert.SetActive (true);
				StartCoroutine (CloseAlert ());
				StartCoroutine(smsCheckLocalPayment(orderid, code, sig));
			}
		}
		yield return null;
	}

	/// <summary>
	/// Entry point of the MOL check chain. It logs the payment end with a fixed status "200" and a
	/// response built from the amount, for example amount "50" gives "{amount=50}", and then starts
	/// molCheck.
	/// </summary>
	public void callMethodMOL(string orderid, string code, string sig, string amount)
	{
		StartCoroutine (LogENDMOLBuy (orderid,"200","{amount="+amount+"}"));
		Debug.Log ("call success :: " + "orderid: " + orderid + " code: " + code + " sig: " + sig + " amount:" + amount);
		StartCoroutine (molCheck (orderid, code, sig, amount));
	}

	/// <summary>
	/// The MOL counterpart of smsCheck, using type "2". The amount is passed into each retry but is
	/// not part of the posted form.
	/// </summary>
	public IEnumerator molCheck(string orderid, string code, string sig, string amount)
	{
		Debug.Log ("Check API MOL Payment 1." + "order id : " + orderid + " 2.code : " + code + " 3.sig : " + sig + " 4.user id : " + userid_ + " 5.partner : " + partnerid_ + " 6.game id : " + gameid_);
		StartCoroutine (LogStartMOLCheck (orderid, code));
		Dictionary <string, string> headers = new Dictionary<string, string> ();
		WWWForm paramsWWW = new WWWForm ();
		paramsWWW.AddField ("user_id", userid_);
		paramsWWW.AddField ("partner_id", partnerid_);
		paramsWWW.AddField ("game_id", gameid_);
		paramsWWW.AddField ("code", code);
		paramsWWW.AddField ("type", "2");
		paramsWWW.AddField ("orderid", orderid);
		paramsWWW.AddField ("sig", sig);
		byte[] rawData = paramsWWW.data;
		string strURL = "https://api.paygate.example/v2/bypass/payment/check";
		WWW wwwDetail = new WWW (strURL, rawData, headers);
		yield return wwwDetail;
		if (wwwDetail.error != null) {
			txtAlert.text = "Check API Error URL.";
			bgAlert.SetActive (true);
			StartCoroutine (CloseAlert ());
			Debug.Log ("Error load detail RequestFriend : " + wwwDetail.text);
		} else {
			JsonData data = JsonMapper.ToObject (wwwDetail.text);
			// Unlike the SMS flow, the MOL logs take the order id as an argument instead of
			// reading orderid_.
			StartCoroutine (LogENDMOLCheck (orderid, data ["status"].ToString (), wwwDetail.text));
			if (data ["status"].ToString () == "200") {
				Debug.Log ("detail : " + data ["detail"].ToString () + " message_text : " + data ["message_text"].ToString () + " amount : " + data ["amount"].ToString ());
				txtAlert.text = "Check MOL Payment Success.";
				bgAlert.SetActive (true);
				StartCoroutine (CloseAlert ());
				// The same 3-second pause before the reward step as in smsCheck.
				yield return new WaitForSeconds(3);
				StartCoroutine(molCheckLocalPayment(orderid, code, sig));
			} else {
				Debug.Log ("message_text : " + data ["message_text"].ToString ());
				txtAlert.text = "Check MOL Payment Error.";
				bgAlert.SetActive (true);
				StartCoroutine (CloseAlert ());
				StartCoroutine (molCheck (orderid, code, sig,amount));
			}
		}
		yield return null;
	}

	/// <summary>
	/// The MOL counterpart of smsCheckLocalPayment, using type "2". It logs its own start with the
	/// given order id and code, and retries at once on any non-200 status.
	/// </summary>
	public IEnumerator molCheckLocalPayment(string orderid, string code, string sig)
	{
		Debug.Log ("Check New API MOL Payment 1." + "user id : " + userid_ + " 2.partner : " + partnerid_ + " 3.game id : " + gameid_ + " 4.code : " + code + " 5.type : 2" + " 6.orderid : " + orderid + " 7.sig : " + sig);
		StartCoroutine (LogStartMOLReward (orderid, code));
		Dictionary <string, string> headers = new Dictionary<string, string> ();
		WWWForm paramsWWW = new WWWForm ();
		paramsWWW.AddField ("user_id", userid_);
		paramsWWW.AddField ("partner_id", partnerid_);
		paramsWWW.AddField ("game_id", gameid_);
		paramsWWW.AddField ("code", code);
		paramsWWW.AddField ("type", "2");
		paramsWWW.AddField ("orderid", orderid);
		paramsWWW.AddField ("sig", sig);
		byte[] rawData = paramsWWW.data;
		string strURL = "https://pay-api.paygate.example/reward/local_payment.php";
		WWW wwwDetail = new WWW (strURL, rawData, headers);
		yield return wwwDetail;
		if (wwwDetail.error != null) {
			txtAlert.text = "Check New API Error URL.";
			bgAlert.SetActive (true);
			StartCoroutine (CloseAlert ());
			Debug.Log ("Error load detail RequestFriend : " + wwwDetail.text);
		} else {
			JsonData data = JsonMapper.ToObject (wwwDetail.text.Trim());
			if (data ["status"].ToString () == "200") {
				Debug.Log ("detail new api : " + data ["detail"].ToString ());
				txtAlert.text = "Check MOL Payment Success in New API.";
				bgAlert.SetActive (true);
				StartCoroutine (CloseAlert ());
			} else {
				Debug.Log ("detail new api : " + data ["detail"].ToString ());
				txtAlert.text = "Check MOL Payment Error in New API.";
				bgAlert.SetActive (true);
				StartCoroutine (CloseAlert ());
				StartCoroutine (molCheckLocalPayment (orderid,code,sig));
			}
		}
		yield return null;
	}

	/// <summary>
	/// Returns the MD5 digest as 32 lowercase hex characters, two for each of the 16 hash bytes.
	/// ASCII encoding turns any non-ASCII character into '?' before hashing, so such input gives
	/// the same hash as the text with '?' in its place.
	/// </summary>
	public static string MD5Hash(string text)
	{
		MD5 md5 = new MD5CryptoServiceProvider();

		//compute hash from the bytes of text
		md5.ComputeHash(ASCIIEncoding.ASCII.GetBytes(text));

		//get hash result after compute it
		byte[] result = md5.Hash;

		StringBuilder strBuilder = new StringBuilder();
		for (int i = 0; i < result.Length; i++)
		{
			//change it into 2 hexadecimal digits
			//for each byte
			strBuilder.Append(result[i].ToString("x2"));
		}

		return strBuilder.ToString();
	}

	/// <summary>
	/// PlayerPrefs.DeleteAll clears every stored preference for the app, not only login data.
	/// </summary>
	public void logout()
	{
		PlayerPrefs.DeleteAll ();
		StartCoroutine (txtAlertLogout ());
	}

	public void smsAlert()
	{
		// txtSMSAlert is already a Text, so GetComponent returns a Text on the same GameObject.
		txtSMSAlert.GetComponent<Text> ().text = ("Please confirm your SMS purchase, Do you want to buy?");
		bgSMSAlert.SetActive (true);
	}

	public void molAlert()
	{
		txtMOLAlert.GetComponent<Text> ().text = ("Please confirm your MOL purchase. Do you want to buy?");
		bgMOLAlert.SetActive (true);
	}

	public void CloseSMSAlert()
	{
		bgSMSAlert.SetActive (false);

	}

	public void CloseMOLAlert()
	{
		bgMOLAlert.SetActive (false);

	}

	/// <summary>
	/// Each alert starts its own 3-second timer, and the first timer to finish hides bgAlert, even
	/// if a newer message is showing.
	/// </summary>
	public IEnumerator CloseAlert()
	{
		yield return new WaitForSeconds (3);
		bgAlert.SetActive (false);
	}

	/// <summary>
	/// Shows the logout message for 2 seconds and then clears it.
	/// </summary>
	public IEnumerator txtAlertLogout()
	{
		txtLogout.text = "Log Out Success.";
		yield return new WaitForSeconds (2);
		txtLogout.text = string.Empty;
	}

	/// <summary>
	/// Reads orderid_ and code_, so it must start after smsBuy has set them, as smsBuy does. The
	/// cmd and func pair ("payment", "start") marks which step this log entry belongs to.
	/// </summary>
	public IEnumerator LogStartSMSBuy ()
	{
		WWWForm paramsWWW = new WWWForm ();
		paramsWWW.AddField ("user_id", userid_);
		paramsWWW.AddField ("game_id", gameid_);
		paramsWWW.AddField ("orderid", orderid_);
		paramsWWW.AddField ("code", code_);
		paramsWWW.AddField ("type", "1");
		paramsWWW.AddField ("cmd", "payment");
		paramsWWW.AddField ("func", "start");
		paramsWWW.AddField ("request_data", string.Format("user_id={0},game_id={1},code={2},orderid={3},type=1", userid_, gameid_, code_, orderid_));
		string strURL = "https://pay-api.paygate.example/payment/boxingangel/payment.php";
		// Passing the WWWForm directly makes this a POST without the custom empty headers used by
		// the payment calls.
		WWW wwwDetail = new WWW (strURL, paramsWWW);
		yield return wwwDetail;
		if (wwwDetail.error != null)
		{
			Debug.Log("Error load detail RequestFriend : " + wwwDetail.text);
		} 
		yield return null;
	}
		
	/// <summary>
	/// Pairs with LogStartSMSBuy through orderid_ and records the payment reply's status and raw
	/// body.
	/// </summary>
	public IEnumerator LogENDSMSBuy (string status ,string response)
	{
		Debug.Log ("LogENDSMSBuy");
		WWWForm paramsWWW = new WWWForm ();
		paramsWWW.AddField ("orderid", orderid_);
		paramsWWW.AddField ("status", status);
		paramsWWW.AddField ("response_data", response);
		paramsWWW.AddField ("type", "1");
		paramsWWW.AddField ("cmd", "payment");
		paramsWWW.AddField ("func", "end");
		string strURL = "https://pay-api.paygate.example/payment/boxingangel/payment.php";
		WWW wwwDetail = new WWW (strURL, paramsWWW);
		yield return wwwDetail;
		if (wwwDetail.error != null)
		{
			Debug.Log("Error load detail RequestFriend : " + wwwDetail.text);
		} 
		yield return null;
	}
		
	/// <summary>
	/// Reads the shared orderid_ and code_ rather than smsCheck's arguments. These match unless
	/// another smsBuy has run in between.
	/// </summary>
	public IEnumerator LogStartSMSCheck ()
	{
		WWWForm paramsWWW = new WWWForm ();
		paramsWWW.AddField ("user_id", userid_);
		paramsWWW.AddField ("game_id", gameid_);
		paramsWWW.AddField ("orderid", orderid_);
		paramsWWW.AddField ("code", code_);
		paramsWWW.AddField ("type", "1");
		paramsWWW.AddField ("user_id", userid_);
		paramsWWW.AddField ("cmd", "check");
		paramsWWW.AddField ("func", "start");
		paramsWWW.AddField ("request_data", string.Format("user_id={0},game_id={1},code={2},orderid={3},type=1", userid_, gameid_, code_, orderid_));
		string strURL = "https://pay-api.paygate.example/payment/boxingangel/payment.php";
		WWW wwwDetail = new WWW (strURL, paramsWWW);
		yield return wwwDetail;
		if (wwwDetail.error != null)
		{
			Debug.Log("Error load detail RequestFriend : " + wwwDetail.text);
		} 
		yield return null;
	}

	/// <summary>
	/// Records the check reply for orderid_ under the pair ("check", "end").
	/// </summary>
	public IEnumerator LogENDSMSCheck (string status ,string response)
	{
		Debug.Log ("LogENDSMSBuy");
		WWWForm paramsWWW = new WWWForm ();
		paramsWWW.AddField ("orderid", orderid_);
		paramsWWW.AddField ("status", status);
		paramsWWW.AddField ("response_data", response);
		paramsWWW.AddField ("type", "1");
		paramsWWW.AddField ("cmd", "check");
		paramsWWW.AddField ("func", "end");
		string strURL = "https://pay-api.paygate.example/payment/boxingangel/payment.php";
		WWW wwwDetail = new WWW (strURL, paramsWWW);
		yield return wwwDetail;
		if (wwwDetail.error != null)
		{
			Debug.Log("Error load detail RequestFriend : " + wwwDetail.text);
		} 
		yield return null;
	}

	/// <summary>
	/// Unlike the other SMS start logs, this one posts no separate code field; code_ appears only
	/// inside request_data.
	/// </summary>
	public IEnumerator LogStartSMSReward ()
	{
		WWWForm paramsWWW = new WWWForm ();
		paramsWWW.AddField ("user_id", userid_);
		paramsWWW.AddField ("game_id", gameid_);
		paramsWWW.AddField ("orderid", orderid_);
		paramsWWW.AddField ("type", "1");
		paramsWWW.AddField ("user_id", userid_);
		paramsWWW.AddField ("cmd", "reward");
		paramsWWW.AddField ("func", "start");
		paramsWWW.AddField ("request_data", string.Format("user_id={0},game_id={1},code={2},orderid={3},type=1", userid_, gameid_, code_, orderid_));
		string strURL = "https://pay-api.paygate.example/payment/boxingangel/payment.php";
		WWW wwwDetail = new WWW (strURL, paramsWWW);
		yield return wwwDetail;
		if (wwwDetail.error != null)
		{
			Debug.Log("Error load detail RequestFriend : " + wwwDetail.text);
		} 
		yield return null;
	}


	/// <summary>
	/// Lets code outside this component run LogStartMOLBuy as a coroutine on this MonoBehaviour,
	/// because StartCoroutine needs one.
	/// </summary>
	public void SendLogStartMOLBuy(string orderid,string code)
	{
		StartCoroutine (LogStartMOLBuy (orderid, code));
	}

	/// <summary>
	/// Takes the order id and code as arguments, so it does not touch the SMS fields and can run
	/// alongside an SMS flow.
	/// </summary>
	public IEnumerator LogStartMOLBuy (string orderid, string code)
	{
		WWWForm paramsWWW = new WWWForm ();
		paramsWWW.AddField ("user_id", userid_);
		paramsWWW.AddField ("game_id", gameid_);
		paramsWWW.AddField ("orderid", orderid);
		paramsWWW.AddField ("code", code);
		paramsWWW.AddField ("type", "2");
		paramsWWW.AddField ("cmd", "payment");
		paramsWWW.AddField ("func", "start");
		paramsWWW.AddField ("request_data", string.Format("user_id={0},game_id={1},code={2},orderid={3},type=2", userid_, gameid_, code, orderid));
		string strURL = "https://pay-api.paygate.example/payment/boxingangel/payment.php";
		WWW wwwDetail = new WWW (strURL, paramsWWW);
		yield return wwwDetail;
		if (wwwDetail.error != null)
		{
			Debug.Log("Error load detail RequestFriend : " + wwwDetail.text);
		} 
		yield return null;
	}

	/// <summary>
	/// Called from callMethodMOL with the fixed status "200" and the "{amount=...}" text as the
	/// response body.
	/// </summary>
	public IEnumerator LogENDMOLBuy (string orderid, string status ,string response)
	{
		Debug.Log ("LogENDSMSBuy");
		WWWForm paramsWWW = new WWWForm ();
		paramsWWW.AddField ("orderid", orderid);
		paramsWWW.AddField ("status", status);
		paramsWWW.AddField ("response_data", response);
		paramsWWW.AddField ("type", "2");
		paramsWWW.AddField ("cmd", "payment");
		paramsWWW.AddField ("func", "end");
		string strURL = "https://pay-api.paygate.example/payment/boxingangel/payment.php";
		WWW wwwDetail = new WWW (strURL, paramsWWW);
		yield return wwwDetail;
		if (wwwDetail.error != null)
		{
			Debug.Log("Error load detail RequestFriend : " + wwwDetail.text);
		} 
		yield return null;
	}

	/// <summary>
	/// Started by molCheck on every attempt, so each retry writes another start entry for the same
	/// order.
	/// </summary>
	public IEnumerator LogStartMOLCheck (string orderid, string code)
	{
		WWWForm paramsWWW = new WWWForm ();
		paramsWWW.AddField ("user_id", userid_);
		paramsWWW.AddField ("game_id", gameid_);
		paramsWWW.AddField ("orderid", orderid);
		paramsWWW.AddField ("code", code);
		paramsWWW.AddField ("type", "2");
		paramsWWW.AddField ("cmd", "check");
		paramsWWW.AddField ("func", "start");
		paramsWWW.AddField ("request_data", string.Format("user_id={0},game_id={1},code={2},orderid={3},type=1", userid_, gameid_, code, orderid));
		string strURL = "https://pay-api.paygate.example/payment/boxingangel/payment.php";
		WWW wwwDetail = new WWW (strURL, paramsWWW);
		yield return wwwDetail;
		if (wwwDetail.error != null)
		{
			Debug.Log("Error load detail RequestFriend : " + wwwDetail.text);
		} 
		yield return null;
	}

	/// <summary>
	/// Records the MOL check reply for the given order id under the pair ("check", "end").
	/// </summary>
	public IEnumerator LogENDMOLCheck (string orderid, string status ,string response)
	{
		Debug.Log ("LogENDSMSBuy");
		WWWForm paramsWWW = new WWWForm ();
		paramsWWW.AddField ("orderid", orderid);
		paramsWWW.AddField ("status", status);
		paramsWWW.AddField ("response_data", response);
		paramsWWW.AddField ("type", "2");
		paramsWWW.AddField ("cmd", "check");
		paramsWWW.AddField ("func", "end");
		string strURL = "https://pay-api.paygate.example/payment/boxingangel/payment.php";
		WWW wwwDetail = new WWW (strURL, paramsWWW);
		yield return wwwDetail;
		if (wwwDetail.error != null)
		{
			Debug.Log("Error load detail RequestFriend : " + wwwDetail.text);
		} 
		yield return null;
	}

	/// <summary>
	/// Started by molCheckLocalPayment on each attempt, including retries. Like the SMS reward log,
	/// it posts code only inside request_data.
	/// </summary>
	public IEnumerator LogStartMOLReward (string orderid, string code)
	{
		WWWForm paramsWWW = new WWWForm ();
		paramsWWW.AddField ("user_id", userid_);
		paramsWWW.AddField ("game_id", gameid_);
		paramsWWW.AddField ("orderid", orderid);
		paramsWWW.AddField ("type", "2");
		paramsWWW.AddField ("cmd", "reward");
		paramsWWW.AddField ("func", "start");
		paramsWWW.AddField ("request_data", string.Format("user_id={0},game_id={1},code={2},orderid={3},type=1", userid_, gameid_, code, orderid));
		string strURL = "https://pay-api.paygate.example/payment/boxingangel/payment.php";
		WWW wwwDetail = new WWW (strURL, paramsWWW);
		yield return wwwDetail;
		if (wwwDetail.error != null)
		{
			Debug.Log("Error load detail RequestFriend : " + wwwDetail.text);
		} 
		yield return null;
	}
}
