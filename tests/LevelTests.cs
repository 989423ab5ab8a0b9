/*
 * Fresh gives each test a cleared scene, empty PlayerPrefs, version "1.0" and a reset Database.
 * The assembly attribute runs tests one at a time, because they share that singleton and other
 * static state such as the last banner. LevelTests builds a level per test and drives it by time
 * with Level.Run, by parking with Level.Park, or by sending trigger and collision messages
 * straight to stop areas and the bus. Stops open one at a time, the first a second after the
 * start; parking the last one wins, except on a free map, where another stop is chosen.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts on a fresh scene with the saved data at its defaults.
public class Fresh {
	public Fresh () {
		// Reset runs after the scene is cleared, prefs deleted and the version set, so its
		// defaults are what every test starts from.
		Engine.Clear ();
		PlayerPrefs.DeleteAll ();
		Application.version = "1.0";
		Database.Instance.Reset ();
	}

	public static string Text (GameObject g) { return g.GetComponent<Text> ().text; }
}

public class LevelTests : Fresh {
	StartPointScript sp = null;

	/// <summary>
	/// A new level for every test; the bus, stops, screens and camera the tests read all come from
	/// it.
	/// </summary>
	public LevelTests () { sp = Level.Build (); }

	/// <summary>
	/// The "Area" child of a stop receives the trigger messages and holds the marker and the
	/// coloured "Cube".
	/// </summary>
	GameObject Area (int stop) { return sp.busStops [stop].transform.FindChild ("Area").gameObject; }
	/// <summary>
	/// The first collider under the bus's "Colliders" child, passed as the other party of trigger
	/// messages.
	/// </summary>
	Collider Body () { return sp.bus.transform.FindChild ("Colliders").GetComponentInChildren<Collider> (); }

	/// <summary>
	/// Loads the level by name through ApplicationKit, as a level menu would, so the scene name is
	/// set before the level is won.
	/// </summary>
	void Loaded (string level) {
		new GameObject ("LevelMenu", typeof (ApplicationKit)).GetComponent<ApplicationKit> ().LoadScene (level);
	}

	[Fact]
	public void LevelStartSpawnsTheBusAndOpensTheFirstStopAfterOneSecond () {
		// Index 1 picks the second bus; material 1 is expected to paint its door "red".
		Database.Instance.CurrentBus = 1;
		Database.Instance.CurrentBusMaterialIndex = 1;
		Engine.Frame ();
		Assert.Equal ("subaru", sp.bus.name);
		Assert.Equal ("red", sp.bus.transform.FindChild ("Door").GetComponent<Renderer> ().material.name);
		Assert.Equal (sp.transform.position, sp.bus.transform.position);
		Assert.True (sp.bus.GetComponent<RCC_CarControllerV3> ().semiAutomaticGear);
		Assert.Same (sp.bus.GetComponent<RCC_CarControllerV3> (), sp.camera.GetComponent<RCC_Camera> ().playerCar);
		Assert.False (sp.GetComponent<MeshRenderer> ().enabled);
		Assert.All (sp.busStops, s => Assert.False (s.activeSelf));
		// Stops stay closed during the first second; afterwards only the first opens, with its
		// marker.
		Level.Run (1);
		Assert.True (sp.busStops [0].activeSelf);
		Assert.True (Area (0).transform.FindChild ("BusStopMarker").gameObject.activeSelf);
		Assert.False (sp.busStops [1].activeSelf);
	}

	[Fact]
	public void ParkingAtAStopStopsTheBusAndOpensTheNext () {
		// 1.1 seconds passes the one-second delay, so stop 0 is open.
		Level.Run (1.1f);
		Level.Park (sp, sp.busStops [0]);
		Assert.Equal (Vector3.zero, sp.bus.GetComponent<Rigidbody> ().velocity);
		Assert.Equal (Color.green, Area (0).transform.FindChild ("Cube").GetComponent<Renderer> ().material.color);
		Assert.False (sp.busStops [0].activeSelf);
		Assert.True (sp.busStops [1].activeSelf);
		Assert.False (sp.winScreen.activeSelf);
	}

	[Theory]
	[InlineData (90, 0, "Player", true)]
	[InlineData (270, 0, "Player", true)]
	[InlineData (0, 0, "Player", false)]
	[InlineData (90, 1.5f, "Player", false)]
	[InlineData (90, 0, "Untagged", false)]
	[InlineData (0, 0, "Player", false, 300)]
	public void AStopTakesOnlyAnAlignedPlayerInsideItsTolerance (float yaw, float x, string tag, bool parks, float stopYaw = 0) {
		Level.Run (1.1f);
		// With the stop at yaw 0, a Player-tagged body at yaw 90 or 270 parks. Yaw 0, a 1.5 offset
		// along x, another tag, or a stop turned to 300 with the bus at 0 do not.
		Area (0).transform.rotation = Quaternion.Euler (0, stopYaw, 0);
		Body ().gameObject.tag = tag;
		sp.bus.transform.position = Area (0).transform.position + new Vector3 (x, 0, 0);
		sp.bus.transform.rotation = Quaternion.Euler (0, yaw, 0);
		sp.bus.GetComponent<Rigidbody> ().velocity = Vector3.forward;
		// Sixty frames inside the area give any wait the stop needs time to pass. A successful
		// park shows as stop 1 opening.
		for (int i = 0; i < 60; i++) {
			Area (0).SendMessage ("OnTriggerStay", Body ());
			Engine.Frame ();
		}
		Assert.Equal (parks, sp.busStops [1].activeSelf);
	}

	[Fact]
	public void AStopBrakesOnlyBelowMaxSpeedAndReArmsWhenLeft () {
		Level.Run (1.1f);
		var marker = Area (0).transform.FindChild ("BusStopMarker");
		Assert.True (marker.position.y > 0.05f);
		var rb = sp.bus.GetComponent<Rigidbody> ();
		sp.bus.transform.position = Area (0).transform.position;
		sp.bus.transform.rotation = Quaternion.Euler (0, 90, 0);
		// A speed of 5.5 along z is expected to become 5 after one stay, with the marker hidden. A
		// speed of 2.2 is expected to become 2 / 1.5, about 1.333.
		rb.velocity = new Vector3 (0, 0, 5.5f);
		Area (0).SendMessage ("OnTriggerStay", Body ());
		Assert.Equal (5, rb.velocity.z, 3);
		Assert.False (marker.gameObject.activeSelf);
		rb.velocity = new Vector3 (0, 0, 2.2f);
		Area (0).SendMessage ("OnTriggerStay", Body ());
		Assert.Equal (2 / 1.5f, rb.velocity.z, 3);
		// Leaving the area shows the marker again and turns the cube back to red.
		Area (0).SendMessage ("OnTriggerExit", Body ());
		Assert.True (marker.gameObject.activeSelf);
		Assert.Equal (Color.red, Area (0).transform.FindChild ("Cube").GetComponent<Renderer> ().material.color);
	}

	[Fact]
	public void WinningAfterTheLastStopPaysAndOpensTheNextLevel () {
		Loaded ("Level1");
		Database.Instance.GoldRate = 2;
		// With 60 seconds and GoldRate 2, the win is expected to pay and show 200. It should also
		// open Level2 and stop control of the bus.
		sp.time = 60;
		int gold = Database.Instance.Gold;
		Level.Run (1.1f);
		foreach (var stop in sp.busStops)
			Level.Park (sp, stop);
		Assert.True (sp.winScreen.activeSelf);
		Assert.Equal ("200", Text (sp.winScreenGainText));
		Assert.Equal (gold + 200, Database.Instance.Gold);
		Assert.Equal ("Level2", Text (sp.newLevel));
		Assert.True (Database.Instance.CheckLevel ("Level2"));
		Assert.True (BannerView.Last.IsShowing);
		Assert.False (sp.bus.GetComponent<RCC_CarControllerV3> ().canControl);
		// Once the level is won, running past its time must not bring up the lose screen.
		Level.Run (60);
		Assert.False (sp.loseScreen.activeSelf);
	}

	[Theory]
	[InlineData ("FunMap1")]
	[InlineData ("FunMap2")]
	[InlineData ("Unknown")]
	public void WinningOpensNoLevelThatIsBarredLastOrUnknown (string level) {
		Loaded (level);
		var levels = Database.Instance.Levels;
		Level.Run (1.1f);
		foreach (var stop in sp.busStops)
			Level.Park (sp, stop);
		Assert.True (sp.winScreen.activeSelf);
		// For all three names the level list must stay the same and newLevel must show nothing.
		Assert.Equal (levels, Database.Instance.Levels);
		Assert.Equal ("", Text (sp.newLevel));
	}

	[Fact]
	public void HittingAnObstacleLosesTheLevel () {
		// A collision reported to an OnCollideLostGame object loses at once. The crash screen
		// shows a gain of 100, the bus is stopped, the sensor muted and the banner shown.
		var wall = new GameObject ("Wall", typeof (OnCollideLostGame));
		Level.Run (1.1f);
		sp.bus.GetComponent<Rigidbody> ().velocity = Vector3.forward;
		wall.SendMessage ("OnCollisionEnter", new Collision ());
		Assert.True (sp.loseScreen.activeSelf);
		Assert.True (sp.loseScreen.transform.FindChild ("Crash").gameObject.activeSelf);
		Assert.Equal ("100", Text (sp.loseScreenGainText));
		Assert.Equal (Vector3.zero, sp.bus.GetComponent<Rigidbody> ().velocity);
		Assert.True (sp.bus.GetComponentInChildren<SensorScript> ().mute);
		Assert.True (BannerView.Last.IsShowing);
	}

	[Fact]
	public void EachCollisionCostsALifeTwoSecondsApart () {
		// Two lives; the counter reads used over total.
		sp.life = 2;
		Level.Run (2.1f);
		Assert.Equal ("0/2", sp.lifetext.text);
		sp.bus.SendMessage ("OnCollisionEnter", new Collision ());
		// This second hit comes at once and is ignored. A hit 2.1 seconds later counts, and 2 of 2
		// shows the crash screen.
		sp.bus.SendMessage ("OnCollisionEnter", new Collision ());
		Assert.Equal ("1/2", sp.lifetext.text);
		Assert.False (sp.loseScreen.activeSelf);
		Level.Run (2.1f);
		sp.bus.SendMessage ("OnCollisionEnter", new Collision ());
		Assert.Equal ("2/2", sp.lifetext.text);
		Assert.True (sp.loseScreen.transform.FindChild ("Crash").gameObject.activeSelf);
	}

	[Fact]
	public void UsingUpTheTimeLosesAndTheRewardedAdGivesThirtySecondsMore () {
		sp.time = 5;
		// With five seconds the level is still on at 4.9 seconds and lost by 5.1, on the timeout
		// screen.
		Level.Run (4.9f);
		Assert.False (sp.loseScreen.activeSelf);
		Level.Run (0.2f);
		Assert.True (sp.loseScreen.activeSelf);
		Assert.True (sp.loseScreen.transform.FindChild ("TimeOut").gameObject.activeSelf);
		Assert.False (sp.loseScreen.transform.FindChild ("Crash").gameObject.activeSelf);
		// The rewarded ad closes the lose screen, unmutes the sensor and hides the banner. It
		// gives 30 more seconds, so the level is lost between 29.8 and 30.1.
		AdsSystem.Instance.Show ("rewarded");
		Engine.Frame ();
		Assert.False (sp.loseScreen.activeSelf);
		Assert.False (sp.bus.GetComponentInChildren<SensorScript> ().mute);
		Assert.False (BannerView.Last.IsShowing);
		Level.Run (29.8f);
		Assert.False (sp.loseScreen.activeSelf);
		Level.Run (0.3f);
		Assert.True (sp.loseScreen.activeSelf);
	}

	[Fact]
	public void SkippingALevelWinsWithNoMoney () {
		Loaded ("Level1");
		int gold = Database.Instance.Gold;
		Level.Run (1.1f);
		sp.Lose ();
		// Skipping from the lose screen counts as a win that pays 0 gold but still opens Level2.
		sp.SkipLevel ();
		Assert.False (sp.loseScreen.activeSelf);
		Assert.True (sp.winScreen.activeSelf);
		Assert.Equal ("0", Text (sp.winScreenGainText));
		Assert.Equal (gold, Database.Instance.Gold);
		Assert.True (Database.Instance.CheckLevel ("Level2"));
	}

	[Fact]
	public void AFreeMapPaysEachStopAddsTimeAndPicksAnotherStop () {
		// On a free map each park pays 100 gold and adds timeGain: 60 − 1.1 + 20 = 78.9 seconds
		// left. Parking stop 1 reopens stop 0, and no win screen appears.
		sp.isFreeMap = true;
		sp.time = 60;
		sp.timeGain = 20;
		int gold = Database.Instance.Gold;
		Level.Run (1.1f);
		Level.Park (sp, sp.busStops [0]);
		Assert.False (sp.busStops [0].activeSelf);
		Assert.True (sp.busStops [1].activeSelf);
		Assert.Equal (gold + 100, Database.Instance.Gold);
		Assert.InRange (sp.getRemainingTime (), 78, 79);
		Level.Park (sp, sp.busStops [1]);
		Assert.True (sp.busStops [0].activeSelf);
		Assert.False (sp.busStops [1].activeSelf);
		Assert.Equal (gold + 200, Database.Instance.Gold);
		Assert.False (sp.winScreen.activeSelf);
	}

	[Fact]
	public void TheTimeLeftIsShownEachSecondAndHiddenAtZero () {
		var clock = new GameObject ("Clock", typeof (Text), typeof (TimeIndicator));
		clock.GetComponent<TimeIndicator> ().text = clock.GetComponent<Text> ();
		// 70.5 − 1.05 = 69.45 seconds, shown as "1:09". After 72 more seconds the time is gone and
		// the clock hides.
		sp.time = 70.5f;
		Level.Run (1.05f);
		Assert.Equal ("1:09", Text (clock));
		Level.Run (72);
		Assert.False (clock.activeSelf);
	}

	[Fact]
	public void TheArrowPointsAtTheStopUntilTheCameraIsNear () {
		Level.Run (1.1f);
		// The arrow under the camera points at the open stop at yaw 90, and hides once the camera
		// stands on that stop.
		var arrow = sp.camera.transform.FindChild ("arrow");
		Assert.True (arrow.gameObject.activeSelf);
		Assert.Equal (90, arrow.eulerAngles.y, 3);
		sp.camera.transform.position = sp.busStops [0].transform.position;
		Engine.Frame ();
		Assert.False (arrow.gameObject.activeSelf);
	}

	[Fact]
	public void TheStartEngineButtonStartsTheBus () {
		Engine.Frame ();
		// Runs after a frame so the bus exists before its engine is started.
		sp.StartEngine ();
		Assert.True (sp.bus.GetComponent<RCC_CarControllerV3> ().engineRunning);
	}
}
