/*
 * Shows the On or Off object to match the saved Sensor flag; Switch flips the flag and refreshes
 * them.
 */
using UnityEngine;
using UnityEngine.UI;

public class SensorLock : MonoBehaviour {
	public GameObject On,Off;
	// Use this for initialization
	void Start () {
		Up();
	}
	void Up()
	{
		if(Database.Instance.Sensor)
		{
			On.SetActive(true);
			Off.SetActive(false);

		}else
		{
			On.SetActive(false);
			Off.SetActive(true);
		}
	}
	public void Switch()
	{
		Database.Instance.Sensor=!Database.Instance.Sensor;
		Up();
	}
}
