/*
 * Scores a 3×3 reel result stored as nine numbers in Results.barResults. Init must run first. It
 * links the BarMachina whose bars and lines get lit, and fills eight index triples. With bars
 * numbered row by row, these triples are three rows, three columns and two diagonals. JudgeLine
 * tests for a whole-board pattern with JudgeAll, whose payout is kept apart in judgeAllWinBall.
 * Depending on the mission run type, it then scores single lines into winBall. GetIsJudgeAll
 * repeats the pattern test without effects or payout, and Reset clears winBall and the effects
 * between rounds.
 */
using UnityEngine;

namespace Game16
{
	public class JudgeLineAndScore 
	{
		private BarMachina mother;
		public int maxBarNum;
		public static int maxLineNum;
		public bool[] lineState;
		/// <summary>
		/// 记赢家球
		/// </summary>
		private int winBall = 0;
		/// <summary>
		/// Holds the payout of the last whole-board pattern. JudgeAll does not clear it when
		/// nothing matches, so it stays until JudgeAllWinBallReset.
		/// </summary>
		private int judgeAllWinBall =0;
		/// <summary>
		/// Whole-board icon code: 1..10 when all bars are equal, 111 when all are in 6..8, 112 when
		/// all are in 9..10, and 113 when all are in 1..4.
		/// </summary>
		private int allIconIndex = 0;
		public bool isSameColor = true;
		public bool isKindGhost = true;
		public bool isKindBanner = true;
		public bool isKindArmament = true;
		private Results currentResult = new Results ();
		private int[][] lineCorrespondIndex = new int[8][] ;
		private static int rate;

		public void Init(BarMachina barMachina, int barNum) {
			mother = barMachina;
			maxBarNum = barNum;
			lineState = new bool[8];
			for ( int i = 0; i < 8; i ++) {
				lineState [i] = false;
			}

			//赋值------------------------------------------------------
			lineCorrespondIndex[0]=new int[]{ 0 ,1 ,2 };
			lineCorrespondIndex[1]=new int[]{ 3 ,4 ,5 };
			lineCorrespondIndex[2]=new int[]{ 6 ,7 ,8 };
			lineCorrespondIndex[3]=new int[]{ 0 ,3 ,6 };
			lineCorrespondIndex[4]=new int[]{ 1 ,4 ,7 };
			lineCorrespondIndex[5]=new int[]{ 2 ,5 ,8 };
			lineCorrespondIndex[6]=new int[]{ 0 ,4, 8 };
			lineCorrespondIndex[7]=new int[]{ 6 ,4 ,2 };
		}

		//将reslut结果赋值给currentResult，参与后续的判断
		public int JudgeLine(Results results) {
			// winBall is not cleared here; it accumulates until Reset, so the return value is the
			// round's running total. Under N_COMMON, lines are scored only when no whole-board
			// pattern holds. Under the two random types, only a same-value board or that type's
			// own pattern blocks its lines, and X_RandomGhost always adds the ghost-count bonus.
			// Other run types add nothing.
			if (results == null) {
				return 0; 
			}
			currentResult = results;

			switch (this.currentResult.nowMission.m_RunType) {
			case MissionControl.RUN_TYPE.N_COMMON :
				JudgeAll ();
				if (!isSameColor && !isKindGhost && !isKindBanner && !isKindArmament) {
					JudgeCommonLine ();
				}				
				break;

			case MissionControl.RUN_TYPE.X_RandomGhost :
				JudgeAll ();
				if (!isSameColor && !isKindGhost) {
					JudgeGhostLine ();
				}

				JudgeMoreGhost ();
				break;

			case MissionControl.RUN_TYPE.W_RandomBanner :
				JudgeAll ();
				if (!isSameColor && !isKindBanner) {
					JudgeBannerLine ();
				}
				break;
			}
			return winBall;
		}

