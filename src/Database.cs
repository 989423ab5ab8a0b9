/*
 * Stores player progress and settings in PlayerPrefs behind a single static instance. Every
 * property reads or writes its PlayerPrefs key on each access, with no cached copy, and string
 * lists go through PlayerPrefsArray. The constructor writes defaults once, guarded by the
 * "DatabaseCreated" key, and Save flushes pending PlayerPrefs writes to disk.
 */
using UnityEngine;

public class Database {
	private static Database instance = new Database();

	Database()
	{
		// A missing key reads as 0, so defaults are written only on the first run.
		if (PlayerPrefs.GetInt("DatabaseCreated") == 0) {
			Defaults();
			PlayerPrefs.SetInt ("DatabaseCreated",1);
		}
	}

	public static Database Instance
	{
		get{return instance;} 

	}

	public void Reset() 
	{
		// Overwrites the values that Defaults sets. Keys it does not touch, such as
		// DailyRewardGiven and bought bus materials beyond index 0, keep their stored values, and
		// "DatabaseCreated" stays set.
		Defaults(); 
	}

	public void Save() {
		PlayerPrefs.Save ();
	}

	void Defaults()
	{
		Gold = 0;
		Pearl = 0;

		GoldRate = 1;
		PearlRate = 1;
		LifeRate = 1;

		CurrentBus = 0;
		CurrentBusMaterialIsTexture = false;
		CurrentBusMaterialIndex = 0;
		Busses = new string[] { "golf","subaru"  };
		Levels = new string[] {"FunMap1"};
		FreeMaps = new string[] { };
		fg_facebook = false;
		fg_twitter = false;
		fg_youtube = false;
		fg_vote = false;
		fg_anotherGame = false;

		ADSEnabled = true;
		// Assigning QualityLevel runs its full setter, so writing defaults also changes engine
		// quality settings and looks for the scene camera.
		QualityLevel = 2;
		Mute = true;
		Lang = 0;
		ControllerType = 2;
		Version = Application.version;
		Sensor = true;
		first = true;

		DailyRewardDay = (int)((System.DateTime.Now.Ticks)/System.TimeSpan.TicksPerDay);

		// Gives every bus in GameConfigs its first non-texture material, at index 0.
		for (int i = 0; i<GameConfigs.Busses.Length; i++)
			BuyBusMaterial(i,false,0);
	}

	public int DailyRewardDay {
		set {
			PlayerPrefs.SetInt ("DailyRewardDay", value);
		}
		get {
			return PlayerPrefs.GetInt ("DailyRewardDay");
		}
	}
	
	public int DailyRewardGiven {
		set {
			PlayerPrefs.SetInt ("DailyRewardGiven", value);
		}
		get {
			return PlayerPrefs.GetInt ("DailyRewardGiven");
		}
	}
	
	public int Gold {
		set {
			PlayerPrefs.SetInt ("Gold", value);
		}
		get {
			return PlayerPrefs.GetInt ("Gold");
		}
	}
	public int Pearl {
		set {
			PlayerPrefs.SetInt ("Pearl", value);
		}
		get {
			return PlayerPrefs.GetInt ("Pearl");
		}
	}
	
	public int GoldRate {
		set {
			PlayerPrefs.SetInt ("GoldRate", value);
		}
		get {
			return PlayerPrefs.GetInt ("GoldRate");
		}
	}
	public int PearlRate {
		set {
			PlayerPrefs.SetInt ("PearlRate", value);
		}
		get {
			return PlayerPrefs.GetInt ("PearlRate");
		}
	}
	public int LifeRate {
		set {
			PlayerPrefs.SetInt ("LifeRate", value);
		}
		get {
			return PlayerPrefs.GetInt ("LifeRate");
		}
	}


	/// <summary>
	/// Booleans are stored as 1 or 0; any non-zero value reads as true, and a missing key reads as
	/// false.
	/// </summary>
	public bool ADSEnabled {
		set {
			if(value == true)
				PlayerPrefs.SetInt ("ADSEnabled", 1);
			else
				PlayerPrefs.SetInt ("ADSEnabled", 0);
		}
		get {
			return (PlayerPrefs.GetInt ("ADSEnabled") != 0);
		}
	}

	public int CurrentBus {
		set {
			PlayerPrefs.SetInt ("CurrentBus", value);
		}
		get {
			return PlayerPrefs.GetInt ("CurrentBus");
		}
	}

