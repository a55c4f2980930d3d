/*
 * On collision, hides the mesh, stops the trail particles, plays the splash and destroys the
 * object two seconds later so the splash has time to play.
 */
using UnityEngine;

public class FxSplash : MonoBehaviour {
	private Rigidbody rb;
	public ParticleSystem Ps_Splash;
	public ParticleSystem Ps_Trail;
	private MeshRenderer mh;

	// Use this for initialization
	void Start () 
	{
		rb = GetComponent<Rigidbody> ();
		mh = GetComponent<MeshRenderer> ();

	}

	void  OnCollisionEnter (Collision collision)
	{
		mh.enabled = false;
		Ps_Trail.Stop();
		Ps_Splash.Play();
		Invoke("DestroyFx",2f);	
	}

	void DestroyFx()
	{
		Destroy (this.gameObject);
	}



}
