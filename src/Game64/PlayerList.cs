/*
 * Shows the players at the table as a scrolling grid of PlayerUnit items keyed by name. add and
 * remove keep the name dictionary and the grid children in step, then re-lay the grid out through
 * fresh, which turns scrolling off while the grid fits on one page and updates the count label.
 * Visibility is toggled through the widget's alpha rather than by deactivating objects.
 */
using UnityEngine;

namespace Game64{
	public class PlayerList : MonoBehaviour {
		public UIWidget m_widPlayerList;//UIRoot GO	
		public GameObject m_prefabPlayerUnit;
		public UIGrid m_Grid;		
		public UIScrollView m_UIScrollView;
		public UIScrollBar m_SpeUIScrollBar;
		public UISprite m_BGButton;
		public UISprite m_MiddleButton;
		

		public UILabel m_txtPeopleNum;

		public UILabel m_txtTitle;
		public UILabel m_txtPeople;
		
		/// <summary>
		/// Maps a player name to its grid item; the name is the key, so two players with the same
		/// name share one entry.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, PlayerUnit> m_dicPlayerInfos = new System.Collections.Generic.Dictionary<string, PlayerUnit>();
		
		public int m_nOnePageItemNum = 6;
		// Use this for initialization
		void Start () {
			m_txtTitle.text = Utility.RentetiaUtility.GetSystemMsg(164004);
			m_txtPeople.text = Utility.RentetiaUtility.GetSystemMsg(164005);
		}
		
		/// <summary>
		/// removeAll and fresh may turn scrolling off again right after resetScroll enables it; the
		/// list always ends hidden.
		/// </summary>
		public void init(){
			removeAll();
			
			resetScroll();
			
			fresh();
			
			hide();
		}
		
		public void resetScroll(){
			m_UIScrollView.enabled = true;
			m_SpeUIScrollBar.enabled = true;
			m_SpeUIScrollBar.value = 0.0f;
			m_UIScrollView.ResetPosition ();
		}
		
		public void show(){
			m_widPlayerList.alpha = 1;
			m_SpeUIScrollBar.value = 0.0f;
			m_UIScrollView.ResetPosition ();
		}
		
		public void hide(){
			m_widPlayerList.alpha = 0;
		}
		
		/// <summary>
		/// A name already present is ignored, so a repeated enter packet makes no duplicate row.
		/// </summary>
		public void add (string playerName){
			if(m_dicPlayerInfos.ContainsKey (playerName)){
				return;
			}

			GameObject newPlayerUnit = null;			
			PlayerUnit player = null;
			
			newPlayerUnit = GameObject.Instantiate(m_prefabPlayerUnit);
			
			player = newPlayerUnit.GetComponent<PlayerUnit>();
			
			player.m_Trans.parent = m_Grid.transform;
			player.m_Trans.localScale = new Vector3(1, 1, 1);
			player.m_Trans.localPosition = new Vector3(0, 0, 0);
			
			player.setName (playerName);
			
			m_dicPlayerInfos.Add (playerName,player);	
			
			m_Grid.Reposition ();
			fresh ();
		}
		
		public void remove( string playerName){
			if(m_dicPlayerInfos.ContainsKey (playerName)){
				
				PlayerUnit uiPlayer = m_dicPlayerInfos[playerName];
				m_dicPlayerInfos.Remove (playerName);
				// DestroyImmediate removes the child now, so the grid child count that fresh reads
				// next is already reduced; Destroy would only remove it at the end of the frame.
				GameObject.DestroyImmediate (uiPlayer.gameObject);
				
				m_Grid.Reposition ();
				
				fresh ();
			}
		}
		
		/// <summary>
		/// Destroys every PlayerUnit under the grid, including any not in the dictionary, before
		/// clearing the dictionary.
		/// </summary>
		public void removeAll(){
			PlayerUnit[] arr = m_Grid.GetComponentsInChildren<PlayerUnit>();
			for(int i=0; i<arr.Length; ++i){
				GameObject.DestroyImmediate (arr[i].gameObject);
			}
			m_dicPlayerInfos.Clear ();
			
			fresh ();
		}
		
		private void fresh(){
			// childCount counts every child of the grid; with the default of 6, a seventh player
			// turns on the scroll view, bar and buttons.
			if(m_Grid.transform.childCount <= m_nOnePageItemNum){					
				m_UIScrollView.ResetPosition();
				m_UIScrollView.enabled = false;				
				m_BGButton.enabled = false;
				m_MiddleButton.enabled = false;
				m_SpeUIScrollBar.enabled = false;
			}//end if
			else{
				m_UIScrollView.UpdatePosition();
				m_UIScrollView.enabled = true;
				m_BGButton.enabled = true;
				m_MiddleButton.enabled = true;
				m_SpeUIScrollBar.enabled = true;
			}
			m_Grid.Reposition ();
			m_txtPeopleNum.text = "" + m_dicPlayerInfos.Count;
		}
		
		public void OnBtnClick (){
			// The list counts as hidden only when alpha is exactly 0, as hide sets it.
			if (m_widPlayerList.alpha == 0) {
				SoundMgr.m_Instance.PlaySound (SoundMgr.m_Instance.showplayer);
				this.show ();
			}else{
				SoundMgr.m_Instance.PlaySound (SoundMgr.m_Instance.recplayer);
				this.hide ();				
			}
		}
	}
}
