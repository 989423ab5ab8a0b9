/*
 * Runs a quiz over this object's children: StartTest shuffles them, keeps the first QuestionCount,
 * and NextQuestion shows one at a time with a counter label. Answer buttons set waiting and later
 * invoke TrueAnswer or FalseAnswer, which hide the questions and open the true, false or win menu.
 * Until that happens, waiting makes further clicks return early. Win adds the reward, scaled by
 * the database rates, and refreshes the market's gold text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TestSystem : MonoBehaviour
{
    public int Gold;
    public int Pearl;
    public int QuestionCount;
    public GameObject trueMenu;
    public GameObject falseMenu;
	public GameObject winMenu;
    public Marketing market;
    public Text gain;
    public Text gain2;

    List<GameObject> questions;
    List<GameObject> _questions;
    int currentIndex;
    public bool waiting;
    public Text QuestionLabel;
    public float opacity = 0.6f;
    
	// Use this for initialization
	void Start ()
    {
        StartTest();
    }

    /// <summary>
    /// In-place Fisher–Yates shuffle: each pass swaps position n with a random index from 0 to n
    /// inclusive.
    /// </summary>
    public static void Shuffle<T>(List<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = Random.Range(0, n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    // Update is called once per frame
    void Update ()
    {
		
	}

    public void StartTest()
    {
        _questions = new List<GameObject>();
        foreach (Transform tr in this.transform)
        {
            _questions.Add(tr.gameObject);
        }
        falseMenu.SetActive(false);
        trueMenu.SetActive(false);
        winMenu.SetActive(false);
        QuestionLabel.gameObject.SetActive(false);
        HideAll();
        currentIndex = 0;

        //get random for question
        Shuffle(_questions);
        questions = new List<GameObject>();
        // QuestionCount must not exceed the number of children, or indexing _questions throws.
        for (int i = 0; i < QuestionCount; i++)
        {
            questions.Add(_questions[i]);
        }
        NextQuestion();
    }

    //When true button pressed
    public void TrueAnswer()
    {
        HideAll();
        currentIndex++;
        // After the last correct answer currentIndex equals the count, so the win menu opens
        // instead of the true menu; with a count of 3, the third correct answer wins.
        if (currentIndex == questions.Count)
        {
            Win();
        }
        else
        {
            trueMenu.SetActive(true);
        }
        waiting = false;
        QuestionLabel.gameObject.SetActive(false);
    }
    //When false button pressed
    public void FalseAnswer()
    {
        HideAll();
        falseMenu.SetActive(true);
        waiting = false;
        QuestionLabel.gameObject.SetActive(false);
    }

    public void NextQuestion()
    {
        trueMenu.SetActive(false);
        falseMenu.SetActive(false);

        questions[currentIndex].SetActive(true);

        ResetButtons();
        QuestionLabel.text = (currentIndex + 1) + " / " + QuestionCount;
        QuestionLabel.gameObject.SetActive(true);
    }

    public void ResetButtons()
    {
        foreach (var t in GetComponentsInChildren<TestSystemTrueAnswer>())
        {
            // Black has alpha 1, so subtracting an opacity of 0.6 leaves a black tint at alpha
            // 0.4.
            t.gameObject.GetComponent<Image>().color = Color.black - new Color(0, 0, 0, opacity);
        }
        foreach (var t in GetComponentsInChildren<TestSystemFalseAnswer>())
        {
            t.gameObject.GetComponent<Image>().color = Color.black - new Color(0, 0, 0, opacity);
        }
    }

    void HideAll()
    {

        foreach (var q in _questions)
        {
            q.SetActive(false);
        }
    }

    void Win()
    {
        winMenu.SetActive(true);
		// The rewards are multiplied by the rates, but the gain labels below show the unscaled
		// amounts.
		Database.Instance.Gold += Gold*Database.Instance.GoldRate;
		Database.Instance.Pearl += Pearl*Database.Instance.PearlRate;
        gain.text = Gold + string.Empty;
        gain2.text = Pearl + string.Empty;
        market.UpdateGoldText();
    }
}
