/*
 * Runs the tile-swap animation for both hands and then rebuilds the table from a tag string. Play
 * resets the thirteen tiles on each side to fixed rows, hides the listen markers, gun tiles and
 * discards, and starts a frame counter. Update then narrows and widens the tiles over twelve
 * frames; on the thirteenth it restores their layout and calls Stop. Stop reads per-character
 * flags and two comma-separated discard lists from m_tag, so SetTag must be called with that
 * string before the animation ends. All scene objects are reached through mother, which
 * initActionMaChange must set first.
 */
using UnityEngine;

namespace Game12
{
	public class ActionMaChange : MonoBehaviour 
	{
		public PlayGame		mother ;	
		
		/// <summary>
		/// Frame counter read by Update; Play resets it to 0.
		/// </summary>
		public int			dTime ;
		/// <summary>
		/// Gates Update; Play sets it and the final frame clears it, so the animation runs once per
		/// Play.
		/// </summary>
		public bool			accepTick ;	
		
		/// <summary>
		/// Loop index kept as a field and shared by Play, Stop and Update.
		/// </summary>
		private int			i ;
		/// <summary>
		/// Holds 13 minus dTime, so during frames 8 to 12 it runs from 5 down to 1.
		/// </summary>
		private int			j ;
		
		/// <summary>
		/// Expected layout: at least six flag characters (a flag is set when it is '1'), followed
		/// by at least two more comma-separated fields holding the player's and the computer's
		/// discards as two-character codes.
		/// </summary>
		public string		m_tag = string.Empty ;
		/// <summary>
		/// Scratch vector reused for every position write; only x and y are ever set.
		/// </summary>
		private Vector2		posVec2 = new Vector2( 0 ,0 ) ;

		public ActionMaChange () {
			
		}

		public void initActionMaChange ( GameObject mom ) {
			this.mother = mom.GetComponentInChildren<PlayGame>() ;	
		}

		public void SetTag ( string str ) {
			this.m_tag = string.Empty ;
			this.m_tag = str ;
		}
		
		public void Play () {
			
			// Each hand tile keeps its x but is parked on its row (computer y -114, player y
			// -523), then set to type 1 with kind and number 0 before Update moves it.
			for ( this.i= 0; this.i< 13; this.i++ ) {
				this.mother.playerMa[this.i].BaybeControl (false);
				
				this.posVec2.x = this.mother.comMa[this.i].transform.localPosition.x ;		
				this.posVec2.y = -114 ;
				this.mother.comMa[this.i].transform.localPosition = this.posVec2 ;

				this.posVec2.x = this.mother.playerMa[this.i].transform.localPosition.x ;
				this.posVec2.y = -523 ;
				this.mother.playerMa[this.i].transform.localPosition = this.posVec2 ;
				
				this.mother.comMa[this.i].SelectMaType (1) ;
				this.mother.playerMa[this.i].SelectMaType (1) ;
				
				this.mother.comMa[this.i].SelectMa (0, 0) ;
				this.mother.playerMa[this.i].SelectMa (0, 0) ;
			}
			
			this.mother.playerListen.gameObject.SetActive ( false ) ;
			this.mother.comListen.gameObject.SetActive ( false ) ;
			
			for ( this.i= 0; this.i< 8; this.i++ ) {
				this.mother.gunMa[this.i].gameObject.SetActive ( false ) ;
			}

			for ( this.i= 0; this.i< 20; this.i++ ) {
				this.mother.playerOceanMa[this.i].gameObject.SetActive ( false ) ;
				this.mother.comOceanMa[this.i].gameObject.SetActive ( false ) ;
			}
			
			this.mother.playGril.GrilAction ( 2 ) ;
			this.mother.mother.playSound (15, false) ;
			
			// Arming the counter here makes Update begin the animation on the next frame.
			this.dTime = 0 ;
			this.accepTick = true ;
			
			if ( this.mother.mother.GetTestMode() ) {
				Debug.Log("開始換牌")	;
			}
			
			this.mother.changeDone = false ;
		}
		
