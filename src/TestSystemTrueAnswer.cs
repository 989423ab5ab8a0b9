/*
 * Wires a correct-answer button: a click while the quiz is not waiting sets waiting, paints the
 * button green and calls TrueAnswer 0.3 seconds later, until which further clicks return early.
 */
using UnityEngine;
using UnityEngine.UI;
public class TestSystemTrueAnswer : MonoBehaviour
{
    TestSystem ts;
    Button btn;
    Image img;
	// Use this for initialization
	void Start ()
    {
        ts = FindObjectOfType<TestSystem>();
        btn = GetComponent<Button>();
        img = GetComponent<Image>();
        btn.onClick.AddListener(() =>
        {
            if (ts.waiting)
                return;
            ts.waiting = true;
            ts.Invoke("TrueAnswer", 0.3f);
            img.color = Color.green - new Color(0, 0, 0, ts.opacity);
        });
	}
}
