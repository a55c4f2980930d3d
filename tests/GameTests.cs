/*
 * Starts the menu and road scenes through Play and checks what they print, which level loads, and
 * where cars, roads, coins, gifts and bullets end up as frames run. Commands such as Menu.showAdd,
 * lane, drive and wait go to Game.Command, and Play.Cars sorts the cars by z, so index 0 is the
 * lowest. Static fields such as totalCoin, roadPostionZ and IsOneWay outlast a test, so a test
 * that relies on one sets it first.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MenuSetsUpAdsAndShowsThem ()
	{
		string output = Play.Start ();
		Assert.Contains ("initialized, AdMob banner ADMOB_BANNER_ID, interstitial ADMOB_INTERSTITIAL_ID, Heyzap HEYZAP_PUBLISHER_ID", output);
		// Splitting on the phrase and subtracting one counts how often it occurs: exactly two
		// banner lines appear in the startup output.
		Assert.Equal (2, output.Split ("Ads: AdMob banner").Length - 1);
		Assert.Contains ("Ads: auto ad", output);
		Assert.Contains ("Ads: auto ad", Play.Run ("Menu.showAdd"));
	}

	[Fact]
	public void ExitAsksForAnAdAndQuits ()
	{
		Assert.Contains ("Ads: auto ad", Play.Start ("Menu.Exit_The_Game"));
		Assert.True (Engine.quit);
	}

	[Fact]
	public void RateOpensTheStorePage ()
	{
		Assert.Contains ("OpenURL http://play.google.com/store/apps/details?id=" + Application.bundleIdentifier, Play.Start ("Menu.Rate_Button"));
	}

	[Theory]
	[InlineData ("Start_OneWay_PlayScene", true)]
	[InlineData ("Start_TwoWay_PlayScene", false)]
	public void CategoryAndModeLoadTheRoadScene (string mode, bool oneWay)
	{
		// The category is chosen before the mode. With category 2 the clone checked is Road2, and
		// the mode's flag must reach both Start_PlayScene and the GameController.
		Play.Start ("Menu.CatagoreyN0 2", "Menu." + mode);
		Assert.Equal (1, Application.loadedLevel);
		Assert.Equal (oneWay, Start_PlayScene.IsOneWay);
		Assert.Equal (oneWay, Play.Get<GameController> ("GameController").IsOneWay);
		Assert.Equal (-1.16f, GameObject.Find ("Road2(Clone)").transform.position.y);
	}

	[Fact]
	public void TextSizeFollowsTheScreenWidth ()
	{
		Play.Start ();
		// Base size 14 scaled by a width of 1280 over 800: in integer arithmetic 17920 / 800 gives
		// 22.
		Assert.Equal (14 * 1280 / 800, Play.Get<Text> ("Title").fontSize);
	}
}

public class PlaySceneTests
{
	static void OneWay () => Play.Start ("Menu.CatagoreyN0 0", "Menu.Start_OneWay_PlayScene");

	[Fact]
	public void StartPlacesElevenCarsTwentyApartAtLeastHundredAhead ()
	{
		// A leftover value; the 1000 expected below holds whatever this field held before.
		roadCreateScript.roadPostionZ = 7f;
		OneWay ();
		var cars = Play.Cars;
		// Eleven cars spaced 20 apart, starting from at least 100, span at least 100 to 300, and
		// each sits in one of four lanes.
		Assert.Equal (11, cars.Count);
		Assert.True (cars [0].transform.position.z >= 100f);
		for (int i = 1; i < cars.Count; i++)
		{
			Assert.Equal (20f, cars [i].transform.position.z - cars [i - 1].transform.position.z, 3);
		}
		Assert.All (cars, c => Assert.Contains (c.transform.position.x, new [] { -4.5f, -1.5f, 1.5f, 4.5f }));
		// The player's Car_Body set off the first road's trigger from 500 on; the cars in it set off nothing.
		Assert.Equal (1000f, roadCreateScript.roadPostionZ);
		Assert.Equal (2, Engine.objects.Count (g => g.name == "Road0(Clone)"));
	}

	[Fact]
	public void CarCreatePutsTheCarHundredAheadOfAPlayerPastTheLastCar ()
	{
		OneWay ();
		GameObject player = GameObject.Find ("Player");
		// 2000 lies past the last starting car, so the new car is placed at the player's z plus
		// 100, which gives 2100.
		player.transform.position = new Vector3 (0f, 0f, 2000f);
		GameController game = Play.Get<GameController> ("GameController");
		game.CarCreate ();
		Assert.Equal (2100f, game.lastCarCreate.transform.position.z);
	}

	[Fact]
	public void TwoWayTurnsLanesOneAndTwoAndDrivesThemBack ()
	{
		Play.Start ("Menu.Start_TwoWay_PlayScene");
		var cars = Play.Cars;
		var before = cars.Select (c => c.transform.position.z).ToList ();
		Play.Run ("wait 1");
		for (int i = 0; i < cars.Count; i++)
		{
			// Cars on negative x are turned to face back, and in one second they move 25.5 back
			// instead of forward.
			bool turned = cars [i].transform.position.x < 0f;
			Assert.Equal (turned ? 180f : 0f, cars [i].transform.eulerAngles.y);
			Assert.Equal (turned ? -25.5f : 25.5f, cars [i].transform.position.z - before [i], 1);
		}
	}

	[Fact]
	public void CarsSpinWheelsNearThePlayerAndAreReplacedBehindIt ()
	{
		OneWay ();
		var cars = Play.Cars;
		// Car 0 at 10 is near the player at 0, so its child at index 3 turns while a farther car's
		// does not. Car 1 at -20 is behind the player and is destroyed, and a new car keeps the
		// count at 11.
		cars [0].transform.position = new Vector3 (cars [0].transform.position.x, 0f, 10f);
		cars [1].transform.position = new Vector3 (cars [1].transform.position.x, 0f, -20f);
		Play.Run ("wait 0.1");
		Assert.NotEqual (0f, cars [0].transform.GetChild (3).localEulerAngles.x);
		Assert.Equal (0f, cars [2].transform.GetChild (3).localEulerAngles.x);
		Assert.True (cars [1] == null);
		Assert.Equal (11, Play.Cars.Count);
	}

	[Fact]
	public void DrivingOnBuildsTheNextRoadAndDropsTheOneBefore ()
	{
		OneWay ();
		GameObject first = GameObject.Find ("Road0(Clone)");
		GameObject player = GameObject.Find ("Player");
		// At 900 the first road is dropped, roads remain at 500 and 1000, and the next road z
		// moves on by 500 to 1500.
		player.transform.position = new Vector3 (0f, 0f, 900f);
		Play.Run ("wait 0.1");
		Assert.True (first == null);
		Assert.Equal (new [] { 500f, 1000f }, Engine.objects.Where (g => g.name == "Road0(Clone)").Select (g => g.transform.position.z));
		Assert.Equal (1500f, roadCreateScript.roadPostionZ);
	}

	[Theory]
	[InlineData (0, "surfaceMaterial", 1f)]
	[InlineData (1, "surfaceAlphaMaterial", 0.75f)]
	public void SurfaceGetsItsOwnMaterial (int category, string material, float alpha)
	{
		Play.Start ("Menu.CatagoreyN0 " + category, "Menu.Start_OneWay_PlayScene");
		Material surface = Play.Get<MeshRenderer> ("Surface").sharedMaterial;
		Assert.Equal (material, surface.name);
		// The renderer holds its own copy of the material, not the loaded asset, so the alpha is
		// set on that copy.
		Assert.NotSame (Resources.Load (material), surface);
		Assert.Equal (alpha, surface.color.a);
	}

	[Fact]
	public void WaterOffsetWrapsIntoZeroToOne ()
	{
		OneWay ();
		Play.Run ("wait 3");
		Vector4 offset = Play.Get<MeshRenderer> ("Water").sharedMaterial.GetVector ("_WaveOffset");
		// Repeat wraps values into 0 to 1, negatives included. If Time.time were 3, t = 0.0177, so
		// x = 0.3363, and -7t = -0.1239 wraps to w = 0.8761.
		float t = Time.time / 20f * 0.118f;
		Assert.Equal (Mathf.Repeat (19f * t, 1f), offset.x, 4);
		Assert.Equal (Mathf.Repeat (-7f * t, 1f), offset.w, 4);
	}

	[Fact]
	public void CameraFollowsThePlayerAndSwaps ()
	{
		OneWay ();
		Play.Run ("drive 40", "wait 1");
		// After one second at 40 the camera stays 8 behind the player, and each ChangeCamera swaps
		// which camera Find returns.
		Assert.Equal (GameObject.Find ("Player").transform.position.z - 8f, GameObject.Find ("Camera1").transform.position.z, 3);
		Play.Run ("GameController.ChangeCamera");
		Assert.Null (GameObject.Find ("Camera1"));
		Assert.NotNull (GameObject.Find ("Camera2"));
		Play.Run ("GameController.ChangeCamera");
		Assert.NotNull (GameObject.Find ("Camera1"));
	}

	[Fact]
	public void CoinCountsSoundsHidesAndTenthAddsBullets ()
	{
		OneWay ();
		GameObject coin = Engine.objects.First (g => g.tag == "coin" && g.transform.position.z == 50f);
		// Nine coins are held beforehand, so the coin at 50 in lane -1.5 is the tenth; 1.3 s at 40
		// reaches 52, and bullets go from 10 to 20.
		PlayerCollisionScript.totalCoin = 9;
		Play.Run ("lane -1.5", "drive 40", "wait 1.3");
		Assert.Equal ("10", Play.Get<Text> ("Coin_Text").text);
		Assert.Equal ("20", Play.Get<Text> ("Bullet_Text").text);
		Assert.True (coin.GetComponent<AudioSource> ().isPlaying);
		Assert.False (coin.GetComponent<MeshRenderer> ().enabled);
		Play.Run ("wait 0.5");
		Assert.True (coin == null);
	}

	[Fact]
	public void GunGiftAppearsAheadAddsBulletsAndGoes ()
	{
		OneWay ();
		PlayerCollisionScript.totalCoin = 0;
		GameObject gift = null;
		Play.Until (() => (gift = GameObject.Find ("GunGift(Clone)")) != null);
		Assert.Equal (new Vector3 (gift.transform.position.x, 1.3f, 100f), gift.transform.position);
		// A gift lasts about 10 s: it is still present after 9.9 s and gone after 10.1 s.
		Play.Run ("wait 9.9");
		Assert.True (gift);
		Play.Run ("wait 0.2");
		Assert.True (gift == null);
		Play.Until (() => (gift = GameObject.Find ("GunGift(Clone)")) != null);
		// Placing the player 2 behind the next gift at ground height picks it up, which adds 10
		// bullets.
		GameObject.Find ("Player").transform.position = gift.transform.position - new Vector3 (0f, 1.3f, 2f);
		Play.Run ("wait 0.1");
		Assert.Equal ("20", Play.Get<Text> ("Bullet_Text").text);
	}

	[Fact]
	public void FireSendsABulletUntilNoneIsLeft ()
	{
		OneWay ();
		Assert.Equal ("10", Play.Get<Text> ("Bullet_Text").text);
		Play.Run ("lane 1.5", "fire.firestart");
		Assert.Equal ("9", Play.Get<Text> ("Bullet_Text").text);
		Assert.Equal (1.5f, GameObject.Find ("bullet(Clone)").transform.position.x);
		// With no bullets left, firing creates no bullet and the text stays at 9.
		Play.Get<fire> ("fire").bulletCount = 0;
		Play.Run ("fire.firestart");
		Assert.Single (Engine.objects, g => g.name == "bullet(Clone)");
		Assert.Equal ("9", Play.Get<Text> ("Bullet_Text").text);
	}

	[Fact]
	public void BulletHitSplashesAndGoesTwoSecondsLater ()
	{
		OneWay ();
		// Moving into car 0's lane aims the bullet at it. On the hit the mesh hides, the trail
		// stops and the splash plays, and the bullet goes about 2 s later.
		Play.Run ("lane " + Play.Cars [0].transform.position.x, "fire.firestart");
		GameObject bullet = GameObject.Find ("bullet(Clone)");
		FxSplash fx = bullet.GetComponent<FxSplash> ();
		Play.Until (() => !bullet.GetComponent<MeshRenderer> ().enabled);
		Assert.False (fx.Ps_Trail.isPlaying);
		Assert.True (fx.Ps_Splash.isPlaying);
		Play.Run ("wait 1.9");
		Assert.True (bullet);
		Play.Run ("wait 0.2");
		Assert.True (bullet == null);
	}

	[Theory]
	[InlineData (0f, false)]
	[InlineData (100000f, true)]
	public void CrashEndsTheRoundAndKeepsTheBestDistance (float best, bool kept)
	{
		OneWay ();
		// A best of 0 is beaten and replaced by this round's rounded distance, while a best of
		// 100000 is kept in both the text and PlayerPrefs.
		PlayerPrefs.SetFloat ("DISTANCE", best);
		GameObject player = GameObject.Find ("Player"), car = Play.Cars [0];
		PlayerCollisionScript crash = player.GetComponent<PlayerCollisionScript> ();
		Play.Run ("lane " + car.transform.position.x, "drive 40");
		Play.Until (() => player.GetComponent<Rigidbody> ().isKinematic);
		string distance = Mathf.Round (player.transform.position.z).ToString ();
		Assert.False (player.GetComponent<AudioSource> ().isPlaying);
		Assert.True (Play.Get<AudioSource> ("Blast_Sound").isPlaying);
		Assert.Equal (car.transform, car.transform.FindChild ("Explosion(Clone)").parent);
		Assert.False (car.GetComponent<CarAIScript> ().enabled);
		Assert.Contains ("Unity Ads: video ad shown", Play.printed.ToString ());
		Assert.Equal (Play.Get<Text> ("Coin_Text").text, crash.showTotalCoin.text);
		Assert.Equal (distance, crash.showDistnace.text);
		Assert.Equal (kept ? "100000" : distance, crash.showBestDistnace.text);
		Assert.Equal (kept ? 100000f : float.Parse (distance), PlayerPrefs.GetFloat ("DISTANCE"));
		// The game-over panel replaces the play canvas after about 1 s, and the hit car is
		// destroyed roughly a second after that.
		Play.Run ("wait 1.1");
		Assert.NotNull (GameObject.Find ("GameOver"));
		Assert.Null (GameObject.Find ("Play_Canvas"));
		Assert.True (car);
		Play.Run ("wait 1");
		Assert.True (car == null);
	}

	[Fact]
	public void PauseStopsTimeAndSoundAndResumeUndoesIt ()
	{
		OneWay ();
		// Pausing shows a video ad and stops time, so driving leaves the player at 0 and both
		// sounds stay off.
		Assert.Contains ("Unity Ads: video ad shown", Play.Run ("GameController.PauseGame", "drive 40", "wait 1"));
		Assert.Equal (0f, GameObject.Find ("Player").transform.position.z);
		Assert.False (Play.Get<AudioSource> ("GameController").isPlaying);
		Assert.False (Play.Get<AudioSource> ("Player").isPlaying);
		// Resuming restores a time scale of 1, and one second at 40 covers more than 30.
		Play.Run ("GameController.ResumeGame", "wait 1");
		Assert.Equal (1f, Time.timeScale);
		Assert.True (Play.Get<AudioSource> ("GameController").isPlaying);
		Assert.True (GameObject.Find ("Player").transform.position.z > 30f);
	}

	[Fact]
	public void RestartFromPauseLoadsTheSceneFresh ()
	{
		OneWay ();
		GameObject player = GameObject.Find ("Player");
		// Restarting from pause must reset the time scale. The old player is destroyed, and a
		// fresh one starts at 0 with 11 cars.
		Play.Run ("drive 40", "wait 1", "GameController.PauseGame", "GameController.RestartScene");
		Assert.True (player == null);
		Assert.Equal (1f, Time.timeScale);
		Assert.Equal (0f, GameObject.Find ("Player").transform.position.z);
		Assert.Equal (11, Play.Cars.Count);
	}

	[Fact]
	public void InterstitialAndBackToTheMenu ()
	{
		OneWay ();
		// In the road scene showAdd shows the AdMob interstitial, and the main menu is level 0.
		Assert.Contains ("Ads: AdMob interstitial ADMOB_INTERSTITIAL_ID", Play.Run ("GameController.showAdd"));
		Play.Run ("GameController.Go_To_Main_Menu_Scene");
		Assert.Equal (0, Application.loadedLevel);
		Assert.NotNull (GameObject.Find ("Menu"));
	}
}