		//判断一般连线
		public void JudgeCommonLine() {
			for (int i = 0; i < 8; i ++) {
				// Lines whose first bar is 11 are skipped. Any three equal values mark and light
				// the line, but only values 2..5 pay here (14, 16, 18, 20). Other values are paid,
				// if at all, by the judges called after the loop.
				if( this.currentResult.barResults [this.lineCorrespondIndex [i][0]] != 11) {
					if(this.currentResult.barResults[this.lineCorrespondIndex[i][0]] == this.currentResult.barResults[this.lineCorrespondIndex[i][1]] &&
						this.currentResult.barResults[this.lineCorrespondIndex[i][1]] ==this.currentResult.barResults [this.lineCorrespondIndex [i][2]]) {
						lineState [i] = true;

						switch (this.currentResult.barResults [this.lineCorrespondIndex[i] [0]]) {
						case 2:
							winBall += 14;
							break;				
						case 3:
							winBall += 16;
							break;
						case 4:
							winBall += 18;
							break;
						case 5:
							winBall += 20;
							break;
						}

						this.SingleLineEffectPlay (i, true);
					}
				}
			}
			// These judges score the same board again, so one line can earn more than once. For
			// example, three 9s on a row are marked above and then paid 200 by JudgeGhostLine.
			// JudgeMoreGhost adds 100 more if those are the only ghosts on the board.
			JudgeGhostLine ();
			JudgeBannerLine ();
			JudgeKnifeLine ();
			JudgeMoreGhost ();
		}

		//判断连链珠线
		public void JudgeGhostLine() {
			for (int i = 0; i < 8; i ++) {				
				// All three bars must be 9 or 10. Equal triples pay 200 for 9 and 300 for 10, and
				// any mix, such as 9, 10, 9, pays 50.
				if (this.currentResult.barResults [this.lineCorrespondIndex [i] [0]] == 9 || this.currentResult.barResults [this.lineCorrespondIndex [i] [0]] == 10) {
					if (this.currentResult.barResults [this.lineCorrespondIndex [i] [1]] == 9 || this.currentResult.barResults [this.lineCorrespondIndex [i] [1]] == 10) {
						if (this.currentResult.barResults [this.lineCorrespondIndex [i] [2]] == 9 || this.currentResult.barResults [this.lineCorrespondIndex [i] [2]] == 10) { 
							if(this.currentResult.barResults[this.lineCorrespondIndex[i][0]] == this.currentResult.barResults[this.lineCorrespondIndex[i][1]] &&
								this.currentResult.barResults[this.lineCorrespondIndex[i][1]] ==this.currentResult.barResults [this.lineCorrespondIndex [i][2]]) {
								lineState [i] = true;
								// 银图片中奖
								if (this.currentResult.barResults [this.lineCorrespondIndex [i][0]] == 9) {
									winBall += 200;
								}
								// 金图片中奖
								if (this.currentResult.barResults [this.lineCorrespondIndex [i][0]] == 10) {
									winBall += 300;
								}
							} else {
								lineState [i] = true;
								winBall += 50;
							}
							this.SingleLineEffectPlay (i, true);
						}
					}
				}
			}
		}

		// 判断横幅珠线
		public void JudgeBannerLine() {
			for (int i = 0; i < 8; i ++) {				
				// Same scheme for values 6..8. Three equal values pay 30, 50 or 100 for 6, 7 or 8,
				// and any mix, such as 6, 8, 7, pays 10.
				if (this.currentResult.barResults [this.lineCorrespondIndex [i] [0]] == 6 || this.currentResult.barResults [this.lineCorrespondIndex [i] [0]] == 7 || this.currentResult.barResults [this.lineCorrespondIndex [i] [0]] == 8) {
					if (this.currentResult.barResults [this.lineCorrespondIndex [i] [1]] == 6 || this.currentResult.barResults [this.lineCorrespondIndex [i] [1]] == 7 || this.currentResult.barResults [this.lineCorrespondIndex [i] [1]] == 8) {
						if (this.currentResult.barResults [this.lineCorrespondIndex [i] [2]] == 6 || this.currentResult.barResults [this.lineCorrespondIndex [i] [2]] == 7 || this.currentResult.barResults [this.lineCorrespondIndex [i] [2]] == 8) { 
							if(this.currentResult.barResults[this.lineCorrespondIndex[i][0]] == this.currentResult.barResults[this.lineCorrespondIndex[i][1]] &&
								this.currentResult.barResults[this.lineCorrespondIndex[i][1]] ==this.currentResult.barResults [this.lineCorrespondIndex [i][2]]) {
								lineState [i] = true;
								// 3个白色横幅
								if (this.currentResult.barResults [this.lineCorrespondIndex [i][0]] == 6) {
									winBall += 30;
								}
								// 3个绿色横幅
								if (this.currentResult.barResults [this.lineCorrespondIndex [i][0]] == 7) {
									winBall += 50;
								}
								// 3个金色横幅
								if (this.currentResult.barResults [this.lineCorrespondIndex [i][0]] == 8) {
									winBall += 100;
								}
							} else {
								lineState [i] = true;
								winBall += 10;
							}
							this.SingleLineEffectPlay (i, true);
						}
					}
				}
			}
		}
		
