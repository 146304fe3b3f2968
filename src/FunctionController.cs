/*
 * Drives an account and payment screen: public handlers wired to UI buttons show or hide alert
 * panels and start coroutines that call a remote member API with the access token saved in
 * PlayerPrefs. Replies are parsed with LitJson; user-info calls copy profile fields into
 * PlayerPrefs, while score and purchase calls post form data signed by MD5Hash over the secret,
 * partner id, game id and request fields. Results appear in the shared bgAlert_ panel, which
 * CloseAlert hides after three seconds while turning back on the btnUp and btnCan buttons that the
 * status messages hid. Three of the fetches restart themselves on a network error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;
using System.Text;
using LitJson;

public class FunctionController : MonoBehaviour {

	/// <summary>
	/// account and coins_ may be left unset; getUserInfo checks each for null before writing the
	/// greeting and the coin count.
	/// </summary>
	public Text account;
	public Text coins_;
	public Text txtAlert_;
	public Text txtSMSAlert_;
	public Text txtMOLAlert_;
	public Text txtCoinAlert_;
	public GameObject bgAlert_;
	public GameObject bgSMSAlert_;
	public GameObject bgMOLAlert_;
	public GameObject bgCoinAlert_;
	public GameObject btnCan;
	public GameObject btnUp;
	/// <summary>
	/// partnerid_ and gameid_ are sent in every form post, and secret_ is concatenated with them at
	/// the start of each signature string computed here.
	/// </summary>
	public int partnerid_;
	public int gameid_;
	public string secret_;

	string message_;
	string service_number_;
	/// <summary>
	/// orderid_ gets a fresh GUID at the start of each smsBuy or coinBuy, so every purchase request
	/// carries a new order id; code_ holds the code set by smsBuy.
	/// </summary>
	string orderid_;
	string code_;

	void Update()
	{
	}

	public void CheckVersion()
	{
		StartCoroutine(getVersion());
	}

	public void MonoCoin()
	{
		StartCoroutine(getMonoCoin());
	}

	public void LogPlayer()
	{
		// Sends a fixed score of 299 with local timestamps in "yyyy-MM-dd HH:mm:ss" form;
		// DateTime.Now is read twice, so start and end match unless a second boundary falls
		// between the reads.
		StartCoroutine(sendLogPlayer(299, "Example achievement", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
	}

	public void Logout()
	{
		// DeleteAll removes every saved key, including access_token and the cached profile, so the
		// Login scene starts with no session.
		PlayerPrefs.DeleteAll();
		SceneManager.LoadScene("Login");
	}

	public void closeAlert()
	{
		// Turns the cancel button back on, since the status alerts hide it before showing the
		// panel.
		btnCan.SetActive(true);
		bgAlert_.SetActive(false);
	}

	public void updateVersion()
	{
		bgAlert_.SetActive(false);
		// The alert is hidden before the app hands off to the store link.
		Application.OpenURL("https://play.google.com/store/apps");
	}

	public void CheckInternetOnclick()
	{
		// internetReachability only reports whether a network is available and sends no request,
		// so "Connected" does not mean the API will answer.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			txtAlert_.GetComponent<Text>().text = "Connected";
			btnUp.SetActive(false);
			btnCan.SetActive(false);
			bgAlert_.SetActive(true);
			StartCoroutine(CloseAlert());
		}
		else
		{
			// Unlike the connected branch, the buttons are left as they are here; CloseAlert still
			// turns both on after three seconds.
			txtAlert_.GetComponent<Text>().text = "DisConnected";
			bgAlert_.SetActive(true);
			StartCoroutine(CloseAlert());

		}

	}

	public void closeAlertPayment()
	{
		bgSMSAlert_.SetActive(false);
		bgMOLAlert_.SetActive(false);
		bgCoinAlert_.SetActive(false);
	}

	public void smsAlert()
	{
		txtSMSAlert_.GetComponent<Text>().text = "Please confirm your purchase, 1000 coins for 10 THB will be collected on your monile bill statement";
		bgSMSAlert_.SetActive(true);
	}

	public void OnClickSmsBuy()
	{
		// The confirmation panel closes before the request starts; smsBuy shows no result alert
		// and only stores the returned message and service number.
		bgSMSAlert_.SetActive(false);
		StartCoroutine(smsBuy());
	}

	public void molAlert()
	{
		txtMOLAlert_.GetComponent<Text>().text = "Confirm your MOL purchase. Do you want to buy one 1000 diamonds for 50 THB?";
		bgMOLAlert_.SetActive(true);
	}

	public void coinAlert()
	{
		txtCoinAlert_.GetComponent<Text>().text = "Confirm your coin purchase. Do you want to buy one 2000 coins for 2 coins?";
		bgCoinAlert_.SetActive(true);
	}

	public void OnClickCoinBuy()
	{
		// coinBuy shows "Purchase Success" only on status 200; other replies and network errors
		// only reach the log.
		bgCoinAlert_.SetActive(false);
		StartCoroutine(coinBuy());
	}

	public IEnumerator checkToken()
	{
		Dictionary<string, string> headers = new Dictionary<string, string>();
		// The token is sent both as a Bearer header and in the query string.
		headers.Add("Authorization", "Bearer " + PlayerPrefs.GetString("access_token"));
		string urlDetail = "https://api.gameportal.example/v1/members/userinfo?access_token=" + PlayerPrefs.GetString("access_token");
		WWW wwwDetail = new WWW(urlDetail, null, headers);
		yield return wwwDetail;
		// Handle the result
		if (wwwDetail.error != null)
		{
			// Each network error starts a new copy of this coroutine with no delay, so requests
			// repeat until one gets through; the failed copy then runs to its end.
			StartCoroutine(checkToken());
			Debug.Log("Error load detail RequestFriend : " + wwwDetail.error);
		}
		else
		{
			JsonData jsonData = JsonMapper.ToObject(wwwDetail.text);

			// Any message other than "success" sends the player back to the Login scene; the saved
			// PlayerPrefs data is not cleared.
			if (jsonData["success"]["message"].ToString() != "success")
			{
				SceneManager.LoadScene("Login");
			}
		}
		yield return null;
	}

	public IEnumerator getUserInfo()
	{
		Dictionary<string, string> headers = new Dictionary<string, string>();
		Debug.Log("Get_UserInfo");
		// Unlike checkToken and getMonoCoin, the token goes only in the query string; the headers
		// dictionary stays empty.
		string urlDetail = "https://api.gameportal.example/v1/members/userinfo?access_token=" + PlayerPrefs.GetString("access_token");
		WWW wwwDetail = new WWW(urlDetail, null, headers);
		yield return wwwDetail;
		// Handle the result
		if (wwwDetail.error != null)
		{
			Debug.Log("Error load detail RequestFriend : " + wwwDetail.error);
		}
		else
		{
			JsonData jsonData = JsonMapper.ToObject(wwwDetail.text);
			// The coin value is logged before the message is checked.
			Debug.Log(jsonData["success"]["data"]["coin"].ToString());
			if (jsonData["success"]["message"].ToString() == "success")
			{
				PlayerPrefs.SetString("username", jsonData["success"]["data"]["username"].ToString());
				PlayerPrefs.SetString("provider", jsonData["success"]["data"]["provider"].ToString());
				PlayerPrefs.SetString("payment_state", jsonData["success"]["data"]["payment_state"].ToString());
				PlayerPrefs.SetString("email", jsonData["success"]["data"]["email"].ToString());
				PlayerPrefs.SetString("name", jsonData["success"]["data"]["name"].ToString());
				PlayerPrefs.SetString("gender", jsonData["success"]["data"]["gender"].ToString());
				PlayerPrefs.SetString("birthday", jsonData["success"]["data"]["birthday"].ToString());
				PlayerPrefs.SetString("telno", jsonData["success"]["data"]["telno"].ToString());
				// int.Parse throws on a non-integer status or coin, which ends the coroutine with
				// the later fields unsaved and the labels unchanged.
				PlayerPrefs.SetInt("status", int.Parse(jsonData["success"]["data"]["status"].ToString()));
				PlayerPrefs.SetInt("coin", int.Parse(jsonData["success"]["data"]["coin"].ToString()));
				PlayerPrefs.SetString("mgameExpire", jsonData["success"]["data"]["mgameExpire"].ToString());

				if (account != null)
				{
					account.GetComponent<Text>().text = "Hello " + PlayerPrefs.GetString("username");
				}

				if (coins_ != null)
				{
					coins_.GetComponent<Text>().text = PlayerPrefs.GetInt("coin").ToString();
				}

			}
		}
		yield return null;
	}

	public IEnumerator sendLogPlayer(int score, string achievement, string game_start ,string game_end)
	{
		Dictionary<string, string> headers = new Dictionary<string, string>();
		WWWForm wwwform = new WWWForm();
		wwwform.AddField("access_token", PlayerPrefs.GetString("access_token"));
		wwwform.AddField("partner_id", partnerid_);
		wwwform.AddField("game_id", gameid_);
		wwwform.AddField("score", score);
		wwwform.AddField("achievement", achievement);
		wwwform.AddField("game_start", game_start);
		wwwform.AddField("game_end", game_end);
		// Because secret_ is a string, each + here is string concatenation, not addition: secret
		// "s", partner 12, game 34 and score 299 give "s1234299" followed by the two timestamps.
		// The achievement text and access token are not part of the signed string.
		wwwform.AddField("sig", MD5Hash(secret_ + partnerid_ + gameid_ + score+game_start+game_end));
		byte[] rawData = wwwform.data;
		string strURL = "https://api.gameportal.example/v1/members/game/score";
		WWW www = new WWW(strURL, rawData, headers);
		yield return www;
		Debug.Log(strURL);
		// Handle the result
		if (www.error != null)
		{
			
			txtAlert_.GetComponent<Text>().text = "Log Player Error";
			btnUp.SetActive(false);
			btnCan.SetActive(false);
			bgAlert_.SetActive(true);
			StartCoroutine(CloseAlert());
			Debug.Log("Error load detail Send_LogPlayer : " + www.error);
		}
		else
		{
			JsonData jsonData = JsonMapper.ToObject(www.text);
			// This reply is read at the top level ("message"), not under "success" as the
			// user-info replies are; any other message shows no alert.
			if(jsonData["message"].ToString()=="success"){
				txtAlert_.GetComponent<Text>().text = "Send Log Success";
				btnUp.SetActive(false);
				btnCan.SetActive(false);
				bgAlert_.SetActive(true);
				StartCoroutine(CloseAlert());
			}
		}
		yield return null;
	}

	public IEnumerator getVersion()
	{
		Dictionary<string, string> headers = new Dictionary<string, string>();
		string urlDetail = "https://api.gameportal.example/v1/game/info?game_id="+gameid_;
		WWW wwwDetail = new WWW(urlDetail, null, headers);
		yield return wwwDetail;
		// Handle the result
		if (wwwDetail.error != null)
		{
			// Restarts itself without delay on a network error, as checkToken does.
			StartCoroutine(getVersion());
			Debug.Log("Error load detail RequestFriend : " + wwwDetail.error);
		}
		else
		{
			JsonData data = JsonMapper.ToObject(wwwDetail.text);
			if (data["success"]["message"].ToString() == "success")
			{}
			yield return null;
		}
	}

	public IEnumerator getMonoCoin()
	{
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Authorization", "Bearer " + PlayerPrefs.GetString("access_token"));
		string urlDetail = "https://api.gameportal.example/v1/members/userinfo?access_token=" + PlayerPrefs.GetString("access_token");
		WWW wwwDetail = new WWW(urlDetail, null, headers);
		yield return wwwDetail;
		// Handle the result
		if (wwwDetail.error != null)
		{
			// Caches the same PlayerPrefs fields as getUserInfo but also sends the Bearer header,
			// retries on error and updates no label, so a caller reads the new coin value from
			// PlayerPrefs once it finishes.
			StartCoroutine(getMonoCoin());
			Debug.Log("Error load detail RequestFriend : " + wwwDetail.error);
		}
		else
		{
			JsonData jsonData = JsonMapper.ToObject(wwwDetail.text);
			Debug.Log(jsonData["success"]["data"]["coin"].ToString());
			if (jsonData["success"]["message"].ToString() == "success")
			{
				PlayerPrefs.SetString("username", jsonData["success"]["data"]["username"].ToString());
				PlayerPrefs.SetString("provider", jsonData["success"]["data"]["provider"].ToString());
				PlayerPrefs.SetString("payment_state", jsonData["success"]["data"]["payment_state"].ToString());
				PlayerPrefs.SetString("email", jsonData["success"]["data"]["email"].ToString());
				PlayerPrefs.SetString("name", jsonData["success"]["data"]["name"].ToString());
				PlayerPrefs.SetString("gender", jsonData["success"]["data"]["gender"].ToString());
				PlayerPrefs.SetString("birthday", jsonData["success"]["data"]["birthday"].ToString());
				PlayerPrefs.SetString("telno", jsonData["success"]["data"]["telno"].ToString());
				PlayerPrefs.SetInt("status", int.Parse(jsonData["success"]["data"]["status"].ToString()));
				PlayerPrefs.SetInt("coin", int.Parse(jsonData["success"]["data"]["coin"].ToString()));
				PlayerPrefs.SetString("mgameExpire", jsonData["success"]["data"]["mgameExpire"].ToString());
			}

		}
		yield return null;
	}

	public IEnumerator smsBuy()
	{
		orderid_ = System.Guid.NewGuid().ToString();
		code_ = "ANS-1010";
		// Signed in the order secret, partner id, game id, type "1", code, order id; the form
		// fields below carry the same type, code and orderid that were signed.
		string sig_ = MD5Hash(secret_ + partnerid_ + gameid_ + "1" + code_ + orderid_);
		Dictionary<string, string> headers = new Dictionary<string, string>();
		WWWForm wwwform = new WWWForm();
		wwwform.AddField("access_token", PlayerPrefs.GetString("access_token"));
		wwwform.AddField("partner_id", partnerid_);
		wwwform.AddField("game_id", gameid_);
		wwwform.AddField("code", code_);
		wwwform.AddField("type", "1");
		wwwform.AddField("orderid", orderid_);
		wwwform.AddField("sig", sig_);
		byte[] rawData = wwwform.data;
		string strURL = "https://api.gameportal.example/v2/payment";
		WWW wwwDetail = new WWW(strURL, rawData, headers);
		yield return wwwDetail;
		// Handle the result
		if (wwwDetail.error != null)
		{
			Debug.Log("Error load detail RequestFriend : " + wwwDetail.error);
		}
		else
		{
			JsonData jsonData = JsonMapper.ToObject(wwwDetail.text);
			if (jsonData["status"].ToString() == "200")
			{
				Debug.Log(jsonData["service_number"].ToString());
				// message_ and service_number_ change only on status 200; otherwise values from an
				// earlier purchase remain.
				message_ = jsonData["message"].ToString();
				service_number_ = jsonData["service_number"].ToString();
			}
		}
		yield return null;
	}

	public IEnumerator smsCheck(string orderid, string code, string sig)
	{
		Debug.Log("0------");
		Dictionary<string, string> headers = new Dictionary<string, string>();
		WWWForm wwwform = new WWWForm();
		wwwform.AddField("access_token", PlayerPrefs.GetString("access_token"));
		wwwform.AddField("partner_id", partnerid_);
		wwwform.AddField("game_id", gameid_);
		wwwform.AddField("code", code);
		wwwform.AddField("type", "1");
		wwwform.AddField("orderid", orderid);
		// sig is forwarded as given: smsCheck builds no signature itself, so the caller must pass
		// one matching this orderid and code.
		wwwform.AddField("sig", sig);
		byte[] rawData = wwwform.data;
		string strURL = "https://api.gameportal.example/v2/payment/check";
		WWW wwwDetail = new WWW(strURL, rawData, headers);
		yield return wwwDetail;
		// Handle the result
		if (wwwDetail.error != null)
		{
			txtAlert_.GetComponent<Text>().text = "Check SMS Error";
			btnUp.SetActive(false);
			btnCan.SetActive(false);
			bgAlert_.SetActive(true);
			StartCoroutine(CloseAlert());
			Debug.Log("Error load detail RequestFriend : " + wwwDetail.error);
		}
		else
		{
			JsonData jsonData = JsonMapper.ToObject(wwwDetail.text);
			if (jsonData["status"].ToString() == "200")
			{
				Debug.Log(jsonData["detail"].ToString());
				txtAlert_.GetComponent<Text>().text = "Check SMS Success";
				btnUp.SetActive(false);
				btnCan.SetActive(false);
				bgAlert_.SetActive(true);
				StartCoroutine(CloseAlert());
			}
			else
			{
				// Any status other than "200" shows the same text as a network error.
				txtAlert_.GetComponent<Text>().text = "Check SMS Error";
				btnUp.SetActive(false);
				btnCan.SetActive(false);
				bgAlert_.SetActive(true);
				StartCoroutine(CloseAlert());
			}
		}
		yield return null;
	}

	public IEnumerator coinBuy()
	{
		orderid_ = System.Guid.NewGuid().ToString();
		Dictionary<string, string> headers = new Dictionary<string, string>();
		WWWForm wwwform = new WWWForm();
		wwwform.AddField("access_token", PlayerPrefs.GetString("access_token"));
		wwwform.AddField("partner_id", partnerid_);
		wwwform.AddField("game_id", gameid_);
		wwwform.AddField("code", "ANS-3002");
		wwwform.AddField("type", "3");
		wwwform.AddField("orderid", orderid_);
		// Built in the same field order as smsBuy, with type "3" and this method's own code in
		// place of the SMS ones.
		wwwform.AddField("sig", MD5Hash(secret_ + partnerid_ + gameid_ + "3" + "ANS-3002" + orderid_));
		byte[] rawData = wwwform.data;
		string strURL = "https://api.gameportal.example/v2/payment";
		WWW wwwDetail = new WWW(strURL, rawData, headers);
		yield return wwwDetail;
		// Handle the result
		if (wwwDetail.error != null)
		{
			Debug.Log("Error load detail RequestFriend : " + wwwDetail.error);
		}
		else
		{
			JsonData jsonData = JsonMapper.ToObject(wwwDetail.text);
			if (jsonData["status"].ToString() == "200")
			{
				txtAlert_.GetComponent<Text>().text = "Purchase Success ";
				btnUp.SetActive(false);
				btnCan.SetActive(false);
				bgAlert_.SetActive(true);
				StartCoroutine(CloseAlert());
			}
		}
		yield return null;
	}

	public static string MD5Hash(string text)
	{
		MD5 md5 = new MD5CryptoServiceProvider();
		// ASCII encoding turns each non-ASCII character into '?', so strings differing only in
		// such characters hash alike; md5.Hash then holds the digest of this last ComputeHash.
		md5.ComputeHash(ASCIIEncoding.ASCII.GetBytes(text));
		byte[] result = md5.Hash;
		StringBuilder strBuilder = new StringBuilder();
		for (int i = 0; i < result.Length; i++)
		{
			// "x2" writes each byte as two lowercase hex digits, so the 16-byte digest always
			// gives 32 characters; byte 10 becomes "0a".
			strBuilder.Append(result[i].ToString("x2"));
		}
		return strBuilder.ToString();
	}

	IEnumerator CloseAlert()
	{
		// After three seconds both buttons are turned back on, undoing the hide done before each
		// status alert.
		yield return new WaitForSeconds(3); // The units are secs
		btnUp.SetActive(true);
		btnCan.SetActive(true);
		bgAlert_.SetActive(false);
	}
	IEnumerator CloseAlertNet()
	{
		yield return new WaitForSeconds(3); // The units are secs
		// Hides only the panel and leaves the buttons as they are, unlike CloseAlert.
		bgAlert_.SetActive(false);
	}
}
