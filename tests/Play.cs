using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Starts the example's game afresh and drives it with typed commands.</summary>
static class Play
{
	/// <summary>All that was printed since the last Start.</summary>
	public static StringWriter printed;

	public static string Start (params string[] commands)
	{
		PlayerPrefs.path = Path.Combine (Path.GetTempPath (), "tests-PlayerPrefs.txt");
		File.Delete (PlayerPrefs.path);
		Console.SetOut (printed = new StringWriter ());
		Game.Start ();
		Run (commands);
		return printed.ToString ();
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public static string Run (params string[] commands)
	{
		int from = printed.GetStringBuilder ().Length;
		foreach (string command in commands)
		{
			Game.Command (command);
		}
		return printed.ToString ().Substring (from);
	}

	/// <summary>Runs frames until done holds, for 30 s of game time at most.</summary>
	public static void Until (Func<bool> done)
	{
		for (int frame = 0; frame < 1500 && !done (); frame++)
		{
			Engine.Frame ();
		}
		Assert.True (done ());
	}

	public static T Get<T> (string name) where T : Component => GameObject.Find (name).GetComponent<T> ();

	public static List<GameObject> Cars => Engine.objects.Where (g => g.GetComponent<CarAIScript> ()).OrderBy (g => g.transform.position.z).ToList ();
}
