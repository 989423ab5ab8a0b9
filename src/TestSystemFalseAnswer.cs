/*
 * Wires a wrong-answer button: a click while the quiz is not waiting sets waiting, paints this
 * button red and the true-answer button green, then calls FalseAnswer three seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestSystemFalseAnswer : MonoBehaviour
{
    TestSystem ts;
    Button btn;
    Image img;
    Image imgTrue;
	// Use this for initialization
	void Start ()
    {
        ts = FindObjectOfType<TestSystem>();
        btn = GetComponent<Button>();
        img = GetComponent<Image>();
        // This needs a true-answer button under the same parent.
        imgTrue = transform.parent.GetComponentInChildren<TestSystemTrueAnswer>().gameObject.GetComponent<Image>();
        btn.onClick.AddListener(() =>
        {
            if (ts.waiting)
                return;
            ts.waiting = true;
            ts.Invoke("FalseAnswer", 3f);
            img.color = Color.red - new Color(0, 0, 0, ts.opacity);
            imgTrue.color = Color.green - new Color(0, 0, 0, ts.opacity);
        });
    }
}
