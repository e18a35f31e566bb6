/*
 * Drives the betting controls and the countdown display for a round. countDown picks one or two
 * digit sprites, and setEnable shows or hides the watch and sets the bet buttons. The auto-bet
 * button's sprite names double as its on/off state: onClickBetAuto toggles it, and checkAutoPlay
 * reads it to place repeat bets through the bet area.
 */
using UnityEngine;

namespace Game43 {
	public class Controller : MonoBehaviour {

		[HideInInspector]
		public int countDown
		{
			set
			{
				_countDown = value;
				// For two digits, digitsInTen0 shows the ones and digitsInTen1 the tens, each as
				// "cn" plus digit+1 in two digits; 25 gives "cn06" and "cn03", while 7 alone gives
				// "cn08".
				if (_countDown >= 10)
				{
					this.digitsInOne.enabled = false;
					this.digitsInTen0.enabled = true;
					this.digitsInTen1.enabled = true;
					digitsInTen0.spriteName = "cn" + (_countDown % 10 + 1).ToString("D2");
					digitsInTen1.spriteName = "cn" + (_countDown / 10 + 1).ToString("D2");
					return;
				}
				this.digitsInOne.enabled = true;
				this.digitsInTen0.enabled = false;
				this.digitsInTen1.enabled = false;
				digitsInOne.spriteName = "cn" + (_countDown + 1).ToString("D2");
			}
		}

		public GameObject m_goWatch = null;
		public GameObject m_goTableInfo = null;
		public UISprite digitsInOne;
		public UISprite digitsInTen0;
		public UISprite digitsInTen1;

		public UIButton btnBet;
		public UIButton btnBetAgain;
		public UIButton btnBetCancel;
		public UIButton btnBetAuto;
		public UISprite m_sprBtnBetAuto;

		private int _countDown = 0;
		public bool isEnabled = false;

		public void setEnable(bool a_enable)
		{
			if (a_enable)
			{
				setCountView(true);
				this.isEnabled = true;
			}
			else if (!a_enable)
			{
				setCountView(false);
				this.isEnabled = false;
			}
			onEnableFinished(isEnabled);
		}

		public void onEnableFinished(bool bEnable)
		{
			if (bEnable)
			{
				// Bet and cancel start disabled; bet again needs a round count other than 0 from
				// the earn panel's label.
				this.btnBet.isEnabled = false;
				this.btnBetAgain.isEnabled = GameCenter.instance.gamePanel.earnPanel.round != 0;
				this.btnBetCancel.isEnabled = false;
			}
			else
			{
				this.btnBet.isEnabled = false;
				this.btnBetAgain.isEnabled = false;
				this.btnBetCancel.isEnabled = false;
			}
		}

		public void checkAutoPlay()
		{
			// Auto mode is detected by the button's current sprite name, so this string must match
			// what onClickBetAuto sets.
			if (btnBetAuto.normalSprite.Equals("btn_stopauto_1"))
			{
				// If repeating the last bet fails, the button reverts to the auto sprites, is
				// disabled and back is allowed; otherwise doBet follows, and back is allowed only
				// if that fails.
				if (!GameCenter.instance.gamePanel.betArea.doBetAgain())
				{
					btnBetAuto.normalSprite = "btn_au1";
					btnBetAuto.hoverSprite = "btn_au1";
					btnBetAuto.pressedSprite = "btn_au2";
					btnBetAuto.disabledSprite = "btn_au3";
					btnBetAuto.isEnabled = false;
					Lobby.BasicInfo.BackEnabled = true;
					return;
				}
				if (!GameCenter.instance.gamePanel.betArea.doBet())
				{
					Lobby.BasicInfo.BackEnabled = true;
				}
			}
			else
			{
				// Outside auto mode, plays the "02bet" dealer sound and disables the auto button.
				GameCenter.instance.stopDealerSound();
				GameCenter.instance.playDealerSound("02bet");
				btnBetAuto.isEnabled = false;
			}
		}

		public void init()
		{
			if (!GameCenter.instance.m_bOfflineMode)
			{
				Lobby.BasicInfo.BackEnabled = true;
			}

			btnBet.isEnabled = false;
			btnBetAgain.isEnabled = false;
			btnBetCancel.isEnabled = false;
			initBetAuto();
		}

		public void initBetAuto()
		{
			GameCenter.instance.gamePanel.m_bAutoMode = false;
			btnBetAuto.isEnabled = false;
			btnBetAuto.normalSprite = "btn_au1";
			btnBetAuto.hoverSprite = "btn_au1";
			btnBetAuto.pressedSprite = "btn_au2";
			btnBetAuto.disabledSprite = "btn_au3";
		}

		public void onClickBetAuto()
		{
			// "btn_au1" means off, so a click turns auto mode on and swaps to the stop sprites;
			// any other name turns it off.
			if (btnBetAuto.normalSprite == "btn_au1")
			{
				GameCenter.instance.gamePanel.m_bAutoMode = true;
				GameCenter.instance.playOnceSound("btnOpenInfo");
				m_sprBtnBetAuto.spriteName = "btn_stopauto_1";
				btnBetAuto.normalSprite = "btn_stopauto_1";
				btnBetAuto.hoverSprite = "btn_stopauto_1";
				btnBetAuto.pressedSprite = "btn_stopauto_2";
				btnBetAuto.disabledSprite = "btn_stopauto_3";
			}
			else
			{
				GameCenter.instance.gamePanel.m_bAutoMode = false;
				GameCenter.instance.playOnceSound("btnCloseInfo");
				m_sprBtnBetAuto.spriteName = "btn_au1";
				btnBetAuto.normalSprite = "btn_au1";
				btnBetAuto.hoverSprite = "btn_au1";
				btnBetAuto.pressedSprite = "btn_au2";
				btnBetAuto.disabledSprite = "btn_au3";
			}
		}

		public void setCountView(bool bShow)
		{
			m_goWatch.SetActive(bShow);
		}

		public void setCountTimeAlpha(float alpha)
		{
			this.digitsInOne.alpha = alpha;
			this.digitsInTen0.alpha = alpha;
			this.digitsInTen1.alpha = alpha;
		}

	}
}
