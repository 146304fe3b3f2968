/*
 * Starts a payment by loading a self-submitting HTML form into a web view, then handles the page
 * the view reaches afterwards. Each purchase method sets a code and type, makes a new GUID order
 * id and an MD5 signature over these values, and loads the form, which posts as soon as it loads.
 * CreateWebView wires every successful page load to ReceivedMessage. When the address matches the
 * completion page, ReceivedMessage parses the query, closes the view and reports through
 * Controller. Order id, code and signature live in fields so that ReceivedMessage can pass them
 * on, and each later purchase call overwrites them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MolManeger : MonoBehaviour
{
	/// <summary>
	/// Holds the view from the most recent purchase call, and ReceivedMessage closes this one.
	/// </summary>
	private UniWebView _webView;
	private Controller func;
	private string htmlText;
	/// <summary>
	/// Order id, code, type and signature of the latest purchase, read back in ReceivedMessage.
	/// </summary>
	private string orderid_;
	private string code_;
	private string type_;
	private string sig_;
	private string message;

	/// <summary>
	/// Only this variant takes the code from the caller and logs the purchase start through
	/// Controller before opening the view.
	/// </summary>
	public void molBuy(int partnerId, int gameId, string secret, int userId, string code)
	{

		code_ = code;
		type_ = "2";

		orderid_ = System.Guid.NewGuid().ToString();
		// The signature hashes a plain concatenation with no separators: secret "s", partner 1 and
		// game 2 give "s12", followed by type "2", the code and the order id.
		sig_ = MD5Hash(secret + partnerId.ToString() + gameId.ToString () + type_ + code_ + orderid_);

		func = GameObject.Find ("Controller").GetComponent<Controller> ();
		func.SendLogStartMOLBuy (orderid_, code_);

		_webView = CreateWebView();
		// The body's onload handler submits the form, so showing the view sends the post without
		// any user action.
		htmlText = @"<html xmlns=""http://www.w3.org/1999/xhtml"">
<meta http-equiv=""Content-type"" content=""text/html; charset=utf-8"">
<meta name=""viewport"" content=""width=device-width, initial-scale=0"">

<head></head>  
<body onload='form1.submit()'>

<div><h1></h1>
<p></p>

<form id=""form1"" method=""post"" action=""https://api.monogame.in.th/v2/bypass/payment"">
<input name='partner_id' style = 'display:non' type='hidden' value='"+partnerId+@"' />
<input name='game_id' type='hidden' value='"+gameId+@"' />
<input name='code' type='hidden' value='"+code_+@"' />
<input name='orderid' type='hidden' value='"+orderid_+@"' />
<input name='type' type='hidden' value='"+type_+@"' />
<input name='sig' type='hidden' value='"+sig_+@"' />
<input name='user_id' type='hidden' value='"+userId+@"' />


</form>

</html> ";

		_webView.LoadHTMLString(htmlText, null);
		_webView.Show ();
	}

	/// <summary>
	/// Same flow as molBuy, but with a fixed code and no start log; molBuyAIS and molBuyDTAC differ
	/// only in that code.
	/// </summary>
	public void molBuyTRUE(int partnerId, int gameId, string secret, int userId)
	{
		
		code_ = "BOA-1TRUE";
		type_ = "2";

		orderid_ = System.Guid.NewGuid().ToString();
		sig_ = MD5Hash(secret + partnerId.ToString() + gameId.ToString() + type_ + code_ + orderid_);

		_webView = CreateWebView();
		htmlText = @"<html xmlns=""http://www.w3.org/1999/xhtml"">
<meta http-equiv=""Content-type"" content=""text/html; charset=utf-8"">
<meta name=""viewport"" content=""width=device-width, initial-scale=0"">

<head></head>  
<body onload='form1.submit()'>

<div><h1></h1>
<p></p>

<form id=""form1"" method=""post"" action=""https://api.monogame.in.th/v2/bypass/payment"">
<input name='partner_id' style = 'display:non' type='hidden' value='"+partnerId+@"' />
<input name='game_id' type='hidden' value='"+gameId+@"' />
<input name='code' type='hidden' value='"+code_+@"' />
<input name='orderid' type='hidden' value='"+orderid_+@"' />
<input name='type' type='hidden' value='"+type_+@"' />
<input name='sig' type='hidden' value='"+sig_+@"' />
<input name='user_id' type='hidden' value='"+userId+@"' />


</form>

</html> ";

		_webView.LoadHTMLString(htmlText, null);
		_webView.Show ();
	}

	public void molBuyAIS(int partnerId, int gameId, string secret, int userId)
	{

		code_ = "BOA-1AIS";
		type_ = "2";

		orderid_ = System.Guid.NewGuid().ToString();
		sig_ = MD5Hash(secret + partnerId.ToString() + gameId.ToString() + type_ + code_ + orderid_);

		_webView = CreateWebView();
		htmlText = @"<html xmlns=""http://www.w3.org/1999/xhtml"">
<meta http-equiv=""Content-type"" content=""text/html; charset=utf-8"">
<meta name=""viewport"" content=""width=device-width, initial-scale=0"">

<head></head>  
<body onload='form1.submit()'>

<div><h1></h1>
<p></p>

<form id=""form1"" method=""post"" action=""https://api.monogame.in.th/v2/bypass/payment"">
<input name='partner_id' style = 'display:non' type='hidden' value='"+partnerId+@"' />
<input name='game_id' type='hidden' value='"+gameId+@"' />
<input name='code' type='hidden' value='"+code_+@"' />
<input name='orderid' type='hidden' value='"+orderid_+@"' />
<input name='type' type='hidden' value='"+type_+@"' />
<input name='sig' type='hidden' value='"+sig_+@"' />
<input name='user_id' type='hidden' value='"+userId+@"' />


</form>

</html> ";

		_webView.LoadHTMLString(htmlText, null);
		_webView.Show ();
	}

	public void molBuyDTAC(int partnerId, int gameId, string secret, int userId)
	{

		code_ = "BOA-1DTAC";
		type_ = "2";

		orderid_ = System.Guid.NewGuid().ToString();
		sig_ = MD5Hash(secret + partnerId.ToString() + gameId.ToString() + type_ + code_ + orderid_);

		_webView = CreateWebView();

		htmlText = @"<html xmlns=""http://www.w3.org/1999/xhtml"">
<meta http-equiv=""Content-type"" content=""text/html; charset=utf-8"">
<meta name=""viewport"" content=""width=device-width, initial-scale=0"">

<head></head>  
<body onload='form1.submit()'>

<div><h1></h1>
<p></p>

<form id=""form1"" method=""post"" action=""https://api.monogame.in.th/v2/bypass/payment"">
<input name='partner_id' style = 'display:non' type='hidden' value='"+partnerId+@"' />
<input name='game_id' type='hidden' value='"+gameId+@"' />
<input name='code' type='hidden' value='"+code_+@"' />
<input name='orderid' type='hidden' value='"+orderid_+@"' />
<input name='type' type='hidden' value='"+type_+@"' />
<input name='sig' type='hidden' value='"+sig_+@"' />
<input name='user_id' type='hidden' value='"+userId+@"' />


</form>

</html> ";

		_webView.LoadHTMLString(htmlText, null);
		_webView.Show ();
	}

	/// <summary>
	/// Reuses an object named WebView if one exists, or creates it, and adds a new UniWebView
	/// component on every call.
	/// </summary>
	private UniWebView CreateWebView()
	{
		GameObject _wvGameObject = GameObject.Find ("WebView");
		if(_wvGameObject == null)
		{
			_wvGameObject = new GameObject("WebView");
		}

		UniWebView _wv = _wvGameObject.AddComponent<UniWebView>();
		// Every successful load passes the view's current address to ReceivedMessage, while
		// failures are only logged.
		_wv.OnLoadComplete += (UniWebView view, bool success, string errorMessage) => {
			if (success) {
				Debug.Log ("webView.currentUrl : " + _wv.currentUrl);

				ReceivedMessage (_wv.currentUrl);
			} else {
				Debug.LogError("Loading failed: " + errorMessage);
			}
		};

		_wv.toolBarShow = false;

		return _wv;
	}

	void Update()
	{
		
		// Escape deactivates this whole GameObject, which also stops Update until something
		// reactivates it.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			this.gameObject.SetActive (false);
		}
	}

	public void ReceivedMessage(String rawMessage) {
		Debug.Log (rawMessage);
		message = rawMessage;
		// Element 0 is the address before the query, and when that address matches, element 1 must
		// hold the query.
		string[] rawData = message.Split ("?"[0]);
		if (String.Equals (rawData [0], "https://www.monogame.in.th/mol/done")) {
			// Turns "a=1&b=2" into a=1, b=2; a pair without '=' throws on s[1], and a repeated key
			// throws in ToDictionary.
			Dictionary<string, string> chkdata = rawData [1].Split ('&')
				.Select (x => x.Split ('='))
				.ToDictionary (s => s [0], s => s [1]);   
			// All six keys must be present, otherwise the indexer throws before the view is
			// closed.
			Debug.Log ("amount :: " + chkdata ["amount"]
			           +" channel :: " + chkdata ["channel"]
			           +" orderid :: " + chkdata ["orderid"]
			           +" status :: " + chkdata ["status"]
			           +" txid :: " + chkdata ["txid"]
			           +" sig :: " + chkdata ["sig"]);
			

			Debug.Log ("webView.WebViewDone");
			// Closes the view stored by the latest purchase call, which need not be the view that
			// raised the load event.
			_webView.WebViewDone (string.Empty);

			func = GameObject.Find ("Controller").GetComponent<Controller> ();


			if (func == null) {
				func.txtAlert.GetComponent<Text> ().text = "Cannot Purchase";
				func.bgAlert.SetActive (true);
				Debug.Log("Cannot Purchase");
			} else {
				func.txtAlert.GetComponent<Text> ().text = "Purchase Success";
				func.bgAlert.SetActive (true);

				Debug.Log("Purchase Success");

				// Only the amount comes from the query, while order id, code and signature are the
				// values stored by the purchase call.
				func.callMethodMOL (orderid_, code_, sig_, chkdata ["amount"]);

			}

		} else {
			Debug.Log ("error?");
		}

	}

	/// <summary>
	/// Hashes the ASCII bytes of the text and returns 32 lowercase hex characters, so non-ASCII
	/// characters become '?' before hashing.
	/// </summary>
	public static string MD5Hash(string text)
	{
		//create new instance of md5
		MD5 md5 = new MD5CryptoServiceProvider();

		//convert the input text to array of bytes
		md5.ComputeHash(ASCIIEncoding.ASCII.GetBytes(text));

		//create new instance of StringBuilder to save hashed text
		StringBuilder sb = new StringBuilder();

		//step 3, convert byte array to hex string
		byte[] result = md5.Hash;

		for (int i = 0; i < result.Length; i++)
		{
			// "x2" pads each byte to two digits, so 10 becomes "0a" and the output length stays
			// fixed.
			sb.Append(result[i].ToString("x2"));
		}

		return sb.ToString();
	}
}
