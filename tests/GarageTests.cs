/*
 * Drives the garage, shop and reward components against a built scene, then checks what lands in
 * Database.Instance and on screen. Garage fills a Marketing's UI fields by reflection. Each test
 * then calls browse, buy, select and material methods in the order a player would, reading the bus
 * on show through Shown and the body material through Paint. Every test inherits Fresh, so it
 * starts from default saved data; all of them share the Database singleton.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests : Fresh {
	// The garage scene: Marketing with its buttons, panels, texts, bars and material panels.
	public static Marketing Garage () {
		// Runs before the loops below, which walk GameConfigs.Busses to make one child per bus.
		Level.RegisterBusses ();
		var m = new GameObject ("Garage", typeof (Marketing)).GetComponent<Marketing> ();
		var ui = new GameObject ("UI");
		// Each public field gets an object named after it. A GameObject field gets the child
		// itself, a Text field gets the Text on a "Value" grandchild, and a Transform field gets a
		// holder with one child per bus name, so speedBars holds one bar per bus. Fields of other
		// types stay unset.
		foreach (var f in typeof (Marketing).GetFields ())
			if (f.FieldType == typeof (GameObject))
				f.SetValue (m, ui.Child (f.Name));
			else if (f.FieldType == typeof (Text))
				f.SetValue (m, ui.Child (f.Name).Child ("Value", typeof (Text)).GetComponent<Text> ());
			else if (f.FieldType == typeof (Transform)) {
				var bars = ui.Child (f.Name);
				foreach (var bus in GameConfigs.Busses)
					bars.Child (bus);
				f.SetValue (m, bars.transform);
			}
		// Each bus gets a panel under MaterialPanel with "colors" and "textures" children, which
		// the material test looks up by name.
		foreach (var bus in GameConfigs.Busses) {
			m.MaterialPanel.Child (bus).Child ("colors");
			m.MaterialPanel.transform.FindChild (bus).gameObject.Child ("textures");
		}
		// Hidden here so that a refused purchase shows up as it turning active.
		m.nomoney.SetActive (false);
		Engine.Frame ();
		return m;
	}

	/// <summary>
	/// Name of the first active speed bar, taken as the bus on show; null when none is active.
	/// </summary>
	static string Shown (Marketing m) {
		foreach (Transform bar in m.speedBars)
			if (bar.gameObject.activeSelf)
				return bar.gameObject.name;
		return null;
	}

	static string Paint () { return Object.FindObjectOfType<MaterialLoader> ().busBody.GetComponent<Renderer> ().material.name; }

	[Fact]
	public void TheGarageShowsBrowsesBuysAndSelectsBusses () {
		var db = Database.Instance;
		var m = Garage ();
		// The first bus is current, so no Select button is offered. The "0,0" format pads small
		// values to two digits, so 5 reads "05".
		Assert.Equal ("golf", Shown (m));
		Assert.Equal (db.Gold.ToString ("0,0"), m.GoldText.text);
		Assert.False (m.SelectButton.activeSelf);
		m.NextBus ();
		Assert.Equal ("subaru", Shown (m));
		Assert.True (m.SelectButton.activeSelf);
		// The third bus is not owned, so it shows its price with a Buy button and the gold icon.
		m.NextBus ();
		Assert.Equal ("20,000", m.PriceText.text);
		Assert.True (m.BuyButton.activeSelf && m.GoldIcon.activeSelf);
		// Exactly the 20,000 price: the purchase leaves 0 gold and makes the new bus current at
		// index 2.
		db.Gold = 20000;
		m.Buy ();
		Assert.Equal (0, db.Gold);
		Assert.Equal (2, db.CurrentBus);
		Assert.False (m.BuyButton.activeSelf || m.SelectButton.activeSelf);
		m.BackBus ();
		m.Select ();
		Assert.Equal (1, db.CurrentBus);
		// With no call on the market, the new gold is expected on screen after ten seconds of
		// play.
		db.Gold = 1234;
		Level.Run (10);
		Assert.Equal ("1,234", m.GoldText.text);
	}

	[Fact]
	public void ABusIsBoughtWithPearlsOrRefusedWithoutEnoughMoney () {
		var db = Database.Instance;
		var m = Garage ();
		// The fourth bus is priced in pearls. 299 is one short of the 300 it costs, so Buy shows
		// nomoney and changes nothing.
		db.Pearl = 299;
		for (int i = 0; i < 3; i++)
			m.NextBus ();
		Assert.True (m.PearlIcon.activeSelf);
		m.Buy ();
		Assert.True (m.nomoney.activeSelf);
		Assert.Equal (299, db.Pearl);
		Assert.False (db.CheckBus ("coach"));
		db.Pearl = 300;
		m.Buy ();
		Assert.Equal (0, db.Pearl);
		Assert.True (db.CheckBus ("coach"));
		Assert.Equal (3, db.CurrentBus);
	}

	[Fact]
	public void BrowsingStopsAtBothEndsAndASpecialCarIsNotForSale () {
		var m = Garage ();
		((GameObject)Resources.Load ("coach")).AddComponent<CarIsSpecial> ();
		m.BackBus ();
		Assert.Equal ("golf", Shown (m));
		// Going back from the first bus stays put, and five steps forward still end on the last
		// bus. That bus, being special, shows no price and no Buy button.
		for (int i = 0; i < 5; i++)
			m.NextBus ();
		Assert.Equal ("coach", Shown (m));
		Assert.False (m.BuyButton.activeSelf);
		Assert.True (m.SpecialCarText.activeSelf);
		Assert.Equal ("", m.PriceText.text);
	}

	[Fact]
	public void AMaterialIsPricedFromTheBusThenBoughtAndSelected () {
		var db = Database.Instance;
		db.addBus ("citybus");
		db.CurrentBus = 2;
		var m = Garage ();
		m.ShowColors ();
		var panel = m.MaterialPanel.transform.FindChild ("citybus");
		Assert.True (panel.FindChild ("colors").gameObject.activeSelf);
		Assert.False (panel.FindChild ("textures").gameObject.activeSelf);
		Assert.False (m.MaterialPanel.transform.FindChild ("golf").gameObject.activeSelf);
		// A texture previews on the body at once with its price. Choosing a color then changes the
		// price from 10,000$ to 5,000$.
		m.SelectTexture (0);
		Assert.Equal ("10,000$", m.PriceText.text);
		Assert.Equal ("stripes", Paint ());
		m.SelectColor (1);
		Assert.Equal ("5,000$", m.PriceText.text);
		// Exactly the color's price: the purchase leaves 0 gold, stores material index 1 and
		// closes the panel.
		db.Gold = 5000;
		m.Buy ();
		Assert.Equal (0, db.Gold);
		Assert.Equal (1, db.CurrentBusMaterialIndex);
		Assert.False (m.MaterialPanel.activeSelf);
		m.SelectColor (0);
		m.Back ();
		Assert.Equal ("red", Paint ());
		Engine.Press (KeyCode.E);
		Engine.Frame ();
		Assert.Equal ("stripes", Paint ());
	}

	[Fact]
	public void ANewVersionKeepsGoldPearlsBussesAndLevels () {
		var db = Database.Instance;
		int gold = db.Gold, pearl = db.Pearl;
		db.Gold = 7;
		db.Pearl = 3;
		db.addBus ("citybus");
		db.addLevel ("Level2");
		// Fresh set Application.version to "1.0". Changing it before the garage is built is
		// expected to keep every saved value and store "2.0".
		Application.version = "2.0";
		Garage ();
		Assert.Equal (gold + 7, db.Gold);
		Assert.Equal (pearl + 3, db.Pearl);
		Assert.True (db.CheckBus ("citybus") && db.CheckLevel ("Level2"));
		Assert.Equal ("2.0", db.Version);
	}

	[Fact]
	public void TheChosenTexturePaintsBodyAndDoors () {
		Level.RegisterBusses ();
		var loader = Object.Instantiate ((GameObject)Resources.Load ("golf")).GetComponent<MaterialLoader> ();
		loader.isTexture = true;
		loader.LoadMaterial ();
		Assert.Equal ("stripes", loader.busBody.GetComponent<Renderer> ().material.name);
		Assert.Equal ("stripes", loader.busDoors [0].GetComponent<Renderer> ().material.name);
	}

	[Fact]
	public void FunMapsAreSoldForTheirPrice () {
		var db = Database.Instance;
		// 1000 is the price. 999 is refused with nomoney; exactly 1000 opens "FunMap2", leaves 0
		// gold and hides the seller.
		var seller = new GameObject ("Seller", typeof (FunMapSeller)).GetComponent<FunMapSeller> ();
		seller.nomoney = new GameObject ("NoMoney");
		seller.nomoney.SetActive (false);
		seller.price = 1000;
		db.Gold = 999;
		seller.Buy ();
		Assert.True (seller.nomoney.activeSelf);
		Assert.False (db.CheckLevel ("FunMap2"));
		db.Gold = 1000;
		seller.Buy ();
		Assert.True (db.CheckLevel ("FunMap2"));
		Assert.Equal (0, db.Gold);
		Assert.False (seller.gameObject.activeSelf);
	}

	[Fact]
	public void AFreeMapNeedsItsLevelOpenAndItsPrice () {
		var db = Database.Instance;
		// Refused while Level2 is closed and again at 4999 gold; accepted at 5000, which it takes
		// in full.
		Assert.False (db.addFreeMap ("FreeMap1"));
		db.addLevel ("Level2");
		db.Gold = 4999;
		Assert.False (db.addFreeMap ("FreeMap1"));
		db.Gold = 5000;
		Assert.True (db.addFreeMap ("FreeMap1"));
		Assert.Equal (0, db.Gold);
		Assert.True (db.CheckHadFreeMap ("FreeMap1"));
	}

	[Theory]
	[InlineData (1, 1, 1)]
	[InlineData (4, 1, 4)]
	[InlineData (5, 1, 0)]
	[InlineData (3, 2, 0)]
	[InlineData (0, 0, -1)]
	public void TheDailyRewardFollowsTheStreak (int streakStart, int lastGiven, int day) {
		var db = Database.Instance;
		// Counts whole days since DateTime's zero point. Rows set DailyRewardDay streakStart days
		// back and DailyRewardGiven lastGiven days back. Expected results: (1,1) gives day 1, 20
		// gold; (4,1) gives day 4, the bus; (5,1) and (3,2) start over at day 0, 10 gold; (0,0)
		// hides the panel and pays nothing.
		int today = (int)(System.DateTime.Now.Ticks / System.TimeSpan.TicksPerDay);
		db.DailyRewardDay = today - streakStart;
		db.DailyRewardGiven = today - lastGiven;
		int gold = db.Gold;
		var panel = new GameObject ("Daily", typeof (DailyRewardSystem));
		var daily = panel.GetComponent<DailyRewardSystem> ();
		// One button per day index 0 to 4; only today's index should be interactable.
		daily.buttons = new Button [5];
		for (int i = 0; i < 5; i++)
			daily.buttons [i] = panel.Child ("Day" + i, typeof (Button)).GetComponent<Button> ();
		daily.day1_reward = 10;
		daily.day2_reward = 20;
		daily.day3_reward = 30;
		daily.day4_reward = 40;
		daily.big_reward = "citybus";
		Engine.Frame ();
		Assert.Equal (day >= 0, panel.activeSelf);
		for (int i = 0; i < 5; i++)
			Assert.Equal (i == day, daily.buttons [i].interactable);
		// Days 0 to 3 pay 10 × (day + 1) gold; day 4 pays the big_reward bus instead.
		Assert.Equal (gold + (day >= 0 && day < 4 ? 10 * (day + 1) : 0), db.Gold);
		Assert.Equal (day == 4, db.CheckBus ("citybus"));
	}

	[Fact]
	public void ARewardedAdPaysGoldAndPearlsTimesTheRates () {
		var db = Database.Instance;
		var m = Garage ();
		var ads = new GameObject ("Ads", typeof (AdmobAdsSystem), typeof (RewardedForRealParking));
		var reward = ads.GetComponent<RewardedForRealParking> ();
		reward.reward = 100;
		reward.rewardPearl = 5;
		reward.market = m;
		ads.GetComponent<AdmobAdsSystem> ().RewardedBehavior = reward;
		ads.GetComponent<AdmobAdsSystem> ().RewardedEvent = "e5";
		// Rates multiply the payout: 100 gold × 2 = 200 and 5 pearls × 3 = 15. The market's gold
		// text shows the new total.
		db.GoldRate = 2;
		db.PearlRate = 3;
		int gold = db.Gold, pearl = db.Pearl;
		Engine.Frame ();
		AdsSystem.Instance.Show ("rewarded");
		Engine.Frame ();
		Assert.Equal (gold + 200, db.Gold);
		Assert.Equal (pearl + 15, db.Pearl);
		Assert.Equal (db.Gold.ToString ("0,0"), m.GoldText.text);
	}

	[Fact]
	public void TheVoteGiftPaysOnce () {
		var gift = new GameObject ("Vote", typeof (WarningGift)).GetComponent<WarningGift> ();
		gift.GiftPrice = 50;
		int gold = Database.Instance.Gold;
		gift.Gift ();
		// The second call pays nothing.
		gift.Gift ();
		Assert.Equal (gold + 50, Database.Instance.Gold);
	}

	[Fact]
	public void ThePearlCountIsShownEachSecond () {
		var text = new GameObject ("Pearls", typeof (Text), typeof (PearlIndicator)).GetComponent<Text> ();
		Database.Instance.Pearl = 5;
		Engine.Frame ();
		Assert.Equal ("05", text.text);
		Database.Instance.Pearl = 1234;
		// After one second the indicator shows the new count.
		Level.Run (1);
		Assert.Equal ("1,234", text.text);
	}

	[Fact]
	public void SavedDataKeepsArraysAndResetsToDefaults () {
		var db = Database.Instance;
		Assert.Equal (new [] { "golf", "subaru" }, db.Busses);
		// addBus returns false for a bus already owned and leaves the stored "Busses" array as it
		// was.
		Assert.True (db.addBus ("coach"));
		Assert.False (db.addBus ("coach"));
		Assert.Equal (new [] { "golf", "subaru", "coach" }, PlayerPrefsArray.GetString ("Busses"));
		db.Gold = 5;
		db.ADSEnabled = false;
		// Reset restores the default busses and levels, zero gold and pearls, and turns ads back
		// on.
		db.Reset ();
		Assert.Equal (new [] { "golf", "subaru" }, db.Busses);
		Assert.Equal (new [] { "FunMap1" }, db.Levels);
		Assert.Equal (0, db.Gold);
		Assert.Equal (0, db.Pearl);
		Assert.True (db.ADSEnabled);
	}
}
