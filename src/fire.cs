/*
 * Fires bullets from the Player's fireposition child while ammo is left, keeps a UI text in step
 * with the count, and adds ten rounds in AddBullet.
 */
using UnityEngine;
using UnityEngine.UI;

public class fire : MonoBehaviour {

    public GameObject bullet;
    public GameObject exp;
    public int bulletCount = 10;
    public Text bulletText;

    void Start() {
        bulletText.text = bulletCount.ToString();
    }

    void Update() {

    }

    public void firestart()
    {
        if (bulletCount != 0)
        {
            // Moves the bullet template itself before cloning it, so the new instance starts at
            // the fire position.
            bullet.transform.position = GameObject.Find("Player").transform.FindChild("fireposition").transform.position;
            Instantiate(bullet);
            bulletCount--;
            bulletText.text = bulletCount.ToString();

        }
    }
    public void AddBullet()
    { 
            bulletCount += 10;
            bulletText.text = bulletCount.ToString();
    }
}