		//判断匕首珠线
		public void JudgeKnifeLine() {
			for (int i = 0; i < 8; i ++) {				
				if (currentResult.barResults [this.lineCorrespondIndex [i] [0]] == 1) {
					if ( this.currentResult.barResults [this.lineCorrespondIndex [i] [1]] != 1) {
						lineState [i] = true;
						winBall += 2;
						this.SingleLineEffectPlay (i, true);						
					}
				}
				
				if (currentResult.barResults [this.lineCorrespondIndex [i] [0]] == 1 && currentResult.barResults [this.lineCorrespondIndex [i] [1]] == 1 && currentResult.barResults [this.lineCorrespondIndex [i] [2]] != 1) {
					lineState [i] = true;
					winBall += 5;
					this.SingleLineEffectPlay (i, true);
				}
				
				if (currentResult.barResults [this.lineCorrespondIndex [i] [0]] == 1 && currentResult.barResults [this.lineCorrespondIndex [i] [1]] == 1 && currentResult.barResults [this.lineCorrespondIndex [i] [2]] == 1) {
					lineState [i] = true;
					winBall += 10;
					this.SingleLineEffectPlay (i, true);
				}
			}
		}
		
		//连链珠连接超过3个
		public void JudgeMoreGhost() {
			// Counts 9s and 10s over all bars, regardless of lines. With two or more, each such
			// bar plays its ghost animation, and a bonus comes from one of three tables: all 9s,
			// all 10s, or mixed. For example, three 9s and one 10 make a mixed count of 4, which
			// adds 150. Counts above 8 have no entry and add nothing.
			int ghostCount = 0;
			int ghostRentetiaCount = 0;
			int ghostJinCount = 0;
			for (int i = 0; i < maxBarNum; i ++) {
				if (this.currentResult.barResults [i] == 9) {
					// 银色
					ghostCount ++;
					ghostRentetiaCount ++;
				}
				if (this.currentResult.barResults [i] == 10) {
					// 金色
					ghostCount ++;
					ghostJinCount ++;
				}
			}
			
			if (ghostCount > 1) {
				for (int i = 0; i < maxBarNum; i ++) {
					if (this.currentResult.barResults [i] == 9 || this.currentResult.barResults [i] == 10) {
						mother.bars[i].GhostAniPlay(true);
					}
				}
				if (ghostCount == ghostRentetiaCount) {
					switch (ghostCount) {
					case 2:
						winBall += 50;
						break;
					case 3:
						winBall += 100;
						break;
					case 4:
						winBall += 200;
						break;
					case 5:
						winBall += 500;
						break;
					case 6:
						winBall += 1250;
						break;
					case 7:
						winBall += 2500;
						break;
					case 8:
						winBall += 3750;
						break;
					}					
				} else if (ghostCount == ghostJinCount) {
					switch (ghostCount) {
					case 2:
						winBall += 75;
						break;
					case 3:
						winBall += 150;
						break;
					case 4:
						winBall += 300;
						break;
					case 5:
						winBall += 750;
						break;
					case 6:
						winBall += 1750;
						break;
					case 7:
						winBall += 3500;
						break;
					case 8:
						winBall += 5000;
						break;
					}
				} else if (ghostCount != ghostRentetiaCount && ghostCount != ghostJinCount) {
					switch (ghostCount) {
					case 2:
						winBall += 25;
						break;
					case 3:
						winBall += 75;
						break;
					case 4:
						winBall += 150;
						break;
					case 5:
						winBall += 350;
						break;
					case 6:
						winBall += 750;
						break;
					case 7:
						winBall += 1500;
						break;
					case 8:
						winBall += 3000;
						break;
					}	
				}					
			}
		}
		
