/*
 * Fills a scrollable table with card grids on Awake: one CUPCardGrid for each configured up-card
 * ID, then one CCardGrid for each game ID. The table is laid out on Start, and two button handlers
 * scroll the view either way by m_fScrollSpeed.
 */
using UnityEngine;
using Lobby;

namespace CardList
{
	public class CCardListMgr : MonoBehaviour
	{
		[SerializeField] private int[] UpCardIDs;
		[SerializeField] private byte[] GameIDs;

		public UIScrollView m_Scrollview;
		public UITable m_Table;

		public GameObject p_UPCardGrid;
		public GameObject p_CardGrid;

		public float m_fScrollSpeed = 0.4f;
		// Use this for initialization
		void Awake()
		{
			{
				int i = 0;
				int iNumb;

				iNumb = UpCardIDs.Length;

				GameObject goGrid = null;

				for( ; i < iNumb ; ++i )
				{
					goGrid = NGUITools.AddChild( m_Table.gameObject , p_UPCardGrid );
					goGrid.GetComponent< CUPCardGrid >().Init( UpCardIDs[ i ] , m_Scrollview );
				}

				i = 0;
				iNumb = GameIDs.Length;
				for( ; i < iNumb ; ++i )
				{
					goGrid = NGUITools.AddChild( m_Table.gameObject , p_CardGrid );
					// Reads GameIDs from the end, so [a, b, c] gives grids for c, b, a.
					goGrid.GetComponent< CCardGrid >().Init( GameIDs[ iNumb - i - 1 ] , m_Scrollview );
				}
			}
		}

		void Start()
		{
			// Start runs after Awake, so every grid exists before the table positions them.
			m_Table.Reposition();
		}

		public void OnBtnUpClick() 
		{
			m_Scrollview.Scroll( m_fScrollSpeed );
		}

		public void OnBtnDownClick()
		{
			m_Scrollview.Scroll( - m_fScrollSpeed );
		}
	}
}
