// The start: Unity's part for one level. The level menu loads the first level, its scene is built in code, and
// the bus is parked at each stop until the level is won.
using UnityEngine;
using UnityEngine.UI;

new GameObject ("LevelMenu", typeof (ApplicationKit)).GetComponent<ApplicationKit> ().LoadScene (GameConfigs.Levels [0]);
Engine.Clear ();
var sp = Level.Build ();
Debug.Log ("Gold before: " + Database.Instance.Gold);
Level.Run (1.5f);
foreach (var stop in sp.busStops)
	Level.Park (sp, stop);
Debug.Log ("Gold after: " + Database.Instance.Gold);
Debug.Log ("Win screen: " + sp.winScreenGainText.GetComponent<Text> ().text);
Debug.Log ("Level opened: " + sp.newLevel.GetComponent<Text> ().text);
