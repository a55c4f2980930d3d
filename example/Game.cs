// The start: does Unity's part for the game's scripts on the stand-in engine. It registers the build's
// scenes and the Resources folder, builds each scene's objects as its scene file would hold them (art is
// a blank placeholder), runs the frame loop and takes typed commands, one a line (see README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Water;

/// <summary>
/// Builds every scene in code and drives the engine from standard input. Start must run before
/// Command, because Command relies on the registered scenes and on the first scene being loaded.
/// </summary>
public static class Game
{
	/// <summary>
	/// These are the four lane x positions, 3 apart and centred on 0. The Jungle scene's lane
	/// markers and each road's coins both take their x from here.
	/// </summary>
	static readonly float[] Lanes = { -4.5f, -1.5f, 1.5f, 4.5f };
	/// <summary>
	/// Made once in Start while Engine.assets is set, so they stay out of Engine.objects and only
	/// become live as Instantiate copies. JungleScene hands them to its scripts.
	/// </summary>
	static GameObject gunGift, bullet, explosion;

	static void Main ()
	{
		Start ();
		string line;
		// Ends when input runs out or when Application.Quit has set Engine.quit.
		while (!Engine.quit && (line = Console.ReadLine ()) != null)
		{
			Command (line);
		}
	}

	/// <summary>Registers the build's scenes and assets, then loads Main_Menu.</summary>
	public static void Start ()
	{
		// Clears scenes, resources, objects and pending work and reseeds Random, so calling Start
		// again begins a fresh session that plays the same way.
		Engine.Reset ();
		Screen.width = 1280;
		Screen.height = 720;
		Application.bundleIdentifier = "com.example.trafficgame";
		// Until this is cleared, each new GameObject is marked as an asset and kept out of
		// Engine.objects, so no frame runs its scripts.
		Engine.assets = true;
		for (int category = 0; category < 3; category++)
		{
			// Registers Road0, Road1 and Road2.
			Engine.AddResource ("Road" + category, Road (category));
		}
		for (int n = 1; n <= 6; n++)
		{
			// Each path gets its own Car instance. AddResource names each asset after the last
			// part of its path, such as car3.
			Engine.AddResource ("EnemyCar/One Way/car" + n, Car ());
			Engine.AddResource ("EnemyCar/Two Way/car" + n, Car ());
		}
		Engine.AddResource ("surfaceMaterial", new Material ());
		Engine.AddResource ("surfaceAlphaMaterial", new Material ());
		gunGift = Make ("GunGift", 0f, 0f, 0f);
		Box (gunGift, 1.5f, 1.5f, 1.5f, true);
		Sound (gunGift, false);
		bullet = Make ("bullet", 0f, 0f, 0f);
		// At the engine step of 0.02 s, a live copy moves 80 × 0.02 = 1.6 along z per frame.
		bullet.AddComponent<Rigidbody> ().velocity = new Vector3 (0f, 0f, 80f);
		Box (bullet, 0.3f, 0.3f, 0.6f, false);
		bullet.AddComponent<MeshRenderer> ();
		FxSplash splash = bullet.AddComponent<FxSplash> ();
		splash.Ps_Trail = Make ("Trail", 0f, 0f, 0f, bullet).AddComponent<ParticleSystem> ();
		splash.Ps_Trail.Play ();
		splash.Ps_Splash = Make ("Splash", 0f, 0f, 0f, bullet).AddComponent<ParticleSystem> ();
		explosion = Make ("Explosion", 0f, 0f, 0f);
		explosion.AddComponent<ParticleSystem> ().Play ();
		// Cleared before any scene is built, so the objects that scene builders make are live
		// scene objects.
		Engine.assets = false;
		// Scene indices follow the order of these calls, so LoadLevel(0) below picks Main_Menu.
		Engine.AddScene ("Main_Menu", MainMenu);
		Engine.AddScene ("Jungle_Scene", JungleScene);
		Engine.AddScene ("InApp_Dialog", InAppScene);
		// LoadLevel only records the scene. Settle's first frame loads it at the frame's end, and
		// the second runs its scripts' Start.
		Application.LoadLevel (0);
		Settle ();
	}

