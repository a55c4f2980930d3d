using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI; //this is  needed to access UI elements
public class PlayerCollisionScript : MonoBehaviour
{
	public GameObject gameOver;
	public GameObject play_canvas;
	/// <summary>
	/// Static, so the count is shared across every instance and Start does not reset it between
	/// runs.
	/// </summary>
	public static int totalCoin;
	public GameObject exp;
	public Text showCoin;
	public Text showTotalCoin;
	public Text showBestDistnace;
	public Text showDistnace;
	public GameObject PlayerBlastSound;

	
	void Start()
	{
		Time.timeScale = 1;
	}

	void Update()
	{

	}
 	void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.name.Contains("car"))
		{
			// The game-over screen is delayed one second so the explosion can play first, while
			// the score fields below are filled right away.
			Invoke("ShowGameOver",1.0f);
			gameObject.GetComponent<AudioSource>().Stop();
			PlayerBlastSound.GetComponent<AudioSource>().Play();
			ShowTotalCoinAndDistanceOnGameOver();
			GameObject explosion = (GameObject)Instantiate(exp);
			// Parenting the explosion to the car means it is removed along with the car when the
			// car is destroyed two seconds later.
			explosion.transform.parent = col.transform;
			explosion.transform.position = col.transform.position;
			Destroy(col.gameObject,2.0f);
			pluginScript.IsBreak = true;
			// Making both bodies kinematic stops the physics engine from moving them after the
			// crash.
			gameObject.GetComponent<Rigidbody>().isKinematic = true;
			col.gameObject.GetComponent<Rigidbody>().isKinematic = true;
			col.gameObject.GetComponent<CarAIScript>().enabled = false;
			 if (Advertisement.IsReady())
			{
              Advertisement.Show();
            }
		}
		Debug.Log(col.gameObject.name);
	}
	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "coin")
		{
			totalCoin++;
        	showCoin.text = string.Empty + totalCoin;
			col.gameObject.GetComponent<AudioSource>().Play();
			// Every tenth coin also adds a bullet, for example at counts 10, 20 and 30.
			if(totalCoin%10==0)
			{
				GameObject.Find("fire").GetComponent<fire>().AddBullet();
			}
			// The coin is hidden at once but destroyed only after its clip length, so its sound
			// can finish.
			col.gameObject.GetComponent<MeshRenderer>().enabled = false;
			Destroy(col.gameObject,col.gameObject.GetComponent<AudioSource>().clip.length);
		}
		else if (col.gameObject.name.Contains("Gun"))
		{
			GameObject.Find("fire").GetComponent<fire>().AddBullet();
			col.gameObject.GetComponent<AudioSource>().Play();
			Destroy(col.gameObject,col.gameObject.GetComponent<AudioSource>().clip.length);
		}
		 
	}

    void ShowGameOver()
    {
        gameOver.SetActive(true);
        play_canvas.SetActive(false);
        Time.timeScale = 1;
    }
    void ShowTotalCoinAndDistanceOnGameOver()
    {
        showTotalCoin.text = showCoin.text;
        showDistnace.text = Mathf.Round(transform.position.z).ToString();
        // The unrounded z is compared with the stored rounded best, so a run ending at 120.4
        // against a best of 120 stores 120 again.
        if (PlayerPrefs.GetFloat("DISTANCE", 0) < transform.position.z)
        {
            PlayerPrefs.SetFloat("DISTANCE", Mathf.Round(transform.position.z));
        }
        showBestDistnace.text = PlayerPrefs.GetFloat("DISTANCE").ToString();
        // Sets the static road position back to 500.
        roadCreateScript.roadPostionZ = 500.0f; 
    }
}
