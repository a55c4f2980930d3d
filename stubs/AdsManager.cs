// Stand-in for the ad networks' plug-in (AdMob, Heyzap): each Show prints the ad it would show, with the
// ids it was given. Nothing is fetched or shown.
using UnityEngine;

public class AdsManager
{
	static AdsManager shared;
	public string admobIntertitialID;
	public string admobBannerID;
	public string HeyzapPublisherID;

	public static AdsManager SharedObject ()
	{
		if (shared == null)
		{
			shared = new AdsManager ();
		}
		return shared;
	}

	public void Initialize ()
	{
		Debug.Log ("Ads: initialized, AdMob banner " + admobBannerID + ", interstitial " + admobIntertitialID + ", Heyzap " + HeyzapPublisherID);
	}

	public void ShowBanner ()
	{
		Debug.Log ("Ads: AdMob banner " + admobBannerID);
	}

	public void ShowAutoAd ()
	{
		Debug.Log ("Ads: auto ad, Heyzap " + HeyzapPublisherID);
	}

	public void ShowAdmobInterstitial ()
	{
		Debug.Log ("Ads: AdMob interstitial " + admobIntertitialID);
	}
}
