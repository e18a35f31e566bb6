/*
 * Decides whether to show a lobby ad page on entering the lobby and handles that page's buttons.
 * In store-point mode the point-card page appears only on the first entry, and only if the player
 * has not opted out. Otherwise the in-app purchase page appears on every fifth entry, provided the
 * lobby product is offered and no first-purchase product is owned. Both modes require a level of
 * zero or below.
 */
using System;
using Lobby;
using UnityEngine;

namespace Activity
{
	public class FirstPurchaseBonusLobbyNotification : MonoBehaviour
	{
		public void TryShowAdvertisingPage(int enterLobbyTimes)
		{
			if (XMain.isDestroy)
			{
				return;
			}
			if (XMain.instance.lobby == null)
			{
				return;
			}
			if (Lobby.BasicInfo.Level > 0)
			{
				return;
			}
			AdvertisingPageProvider componentInChildren = XMain.instance.lobby.GetComponentInChildren<AdvertisingPageProvider>();
			if (componentInChildren == null)
			{
				return;
			}
			AdvertisingPage advertisingPage = null;
			if (Utility.RentetiaUtility.m_UseStorePoint)
			{
				if (enterLobbyTimes > 0)
				{
					return;
				}
				if (XMain.instance.localSetting.DontShowAgainFirstPurchaseBonus)
				{
					return;
				}
				advertisingPage = componentInChildren.OpenAdvertisingPage<PointCardLobbyAdPage>();
			}
			else
			{
				// Entry counts of 0, 5 and 10 pass, while a count of 3 returns here.
				if (enterLobbyTimes % 5 != 0)
				{
					return;
				}
				FirstPurchaseBonus componentInChildren2 = XMain.instance.lobby.GetComponentInChildren<FirstPurchaseBonus>();
				if (componentInChildren2 == null)
				{
					return;
				}
				if (componentInChildren2.HasPurchased())
				{
					return;
				}
				if (!componentInChildren2.IsAvailable(FirstPurchaseBonus.Type.LobbyBonus))
				{
					return;
				}
				advertisingPage = componentInChildren.OpenAdvertisingPage<InAppPurchaseLobbyAdPage>();
			}
			if (advertisingPage != null)
			{
				advertisingPage.OnClosingEvent += new Action<object>(this.OnClosingAdPage);
				advertisingPage.OnActingEvent += new Action<object>(this.OnClickPurchase);
			}
		}

		private void OnClosingAdPage(object sender)
		{
			AdvertisingPage advertisingPage = sender as AdvertisingPage;
			// Detaches both handlers that TryShowAdvertisingPage added, once the page closes.
			advertisingPage.OnClosingEvent -= new Action<object>(this.OnClosingAdPage);
			advertisingPage.OnActingEvent -= new Action<object>(this.OnClickPurchase);
		}

		private void OnClickPurchase(object sender)
		{
			if (Lobby.BasicInfo.Level > 0)
			{
				return;
			}
			if (XMain.isDestroy)
			{
				return;
			}
			AdvertisingPage advertisingPage = sender as AdvertisingPage;
			if (!Utility.RentetiaUtility.m_UseStorePoint)
			{
				FirstPurchaseBonus component = base.GetComponent<FirstPurchaseBonus>();
				// Records the lobby bonus with a ratio of 1 and 300000 for both the win score and
				// the bonus score.
				component.Set(FirstPurchaseBonus.Type.LobbyBonus, 1f, 300000, 300000);
			}
			else
			{
				advertisingPage.Close();
			}
			bool flag = XMain.instance.switchToGame(2);
			Lobby.Lobby lobby = XMain.instance.lobby;
			if (lobby == null)
			{
				return;
			}
			// After switching, every other open ad page is closed; CloseAllExcept spares the
			// clicked page, though in store-point mode that page has already closed itself.
			AdvertisingPageProvider componentInChildren = XMain.instance.lobby.GetComponentInChildren<AdvertisingPageProvider>();
			if (componentInChildren != null)
			{
				componentInChildren.CloseAllExcept(new AdvertisingPage[]
				{
					advertisingPage
				});
			}
		}
	}
}
