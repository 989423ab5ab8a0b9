/*
 * Base ad component: the static Instance holds the active subclass, which overrides Show and Hide.
 */
using UnityEngine;

public class AdsSystem : MonoBehaviour {

	public static AdsSystem Instance;

	public virtual void Show(string type)
	{
		Instance.Show (type);
	}

	public virtual void Hide(string type)
	{
		Instance.Hide (type);
	}
}
