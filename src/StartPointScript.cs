/*
 * Runs one driving level from the start point: it places the player's bus, wires the car
 * controller, camera and optional lives, then guides the bus through busStops one at a time.
 * Timeouts and running out of lives lose; reaching the last stop wins and unlocks the next level.
 * Free maps jump to a random stop each time, paying gold and adding time per stop.
 */
using UnityEngine;
using UnityEngine.UI;
public class StartPointScript : MonoBehaviour {
	public static StartPointScript activeScript;
	public float time=0;//0 ise sonsuz süre var.
	public int gain=0;//kazancım
	int firstGain=0;
	public bool isFreeMap;
	public int timeGain;
	public int life=0;
	int lifemax;
	bool lifesystem;
	public Text lifetext;
	public GameObject camera;
	public GameObject canvas;
	public GameObject[]   busStops;
	int busStopIndex=0;
	float endingTime;
	public GameObject bus;
	Transform arrow;
	public bool SpawnBus=true;
	float arrow_dist=5;
	float lastCollide;
	public GameObject loseScreen;
	public	GameObject winScreen;
	public GameObject winScreenGainText;
	public GameObject loseScreenGainText;
	public GameObject newLevel;
	bool skipping;

	LoseReason.Reason reason;
	void Start () {
		activeScript = this;
		if (SpawnBus) {
			// Spawns the saved bus with its saved material; with SpawnBus off, bus must already be
			// assigned.
			bus = Instantiate(Resources.Load(GameConfigs.Busses[Database.Instance.CurrentBus]) as GameObject);
			var materialloader=bus.GetComponent<MaterialLoader>();
			if(materialloader != null){
				materialloader.currentMaterialIndex= Database.Instance.CurrentBusMaterialIndex;
				materialloader.isTexture= Database.Instance.CurrentBusMaterialIsTexture;
				materialloader.LoadMaterial ();
			}
		}
		bus.transform.position = transform.position;
		bus.transform.rotation = transform.rotation;
		bus.GetComponent<RCC_CarControllerV3> ().enabled=true;
		bus.GetComponent<RCC_CarControllerV3> ().semiAutomaticGear=true;
		camera.GetComponent<RCC_Camera> ().enabled=true;
		camera.GetComponent<RCC_Camera> ().playerCar= bus.GetComponent<RCC_CarControllerV3> ();
		arrow = camera.transform.FindChild ("arrow");
		if (life != 0) {
			// Lives scale with the rate, e.g. 3 lives with LifeRate 2 give 6; LifeScript is added
			// with a back reference to this script.
			life*= Database.Instance.LifeRate;
			bus.AddComponent<LifeScript> ();
			bus.GetComponent<LifeScript> ().sp = this;
			lifemax=life;
			lifesystem=true;
			UpdateLifes ();
		}
	
		GetComponent<MeshRenderer> ().enabled = false;
		if (time != 0) {
			Invoke ("TimeOut", time);
			endingTime = Time.time + time;
		}
		for (int i = 0; i < busStops.Length; i++) {
			
			busStops [i].GetComponent<BusStopScript> ().startPoint = gameObject;					
			busStops [i].GetComponent<BusStopScript> ().id = i;
			busStops [i].SetActive (false);
		
		
		}

		Invoke ("ActivateFirstBusStop", 1.0f);
		if (isFreeMap) {
			// On free maps gain is the per-stop payout; it moves to firstGain and gain restarts at
			// 0 to count earnings.
			firstGain=gain;
			gain=0;


		}
	}
	public void StartEngine()
	{
		bus.GetComponent<RCC_CarControllerV3> ().StartEngine ();
	}

