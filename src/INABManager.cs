/*
 * Static bridge from C# to an Android billing object that the current Unity activity exposes in
 * its giabMgr field. The proxy is fetched by the static constructor, or again by initialize if it
 * is still null. Every other method forwards its arguments to a named Java method. Apart from the
 * two support checks, nothing is returned; InAppDialog takes outcomes from INABSListener events
 * instead.
 */
using UnityEngine;

/// <summary>
///  Provide UnityScript method to android plugin.
/// </summary>
public class INABManager : MonoBehaviour
{

	private static AndroidJavaObject GIABProxy;

	/// <summary>
	/// Runs before the first static member access, so the proxy is normally already set when
	/// initialize is called.
	/// </summary>
	static INABManager ()
	{
		if (GIABProxy == null)
		{			
			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			GIABProxy = currentActivity.Get<AndroidJavaObject> ("giabMgr");
		}
	}

	public static void initialize (string signatureKey)
	{
		if (GIABProxy == null)
		{			
			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			GIABProxy = currentActivity.Get<AndroidJavaObject> ("giabMgr");
		} 

		// InAppDialog calls this from Start with its public key.
		GIABProxy.Call ("init", signatureKey);
	}

	public static void enableDebug (bool flag)
	{
		GIABProxy.Call ("enableDebug", flag);
	}

	public static void setAutoVerifySignature (bool flag)
	{
		GIABProxy.Call ("setAutoVerifySignature", flag);
	}

	public static bool isSubscriptionsSupported ()
	{
		return GIABProxy.Call<bool> ("isSubscriptionsSupported");
	}

	public static bool isBillingSupported ()
	{
		return GIABProxy.Call<bool> ("isBillingSupported");
	}

	public static void getPurchases ()
	{
		GIABProxy.Call ("getPurchases");
	}

	public static void getPurchases (string type)
	{
		GIABProxy.Call ("getPurchases", type);
	}

	public static void buyProduct (string sku)
	{
		GIABProxy.Call ("buyProduct", sku);
	}

	public static void buyProduct (string sku, string developerPayload)
	{
		GIABProxy.Call ("buyProduct", sku, developerPayload);
	}

	public static void subscribeProduct (string sku)
	{
		GIABProxy.Call ("subscribeProduct", sku);
	}

	public static void subscribeProduct (string sku, string developerPayload)
	{
		GIABProxy.Call ("subscribeProduct", sku, developerPayload);
	}

	public static void consumePurchase (INABPurchase purchase)
	{
		// The purchase is identified to the Java side by the JSON text it was parsed from, not by
		// its separate fields.
		GIABProxy.Call ("consumeProduct", purchase.originalJson);
	}

	public static void consumePurchases (INABPurchase[] purchases)
	{
		string[] sources = new string[purchases.Length];
		for (int i=0; i<sources.Length; ++i)
		{
			sources [i] = purchases [i].originalJson;
		}

		// Wrapping in object[] passes the string array as one Java argument; passed bare, a
		// string[] would bind as the params array itself and be spread into separate arguments.
		GIABProxy.Call ("consumeProducts", new object[] { sources });
	}

	public static void getSkuDetails (string[] inapps, string[] subs)
	{
		// Here the two arrays fill two parameters, so no wrapping is needed.
		GIABProxy.Call ("getSkuDetails", inapps, subs);
	}
	
	public static void getSkuDetailsForProduct (string[] skus)
	{
		GIABProxy.Call ("getSkuDetailsForProduct", new object[] { skus });
	}
	
	public static void getSkuDetailsForSuscription (string[] skus)
	{
		GIABProxy.Call ("getSkuDetailsForSuscription", new object[] { skus });
	}
}
