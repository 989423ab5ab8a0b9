/*
 * Seven public hooks: e5 resets the game through the active start point, and each of the others
 * only writes a debug log message.
 */
using UnityEngine;

public class RewardedForSkipLevel : MonoBehaviour
{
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
		StartPointScript.activeScript.ResetGame ();
    }

    public void e6()
    {
        Debug.Log("e5");
    }

    public void e7()
    {
        Debug.Log("e7");
    }
}
