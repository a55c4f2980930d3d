// Stand-in for the Java side of the Android billing plug-in: com.unity3d.player.UnityPlayer, whose
// currentActivity.giabMgr takes INABManager's calls. It answers unpaid, in JSON through UnitySendMessage to
// the INABSListener object: setup succeeds, SKU details come back for the SKUs asked, a purchase or a
// subscription fails, getPurchases returns what owned holds (nothing: only a test puts a purchase there),
// and a consume fails as not owned.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static UnityPlayerActivity currentActivity = new UnityPlayerActivity ();

		public static void UnitySendMessage (string gameObject, string methodName, string message)
		{
			GameObject target = GameObject.Find (gameObject);
			if (target != null)
			{
				target.SendMessage (methodName, message);
			}
		}
	}

	public class UnityPlayerActivity
	{
		public BillingManager giabMgr = new BillingManager ();
	}

	public class BillingManager
	{
		public List<string> owned = new List<string> ();
		/// <summary>Every call taken, with its flag or SKU.</summary>
		public List<string> calls = new List<string> ();

		public void init (string signatureKey)
		{
			took ("init");
			send ("setupFinished", true, 0, "Setup successful (billing stand-in)", null);
		}

		public void enableDebug (bool flag) => took ("enableDebug " + flag);
		public void setAutoVerifySignature (bool flag) => took ("setAutoVerifySignature " + flag);
		public bool isSubscriptionsSupported () => true;
		public bool isBillingSupported () => true;
		public void getPurchases () => getPurchases (null);

		public void getPurchases (string type)
		{
			took ("getPurchases");
			IEnumerable<string> kept = owned.Where (p => type == null || new JSONObject (p).ToDictionary () ["itemType"] == type);
			send ("getPurchases", true, 0, "OK", "[" + string.Join (",", kept) + "]");
		}

		public void buyProduct (string sku) => unpaid ("buyProduct " + sku);
		public void buyProduct (string sku, string developerPayload) => unpaid ("buyProduct " + sku);
		public void subscribeProduct (string sku) => unpaid ("subscribeProduct " + sku);
		public void subscribeProduct (string sku, string developerPayload) => unpaid ("subscribeProduct " + sku);

		void unpaid (string call)
		{
			took (call);
			send ("getBuyIntent", false, 3, "Billing unavailable: unpaid, the stand-in sells nothing", null);
		}

		public void consumeProduct (string json)
		{
			took ("consumeProduct");
			send ("consumePurchase", false, 8, "Item not owned", null);
		}

		public void consumeProducts (string[] jsons)
		{
			foreach (string json in jsons)
			{
				consumeProduct (json);
			}
		}

		public void getSkuDetails (string[] inapps, string[] subs)
		{
			took ("getSkuDetails");
			send ("getSkuDetails", true, 0, "OK", JsonSerializer.Serialize (details (inapps, "inapp").Concat (details (subs, "subs"))));
		}

		public void getSkuDetailsForProduct (string[] skus) => getSkuDetails (skus, new string[0]);
		public void getSkuDetailsForSuscription (string[] skus) => getSkuDetails (new string[0], skus);

		static IEnumerable<Dictionary<string, string>> details (string[] skus, string type)
		{
			return skus.Select (sku => new Dictionary<string, string> { { "productId", sku }, { "title", sku }, { "price", "0.00" }, { "type", type } });
		}

		void took (string call)
		{
			calls.Add (call);
			Debug.Log ("billing plug-in: " + call);
		}

		void send (string method, bool isSuccess, int code, string message, string data)
		{
			string json = "{\"isSuccess\":" + (isSuccess ? "true" : "false") + ",\"code\":" + code + ",\"message\":" + JsonSerializer.Serialize (message) + (data == null ? "" : ",\"data\":" + data) + "}";
			UnityPlayer.UnitySendMessage ("INABSListener", method, json);
		}
	}
}
