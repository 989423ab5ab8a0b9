using UnityEngine;

/// <summary>
/// Keeps shadow flat.
/// </summary>
[AddComponentMenu("ValvoLor Games/Realistic Car Controller/Misc/Shadow Rotation Const")]
public class RCC_ShadowRotConst : MonoBehaviour {

    Transform root;

    // Use this for initialization
    void Start() {

        root = transform.GetComponentInParent<RCC_CarControllerV3>().transform;

    }

    // Update is called once per frame
    void Update() {

        // Pitch and roll are dropped: X stays at 90 so the shadow lies flat, and only the heading
        // follows.
        transform.rotation = Quaternion.Euler(90f, root.eulerAngles.y, 0f);

    }

}
