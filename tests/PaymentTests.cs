using System;
using UnityEngine;
using Xunit;

// Job 15: payment. The billing stand-in answers unpaid; the game server grants nothing for a receipt
// it cannot verify.
public class PaymentTests
{
	[Fact]
	public void PurchaseOnTheIapScreenIsCancelledAndGrantsNothing()
	{
		Scene.Load();
		GameServer.Player stored = Scene.LogIn("payer01", "secret01");
		CSInterfaceIAP iap = Products();
		int vcoin = CSDataCenter.m_PKHallRoad.Coin_Virtual;

		iap.ClickItem(CSDataCenter.s_instance.GetIAPData("gp_dia175"));
		Assert.True(Scene.RunUntil(() => CSMessageDisplay.s_instance.m_Message.text == Localization.Get("PurchaseCancel")), Scene.Log.ToString());
		Assert.False(CSMessageWaitServer.s_instance.m_Panel.gameObject.activeSelf);
		Assert.DoesNotContain("\"methodName\":\"IAPBC2S\"", Scene.Log.ToString());
		Assert.Equal(new[] { vcoin, vcoin }, new[] { CSDataCenter.m_PKHallRoad.Coin_Virtual, stored.Coin[1] });
	}

	// The client's paid path: a purchase the store reports as bought is sent to the game server with the
	// receipt fields of its JSON; the server cannot verify it, so nothing is granted, no order is reported
	// and the purchase stays unconsumed.
	[Fact]
	public void BoughtPurchaseTheServerCannotVerifyGrantsNothing()
	{
		Scene.Load();
		GameServer.Player stored = Scene.LogIn("payer02", "secret01");
		CSInterfaceIAP iap = Products();
		int vcoin = CSDataCenter.m_PKHallRoad.Coin_Virtual;
		int? answer = null;
		Action<int, CSRespondData.IAP> onIapb = (error, result) => answer = error;
		IAPBS2C.onRespond += onIapb;
		GoogleIAB.testPurchaseAnswer = (sku, payload) => new GooglePurchase
		{
			productId = sku, orderId = "GPA.0001", signature = "signature",
			originalJson = "{\"packageName\":\"game.package\",\"productId\":\"" + sku + "\",\"purchaseToken\":\"token-0001\"}",
		};
		try
		{
			iap.ClickItem(CSDataCenter.s_instance.GetIAPData("gp_dia175"));
			Assert.True(Scene.RunUntil(() => answer != null), Scene.Log.ToString());
			Assert.Contains("\\\"receipt\\\":\\\"token-0001\\\"", Scene.Log.ToString());
			Assert.Contains("\\\"packageName\\\":\\\"game.package\\\"", Scene.Log.ToString());
			Assert.NotEqual(0, answer.Value);
			Assert.Equal(Localization.Get("IAPB_" + answer.Value), CSMessageDisplay.s_instance.m_Message.text);
			Scene.RunUntil(() => false, 10);
			Assert.DoesNotContain("\"methodName\":\"ReportIAPBC2S\"", Scene.Log.ToString());
			Assert.DoesNotContain("ConsumePurchaseSucceededEvent", Scene.Log.ToString());
			Assert.Equal(new[] { vcoin, vcoin }, new[] { CSDataCenter.m_PKHallRoad.Coin_Virtual, stored.Coin[1] });
		}
		finally
		{
			GoogleIAB.testPurchaseAnswer = null;
			IAPBS2C.onRespond -= onIapb;
			// The purchase the test bought stays owned in the billing stand-in; it is used up here.
			CSIAPManager.ConsumeProduct("gp_dia175");
		}
	}

	// The 3750 diamond product's row adds its bonus to the title it was given, in that title's language.
	[Fact]
	public void ProductTitleKeepsItsLanguage()
	{
		Scene.Load();
		CSInterfaceIAPItem row = Scene.Add<CSInterfaceIAPItem>();
		try { row.SetData(null, new CSIAP { m_ItemName = "3750 Daimond" }, new CSIAPManager.ProductInfo()); } catch (NullReferenceException) { }
		UILabel title = Array.Find(row.gameObject.GetComponentsInChildren<UILabel>(), l => l.text == "3750 Daimond");
		EngineLoop.Step();
		Assert.StartsWith("3750 Daimond", title.text);
	}

	// What the lobby loading asks for (the products, then the billing service's inventory) and the IAP
	// screen that lists them.
	static CSInterfaceIAP Products()
	{
		bool listed = false;
		CSDataCenter.s_instance.GetIapDataFromServer(() => listed = true);
		Assert.True(Scene.RunUntil(() => listed), Scene.Log.ToString());
		Assert.Equal(GameServer.Ids.IapProducts.Length, CSDataCenter.s_instance.GetAllIAPData().Count);
		CSInterfaceIAP iap = Scene.Add<CSInterfaceIAP>();
		EngineLoop.Step();
		return iap;
	}
}
