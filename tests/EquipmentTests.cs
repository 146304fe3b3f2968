using UnityEngine;
using Xunit;

// Job 8: equipment and inventory (use item, try-on, the fragment and star rules).
public class EquipmentTests
{
	[Fact]
	public void StorehouseItemIsUsedAndAnAccessoryTriedOn()
	{
		Scene.Load();
		GameServer.Player stored = Scene.Held("equipuse01");
		Scene.LogIn("equipuse01", "secret01", false);

		// The storehouse's item panel: an AP drink (effect 5, 20 AP) used once.
		CSUIItemInfo info = Scene.Add<CSUIItemInfo>();
		info.BringPanel(CSDatabase.instance.GetItemInfoById("0201004"));
		int ap = CSDataCenter.m_PKHallRoad.AP;
		info.OnUseClick();
		Assert.True(Scene.RunUntil(() => CSDatabase.instance.GetItemAmount("0201004") == 1), Scene.Log.ToString());
		Assert.Equal(ap + 20, CSDataCenter.m_PKHallRoad.AP);
		Assert.Equal(stored.Ap, CSDataCenter.m_PKHallRoad.AP);
		Assert.Equal(1, stored.ItemCount("0201004"));

		// Try-on (store and gacha previews): the accessory goes into slot 5 of a copy of the worn outfit.
		CSDataCenter.s_instance.m_BrokenToNaked = true;   // no avatar models here: a part that does not load is left off
		BattleTests.CharManager();
		CSTryWearing tryOn = Scene.Add<CSTryWearing>();
		Assert.True(tryOn.TestShow(CSDatabase.instance.GetInventoryInfoById("0106001")), Scene.Log.ToString());
		string[] outfit = CSGameManager.s_FightingNpcInfo.m_equipIn;
		Assert.Equal(new[] { "0101001", "0102001", "0103001", "", "0105001", "0106001" }, outfit);
		Assert.True(string.IsNullOrEmpty(CSDataCenter.m_PKRoleInfo.EquipIn[5]));
	}

	// The storehouse's feed panel (one card per role) with an exp drink: closing it hands each card's
	// count to the item screen, or, with no item screen, gives the count up and still ends. A role at
	// the player's level fills its bar with one drink; a second quick tap is refused, not counted.
	[Fact]
	public void FeedPanelCountsOnlyWhatTheRoleTakesAndAlwaysCloses()
	{
		Scene.Load();
		GameServer.Player stored = Scene.Held("equipfeed01", p => p.Items["0201002"] = 5);
		Scene.LogIn("equipfeed01", "secret01", false);
		CSUIStoreHouseEatExpPanel panel = Scene.Add<CSUIStoreHouseEatExpPanel>();
		CSUIStoreHouseEatExpItem row = Scene.Add<CSUIStoreHouseEatExpItem>();
		Object.Destroy(row.m_UIStoreHouseEatExpPanel.gameObject);
		row.m_UIStoreHouseEatExpPanel = panel;
		panel.m_UIStoreHouseEatExpItem = row;
		panel.UsingItem = CSDatabase.instance.GetItemInfoById("0201002");
		EngineLoop.Step();
		CSUIStoreHouseEatExpItem card = System.Array.Find(panel.m_ContentPanret.gameObject.GetComponentsInChildren<CSUIStoreHouseEatExpItem>(), c => c.m_RoleIcon.spriteName == "head_" + stored.LastUse);

		card.OnClickEat();
		Scene.RunUntil(() => false, 15);
		panel.DropPanel();
		Assert.Equal(0, panel.EatCount);
		Assert.Equal(string.Empty, card.m_EatCount.text);
		Assert.Equal(5, stored.ItemCount("0201002"));

		Scene.Add<CSUIItemInfo>().BringPanel(panel.UsingItem);
		card.OnClickEat();
		card.OnClickEat();
		Assert.Equal(1, panel.EatCount);
		Assert.Equal(Localization.Get("ExpIsMax"), CSMessageDisplay.s_instance.m_Message.text);
		panel.DropPanel();
		Assert.True(Scene.RunUntil(() => panel.EatCount == 0), Scene.Log.ToString());
		Assert.Equal(4, stored.ItemCount("0201002"));
	}

	[Fact]
	public void FragmentStarAndQualityRulesFollowTheTables()
	{
		Scene.Load();
		Scene.Held("equiprule01", p =>
		{
			p.Items["0503006"] = 10;                                   // 0103006 not owned: making takes 10
			GameServer.World.Give(p, "0103007", 1);                    // star 1 to 2 takes 20
			p.Items["0503007"] = 15;
			GameServer.World.Give(p, "0105007", 1);                    // at the top star
			p.Equips["0105007"].Lv = 5;
			p.Items["0505007"] = 50;
			for (int i = 0; i < 5; i++) p.Equips["0103007"].Slot[i] = GameServer.Ids.SlotParts[i];
		});
		Scene.LogIn("equiprule01", "secret01", false);
		CSDatabase db = CSDatabase.instance;

		Assert.Equal(0, db.CheckFragment(db.GetFragmentInfoById("0503006")));
		Assert.True(db.CheckStarUp(db.GetInventoryInfoById("0103006")));
		Assert.Equal(2, db.CheckFragment(db.GetFragmentInfoById("0503007")));
		Assert.False(db.CheckStarUp(db.GetInventoryInfoById("0103007")));
		Assert.Equal(1, db.CheckFragment(db.GetFragmentInfoById("0505007")));
		Assert.False(db.CheckStarUp(db.GetInventoryInfoById("0105007")));
		// Quality up needs all six part slots filled; five are.
		Assert.False(db.CheckQualityUp(db.GetInventoryInfoById("0103007")));
	}

	// With all six part slots filled, an item below its top quality can go up; one at the top cannot.
	[Fact]
	public void QualityUpWithSixPartsOnlyBelowTheTopQuality()
	{
		Scene.Load();
		Scene.Held("equipqual01", p =>
		{
			GameServer.World.Give(p, "0103007", 1);                    // quality 2 of 3 (SlotAcc1..3)
			GameServer.World.Give(p, "0105007", 1);
			p.Equips["0105007"].Quality = 3;
			for (int i = 0; i < 6; i++) p.Equips["0103007"].Slot[i] = p.Equips["0105007"].Slot[i] = GameServer.Ids.SlotParts[i];
		});
		Scene.LogIn("equipqual01", "secret01", false);
		CSDatabase db = CSDatabase.instance;

		Assert.True(db.CheckQualityUp(db.GetInventoryInfoById("0103007")));
		Assert.False(db.CheckQualityUp(db.GetInventoryInfoById("0105007")));
	}
}
