/*
 * Keeps the chosen road category and the one-way flag in static fields, which persist when
 * Jungle_Scene loads; roadCreateScript reads Category to pick its road prefab.
 */
using UnityEngine;
using UnityEngine.UI;



public class Start_PlayScene : MonoBehaviour {
    public static int Category;
    public static bool IsOneWay;
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {

    }
    /// <summary>
    /// Stores any integer as is.
    /// </summary>
    public void CatagoreyN0(int cata)
    {
        Category = cata;
    }

    public void Start_OneWay_PlayScene()
    {
        Debug.Log(Category.ToString());

        Application.LoadLevel("Jungle_Scene");
        IsOneWay = true;
    }
    public void Start_TwoWay_PlayScene()
    {
        Application.LoadLevel("Jungle_Scene");
        IsOneWay = false;
    }

}
