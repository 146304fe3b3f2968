using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 7: characters (change and buy role, attribute points, buffs).
public class RoleTests
{
	// The role selection screen (CSUISelectCharacter) as its prefab holds it: a switcher and a picture
	// offset for each of the three roles, the eight attribute rows, the two skill slots and the
	// introduction, the role pictures on their textures; and the confirm it raises. It opens from the
	// lobby, whose character manager takes the body of the role changed to (the avatar models are
	// engine assets: the code's own naked mode leaves the parts bare).
	static CSUISelectCharacter SelectionScreen(out CSMessageChoose confirm)
	{
		CSDataCenter.s_instance.m_BrokenToNaked = true;
		CSCharManager chars = Scene.Add<CSCharManager>();
		chars.m_CSCharControl = new[] { Scene.Add<CSCharControl>(), Scene.Add<CSCharControl>() };
		confirm = Scene.Add<CSMessageChoose>();
		CSUISelectCharacter screen = Scene.Add<CSUISelectCharacter>();
		screen.m_Switchers = Enumerable.Range(0, 3).Select(i => Scene.Add<CSUISelectCharacterSwitcherScript>()).ToArray();
		screen.m_RoleTextureOffsetPos = new Vector3[3];
		screen.m_AbilityValueItems = Enumerable.Range(0, 8).Select(i => Scene.Add<CSUIAttributeValueItem>()).ToArray();
		screen.m_UICharacterSkillScripts = new[] { Scene.Add<CSUICharacterSkillScript>(), Scene.Add<CSUICharacterSkillScript>() };
		screen.m_SelectCharacterIntroduction = Scene.Add<CSUISelectCharacterIntroduction>();
		foreach (CSTexture picture in screen.m_Switchers.Select(s => s.m_RoleTexture).Append(screen.m_RoleTexture).Append(screen.m_FaceTexture))
			picture.m_Texture = picture.gameObject.AddComponent<UITexture>();
		EngineLoop.Step();
		return screen;
	}

	[Fact]
	public void RoleIsTrainedChangedAndBought()
	{
		Scene.Load();
		GameServer.Player stored = Scene.Held("roleplay01", p => { p.Lv = 5; p.CurrentRole.Lv = 3; });
		Scene.LogIn("roleplay01", "secret01", false);

		// The training screen's jab row: one point costs a training point and the gcoin of its level.
		Scene.Add<CSUITrainingContents>();
		CSUITrainingItem jab = Scene.Add<CSUITrainingItem>();
		jab.Init(CSDatabase.PropertyCode.Jab);
		int coins = CSDataCenter.m_PKHallRoad.Coin_General, points = CSDataCenter.m_PKHallRoad.PT_Amount;
		jab.OnUpgradeClick();
		Assert.True(Scene.RunUntil(() => CSDataCenter.m_PKRoleInfo.PT.Jab == 2), Scene.Log.ToString());
		Assert.Equal(2, stored.Roles["1100001"].Pt["1"]);
		Assert.Equal(coins - 200, CSDataCenter.m_PKHallRoad.Coin_General);
		Assert.Equal(stored.Coin[0], CSDataCenter.m_PKHallRoad.Coin_General);
		Assert.Equal(points - 1, CSDataCenter.m_PKHallRoad.PT_Amount);
		Assert.Equal(stored.Tp, CSDataCenter.m_PKHallRoad.PT_Amount);

		// The free second role, as the selection screen changes to it: it comes with its outfit.
		CSDataCenter.s_instance.ChangeRole("1100002", role => CSDataCenter.s_instance.SetDataWithChangeRoleResult(role));
		Assert.True(Scene.RunUntil(() => CSDataCenter.s_instance.GetNowRole() == "1100002"), Scene.Log.ToString());
		Assert.Equal("1100002", stored.LastUse);
		Assert.Equal("1100002", CSDataCenter.m_PKRoleInfo.RoleID);
		Assert.NotNull(CSDatabase.instance.GetInventoryOwn("0101002"));

		// The third role, bought on the selection screen with 100 vcoin from player level 5: picked,
		// picked again for the unlock confirm, whose OK buys it; the screen then changes to it, and
		// it comes with its free skills.
		CSUISelectCharacter screen = SelectionScreen(out CSMessageChoose confirm);
		int vcoin = CSDataCenter.m_PKHallRoad.Coin_Virtual;
		screen.PickCharacter(2);
		Assert.Equal(CSUISelectCharacter.RoleStatus.Disabled, screen.GetRoleStatus(2));
		screen.PickCharacter(2);
		Assert.Contains(CSDatabase.instance.GetRoleInfoById("1100003").m_name, confirm.m_Message.text);
		confirm.ClickOK();
		Assert.True(Scene.RunUntil(() => CSDataCenter.s_instance.GetNowRole() == "1100003"), Scene.Log.ToString());
		Assert.True(stored.Roles.ContainsKey("1100003"));
		Assert.True(CSDataCenter.m_PKHallRoad.m_ownRoles.ContainsKey("1100003"));
		Assert.Equal(CSUISelectCharacter.RoleStatus.Enabled, screen.GetRoleStatus(2));
		Assert.Equal(vcoin - 100, CSDataCenter.m_PKHallRoad.Coin_Virtual);
		Assert.Equal(stored.Coin[1], CSDataCenter.m_PKHallRoad.Coin_Virtual);
		Assert.Equal("1100003", stored.LastUse);
		Assert.Equal(2, screen.m_LastAction);
		Assert.Equal(1, CSDatabase.instance.GetSkillInfoById("0301005").skilllv);
		Assert.DoesNotContain("Parse Exception", Scene.Log.ToString());
	}