	public static void Command (string line)
	{
		// Splits into at most two parts, so the argument may hold spaces: "A.Go x y" gives "A.Go"
		// and "x y". A blank line trims to the empty word.
		string[] words = line.Trim ().Split (new [] { ' ' }, 2);
		string argument = words.Length > 1 ? words [1] : null;
		switch (words [0])
		{
		case "":
			break;
		case "click":
			// In the next OnGUI, GUILayout.Button and Toggle report a press when their text equals
			// this. The frame clears it after OnGUI, so a click that matches nothing is dropped.
			Engine.click = argument;
			Settle ();
			break;
		case "load":
			// An unregistered name leaves no load pending, so the current scene stays.
			Application.LoadLevel (argument);
			Settle ();
			break;
		case "wait":
			// Converts seconds to frames of 0.02 s: "wait 1" runs 50 frames, and "wait 0.005"
			// rounds to 0 and runs none. A quit stops the loop early.
			for (int frame = (int)Math.Round (Number (argument) / Engine.step); frame > 0 && !Engine.quit; frame--)
			{
				Engine.Frame ();
			}
			break;
		case "show":
			// Each active object that stands alone, shows a text or has a collider.
			foreach (GameObject g in Engine.objects.Where (g => g.activeInHierarchy && (g.transform.parent == null || g.GetComponent<Text> () || g.GetComponent<Collider> ())))
			{
				Text text = g.GetComponent<Text> ();
				// Positions print with at most two decimals, and a Text's content follows in
				// quotes.
				Console.WriteLine (g.name + " " + g.transform.position + (text ? " \"" + text.text + "\"" : ""));
			}
			// These are the lines OnGUI recorded in the last frame: labels, [button] entries and
			// [x] or [ ] toggles.
			Engine.gui.ForEach (Console.WriteLine);
			break;
		case "drive":
		case "lane":
			// Find sees only active objects, so an inactive Player also counts as absent.
			GameObject player = GameObject.Find ("Player");
			if (!player)
			{
				Console.WriteLine ("no Player in this scene");
			} else if (words [0] == "drive")
			{
				// "drive 20" moves the Player 20 × 0.02 = 0.4 along z per frame while physics
				// runs.
				player.GetComponent<Rigidbody> ().velocity = new Vector3 (0f, 0f, Number (argument));
			} else
			{
				// Only x changes. Children move with the Player because setting a position shifts
				// the whole subtree by the same amount.
				player.transform.position = new Vector3 (Number (argument), player.transform.position.y, player.transform.position.z);
			}
			break;
		default:
			// A UI button: Object.Method [argument], sent as a message.
			int dot = words [0].IndexOf ('.');
			GameObject target = dot > 0 ? GameObject.Find (words [0].Substring (0, dot)) : null;
			if (!target)
			{
				Console.WriteLine ("unknown command or object: " + line);
				break;
			}
			// Reaches every enabled MonoBehaviour on the object that has the method.
			target.SendMessage (words [0].Substring (dot + 1), argument);
			Settle ();
			break;
		}
	}

	/// <summary>The frame that takes a click or a load, and the next one that starts and shows what it did.</summary>
	static void Settle ()
	{
		Engine.Frame ();
		Engine.Frame ();
	}

