using UnityEngine;

public class CarIsSpecial : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
}
