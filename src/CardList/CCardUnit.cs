/*
 * Fills one card row from its item entry: sprite, a shortened name, and info text with literal \n
 * sequences turned into line breaks.
 */
using UnityEngine;
using Lobby;

namespace CardList
{
	public class CCardUnit : MonoBehaviour 
	{
		public UISprite m_picCard;
		public GameObject m_goBottomLine;
		public UILabel m_txtCardName;
		public UILabel m_txtInfo;

		public void SetCard( int iCardID )
		{
			var itemInfo = ItemInfo.getItemInfo( iCardID );

			m_picCard.spriteName = itemInfo.code;

			string sCardName = itemInfo.itemName;
			int iIndex = sCardName.IndexOf( "-" );
			// Keeps the text after the first dash: "A-B-C" shows as "B-C".
			m_txtCardName.text = ( iIndex != -1 ) ? sCardName.Substring( iIndex + 1 ) : sCardName;

			m_txtInfo.text = itemInfo.sCardInfo.Replace( "\\n" , System.Environment.NewLine );
		}
	}
}
