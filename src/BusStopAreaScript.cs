/*
 * Trigger zone that detects when the player's bus has stopped properly at a stop. While armed, it
 * bobs a marker above the stop and brakes a Player rigidbody inside the trigger. Once the bus is
 * within the x/z tolerance, faces along the stop and has almost no speed, the zone zeroes its
 * velocity and reports the stop to the parent BusStopScript. Activate and Deactivate arm or close
 * the zone. After a detected stop, the zone stays disarmed until the player leaves the trigger,
 * unless it has been closed.
 */
using UnityEngine;

public class BusStopAreaScript : MonoBehaviour {
	/// <summary>
	/// Half-extents of the accepted stopping box: x bounds the world x offset and y bounds the
	/// world z offset from this transform.
	/// </summary>
	public Vector2 tolarance;
	public float maxSpeed;
	public float areaFriction;
	public float tolaranceAreaFriction;
	public float angleDifferenceTolarance;

	public bool showArea= false;
	public bool showOnEnter = false;
	public Color entercolor;
	public Color exitcolor;
	MeshRenderer mr;
	/// <summary>
	/// Only Activate and Deactivate set closed, and it decides whether leaving the trigger re-arms
	/// the zone. disabled is also set to true after a detected stop.
	/// </summary>
	internal bool closed = false;

	bool disabled = true;
	bool markerEnabled = false;
	public float markerEffectHeight;
	public float markerEffectSpeed;
	/// <summary>
	/// Distance the marker has moved from its resting position, kept so that disableMarker can move
	/// it back.
	/// </summary>
	Vector3 markerCurrent;
	float markerEffectDirection=1;
	internal Transform markerTransform;
	internal Transform Cube;

	public bool debug= true;
	// Use this for initialization

	void Awake()
	{
		// Both children must exist under these names, because Update and the trigger handlers use
		// them without null checks.
		markerTransform = transform.FindChild ("BusStopMarker");
		Cube = transform.FindChild ("Cube");
		mr = GetComponent<MeshRenderer> ();
		Deactivate ();
	}

	internal void Activate()
	{
		this.disabled = closed = false;
		enableMarker ();
	}

	internal void Deactivate()
	{
		this.disabled = closed = true;
		disableMarker ();
	}

	// Update is called once per frame
	void Update () {
		if (markerEnabled) {
			markerCurrent += Vector3.up * Time.deltaTime * markerEffectDirection * markerEffectSpeed;
			markerTransform.position += Vector3.up * Time.deltaTime * markerEffectDirection * markerEffectSpeed;
			// The direction flips once when the offset first exceeds markerEffectHeight, and the
			// converted latch blocks further flips until the offset drops back under it. With
			// height 0.5, the marker rises to about +0.5, falls through 0 to about -0.5, then
			// rises again.
			if (markerCurrent.magnitude > markerEffectHeight) {
				if (!converted) {
					markerEffectDirection *= -1;
					converted = true;
				}
			} else
				converted = false;
		}


	}

	void enableMarker()
	{
		markerCurrent = new Vector3 (0f, 0f, 0f);
		markerEnabled = true;
		markerTransform.gameObject.SetActive (true);
	}
	void disableMarker()
	{
		if (markerEnabled) {
			markerEnabled = false;
			markerTransform.position -= markerCurrent;
			markerTransform.gameObject.SetActive (false);
		} 
	}

	bool converted = false;
	void StopDetected(Collider col,Vector3 fark)
	{
		GetComponentInParent<BusStopScript> ().StopDetected (this);
	}

	void OnTriggerStay(Collider col)
	{
		if (disabled)
			return;

		if (col.gameObject.tag != "Player") // devam edip etmeyeceğine bak
			return;

		disableMarker ();
		Vector3 poss = col.gameObject.transform.position;

		Vector3 fark = poss - transform.position;

		Rigidbody rb = col.gameObject.GetComponentInParent<Rigidbody> ();
		Vector3 speed = rb.velocity;
		// Every physics step inside the area divides the velocity; for example, areaFriction 0.1
		// scales it by about 0.91 per step.
		speed /= (1+areaFriction);
		rb.velocity = speed;
		if(debug)
			Debug.Log ("Fark : " + fark.x + "," + fark.z);

		if (Mathf.Abs (fark.x) < tolarance.x && Mathf.Abs(fark.z)<tolarance.y) {
			// Bus yaw relative to the stop, shifted by 90 degrees and wrapped into 0..360. Both
			// eulerAngles lie in 0..360, so at most two additions of 360 are needed.
			float angle = rb.gameObject.transform.rotation.eulerAngles.y - transform.rotation.eulerAngles.y-90;
			while(angle < 0)
				angle += 360;
			speed = rb.velocity;
			if(debug)
				Debug.Log ("INAREA Speed : "+speed.magnitude);
			// Accepts either heading along the stop, meaning an angle within
			// angleDifferenceTolarance of 0 or of 180. For example, stop yaw 0, bus yaw 95 and
			// tolerance 10 give angle 5, which passes.
			bool r =  (angle > 360-angleDifferenceTolarance || angle < angleDifferenceTolarance);
			if(r == false)
				r = angle > 180-angleDifferenceTolarance && angle < 180+angleDifferenceTolarance;

			if(debug)
				Debug.Log ("INAREA Angle : "+r.ToString()+" A:"+angle);
			if (speed.magnitude < maxSpeed && r) {

				
				rb.velocity = speed / (1 + tolaranceAreaFriction);
				
				// speed still holds the velocity read before the extra damping above. Below 0.001
				// the bus is frozen and the zone disarms itself before reporting, so the report
				// fires once per visit.
				if (speed.magnitude < 1e-3) {
					rb.velocity = new Vector3 (0f, 0f, 0f);
					disabled = true;
					 
					StopDetected (col, fark);

				}
			}
		} else {
			// Outside the tolerance box, showOnEnter decides whether the area's own mesh is shown.
			mr.enabled = showOnEnter;
		}

	}

	/// <summary>
	/// Enter and exit recolour the child Cube for any collider, not only the player.
	/// </summary>
	void OnTriggerEnter()
	{
		Cube.GetComponent<Renderer> ().material.color = entercolor;
	}

	void OnTriggerExit(Collider col)
	{
		Cube.GetComponent<Renderer> ().material.color = exitcolor;
		if (col.gameObject.tag != "Player") // devam edip etmeyeceğine bak
			return;
		
		// Leaving re-arms the zone and restarts the marker unless Deactivate has closed it.
		if (!closed) {
			disabled = false;
			enableMarker ();
		}

	}
}
