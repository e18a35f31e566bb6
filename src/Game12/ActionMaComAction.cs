/*
 * Drives the timed steps after a computer move, chosen by the type passed to Play. Type 1 settles
 * a discard through PutMaStop on frame 3. Types 2 and 4 play a pose and report on frame 31 or 30.
 * Type 3 runs the win animation and ends in GoalStop, and type 5 lifts the computer's fourteenth
 * tile before reporting on frame 6. Outside test mode each report is a two-byte message sent with
 * mother.mother.SendMsg; in test mode recvMachineSend is called instead. PutMaStop decides which
 * claim buttons the player gets on the discard and whether play advances by itself.
 */
using UnityEngine;

namespace Game12
{
	public class ActionMaComAction : MonoBehaviour 
	{
		/// <summary>
		/// Tile being evaluated; PutMaStop points it at the computer's latest ocean tile.
		/// </summary>
		public Mahjong		icomMa ;
		public int			type ;
		public PlayGame		mother ;
		
		public int			dTime ;
		public bool			accepTick ;
		
		/// <summary>
		/// Loop index shared by PutMaStop's message-building loops.
		/// </summary>
		public int			i ;
		
		/// <summary>
		/// Reused message buffers: kk is the outgoing message, while bb and cb are replaced in
		/// PutMaStop by the tile-type bytes and the encoded wait string.
		/// </summary>
		public ByteArray	kk ;
		public ByteArray	bb ;
		public ByteArray	cb ;
		
		private Vector2 posVer2 = new Vector2(0,0);
		
		public ActionMaComAction () {
			
		}
		
		/// <summary>
		/// Must run before Play, since every step reaches the scene through mother; it also needs
		/// mother.temp to be set.
		/// </summary>
		public void initActionMaComAction ( GameObject mom ) {
			this.mother = mom.GetComponentInChildren<PlayGame>() ;
			this.accepTick = false ;
			this.i = 0 ;
			
			this.kk = new ByteArray () ;
			this.bb = new ByteArray () ;
			this.cb = new ByteArray () ;
			
			this.icomMa = this.mother.temp ;
		}
		
		public void Play ( int val ) {
			this.type = val ;
			this.dTime = 0 ;
			this.accepTick = true ;
			
			// Type 5 starts the tile 40 units low at y -154. The four 10-unit lifts in Update
			// bring it back to -114, the same height PutMaStop uses.
			if ( val == 5 ) {
				this.posVer2.x = this.mother.comMa[13].transform.localPosition.x ;	
				this.posVer2.y = -154 ;	
				
				this.mother.comMa[13].transform.localPosition = this.posVer2 ;
			}			
		}
		
