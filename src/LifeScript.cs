using UnityEngine;

public class LifeScript : MonoBehaviour {
	public StartPointScript sp;

	void OnCollisionEnter()
	{
		sp.collide ();
	}
}
