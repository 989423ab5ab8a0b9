/*
 * On each enable, one random roll shows or hides all direct children together; with 50, the ints 0
 * to 49 out of 0 to 99 show them.
 */
using UnityEngine;

public class ShowChance : MonoBehaviour
{
    public float chancePercent = 50;
    // Use this for initialization
    void OnEnable()
    {
        var isActive = Random.Range(0, 100) < chancePercent;
        Debug.Log(isActive);
        foreach (Transform tr in this.transform)
        {
            tr.gameObject.SetActive(isActive);
        }
    }
}
