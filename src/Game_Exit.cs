/*
 * Exit-screen controller: Awake configures the shared ad manager and shows a banner and an
 * automatic ad. The buttons show an ad before quitting, show one on demand, or open this app's
 * store page by bundle identifier.
 */
using UnityEngine;

public class Game_Exit : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		AdsManager.SharedObject ().ShowBanner ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void  Awake ()
	{
		AdsManager ads = AdsManager.SharedObject ();
		ads.admobIntertitialID="ADMOB_INTERSTITIAL_ID";
		ads.admobBannerID="ADMOB_BANNER_ID";
		ads.HeyzapPublisherID="HEYZAP_PUBLISHER_ID";
		
		ads.Initialize ();
		AdsManager.SharedObject ().ShowBanner ();
		AdsManager.SharedObject ().ShowAutoAd ();
	}

	public void Exit_The_Game()
	{
		AdsManager.SharedObject ().ShowAutoAd ();
		Application.Quit();
	}

	public void showAdd()
	{
		AdsManager.SharedObject ().ShowAutoAd ();
	}
	public void Rate_Button()
	{
		Application.OpenURL("http://play.google.com/store/apps/details?id="+Application.bundleIdentifier);
	}

}
