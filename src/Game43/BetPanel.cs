/*
 * Keeps a scrollable list of other players' bet rows under grid, plus a fixed row for the player,
 * matching rows by the name shown in each BetInfo. updateOther updates a matching row or
 * instantiates betInfo for a new name, and remove destroys one. Every change to the set of rows
 * calls updatePosition, which re-sorts the grid and turns scrolling on or off against
 * m_nMaxOnePageNum.
 */
using System;
using UnityEngine;

namespace Game43
{
	/// <summary>
	/// 其他玩家的下注面板
	/// </summary>
	public class BetPanel : MonoBehaviour
	{
		public GameObject betInfo;
		
		public UIGrid grid;
		
		/// <summary>
		/// 玩家自己
		/// </summary>
		public BetInfo self;

		public UIPanel m_Panel;

		public UIScrollView m_ScrollView;
		
		public UIScrollBar m_ScrollBar;
		
		/// <summary>
		/// 一頁可顯示幾個玩家，目前為5個
		/// </summary>
		public int m_nMaxOnePageNum = 5;
		
		private int i;

		// 完成初始化
		public void init()
		{
			int i = grid.transform.childCount;
			
			while ( --i >= 0 )
			{
				GameObject t = grid.transform.GetChild( i ).gameObject;
				
				// Unity destroys objects at the end of the frame, so each row is detached first;
				// without that, childCount would still include the rows when updatePosition runs.
				t.transform.parent = null;
				Destroy( t );
			}

			updatePosition();
			
			m_ScrollView.ResetPosition();
		}
		
		/// <summary>
		/// 更新位置
		/// </summary>
		private void updatePosition()
		{
			// 更新位置，會讓上面的panel歸零
			m_Panel.clipOffset = new Vector2( 0, 0 );
			// Panel offset and position go back to fixed values, returning the list to its start.
			m_Panel.transform.localPosition = new Vector3( -108, 14, 0 );
			
			// 排序
			grid.Reposition();
			
			// With no more rows than one page (five by default), dragging is switched off on every
			// row; more rows enable the scroll bar colliders and dragging. Every row needs a
			// UIDragScrollView.
			if( grid.transform.childCount <= m_nMaxOnePageNum )
			{
				m_ScrollView.ResetPosition();
				
				for( i = 0; i < grid.transform.childCount; ++i )
				{
					grid.transform.GetChild( i ).GetComponent<UIDragScrollView>().enabled = false;
				}
				return;
			}
			
			// 改寫Scroll Bar
			m_ScrollBar.foregroundWidget.GetComponent< BoxCollider > ().enabled = true;
			m_ScrollBar.backgroundWidget.GetComponent< BoxCollider > ().enabled = true;
			
			// 更新滑動區域
			m_ScrollView.UpdatePosition();
			
			for( i = 0; i < grid.transform.childCount; ++i )
			{
				grid.transform.GetChild( i ).GetComponent<UIDragScrollView>().enabled =  true;
			}
		}
		
		/// <summary>
		/// 更新自己的押注資料(frame)
		/// </summary>
		public void updateSelf( string a_name, int a_banker, int a_player, int a_tie, int a_bankerPair, int a_playerPair )
		{
			self.infoName = a_name;
			self.banker = a_banker;
			self.player = a_player;
			self.tie = a_tie;
			self.bankerPair = a_bankerPair;
			self.playerPair = a_playerPair;
		}

		/// <summary>
		/// 更新其他玩家的押注資料(frame)
		/// </summary>
		public void updateOther( string a_name, int a_banker, int a_player, int a_tie, int a_bankerPair, int a_playerPair )
		{
			BetInfo t = null;
			GameObject go = null;
			
			// 找此玩家是否存在
			for( i = 0; i < grid.transform.childCount; ++i )
			{
				go = grid.transform.GetChild( i ).gameObject;

				// Names are compared exactly, and the first row with that name is the one updated.
				if( go.GetComponent<BetInfo>().infoName.Equals( a_name ) )
				{
					t = go.GetComponent<BetInfo>();
					break;
				}
			}
			
			// 新玩家
			if( t == null )
			{
				// 產生一個玩家押注狀態GameObject(classname: BetInfo)
				// 名稱為 grid.transform.childCount + 1
				go = Instantiate( betInfo ) as GameObject;
				// The row is named before being parented, so the first row is 1. After a removal,
				// names can repeat: with rows 1, 2 and 3, removing 2 and adding a player gives
				// another row named 3.
				go.name = ( grid.transform.childCount + 1 ).ToString();
				
				go.transform.parent = grid.transform;
				go.transform.localPosition = new Vector3( 0, 0, 0 );
				go.transform.localScale = new Vector3( 1, 1, 1 );
				
				// 取得新玩家的資料(binding)
				t = go.GetComponent< BetInfo > ();
				
				// 更新位置 
				updatePosition();
			}
			
			// 設置玩家的押注值(frame表現)
			t.infoName = a_name;

			t.banker = a_banker;
			t.player = a_player;
			t.tie = a_tie;
			t.bankerPair = a_bankerPair;
			t.playerPair = a_playerPair;
		}

		/// <summary>
		/// 更新自己的押注資料(websocket)
		/// </summary>
		public void updateSelf( PlayerContent pInfo )
		{
			updateSelf( pInfo.cName, pInfo.betMoneys[0], pInfo.betMoneys[1], pInfo.betMoneys[2], pInfo.betMoneys[3], pInfo.betMoneys[4] );
		}

		/// <summary>
		/// 更新其他玩家的押注資料(websocket)
		/// </summary>
		public void updateOther( PlayerContent pInfo )
		{
			updateOther( pInfo.cName, pInfo.betMoneys[0], pInfo.betMoneys[1], pInfo.betMoneys[2], pInfo.betMoneys[3], pInfo.betMoneys[4] );
		}

		/// <summary>
		/// 移除其他玩家的押注資料
		/// </summary>
		public void remove( string a_name )
		{
			GameObject go;
			BetInfo say;
			
			for( i = 0; i < grid.transform.childCount; ++i )
			{
				go = grid.transform.GetChild( i ).gameObject;
				
				say = go.GetComponent< BetInfo >();
				
				if( say.infoName.Equals( a_name ) )
				{
					// The row is detached before Destroy so that updatePosition sees the reduced
					// count; only the first row with that name is removed.
					go.transform.parent = null;
					Destroy( go );
					
					updatePosition();
					
					return;
				}
			}
		}

		/// <summary>
		/// 重置
		/// </summary>
		public void Reset()
		{
			// 重置自己的押注資料
			self.Reset();
			
			GameObject go;
			BetInfo say;
			
			// Rows keep their place and names; only their amounts are blanked.
			for( i = 0; i < grid.transform.childCount; ++i )
			{
				go = grid.transform.GetChild( i ).gameObject;
				say = go.GetComponent<BetInfo>();
				
				// 重置其他玩家的押注資料(frame)
				say.Reset();
			}
		}
	}
}
