/*
 * Opens one pop-up at a time for using cards on, or sending gifts to, a named player. Show
 * destroys any open instance, asks the bundle loader for "CardUsePage", and stores the name and
 * shows the loading screen only if that request returns true. The load callback hides the loading
 * screen, checks the lobby, parents the page under cardAnimPanel and records the instance. It then
 * sets the tab callback, runs CardItemPage.Init and sets the use and cancel handlers. Use clicks
 * parse the item id from the button's name.
 */
using UnityEngine;

namespace Lobby
{
	/// <summary>
	/// 卡片使用管理，可以使用对玩家无影响的功能卡片
	/// </summary>
	public class CardUsePage : MonoBehaviour {

    	private static CardUsePage instance;
		public CardItemPage m_CardItemPage;
		public UILabel m_txtTitle;

		private static string m_sPlayerName = string.Empty;

		private void OnDestroy()
		{
			if (instance == this)
			{
				instance = null;
				// Reached only for the current instance. Show sets instance to null before the old
				// page's deferred destruction happens, so replacing the page does not clear the
				// new name.
				m_sPlayerName = null;
			}
		}

		public static void Show( string playerName )
		{
			if( instance != null )
			{
				Destroy( instance.gameObject );
				instance = null;
			}

			if (Public.BundleLoader.Create("CardUsePage", OnCardUsePageLoaded) == true)
			{
				m_sPlayerName = playerName;

				XMain.instance.ShowLoading();
			}
		}

		private static void OnCardUsePageLoaded(GameObject go)
		{
			if (!XMain.isDestroy)
			{
				XMain.instance.DestroyLoading();
			}

			if (go == null)
			{
				return;
			}

			if (XMain.isDestroy == true)
			{
				Object.Destroy(go);
				return;
			}

			if (XMain.instance.lobby == null)
			{
				Object.Destroy(go);
				return;
			}

			if (XMain.instance.lobby.cardAnimPanel == null)
			{
				Object.Destroy(go);
				return;
			}

			go.transform.parent = XMain.instance.lobby.cardAnimPanel.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(0, 0, 0);
			
			instance = go.GetComponent<CardUsePage>();
			if (instance == null)
			{
				Object.Destroy(go);
				instance = null;
				return;
			}

			if( instance.m_CardItemPage.TabCardItem != null )
			{
				// Assigned before Init, which clicks the first tab.
				instance.m_CardItemPage.TabCardItem.m_onClickTab = onClickTab;
			}

			instance.m_CardItemPage.Init();

			instance.m_CardItemPage.m_onClickUseStageCard = instance.onClickUseStageCard;
			instance.m_CardItemPage.m_onClickUseGiftCard = instance.onClickUseGiftCard;
			GameObject CancelBtn = instance.m_CardItemPage.transform.Find("CancelBtn").gameObject;
			if (CancelBtn != null)
			{
				UIEventListener.Get(CancelBtn).onClick = instance.onClickCancelBtn;
			}
		}

		void onClickUseGiftCard( GameObject sender )
		{
			int giftID = 0;

			// Row buttons are named with the item id by CardItemPage; a name that is not a number
			// is ignored.
			if( !int.TryParse( sender.name, out giftID ) )
			{
				return ;
			}
			
			GiftMsgBox.Show( giftID, m_sPlayerName );
		}

		void onClickUseStageCard( GameObject sender )
		{
			int cardID = 0;
			
			if (!int.TryParse(sender.name, out cardID))
			{
				return;
			}

			ItemPanel.useCard2Player( m_sPlayerName, cardID );
		}

		void onClickCancelBtn( GameObject sender )
		{
			Destroy( gameObject );
			instance = null;
		}

		/// <summary>
		/// Static, so it works through instance. The title text is chosen by the clicked tab's
		/// GameObject name, and other tab names leave the title unchanged.
		/// </summary>
		static void onClickTab( GameObject go )
		{
			if( go.name == "StageTab" )
			{
				if( instance.m_txtTitle != null )
				{
					instance.m_txtTitle.text =	"對【" + m_sPlayerName + "】使用" ;
				}
			}
			else if( go.name == "GiftTab" )
			{
				if( instance.m_txtTitle != null )
				{
					instance.m_txtTitle.text = "贈送禮物給【" + m_sPlayerName + "】";
				}
			}
		}
	}
}
