/*
 * Shows the end-of-round reveal. Play hides the table's working objects and shows the background,
 * girl, twelve babyMa, credit and bet, then starts a counter at the given value. Update reveals
 * both hands at count 30, picks listen sprites at 40 and shows them at 41. At 150 it hides them
 * and reports, or calls recGameEndBack in test mode.
 */
using UnityEngine;

namespace Game12
{
	public class ActionMaEndShow : MonoBehaviour 
	{
		public PlayGame		mother ;
		
		public int			dTime ;
		public bool 		accepTick ;
		
		public ActionMaEndShow () {
			
		}
		
		public void initActionMaEndShow ( GameObject mom )  {
			this.mother = mom.GetComponentInChildren<PlayGame>() ;						
		}
		
		/// <summary>
		/// val is the starting count, so a caller can shorten the wait: with 0 the reveal comes 30
		/// frames later, and with 29 it comes on the next frame.
		/// </summary>
		public void Play ( int val ) {
			
			this.mother.playGril.gameObject.SetActive ( false ) ;
			
			this.mother.messageBase[0].gameObject.SetActive ( false ) ;
			this.mother.messageBase[1].gameObject.SetActive ( false ) ;
			this.mother.messageBase[2].gameObject.SetActive ( false ) ;
			
			this.mother.comListen.gameObject.SetActive ( false ) ;
			this.mother.playerListen.gameObject.SetActive ( false ) ;
			this.mother.oceanTextBase.gameObject.SetActive ( false ) ;
			this.mother.messageText.gameObject.SetActive ( false ) ;
			
			this.mother.timeControl.TimeVisible ( false ) ;
			
			this.mother.comListenPic.gameObject.SetActive ( false ) ;
			this.mother.playerListenPic.gameObject.SetActive ( false ) ;
			
			this.mother.hand0.gameObject.SetActive ( false ) ;
			this.mother.hand.gameObject.SetActive ( false ) ;
			
			this.mother.actionMaMagic._MagicGirl = false ;
			
			int i = 0 ;
			for ( ; i< this.mother.actionTextAni.Length; i++ ) {
				this.mother.actionTextAni[i].Stop () ;
				this.mother.actionTextAni[i].gameObject.SetActive ( false ) ;
			}
			
			this.mother.oceanCover.gameObject.SetActive ( false ) ;
			
			i = 0; 
			for ( ; i< 14; i++ ) {
				this.mother.comMa[i].gameObject.SetActive ( false ) ;
				this.mother.playerMa[i].gameObject.SetActive ( false ) ;
			}

			i = 0; 
			for ( ; i< 20; i++ ) {
				this.mother.comOceanMa[i].gameObject.SetActive ( false ) ;
				this.mother.playerOceanMa[i].gameObject.SetActive ( false ) ;
			}

			i = 0; 
			for ( ; i< this.mother.listenMa.Count; i++ ) {
				this.mother.listenMa[i].gameObject.SetActive ( false ) ;
			}

			i = 0; 
			for ( ; i< 12; i++ ) {
				this.mother.babyMa[i].gameObject.SetActive ( false ) ;
			}

			i = 0; 
			for ( ; i< 8 ; i++ ) {
				this.mother.gunMa[i].gameObject.SetActive ( false ) ;
			}
			
			i = 0; 
			for ( ; i< 10 ; i++ ) {
				this.mother.lastOceanMa[i].gameObject.SetActive ( false ) ;
			}
			
			this.mother.playBg.gameObject.SetActive ( true  ) ;
			this.mother.playGril.gameObject.SetActive ( true ) ;
			
			i = 0 ;
			for ( ; i < 12 ; i ++ ) {
				this.mother.babyMa[i].gameObject.SetActive ( true ) ;
			}

			this.mother.creditNum.gameObject.SetActive ( true ) ;
			this.mother.normalBet.gameObject.SetActive ( true ) ;
			this.mother.allMaAction.ShowCom ( true );
			this.mother.allMaAction.ShowMyself () ;
			this.mother.allMaAction.ShowOceanMa () ;
			
			this.dTime = val ;
			this.accepTick = true ;
		}
		
		void Update () {
			if ( !this.accepTick ) {
              return;
            }
			
			this.dTime ++ ;
			
			switch ( this.dTime ) {
				case 30:
					this.mother.playGril.GrilAction ( 1 ) ;
					
					// Switches all 13 tiles on each side to type 0 and redraws them from their
					// stored kind and number, then plays sound 6.
					for ( int i=0; i< 13; i++ ) {
						this.mother.playerMa[i].SelectMaType ( 0 ) ;
						this.mother.playerMa[i].SelectMa ( this.mother.playerMa[i].mahjongState.GetKind (), this.mother.playerMa[i].mahjongState.GetNum () ) ;
						this.mother.comMa[i].SelectMaType ( 0 ) ;
						this.mother.comMa[i].SelectMa ( this.mother.comMa[i].mahjongState.GetKind (), this.mother.comMa[i].mahjongState.GetNum () ) ;
					}
					this.mother.mother.playSound ( 6, false ) ;
					break;
				case 40:
					this.mother.playGril.GrilAction ( 0 ) ;
					
					string y = this.mother.analyze.IsListen ( this.mother.comMa, 13, false ) ;
					string x = this.mother.analyze.IsListen ( this.mother.playerMa, 13, false ) ;
					
					// An empty wait string selects "listen0" and any waits select "listen1"; the
					// sprites are shown only on the next count.
					if ( y == string.Empty ) {
						this.mother.comListenPic.spriteName = "listen0" ;
					}
					else {
						this.mother.comListenPic.spriteName = "listen1" ;
					}
					
					if ( x == string.Empty ) {
						this.mother.playerListenPic.spriteName = "listen0" ;
					}
					else {
						this.mother.playerListenPic.spriteName = "listen1" ;
					}
					break;
				case 41:
					this.mother.comListenPic.gameObject.SetActive ( true ) ;
					this.mother.playerListenPic.gameObject.SetActive ( true ) ;
					break;
				case 150:
					this.mother.comListenPic.gameObject.SetActive ( false ) ;
					this.mother.playerListenPic.gameObject.SetActive ( false ) ;
					// Outside test mode, bytes 12 and 21 are sent and mission status is checked.
					// The counter stops either way.
					if ( !this.mother.mother.GetTestMode() ) {
						ByteArray ba = new ByteArray();
						ba.writeByte(12);
						ba.writeByte(21);
						this.mother.mother.SendMsg(ba.ToArray());
						
						MissionAchieveNetwork.CheckEventStatus();
					}
					else {
						this.mother.recGameEndBack () ;
					}
					this.accepTick = false ;
					break;
			}
		}
	}
}