		//判断全图案
		public bool GetIsJudgeAll(Results results) {
			// Sets the same flags and allIconIndex as JudgeAll, but pays nothing and lights
			// nothing. Its equality test also accepts boards of all 0 or all 11; for those no
			// index is written, and allIconIndex keeps its earlier value.
			currentResult = results;
			// 全相同？
			this.isSameColor = true;
			for (int i = 0; i < this.maxBarNum; i ++) {
				this.isSameColor = (this.isSameColor && this.currentResult.barResults [0] == this.currentResult.barResults [i]);
			}
			// 是匕首
			this.isKindArmament = true;
			if (!this.isSameColor) {
				for (int i = 0; i < this.maxBarNum; i ++) {
					// The index is written inside the loop while the flag is still true. A board
					// whose first bar fits a kind can therefore leave 113, 112 or 111 behind even
					// when the whole board fails. The return value, not the index, tells whether a
					// pattern holds.
					this.isKindArmament = (this.isKindArmament && (this.currentResult.barResults [i] == 1 || this.currentResult.barResults [i] == 2 || this.currentResult.barResults [i] == 3 || this.currentResult.barResults [i] == 4));
					if (this.isKindArmament) {
						allIconIndex = (113);	// 3个综合？
					}
				}
			}

			// 3bar都是银色ghost或者金色ghost?
			this.isKindGhost = true;
			if (!this.isSameColor) {
				for (int i = 0; i < this.maxBarNum; i ++) {
					this.isKindGhost = (this.isKindGhost && (this.currentResult.barResults [i] == 9 || this.currentResult.barResults [i] == 10));
					if (this.isKindGhost) {
						allIconIndex = (112);	// 3个综合？
					}
				}
			}
			this.isKindBanner = true;
			if (!this.isSameColor) {
				for (int i = 0; i < this.maxBarNum; i ++) {
					this.isKindBanner = (this.isKindBanner && (this.currentResult.barResults [i] == 6 || this.currentResult.barResults [i] == 7 || this.currentResult.barResults [i] == 8));
					if (this.isKindBanner) {
						allIconIndex = (111);	// 3个综合？
					}
				}
			}
			if (this.isKindArmament || this.isSameColor || this.isKindGhost || this.isKindBanner) {
				if (this.isSameColor) {
					if (this.currentResult .barResults [0] == 1) {
						this.allIconIndex = (1);
					} else if (this.currentResult .barResults [0] == 2) {
						this.allIconIndex = (2);
					} else if (this.currentResult .barResults [0] == 3) {
						this.allIconIndex = (3);
					} else if (this.currentResult .barResults [0] == 4) {
						this.allIconIndex = (4);
					} else if (this.currentResult .barResults [0] == 5) {
						this.allIconIndex = (5);
					} else if (this.currentResult .barResults [0] == 6) {
						this.allIconIndex = (6);
					} else if (this.currentResult .barResults [0] == 7) {
						this.allIconIndex = (7);
					} else if (this.currentResult .barResults [0] == 8) {
						this.allIconIndex = (8);
					} else if (this.currentResult .barResults [0] == 9) {
						this.allIconIndex = (9);
					} else if (this.currentResult .barResults [0] == 10) {
						this.allIconIndex = (10);
					}
				}
				return true;
			} else {
				return false;
			}
		}

