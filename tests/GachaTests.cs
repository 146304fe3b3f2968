using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Job 11: gacha (lottery normal/virtual/choice), choice gacha free pick, wish pool.
public class GachaTests
{
	[Fact]
	public void DrawIsPaidAtTheRepliedPriceAndATenDrawNeedsTheCoins()
	{
		Scene.Load();
		GameServer.Player stored = Scene.LogIn("gacha01", "secret01");
		PacketHallRoad me = CSDataCenter.m_PKHallRoad;
		// Subscribed before the screen, so that it hears each reply before the screen's own handler, whose
		// result panel is prefab content.
		List<int> replies = new List<int>();
		Action<int, CSRespondData.StartGachaResult> onDraw = (error, result) => replies.Add(error);
		StartGachaS2C.onRespond += onDraw;
		try
		{
			CSInterfaceLottery lottery = Load();
			// The pools are the Lottery_Info rows of the reply's event ids; the prices are the reply's.
			Assert.Equal(GameServer.Ids.GachaNormalPool, CSDataCenter.s_instance.m_LotteryItemArrayNormal.RewardOne);
			CSDatabase.CSCostData one = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.Lottery_Normal, 0, true);
			CSDatabase.CSCostData ten = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.Lottery_Normal, 1, true);
			Assert.Equal(new[] { 1000, 10000 }, new[] { one.m_Cost, ten.m_Cost });

			int items = stored.Items.Values.Sum(), gcoin = me.Coin_General;
			Draw(lottery, replies, CSInterfaceLottery.LotteryType.Normal, CSInterfaceLottery.LotteryTimes.One, one);
			Assert.Equal(new[] { 0 }, replies);
			Assert.Equal(gcoin - 1000, me.Coin_General);
			Assert.Equal(me.Coin_General, stored.Coin[0]);
			Assert.Equal(items + 1, stored.Items.Values.Sum());

