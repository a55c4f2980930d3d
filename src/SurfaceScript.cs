/*
 * Gives the surface mesh its own copy of surfaceMaterial when the parent MarkerScript's
 * materialType is 0, else of surfaceAlphaMaterial, with alpha set to surfaceOpacity.
 */
using UnityEngine;

public class SurfaceScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Material material;

		if(transform.parent.GetComponent<MarkerScript>().objectScript.materialType == 0)
		{
			// Instantiating a copy keeps the alpha change from altering the shared asset for other
			// surfaces.
			material = Instantiate(Resources.Load("surfaceMaterial", typeof(Material))) as Material;
		}
		else 
		{
			material = Instantiate(Resources.Load("surfaceAlphaMaterial", typeof(Material))) as Material;
		}

		Color tempColor = material.color;
		tempColor.a = transform.parent.GetComponent<MarkerScript>().objectScript.surfaceOpacity;
		material.color = tempColor;

		gameObject.GetComponent<MeshRenderer>().sharedMaterial = material;
	}
}
