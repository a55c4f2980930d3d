using UnityEngine;

/// <summary>
/// Every method here has an empty body, so calling them changes nothing.
/// </summary>
public class Game_Over_Controller : MonoBehaviour {

	// Use this for initialization
	public void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void Show_Text_On_GameOver_View()
	{

	}

}