	public bool CurrentBusMaterialIsTexture {
		set {
			if(value == true)
				PlayerPrefs.SetInt ("CurrentBusMaterialIsTexture", 1);
			else
				PlayerPrefs.SetInt ("CurrentBusMaterialIsTexture", 0);
		}
		get {
			return (PlayerPrefs.GetInt ("CurrentBusMaterialIsTexture") != 0);
		}
	}
	public bool fg_facebook {
		set {
			if(value == true)
				PlayerPrefs.SetInt ("fg_facebook", 1);
			else
				PlayerPrefs.SetInt ("fg_facebook", 0);
		}
		get {
			return (PlayerPrefs.GetInt ("fg_facebook") != 0);
		}
	}

	public bool first {
		set {
			if(value == true)
				PlayerPrefs.SetInt ("first", 1);
			else
				PlayerPrefs.SetInt ("first", 0);
		}
		get {
			return (PlayerPrefs.GetInt ("first") != 0);
		}
	}
	public bool Sensor {
		set {
			if(value == true)
				PlayerPrefs.SetInt ("Sensor", 1);
			else
				PlayerPrefs.SetInt ("Sensor", 0);
		}
		get {
			return (PlayerPrefs.GetInt ("Sensor") != 0);
		}
	}

	public bool fg_twitter {
		set {
			if(value == true)
				PlayerPrefs.SetInt ("fg_twitter", 1);
			else
				PlayerPrefs.SetInt ("fg_twitter", 0);
		}
		get {
			return (PlayerPrefs.GetInt ("fg_twitter") != 0);
		}
	}

	public bool fg_youtube {
		set {
			if(value == true)
				PlayerPrefs.SetInt ("fg_youtube", 1);
			else
				PlayerPrefs.SetInt ("fg_youtube", 0);
		}
		get {
			return (PlayerPrefs.GetInt ("fg_youtube") != 0);
		}
	}

	public bool fg_vote {
		set {
			if(value == true)
				PlayerPrefs.SetInt ("fg_vote", 1);
			else
				PlayerPrefs.SetInt ("fg_vote", 0);
		}
		get {
			return (PlayerPrefs.GetInt ("fg_vote") != 0);
		}
	}

	public bool fg_anotherGame {
		set {
			if(value == true)
				PlayerPrefs.SetInt ("fg_anotherGame", 1);
			else
				PlayerPrefs.SetInt ("fg_anotherGame", 0);
		}
		get {
			return (PlayerPrefs.GetInt ("fg_anotherGame") != 0);
		}
	}

	public int CurrentBusMaterialIndex {
		set {
			PlayerPrefs.SetInt ("CurrentBusMaterialIndex", value);
		}
		get {
			return PlayerPrefs.GetInt ("CurrentBusMaterialIndex");
		}
	}

	public bool IsBusMaterialInInventory(int busID,bool texture,int index) {
		int u = texture ? 1 : 0;
		// Each owned material has its own key; for example, bus 3, texture, index 2 gives
		// "BusMaterial3-1-2". An absent key means the material is not owned.
		return (PlayerPrefs.GetInt ("BusMaterial" + busID + "-" + u + "-" + index) != 0);
	}

	public void BuyBusMaterial(int busID,bool texture,int index) {
		int u = texture ? 1 : 0;
		PlayerPrefs.SetInt ("BusMaterial" + busID + "-" + u + "-" + index, 1);
	}
	
	public string[] Busses {
		set {
			PlayerPrefsArray.SetString("Busses", value);
		}
		get {
			return PlayerPrefsArray.GetString("Busses");
		}
	}
	public bool CheckBus(string name)
	{
		foreach (string s in Busses) {
			if(s == name)
				return true;
		}
		
		return false;
		
	}
	
	/// <summary>
	/// Appends a bus name to the stored list, or returns false if it is already present. Each
	/// Busses access calls PlayerPrefsArray again.
	/// </summary>
	public bool addBus(string name)
	{
		if (CheckBus (name))
			return false;
		int cnt = Busses.Length;
		string[] strs = new string [cnt+1];
		Busses.CopyTo(strs,0);
		
		strs[cnt] = name;
		Busses = strs;
		return  true;
	}
	public string[] Levels {
		set {
			PlayerPrefsArray.SetString("Levels", value);
		}
		get {
			return PlayerPrefsArray.GetString("Levels");
		}
	}
	public bool CheckLevel(string name)
	{
		foreach (string s in Levels) {
			if(s == name)
				return true;
		}
		
		return false;
		
	}

