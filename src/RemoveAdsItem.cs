/*
 * Sets ADSEnabled to false and hides all ads when the "removeads" product is bought (Process) or
 * already owned (Check).
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class RemoveAdsItem: IAPProcesser {

	public override void Process(string item)
	{
		if (item == "removeads")
			RemoveAds ();
	}
	override public void Check()
	{
		if (IAPMarketing.instance.isOwned ("removeads"))
			RemoveAds ();
	}
	void RemoveAds()
	{
		Database.Instance.ADSEnabled=false;
		AdsSystem.Instance.Hide("all");
		Debug.Log ("RemoveAdsItem/IAPProcesser : Ads Removed");
	}
}
