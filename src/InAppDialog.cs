/*
 * Billing test screen drawn with immediate-mode GUI. Start initializes the plugin with publicKey.
 * OnEnable and OnDisable attach and detach one handler per INABSListener event; each handler
 * records its outcome in log_message or stores returned data. OnGUI offers toggles and buttons
 * that call INABManager. A successful SKU query fills skuList and sets launchWindow, which makes
 * OnGUI open the shop window. getPurchases fills purchaseList, which the Consume button then
 * consumes item by item.
 */
using UnityEngine;
using System.Collections.Generic;
public class InAppDialog : MonoBehaviour
{	
	
	string publicKey = "//DEVELOPER_PUBLIC_KEY//";
	
	/// <summary>
	/// Null until a getPurchases result arrives; until then Consume does nothing.
	/// </summary>
	private List<INABPurchase> purchaseList = null;
	private List<INABSkuDetail> skuList = null;
	private bool isVerify = false;
	private bool isDebug = false;
	/// <summary>
	/// Set by a successful SKU query and cleared after BUY; while it is true, OnGUI draws the shop
	/// window.
	/// </summary>
	private bool launchWindow = false;
	
	// Append Sku in editor
	public string[] products;
	/// <summary>
	/// Set in the inspector; which of the three SKU queries runs depends on which of these lists
	/// are non-empty.
	/// </summary>
	public string[] subscritions;
	
	private string log_message = "log_message";

	/// <summary>
	/// Starting window position; GUILayout.Window returns the moved rect, which is stored back so a
	/// dragged window stays where it was put.
	/// </summary>
	private Rect windowRect = new Rect ((Screen.width/2) - (Screen.width * 0.9f)/2, (Screen.height / 2) - (Screen.height * 0.9f)/2 + 70f, Screen.width * 0.9f, Screen.height * 0.7f);
	
	void Awake ()
	{

	}

	void OnEnable ()
	{
		// Every += here has a matching -= in OnDisable, so re-enabling does not attach handlers
		// twice and a disabled dialog stops receiving events.
		INABSListener.consumePurchaseEvent += consumeProduct;
        INABSListener.consumePurchaseFailEvent += consumeProductFail;
        INABSListener.getBuyIntentEvent += buyProduct;
        INABSListener.getBuyIntentFailEvent += buyProductFail;
        INABSListener.getPurchasesEvent += purchaseSucceed;
        INABSListener.getPurchasesFailEvent += purchaseFail;
        INABSListener.setupFinishedEvent += setupFinished;
        INABSListener.getSkuDetailsEvent += skuDetails;
        INABSListener.getSkuDetailsFailEvent += skuDetailsFail;
        INABSListener.isBillingSupportedEvent += supportBilling;
        INABSListener.veryficationEvent += verification;
	}
	
	void OnDisable ()
	{
        INABSListener.consumePurchaseEvent -= consumeProduct;
        INABSListener.consumePurchaseFailEvent -= consumeProductFail;
        INABSListener.getBuyIntentEvent -= buyProduct;
        INABSListener.getBuyIntentFailEvent -= buyProductFail;
        INABSListener.getPurchasesEvent -= purchaseSucceed;
        INABSListener.getPurchasesFailEvent -= purchaseFail;
        INABSListener.setupFinishedEvent -= setupFinished;
        INABSListener.getSkuDetailsEvent -= skuDetails;
        INABSListener.getSkuDetailsFailEvent -= skuDetailsFail;
        INABSListener.isBillingSupportedEvent -= supportBilling;
        INABSListener.veryficationEvent -= verification;
	}	

	void Start ()
	{		
		// Start runs after OnEnable, so the handlers are already attached when setup reports back.
		INABManager.initialize (publicKey);
	}
	
	void setupFinished (INABResult result)
	{
		if (result.isSuccess)
		{
			log_message = "[setupFinished] OK : " + result.message;
		} else
		{
			log_message = "[setupFinished] FAIL : " + result.message;
		}
	}

	void purchaseFail (INABResult msg)
	{
		log_message = "[getPurchase] FAIL : " + msg.message;
	}

	
	void skuDetails (List<INABSkuDetail> skudetails)
	{
		log_message = "[getSkuDetail] OK : " + skudetails.Count;
		skuList = skudetails;			
		launchWindow = true;		
	}
	
	void skuDetailsFail (INABResult result)
	{
		log_message = "[getSkuDetail] FAIL : " + result.code + " : " + result.message;
	}
	
	void buyProduct (INABPurchase product)
	{
		log_message = "[buyIndent] OK : " + product.token;

	}

	void buyProductFail (INABResult message)
	{
		log_message = "[buyIndent] FAIL : " + message.code + " : " + message.message;
	}
	
	void consumeProduct (INABPurchase msg)
	{
		log_message = "[consume] OK : " + msg.ToString ();
	}

