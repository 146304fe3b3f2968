using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 10: store, AP/TP purchase, gold finger.
public class StoreTests
{
	[Fact]
	public void NormalStoreSellsEachGoodForItsOwnCoin()
	{
		Scene.Load();
		GameServer.Player stored = Scene.LogIn("store01", "secret01");
		PacketHallRoad me = CSDataCenter.m_PKHallRoad;
		CSInterfaceStore.s_StoreType = StoreType.Normal;
		CSInterfaceStore store = Scene.Add<CSInterfaceStore>();
		// What the screen's Init asks for while it holds no goods.
		bool listed = false;
		CSDataCenter.s_instance.GetStoreItemFromServer(StoreType.Normal, () => listed = true);
		Assert.True(Scene.RunUntil(() => listed), Scene.Log.ToString());
		List<CSStoreData> goods = CSDataCenter.s_instance.GetStoreDataByType(StoreType.Normal).Cast<CSStoreData>().ToList();
		Assert.Equal(stored.Stores[1].Select(g => g.Id), goods.Select(g => g.m_ItemID));

		CSStoreData gcoinGood = goods.First(g => g.m_CostType == 0), vcoinGood = goods.First(g => g.m_CostType == 1);
		int gcoin = me.Coin_General, vcoin = me.Coin_Virtual, had = CSDatabase.instance.GetItemAmount(gcoinGood.m_ItemID);
		Assert.Equal(0, Buy(store, gcoinGood));
		Assert.Equal(0, Buy(store, vcoinGood));
		Assert.Equal(gcoin - gcoinGood.m_Cost, me.Coin_General);
		Assert.Equal(vcoin - vcoinGood.m_Cost, me.Coin_Virtual);
		Assert.Equal(had + gcoinGood.m_ItemAmount, CSDatabase.instance.GetItemAmount(gcoinGood.m_ItemID));
		Assert.True(gcoinGood.m_IsSoldOut);
		Assert.Equal(new[] { me.Coin_General, me.Coin_Virtual }, stored.Coin.Take(2));
		Assert.Equal(stored.ItemCount(gcoinGood.m_ItemID), CSDatabase.instance.GetItemAmount(gcoinGood.m_ItemID));

		// A good already bought is refused by the server and costs nothing.
		Assert.Equal(GameServer.Res.AlreadyExist, Buy(store, gcoinGood));
		Assert.Equal(gcoin - gcoinGood.m_Cost, me.Coin_General);
		Assert.Equal(me.Coin_General, stored.Coin[0]);
	}

