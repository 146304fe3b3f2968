using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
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
	public void WishPoolGivesGearForTheStarsOfferedAndRefusesMissingParts()
	{
		Scene.Load();
		GameServer.Player stored = Scene.LogIn("gacha03", "secret01");
		// What the lobby loading asks for: the pool, its parts (stars each) and the gear of each star count.
		bool loaded = false;
		CSDataCenter.s_instance.GetWishPoolDataFromServer(() => loaded = true);
		Assert.True(Scene.RunUntil(() => loaded), Scene.Log.ToString());
		CSDataCenter.CSWishPoolData pool = Assert.Single(CSDataCenter.s_instance.GetWishPoolDataList());
		Assert.Equal(31, pool.m_Type);
		Assert.Equal(GameServer.Ids.WishPoolConsume, pool.m_Consumables);
		Assert.Equal(new[] { 1, 3, 5 }, pool.m_StarInterval.Keys.OrderBy(k => k));
		Assert.True(pool.m_StartTime < pool.m_EndTime);

		// What the screen's exchange button sends (its parts grid is prefab content): the pool's type and the
		// parts offered. Two parts of one star each reach the one-star gear.
		Assert.Equal(2, CSDatabase.instance.GetItemAmount("0202001"));
		CSRespondData.StartWishPoolGacha got = null;
		Assert.Equal(0, Wish(pool.m_Type, new Hashtable { { "0202001", 2 } }, r => got = r));
		CSRespondData.Reward gear = Assert.Single(got.reward);
		Assert.Contains(gear.id, pool.m_StarInterval[1]);
		Assert.Equal(0, stored.ItemCount("0202001"));
		Assert.True(stored.Equips.ContainsKey(gear.id));

		// Parts not owned are refused and nothing is taken.
		Assert.Equal(GameServer.Res.NotEnough, Wish(pool.m_Type, new Hashtable { { "0503006", 1 }, { "0202002", 1 } }, r => { }));
		Assert.Equal(3, stored.ItemCount("0503006"));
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

	static int Wish(int type, Hashtable parts, Action<CSRespondData.StartWishPoolGacha> done)
	{
		int code = -1;
		Action<int, CSRespondData.StartWishPoolGacha> h = (error, result) => { code = error; done(result); };
		startWishPoolGachaS2C.onRespond += h;
		try
		{
			startWishPoolGachaC2S.Send(type, parts);
			Assert.True(Scene.RunUntil(() => code >= 0), Scene.Log.ToString());
		}
		finally { startWishPoolGachaS2C.onRespond -= h; }
		return code;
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