	void consumeProductFail (INABResult msg)
	{
		// This handler appends rather than overwrites; the Consume button clears log_message
		// first, so failures for several items collect in one message.
		log_message += "[consume] FAIL : " + msg.code + " : " + msg.message + "\n";
	}

	
	void purchaseSucceed (List<INABPurchase> list)
	{
		log_message = "[getPurchase] OK : " + list.Count;
		// Kept so the Consume button can act on these purchases.
		purchaseList = list;
		
		string[] entries = new string[list.Count];
		for (int i=0; i<entries.Length; ++i)
		{
			// purchaseState 2 overwrites the log with a refund notice; with several refunds only
			// the last sku is shown.
			entries [i] = list [i].sku;
			
			// purchaseState : 0 is purchased , 1 is canceled
			if (list [i].purchaseState == 0)
			{				
			} else if (list [i].purchaseState == 1)
			{				
			} else if (list [i].purchaseState == 2)
			{
				// REFUNDED on Google Play on Android.
				log_message = "refund " + list [i].sku ;
			}				
		}
	}  
	
	
	void supportBilling (bool flag)
	{
		if (flag)
		{
			log_message = "Support Billing";
		} else
		{
			log_message = "NotSupport Billing";
		}
	}
	
	void verification (string data, string signature)
	{
		log_message = "[Verification] : " + data + " , " + signature;
	}
	
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void OnGUI ()
	{
		GUILayout.BeginArea (new Rect ((Screen.width / 2) - (Screen.width * 0.9f) / 2, (Screen.height / 2) - (Screen.height * 0.9f) / 2, Screen.width * 0.9f, Screen.height * 0.9f));
		GUILayout.BeginVertical ();
		
		bool pre = isVerify;
		isVerify = GUILayout.Toggle (isVerify, "Auto Verification", GUILayout.MinHeight (30f));
		// XOR is true only when the toggle changed this pass, so the plugin is called once per
		// click rather than on every GUI pass.
		if (isVerify ^ pre)
		{
			INABManager.setAutoVerifySignature (isVerify);
		}
		
		pre = isDebug;
		isDebug = GUILayout.Toggle (isDebug, "Enable Debug", GUILayout.MinHeight (30f));
		if (isDebug ^ pre)
		{
			INABManager.enableDebug (isDebug);
		}
		
		GUILayout.BeginHorizontal ();
		GUILayout.Label ("In App Billing Operation");
		GUILayout.BeginVertical ();
		GUILayout.Label ("");
		
		if (GUILayout.Button ("Item Shop (getSkuDetails)", GUILayout.MinHeight (100f)))
		{
			// If both lists are non-empty, the combined call is used; otherwise the one non-empty
			// list is queried, and if both are null or empty the click does nothing.
			if(products!=null && products.Length > 0 && subscritions!=null && subscritions.Length > 0){
				INABManager.getSkuDetails(products, subscritions);
			} else if(products!=null && products.Length > 0) {
				INABManager.getSkuDetailsForProduct(products);
			} else if (subscritions!=null && subscritions.Length > 0){
				INABManager.getSkuDetailsForSuscription(subscritions);
			}
		}
		
		if (GUILayout.Button ("getPurchases", GUILayout.MinHeight (100f)))
		{			
			INABManager.getPurchases ();
		}
		
		if (GUILayout.Button ("Consume", GUILayout.MinHeight (100f)))
		{ 
			log_message = "";
			if (purchaseList != null)
			{
				foreach (INABPurchase item in purchaseList)
				{
					// Outcomes come back through the consume events, not from this call.
					INABManager.consumePurchase (item);
				}
			}
		}

		GUILayout.EndVertical ();
		GUILayout.EndHorizontal ();
		
		if (launchWindow)
		{
			// OnGUI runs several times per frame, so the window with id 0 is re-issued on every
			// pass while launchWindow is set.
			windowRect = GUILayout.Window (0, windowRect, OnWindowGUI, "ITEM SHOP");
		}
    	GUILayout.EndVertical ();

    	GUILayout.EndArea ();
		
		
		// The log strip starts at 70% of screen height, is 100 pixels tall and matches the main
		// area's width.
		GUILayout.BeginArea (new Rect ((Screen.width/2) - (Screen.width * 0.9f)/2, Screen.height * 0.7f, Screen.width * 0.9f, 100));
		
		GUILayout.Label ("LOG : " + log_message);
		GUILayout.EndArea ();
	}
		
	void OnWindowGUI (int windowID)
	{
		GUILayout.BeginHorizontal();
		if(skuList != null && skuList.Count > 0){
			GUILayout.BeginVertical();
			foreach(INABSkuDetail detail in skuList){
				GUILayout.BeginHorizontal();
				// isChecked lives on each INABSkuDetail, so selections persist across frames until
				// BUY clears them.
				detail.isChecked = GUILayout.Toggle(detail.isChecked, detail.title, GUILayout.MinHeight(50f));
				GUILayout.Label(detail.sku);
				GUILayout.Label(detail.price);
				GUILayout.Label(detail.type);
				GUILayout.EndHorizontal();
			}
			GUILayout.EndVertical();
		}
		GUILayout.EndHorizontal();
		// BUY sends each checked item to the call that matches its type, unchecks it and closes
		// the window; items that are neither in-app nor subscription are only unchecked.
		if(GUILayout.Button("BUY")){
			foreach(INABSkuDetail detail in skuList){
				if (detail.isChecked){
					if(detail.isInApp()){
						INABManager.buyProduct(detail.sku);
					} else if(detail.isSubscription()){
						INABManager.subscribeProduct(detail.sku);
					}
					detail.isChecked = false;
				}
			}
			launchWindow = false;
		}
	}
}
