using UnityEngine;

public class GRCamRotate : MonoBehaviour {

    // Update is called once per frame
    void Update ()
    {
        // A fixed 0.3 degrees per frame, so spin speed depends on frame rate.
        transform.Rotate(Vector3.up * 0.3f);
	}
}