		//判断全图案  增加全匕首---20180910
		public void JudgeAll() {
			this.isSameColor = true;
			for (int i = 0; i < maxBarNum; i ++) {
				// Here a board of all 0 or all 11 does not count as same-valued. It falls through
				// to the kind tests, which also fail, and then to line scoring.
				this.isSameColor = (this.isSameColor && this.currentResult.barResults [0] == this.currentResult.barResults [i] && this.currentResult.barResults [i] != 11 && this.currentResult.barResults [i] != 0);
			}

			if (this.isSameColor) {
				switch (this.currentResult.barResults [0]) {
				case 1 :
					this.judgeAllWinBall = 1000;
					this.allIconIndex = 1;
					break;
				case 2 :
					this.judgeAllWinBall = 1250;
					this.allIconIndex = 2;
					break;
				case 3 :
					this.judgeAllWinBall = 1500;
					this.allIconIndex = 3;
					break;
				case 4 :
					this.judgeAllWinBall = 1750;
					this.allIconIndex = 4;
					break;
				case 5 :
					this.judgeAllWinBall = 2000;
					this.allIconIndex = 5;
					break;
				case 6 :
					this.judgeAllWinBall = 2000;
					this.allIconIndex = 6;
					break;
				case 7 :
					this.judgeAllWinBall = 2500;
					this.allIconIndex = 7;
					break;
				case 8 :
					this.judgeAllWinBall = 5000;
					this.allIconIndex = 8;
					break;
				case 9 :
					this.judgeAllWinBall = 12500;
					this.allIconIndex = 9;
					break;
				case 10 :
					this.judgeAllWinBall = 17500;
					this.allIconIndex = 10;
					break;
				}
			}
				
			// 3bar都是匕首?		20180910 add
			this.isKindArmament = true;
			// The kind tests run only on a board that is not all one value. On a same-value board
			// the three kind flags keep their initial true. At most one kind can hold, because the
			// value sets 1..4, 9..10 and 6..8 do not overlap.
			if (! this.isSameColor) {
				for (int i = 0; i < this.maxBarNum; i ++) {	
					this.isKindArmament = (this.isKindArmament && (this.currentResult.barResults [i] == 1 || this.currentResult.barResults [i] == 2 || this.currentResult.barResults [i] == 3 || this.currentResult.barResults [i] == 4));
				}
				
				if (this.isKindArmament) {
					this.judgeAllWinBall = 375;
					this.allIconIndex = 113;	// 012匕首显示
				}
			}
			
			
			// ３バー連続中銀珠
			this.isKindGhost = true;	
			if (! this.isSameColor) {	// 全相同的情况优先判断
				for (int i = 0; i < this.maxBarNum; i ++) {	
					this.isKindGhost = (this.isKindGhost && (this.currentResult.barResults [i] == 9 || this.currentResult.barResults [i] == 10));
				}
				
				if (this.isKindGhost) {
					this.judgeAllWinBall = 5000;
					this.allIconIndex = 112;
				}
			}
			
			// ３バー連続中横幕
			this.isKindBanner = true;	
			if (! this.isSameColor) {	// 全相同的情况优先判断
				for (int i = 0; i < this.maxBarNum; i ++) {	
					this.isKindBanner = (this.isKindBanner && (this.currentResult.barResults [i] == 6 || this.currentResult.barResults [i] == 7 || this.currentResult.barResults [i] == 8));
				}
				
				if (this.isKindBanner) {
					this.judgeAllWinBall = 1000;
					this.allIconIndex = 111;
				}
			}
				
			if (this.isKindArmament || this.isSameColor || this.isKindGhost || this.isKindBanner) {
				for (int i = 0; i < this.maxBarNum; i ++) {
					// 3バーとも光らせる
					mother.FrameEffectPlay(i, true);
				}
			}
		}
		
		public int GetJudgeAllWinBall() {
			return this.judgeAllWinBall;
		}
		
		public int GetAllIconIndex() {
			return this.allIconIndex;
		}
		
		/// <summary>
		/// Clears allIconIndex to 0. JudgeAll and GetIsJudgeAll write it only when a pattern is
		/// found.
		/// </summary>
		public void SetAllIconIndex() {
			this.allIconIndex = 0;
		}
		
		/// <summary>
		/// 单线闪光
		/// </summary>
		/// <param name="lineIndex">Line index.</param>
		public void SingleLineEffectPlay (int lineIndex, bool isPlay) {
			// Shows or hides line lineIndex on the BarMachina, along with the slot background of
			// its three bars. lineIndex must be 0..7.
			this.mother.LinesShow(lineIndex, isPlay);
			for (int i = 0; i < 3; i++) {
				this.mother.bars [lineCorrespondIndex [lineIndex] [i]].SlotBGEffectIsPlay (isPlay);
			}
		    
		}
		
		public void JudgeAllWinBallReset () {
			this.judgeAllWinBall = 0;
		}
		
		//每局重置？
		public void Reset () {
			// Clears the flags, winBall and every line and bar effect, but not judgeAllWinBall or
			// allIconIndex, which have their own reset methods. Needs Init to have run, because
			// lineState and the bar links come from it.
			this.isSameColor = false;
			this.isKindGhost = false;
			this.isKindBanner = false;
			this.isKindArmament = false; 
			this.winBall = 0;
						
			for (int i = 0; i < 8; i ++) {
				lineState [i] = false;
				this.SingleLineEffectPlay (i, false);
			}
			for (int i = 0; i < this.maxBarNum; i ++) {
				this.mother.bars [i].SlotBGEffectIsPlay (false);
				this.mother.bars [i].GhostAniPlay(false);
			}
		}
	}
}
