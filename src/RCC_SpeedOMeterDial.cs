using UnityEngine;

/// <summary>
/// Speedometer dial.
/// </summary>
public class RCC_SpeedOMeterDial : MonoBehaviour {

    RCC_Settings RCCSettingsInstance;
    RCC_Settings RCCSettings {

        get {

            if (RCCSettingsInstance == null) {

                RCCSettingsInstance = RCC_Settings.Instance;

            }

            return RCCSettingsInstance;

        }

    }

    private RCC_CarControllerV3 carController;      //  Main controller.
    private Quaternion orgRotation;                 //  Original rotation of the gauge.
    public float multiplier = 1f;                   //  Rotation multiplier.

    // Use this for initialization
    void Awake() {

        carController = GetComponentInParent<RCC_CarControllerV3>();
        // Saved once so each frame rotates from this rest pose instead of piling onto the last
        // frame.
        orgRotation = transform.localRotation;

    }

    // Update is called once per frame
    void Update() {

        // Only KMH moves the needle; in any other unit it stays where it was.
        switch (RCCSettings.units) {

            case RCC_Settings.Units.KMH:

                // Speed 100 with multiplier 1 turns the needle 100 degrees negatively about local
                // Z.
                transform.localRotation = orgRotation * Quaternion.AngleAxis(-multiplier * carController.speed, Vector3.forward);

                break;

        }


    }

}
