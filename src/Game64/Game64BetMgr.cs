/*
 * Bet manager for this game that overrides the base bet panel: Init only hides the panel,
 * ShowPanel toggles the total-bet label and state, and the bet-click and gold-mode hooks do
 * nothing.
 */
using UnityEngine;
using Public;

namespace Game64
{
public class Game64BetMgr : CBasicBet
{
	public override void Init(CGameControlMgr mother, int iLineCount = 0)
	{
		ShowPanel(false);
	}

	public override void OnBtnBetClick()
	{
	}

	public override void ShowPanel(bool bShow)
	{
		if(value <= 0)
		{
			m_txtTotalBet.gameObject.SetActive(true);
			ChangeState(false);
		}else
		{
			m_txtTotalBet.gameObject.SetActive(!bShow);
			ChangeState(!bShow);
		}

	}

	public override void ChangeGoldMode()
	{
	}

}
}
