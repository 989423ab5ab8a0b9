/*
 * Shows the object on its first start for each UniqueId and hides it on every later run,
 * remembering this in PlayerPrefs.
 */
using UnityEngine;

public class ShowOneTime : MonoBehaviour {

    public string UniqueId;

	// Use this for initialization
	void Start ()
    {
		if(PlayerPrefs.GetInt("1Time_Class_" + UniqueId) == 0)
        {
            PlayerPrefs.SetInt("1Time_Class_" + UniqueId, 1);
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
	}
}