		public void Stop () {
			// Flag characters 0 and 1 show the computer's and the player's listen markers. Stop
			// only turns them on, because Play has already hidden both.
			if ( this.m_tag.Substring ( 0, 1 ) == "1" ) {
				this.mother.comListen.gameObject.SetActive ( true ) ;
			}
			
			if ( this.m_tag.Substring ( 1, 1 ) == "1" ) {
				this.mother.playerListen.gameObject.SetActive ( true ) ;				
			}
			
			// A new empty list is made on every Stop, so waits from an earlier call never carry
			// over.
			this.mother.allListenMaType = new System.Collections.Generic.List<string>() ;
			
			// A listening player gets no claim buttons. The wait string is split into
			// two-character codes, so "1125" gives "11" and "25"; an odd trailing character is
			// dropped by the integer division.
			if ( this.mother.playerListen.isVisible ) {
				string waits = this.mother.analyze.IsListen( this.mother.playerMa, 13, true ) ;	
				
				for ( this.i= 0; this.i< (waits.Length/2); this.i++ ) {
					this.mother.allListenMaType.Add ( waits.Substring (this.i*2, 2) ) ;
				}
				
				// With the fourteenth slot hidden, the bytes 12, 26 are sent. With it visible,
				// actionMaTake is stopped if its own tick has already ended. Both paths set
				// actionSate to 17.
				if ( !this.mother.playerMa[13].gameObject.GetComponent<UIWidget>().isVisible ) {
					ByteArray _ba = new ByteArray();
					_ba.writeByte( 12 );
					_ba.writeByte( 26 );
					
					this.mother.mother.SendMsg(_ba.ToArray());
					this.mother.actionSate = 17 ;
				}
				else {
					this.mother.actionSate = 17 ;
					
					if ( !this.mother.actionMaTake.accepTick ) {
						this.mother.actionMaTake.Stop () ;
					}
				}
			}
			else {	
				// Computer tiles in state 0 or 4 are renamed "00"; tiles in any other state keep
				// their name.
				for  ( this.i= 0; this.i< 13; this.i++ ) {
					if ( this.mother.comMa[this.i].mahjongState.GetState () == 0 || this.mother.comMa[this.i].mahjongState.GetState () == 4 ) {
						
					}
					else {
						continue ;
					}			
					
					this.mother.comMa[this.i].mahjongState.SetName("00") ;
				}

			this.mother.okButton.isEnabled = true;

				// If dondenNum's text does not parse, TryParse leaves 0 and setChange is skipped.
				// It is also skipped once the computer's discard count reaches 19.
				int NowDondenNum = 0 ;
				int.TryParse( this.mother.dondenNum.text , out NowDondenNum);
				if(NowDondenNum > 0 )
				{
					if( this.mother.allMaAction.GetComOcean () < 19 )
					{
						this.mother.setChange( true );
					}

		        }

				
				
				System.Collections.Generic.List<Mahjong> list = new System.Collections.Generic.List<Mahjong>() ;
				
				// A visible fourteenth player tile selects actionSate 2 and checks on the whole
				// hand. Otherwise actionSate is 7, and flag characters 2 to 5 pick which checks
				// run against the player's ocean tile at GetPlayerOcean().
				if ( this.mother.playerMa[13].GetComponent<UIWidget>().isVisible ) {
					this.mother.actionSate = 2 ;
					
					// The listen button needs tiles 0, 4 and 8 all in state 0 or 4. Every enabled
					// button also activates cover if it is not yet visible.
					if ( this.mother.playerMa[0].mahjongState.GetState ()==0 || this.mother.playerMa[0].mahjongState.GetState ()==4 ) {
						if ( this.mother.playerMa[4].mahjongState.GetState ()==0 || this.mother.playerMa[4].mahjongState.GetState ()==4 ) {
							if ( this.mother.playerMa[8].mahjongState.GetState ()==0 || this.mother.playerMa[8].mahjongState.GetState ()==4 ) {
								this.mother.listenButton.isEnabled = true ;
								if ( !this.mother.cover.isVisible ) {
									this.mother.cover.gameObject.SetActive ( true ) ;	
								}							}
						}
					}
					
					list = this.mother.analyze.IsGunMyself ( this.mother.playerMa ) ;
					if ( list.Count > 0 ) {
						// The gun button is withheld while the player's listen marker is showing,
						// here and in the flag-4 branch.
						if ( !this.mother.playerListen.isVisible ) {
							this.mother.gunButton.isEnabled = true ;
							if ( !this.mother.cover.isVisible ) {
								this.mother.cover.gameObject.SetActive ( true ) ;	
							}
						}
					}
					
					if ( this.mother.analyze.IsGoal ( this.mother.playerMa ) ) {
						this.mother.goalButton.isEnabled = true ;
						if ( !this.mother.cover.isVisible ) {
							this.mother.cover.gameObject.SetActive ( true ) ;	
						}
					}
				}
				else {
					this.mother.actionSate = 7 ;
				
					if ( this.m_tag.Substring(2,1) == "1" ) {
						list = this.mother.analyze.IsEat ( this.mother.playerMa, this.mother.playerOceanMa[this.mother.allMaAction.GetPlayerOcean()] ) ;
						
						if ( list.Count > 0 ) {
							this.mother.eatButton.isEnabled = true ;
							if ( !this.mother.cover.isVisible ) {
								this.mother.cover.gameObject.SetActive ( true ) ;	
							}
						}
					}
					
					if ( this.m_tag.Substring(3,1) == "1" ) {
						list = this.mother.analyze.IsBump ( this.mother.playerMa, this.mother.playerOceanMa[this.mother.allMaAction.GetPlayerOcean()] ) ;
						
						if ( list.Count > 0 ) {
							this.mother.bumpButton.isEnabled = true ;
							if ( !this.mother.cover.isVisible ) {
								this.mother.cover.gameObject.SetActive ( true ) ;	
							}
						}
					}
				
					if ( this.m_tag.Substring(4,1) == "1" ) {
						list = this.mother.analyze.IsGun ( this.mother.playerMa, this.mother.playerOceanMa[this.mother.allMaAction.GetPlayerOcean()] ) ;
						
						if ( list.Count > 0 ) {
							if ( !this.mother.playerListen.isVisible ) {
								this.mother.gunButton.isEnabled = true ;
								if ( !this.mother.cover.isVisible ) {
									this.mother.cover.gameObject.SetActive ( true ) ;	
								}
							}
						}
					}
				
					if ( this.m_tag.Substring(5,1) == "1" ) {
						// The ocean tile's name is copied into the fourteenth slot only for the
						// IsGoal test and reset to "99" afterwards, leaving the hand as it was.
						this.mother.playerMa[13].mahjongState.SetName ( this.mother.playerOceanMa[this.mother.allMaAction.GetPlayerOcean()].mahjongState.GetName () ) ;
						
						if ( this.mother.analyze.IsGoal ( this.mother.playerMa ) ) {
							this.mother.goalButton.isEnabled = true ;
							if ( !this.mother.cover.isVisible ) {
								this.mother.cover.gameObject.SetActive ( true ) ;	
							}
						}
						
						this.mother.playerMa[13].mahjongState.SetName("99");
					}
				}	
			}
			
			// Example tag "100010,1125,33": comListen is shown, the flag-4 gun check may run, the
			// player's discards become "11" and "25", and the computer's discard becomes "33".
			// strs[1] and strs[2] must exist or the indexing below throws.
			string[] strs = this.m_tag.Split ( new char[] {','} ) ;
		    
			// All 20 slots per side are cleared first, so slots past the end of each list read
			// "00".
			for ( this.i= 0; this.i< 20; this.i++ ) {
				this.mother.playerOceanMa[this.i].mahjongState.SetName ( "00" ) ;
				this.mother.comOceanMa[this.i].mahjongState.SetName ( "00" ) ;
			}
			
			for ( this.i= 0; this.i< strs[1].Length / 2; this.i++ ) {
				this.mother.playerOceanMa[this.i].mahjongState.SetName ( strs[1].Substring (this.i*2, 2) ) ;
			}

			for ( this.i= 0; this.i< strs[2].Length / 2; this.i++ ) {
				this.mother.comOceanMa[this.i].mahjongState.SetName ( strs[2].Substring (this.i*2, 2) ) ;
			}
			
			this.mother.allMaAction.ShowCom ( this.mother.playerListen.isVisible ) ;
			this.mother.allMaAction.ShowMyself () ;
			this.mother.allMaAction.ShowOceanMa () ;
			
			bool check = false;
			// SetOkBtn gets 0 if any of the 14 player tiles is inactive or disabled, otherwise 1.
			for (int i = 0; i < 14; i++) {
				if(!this.mother.playerMa[i].isActiveAndEnabled)
				{
					check = true;
					break;
				}
			}
				if(check){
					this.mother.mother.SetOkBtn(0);
				}else{
					this.mother.mother.SetOkBtn(1);
				}
		}
		
