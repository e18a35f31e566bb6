/*
 * Shows one up card with its whole name, unlike CCardUnit, and hooks its drag area to the shared
 * scroll view so dragging it scrolls the list.
 */
using UnityEngine;
using Lobby;

namespace CardList
{
	public class CUPCardGrid : MonoBehaviour
	{
		public UISprite m_picCard;
		public UILabel m_txtCardName;
		public UILabel m_txtInfo;
		public UIDragScrollView m_DragScrollView;

		// Use this for initialization
		public void Init( int iCardID , UIScrollView scrollView )
		{
			var itemInfo = ItemInfo.getItemInfo( iCardID );

			m_picCard.spriteName = itemInfo.code;
			m_txtCardName.text = itemInfo.itemName;
			m_txtInfo.text = itemInfo.sCardInfo.Replace( "\\n" , System.Environment.NewLine );

			m_DragScrollView.scrollView = scrollView;
		}
	}
}