		/// <summary>
		/// Clears accepTick first, so Update does nothing more for this move.
		/// </summary>
		public void PutMaStop () {
			this.accepTick = false;
			
			string waits = string.Empty ;
			
			this.mother.comMa[13].mahjongState.SetName ( "99" ) ;
			
			this.mother.allMaAction.ShowCom ( this.mother.playerListen.isVisible ) ;
			
			this.mother.okButton.isEnabled = true;

			int NowDondenNum = 0 ;
			int.TryParse( this.mother.dondenNum.text , out NowDondenNum);
			if(NowDondenNum > 0 )
	        {
				if( this.mother.allMaAction.GetComOcean () < 19 )
				{
					this.mother.setChange( true );
				}
	        }
		
			// The fourteenth computer tile is returned to y -114 and hidden until a type 5 Play
			// shows it again.
			this.mother.comMa[13].transform.localPosition = new Vector3 ( this.mother.comMa[13].transform.localPosition.x, -114, 0 );
			this.mother.comMa[13].gameObject.SetActive ( false ) ;	
				
			this.mother.allMaAction.ShowOceanMa () ;
			
			this.posVer2 = this.mother.comMa[13].transform.localPosition ;
			
			this.icomMa = this.mother.temp ;
			// The computer's newest ocean tile becomes icomMa; its kind and number choose the
			// sound.
			this.icomMa = this.mother.comOceanMa[this.mother.allMaAction.GetComOcean()] ;
			
			this.mother.mother.playMaSound ( this.icomMa.mahjongState.GetKind (), this.icomMa.mahjongState.GetNum() ) ;
			
			// Eat, bump and gun are offered only when the player is not listening and has fewer
			// than 19 discards.
			if ( !this.mother.playerListen.isVisible ) {
				if ( this.mother.allMaAction.GetPlayerOcean () < 19 ) {
					System.Collections.Generic.List<Mahjong> list = new System.Collections.Generic.List<Mahjong>() ;
					
					list = this.mother.analyze.IsEat( this.mother.playerMa, this.icomMa ) ;	
					if(list.Count > 0){
						this.mother.eatButton.isEnabled = true ;
						if ( !this.mother.cover.isVisible ) {
							this.mother.cover.gameObject.SetActive ( true ) ;	
						}
					}
				
					list = this.mother.analyze.IsBump( this.mother.playerMa, this.icomMa ) ;
					
					if ( list.Count > 0 ) {
						this.mother.bumpButton.isEnabled = true ;
						if ( !this.mother.cover.isVisible ) {
							this.mother.cover.gameObject.SetActive ( true ) ;	
						}
					}
					
					list = this.mother.analyze.IsGun( this.mother.playerMa, this.icomMa ) ;
					
					if ( list.Count > 0 ) {
						if ( !this.mother.playerListen.isVisible ) {
							this.mother.gunButton.isEnabled = true ;
							if ( !this.mother.cover.isVisible ) {
								this.mother.cover.gameObject.SetActive ( true ) ;	
							}
						}
					}
				}
			}
			
			// The discard is placed in the fourteenth slot only for the IsGoal test, then the slot
			// is reset to "99".
			this.mother.playerMa[13].mahjongState.SetName ( this.icomMa.mahjongState.GetName () ) ;
			
			if ( this.mother.analyze.IsGoal ( this.mother.playerMa ) ) {
				this.mother.goalButton.isEnabled = true ;
				if ( !this.mother.cover.isVisible ) {
					this.mother.cover.gameObject.SetActive ( true ) ;	
				}
			}
			
			this.mother.playerMa[13].mahjongState.SetName("99") ;
			
			// While listening: a possible win shows text 3. At 19 player discards the hand's waits
			// are sent. Otherwise OnDownOk passes the turn automatically.
			if ( this.mother.playerListen.isVisible ) {
				if ( this.mother.goalButton.isEnabled ) {
					this.mother.allMaAction.ShowText ( true, 3 ) ;
				}
				else if ( this.mother.allMaAction.GetPlayerOcean () == 19 ) {
					this.mother.okButton.isEnabled = false ;
					waits = this.mother.analyze.IsListen ( this.mother.playerMa, 13, false ) ;
					this.mother.setChange ( false );
				
					this.kk.Clear() ;
					this.bb.Clear() ;
					this.cb.Clear() ;
				
					// Message layout: bytes 12 and 55, then every byte of GetMaType's array, then
					// the bytes of the encoded waits. kk was cleared above, so nothing from an
					// earlier send remains.
					this.cb = ByteArray.writeString(waits);
					this.bb = this.mother.allMaAction.GetMaType();
				
					this.kk.writeByte(12);
					this.kk.writeByte(55);
				
					for ( this.i= 0; this.i< this.bb.Count; this.i++) {
						this.kk.writeByte(this.bb[this.i]);
					}
				
					for ( this.i= 0; this.i< this.cb.Count; this.i++) {
						this.kk.writeByte(this.cb[this.i]);
					}
				
					this.mother.mother.SendMsg(this.kk.ToArray());					
				}
				else {
					this.mother.OnDownOk () ;	
				}
				
			}
			else {
				// At 19 player discards, setChange is turned off. The waits are sent unless a win
				// is possible, in which case actionSate becomes 8 and the end is started.
				if ( this.mother.allMaAction.GetPlayerOcean () == 19 ) {
					this.mother.setChange ( false );
					
					if ( !this.mother.goalButton.isEnabled ) {
						this.mother.okButton.isEnabled = false ;	
						waits = this.mother.analyze.IsListen ( this.mother.playerMa, 13, false ) ;
						
						this.kk.Clear () ;
						this.bb.Clear () ;
						this.cb.Clear () ;
					
						this.cb = ByteArray.writeString(waits);
						this.bb = this.mother.allMaAction.GetMaType();
					
						this.kk.writeByte(12);
						this.kk.writeByte(55);
					
						for ( this.i= 0; this.i< this.bb.Count; this.i++) {
							this.kk.writeByte(this.bb[this.i]);
						}
					
						for ( this.i= 0; this.i< this.cb.Count; this.i++) {
							this.kk.writeByte(this.cb[this.i]);
						}
					
						this.mother.mother.SendMsg(this.kk.ToArray());	
					}
					else {
						this.mother.actionSate = 8 ;
						this.mother.timeControl.PlayEnd () ;
					}
				}
				else {
					// When no claim is offered (cover hidden), OK is enabled and actionSate is 7,
					// the turn passes by itself through OnDownOk.
					if ( this.mother.okButton.isEnabled ) {
						if ( !this.mother.cover.isVisible && this.mother.actionSate == 7 ) {
							mother.OnDownOk () ;	
						}
					}
				}
				if(this.mother.mother.GetTestMode() && this.mother.mother.m_bTestAniBtn)
				{
					if(this.mother.mother.m_iStatu == 2){
						this.mother.mother. autoOcean("吃碰槓胡");
					}else if(this.mother.mother.m_iStatu == 1){
						this.mother.mother. autoOcean("碰槓");
					}
				}
			}
		}

