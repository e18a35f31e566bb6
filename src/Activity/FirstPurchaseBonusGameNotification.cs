/*
 * Offers the first-purchase game bonus at the end of a game round. A network message whose first
 * byte is 180 arms a one-shot hook on the game controller's OnBeforeScoreEnd when the player
 * qualifies. That hook opens the game ad page and parks the auto-bet value. Clicking purchase
 * stores the bonus figures into FirstPurchaseBonus and switches game, while closing the page or
 * destroying this component restores the auto-bet value.
 */
using System;
using Public;
using UnityEngine;

namespace Activity
{
	public class FirstPurchaseBonusGameNotification : MonoBehaviour
	{
		private CGameControlMgr mGameControlManager;

		private InAppPurchaseGameAdPage mAdverstingPage;

		private FirstPurchaseBonus mFirstPurchaseBonus;

		private int mGameWinScore;

		private int mTotalScore;

		private float mBonusRatio;

		private int mAutoTimes;

		private void Start()
		{
			if (!XMain.isDestroy && XMain.instance.lobby != null)
			{
				this.mFirstPurchaseBonus = XMain.instance.lobby.GetComponentInChildren<FirstPurchaseBonus>();
			}
			if (this.mFirstPurchaseBonus != null)
			{
				// The network handler is registered only when a FirstPurchaseBonus exists, so
				// OnRecvData can use it without a null check.
				GameNetworkMgr.OnRcvNetworkData.Add(new GameNetworkMgr.RcvNetworkData(this.OnRecvData));
			}
			this.mGameControlManager = base.GetComponent<CGameControlMgr>();
			// -1 marks that no auto-bet value is saved; OnDestroy restores only values of 0 or
			// more.
			this.mAutoTimes = -1;
		}

		private void OnDestroy()
		{
			GameNetworkMgr.OnRcvNetworkData.Remove(new GameNetworkMgr.RcvNetworkData(this.OnRecvData));
			if (this.mAdverstingPage != null)
			{
				this.mAdverstingPage.OnActingEvent -= new Action<object>(this.OnClickPurchase);
				this.mAdverstingPage.OnClosingEvent -= new Action<object>(this.OnClosingAdPage);
				this.mAdverstingPage = null;
			}
			if (this.mGameControlManager != null)
			{
				EventDelegate.Remove(this.mGameControlManager.OnBeforeScoreEnd, new EventDelegate.Callback(this.OnBeforeGameFinished));
				if (this.mAutoTimes >= 0)
				{
					this.mGameControlManager.m_AutoBet.SetBetValue(this.mAutoTimes, false);
					this.mAutoTimes = -1;
				}
			}
		}

		private void OnRecvData(ref byte[] data)
		{
			if (data[0] == 180)
			{
				if (Utility.RentetiaUtility.m_UseStorePoint)
				{
					return;
				}
				if (!this.mFirstPurchaseBonus.IsAvailable(FirstPurchaseBonus.Type.GameBonus))
				{
					return;
				}
				if (this.mFirstPurchaseBonus.HasPurchased())
				{
					return;
				}
				// Only players whose level is zero or below get the offer.
				int level = Lobby.BasicInfo.Level;
				if (level > 0)
				{
					return;
				}
				int num = (int)data[1];
				int num2 = A.NetUtil.ToInt((int)data[2], (int)data[3], (int)data[4], (int)data[5]);
				int num3 = A.NetUtil.ToInt((int)data[6], (int)data[7], (int)data[8], (int)data[9]);
				// data[1] holds the ratio in tenths, so a byte of 15 gives 1.5f; bytes 2 to 5
				// become the win score and bytes 6 to 9 the total score.
				this.mBonusRatio = (float)num / 10f;
				this.mGameWinScore = num2;
				this.mTotalScore = num3;
				if (this.mGameControlManager != null)
				{
					EventDelegate.Add(this.mGameControlManager.OnBeforeScoreEnd, new EventDelegate.Callback(this.OnBeforeGameFinished));
				}
			}
		}

		private void OnBeforeGameFinished()
		{
			// Unsubscribes first so the page opens only once per armed message.
			EventDelegate.Remove(this.mGameControlManager.OnBeforeScoreEnd, new EventDelegate.Callback(this.OnBeforeGameFinished));
			AdvertisingPageProvider pageProvider = XMain.instance.lobby.GetComponentInChildren<AdvertisingPageProvider>();
			if (pageProvider == null)
			{
				return;
			}
			InAppPurchaseGameAdPage adPage = pageProvider.OpenAdvertisingPage<InAppPurchaseGameAdPage>();
			if (adPage == null)
			{
				return;
			}
			adPage.OnActingEvent += new Action<object>(this.OnClickPurchase);
			adPage.OnClosingEvent += new Action<object>(this.OnClosingAdPage);
			adPage.SetMoney(this.mGameWinScore);
			this.mAdverstingPage = adPage;
			// Saves one less than the current bet value (4 becomes 3), then sets the value to 0
			// while the page is up; closing the page writes the saved value back.
			this.mAutoTimes = this.mGameControlManager.m_AutoBet.GetBetValue() - 1;
			this.mGameControlManager.m_AutoBet.SetBetValue(0, false);
		}

		private void OnClickPurchase(object sender)
		{
			if (XMain.isDestroy)
			{
				return;
			}
			if (this.mFirstPurchaseBonus == null)
			{
				UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(346), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
				return;
			}
			this.mFirstPurchaseBonus.Set(FirstPurchaseBonus.Type.GameBonus, this.mBonusRatio, this.mGameWinScore, this.mTotalScore);
			bool flag = XMain.instance.switchToGame(2);
		}

		private void OnClosingAdPage(object sender)
		{
			this.mAdverstingPage.OnActingEvent -= new Action<object>(this.OnClickPurchase);
			this.mAdverstingPage.OnClosingEvent -= new Action<object>(this.OnClosingAdPage);
			this.mAdverstingPage = null;
			this.mGameWinScore = 0;
			this.mTotalScore = 0;
			this.mBonusRatio = 0f;
			this.mGameControlManager.m_AutoBet.SetBetValue(this.mAutoTimes, false);
			this.mAutoTimes = -1;
		}
	}
}