	[Fact]
	public void RoleRulesRefuseAndChangeNothing()
	{
		Scene.Load();
		GameServer.Player stored = Scene.Held("rolerule01", p => { p.Lv = 5; p.Coin[1] = 50; });
		Scene.LogIn("rolerule01", "secret01", false);

		// The third role costs 100 vcoin: with 50, its unlock on the selection screen asks to buy
		// vcoin instead of confirming the role; nothing is sent and nothing is taken.
		CSUISelectCharacter screen = SelectionScreen(out CSMessageChoose confirm);
		screen.PickCharacter(2);
		screen.PickCharacter(2);
		Assert.Equal(Localization.Get("GoIAP"), confirm.m_Message.text);
		confirm.ClickCancel();
		Scene.RunUntil(() => false, 30);
		Assert.False(stored.Roles.ContainsKey("1100003"));
		Assert.Equal(50, stored.Coin[1]);
		Assert.Equal(50, CSDataCenter.m_PKHallRoad.Coin_Virtual);
		Assert.False(CSDataCenter.m_PKHallRoad.m_ownRoles.ContainsKey("1100003"));

		// A paid role not owned is no change (1005): the callback is not run, the role stays.
		int changeResult = -1;
		bool changed = false;
		Action<int, CSRespondData.Role> onChange = (error, role) => changeResult = error;
		ChangeRoleS2C.onRespond += onChange;
		try
		{
			CSDataCenter.s_instance.ChangeRole("1100003", role => changed = true);
			Assert.True(Scene.RunUntil(() => changeResult >= 0), Scene.Log.ToString());
		}
		finally { ChangeRoleS2C.onRespond -= onChange; }
		Assert.Equal(1005, changeResult);
		Assert.False(changed);
		Assert.Equal("1100001", CSDataCenter.s_instance.GetNowRole());
		Assert.Equal("1100001", stored.LastUse);

		// Training: no attribute above the role's level (1): the row refuses before sending anything.
		Scene.Add<CSUITrainingContents>();
		CSUITrainingItem jab = Scene.Add<CSUITrainingItem>();
		jab.Init(CSDatabase.PropertyCode.Jab);
		int points = CSDataCenter.m_PKHallRoad.PT_Amount;
		jab.OnUpgradeClick();
		Scene.RunUntil(() => false, 30);
		Assert.Equal(1, CSDataCenter.m_PKRoleInfo.PT.Jab);
		Assert.Equal(1, stored.CurrentRole.Pt["1"]);
		Assert.Equal(points, stored.Tp);
		Assert.Equal(points, CSDataCenter.m_PKHallRoad.PT_Amount);
	}

