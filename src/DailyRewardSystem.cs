/*
 * Grants a five-day login-streak reward when the panel starts, tracking days as whole-day numbers
 * stored in Database. If today's reward was already given, or no streak day matches, the panel
 * deactivates itself. Otherwise it enables the button for the streak day and stays visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardSystem : MonoBehaviour {
	public int day1_reward;
	public int day2_reward;
	public int day3_reward;
	public int day4_reward;
	public string big_reward;

	public Button[] buttons;


	// Use this for initialization
	int currentday;
	void Start () {
		buttons[0].interactable = false;
		buttons[1].interactable = false;
		buttons[2].interactable = false;
		buttons[3].interactable = false;
		buttons[4].interactable = false;
		
		
		// Local ticks divided by ticks per day give a day number, so the day changes at local
		// midnight.
		currentday = (int)((System.DateTime.Now.Ticks)/System.TimeSpan.TicksPerDay);
		if (Database.Instance.DailyRewardGiven != currentday) {
			// The streak restarts today when a day was skipped or more than four days have passed
			// since it began. For example, with start 100, last given 101 and today 102, the
			// result is day 3; on day 105 the streak restarts at day 1. A DailyRewardGiven still
			// at 0 also restarts it.
			if (currentday - Database.Instance.DailyRewardGiven > 1 || currentday - Database.Instance.DailyRewardDay > 4)
				Database.Instance.DailyRewardDay = currentday;

			if(Database.Instance.DailyRewardDay == currentday) {
				GiveReward(1);
				return;
			}

			if(Database.Instance.DailyRewardDay == currentday-1) {
				GiveReward(2);
				return;
			}

			if(Database.Instance.DailyRewardDay == currentday-2) {
				GiveReward(3);
				return;
			}

			if(Database.Instance.DailyRewardDay == currentday-3) {
				GiveReward(4);
				return;
			}

			if(Database.Instance.DailyRewardDay == currentday-4) {
				GiveReward(5);
				return;
			}


		}
		gameObject.SetActive (false);
	}


	/// <summary>
	/// Days 1 to 4 add gold, and day 5 adds the big_reward bus only if it is not already owned.
	/// Recording today in DailyRewardGiven blocks a second grant until the day number changes.
	/// </summary>
	void GiveReward(int day)
	{
		Debug.Log ("Reward gvng for:" + day1_reward);
		switch (day) {
		case 1:
			buttons[0].interactable = true;
			Database.Instance.Gold+= day1_reward; break;
		case 2:
			buttons[1].interactable = true;
			Database.Instance.Gold+= day2_reward; break;
		case 3: 
			buttons[2].interactable = true;
			Database.Instance.Gold+= day3_reward; break;
		case 4: 
			buttons[3].interactable = true;

			Database.Instance.Gold+= day4_reward; break;
		case 5: {
			buttons[4].interactable = true;
			if(!Database.Instance.CheckBus(big_reward))
			{
				Database.Instance.addBus(big_reward);
						
			}
			break;

		}
		}
		Database.Instance.DailyRewardGiven = currentday;

	}



}
