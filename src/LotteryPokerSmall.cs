/*
 * Shows one tip sprite, named from either a text key or a card number, and hides itself in big
 * mode.
 */
using UnityEngine;

public class LotteryPokerSmall : MonoBehaviour
{
	#region Public Member
	public UISprite m_Tip;
	#endregion

	#region Function
	public void UpdateTip(string e_sTip)
	{
		m_Tip.spriteName = "M_Text_" + e_sTip;
	}

	public void UpdateTip(int e_iCard)
	{
		m_Tip.spriteName = "M_" + e_iCard;
	}

	public void SetBigMode(bool e_bBig)
	{
		gameObject.SetActive(!e_bBig);
	}
	#endregion
}
