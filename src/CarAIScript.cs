/*
 * Drives a car along world z each physics step, toward negative z when its yaw is between 170 and
 * 190 degrees, and spins its wheels while near the player. Once the player is more than 15 units
 * past it, it calls CarCreate on the GameController object and destroys itself.
 */
using UnityEngine;

public class CarAIScript : MonoBehaviour {
	public GameObject Player;
	/// <summary>
	/// Static, so all cars share one speed.
	/// </summary>
	public static float Speed = 25.5f;
	private float wheelAngle;
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		if(transform.eulerAngles.y > 170f && transform.eulerAngles.y < 190f){
		   transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - Speed * Time.deltaTime);
		}else{
		    transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + Speed * Time.deltaTime);
		}
	}

	// Update is called once per frame
	void Update () {
	    if (Player.transform.position.z - 15f > transform.position.z){
			GameObject.Find("GameController").GetComponent<GameController>().CarCreate();
			Destroy(this.gameObject);
		}
		if(transform.position.z - Player.transform.position.z < 15f && transform.position.z - Player.transform.position.z > -15f){
			transform.GetChild(transform.childCount - 1).localEulerAngles = new Vector3(wheelAngle, 0f, 0f);
			transform.GetChild(transform.childCount - 2).localEulerAngles = new Vector3(wheelAngle, 0f, 0f);
		    transform.GetChild(transform.childCount - 3).localEulerAngles = new Vector3(wheelAngle, 0f, 0f);
			transform.GetChild(transform.childCount - 4).localEulerAngles = new Vector3(wheelAngle, 0f, 0f);
			// At 720 degrees per second, wheels turn twice each second.
			wheelAngle += 720f * Time.deltaTime;
		}
	}
}
