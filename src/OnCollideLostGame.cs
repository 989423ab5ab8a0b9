/*
 * Any collision ends the current game through the active start point, when one exists.
 */
using UnityEngine;

public class OnCollideLostGame : MonoBehaviour
{
    void OnCollisionEnter(Collision collision)
    {
        if (StartPointScript.activeScript != null)
        {
            StartPointScript.activeScript.Lose();
        }
    }
}
