/*
 * Sells, in one gold purchase, every level in GameConfigs.Levels whose name contains "FunMap",
 * then hides this seller; with too little gold it shows nomoney instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class FunMapSeller : MonoBehaviour {
	public int price;
	public GameObject nomoney;
	public void Buy()
	{
		if (Database.Instance.Gold >= price) {
			Database.Instance.Gold -= price;
			foreach (var level in GameConfigs.Levels) {
				if (level.Contains ("FunMap")) {
					Database.Instance.addLevel (level);
				}

			}		
			gameObject.SetActive (false);
		} else {
			nomoney.SetActive (true);

		}
	}
}
