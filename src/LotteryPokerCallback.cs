/*
 * Calls the onAniEnd delegate from AniEnd if one is set; otherwise nothing happens.
 */
using UnityEngine;

public class LotteryPokerCallback : MonoBehaviour
{
    public LotteryPokerCallback.VoidDelegate onAniEnd;
	
	public void AniEnd()
	{
		if (this.onAniEnd != null)
		{
			this.onAniEnd();
		}
	}

	public delegate void VoidDelegate();
}
