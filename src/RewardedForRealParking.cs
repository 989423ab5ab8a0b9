/*
 * Only e5 does anything beyond logging: it grants the reward gold and pearls, each scaled by the
 * Database rate, and refreshes the market's gold label.
 */
using UnityEngine;
public class RewardedForRealParking : MonoBehaviour {
	public int reward;
	public int rewardPearl;
	public Marketing market;
	public void e1()
	{
		Debug.Log("e1");
	}
	public void e2()
	{
		Debug.Log("e2");
	}
	public void e3()
	{
		Debug.Log("e3");
	}
	public void e4()
	{
		Debug.Log("e4");
	}
	public void e5()
	{
		Database.Instance.Gold+=reward*Database.Instance.GoldRate;
		Database.Instance.Pearl+=rewardPearl*Database.Instance.PearlRate;
		market.UpdateGoldText();
	}
	public void e6()
	{
		Debug.Log("e6");
	}
	public void e7()
	{
		Debug.Log("e7");
	}
}