	public string[] FreeMaps {
		set {
			PlayerPrefsArray.SetString("FreeMaps", value);
		}
		get {
			return PlayerPrefsArray.GetString("FreeMaps");
		}
	}
	
	/// <summary>
	/// Reports whether the map was already bought, whereas CheckFreeMap reports whether it can be
	/// bought.
	/// </summary>
	public bool CheckHadFreeMap(string name)
	{
		foreach (string s in FreeMaps) {
			if(s == name)
				return true;
		}
		
		return false;
		
	}
	/// <summary>
	/// A free map is available when GameConfigs knows its ID and the level listed for it in
	/// FreeMapOpenLevel is unlocked; an unknown name gives -1 and therefore false.
	/// </summary>
	public bool CheckFreeMap(string name)
	{

		int i = GameConfigs.GetFreeMapID (name);
		if (i == -1)
			return false;
		return CheckLevel (GameConfigs.FreeMapOpenLevel [i]);
	}
	
	/// <summary>
	/// Requires the map to be available and Gold to be at least its price. The price is then
	/// deducted and the name appended; for example, 500 gold with a price of 300 leaves 200.
	/// Otherwise it returns false and changes nothing.
	/// </summary>
	public bool addFreeMap(string name)
	{
		if (CheckFreeMap (name)) {
			if(Gold<GameConfigs.FreeMapPrices[GameConfigs.GetFreeMapID(name)])
				return false; 
			Gold-= GameConfigs.FreeMapPrices[GameConfigs.GetFreeMapID(name)];
			int cnt = FreeMaps.Length;
			string[] strs = new string [cnt+1];
			FreeMaps.CopyTo(strs,0);
			
			strs[cnt] = name;
			FreeMaps = strs;
			return  true;
		} else return false;
	
	}
	
	/// <summary>
	/// Same append-if-absent pattern as addBus, for unlocked levels.
	/// </summary>
	public bool addLevel(string name)
	{
		if (CheckLevel (name))
			return false;
		int cnt = Levels.Length;
		string[] strs = new string [cnt+1];
		Levels.CopyTo(strs,0);
		
		strs[cnt] = name;
		Levels = strs;
		return  true;
	}
	
	/// <summary>
	/// Besides storing the value, the setter turns on LensDirtiness on the object named "Camera"
	/// only at level 5. It also applies the engine quality level including expensive changes and
	/// tells every LODMaterial in the scene to re-check itself.
	/// </summary>
	public int QualityLevel {
		set {
			Debug.Log("qua level : "+value);
			GameObject cam = GameObject.Find("Camera");
			if(cam !=null)
			{
				LensDirtiness ld = cam.GetComponent<LensDirtiness>();
				if(ld!=null)
				{
					ld.enabled= value==5;
				}else{
					Debug.Log("qua lens not found");
				}
			}else {
				Debug.Log("qua cam not found");
			}


			PlayerPrefs.SetInt ("QualityLevel", value);
			QualitySettings.SetQualityLevel(value,true);
			foreach(LODMaterial o in GameObject.FindObjectsOfType<LODMaterial>())
				o.Check();

		}
		get {
			return PlayerPrefs.GetInt ("QualityLevel");
		}
	}
	
	public bool Mute {
		set {
			if(value == true)
				PlayerPrefs.SetInt ("Mute", 1);
			else
				PlayerPrefs.SetInt ("Mute", 0);
		}
		get {
			return (PlayerPrefs.GetInt ("Mute") != 0);
		}
	}
	public int Lang {
		set {
			PlayerPrefs.SetInt ("Lang", value);
		}
		get {
			return PlayerPrefs.GetInt ("Lang");
		}
	}
	public int ControllerType {
		set {
			PlayerPrefs.SetInt ("ControllerType", value);
		}
		get {
			return PlayerPrefs.GetInt ("ControllerType");
		}
	}
	
	public string Version {
		set {
			PlayerPrefs.SetString ("Version", value);
		}
		get {
			return PlayerPrefs.GetString ("Version");
		}
	}

}
