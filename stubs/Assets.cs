// Stand-ins for two store assets: the Realistic Car Controller (RCC_CarControllerV3, RCC_Camera, RCC_Settings),
// with no driving model, and the LensDirtiness image effect, which draws nothing.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour {
	public bool semiAutomaticGear, canControl = true, engineRunning;
	public float speed { get { return GetComponent<Rigidbody> ().velocity.magnitude * 3.6f; } }
	public void StartEngine () { engineRunning = true; }
}

public class RCC_Camera : MonoBehaviour {
	public RCC_CarControllerV3 playerCar;
}

public class RCC_Settings {
	public enum Units { KMH, MPH }
	public static RCC_Settings Instance = new RCC_Settings ();
	public Units units;
}

public class LensDirtiness : MonoBehaviour { }
