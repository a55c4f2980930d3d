/*
 * Loads the InApp_Dialog scene against the BillingManager in com.unity3d.player, then checks the
 * calls it records, the last line the dialog shows, and how INABPurchase and INABSListener read
 * its JSON answers. The plugin hangs off a static field, so Open clears its lists before each
 * load, and Play.cs turns off parallel test runs so that no two tests use it at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.unity3d.player;
using UnityEngine;
using Xunit;

public class BillingTests
{
	/// <summary>
	/// The same object in every test, because currentActivity is a static field that is created
	/// once.
	/// </summary>
	static BillingManager plugin => UnityPlayer.currentActivity.giabMgr;
	static string log => Engine.gui.Last ();

	static void Open ()
	{
		// Cleared before loading because the dialog's init call arrives during Start, so every
		// expected calls list begins with init.
		plugin.calls.Clear ();
		plugin.owned.Clear ();
		Play.Start ("load InApp_Dialog");
	}

	/// <summary>
	/// Builds one inapp purchase in the plugin's JSON. getPurchases can filter on its itemType, and
	/// these tests use state 0 for an owned item and 2 for a refund.
	/// </summary>
	static string Purchase (string sku, int state) => "{\"itemType\":\"inapp\",\"productId\":\"" + sku + "\",\"purchaseState\":" + state + ",\"purchaseToken\":\"t\"}";

	[Fact]
	public void SetupLogsThePluginsAnswer ()
	{
		Open ();
		Assert.Equal ("LOG : [setupFinished] OK : Setup successful (billing stand-in)", log);
	}

	[Fact]
	public void TogglesCallThePluginOnlyWhenTheyChange ()
	{
		Open ();
		Play.Run ("click Auto Verification", "wait 1", "click Enable Debug", "click Enable Debug", "wait 1");
		Assert.Equal (new [] { "init", "setAutoVerifySignature True", "enableDebug True", "enableDebug False" }, plugin.calls);
		Assert.Contains ("[x] Auto Verification", Engine.gui);
	}

	[Fact]
	public void ItemShopListsTheSkusAndBuyFailsUnpaid ()
	{
		Open ();
		Play.Run ("click Item Shop (getSkuDetails)");
		Assert.Contains ("== ITEM SHOP ==", Engine.gui);
		// The type label sits three GUI lines below a SKU's checkbox, and it follows the array the
		// SKU was sent in.
		Assert.Equal ("inapp", Engine.gui [Engine.gui.IndexOf ("[ ] coins_100") + 3]);
		Assert.Equal ("inapp", Engine.gui [Engine.gui.IndexOf ("[ ] remove_ads") + 3]);
		Assert.Equal ("subs", Engine.gui [Engine.gui.IndexOf ("[ ] vip_monthly") + 3]);
		Play.Run ("click coins_100", "click vip_monthly", "click BUY");
		Assert.Equal (new [] { "init", "getSkuDetails", "buyProduct coins_100", "subscribeProduct vip_monthly" }, plugin.calls);
		Assert.Equal ("LOG : [buyIndent] FAIL : 3 : Billing unavailable: unpaid, the stand-in sells nothing", log);
		Assert.DoesNotContain ("== ITEM SHOP ==", Engine.gui);
	}

	[Fact]
	public void ItemShopAsksNothingWithoutSkus ()
	{
		Open ();
		InAppDialog dialog = GameObject.Find ("InAppDialog").GetComponent<InAppDialog> ();
		// An empty product array together with a null subscription array must lead to no
		// getSkuDetails call, so only init is recorded.
		dialog.products = new string[0];
		dialog.subscritions = null;
		Play.Run ("click Item Shop (getSkuDetails)");
		Assert.Equal (new [] { "init" }, plugin.calls);
	}

	[Fact]
	public void GetPurchasesLogsNoneUnpaidAndARefund ()
	{
		Open ();
		Play.Run ("click getPurchases");
		// With owned empty, the plugin sends data [], which is logged as a count of 0.
		Assert.Equal ("LOG : [getPurchase] OK : 0", log);
		plugin.owned.Add (Purchase ("coins_100", 2));
		Play.Run ("click getPurchases");
		Assert.Equal ("LOG : refund coins_100", log);
	}

	[Fact]
	public void ConsumeClearsTheLogAndAddsEachFailure ()
	{
		Open ();
		Play.Run ("click Consume");
		Assert.Equal ("LOG : ", log);
		plugin.owned.Add (Purchase ("coins_100", 0));
		plugin.owned.Add (Purchase ("remove_ads", 0));
		// getPurchases has to run first so the dialog has purchases to consume. Each purchase gets
		// its own consumeProduct call and code 8 failure, and both lines end up in a single log
		// entry.
		Play.Run ("click getPurchases", "click Consume");
		Assert.Equal ("LOG : [consume] FAIL : 8 : Item not owned\n[consume] FAIL : 8 : Item not owned\n", log);
	}

	[Fact]
	public void PurchaseRecordsReadThePluginsJson ()
	{
		// The bare 5 is skipped, so three elements give two records. token wins over purchaseToken
		// when both are present, a missing productId leaves sku null and purchaseState 0, and
		// originalJson keeps the element's own text.
		List<INABPurchase> list = INABPurchase.listPurchases ("[{\"itemType\":\"subs\",\"productId\":\"vip\",\"purchaseTime\":1700000000000,\"token\":\"a\",\"purchaseToken\":\"b\"}, 5, {\"purchaseToken\":\"c\"}]");
		Assert.Equal (2, list.Count);
		Assert.Equal ("a", list [0].token);
		Assert.Equal (1700000000000L, list [0].purchaseTime);
		Assert.True (list [0].isSubscription ());
		Assert.False (list [0].isInApp ());
		Assert.Equal ("c", list [1].token);
		Assert.Null (list [1].sku);
		Assert.Equal (0, list [1].purchaseState);
		Assert.Equal ("{\"purchaseToken\":\"c\"}", list [1].originalJson);
		Assert.True (INABPurchase.extractPurchase ("{\"itemType\":\"inapp\"}").isInApp ());
	}

	[Fact]
	public void ListenerRaisesTheSuccessOrTheFailureEvent ()
	{
		Open ();
		List<INABPurchase> got = null;
		INABResult failed = null;
		Action<List<INABPurchase>> succeeded = list => got = list;
		Action<INABResult> fail = result => failed = result;
		// The events are static, so the finally block removes these handlers before any later test
		// raises them.
		INABSListener.getPurchasesEvent += succeeded;
		INABSListener.getPurchasesFailEvent += fail;
		try
		{
			UnityPlayer.UnitySendMessage ("INABSListener", "getPurchases", "{\"isSuccess\":true,\"code\":0,\"message\":\"OK\",\"data\":[{\"productId\":\"x\"}]}");
			Assert.Equal ("x", got.Single ().sku);
			Assert.Null (failed);
			UnityPlayer.UnitySendMessage ("INABSListener", "getPurchases", "{\"isSuccess\":false,\"code\":6,\"message\":\"Error\"}");
			Assert.Equal (6, failed.code);
			Assert.Equal ("Error", failed.message);
		} finally
		{
			INABSListener.getPurchasesEvent -= succeeded;
			INABSListener.getPurchasesFailEvent -= fail;
		}
	}
}
