using UnityEngine;

/// <summary>
/// One SKU's details as the plugin reports them; isChecked is the shop window's selection.
/// </summary>
public class INABSkuDetail
{
	public string sku;
	public string title;
	public string price;
	public string type;
	public bool isChecked;

	public bool isInApp ()
	{
		return type == "inapp";
	}

	public bool isSubscription ()
	{
		return type == "subs";
	}
}