	[Fact]
	public void RefreshPriceStepsWithTheRefreshesAndShortCoinsAreRefused()
	{
		Scene.Load();
		GameServer.Player stored = Scene.LogIn("store02", "secret01");
		PacketHallRoad me = CSDataCenter.m_PKHallRoad;
		int vcoin = me.Coin_Virtual;
		// price_info StoreRefresh_Normal: the day's first refresh costs 20 vcoin, the second 40. Each is what
		// the refresh question's OK asks of CSDataCenter when the coins suffice (the goods grid it then
		// redraws is prefab content).
		foreach (int price in new[] { 20, 40 })
		{
			Assert.Equal(price, CSDatabase.instance.GetCostData(CSDatabase.CostType.StoreRefresh_Normal, true).m_Cost);
			bool refreshed = false;
			CSDataCenter.s_instance.RefreshStore(StoreType.Normal, () => refreshed = true);
			Assert.True(Scene.RunUntil(() => refreshed), Scene.Log.ToString());
			vcoin -= price;
			Assert.Equal(vcoin, me.Coin_Virtual);
		}
		Assert.Equal(2, CSDatabase.instance.GetCost(CSDatabase.CostType.StoreRefresh_Normal).m_Times);
		Assert.Equal(2, stored.StoreRefreshTimes[1]);
		Assert.Equal(vcoin, stored.Coin[1]);
		Assert.Equal(stored.Stores[1].Select(g => g.Id), CSDataCenter.s_instance.GetStoreDataByType(StoreType.Normal).Cast<CSStoreData>().Select(g => g.m_ItemID));

		// No PvP coins: the PvP store's refresh and its goods are refused before anything is sent.
		CSMessageChoose choose = Scene.Add<CSMessageChoose>();
		CSInterfaceStore.s_StoreType = StoreType.PVP;
		CSInterfaceStore store = Scene.Add<CSInterfaceStore>();
		bool listed = false;
		CSDataCenter.s_instance.GetStoreItemFromServer(StoreType.PVP, () => listed = true);
		Assert.True(Scene.RunUntil(() => listed), Scene.Log.ToString());
		ArrayList pvpGoods = CSDataCenter.s_instance.GetStoreDataByType(StoreType.PVP);
		Assert.Equal(0, me.Coin_PVP);
		Assert.Equal(-1, Answer<CSRespondData.RefreshStore>("RefreshStoreC2S", h => RefreshStoreS2C.onRespond += h, h => RefreshStoreS2C.onRespond -= h, () => { store.Click_Refresh(); choose.ClickOK(); }));
		Assert.Equal(Localization.Get("Not Enough PVP Money"), CSMessageDisplay.s_instance.m_Message.text);
		CSMessageDisplay.s_instance.m_Message.text = string.Empty;
		Assert.Equal(-1, Buy(store, (CSStoreData)pvpGoods[0]));
		Assert.Equal(Localization.Get("Not Enough PVP Money"), CSMessageDisplay.s_instance.m_Message.text);
		// Asked anyway, the server refuses the refresh too and the client keeps what it had.
		bool done = false;
		CSDataCenter.s_instance.RefreshStore(StoreType.PVP, () => done = true);
		Assert.True(Scene.RunUntil(() => done), Scene.Log.ToString());
		Assert.Equal(Localization.Get("RefreshStore_" + GameServer.Res.NotEnough), CSMessageDisplay.s_instance.m_Message.text);
		Assert.Same(pvpGoods, CSDataCenter.s_instance.GetStoreDataByType(StoreType.PVP));
		Assert.Equal(0, CSDatabase.instance.GetCost(CSDatabase.CostType.StoreRefresh_PVP).m_Times);
		Assert.False(stored.StoreRefreshTimes.ContainsKey(2));
		Assert.Equal(new[] { 0, vcoin }, new[] { stored.Coin[2], stored.Coin[1] });
	}

	[Fact]
	public void ApTpAndGoldFingerPricesStepUpToTheDailyLimit()
	{
		Scene.Load();
		GameServer.Player stored = Scene.LogIn("store03", "secret01");
		PacketHallRoad me = CSDataCenter.m_PKHallRoad;
		CSMessageChoose choose = Scene.Add<CSMessageChoose>();
		CSMessageChooseAP ap = Scene.Add<CSMessageChooseAP>();
		EngineLoop.Step();
		int vcoin = me.Coin_Virtual, apBefore = me.AP;
		List<int> paid = new List<int>();
		// VIP 0 buys AP three times a day (vip_info), at the BuyAP prices of price_info.
		for (int i = 0; i < 3; i++)
		{
			int price = CSDatabase.instance.GetCostData(CSDatabase.CostType.BuyAP, true).m_Cost;
			Assert.Equal(0, Answer<CSRespondData.BuyAP>("BuyAPC2S", h => BuyAPS2C.onRespond += h, h => BuyAPS2C.onRespond -= h, () => { Show(ap); ap.ClickBuy(); }));
			Assert.Equal(vcoin - price, me.Coin_Virtual);
			vcoin -= price;
			paid.Add(price);
		}
		Assert.Equal(new[] { 10, 20, 30 }, paid);
		Assert.Equal(apBefore + 3 * 60, me.AP);
		Assert.Equal(stored.Ap, me.AP);
		// The fourth is refused before anything is sent.
		Assert.Equal(-1, Answer<CSRespondData.BuyAP>("BuyAPC2S", h => BuyAPS2C.onRespond += h, h => BuyAPS2C.onRespond -= h, () => { Show(ap); ap.ClickBuy(); }));
		Assert.Equal(Localization.Get("BuyTimesFull"), CSMessageDisplay.s_instance.m_Message.text);
		Assert.Equal(3, stored.BuyApTimes);

		// Training points: the training screen's buy button and its confirmation. The next price shown is the
		// reply's next_coin, the second row of price_info.
		CSUITrainingContents training = Scene.Add<CSUITrainingContents>();
		int tp = me.PT_Amount;
		Assert.Equal(0, Answer<Hashtable>("BuyTPC2S", h => BuyTPS2C.onRespond += h, h => BuyTPS2C.onRespond -= h, () => { training.OnBuyBasePointClick(); choose.ClickOK(); }));
		Assert.Equal(tp + 20, me.PT_Amount);
		Assert.Equal(vcoin - 10, me.Coin_Virtual);
		Assert.Equal(20, CSDatabase.instance.GetCostData(CSDatabase.CostType.TrainingPoint, true).m_Cost);

		// Gold finger: vcoin for gcoin.
		CSInterfaceChangeCoin finger = Scene.Add<CSInterfaceChangeCoin>();
		EngineLoop.Step();
		int gcoin = me.Coin_General;
		Assert.Equal(0, Answer<CSRespondData.GoldFinger>("GoldFingerC2S", h => GoldFingerS2C.onRespond += h, h => GoldFingerS2C.onRespond -= h, finger.ClickChange));
		Assert.Equal(gcoin + 10000, me.Coin_General);
		Assert.Equal(vcoin - 20, me.Coin_Virtual);
		Assert.Equal(new[] { me.Coin_General, me.Coin_Virtual }, stored.Coin.Take(2));
		Assert.Equal(stored.Tp, me.PT_Amount);
	}

