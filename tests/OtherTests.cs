/*
 * Covers the remaining systems: ads and the remove-ads purchase, quality and language settings,
 * the parking sensor, the quiz, one-time and chance panels, application buttons, and the car
 * camera, shadow and dial. Each component is made on a bare GameObject with only the children and
 * fields it reads. It is then driven with Engine.Frame, Level.Run or direct calls. Ads are checked
 * through BannerView.Last and the InterstitialAd.Shown counter. Market gives components a minimal
 * Marketing to refresh, and Quiz builds a TestSystem that Shown and Click work on.
 */
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class OtherTests : Fresh {
	// A store that reports "removeads" as bought: the paid answer, made by test code only.
	class PaidStore : IStoreController {
		/// <summary>
		/// Each read builds a new collection with one "removeads" product marked as owned.
		/// </summary>
		public ProductCollection products { get { return new ProductCollection (new [] { new Product ("removeads", true) }); } }
		/// <summary>
		/// Does nothing; the one test using this store never buys through it.
		/// </summary>
		public void InitiatePurchase (string productId) { }
	}

	static Marketing Market () {
		var g = new GameObject ("Market", typeof (Marketing));
		// Inactive, with only GoldText set, the one field the tests read back.
		g.SetActive (false);
		g.GetComponent<Marketing> ().GoldText = g.Child ("Gold", typeof (Text)).GetComponent<Text> ();
		return g.GetComponent<Marketing> ();
	}

	[Fact]
	public void AdsShowTheBannerAndInterstitialAndHideThemAll () {
		new GameObject ("Ads", typeof (AdmobAdsSystem));
		Engine.Frame ();
		Assert.True (BannerView.Last.IsShowing);
		// The counter is read before the two shows, so only its rise by 2 is checked.
		int shown = InterstitialAd.Shown;
		var button = new GameObject ("Button", typeof (AdsSystem)).GetComponent<AdsSystem> ();
		button.Show ("interstitial");
		button.Show ("interstitial");
		Assert.Equal (shown + 2, InterstitialAd.Shown);
		button.Hide ("all");
		Assert.False (BannerView.Last.IsShowing);
	}

	[Fact]
	public void WithAdsOffOnlyTheRewardedAdIsShown () {
		// With ads off, banner and interstitial requests are expected to do nothing. The rewarded
		// ad still pays its 100 gold.
		Database.Instance.ADSEnabled = false;
		var ads = new GameObject ("Ads", typeof (AdmobAdsSystem), typeof (RewardedForRealParking));
		var reward = ads.GetComponent<RewardedForRealParking> ();
		reward.reward = 100;
		reward.market = Market ();
		ads.GetComponent<AdmobAdsSystem> ().RewardedBehavior = reward;
		ads.GetComponent<AdmobAdsSystem> ().RewardedEvent = "e5";
		int gold = Database.Instance.Gold, shown = InterstitialAd.Shown;
		Engine.Frame ();
		AdsSystem.Instance.Show ("banner");
		AdsSystem.Instance.Show ("interstitial");
		AdsSystem.Instance.Show ("rewarded");
		Engine.Frame ();
		Assert.False (BannerView.Last.IsShowing);
		Assert.Equal (shown, InterstitialAd.Shown);
		Assert.Equal (gold + 100, Database.Instance.Gold);
	}

	[Fact]
	public void TheStoreRefusesRemoveAdsAndACompletedPurchaseTurnsAdsOff () {
		new GameObject ("Ads", typeof (AdmobAdsSystem));
		var iap = new GameObject ("IAP", typeof (IAPMarketing), typeof (RemoveAdsItem)).GetComponent<IAPMarketing> ();
		Engine.Frame ();
		// Buying through IAPMarketing changes nothing by itself. Only ProcessPurchase of
		// "removeads" turns ads off and hides the banner.
		iap.Buy ("removeads");
		Assert.True (Database.Instance.ADSEnabled);
		Assert.True (BannerView.Last.IsShowing);
		iap.ProcessPurchase (new PurchaseEventArgs (new Product ("removeads", true)));
		Assert.False (Database.Instance.ADSEnabled);
		Assert.False (BannerView.Last.IsShowing);
	}

	[Fact]
	public void AnOwnedRemoveAdsTurnsAdsOffWhenTheStoreIsReady () {
		new GameObject ("Ads", typeof (AdmobAdsSystem));
		var iap = new GameObject ("IAP", typeof (IAPMarketing), typeof (RemoveAdsItem)).GetComponent<IAPMarketing> ();
		Engine.Frame ();
		Assert.True (Database.Instance.ADSEnabled);
		// A store that already reports "removeads" as owned turns ads off as soon as it is
		// initialized.
		iap.OnInitialized (new PaidStore (), null);
		Assert.False (Database.Instance.ADSEnabled);
		Assert.False (BannerView.Last.IsShowing);
	}

	[Fact]
	public void QualityFiveTurnsOnTheLensAndEachLodMaterialFollows () {
		var lens = new GameObject ("Camera", typeof (LensDirtiness)).GetComponent<LensDirtiness> ();
		var lod = new GameObject ("Tree", typeof (MeshRenderer), typeof (LODMaterial)).GetComponent<LODMaterial> ();
		lod.materials = new [] { new Material { name = "low" }, new Material { name = "mid" }, new Material { name = "high" } };
		// Quality 1 picks the material at index 1 and leaves the lens off. Quality 5 turns the
		// lens on and picks index 2, with no frame in between.
		Database.Instance.QualityLevel = 1;
		Engine.Frame ();
		Assert.False (lens.enabled);
		Assert.Equal ("mid", lod.GetComponent<Renderer> ().material.name);
		Database.Instance.QualityLevel = 5;
		Assert.True (lens.enabled);
		Assert.Equal ("high", lod.GetComponent<Renderer> ().material.name);
	}

	[Fact]
	public void TheLanguageTableTranslatesEveryTextAndSwitchesBack () {
		Database.Instance.Lang = 2;
		var ui = new GameObject ("UI", typeof (Dil));
		var dil = ui.GetComponent<Dil> ();
		// Reads the table from Dil.csv beside the test binaries.
		dil.csvFile = new TextAsset (File.ReadAllText (Path.Combine (System.AppContext.BaseDirectory, "Dil.csv")));
		var play = ui.Child ("Play", typeof (Text)).GetComponent<Text> ();
		play.text = "Play";
		play.fontSize = 20;
		var win = ui.Child ("Win", typeof (Text));
		win.GetComponent<Text> ().text = "You Win";
		// Inactive texts are expected to be translated too.
		win.SetActive (false);
		Engine.Frame ();
		// Language 2 translates the texts and changes the font size from 20 to 16. SetLang(0)
		// restores the text and the size and stores 0.
		Assert.Equal ("Oyna", play.text);
		Assert.Equal (16, play.fontSize);
		Assert.Equal ("Kazandın", win.GetComponent<Text> ().text);
		dil.SetLang (0);
		Assert.Equal ("Play", play.text);
		Assert.Equal (20, play.fontSize);
		Assert.Equal (0, Database.Instance.Lang);
	}

	[Fact]
	public void ALanguageRowWithAnotherColumnCountThrows () {
		// The first row has three '@'-separated fields and the second two, so the first frame
		// throws UnityException.
		new GameObject ("UI", typeof (Dil)).GetComponent<Dil> ().csvFile = new TextAsset ("Play@Play@Oyna\nBuy@Buy\n");
		Assert.Throws<UnityException> (() => Engine.Frame ());
	}

	static SensorScript Sensor (float obstacleZ) {
		Level.RegisterBusses ();
		// Spawns the first bus prefab and places a wall at obstacleZ along z. The wall is reported
		// to the bus's sensor, then a frame lets the sensor react.
		var sensor = Object.Instantiate ((GameObject)Resources.Load ("golf")).GetComponentInChildren<SensorScript> ();
		var wall = new GameObject ("Wall", typeof (Collider));
		wall.transform.position = new Vector3 (0, 0, obstacleZ);
		Engine.Frame ();
		sensor.gameObject.SendMessage ("OnTriggerStay", wall.GetComponent<Collider> ());
		Engine.Frame ();
		return sensor;
	}

	[Theory]
	[InlineData (5.8f, 0)]
	[InlineData (6.2f, 1)]
	[InlineData (7, -1)]
	public void TheSensorBeepsTheLevelThatFitsTheDistance (float obstacleZ, int level) {
		// At 5.8 only level 0 plays, at 6.2 only level 1, and at 7 neither.
		var sensor = Sensor (obstacleZ);
		for (int i = 0; i < 2; i++)
			Assert.Equal (i == level, sensor.levels [i].AS.isPlaying);
	}

	[Fact]
	public void TheSensorIsSilentWhenMutedOrSwitchedOff () {
		var sensor = Sensor (5.8f);
		var button = new GameObject ("SensorLock", typeof (SensorLock)).GetComponent<SensorLock> ();
		button.On = button.gameObject.Child ("On");
		button.Off = button.gameObject.Child ("Off");
		// Muting stops the beep and unmuting brings it back. SensorLock.Switch silences it as well
		// and swaps its On and Off objects.
		sensor.mute = true;
		Engine.Frame ();
		Assert.False (sensor.levels [0].AS.isPlaying);
		sensor.mute = false;
		Engine.Frame ();
		Assert.True (sensor.levels [0].AS.isPlaying);
		button.Switch ();
		Engine.Frame ();
		Assert.False (sensor.levels [0].AS.isPlaying);
		Assert.True (button.Off.activeSelf && !button.On.activeSelf);
	}

	static TestSystem Quiz () {
		var quiz = new GameObject ("Quiz", typeof (TestSystem)).GetComponent<TestSystem> ();
		// Three questions, each with a Right and a Wrong button, while QuestionCount asks for two.
		for (int i = 0; i < 3; i++) {
			var question = quiz.gameObject.Child ("Question" + i);
			question.Child ("Right", typeof (Image), typeof (Button), typeof (TestSystemTrueAnswer));
			question.Child ("Wrong", typeof (Image), typeof (Button), typeof (TestSystemFalseAnswer));
		}
		var ui = new GameObject ("UI");
		quiz.trueMenu = ui.Child ("True");
		quiz.falseMenu = ui.Child ("False");
		quiz.winMenu = ui.Child ("Win");
		quiz.gain = ui.Child ("Gold", typeof (Text)).GetComponent<Text> ();
		quiz.gain2 = ui.Child ("Pearl", typeof (Text)).GetComponent<Text> ();
		quiz.QuestionLabel = ui.Child ("Label", typeof (Text)).GetComponent<Text> ();
		quiz.market = Market ();
		quiz.QuestionCount = 2;
		quiz.Gold = 100;
		quiz.Pearl = 10;
		Engine.Frame ();
		return quiz;
	}

	static GameObject Shown (TestSystem quiz) {
		// The first active question, or null.
		foreach (Transform question in quiz.transform)
			if (question.gameObject.activeSelf)
				return question.gameObject;
		return null;
	}

	static void Click (TestSystem quiz, string answer) {
		// Presses the answer by invoking its onClick, as a tap would.
		Shown (quiz).transform.FindChild (answer).GetComponent<Button> ().onClick.Invoke ();
	}

	[Fact]
	public void RightAnswersGoOnAndTheLastOneWinsGoldAndPearls () {
		Database.Instance.GoldRate = 2;
		var quiz = Quiz ();
		int gold = Database.Instance.Gold, pearl = Database.Instance.Pearl;
		Assert.Equal ("1 / 2", quiz.QuestionLabel.text);
		Click (quiz, "Right");
		// Clicked right after Right, this is expected to be ignored. The true menu shows after
		// 0.35 seconds, and the false menu stays hidden three seconds on.
		Click (quiz, "Wrong");
		Level.Run (0.35f);
		Assert.True (quiz.trueMenu.activeSelf);
		Level.Run (3);
		Assert.False (quiz.falseMenu.activeSelf);
		quiz.NextQuestion ();
		Engine.Frame ();
		Assert.Equal ("2 / 2", quiz.QuestionLabel.text);
		Click (quiz, "Right");
		Level.Run (0.35f);
		Assert.True (quiz.winMenu.activeSelf);
		Assert.False (quiz.trueMenu.activeSelf);
		// The win pays Gold × GoldRate = 100 × 2 = 200 while gain shows 100. Pearl is paid
		// unchanged and the market's gold text is refreshed.
		Assert.Equal (gold + 200, Database.Instance.Gold);
		Assert.Equal (pearl + 10, Database.Instance.Pearl);
		Assert.Equal ("100", quiz.gain.text);
		Assert.Equal (Database.Instance.Gold.ToString ("0,0"), quiz.market.GoldText.text);
	}

	[Fact]
	public void AWrongAnswerShowsTheFalseMenuWithTheRightAnswerMarked () {
		var quiz = Quiz ();
		var question = Shown (quiz);
		Click (quiz, "Wrong");
		// The false menu is hidden at 2.9 seconds and shown at 3.1. The right answer is tinted
		// green and the wrong one red, each with alpha lowered by 0.6.
		Level.Run (2.9f);
		Assert.False (quiz.falseMenu.activeSelf);
		Level.Run (0.2f);
		Assert.True (quiz.falseMenu.activeSelf);
		Assert.Equal (Color.green - new Color (0, 0, 0, 0.6f), question.transform.FindChild ("Right").GetComponent<Image> ().color);
		Assert.Equal (Color.red - new Color (0, 0, 0, 0.6f), question.transform.FindChild ("Wrong").GetComponent<Image> ().color);
		// NextQuestion after a wrong answer closes the menu and keeps the same question on show.
		quiz.NextQuestion ();
		Assert.False (quiz.falseMenu.activeSelf);
		Assert.True (question.activeSelf);
	}

	[Fact]
	public void ShowOneTimeShowsOnlyTheFirstTime () {
		var first = new GameObject ("Tip", typeof (ShowOneTime));
		first.GetComponent<ShowOneTime> ().UniqueId = "tip";
		Engine.Frame ();
		Assert.True (first.activeSelf);
		// Engine.Clear empties the scene but leaves PlayerPrefs. A new panel with the same
		// UniqueId is therefore expected to hide itself.
		Engine.Clear ();
		var again = new GameObject ("Tip", typeof (ShowOneTime));
		again.GetComponent<ShowOneTime> ().UniqueId = "tip";
		Engine.Frame ();
		Assert.False (again.activeSelf);
	}

	[Fact]
	public void ShowChanceHidesTheChildrenWhenTheRollFails () {
		var offer = new GameObject ("Offer", typeof (ShowChance));
		// With chancePercent 0 the roll is expected to fail, hiding the children.
		offer.GetComponent<ShowChance> ().chancePercent = 0;
		var gift = offer.Child ("Gift");
		Engine.Frame ();
		Assert.False (gift.activeSelf);
	}

	[Fact]
	public void ApplicationButtonsOpenAUrlLoadASceneAndQuit () {
		var kit = new GameObject ("Kit", typeof (ApplicationKit)).GetComponent<ApplicationKit> ();
		// The three buttons are checked through Application.openedURL, SceneManager.loadedScene
		// and Application.quit.
		kit.OpenURL ("https://example.com/game");
		Assert.Equal ("https://example.com/game", Application.openedURL);
		kit.LoadScene ("Level2");
		Assert.Equal ("Level2", SceneManager.loadedScene);
		kit.ExitApplication ();
		Assert.True (Application.quit);
	}

	[Fact]
	public void TheCameraSpinsTheShadowLiesFlatAndTheDialShowsKmh () {
		var car = new GameObject ("Car", typeof (Rigidbody), typeof (RCC_CarControllerV3));
		var shadow = car.Child ("Shadow", typeof (RCC_ShadowRotConst)).transform;
		var dial = car.Child ("Dial", typeof (RCC_SpeedOMeterDial)).transform;
		var cam = new GameObject ("Cam", typeof (GRCamRotate)).transform;
		// Car yaw 30°: the shadow's up vector has x = sin 30° = 0.5 and its forward points
		// straight down, whatever the car's pitch. After ten frames the camera has turned to yaw
		// 3.
		car.transform.rotation = Quaternion.Euler (10, 30, 0);
		car.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 10);
		for (int i = 0; i < 10; i++)
			Engine.Frame ();
		Assert.Equal (3, cam.eulerAngles.y, 3);
		Assert.Equal (-1, (shadow.rotation * Vector3.forward).y, 3);
		Assert.Equal (0.5f, (shadow.rotation * Vector3.up).x, 3);
		// At 10 m/s the dial reads 324 degrees. After one frame at 20 m/s under MPH, it is
		// expected to read 324 once units are back to KMH.
		Assert.Equal (324, dial.localRotation.eulerAngles.z, 2);
		RCC_Settings.Instance.units = RCC_Settings.Units.MPH;
		car.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 20);
		Engine.Frame ();
		RCC_Settings.Instance.units = RCC_Settings.Units.KMH;
		Assert.Equal (324, dial.localRotation.eulerAngles.z, 2);
	}
}
