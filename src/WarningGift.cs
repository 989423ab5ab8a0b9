/*
 * Pays GiftPrice gold once; the fg_vote flag blocks every later payment.
 */
using UnityEngine;
using UnityEngine.UI;
public class WarningGift : MonoBehaviour {
	public int GiftPrice=0;

	public void Gift()
	{
		if(!Database.Instance.fg_vote)
		{
			Database.Instance.fg_vote = true;
			Database.Instance.Gold+=GiftPrice;
		}
	
	}
}