	// The AP popup's use button spends one of the player's AP drinks on the server, which adds the
	// drink's AP to the player; the client counts the drink and the AP alike and calls the popup's caller back.
	[Fact]
	public void ApPopupUsesTheApItem()
	{
		Scene.Load();
		GameServer.Player stored = Scene.LogIn("store04", "secret01");
		CSMessageChooseAP1 ap = Scene.Add<CSMessageChooseAP1>();
		EngineLoop.Step();
		CSDatabase.ItemInfo drink = CSDatabase.instance.GetApIem();
		int had = stored.ItemCount(drink.m_id), apBefore = stored.Ap;
		Assert.True(had > 0);
		// Shown as the AP button shows it: it picks the item, then stops at the item icon (prefab content).
		bool calledBack = false;
		try { ap.OnMessageDisplay(() => calledBack = true); } catch (NullReferenceException) { }
		Assert.Equal(0, Answer<Hashtable>("UseItemC2S", h => UseItemS2C.onRespond += h, h => UseItemS2C.onRespond -= h, ap.ClickUse));
		Assert.Equal(had - 1, stored.ItemCount(drink.m_id));
		Assert.Equal(apBefore + drink.m_effectValue, stored.Ap);
		Assert.Equal(stored.ItemCount(drink.m_id), drink.Amount);
		Assert.Equal(stored.Ap, CSDataCenter.m_PKHallRoad.AP);
		Assert.True(calledBack);
	}

	// The good's detail popup as the store's ClickItem opens it, and its buy button; the reply's code, or -1
	// when nothing was sent. Show stops at the item icon that its prefab holds (none here), after it has
	// kept the good it sells.
	static int Buy(CSInterfaceStore store, CSStoreData good)
	{
		CSInterfaceStoreInfo info = Scene.Add<CSInterfaceStoreInfo>();
		try { info.Show(store, good, () => { }); } catch (NullReferenceException) { }
		return Answer<List<CSRespondData.Reward>>("StoreShoppingC2S", h => StoreShoppingS2C.onRespond += h, h => StoreShoppingS2C.onRespond -= h, info.Click_Buy);
	}

	// The AP popup as the AP button opens it; the item icon inside it is prefab content (none here).
	static void Show(CSMessageChooseAP ap)
	{
		try { ap.OnMessageDisplay(null); } catch (NullReferenceException) { }
	}

	// Runs act, then frames until the reply to the request it sent comes: the reply's code, or -1 when act
	// sent no such request.
	static int Answer<T>(string request, Action<Action<int, T>> add, Action<Action<int, T>> remove, Action act)
	{
		int code = -1;
		Action<int, T> h = (error, data) => code = error;
		int sent = Sent(request);
		add(h);
		try
		{
			act();
			if (Sent(request) == sent) return -1;
			Assert.True(Scene.RunUntil(() => code >= 0), Scene.Log.ToString());
		}
		finally { remove(h); }
		return code;
	}

	static int Sent(string request)
	{
		string log = Scene.Log.ToString(), mark = "\"methodName\":\"" + request + "\"";
		int n = 0;
		for (int i = log.IndexOf(mark); i >= 0; i = log.IndexOf(mark, i + 1)) n++;
		return n;
	}
}