		/// <summary>
		/// Advances one step per frame. The vertical moves cancel out: computer tiles go -25 in
		/// each of frames 1 to 6, +25 in frame 7 and +25 in each of frames 8 to 12, a net 0. Player
		/// tiles move the opposite way.
		/// </summary>
		void Update () {
			if ( !this.accepTick ) {
              return;
            }
			
			this.dTime ++ ;
			
			this.j = 13 - this.dTime ;
			
			switch (this.dTime) {
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
					for ( this.i= 0; this.i< 13; this.i++ ) {
						// Widths shrink by 6 per frame while x shifts so the computer row's tile 6
						// stays at x 632. At frame 1 computer tiles are 36 wide at 416 + 36i, and
						// at frame 6 only 6 wide. Player tiles at frame 1 are 60 wide at 73 + 60i.
						this.posVec2.x = 380 + (this.dTime * 36) + this.i * ( 42 - (this.dTime *6 ) ) ;
						this.posVec2.y = this.mother.comMa[this.i].transform.localPosition.y - 25 ;
						this.mother.comMa[this.i].transform.localPosition = this.posVec2 ;
						this.mother.comMa[this.i].gameObject.GetComponent<UIWidget>().width = 42 - (this.dTime *6 ) ;
						this.mother.comMa[this.i].gameObject.GetComponent<UIWidget>().height = 60 ;
						
						this.posVec2.x = 28 + (this.dTime * 45) + this.i * ( 66 - (this.dTime * 6) ) ;
						this.posVec2.y = this.mother.playerMa[this.i].transform.localPosition.y + 25 ;
						this.mother.playerMa[this.i].transform.localPosition = this.posVec2 ;
						this.mother.playerMa[this.i].gameObject.GetComponent<UIWidget>().width = 66 - (this.dTime *6 ) ;
						this.mother.playerMa[this.i].gameObject.GetComponent<UIWidget>().height = 92 ;	
					}
					break ;
				case 7:
					// Frame 7 changes only the girl's pose and y, so the narrowest widths from
					// frame 6 hold for one more frame.
					this.mother.playGril.GrilAction ( 1 ) ;
					for ( this.i= 0; this.i< 13; this.i++ ) {
						this.posVec2.x = this.mother.comMa[this.i].transform.localPosition.x ;
						this.posVec2.y = this.mother.comMa[this.i].transform.localPosition.y + 25 ;
						this.mother.comMa[this.i].transform.localPosition = this.posVec2 ;
						
						this.posVec2.x = this.mother.playerMa[this.i].transform.localPosition.x ;
						this.posVec2.y = this.mother.playerMa[this.i].transform.localPosition.y - 25 ;
						this.mother.playerMa[this.i].transform.localPosition = this.posVec2 ;
					}
					break ;
				case 8:
				case 9:
				case 10:
				case 11:
				case 12:
					for ( this.i= 0; this.i< 13; this.i++ ) {
						// Replays the frame 5 to 1 widths in reverse: j = 5 gives computer tiles
						// 12 wide, and j = 1 gives 36.
						this.posVec2.x = 380 + (this.j*36) + this.i * ( 42 - (this.j *6 ) ) ;
						this.posVec2.y = this.mother.comMa[this.i].transform.localPosition.y + 25 ;
						this.mother.comMa[this.i].transform.localPosition = this.posVec2 ;
						this.mother.comMa[this.i].gameObject.GetComponent<UIWidget>().width = 42 - (this.j*6) ;
						this.mother.comMa[this.i].gameObject.GetComponent<UIWidget>().height = 60 ;
					
						this.posVec2.x = 28 + (this.j*45) + this.i * ( 66 - (this.j*6) ) ;
						this.posVec2.y = this.mother.playerMa[this.i].transform.localPosition.y - 25 ;
						this.mother.playerMa[this.i].transform.localPosition = this.posVec2 ;
						this.mother.playerMa[this.i].gameObject.GetComponent<UIWidget>().width = 66 - (this.j*6) ;
						this.mother.playerMa[this.i].gameObject.GetComponent<UIWidget>().height = 92 ;
					}
					break ;
				default :
					// Frame 13 restores full sizes: computer tiles 42 wide, spaced 38 apart from x
					// 380, and player tiles 66 wide, spaced 66 apart from x 28. Stop then runs
					// before accepTick is cleared.
					for ( this.i= 0; this.i< 13; this.i++ ) {
						this.posVec2.x = 380 + this.i * 38 ;
						this.posVec2.y = this.mother.comMa[this.i].transform.localPosition.y ;
						this.mother.comMa[this.i].transform.localPosition = this.posVec2 ;
						this.mother.comMa[this.i].gameObject.GetComponent<UIWidget>().width = 42 ;
						this.mother.comMa[this.i].gameObject.GetComponent<UIWidget>().height = 60 ;
					
						this.posVec2.x = 28 + this.i * 66 ;
						this.posVec2.y = this.mother.playerMa[this.i].transform.localPosition.y ;
						this.mother.playerMa[this.i].transform.localPosition = this.posVec2 ;
						this.mother.playerMa[this.i].gameObject.GetComponent<UIWidget>().width = 66 ;
						this.mother.playerMa[this.i].gameObject.GetComponent<UIWidget>().height = 92 ;	
					}
					this.mother.playGril.GrilAction ( 0 ) ;
					this.Stop () ;
					this.accepTick = false ;	
					break;	
			}
		}
	}
}
