// Unity's part for a level scene, shared by the example and the tests: the bus prefabs of GameConfigs.Busses and
// a level's objects, built in code as the scene holds them (blank placeholders for art), and parking at a stop
// as physics reports it.
using UnityEngine;
using UnityEngine.UI;

public static class Level {
	public static GameObject Child (this GameObject parent, string name, params System.Type[] components) {
		var child = new GameObject (name, components);
		child.transform.parent = parent.transform;
		return child;
	}

	public static void Run (float seconds) {
		for (float t = 0; t < seconds; t += 0.02f)
			Engine.Frame ();
	}

	public static void RegisterBusses () {
		foreach (var name in GameConfigs.Busses) {
			var bus = new GameObject (name, typeof (Rigidbody), typeof (RCC_CarControllerV3), typeof (MaterialLoader));
			var body = bus.Child ("Colliders").Child ("Body", typeof (Collider));
			body.tag = "Player";
			body.GetComponent<Collider> ().size = new Vector3 (2, 3, 10);
			var sensor = bus.Child ("Sensor", typeof (Collider), typeof (SensorScript), typeof (SensorConnectorForRCC));
			sensor.GetComponent<Collider> ().isTrigger = true;
			sensor.GetComponent<SensorConnectorForRCC> ().rcc = bus.GetComponent<RCC_CarControllerV3> ();
			sensor.GetComponent<SensorScript> ().levels = new [] {
				new SensorLevel { AS = sensor.AddComponent<AudioSource> (), rate = 0.5f },
				new SensorLevel { AS = sensor.AddComponent<AudioSource> (), rate = 1 } };
			var loader = bus.GetComponent<MaterialLoader> ();
			loader.busBody = bus.Child ("Paint", typeof (MeshRenderer));
			loader.busDoors = new [] { bus.Child ("Door", typeof (MeshRenderer)) };
			loader.colors = new [] { new Material { name = "white" }, new Material { name = "red" } };
			loader.textures = new [] { new Material { name = "stripes" } };
			Resources.Register (bus);
		}
	}

	// The level scene: start point, two stops, camera, canvas with win and lose screens, and the ads.
	public static StartPointScript Build () {
		RegisterBusses ();
		var camera = new GameObject ("Camera", typeof (RCC_Camera), typeof (LensDirtiness));
		camera.Child ("arrow");
		var canvas = new GameObject ("Canvas");
		var win = canvas.Child ("WinScreen");
		var lose = canvas.Child ("LoseScreen", typeof (LoseReason));
		lose.Child ("Crash");
		lose.Child ("TimeOut");
		var ads = new GameObject ("Ads", typeof (AdmobAdsSystem), typeof (RewardedForSkipLevel)).GetComponent<AdmobAdsSystem> ();
		ads.RewardedBehavior = ads.GetComponent<RewardedForSkipLevel> ();
		ads.RewardedEvent = "e5";
		var sp = new GameObject ("StartPoint", typeof (MeshRenderer), typeof (StartPointScript)).GetComponent<StartPointScript> ();
		sp.gain = 100;
		sp.camera = camera;
		sp.canvas = canvas;
		sp.winScreen = win;
		sp.loseScreen = lose;
		sp.winScreenGainText = win.Child ("Gain", typeof (Text));
		sp.newLevel = win.Child ("NewLevel", typeof (Text));
		sp.loseScreenGainText = lose.Child ("Gain", typeof (Text));
		sp.lifetext = canvas.Child ("Lifes", typeof (Text)).GetComponent<Text> ();
		sp.busStops = new [] { Stop (new Vector3 (20, 0, 0)), Stop (new Vector3 (0, 0, 40)) };
		win.SetActive (false);
		lose.SetActive (false);
		return sp;
	}

	static GameObject Stop (Vector3 position) {
		var stop = new GameObject ("BusStop", typeof (BusStopScript));
		stop.transform.position = position;
		var area = stop.Child ("Area", typeof (MeshRenderer), typeof (BusStopAreaScript));
		area.Child ("BusStopMarker");
		area.Child ("Cube", typeof (MeshRenderer));
		var a = area.GetComponent<BusStopAreaScript> ();
		a.tolarance = new Vector2 (1, 2);
		a.maxSpeed = 3;
		a.areaFriction = 0.1f;
		a.tolaranceAreaFriction = 0.5f;
		a.angleDifferenceTolarance = 10;
		a.markerEffectHeight = 0.5f;
		a.markerEffectSpeed = 1;
		a.entercolor = Color.green;
		a.exitcolor = Color.red;
		a.debug = false;
		return stop;
	}

	// The bus driven into the stop's area, aligned and slow, and held there a frame at a time until it stops.
	public static void Park (StartPointScript sp, GameObject stop) {
		var area = stop.GetComponentInChildren<BusStopAreaScript> ().gameObject;
		var body = sp.bus.transform.FindChild ("Colliders").GetComponentInChildren<Collider> ();
		var rb = sp.bus.GetComponent<Rigidbody> ();
		sp.bus.transform.position = area.transform.position;
		sp.bus.transform.rotation = Quaternion.Euler (0, 90, 0);
		rb.velocity = Vector3.forward;
		area.SendMessage ("OnTriggerEnter", body);
		for (int i = 0; i < 100 && rb.velocity != Vector3.zero; i++) {
			area.SendMessage ("OnTriggerStay", body);
			Engine.Frame ();
		}
	}
}
