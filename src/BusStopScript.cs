/*
 * Parent of a stop area that passes the area's stop reports on to the StartPointScript on
 * startPoint.
 */
using UnityEngine;

public class BusStopScript : MonoBehaviour {
	internal BusStopAreaScript area;

	internal GameObject startPoint;
	internal int id;

	bool destroyed = false;
	/// <summary>
	/// This field hides Behaviour.enabled, so clearing it only mutes StopDetected and leaves Unity
	/// callbacks running.
	/// </summary>
	internal bool enabled = true;
	// Use this for initialization
	void Awake () {
		area = GetComponentInChildren<BusStopAreaScript> ();
		area.Deactivate ();
	} 

	public void StopDetected(BusStopAreaScript area)
	{
		if (!enabled)
			return;
		startPoint.GetComponent<StartPointScript> ().NextStop (this, area);
	}
}
