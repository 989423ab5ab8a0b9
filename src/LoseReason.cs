using UnityEngine;

public class LoseReason : MonoBehaviour {
	public enum Reason { Crash, TimeOut }

	public void Set(Reason reason)
	{
		foreach (Transform child in transform) {
			child.gameObject.SetActive (child.gameObject.name == reason.ToString ());
		}
	}
}
