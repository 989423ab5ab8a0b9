using UnityEngine;

public class SensorConnectorForRCC : MonoBehaviour {

	public RCC_CarControllerV3 rcc;
	bool OK=false;
	// Use this for initialization
	void Start () {
			
	}
	
	// Update is called once per frame
	void Update () {
		if (!OK) {


			Transform t = rcc.gameObject.transform.FindChild ("Colliders");
			if (t != null) {

				GetComponent<SensorScript> ().carCollider = t.GetComponentInChildren<Collider> ();
			}

			if (GetComponent<SensorScript> ().carCollider != null) {
				OK = true;
			}
		}
	}
}
