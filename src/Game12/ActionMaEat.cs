/*
 * Runs the short eat-claim animation. Play shows text animation 0, sets actionSate 9 and starts a
 * counter. After 30 frames Stop merges the claimed tiles into the player's hand. SetCo must supply
 * at least three tiles first.
 */
using UnityEngine;

namespace Game12
{
	public class ActionMaEat : MonoBehaviour 
	{
		public System.Collections.Generic.List<Mahjong>	co ;
	
		public int			flg ;
		
		public PlayGame		mother ;
		
		public int			dTime ;
		public bool			accepTick ;
		
		public ActionMaEat () {
			
		}
		
		public void initActionMaEat ( GameObject mom ) {
			this.mother = mom.GetComponentInChildren<PlayGame>() ;			
		}
		
		/// <summary>
		/// Keeps a reference to the caller's list; Stop reads its first three entries.
		/// </summary>
		public void SetCo ( System.Collections.Generic.List<Mahjong> arr ) {
			this.co = new System.Collections.Generic.List<Mahjong>() ;
			this.co = arr ;
		}
		
		public void Play () {
			this.mother.actionTextAni[0].gameObject.SetActive ( true ) ;
			this.mother.actionTextAni[0].setPlay () ;
			
			this.mother.actionSate = 9 ;
			
			this.flg = 40 ;
			this.dTime = 0 ;
			this.accepTick = true ;
		}
		
		/// <summary>
		/// co[2]'s kind and number go into the fourteenth player slot. That slot, co[0] and co[1]
		/// get state 1, and the hand is sorted. co[2] is then reset to kind and number 0 before the
		/// tiles are redrawn.
		/// </summary>
		public void Stop () {
			this.mother.playerMa[13].mahjongState.SetKind ( co[2].mahjongState.GetKind () ) ;
			this.mother.playerMa[13].mahjongState.SetNum ( co[2].mahjongState.GetNum () ) ;
			
			this.mother.allMaAction.SetMaState(this.mother.playerMa, co[0], 1 );
			this.mother.allMaAction.SetMaState(this.mother.playerMa, co[1], 1 );
			this.mother.allMaAction.SetMaState(this.mother.playerMa, this.mother.playerMa[13], 1 );
			
			System.Collections.Generic.List<Mahjong> list = this.mother.allMaAction.DoSort(this.mother.playerMa, true , false ) ;
			co[2].mahjongState.SetKind(0) ;
			co[2].mahjongState.SetNum(0) ;
			
			this.mother.allMaAction.ShowOceanMa () ;
			this.mother.allMaAction.ShowMyself () ;
			
			this.mother.actionTextAni[0].Stop () ;
			this.mother.actionTextAni[0].gameObject.SetActive ( false ) ;
			this.mother.actionSate = 2 ;
			
			this.mother.okButton.isEnabled = true;

			
			// Test-mode autoplay continues only at test count 18 with status 2.
			if(this.mother.mother.GetTestMode())
			{
				if(this.mother.mother.m_bTestAniBtn && this.mother.mother.m_iStatu == 2 && this.mother.m_iTestCount == 18)
				{
					this.mother.mother. autoOcean("吃碰槓胡");
				}
			}
			this.mother.mother.SetOkBtn(1);
		}
		
		void Update () {
			if ( !this.accepTick ) {
              return;
            }
			
			this.dTime ++ ;
			if ( this.dTime == 30 ) {
				this.Stop () ;
				this.accepTick = false ;
			}
		}
	}
}
