/*
 * Drives a step-by-step IMGUI test client through a fixed sequence: HTTP account creation, HTTP
 * verification that returns a server list and token, socket connection, then login or player
 * creation, and finally a panel of buttons that each send one fixed protocol request. The left
 * column draws whatever step delegate m_doSomething holds, and each step's completion handler (a
 * coroutine or a socket callback) swaps in the next step. The flow therefore advances only when a
 * response arrives. m_isWaiting is set when a request goes out and cleared by each response or
 * error handler, which greys out the GUI in between. Once a login result is stored, a right-hand
 * panel shows player data and tabs over the roles, equips, items and skills held in that result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CSProtocolTester : MonoBehaviour
{
	/// <summary>
	/// One entry of the "game_list" array parsed in WaitServerList; SelectServer shows it as a
	/// button and passes its ip and port to CSCommunication.Connect.
	/// </summary>
	private class ServerInfo
	{
		public string m_id;
		public string m_name;
		public string m_ip;
		public int m_port;
	}

	[SerializeField]
	private string m_account;
	[SerializeField]
	private string m_playerName;
	[SerializeField]
	private string m_firstRole;

	/// <summary>
	/// Cleared and refilled only when a verify response contains "game_list"; otherwise the
	/// previous entries remain.
	/// </summary>
	private List<ServerInfo> m_serverList = new List<ServerInfo>();
	/// <summary>
	/// Taken from the verify response and sent with m_account by LoginServer; stays null if the
	/// response had no "token" key.
	/// </summary>
	private string m_token;
	/// <summary>
	/// Overwritten by every login response, whatever its error code; the right panel is drawn only
	/// while this is non-null, and the Show methods read its members without further checks.
	/// </summary>
	private CSRespondData.LoginResult m_loginResult;
	private bool m_isWaiting = false;
	/// <summary>
	/// Step drawer invoked on every OnGUI inside the left scroll view; the chain is Create, Verify,
	/// server list, Login, then CreatePlayer or DoGameplay.
	/// </summary>
	private System.Action m_doSomething;
	private Vector2 m_scrollPosition = Vector2.zero;
	/// <summary>
	/// Tab index; the values 0 to 4 match the cases of the switch in OnGUI.
	/// </summary>
	private int m_selected = 0;
	private Vector2 m_scrollPosition2 = Vector2.zero;

    //#################################
    void Awake()
    {
		// Assigned in Awake so the delegate is already set before the first OnGUI, which calls it
		// without a null check.
		m_doSomething = delegate
		{
			RequestCreating();
		};
    }
	//--------------
	void Start()
	{
		// Each request sent from DoGameplay has its response event wired here; those handlers
		// share one duty, clearing m_isWaiting so the buttons work again.
		CSCommunication.onConnected += OnConnected;
		CSCommunication.onError += OnError;

		LoginS2C.onRespond += OnLoginRespond;
		CreatePlayerS2C.onRespond += OnCreatPlayerRespond;

        DockingS2C.onRespond += OnDockingRespond;

		SetupEquipS2C.onRespond += OnSetupEquipRespond;
		TakeOffEquipS2C.onRespond += OnTakeOffEquipRespond;
		LevelUpEquipS2C.onRespond += OnLevelUpEquipRespond;
		AdvancedEquipS2C.onRespond += OnAdvancedEquipRespond;

		//-----------
		PlayChapterS2C.onRespond += OnPlayChapterRespond;
		ReportChapterS2C.onRespond += OnReportChapterRespond;

		BuyRoleS2C.onRespond += OnBuyRoleRespond;
		ConfigurationPtS2C.onRespond += OnConfigurationPtRespond;
		ChangeRoleS2C.onRespond += OnChangeRoleRespond;

		BuySkillS2C.onRespond += OnBuySkillRespond;
		EquipSkillS2C.onRespond += OnEquipSkillRespond;
		UnloadSkillS2C.onRespond += OnUnloadSkillRespond;

		RestartChapterS2C.onRespond += OnRestartChapterRespond;
		StraightAheadChapterS2C.onRespond += OnStraightAheadChapterRespond;

		MakeEquipS2C.onRespond += OnMakeEquipRespond;

		StartGachaS2C.onRespond += OnStartGachaRespond;
		//--
		testS2C.onPlayerAddExpRespond += OnTestPlayerAddExpRespond;
		testS2C.onRoleAddExpRespond += OnTestRoleAddExpRespond;
		testS2C.onItemBagFillRespond += OnTestItemBagFillRespond;
		testS2C.onEquipBagFillRespond += OnTestEquipBagFillRespond;
		testS2C.onAddCoinRespond += OnTestAddCoinRespond;
	}
	//--------------
	void OnGUI()
	{
		// GUI.enabled applies to every control drawn later in this pass, so the tab grid on the
		// right is disabled too while waiting.
		GUI.enabled = !m_isWaiting;
		GUILayout.BeginArea(new Rect(0, 0, 160, Screen.height));
		m_scrollPosition = GUILayout.BeginScrollView(m_scrollPosition, GUILayout.MinWidth(160), GUILayout.MinHeight(Screen.height));
		m_doSomething();
		GUILayout.EndScrollView();
		GUILayout.EndArea();

		//--
		if (m_loginResult != null)
		{
			// The order of these labels must match the case numbers in the switch below.
			string[] toolbarStrings = 
			{
				"目前角色",
				"擁有角色",
				"擁有裝備",
				"擁有物品",
				"擁有技能",
			};

			GUILayout.BeginArea(new Rect(170, 0, Screen.width - 170, 30));
			GUILayout.BeginHorizontal();
			ShowPlayerInfo();
			GUILayout.EndHorizontal();
			GUILayout.EndArea();

			GUILayout.BeginArea(new Rect(170, 30, Screen.width - 175, Screen.height - 30));
			// Passing the label count as xCount puts all tabs on a single row.
			m_selected = GUILayout.SelectionGrid(m_selected, toolbarStrings, toolbarStrings.Length);
			GUILayout.EndArea();

			//--
			GUILayout.BeginArea(new Rect(170, 60, 2000, Screen.height - 60));
			m_scrollPosition2 = GUILayout.BeginScrollView(m_scrollPosition2, GUILayout.MaxWidth(Screen.width - 170), GUILayout.MinHeight(Screen.height - 60));

			switch (m_selected)
			{
				case 0:
					ShowCurrentRole();
					break;

				case 1:
					ShowOwnRoles();
					break;

				case 2:
					ShowOwnEquips();
					break;

				case 3:
					ShowOwnItems();
					break;

				case 4:
					ShowOwnSkills();
					break;
			}

			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}
	}
	//--
	void ShowPlayerInfo()
	{
		GUILayout.Label("玩家名稱:" + m_loginResult.player.name);
		GUILayout.Label("玩家等級:" + m_loginResult.player.lv);
		GUILayout.Label("角色:" + m_loginResult.player.last_use);
		// Assumes the coin list has at least three entries; a shorter list throws here on every
		// repaint.
		GUILayout.Label("遊戲幣: " + m_loginResult.player.coin[0]);
		GUILayout.Label("虛擬幣: " + m_loginResult.player.coin[1]);
		GUILayout.Label("pvp幣: " + m_loginResult.player.coin[2]);
	}
	//--
	void ShowCurrentRole()
	{
		GUILayout.Label("目前角色: " + m_loginResult.role.rid);
		GUILayout.Label("配點數量: " + m_loginResult.role.pt_amount);

		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		// Only the values are shown, in the dictionary's enumeration order. For example,
		// {"1":2,"2":0} renders as "配點: 2 0".
		foreach (KeyValuePair<string, int> v in m_loginResult.role.pt)
		{
			sb.Append(" " + v.Value);
		}
		GUILayout.Label("配點:" + sb.ToString());
		GUILayout.Label("裝備:");
		for (int i = 0; i < m_loginResult.role.equip_in.Count; i++)
		{
			// The index printed in parentheses is the slot position in equip_in.
			GUILayout.Label("\t(" + i + ") " + m_loginResult.role.equip_in[i]);
		}
		GUILayout.Label("技能: " + m_loginResult.role.skill);
	}
	//--
	void ShowOwnRoles()
	{
		GUILayout.Label("擁有角色: " + m_loginResult.player.role.Count);
		if (m_loginResult.player.role.Count > 0)
		{
			foreach (KeyValuePair<string, int> v in m_loginResult.player.role)
			{
				GUILayout.Label(v.Key + " LV." + v.Value);
			}
		}
	}
	//--
	void ShowOwnEquips()
	{
		GUILayout.Label("擁有裝備: " + m_loginResult.equipList.Count);
		if (m_loginResult.equipList.Count > 0)
		{
			foreach (CSRespondData.Equip v in m_loginResult.equipList)
			{
				GUILayout.Label(v.id + " LV." + v.lv + " Quality." + v.quality);
			}
		}
	}
	//--
	void ShowOwnItems()
	{
		GUILayout.Label("擁有物品: " + m_loginResult.itemList.Count);
		if (m_loginResult.itemList.Count > 0)
		{
			foreach (CSRespondData.Item v in m_loginResult.itemList)
			{
				GUILayout.Label(v.id + "(" + v.amount + ")");
			}
		}
	}
	//--
	void ShowOwnSkills()
	{
		GUILayout.Label("擁有技能: " + m_loginResult.skillList.Count);
		if (m_loginResult.skillList.Count > 0)
		{
			foreach (CSRespondData.Skill v in m_loginResult.skillList)
			{
				GUILayout.Label(v.id + " LV." + v.lv);
			}
		}
	}
	//--------------
	void RequestCreating()
	{
		if (GUILayout.Button("http(s) - Create"))
		{
			m_isWaiting = true;
			// The server address comes from CSNetworkManager.s_NowNetwork; the account fields are
			// fixed in the query string.
			string url = "http://" + CSNetworkManager.s_NowNetwork.m_IP + "/BALoginServer/Login/Create?acc=abcdef&pwd=123456&type=0";
			// The coroutine re-enables the GUI and advances to RequestServerList only on success;
			// after an HTTP error the Create button stays.
			StartCoroutine(WaitCreating(url));
			Debug.Log("Request to " + url);
		}
	}
	//--
	void RequestServerList()
	{
		if (GUILayout.Button("http(s) - Verify"))
		{
			m_isWaiting = true;
			string url = "http://" + CSNetworkManager.s_NowNetwork.m_IP + "/BALoginServer/Login/Verify?acc=abcdef&pwd=123456&type=0";
			StartCoroutine(WaitServerList(url));
			Debug.Log("Request to " + url);
		}
	}
	//--
	void SelectServer()
	{
		// A click starts a connection. OnConnected then advances to LoginServer, while OnError
		// only re-enables the buttons so another server can be tried.
		foreach (var v in m_serverList)
		{
			if (GUILayout.Button(v.m_id + " " + v.m_name + " (" + v.m_ip + ":" + v.m_port + ")"))
			{
				m_isWaiting = true;
				CSCommunication.Connect(v.m_ip, v.m_port);
			}
		}
	}
	//--
	void LoginServer()
	{
		if (GUILayout.Button("Login"))
		{
			m_isWaiting = true;
			LoginC2S.Send(m_token, m_account);
		}
	}
	//--
	void CreatePlayer()
	{
		if (GUILayout.Button("CreatePlayer"))
		{
			m_isWaiting = true;
			CreatePlayerC2S.Send(m_playerName, m_firstRole);
		}
	}
	//--
	void DoGameplay()
	{
        if (GUILayout.Button("Docking"))
        {
            m_isWaiting = true;
            // OnDockingRespond replaces this key on success, so a second Docking sends the newer
            // key.
            DockingC2S.Send(m_loginResult.sessionKey);
        }

		if (GUILayout.Button("SetupEquip"))
		{
			m_isWaiting = true;
			SetupEquipC2S.Send("0104001", 3, "1100001");
		}

		if (GUILayout.Button("TakeOffEquip"))
		{
			m_isWaiting = true;
			TakeOffEquipC2S.Send(3, 0);
		}

		if (GUILayout.Button("LevelUpEquip"))
		{
			m_isWaiting = true;
			LevelUpEquipC2S.Send("0102006");
		}

		if (GUILayout.Button("AdvancedEquip"))
		{
			m_isWaiting = true;
			AdvancedEquipC2S.Send("0102006");
		}

		if (GUILayout.Button("PlayChapter"))
		{
			m_isWaiting = true;
			PlayChapterC2S.Send("1001010");
		}

		if (GUILayout.Button("ReportChapter"))
		{
			m_isWaiting = true;
			// Fixed sample payload: three entries of 100 and four entries of 1.
			System.Collections.ArrayList t = new System.Collections.ArrayList();
			t.Add(100);
			t.Add(100);
			t.Add(100);
			System.Collections.ArrayList i = new System.Collections.ArrayList();
			i.Add(1);
			i.Add(1);
			i.Add(1);
			i.Add(1);
			//--
			ReportChapterC2S.Send(t, i, false);
		}

		if (GUILayout.Button("ConfigurationPt"))
		{
			m_isWaiting = true;
			// Dictionary.Add throws on a repeated key; the six keys here are distinct.
			Dictionary<string, int> dic = new Dictionary<string, int>();
			dic.Add("1", 1);
			dic.Add("2", 1);
			dic.Add("3", 1);
			dic.Add("4", 1);
			dic.Add("5", 1);
			dic.Add("6", 1);
			ConfigurationPtC2S.Send(dic);
		}

		if (GUILayout.Button("BuyRole"))
		{
			m_isWaiting = true;
			BuyRoleC2S.Send("1100002");
		}

		if (GUILayout.Button("ChangeRole"))
		{
			m_isWaiting = true;
			ChangeRoleC2S.Send("1100002");
		}

		if (GUILayout.Button("BuySkill"))
		{
			m_isWaiting = true;
			BuySkillC2S.Send("0301001");
		}

		if (GUILayout.Button("EquipSkill"))
		{
			m_isWaiting = true;
			EquipSkillC2S.Send("0301001", 0);
		}

		if (GUILayout.Button("UnloadSkill"))
		{
			m_isWaiting = true;
			UnloadSkillC2S.Send(1);
		}

		if (GUILayout.Button("RestartChapter"))
		{
			m_isWaiting = true;
			RestartChapterC2S.Send("1001010");
		}

		if (GUILayout.Button("StraightAheadChapter"))
		{
			m_isWaiting = true;
			// The payload list is supplied by CSGlobalScript.s_SendPacketRate rather than built
			// here.
			System.Collections.ArrayList t = CSGlobalScript.s_SendPacketRate();

			StraightAheadChapterC2S.Send("1001010", 1, 1, t);
		}

		if (GUILayout.Button("MakeEquip"))
		{
			m_isWaiting = true;
			MakeEquipC2S.Send("0503001");
		}

		if (GUILayout.Button("StartGacha"))
		{
			m_isWaiting = true;
			StartGachaC2S.Send(1, 1, 0);
		}

		if (GUILayout.Button("PlayerAddExp"))
		{
			m_isWaiting = true;
			testC2S.Send_player_add_exp(100);
		}

		if (GUILayout.Button("RoleAddExp"))
		{
			m_isWaiting = true;
			testC2S.Send_role_add_exp(100);
		}

		if (GUILayout.Button("ItemBagFill"))
		{
			m_isWaiting = true;
			testC2S.Send_item_bag_fill();
		}

		if (GUILayout.Button("EquipBagFill"))
		{
			m_isWaiting = true;
			testC2S.Send_equip_bag_fill();
		}

		if (GUILayout.Button("AddCoin"))
		{
			m_isWaiting = true;
			// Three requests go out, but the first response clears m_isWaiting, so the buttons
			// re-enable while the other two may still be pending.
			testC2S.Send_add_coin(0, 100);
			testC2S.Send_add_coin(1, 100);
			testC2S.Send_add_coin(2, 100);
		}
	}
	//--
	IEnumerator WaitCreating(string url)
	{
		WWW www = new WWW(url);
		// Suspends the coroutine until the request finishes, whether it succeeds or fails.
		yield return www;
		// Cleared before checking the error so both outcomes re-enable the GUI.
		m_isWaiting = false;

		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
		}
		else
		{
			Debug.Log(www.text);
			m_doSomething = () =>
			{
				RequestServerList();
			};
		}
	}
	//--
	IEnumerator WaitServerList(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		m_isWaiting = false;

		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
		}
		else
		{
			Debug.Log(www.text);
			// If the body is not a JSON object, the cast yields null and ContainsKey throws,
			// leaving the Verify step in place with the GUI enabled.
			Hashtable ht = MiniJSON.jsonDecode(www.text) as Hashtable;

			if (ht.ContainsKey("game_list"))
			{
				m_serverList.Clear();
				ArrayList gameList = ht["game_list"] as ArrayList;
				foreach (Hashtable game in gameList)
				{
					ServerInfo info = new ServerInfo();
					info.m_id = game["id"].ToString();
					info.m_name = game["name"].ToString();
					info.m_ip = game["ip"].ToString();
					// The decoded value is turned into text and parsed; int.Parse throws if that
					// text is not an integer, such as "7000.5".
					info.m_port = int.Parse(game["port"].ToString());
					m_serverList.Add(info);
				}
			}

			if (ht.ContainsKey("token"))
			{
				m_token = ht["token"].ToString();
			}

			// Advances even when "game_list" was absent, which then shows the previous or an empty
			// server list.
			m_doSomething = () =>
			{
				SelectServer();
			};
		}
	}
	//--------------
	void OnConnected()
	{
		m_isWaiting = false;

		// Login is offered only after the socket reports a connection.
		m_doSomething = () =>
		{
			LoginServer();
		};
	}
	//--
	void OnError(CSClientSocket.ErrorCode error, string message)
	{
		// The current step is left unchanged, so the same button can simply be pressed again.
		m_isWaiting = false;
	}
	//--
	void OnLoginRespond(int error, CSRespondData.LoginResult loginResult)
	{
		m_isWaiting = false;
		m_loginResult = loginResult;

		// Code 1005 switches to the CreatePlayer step and 0 switches to gameplay; any other code
		// keeps the Login button. The right panel appears in all cases because m_loginResult is
		// already set.
		if (error == 1005)
		{
			m_doSomething = () =>
			{
				CreatePlayer();
			};
		}
		else if (error == 0)
		{
			m_doSomething = () =>
			{
				DoGameplay();
			};
		}
	}
	//--
	void OnCreatPlayerRespond(int error)
	{
		m_isWaiting = false;
		if (error == 0)
		{
			// Returns to Login so that a fresh login response replaces m_loginResult with the new
			// player's data.
			m_doSomething = () =>
			{
				LoginServer();
			};
		}
	}
    //--
    void OnDockingRespond(int error, string sessionKey)
    {
        m_isWaiting = false;
        if (error == 0)
        {
            // Only the session key is refreshed; the rest of the stored login result is untouched.
            m_loginResult.sessionKey = sessionKey;
        }
    }
	//--
	void OnSetupEquipRespond(int error)
	{
		// This and the handlers below ignore their payloads, so the right panel keeps showing the
		// data from the last login.
		m_isWaiting = false;
	}
	//--
	void OnTakeOffEquipRespond(int error)
	{
		m_isWaiting = false;
	}
	//--
	void OnLevelUpEquipRespond(int error)
	{
		m_isWaiting = false;
	}
	//--
	void OnAdvancedEquipRespond(int error, int coin, Dictionary<string, float> prop)
	{
		m_isWaiting = false;
	}
	//--
	void OnPlayChapterRespond(int error, bool isPass)
	{
		m_isWaiting = false;
	}
	//--
	void OnReportChapterRespond(int error, CSRespondData.ReportChapterResult result)
	{
		m_isWaiting = false;
	}
	//--
	void OnBuyRoleRespond(int error)
	{
		m_isWaiting = false;
	}
	//--
	void OnConfigurationPtRespond(int error)
	{
		m_isWaiting = false;
	}
	//--
	void OnChangeRoleRespond(int error, CSRespondData.Role role)
	{
		m_isWaiting = false;
	}
	//--
	void OnBuySkillRespond(int error)
	{
		m_isWaiting = false;
	}
	//--
	void OnEquipSkillRespond(int error)
	{
		m_isWaiting = false;
	}
	//--
	void OnUnloadSkillRespond(int error)
	{
		m_isWaiting = false;
	}
	//--
	void OnRestartChapterRespond(int error, CSRespondData.RestartChapter result)
	{
		m_isWaiting = false;
	}
	//--
	void OnStraightAheadChapterRespond(int error, CSRespondData.StraightAheadChapterResult result)
	{
		m_isWaiting = false;
	}
	//--
	void OnMakeEquipRespond(int error, string eid)
	{
		m_isWaiting = false;
	}
	//--
	void OnStartGachaRespond(int error, CSRespondData.StartGachaResult result)
	{
		m_isWaiting = false;
	}
	//--
	void OnTestPlayerAddExpRespond(int lv, int exp, int ap, long ap_time)
	{
		m_isWaiting = false;
	}
	//--
	void OnTestRoleAddExpRespond(int lv, int exp)
	{
		m_isWaiting = false;
	}
	//--
	void OnTestItemBagFillRespond(List<CSRespondData.Item> itemList)
	{
		m_isWaiting = false;
	}
	//--
	void OnTestEquipBagFillRespond(List<CSRespondData.Equip> equipList)
	{
		m_isWaiting = false;
	}
	//--
	void OnTestAddCoinRespond(List<int> coin)
	{
		m_isWaiting = false;
	}
}
