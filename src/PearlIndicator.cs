using UnityEngine;
using UnityEngine.UI;

public class PearlIndicator : MonoBehaviour
{
    Text text;

    // Use this for initialization
    void Start()
    {
        text = GetComponent<Text>();
        InvokeRepeating("Tick", 0, 1); //no delay, repeat every 1s
    }

    void Tick()
    {
        // Pads to two digits and groups thousands, so 5 shows "05" and 1234 shows "1,234".
        text.text = string.Format("{0:0,0}", Database.Instance.Pearl);
    }
}
