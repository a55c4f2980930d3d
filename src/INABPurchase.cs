/*
 * Plain data record for one billing purchase, built from JSON text. listPurchases splits a JSON
 * array into records, and extractPurchase copies known keys into fields. The source text is kept
 * in originalJson, which INABManager later sends back to consume the purchase.
 */
using UnityEngine;
using System.Collections.Generic;

public class INABPurchase
{

	public string itemType;
	public string orderId;
	public string packageName;
	public string sku;
	public long purchaseTime;
	public int purchaseState;
	public string developerPayload;
	public string token;
	public string signature;
    public string originalJson;

	public bool isInApp ()
	{
        // Compares the raw itemType string; a purchase parsed without that key is neither in-app
        // nor a subscription.
        return itemType == "inapp";
	}

	public bool isSubscription ()
	{
        return itemType == "subs";
	}

	public static List<INABPurchase> listPurchases (string json)
	{
        List<INABPurchase> purchases = new List<INABPurchase> ();

		JSONObject obj = new JSONObject (json);
        // Entries whose ToDictionary gives null are skipped, so the result can be shorter than the
        // array.
        foreach (JSONObject o in obj.list)
        {
            Dictionary<string, string> dict = o.ToDictionary();
            if (dict != null)
            {
                // Here originalJson is re-serialized from the parsed entry, not a slice of the
                // input text.
                purchases.Add(extractPurchase(dict, o.ToString()));
            }
        }

        return purchases;
	}

	public static INABPurchase extractPurchase (string json)
	{
        JSONObject obj = new JSONObject(json);
        // This path keeps the caller's text verbatim as originalJson.
        return extractPurchase(obj.ToDictionary(), json);
	}

    /// <summary>
    /// Missing keys leave fields at their defaults: null for strings, 0 for purchaseTime and
    /// purchaseState.
    /// </summary>
    public static INABPurchase extractPurchase(Dictionary<string, string> collection, string json)
    {
        INABPurchase info = new INABPurchase();

        if (collection.ContainsKey("itemType") == true)
        {
            info.itemType = collection["itemType"];
        }

        if (collection.ContainsKey("orderId") == true)
        {
            info.orderId = collection["orderId"];
        }

        if (collection.ContainsKey("packageName") == true)
        {
            info.packageName = collection["packageName"];
        }

        if (collection.ContainsKey("productId") == true)
        {
            // The JSON key productId is stored as sku.
            info.sku = collection["productId"];
        }

        if (collection.ContainsKey("purchaseTime") == true)
        {
            // long.Parse throws FormatException on a non-numeric value, which aborts the whole
            // listPurchases call.
            info.purchaseTime = long.Parse(collection["purchaseTime"]);
        }

        if (collection.ContainsKey("purchaseState") == true)
        {
            info.purchaseState = int.Parse(collection["purchaseState"]);
        }

        if (collection.ContainsKey("developerPayload") == true)
        {
            info.developerPayload = collection["developerPayload"];
        }

        // V3
        if (collection.ContainsKey("token"))
        {
            // When both keys are present, token wins and purchaseToken is ignored.
            info.token = collection["token"];

        } // V6
            else if (collection.ContainsKey("purchaseToken"))
        {
            info.token = collection["purchaseToken"];
        }

        if (collection.ContainsKey("signature"))
        {
            info.signature = collection["signature"];
        }

        info.originalJson = json;

        return info;
    }

	public override string ToString ()
	{
        // Multi-line debug text; originalJson is left out.
        return string.Format("PurchaseInfo(Type: {0})\nOrderID: {1}\nPackageName: {2}\nSKU: {3}\nTime: {4}\nState: {5}\nPayload: {6}\nToken: {7}\nSignature {8}",
                            itemType, orderId, packageName, sku, purchaseTime.ToString(), purchaseState.ToString(), developerPayload, token, signature);
    }
}
