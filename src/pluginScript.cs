using UnityEngine;

public class pluginScript : MonoBehaviour {
	// Set when the player crashes.
	public static bool IsBreak;
}
