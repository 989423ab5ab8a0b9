/*
 * Refreshes a minutes:seconds countdown every second, e.g. 125.7 seconds shows 2:05; at zero or
 * below it hides itself and stops refreshing.
 */
using UnityEngine;
using UnityEngine.UI;
public class TimeIndicator : MonoBehaviour {
	public Text text;
	StartPointScript sp;
	void Start () {
		Invoke ("timer", 1.0f);
	}
	void timer()
	{
		if (sp == null) {
			sp = FindObjectOfType<StartPointScript> ();
		}
		float t = sp.getRemainingTime ();
		if (t <= 0) {
			gameObject.SetActive (false);
			return;
		}
		if (((int)t % 60) < 10) {
			text.text = ((int)t / 60) +":0"+ ((int)t % 60);
		} else {
			text.text = ((int)t / 60) +":"+ ((int)t% 60);

		}
		Invoke ("timer", 1.0f);

	}
}
