/*
 * Button handler that loads the scene named Main_Menu.
 */
using UnityEngine;

public class Go_To_Main_Menu : MonoBehaviour
{
	void Start () 
	{
	}
	void Update () 
	{
	}
	public void Go_To_Main_Menu_Scene()
	{
		Application.LoadLevel("Main_Menu");
	}
}
