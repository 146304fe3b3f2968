/*
 * Keeps the player's locally remembered login accounts and a few UI atlases for the rest of the
 * game, as a scene singleton set in Awake. Account records live in PlayerPrefs under keys
 * "Account_0" to "Account_4" as comma-separated, URI-escaped fields. They are mirrored in an
 * in-memory list whose order matches the key numbers, and removing or evicting an account rewrites
 * the keys so they stay contiguous. The current login account name is the lookup key for password,
 * type and network id. Binding posts the current account plus new credentials to the login server
 * in a coroutine and, on success, replaces the current record with the bound one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSDataManager : MonoBehaviour
{
	public static class ATLAS_SHADER_MODE { public const int READ432 = 0; public const int READ432_LIVEDAGK = 1; }	// SetAtlasShaderMode: 1 while a screen is open, 0 after
	public static string CS_ShowStory = "IsShowStory";

	/// <summary>
	/// Assigned in Awake, so s_instance is null before any Awake has run and points at the last
	/// instance awoken.
	/// </summary>
	private static CSDataManager _instance;

	/// <summary>
	/// Holds CSAccount objects, oldest first; the element at index i is stored under key "Account_"
	/// + i.
	/// </summary>
	private ArrayList m_Account = new ArrayList();

	private string m_LoginAccount;

	public int m_SDKLoginType;

	public string m_SDKLoginAccount;

	private const int kMaxAccRecord = 5;

	private Dictionary<string, UIAtlas> m_Atlas = new Dictionary<string, UIAtlas>();

	/// <summary>
	/// Pending binding state, filled by Binding and read by ShowBindingResult once the server
	/// replies.
	/// </summary>
	private string m_BindingAccount;

	private string m_BindingPassword;

	private int m_BindingType;

	private Action<int> m_BindingCB;

	public static CSDataManager s_instance
	{
		get
		{
			return CSDataManager._instance;
		}
	}

	private void Awake()
	{
		CSDataManager._instance = this;
		// A missing key yields an empty string, which matches no saved account.
		this.m_LoginAccount = PlayerPrefs.GetString("LoginAccountRecord");
		for (int i = 0; i < 5; i++)
		{
			string text = "Account_" + i;
			if (PlayerPrefs.HasKey(text))
			{
				string @string = PlayerPrefs.GetString(text);
				string[] array = @string.Split(new char[]
				{
					','
				});
				CSAccount cSAccount = new CSAccount();
				cSAccount.m_Key = text;
				// Records with fewer than three fields become placeholders with type 99999, the
				// same value GetCurrentType returns when no account matches.
				if (array.Length < 3)
				{
					Debug.Log(text + " Data field is not enought: " + array.Length);
					cSAccount.m_Account = "Ivalid Account " + i;
					cSAccount.m_Password = string.Empty;
					cSAccount.m_Type = 99999;
				}
				else
				{
					// Unescaping reverses ProduceAccountDataString, so commas inside an account or
					// password do not split the record.
					cSAccount.m_Account = Uri.UnescapeDataString(array[0]);
					cSAccount.m_Password = Uri.UnescapeDataString(array[1]);
					// int.Parse throws on a non-numeric third field, which stops Awake before
					// later records are read.
					cSAccount.m_Type = int.Parse(array[2]);
				}
				// A fourth field that fails to parse falls back to network 1; with only three
				// fields the id keeps whatever CSAccount starts with.
				if (array.Length > 3 && !int.TryParse(array[3], out cSAccount.m_NetworkId))
				{
					cSAccount.m_NetworkId = 1;
				}
				if (array.Length > 4)
				{
					cSAccount.m_Name = Uri.UnescapeDataString(array[4]);
				}
				this.m_Account.Add(cSAccount);
			}
		}
	}

	/// <summary>
	/// All four loads are asynchronous, so GetAtlas returns null for a key until its matching
	/// callback has run.
	/// </summary>
	public void InitAtlas()
	{
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("PicPrefab_Item", "Prefab", true, new Action<GameObject>(this.LoadPicPrefab_ItemOK), null);
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("PicPrefab_Equip", "Prefab", true, new Action<GameObject>(this.LoadPicPrefab_EquipOK), null);
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("PicPrefab_Supply", "Prefab", true, new Action<GameObject>(this.LoadPicPrefab_SupplyOK), null);
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("PicPrefab_Assassin", "Prefab", true, new Action<GameObject>(this.LoadPicPrefab_AssassinOK), null);
	}

	private void LoadPicPrefab_ItemOK(GameObject GO)
	{
		this.SetAtlas(GO, "Item");
	}

	private void LoadPicPrefab_EquipOK(GameObject GO)
	{
		this.SetAtlas(GO, "Equip");
	}

	private void LoadPicPrefab_SupplyOK(GameObject GO)
	{
		this.SetAtlas(GO, "Supply");
	}

	private void LoadPicPrefab_AssassinOK(GameObject GO)
	{
		this.SetAtlas(GO, "Assassin");
	}

	public void SetAtlasShaderMode(int Mode)
	{
	}

	/// <summary>
	/// Only the sprite's atlas reference is kept, so the instanced prefab is destroyed.
	/// Dictionary.Add throws if the same position is loaded twice.
	/// </summary>
	private void SetAtlas(GameObject GO, string Pos)
	{
		UISprite componentInChildren = GO.GetComponentInChildren<UISprite>();
		this.m_Atlas.Add(Pos, componentInChildren.atlas);
		UnityEngine.Object.Destroy(GO);
	}

	public UIAtlas GetAtlas(string Key)
	{
		if (this.m_Atlas.ContainsKey(Key))
		{
			return this.m_Atlas[Key];
		}
		return null;
	}

	public Dictionary<string, UIAtlas> GetAllAtlas()
	{
		return this.m_Atlas;
	}

	/// <summary>
	/// Returns the stored list itself, so changes made by callers alter the saved account state.
	/// </summary>
	public ArrayList GetAllAccount()
	{
		return this.m_Account;
	}

	/// <summary>
	/// Compares with string equality and returns the first match, or null when none matches.
	/// </summary>
	public CSAccount GetAccount(string Account)
	{
		foreach (CSAccount item in this.m_Account)
		{
			if (item.m_Account == Account)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Changes memory only; unlike SetAccount, nothing is written to PlayerPrefs.
	/// </summary>
	public void SetCurrentAccount(string Account)
	{
		this.m_LoginAccount = Account;
	}

	public string GetCurrentAccount()
	{
		return this.m_LoginAccount;
	}

	public CSNetwork GetCurrentNetwork()
	{
		int currentNetworkId = this.GetCurrentNetworkId();
		CSNetwork networkInfoDataByID = CSDatabase.instance.GetNetworkInfoDataByID(currentNetworkId);
		return networkInfoDataByID;
	}

	public string GetCurrentNetworkName()
	{
		CSNetwork currentNetwork = this.GetCurrentNetwork();
		if (currentNetwork != null)
		{
			return currentNetwork.m_Name;
		}
		return "None";
	}

	/// <summary>
	/// Falls back in order: the saved account's network id, then the database's recommended
	/// network, then 1.
	/// </summary>
	public int GetCurrentNetworkId()
	{
		CSAccount account = this.GetAccount(this.m_LoginAccount);
		if (account != null)
		{
			return account.m_NetworkId;
		}
		CSNetwork recommendNetwork = CSDatabase.instance.GetRecommendNetwork();
		if (recommendNetwork != null)
		{
			return recommendNetwork.m_ID;
		}
		return 1;
	}

	public int GetCurrentType()
	{
		CSAccount account = this.GetAccount(this.m_LoginAccount);
		if (account != null)
		{
			return account.m_Type;
		}
		return 99999;
	}

	public string GetCurrentPassword()
	{
		CSAccount account = this.GetAccount(this.m_LoginAccount);
		if (account != null)
		{
			return account.m_Password;
		}
		return string.Empty;
	}

	/// <summary>
	/// Deletes the key of every listed account, then rewrites the survivors from Account_0 upward
	/// so keys stay contiguous. Example: with A, B, C and removing B, keys 0 to 2 are deleted, A
	/// and C are written as Account_0 and Account_1, and C becomes the login account.
	/// </summary>
	public void RemoveAccount(string Account)
	{
		CSAccount cSAccount = null;
		int index = 0;
		for (int i = 0; i < this.m_Account.Count; i++)
		{
			cSAccount = (this.m_Account[i] as CSAccount);
			if (cSAccount.m_Account == Account)
			{
				index = i;
			}
			PlayerPrefs.DeleteKey(cSAccount.m_Key);
		}
		this.m_Account.RemoveAt(index);
		if (this.m_Account.Count == 0)
		{
			this.m_LoginAccount = string.Empty;
			PlayerPrefs.DeleteKey("LoginAccountRecord");
		}
		else
		{
			for (int j = 0; j < this.m_Account.Count; j++)
			{
				cSAccount = (this.m_Account[j] as CSAccount);
				cSAccount.m_Key = "Account_" + j;
				string value = this.ProduceAccountDataString(cSAccount.m_Account, cSAccount.m_Password, cSAccount.m_Type, cSAccount.m_NetworkId, cSAccount.m_Name);
				PlayerPrefs.SetString(cSAccount.m_Key, value);
				Debug.Log("Override " + cSAccount.m_Key);
			}
			// The last entry, the most recently added, becomes the current login.
			cSAccount = (this.m_Account[this.m_Account.Count - 1] as CSAccount);
			this.m_LoginAccount = cSAccount.m_Account;
			PlayerPrefs.SetString("LoginAccountRecord", cSAccount.m_Account);
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Escaping keeps commas out of the text fields so Awake's split stays aligned; a null name is
	/// written as an empty field.
	/// </summary>
	private string ProduceAccountDataString(string Account, string Password, int Type, int NetworkId, string Name)
	{
		return string.Format("{0},{1},{2},{3},{4}", new object[]
		{
			Uri.EscapeDataString(Account),
			Uri.EscapeDataString(Password),
			Type,
			NetworkId,
			Uri.EscapeDataString(Name ?? string.Empty)
		});
	}

	/// <summary>
	/// Updates a saved account or adds a new one, and always makes it the current login. For a
	/// saved account the stored network id and name are kept and only password and type change.
	/// </summary>
	public void SetAccount(string Account, string Password, int Type, int NetworkId)
	{
		this.m_LoginAccount = Account;
		PlayerPrefs.SetString("LoginAccountRecord", Account);
		CSAccount savedAccount = null;
		foreach (CSAccount current in this.m_Account)
		{
			if (current.m_Account == Account)
			{
				savedAccount = current;
				NetworkId = current.m_NetworkId;
				break;
			}
		}
		string value;
		if (savedAccount != null)
		{
			savedAccount.m_Password = Password;
			savedAccount.m_Type = Type;
			value = this.ProduceAccountDataString(Account, Password, Type, savedAccount.m_NetworkId, savedAccount.m_Name);
			PlayerPrefs.SetString(savedAccount.m_Key, value);
		}
		else
		{
			// When the list is full, the oldest record goes. Example: with five saved, Account_0
			// is dropped, the other four are rewritten as Account_0 to Account_3, and the new one
			// becomes Account_4.
			if (this.m_Account.Count == 5)
			{
				this.m_Account.RemoveAt(0);
				for (int i = 0; i < this.m_Account.Count; i++)
				{
					CSAccount keptAccount = this.m_Account[i] as CSAccount;
					keptAccount.m_Key = "Account_" + i;
					value = this.ProduceAccountDataString(keptAccount.m_Account, keptAccount.m_Password, keptAccount.m_Type, keptAccount.m_NetworkId, keptAccount.m_Name);
					PlayerPrefs.SetString(keptAccount.m_Key, value);
				}
			}
			CSAccount newAccount = new CSAccount();
			// The key uses the current count, which is the next free index after any eviction.
			newAccount.m_Key = "Account_" + this.m_Account.Count;
			newAccount.m_Account = Account;
			newAccount.m_Password = Password;
			newAccount.m_Type = Type;
			newAccount.m_NetworkId = NetworkId;
			this.m_Account.Add(newAccount);
			value = this.ProduceAccountDataString(Account, Password, Type, newAccount.m_NetworkId, newAccount.m_Name);
			PlayerPrefs.SetString(newAccount.m_Key, value);
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Touches only the current login account's record and writes PlayerPrefs only when the id
	/// actually changes.
	/// </summary>
	public void SetAccountServerId(int networkId)
	{
		foreach (CSAccount current in this.m_Account)
		{
			if (current.m_Account == this.m_LoginAccount)
			{
				if (current.m_NetworkId != networkId)
				{
					current.m_NetworkId = networkId;
					string value = this.ProduceAccountDataString(current.m_Account, current.m_Password, current.m_Type, networkId, current.m_Name);
					PlayerPrefs.SetString(current.m_Key, value);
					Debug.Log("Override " + current.m_Key);
					PlayerPrefs.Save();
				}
				break;
			}
		}
	}

	public void Binding_Community(int Type, Action<int> BindingCB)
	{
		this.m_BindingCB = BindingCB;
	}

	/// <summary>
	/// Shows the wait indicator, which ShowBindingResult hides on every path.
	/// </summary>
	public void Binding(string Account, string Password, int Type, Action<int> BindingCB)
	{
		CSMessageWaitServer.s_instance.SetVisible(true);
		this.m_BindingAccount = Account;
		this.m_BindingPassword = Password;
		this.m_BindingType = Type;
		this.m_BindingCB = BindingCB;
		if (CSNetworkManager.s_NowNetwork.m_Connection == false)
		{
			this.ShowBindingResult(0);
		}
		else
		{
			WWWForm wWWForm = new WWWForm();
			wWWForm.AddField("fast_acc", this.m_LoginAccount);
			wWWForm.AddField("fast_pwd", this.GetCurrentPassword());
			wWWForm.AddField("binding_acc", this.m_BindingAccount);
			wWWForm.AddField("binding_pwd", this.m_BindingPassword);
			wWWForm.AddField("binding_type", this.m_BindingType);
			// The host is the IP of the network currently selected in CSNetworkManager.
			string url = "http://" + CSNetworkManager.s_NowNetwork.m_IP + "/BALoginServer/Login/FastAccBinding";
			base.StartCoroutine(this.POST(url, wWWForm, new Action<string>(this.BindingResult)));
		}
	}

	/// <summary>
	/// The code stays 999 when the reply does not decode to a JSON object, as with the error text
	/// POST passes on a failed request.
	/// </summary>
	private void BindingResult(string result)
	{
		MonoBehaviour.print(result);
		Debug.Log("BindingResult" + MiniJSON.jsonEncode(result));
		Hashtable hashtable = MiniJSON.jsonDecode(result) as Hashtable;
		int num = 999;
		if (hashtable != null)
		{
			int.TryParse(hashtable["res"].ToString(), out num);
		}
		this.ShowBindingResult(num);
	}

	/// <summary>
	/// Shows a message for any non-zero code; 999 has its own fixed localization key. The callback
	/// receives the code in every case.
	/// </summary>
	private void ShowBindingResult(int error)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if (error != 0)
		{
			if (error == 999)
			{
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("FaceBook ID นี้ใช้ผูกบัญชีแล้ว \n กรุณา Log Out จาก FaceBook App ของคุณ \n แล้วกดผูก ID อีกครั้ง"), 3f);
			}
			else
			{
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Binding_" + error), 3f);
			}
		}
		else
		{
			// The network id is read before RemoveAccount, because removal switches m_LoginAccount
			// to another account or to empty, which would change GetCurrentNetworkId's answer.
			int currentNetworkId = this.GetCurrentNetworkId();
			this.RemoveAccount(this.m_LoginAccount);
			this.SetAccount(this.m_BindingAccount, this.m_BindingPassword, this.m_BindingType, currentNetworkId);
			this.m_LoginAccount = this.m_BindingAccount;
			PlayerPrefs.SetString("LoginAccountRecord", this.m_BindingAccount);
			PlayerPrefs.Save();
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BindingSuccess"), 3f);
		}
		if (this.m_BindingCB != null)
		{
			this.m_BindingCB(error);
		}
	}

	/// <summary>
	/// Runs as a coroutine. The error text and the response body go to the same handler, so the
	/// handler can only tell them apart by parsing.
	/// </summary>
	private IEnumerator POST(string url, WWWForm form, Action<string> resultHandler)
	{
		WWW webRequest = new WWW(url, form);
		yield return webRequest;
		if (!string.IsNullOrEmpty(webRequest.error))
		{
			if (resultHandler != null)
			{
				resultHandler(webRequest.error);
			}
		}
		else if (resultHandler != null)
		{
			resultHandler(webRequest.text);
		}
		yield break;
	}

	public void SaveShowStory(int Value)
	{
		this.SaveIntValue(CSDataManager.CS_ShowStory, Value);
	}

	/// <summary>
	/// On first use the key is stored as 1, so the story shows by default.
	/// </summary>
	public bool GetShowStory()
	{
		if (!PlayerPrefs.HasKey(CSDataManager.CS_ShowStory))
		{
			this.SaveShowStory(1);
		}
		int intValue = this.GetIntValue(CSDataManager.CS_ShowStory);
		return intValue == 1;
	}

	public void SaveIntValue(string Type, int Value)
	{
		PlayerPrefs.SetInt(Type, Value);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// A missing key reads as 1, not 0, matching GetShowStory's default.
	/// </summary>
	public int GetIntValue(string Type)
	{
		if (!PlayerPrefs.HasKey(Type))
		{
			int result = 1;
			return result;
		}
		int @int = PlayerPrefs.GetInt(Type);
		return @int;
	}
}
