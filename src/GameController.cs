/*
 * Runs one driving level. Awake builds the road for the chosen category and starts the shared ad
 * manager. Start resets shared state and spawns eleven enemy cars ahead of the player. A
 * self-rescheduling timer drops gun gifts on random lanes. CarCreate chains cars through
 * lastCarCreate so each one is placed relative to the previous one, while the pause, resume,
 * camera and restart handlers serve the UI.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class GameController : MonoBehaviour {
	public GameObject Player;
	private float Distance = 100f;
	public GameObject lastCarCreate;
	public int DifficultyLevel = 5;
	public Transform[] carPostions;
	private int carDirection;
	public GameObject camera1;
	public GameObject camera2;
	public bool IsOneWay = true;
	public GameObject GunGift;
	// Use this for initialization
	void Start () {


		// The value is set through the type, so it is shared and would otherwise carry over from
		// an earlier run of the level.
		roadCreateScript.roadPostionZ = 500F;
		// timeScale survives scene loads, so a restart after PauseGame would otherwise begin
		// frozen.
		Time.timeScale=1f;
		// Integer Range excludes its upper bound, so the first gift appears after 1 to 19 seconds.
		Invoke("AddGunGift",UnityEngine.Random.Range(1,20));
		IsOneWay = Start_PlayScene.IsOneWay;
		// Seeding with the player makes the first car's spacing measured from the player.
		lastCarCreate = Player;
		for(int i =0;i<11;i++)
		{
			CarCreate ();
		}
	}


	void  Awake ()
	{
		// The road prefab is picked by the category chosen in the start scene and loaded from
		// Resources.
		GameObject road = Instantiate(Resources.Load("Road"+Start_PlayScene.Category)) as GameObject;
		road.transform.position = new Vector3(0f,-1.16f,0f);
		AdsManager ads = AdsManager.SharedObject ();
		ads.admobIntertitialID="ADMOB_INTERSTITIAL_ID";
		ads.admobBannerID="ADMOB_BANNER_ID";
		ads.HeyzapPublisherID="HEYZAP_PUBLISHER_ID";
		
		ads.Initialize ();
		AdsManager.SharedObject ().ShowBanner ();
	}
	
	
	// Update is called once per frame
	void Update () 
	{}


	public void CarCreate()
	{
		GameObject car;
		if (IsOneWay) {
			// Integer Range(1,7) picks Car1 to Car6.
			car = Instantiate (Resources.Load ("EnemyCar/One Way/Car" + UnityEngine.Random.Range (1, 7))) as GameObject;
			car.transform.position = new Vector3 (carPostions [UnityEngine.Random.Range (0, carPostions.Length)].position.x, car.transform.position.y, 0);
		} else {
			// The upper bound is exclusive: with DifficultyLevel 5 this yields 1 to 4, used
			// directly as a 1-based index into carPostions, so that array needs at least
			// DifficultyLevel-1 entries.
			carDirection = UnityEngine.Random.Range(1,DifficultyLevel);

			car = Instantiate(Resources.Load("EnemyCar/Two Way/Car"+UnityEngine.Random.Range(1,7))) as GameObject;
			// Values 1 and 2 are turned 180 degrees to face the other way; 3 and up keep the
			// prefab's heading.
			if(carDirection>2)
			{
				car.transform.position = new Vector3(carPostions[carDirection-1].position.x,car.transform.position.y,0);
			}
			else 
			{
				car.transform.position = new Vector3(carPostions[carDirection-1].position.x,car.transform.position.y,0);
				car.transform.eulerAngles = new Vector3(car.transform.eulerAngles.x,180,car.transform.eulerAngles.z);
			}
		}
		car.GetComponent<CarAIScript>().Player = Player;

		// lastCarCreate becomes null once the previous car is destroyed; the new car then goes
		// Distance ahead of the player.
		if(lastCarCreate == null)
		{
			car.transform.position = new Vector3(car.transform.position.x,car.transform.position.y,Player.transform.position.z+Distance);
		}
		else 
		{
			car.transform.position = new Vector3(car.transform.position.x,car.transform.position.y,lastCarCreate.transform.position.z+20f);
			// Example with the player at z=0: the first car, seeded from the player, lands at 20,
			// which is under 100, so it is pushed to 100. The following cars go to 120, 140 and so
			// on, so no car spawns nearer than Distance.
			if(car.transform.position.z-Player.transform.position.z <Distance)
			{
				car.transform.position = new Vector3(car.transform.position.x,car.transform.position.y,Player.transform.position.z+Distance);
			}
		}

		lastCarCreate = car;
	}




	public void AddGunGift()
	{
		GameObject gift = Instantiate (GunGift) as GameObject; 
		// The gift appears on a random lane, Distance ahead of the player, at a fixed height of
		// 1.3.
		gift.transform.position = new Vector3 (carPostions [UnityEngine.Random.Range (0, carPostions.Length)].position.x,1.3f, Player.transform.position.z + Distance);
		// Reschedules itself every 1 to 9 seconds; Invoke runs on scaled time, so PauseGame also
		// halts spawning.
		Invoke ("AddGunGift", UnityEngine.Random.Range (1, 10));
		Destroy (gift, 10.0f);
	}

	public void RestartScene()
	{
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void PauseGame()
	{
		// Zero timeScale freezes physics and scaled timers such as the Invoke calls until
		// ResumeGame restores it.
		Time.timeScale=0f;
		this.gameObject.GetComponent<AudioSource>().Pause();
		Player.GetComponent<AudioSource>().Pause();
		if(Advertisement.IsReady()) 
		{
			Advertisement.Show();
		}
	}
	
	public void ResumeGame()
	{
		Time.timeScale=1f;
		this.gameObject.GetComponent<AudioSource>().Play();
		Player.GetComponent<AudioSource>().Play();
	}

	public void showAdd()
	{
		AdsManager.SharedObject ().ShowAdmobInterstitial ();
	}

	public void ChangeCamera()
	{
		// Exactly one camera stays active; each call swaps which one.
		if (camera1.activeSelf) {
			camera2.SetActive(true);
			camera1.SetActive(false);
		} else {
			camera2.SetActive(false);
			camera1.SetActive(true);
		}
	}

}
