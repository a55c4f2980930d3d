/*
 * Extends an endless road. When the player's Car_Body enters this trigger, it loads the road
 * prefab for the chosen category and places it at the next 500-unit step along z. It then destroys
 * the piece that was current before.
 */
using UnityEngine;

public class roadCreateScript : MonoBehaviour {
public static float roadPostionZ;
public static GameObject current;
public static GameObject next;
public int round_count;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider col)
    {
        if ("Car_Body" == col.name && col.tag == "Player")
        {
            // A Category of 2 loads the resource named Road2.
            GameObject nextRoad = Instantiate(Resources.Load("Road" + Start_PlayScene.Category)) as GameObject;
            round_count++;
            nextRoad.transform.position = new Vector3(0, -1.16f, roadPostionZ);
            // The static z is shared by every trigger, so each new piece lands 500 units past the
            // last one.
            roadPostionZ += 500;
            if (current != null)
            {
                Destroy(current);
            }
            // After this swap, only the road just entered and the new piece remain.
            current = transform.parent.gameObject;
            next =nextRoad;

            Debug.Log("road created" + round_count);
        }
    }


}
