/*
 * Runs the garage screen, which previews one bus prefab on a platform and lets the player page
 * through buses, preview colors or textures, and buy or select them against the Database. The Show
 * methods load the preview through LoadBus and set buyed, materialBuyed, price and isPearl. Buy
 * and Select then read that state, so a Show call has to come before either of them.
 */
using UnityEngine;
using UnityEngine.UI;
public class  Marketing: MonoBehaviour {
	public int selectedBusIndex;

	public int selectedMaterialIndex;
	public bool selectedIsTexture;
	public GameObject Platform;
	public GameObject SelectButton;
	public GameObject BuyButton;
	public GameObject SpecialCarText;
	public GameObject ChangeColor;
	public GameObject ChangeTexture;
	public GameObject GoldIcon;
	public GameObject PearlIcon;
	public GameObject nomoney;
	public Transform speedBars;
	public Transform accBars;
	public Transform controlBars;
	float price;
	bool _isPearl;
	/// <summary>
	/// Swaps the visible currency icon; Buy reads the same flag to charge pearls instead of gold.
	/// </summary>
	public bool isPearl {
		get { return _isPearl; }
		set {
			Debug.Log (value);
			GoldIcon.SetActive (!value);
			PearlIcon.SetActive (value);

			_isPearl = value;
		}
	}
	public Text GoldText;
	public Text PriceText;
	public GameObject MaterialPanel;
	public Vector3 offset = new Vector3 (0, 2, 0);
	GameObject bus;
	Database db;
	/// <summary>
	/// Overwritten by the Show methods for whatever is previewed; Select needs both true before it
	/// saves anything.
	/// </summary>
	bool buyed=true;
	bool materialBuyed=true;
	public bool resetDB;
	void Start () {
		db = Database.Instance;
		// When set in the inspector, Start wipes the saved database before the version check.
		if (resetDB) {
			db.Reset ();
		
		}
		// On a version change, balances, owned buses and unlocked levels are read out, the
		// database is reset, and they are written back; only what is copied here survives.
		if (db.Version!= Application.version  ) {
			int gold = db.Gold;
			int pearl = db.Pearl;
			string [] busses = db.Busses;
			string [] levels = db.Levels;
			db.Reset ();
			db.Gold += gold;
			db.Pearl += pearl;

			foreach (var item in busses) {
				db.addBus (item);
			}

			foreach (var item in levels) {
				db.addLevel (item);
			}
		
		
		}

		LoadCurrentBus ();
		// Refreshes the gold label now and every 10 seconds, so gold changed elsewhere shows up
		// here within that interval.
		InvokeRepeating ("UpdateGoldText", 0, 10);    
	}
	int matIndex=0;
	bool matIsTexture=false;
	void Update()
	{
		// Shortcut keys change only the preview's material index and color/texture mode; selected
		// fields, price and buy state stay as they were.
		if(Input.GetKeyDown(KeyCode.Q))
		{
			matIndex ++;
			LoadBus (selectedBusIndex, matIndex,matIsTexture);
		}
		if(Input.GetKeyDown(KeyCode.W))
		{
			matIndex --;
			LoadBus (selectedBusIndex, matIndex,matIsTexture);
		}
		if(Input.GetKeyDown(KeyCode.E))
		{
			matIsTexture = !matIsTexture;
			LoadBus (selectedBusIndex, matIndex,matIsTexture);
		}
	}
	/// <summary>
	/// Runs after Update so the preview follows the platform's final position and rotation each
	/// frame, lifted by offset (2 units up by default).
	/// </summary>
	void LateUpdate () {
		if (bus != null) {
			bus.transform.position = Platform.transform.position + offset;
			bus.transform.rotation = Platform.transform.rotation;

		}
	} 
	public void UpdateGoldText()
	{
		// The 0,0 pattern groups thousands, so 12500 shows as 12,500 when the culture's group
		// separator is a comma.
		GoldText.text=string.Format("{0:0,0}",Database.Instance.Gold);
	}
	public void LoadCurrentBus()
	{
		selectedBusIndex = Database.Instance.CurrentBus; 
		selectedMaterialIndex= Database.Instance.CurrentBusMaterialIndex;
		selectedIsTexture= Database.Instance.CurrentBusMaterialIsTexture;
		ShowBusWithMaterial (selectedBusIndex, selectedMaterialIndex, selectedIsTexture);
	}
	public void LoadBus(int index,int matIndex, bool isTexture)
	{
		Debug.Log ("Loading bus : " + index + " "+ matIndex+" "+ isTexture);
		if (bus != null) {
			Destroy (bus);

		}
		// GameConfigs.Busses holds Resources prefab names; the same name also picks the stat bars
		// and the material panel.
		bus = Instantiate (Resources.Load (GameConfigs.Busses [index]) as GameObject);
		var materialloader= bus.GetComponent<MaterialLoader> ();
		if (materialloader != null) {
			materialloader.currentMaterialIndex = matIndex;
			materialloader.isTexture = isTexture;
			materialloader.LoadMaterial ();
		}

		// Gravity off and position frozen stop physics moving the preview, so LateUpdate alone
		// places it.
		bus.GetComponent<Rigidbody> ().useGravity=false;
		bus.GetComponent<Rigidbody> ().constraints=RigidbodyConstraints.FreezePosition;
		UpdateUI (GameConfigs.Busses [index]);


	}
	public void ShowMaterial(int index, int matIndex,bool isTexture)
	{

		selectedBusIndex = index;
		selectedMaterialIndex = matIndex;
		selectedIsTexture = isTexture;
		LoadBus (index, matIndex, isTexture);
		// Materials already owned can be selected straight away and show no price.
		if (db.IsBusMaterialInInventory (index, isTexture,matIndex)) {
			materialBuyed = true;
			SelectButton.SetActive (true);
			BuyButton.SetActive (false);
			PriceText.text = string.Empty;
			PriceText.gameObject.transform.parent.gameObject.SetActive (false);


		} else {
			Debug.Log (GameConfigs.texturePriceRate);
			Debug.Log (GameConfigs.colorPriceRate);
			// Materials are always priced in gold.
			isPearl = false;
			if (isTexture) {
				// Price scales the bus price by a rate, e.g. a 1000 bus with a rate of 2 costs
				// 2000.
				price = GameConfigs.BusPrices [index] * GameConfigs.texturePriceRate;
			} else {
				price = GameConfigs.BusPrices [index] * GameConfigs.colorPriceRate;
			
			}


			PriceText.text = string.Format("{0:0,0}",price)+"$";
			PriceText.gameObject.transform.parent.gameObject.SetActive (true);
			materialBuyed = false;
			SelectButton.SetActive (false);
			BuyButton.SetActive (true);
			ChangeColor.SetActive (false);
			ChangeTexture.SetActive (false);

		}

	}
	public void ShowBusWithMaterial(int index, int matIndex,bool isTexture)
	{

		selectedBusIndex = index;
		selectedMaterialIndex = matIndex;
		selectedIsTexture = isTexture;
		LoadBus (index, matIndex, isTexture);
		buyed = db.CheckBus (GameConfigs.Busses [index]);
		if (buyed) {
			PriceText.text = string.Empty;
			PriceText.gameObject.transform.parent.gameObject.SetActive (false);
			SelectButton.SetActive (!(db.CurrentBus == index));
			BuyButton.SetActive (false);
			// Color and texture buttons appear only for prefabs that carry a MaterialLoader.
			if (bus.GetComponent<MaterialLoader> () != null) {
				ChangeColor.SetActive (true);
				ChangeTexture.SetActive (true);
			}else {
				ChangeColor.SetActive (false);
				ChangeTexture.SetActive (false);
			}
		} else {
			// A nonzero pearl price makes the bus a pearl purchase; otherwise its gold price
			// applies.
			isPearl = (GameConfigs.BusPearlPrices [index] != 0);
			if (isPearl) {
				price = GameConfigs.BusPearlPrices [index];
			} else {
				price = GameConfigs.BusPrices [index];


			}
			PriceText.gameObject.transform.parent.gameObject.SetActive (true);
			PriceText.text = string.Format("{0:0,0}",price);
			SelectButton.SetActive (false);
			BuyButton.SetActive (true);
			ChangeColor.SetActive (false);
			ChangeTexture.SetActive (false);

		}


	}
	void ShowBus(int index)
	{
		LoadBus (index,0,false);
		// The browsed bus always starts on color 0, which counts as owned, so Select can save an
		// owned bus without buying a material.
		selectedMaterialIndex = 0;
		selectedIsTexture = false;
		buyed = db.CheckBus (GameConfigs.Busses [index]);
		materialBuyed = true;
		SpecialCarText.SetActive (false);
		if (buyed) {
			PriceText.text = string.Empty;
			isPearl = false;

			PriceText.gameObject.transform.parent.gameObject.SetActive (false);
			SelectButton.SetActive (!(db.CurrentBus == index));
			BuyButton.SetActive (false);
			if (bus.GetComponent<MaterialLoader> () != null) {
				ChangeColor.SetActive (true);
				ChangeTexture.SetActive (true);
			}else {
				ChangeColor.SetActive (false);
				ChangeTexture.SetActive (false);
			}
		} else {

			isPearl = (GameConfigs.BusPearlPrices [index] != 0);
			if (isPearl) {
				price = GameConfigs.BusPearlPrices [index];
			} else {
				price = GameConfigs.BusPrices [index];


			}
			PriceText.text = string.Format("{0:0,0}",price);
			PriceText.gameObject.transform.parent.gameObject.SetActive (true);
			SelectButton.SetActive (false);
			// A bus with a CarIsSpecial component cannot be bought here: buy button, price and
			// both currency icons are hidden and SpecialCarText shows.
			if (bus.GetComponent<CarIsSpecial> () == null) {

				BuyButton.SetActive (true);
			} else {
				BuyButton.SetActive (false);
				PriceText.text = string.Empty;
				SpecialCarText.SetActive (true);
				GoldIcon.SetActive (false);
				PearlIcon.SetActive (false);
			}

			ChangeColor.SetActive (false);
			ChangeTexture.SetActive (false);
		
		}
	
	}
	public void NextBus()
	{
		// Paging stops at the first and last bus instead of wrapping.
		if (selectedBusIndex != GameConfigs.Busses.Length-1) {
			selectedBusIndex += 1;
			ShowBus (selectedBusIndex);
			HideMaterialPanel ();
		}
	}
	public void BackBus()
	{		
		if (selectedBusIndex != 0) {
			selectedBusIndex -= 1;
			ShowBus (selectedBusIndex);
			HideMaterialPanel ();
		}
	}
	public void Buy()
	{
		// With the bus not owned, Buy purchases the bus; once owned, it purchases the previewed
		// material with gold.
		if (!buyed) {
			var money = isPearl ? db.Pearl : db.Gold;
			if (money >= price) {
				if (isPearl) {
					// The int cast drops any fraction, e.g. a price of 1500.75 takes 1500.
					db.Pearl -= (int)price;
				} else {
					db.Gold -= (int)price;
				}
				db.addBus (GameConfigs.Busses [selectedBusIndex]);
				UpdateGoldText ();
				// ShowBus resets the preview to the default material and marks it owned, so Select
				// then makes the new bus current.
				ShowBus (selectedBusIndex);
				Select ();
			} else {
				nomoney.SetActive (true);
			}
		
		} else {

			if (db.Gold >= price) {
				db.Gold -= (int)price;
				db.BuyBusMaterial (selectedBusIndex, selectedIsTexture, selectedMaterialIndex);
				UpdateGoldText ();
				// Re-showing the material refreshes materialBuyed from the inventory before Select
				// checks it.
				ShowMaterial (selectedBusIndex, selectedMaterialIndex, selectedIsTexture);
				Select ();
			} else {
				nomoney.SetActive (true);
			}
		}
	}
	public void Back()
	{
		LoadCurrentBus ();
		HideMaterialPanel ();
	}
	public void Select()
	{
		// Nothing is saved unless both the bus and the previewed material are owned.
		if (buyed && materialBuyed) {
			db.CurrentBus = selectedBusIndex;
			db.CurrentBusMaterialIndex = selectedMaterialIndex;
			db.CurrentBusMaterialIsTexture = selectedIsTexture;
			ShowBusWithMaterial (selectedBusIndex, selectedMaterialIndex, selectedIsTexture);
			HideMaterialPanel ();
			SelectButton.SetActive (false);
		}
	}
	public void ShowColors()
	{
		ChangeColor.SetActive (false);
		ShowMaterialPanel ("colors");
	}
	void ShowMaterialPanel(string name)
	{
		speedBars.gameObject.SetActive (false);
		accBars.gameObject.SetActive (false);
		controlBars.gameObject.SetActive (false);
		MaterialPanel.SetActive (true);
		// The panel holds one child per bus name, each with "colors" and "textures" children; only
		// the current bus and the requested group are shown.
		foreach (Transform bus in MaterialPanel.transform) {

			if (bus.gameObject.name== GameConfigs.Busses[selectedBusIndex]) {
				Debug.Log (name + "- showing for " + bus.gameObject.name);
				bus.gameObject.SetActive (true);
				foreach (Transform child in bus) {
					if (child.gameObject.name == name) {
						child.gameObject.SetActive (true);
					} else {
						child.gameObject.SetActive (false);
					}

				}
			} else {
				bus.gameObject.SetActive (false);
			
			}
		}
	}
	public void HideMaterialPanel()
	{
		speedBars.gameObject.SetActive (true);
		accBars.gameObject.SetActive (true);
		controlBars.gameObject.SetActive (true);
		MaterialPanel.SetActive (false);
	}

	public void ShowTextures()
	{
		ChangeTexture.SetActive (false);
		ShowMaterialPanel ("textures");
	}
	public void SelectColor(int index)
	{	
		Debug.Log ("Selected" + index);
	
		ShowMaterial (selectedBusIndex, index, false);
	}
	public void SelectTexture(int index)
	{
		Debug.Log ("Selected" + index);
		ShowMaterial (selectedBusIndex, index, true);
	}
	public void UpdateUI(string vehicleName)
	{

		// Each bar group holds one child per vehicle name; only the child matching the loaded
		// vehicle stays active.
		foreach (Transform child in speedBars) {
			child.gameObject.SetActive (child.gameObject.name == vehicleName);
		}
		foreach (Transform child in accBars) {
			child.gameObject.SetActive (child.gameObject.name == vehicleName);
		}
		foreach (Transform child in controlBars) {
			child.gameObject.SetActive (child.gameObject.name == vehicleName);
		}
	
	}
}