			// 9000 gcoin left: the ten-draw at 10000 is refused before anything is sent.
			Draw(lottery, replies, CSInterfaceLottery.LotteryType.Normal, CSInterfaceLottery.LotteryTimes.Ten, ten);
			Assert.Equal(new[] { 0 }, replies);
			Assert.Equal(Localization.Get("Not Enough Money"), CSMessageDisplay.s_instance.m_Message.text);
			Assert.Equal(new[] { gcoin - 1000, gcoin - 1000 }, new[] { me.Coin_General, stored.Coin[0] });
		}
		finally { StartGachaS2C.onRespond -= onDraw; }
	}

	[Fact]
	public void ChoicePickNeedsSixPaidChoiceDrawsAndStartsTheCountAgain()
	{
		Scene.Load();
		GameServer.Player stored = Scene.LogIn("gacha02", "secret01");
		PacketHallRoad me = CSDataCenter.m_PKHallRoad;
		// Subscribed before the screens, so that these hear each reply before the screens' own handlers,
		// whose result panels are prefab content.
		List<int> replies = new List<int>(), picks = new List<int>();
		Action<int, CSRespondData.StartGachaResult> onDraw = (error, result) => replies.Add(error);
		Action<int, CSRespondData.Reward> onPick = (error, reward) => picks.Add(error);
		StartGachaS2C.onRespond += onDraw;
		DesignateChoiceGachaRewardS2C.onRespond += onPick;
		try
		{
			CSInterfaceLottery lottery = Load();
			Assert.Equal(1, CSDataCenter.GachaType);
			// The free-pick list shows the reply's "info"; the pick sends the index of the item chosen.
			CSInterfaceLotteryChoice choice = Scene.Add<CSInterfaceLotteryChoice>();
			CSItemObject item = Scene.Add<CSItemObject>();
			item.m_Index = 1;
			string picked = ((CSRespondData.LobbyData)CSDataCenter.s_instance.m_LotteryItemArray[1]).id;

			// Before six paid choice draws the server refuses the pick (a refusal carries no reward, which the
			// parser reports as -1).
			Pick(choice, item, picks);
			Assert.Equal(new[] { -1 }, picks);
			Assert.Null(CSDatabase.instance.GetInventoryOwn(picked));

			CSDatabase.CSCostData cost = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.Lottery_Choice, 0, true);
			int vcoin = me.Coin_Virtual;
			for (int i = 0; i < CSDataCenter.s_LotteryFreeChooseTimes; i++)
				Draw(lottery, replies, CSInterfaceLottery.LotteryType.Choice, CSInterfaceLottery.LotteryTimes.One, cost);
			Assert.Equal(Enumerable.Repeat(0, 6), replies);
			Assert.Equal(vcoin - 6 * 50, me.Coin_Virtual);
			Assert.Equal(me.Coin_Virtual, stored.Coin[1]);
			Assert.Equal(6, CSDataCenter.s_instance.m_LotteryAccTimes_Choice);

			Pick(choice, item, picks);
			Assert.Equal(new[] { -1, 0 }, picks);
			Assert.NotNull(CSDatabase.instance.GetInventoryOwn(picked));
			Assert.True(stored.Equips.ContainsKey(picked));
			// The count starts again: the next paid draw's reply says one.
			Assert.Equal(0, stored.GachaChoiceTimes);
			Draw(lottery, replies, CSInterfaceLottery.LotteryType.Choice, CSInterfaceLottery.LotteryTimes.One, cost);
			Assert.Equal(1, CSDataCenter.s_instance.m_LotteryAccTimes_Choice);
		}
		finally
		{
			StartGachaS2C.onRespond -= onDraw;
			DesignateChoiceGachaRewardS2C.onRespond -= onPick;
		}
	}

	[Fact]
	public void WishPoolGivesGearForThePartsOfferedOnItsScreenAndRefusesPartsGoneMeanwhile()
	{
		Scene.Load();
		GameServer.Player stored = Scene.Held("gacha03", p => p.AddItem("0202002", 1));
		Scene.LogIn("gacha03", "secret01", false);
		// What the lobby loading asks for: the pool, its parts (stars each) and the gear of each star count.
		bool loaded = false;
		CSDataCenter.s_instance.GetWishPoolDataFromServer(() => loaded = true);
		Assert.True(Scene.RunUntil(() => loaded), Scene.Log.ToString());
		CSDataCenter.CSWishPoolData pool = Assert.Single(CSDataCenter.s_instance.GetWishPoolDataList());
		Assert.Equal(GameServer.Ids.WishPoolConsume, pool.m_Consumables);
		Assert.Equal(new[] { 1, 3, 5 }, pool.m_StarInterval.Keys.OrderBy(k => k));

		CSInterfaceWish screen = WishScreen();
		GameObject exchange = (GameObject)Field(screen, "m_BtnExchange").GetValue(screen);
		Assert.False(exchange.activeSelf);
		// The two-star part is spent elsewhere while the screen shows it: the server refuses the offer
		// and nothing is taken.
		lock (Scene.Server.World.Lock) stored.AddItem("0202002", -1);
		Part(screen, "0202002").EvantClick_Addition();
		Part(screen, "0202001").EvantClick_Addition();
		Part(screen, "0202001").EvantClick_Addition();
		Assert.True(exchange.activeSelf);
		screen.SendMessage("Click_Exchange");
		string refused = Localization.Get("startWishPoolGacha_" + GameServer.Res.NotEnough);
		Assert.True(Scene.RunUntil(() => CSMessageDisplay.s_instance.m_Message.text == refused), Scene.Log.ToString());
		Assert.Equal(new[] { 2, 1 }, new[] { CSDatabase.instance.GetItemAmount("0202001"), CSDatabase.instance.GetItemAmount("0202002") });
		Assert.Equal(2, stored.ItemCount("0202001"));
		Settle();

		// Two one-star parts alone reach the one-star gear.
		HashSet<string> equips = new HashSet<string>(stored.Equips.Keys);
		Part(screen, "0202002").EvantClick_Subtract();
		screen.SendMessage("Click_Exchange");
		Assert.True(Scene.RunUntil(() => CSDatabase.instance.GetItemAmount("0202001") == 0), Scene.Log.ToString());
		Assert.Equal(0, stored.ItemCount("0202001"));
		string gear = Assert.Single(stored.Equips.Keys.Except(equips));
		Assert.Contains(gear, pool.m_StarInterval[1]);
		Assert.NotNull(CSDatabase.instance.GetInventoryOwn(gear));
	}

	// A serialized field of a screen, which its prefab would fill.
	static FieldInfo Field(object o, string name)
	{
		return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
	}

	// The wish pool screen, opened. Its parts grid is the grid's component made as Scene.Add makes a
	// screen (in place of the blank one), its cell prefab (an engine asset, not in the running scene) a
	// CSItemCount made so too, and the "+n" mark the screen copies holds the CSPlayEffect it plays.
	static CSInterfaceWish WishScreen()
	{
		GameObject assets = new GameObject("assets");
		assets.SetActive(false);
		CSItemCount cell = Scene.Add<CSItemCount>();
		cell.transform.parent = assets.transform;
		CSWishConsumablesController grid = Scene.Add<CSWishConsumablesController>();
		Field(grid, "m_ExampleItem").SetValue(grid, cell.gameObject);
		CSInterfaceWish screen = Scene.Add<CSInterfaceWish>();
		GameObject blank = screen.GetComponentInChildren<CSWishConsumablesController>().gameObject;
		blank.SetActive(false);
		UnityEngine.Object.Destroy(blank);
		grid.transform.parent = screen.transform;
		Field(screen, "m_ConsumablesController").SetValue(screen, grid);
		CSPlayEffect mark = Scene.Add<CSPlayEffect>();
		mark.transform.parent = screen.transform;
		Field(screen, "m_EffectAddition").SetValue(screen, mark.gameObject);
		EngineLoop.Step();
		return screen;
	}

	// The cell of a part in the screen's grid.
	static CSItemCount Part(CSInterfaceWish screen, string id)
	{
		return screen.GetComponentsInChildren<CSItemCount>(false).Single(c => c.m_Info.m_id == id);
	}

	// The lottery screen and the gacha data its Init asks for while it has none.
	static CSInterfaceLottery Load()
	{
		CSInterfaceLottery lottery = Scene.Add<CSInterfaceLottery>();
		bool loaded = false;
		CSDataCenter.s_instance.GetLotteryItemFromServer(() => loaded = true);
		Assert.True(Scene.RunUntil(() => loaded), Scene.Log.ToString());
		return lottery;
	}

	// A draw button: what it sends, and the reply. The result screen the reply opens is prefab content;
	// the client settles (reconnects if it must) before the next request.
	static void Draw(CSInterfaceLottery lottery, List<int> replies, CSInterfaceLottery.LotteryType type, CSInterfaceLottery.LotteryTimes times, CSDatabase.CSCostData cost)
	{
		int before = replies.Count, sent = Sent("StartGachaC2S");
		lottery.Lottery(type, times, cost, null);
		if (Sent("StartGachaC2S") == sent) return;
		Assert.True(Scene.RunUntil(() => replies.Count > before), Scene.Log.ToString());
		Settle();
	}

	// The free-pick list's claim and its reply.
	static void Pick(CSInterfaceLotteryChoice choice, CSItemObject item, List<int> picks)
	{
		int before = picks.Count;
		choice.Select(item);
		Assert.True(Scene.RunUntil(() => picks.Count > before), Scene.Log.ToString());
		Settle();
	}

	static void Settle()
	{
		for (int i = 0; i < 3; i++) EngineLoop.Step();
		Assert.True(Scene.RunUntil(() => CSCommunication.IsConnected() && !CSMessageWaitServer.s_instance.m_Panel.gameObject.activeSelf), Scene.Log.ToString());
	}

	static int Sent(string request)
	{
		string log = Scene.Log.ToString(), mark = "\"methodName\":\"" + request + "\"";
		int n = 0;
		for (int i = log.IndexOf(mark); i >= 0; i = log.IndexOf(mark, i + 1)) n++;
		return n;
	}
}
