using UnityEngine;

public abstract class IAPProcesser : MonoBehaviour {
	public abstract void Process(string item);
	public abstract void Check();
}
