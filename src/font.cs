using UnityEngine;

public class font : MonoBehaviour {
	// Use this for initialization
	void Start () {
		gameObject.GetComponent<UnityEngine.UI.Text> ().fontSize = gameObject.GetComponent<UnityEngine.UI.Text> ().fontSize * Screen.width / 800;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
