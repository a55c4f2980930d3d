using UnityEngine;

public class cameraPostionScript : MonoBehaviour {
	public GameObject Player;
	public float x;
	public float y;
	public float z;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = new Vector3 (x, y, Player.transform.position.z + z);
	}
}