	static float Number (string text)
	{
		return float.Parse (text, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Scene builders only create objects. Load activates the roots afterwards, so Awake and
	/// OnEnable run once the whole scene exists.
	/// </summary>
	static void MainMenu ()
	{
		GameObject menu = Make ("Menu", 0f, 0f, 0f);
		menu.AddComponent<Game_Exit> ();
		menu.AddComponent<Start_PlayScene> ();
		Label ("Title", "Main Menu", null);
	}

	static void JungleScene ()
	{
		// Car_Body's collider finds this Rigidbody through its parents. A collision is therefore
		// reported to Player, where PlayerCollisionScript sits, and a trigger contact goes to both
		// Car_Body and Player.
		GameObject player = Make ("Player", 0f, 0f, 0f);
		player.AddComponent<Rigidbody> ();
		Sound (player, true);
		PlayerCollisionScript crash = player.AddComponent<PlayerCollisionScript> ();
		GameObject body = Make ("Car_Body", 0f, 0f, 0f, player);
		body.tag = "Player";
		Box (body, 1.6f, 1.6f, 4f, false);
		Make ("fireposition", 0f, 0f, 3f, player);

		GameObject control = Make ("GameController", 0f, 0f, 0f);
		GameController game = control.AddComponent<GameController> ();
		game.Player = player;
		// Lane1 to Lane4 are children of GameController at the Lanes x positions, and their
		// transforms fill carPostions in that order.
		game.carPostions = Lanes.Select ((x, i) => Make ("Lane" + (i + 1), x, 0f, 0f, control).transform).ToArray ();
		game.GunGift = gunGift;
		game.camera1 = Camera ("Camera1", player, 3f, -8f);
		game.camera2 = Camera ("Camera2", player, 8f, -16f);
		// Only Camera1 starts active.
		game.camera2.SetActive (false);
		Sound (control, true);
		control.AddComponent<Go_To_Main_Menu> ();

		GameObject canvas = Make ("Play_Canvas", 0f, 0f, 0f);
		crash.showCoin = Label ("Coin_Text", "0", canvas);
		fire gun = Make ("fire", 0f, 0f, 0f).AddComponent<fire> ();
		gun.bullet = bullet;
		gun.bulletText = Label ("Bullet_Text", "", canvas);

		crash.gameOver = Make ("GameOver", 0f, 0f, 0f);
		crash.showTotalCoin = Label ("Total_Coin_Text", "", crash.gameOver);
		crash.showDistnace = Label ("Distance_Text", "", crash.gameOver);
		crash.showBestDistnace = Label ("Best_Distance_Text", "", crash.gameOver);
		// Deactivated after its labels are built; the labels are its children, so they go inactive
		// with it.
		crash.gameOver.SetActive (false);
		crash.play_canvas = canvas;
		crash.exp = explosion;
		crash.PlayerBlastSound = Make ("Blast_Sound", 0f, 0f, 0f);
		Sound (crash.PlayerBlastSound, false);

		GameObject water = Make ("Water", 0f, -3f, 0f);
		Material waves = new Material ();
		waves.SetVector ("WaveSpeed", new Vector4 (19f, 9f, -16f, -7f));
		waves.SetFloat ("_WaveScale", 0.118f);
		water.AddComponent<MeshRenderer> ().sharedMaterial = waves;
		water.AddComponent<WaterBasic> ();
	}

	static void InAppScene ()
	{
		Make ("INABSListener", 0f, 0f, 0f).AddComponent<INABSListener> ();
		InAppDialog dialog = Make ("InAppDialog", 0f, 0f, 0f).AddComponent<InAppDialog> ();
		dialog.products = new [] { "coins_100", "remove_ads" };
		dialog.subscritions = new [] { "vip_monthly" };
	}

	/// <summary>A road 500 long from its position: the trigger that builds the next one, the marker with its surface, and coins in the lanes.</summary>
	static GameObject Road (int category)
	{
		// Everything is placed for a road starting at z 0: the trigger's 500-long box, centred at
		// 250, spans z 0 to 500.
		GameObject road = Make ("Road", 0f, 0f, 0f);
		GameObject trigger = Make ("Road_Trigger", 0f, 1.16f, 250f, road);
		Box (trigger, 20f, 10f, 500f, true);
		trigger.AddComponent<roadCreateScript> ();
		GameObject marker = Make ("Marker", 0f, 0f, 0f, road);
		MarkerScript markerScript = marker.AddComponent<MarkerScript> ();
		markerScript.objectScript.materialType = category;
		// Opacity is 1, 0.75 and 0.5 for categories 0, 1 and 2.
		markerScript.objectScript.surfaceOpacity = 1f - 0.25f * category;
		GameObject surface = Make ("Surface", 0f, 0f, 250f, marker);
		surface.AddComponent<MeshRenderer> ();
		surface.AddComponent<SurfaceScript> ();
		// Places nine coins, at z 50 to 450. The lane index z / 50 % 4 cycles 1, 2, 3, 0, so z 50
		// sits at x -1.5, z 100 at 1.5, z 150 at 4.5 and z 200 at -4.5.
		for (int z = 50; z < 500; z += 50)
		{
			GameObject coin = Make ("Coin", Lanes [z / 50 % 4], 1.16f, z, road);
			coin.tag = "coin";
			Box (coin, 1f, 1f, 1f, true);
			Sound (coin, false).clip.length = 0.5f;
			coin.AddComponent<MeshRenderer> ();
		}
		return road;
	}

	static GameObject Car ()
	{
		GameObject car = Make ("car", 0f, 0f, 0f);
		// Kinematic, so the engine's physics never moves it by velocity.
		car.AddComponent<Rigidbody> ().isKinematic = true;
		Box (car, 1.6f, 1.6f, 4f, false);
		car.AddComponent<CarAIScript> ();
		for (int wheel = 1; wheel <= 4; wheel++)
		{
			Make ("Wheel" + wheel, 0f, 0f, 0f, car);
		}
		return car;
	}

	static GameObject Camera (string name, GameObject player, float y, float z)
	{
		// The camera starts at (0, y, z), and its script gets the same y and z.
		cameraPostionScript view = Make (name, 0f, y, z).AddComponent<cameraPostionScript> ();
		view.Player = player;
		view.y = y;
		view.z = z;
		return view.gameObject;
	}

	static Text Label (string name, string value, GameObject parent)
	{
		Text text = Make (name, 0f, 0f, 0f, parent).AddComponent<Text> ();
		text.text = value;
		text.gameObject.AddComponent<font> ();
		return text;
	}

	/// <summary>
	/// The position is set before parenting, and the parent setter leaves positions alone, so x, y
	/// and z are world coordinates, not offsets from the parent.
	/// </summary>
	static GameObject Make (string name, float x, float y, float z, GameObject parent = null)
	{
		GameObject g = new GameObject (name);
		g.transform.position = new Vector3 (x, y, z);
		// A null or destroyed parent leaves the object at the root.
		if (parent)
		{
			g.transform.parent = parent.transform;
		}
		return g;
	}

	static void Box (GameObject g, float width, float height, float length, bool isTrigger)
	{
		BoxCollider box = g.AddComponent<BoxCollider> ();
		box.size = new Vector3 (width, height, length);
		box.isTrigger = isTrigger;
	}

	static AudioSource Sound (GameObject g, bool playing)
	{
		AudioSource source = g.AddComponent<AudioSource> ();
		// Each source gets its own new clip with the default length of 1 s, and isPlaying is
		// written directly from playing.
		source.clip = new AudioClip ();
		source.isPlaying = playing;
		return source;
	}
}