	public void collide()
	{
		// Hits within 2 seconds of the last counted one are ignored, including any in the first 2
		// seconds of play time.
		if (lastCollide+2 > Time.time) {
			//2 saniye aralık koyuyor
			return;
		}
		lastCollide = Time.time;
		life -= 1;
		UpdateLifes ();
		if (life <= 0) {
			reason = LoseReason.Reason.Crash;
			Lose ();

		}
	}
	public void UpdateLifes()
	{
		lifetext.text = (lifemax - life) + "/" + lifemax;
	}
	void ActivateFirstBusStop()
	{
		busStops [busStopIndex].SetActive (true);
		busStops [busStopIndex].GetComponent<BusStopScript> ().enabled = true;
		busStops [busStopIndex].GetComponent<BusStopScript> ().area.Activate ();

	}
	void Update () {
		// The arrow shows only while the current stop is more than 5 units away.
		if (Vector3.Distance (arrow.position, busStops [busStopIndex].transform.position) > arrow_dist) {
			arrow.gameObject.SetActive (true);

			arrow.LookAt (busStops [busStopIndex].transform);
		} else {
			arrow.gameObject.SetActive (false);
		}
	}
	public float getRemainingTime()
	{
		return  	endingTime- 	Time.time;


	}
	void TimeOut()
	{
		// Added time moves endingTime, so the timer re-arms for what is left, e.g. 20 added
		// seconds leave 20 when the first call fires.
		if (getRemainingTime () > 0) {
			Invoke ("TimeOut", getRemainingTime ());	
		} else {
			Debug.Log ("Suren bitti yavrum  ");
			reason = LoseReason.Reason.TimeOut;
			Lose ();
		}
	}
	public void NextStop(BusStopScript stop,BusStopAreaScript area)
	{
		// Only the stop matching busStopIndex advances the level; others are ignored.
		if (stop.id == busStopIndex) {
			
			if (isFreeMap) {
				int tempIndex=busStopIndex;
				while (tempIndex==busStopIndex) {
				busStopIndex= Random.Range (0, busStops.Length);
				}
				busStops [tempIndex].SetActive (false);
				// Remaining time plus timeGain becomes the new window, e.g. 15 seconds left and
				// timeGain 20 give 35.
				time=getRemainingTime()+timeGain;
				endingTime = Time.time + time;
				gain+=firstGain;
				// Free-map gold is paid and saved at every stop rather than at the end.
				Database.Instance.Gold+=firstGain*Database.Instance.GoldRate;
				Database.Instance.Save();


			} else {
				busStopIndex += 1;
				if (busStopIndex == busStops.Length) {
					// The index stays on the last stop so Update's array lookup remains valid
					// after the win.
					busStopIndex--;
					//Oyunu tamamladım oppaa.
					Win ();
					return;
				}
			}

			stop.enabled = false;
			area.Deactivate ();
			busStops [busStopIndex].SetActive (true);
			busStops [busStopIndex].GetComponent<BusStopScript> ().enabled = true;
			busStops [busStopIndex].GetComponent<BusStopScript> ().area.Activate ();
			// Hides the stop just before the new index, which in linear order is the one just
			// reached.
			if (busStopIndex != 0) {
				busStops [busStopIndex - 1].SetActive (false);
			}
			Debug.Log ("Sonraki durağa başarıyla geçtik : " + busStopIndex);

		
		}
	}
	public void SkipLevel()
	{
		Debug.Log ("### Level Skipping ###");
		
		loseScreen.SetActive(false);
		skipping = true;
		Win ();
	}
	public void ResetGame()
	{
		loseScreen.gameObject.SetActive (false);
		bus.GetComponentInChildren<SensorScript>().mute=false;
		AdsSystem.Instance.Hide("banner");
		// Continuing after a loss refills lives and, on timed levels, adds extra time.
		life = lifemax;
		UpdateLifes ();
		if (time != 0) {
			
			GiveExtraTime();
		}

	}
	void Win()
	{
		CancelInvoke ("TimeOut");
		AdsSystem.Instance.Show("banner");
		bus.GetComponent<RCC_CarControllerV3> ().canControl = false;
		bus.GetComponentInChildren<SensorScript> ().mute = true;
		Database Database=Database.Instance;
		// e.g. gain 100 with GoldRate 2 pays 200; a skip pays nothing.
		int money=gain*Database.GoldRate;
		if (skipping) {
			money = 0;
			skipping = false;
		}
		Database.Gold += money;
		canvas.SetActive (true);
		winScreen.SetActive (true);
		winScreenGainText.GetComponent<Text> ().text =money.ToString();
		camera.SetActive (true);
		Debug.Log ("kazandın");
		//Database level açma.
		int prefLevel=GameConfigs.GetLevelID(PlayerPrefs.GetString("LoadingLevel"));
		// The next level is unlocked by ID, so a looked-up ID of -1 becomes 0 and nothing is
		// unlocked.
		prefLevel++;
		if (prefLevel != 0&&prefLevel<GameConfigs.Levels.Length) {
			
			// Levels in DontOpenWithNext stay locked and the newLevel label is left unchanged.
			foreach (var element in GameConfigs.DontOpenWithNext) {
				if (GameConfigs.Levels [prefLevel] == element) {
					//Eğer bu engelliyse gerek yok
					return;
				}
			}
			Database.addLevel (GameConfigs.Levels [prefLevel]);
			newLevel.GetComponent<Text>().text=GameConfigs.Levels [prefLevel];
		}

	}

	public void Lose()
	{
		bus.GetComponent<Rigidbody> ().velocity = Vector3.zero;
		bus.GetComponentInChildren<SensorScript>().mute=true;

		AdsSystem.Instance.Show("banner");

		canvas.SetActive (true);
		loseScreen.gameObject.SetActive (true);
		// reason was set by collide or TimeOut; a direct call keeps the last value.
		foreach (var element in FindObjectsOfType<LoseReason>()) {
			element.Set (reason);
		}
		if (loseScreenGainText != null) {
			loseScreenGainText.GetComponent<Text> ().text = gain.ToString ();
		}


		Debug.Log ("kaybettin");
	}
	public void ExtraTime()
	{
		GameObject l=GameObject.Find("LoadingScreen");
		if(l!=null)
		{
		}
	}
	public void GiveExtraTime()
	{
		Time.timeScale=1;
		loseScreen.gameObject.SetActive(false);
		float extraTime=30;
		// e.g. after a timeout endingTime is about now, so the level gets 30 more seconds.
		endingTime+=extraTime;
		Invoke ("TimeOut", extraTime);
	}
}
