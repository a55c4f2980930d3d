// Stand-in for the road-building tool's marker script: only the members that SurfaceScript reads.
using UnityEngine;

public class MarkerScript : MonoBehaviour
{
	public MarkerObjectScript objectScript = new MarkerObjectScript ();
}

/// <summary>The road object that a marker belongs to: its surface's material type and opacity.</summary>
public class MarkerObjectScript
{
	public int materialType;
	public float surfaceOpacity = 1f;
}
