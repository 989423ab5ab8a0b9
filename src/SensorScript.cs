/*
 * Plays a proximity sound whose level depends on the gap between a touched obstacle's bounds and
 * the car collider's bounds; contact, no mute and the Sensor setting are all required.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class SensorLevel
{	
	public AudioSource AS;
	public float rate;
}
public class SensorScript : MonoBehaviour {
	Collider myCol;
	public Collider carCollider;
	[SerializeField]
	public SensorLevel [] levels;
	Vector3 point;
	Vector3 collidePoint;
	public bool mute;
	// Use this for initialization
	void Start()
	{
		myCol=GetComponent<Collider>();
		foreach (var element in levels) {
			// Play then Pause leaves each source ready, so Update only has to UnPause the chosen
			// one.
			element.AS.Play ();
			element.AS.Pause ();
		}
		
	}
	Collider col;
	bool colliding;
	float distance=2;
	public float maxdistance=1;
	void Update () {
		if (carCollider == null)
			return;
		if (col == null)
			return;

		point = col.ClosestPointOnBounds(myCol.transform.position);
		  collidePoint = carCollider.ClosestPointOnBounds(point);
		distance=Vector3.Distance(point,collidePoint);
float distanceRate=distance/maxdistance;
		// A gap of exactly 0 becomes ratio 2, which matches only levels with rate above 2.
		if(distanceRate==0) distanceRate=2;
		AudioSource AS=null;
		foreach (var element in levels) {
			element.AS.Pause();
			// The first level in array order whose rate exceeds the ratio wins, e.g. rates 0.3,
			// 0.6, 1 and ratio 0.5 pick the 0.6 source.
			if (distanceRate < element.rate&&AS==null) {
				
				AS=element.AS;
				
			}
		}
		if (!colliding)
			return;
		if (mute)
			return;
		if (!Database.Instance.Sensor)
			return;
		if(AS!=null)
		{
			AS.UnPause();
		}
	}
	void OnTriggerStay(Collider collider) {
		if(collider.isTrigger) return;
		col=collider;
		colliding=true;


	}
	void OnTriggerExit () {

		colliding=false;
	}
	void OnDrawGizmos () {
		if (!colliding)
			return;
		Gizmos.color=Color.yellow;

		Gizmos.color=Color.red;
		Gizmos.DrawSphere	(point, 0.1f);
		Gizmos.DrawLine(point, myCol.transform.position);
Gizmos.color=Color.black;
		Gizmos.DrawSphere	(collidePoint, 0.1f);
		Gizmos.color=Color.blue;
		Gizmos.DrawLine(collidePoint,point);


	}
}