		/// <summary>
		/// Sets every computer tile to depth 36, and each gun tile to 37 when above y -200 or to 6
		/// otherwise, then starts actionMaScore at item 0.
		/// </summary>
		public void GoalStop () {
			for ( int i = 0 ; i < mother.comMa.Count ; i++ ) {
				mother.comMa[i]._depth ( 36 ) ;
			}
			
			for ( int i = 0 ; i < mother.gunMa.Count ; i++ ) {
				if ( mother.gunMa[i].transform.localPosition.y > -200 ) {
						mother.gunMa[i]._depth ( 37 ) ;	
					}
					else {
						mother.gunMa[i]._depth ( 6 ) ;	
					}
			}
			
			mother.actionMaScore.Play () ;
			mother.actionMaScore.SetItem ( 0 ) ;
		}
			
		void Update () {
			if ( !this.accepTick ) {
              return;
            }
			
			this.dTime ++ ;
			
			// dTime is 1 on the first frame after Play, so every threshold below counts frames
			// since Play.
			switch (this.type) {
				case 1:
					if (this.dTime == 3) {
						this.PutMaStop () ;
					}
					break;
				case 2:
					if (this.dTime == 1) {
						this.mother.playGril.GrilAction ( 2 ) ;
					}
					
					if ( this.dTime == 31 ) {
						this.mother.playGril.GrilAction ( 0 ) ;
						if ( !this.mother.mother.GetTestMode() ) {
							this.kk.Clear () ;
							this.kk.writeByte(12);
							this.kk.writeByte(31);
							this.mother.mother.SendMsg(this.kk.ToArray());	
							
							this.accepTick = false ;
						}
						else {
							this.accepTick = false ;
							this.mother.recvMachineSend () ;
						}
					}
					break;
				case 3:
					if (this.dTime == 1) {
						this.mother.playGril.GrilAction ( 2 ) ;
					}
					if ( this.dTime == 31 ) {
						this.mother.playGril.playWin () ;
					}
					// Type 3 timeline: pose 2 on frame 1, playWin on 31, closeWin on 80, and
					// GoalStop on 85.
					if(this.dTime == 80)
					{
						this.mother.playGril.closeWin () ;
					}
					if(this.dTime == 85){
						this.accepTick = false ;
						this.GoalStop () ;
					}
					break;
				case 4:
					if (this.dTime == 1) {
						this.mother.playGril.GrilAction ( 2 ) ;
					}
					if ( this.dTime == 30 ) {
						this.mother.playGril.GrilAction ( 0 ) ;
						if ( !this.mother.mother.GetTestMode() ) {
							this.kk.Clear () ;
							this.kk.writeByte(12);
							this.kk.writeByte(34);
							this.mother.mother.SendMsg(this.kk.ToArray());	
							
							this.accepTick = false ;
						}
						else {
							this.accepTick = false ;
							this.mother.recvMachineSend () ;
						}
					}
					break;
				case 5:
					// Frames 2 to 5 keep the tile active and raise it 10 units each; frame 6
					// reports and stops the tick.
					switch ( this.dTime ) {
						case 2:
						case 3:
						case 4:
						case 5:
							this.mother.comMa[13].gameObject.SetActive ( true ) ;
							this.posVer2.x = this.mother.comMa[13].transform.localPosition.x ;	
							this.posVer2.y = this.mother.comMa[13].transform.localPosition.y + 10 ;	
				
							this.mother.comMa[13].transform.localPosition = this.posVer2 ;
							break;
						case 6:
							if ( !this.mother.mother.GetTestMode() ) {
								this.kk.Clear () ;
								this.kk.writeByte(12);
								this.kk.writeByte(32);
								this.mother.mother.SendMsg(this.kk.ToArray());	
							
								this.accepTick = false ;
							}
							else {
								this.accepTick = false ;
								this.mother.recvMachineSend () ;
							}
							break;
					}
					break;
			}
		}
	}
}
