using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Receives the android plugin's answers, sent by UnitySendMessage to this object, and raises them as events.
/// Each answer is a JSON object: isSuccess, code, message, and on success the data that was asked for.
/// </summary>
public class INABSListener : MonoBehaviour
{
	public static event Action<INABResult> setupFinishedEvent;
	public static event Action<List<INABPurchase>> getPurchasesEvent;
	public static event Action<INABResult> getPurchasesFailEvent;
	public static event Action<INABPurchase> getBuyIntentEvent;
	public static event Action<INABResult> getBuyIntentFailEvent;
	public static event Action<INABPurchase> consumePurchaseEvent;
	public static event Action<INABResult> consumePurchaseFailEvent;
	public static event Action<List<INABSkuDetail>> getSkuDetailsEvent;
	public static event Action<INABResult> getSkuDetailsFailEvent;
	public static event Action<bool> isBillingSupportedEvent;
	public static event Action<string, string> veryficationEvent;

	void setupFinished (string json)
	{
		if (setupFinishedEvent != null)
		{
			setupFinishedEvent (toResult (new JSONObject (json).ToDictionary ()));
		}
	}

	void getPurchases (string json)
	{
		answer (json, INABPurchase.listPurchases, getPurchasesEvent, getPurchasesFailEvent);
	}

	void getBuyIntent (string json)
	{
		answer (json, INABPurchase.extractPurchase, getBuyIntentEvent, getBuyIntentFailEvent);
	}

	void consumePurchase (string json)
	{
		answer (json, INABPurchase.extractPurchase, consumePurchaseEvent, consumePurchaseFailEvent);
	}

	void getSkuDetails (string json)
	{
		answer (json, listSkuDetails, getSkuDetailsEvent, getSkuDetailsFailEvent);
	}

	/// <summary>
	/// A success goes to succeeded with its data read by read; a failure goes to failed.
	/// </summary>
	static void answer<T> (string json, Func<string, T> read, Action<T> succeeded, Action<INABResult> failed)
	{
		Dictionary<string, string> dict = new JSONObject (json).ToDictionary ();
		INABResult result = toResult (dict);
		if (!result.isSuccess)
		{
			if (failed != null)
			{
				failed (result);
			}
		} else if (succeeded != null)
		{
			succeeded (read (dict ["data"]));
		}
	}

	static INABResult toResult (Dictionary<string, string> dict)
	{
		INABResult result = new INABResult ();
		result.isSuccess = bool.Parse (dict ["isSuccess"]);
		result.code = int.Parse (dict ["code"]);
		result.message = dict ["message"];
		return result;
	}

	static List<INABSkuDetail> listSkuDetails (string json)
	{
		List<INABSkuDetail> details = new List<INABSkuDetail> ();
		foreach (JSONObject o in new JSONObject (json).list)
		{
			Dictionary<string, string> dict = o.ToDictionary ();
			INABSkuDetail detail = new INABSkuDetail ();
			detail.sku = dict ["productId"];
			detail.title = dict ["title"];
			detail.price = dict ["price"];
			detail.type = dict ["type"];
			details.Add (detail);
		}
		return details;
	}
}