	// The equipment buff screen, through its own buttons: a buff item is picked from its
	// list, the gcoin button asks for the price, and the confirm's OK buys the buff.
	[Fact]
	public void BuffIsBoughtThroughThePlusBuffPanel()
	{
		Scene.Load();
		GameServer.Player stored = Scene.Held("buffbuy01", p => p.Items["0202001"] = 1);
		Scene.LogIn("buffbuy01", "secret01", false);
		CSPlusBuffPanel panel = Scene.Add<CSPlusBuffPanel>();
		// Its eight stat rows; its item list and result rows are copies of these two prefabs.
		CSUIAttributeValueItem[] stats = new CSUIAttributeValueItem[8];
		for (int i = 0; i < stats.Length; i++) stats[i] = Scene.Add<CSUIAttributeValueItem>();
		Set(panel, "m_parameter", stats);
		Set(panel, "m_perfabItem", Scene.Add<CSItemObject>().gameObject);
		CSPlusBuffResultItem result = Scene.Add<CSPlusBuffResultItem>();
		result.transform.parent = panel.transform;
		Set(panel, "m_perfabResultItem", result.gameObject);
		CSDatabase.InventoryInfo gloves = CSDatabase.instance.GetInventoryOwn("0103001");
		panel.BringPanel(gloves);
		EngineLoop.Step();

		CSItemObject row = Get<GameObject>(panel, "m_scrollGrid").GetComponentInChildren<CSItemObject>();
		Assert.Equal("0202001", row.m_Info.m_id);
		row.SendMessage("OnClick");
		int coins = CSDataCenter.m_PKHallRoad.Coin_General;
		panel.SendMessage("OnCoinGeneralClick");
		// The confirm with the price of the first slot (10 gcoin).
		Assert.True(Get<UIPanel>(panel, "m_panelCheckCost").gameObject.activeSelf, Scene.Log.ToString());
		Assert.Contains("10", Get<UILabel>(panel, "m_contentCheck2").text);
		panel.SendMessage("OnCheckClick");
		Assert.True(Scene.RunUntil(() => gloves.m_BuffSlot.Count == 1), Scene.Log.ToString());

		Assert.Equal(new[] { "0202001" }, stored.Equips["0103001"].BuffItem);
		Assert.Equal(coins - 10, CSDataCenter.m_PKHallRoad.Coin_General);
		Assert.Equal(stored.Coin[0], CSDataCenter.m_PKHallRoad.Coin_General);
		Assert.Equal(0, CSDatabase.instance.GetItemAmount("0202001"));
		Assert.Equal(0, stored.ItemCount("0202001"));
		Assert.Equal(System.Linq.Enumerable.Sum(stored.Equips["0103001"].Buff.Values), gloves.m_BuffProperty.Jab + gloves.m_BuffProperty.Vigor);
		Assert.True(gloves.m_BuffProperty.Jab + gloves.m_BuffProperty.Vigor >= 1);
		// The buy has dropped the pick (the redraw of the screens behind the panel, prefab content,
		// stops there): the gcoin button now says so in the table's words.
		panel.SendMessage("OnCoinGeneralClick");
		Assert.Equal(Localization.Get("PlusBuff_SelectNull"), CSMessageDisplay.s_instance.m_Message.text);
		Assert.NotEqual("PlusBuff_SelectNull", CSMessageDisplay.s_instance.m_Message.text);
	}

	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
	}

	static T Get<T>(object target, string field)
	{
		return (T)target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);
	}
}
