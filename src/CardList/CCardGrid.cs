/*
 * Builds one game's card column: a title with the game name, a CCardUnit row for each card that
 * game can use (leaving out the OneBag and RentCarCard entries, as GetCanUseGameCard does by
 * default), and a background sized to fit.
 */
using UnityEngine;
using Lobby;

namespace CardList
{
	public class CCardGrid : MonoBehaviour
	{
		public GameObject p_CardUnit;
		public UILabel m_txtGameName;
		public UISprite m_picBG;

		public UIDragScrollView m_DragScrollView;
		// Use this for initialization
		public void Init( int iGameID , UIScrollView scrollView )
		{
			m_txtGameName.text = Utility.RentetiaUtility.GetGameName( iGameID );

			var liCardID = ItemInfo.GetCanUseGameCard( iGameID );

			int iNumb = liCardID.Count;
			for( int i = 0 ; i < iNumb ; ++i )
			{
				var goCardUnit = NGUITools.AddChild( gameObject , p_CardUnit );
				// Rows step down 100 units each, so three cards sit at y 0, -100 and -200 under a
				// background 300 high.
				goCardUnit.transform.localPosition = new Vector2( 130 , i * ( - 100 ) );

				CCardUnit CardUnit = goCardUnit.GetComponent< CCardUnit >();
				CardUnit.SetCard( liCardID[ i ] );

				if( i == ( iNumb - 1 ) )
				{
					CardUnit.m_goBottomLine.SetActive( false );
				}
			}

			m_picBG.height = 100 * iNumb;

			m_DragScrollView.scrollView = scrollView;
		}
	}
}
