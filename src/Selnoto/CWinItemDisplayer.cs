/*
 * Overlays five concentric rings of display items on the game rolls and plays timed effects on
 * them: a winning-line highlight, a bonus collection flight, and gem explosions followed by
 * refilling the holes. showWin, startCollect and explode set up the items, clear a done flag and
 * zero the timer. tick, called once per frame, then runs only the first unfinished phase. When the
 * explode phase ends it calls fillHole, which starts the fill phase. Results are pushed back
 * through gameRoll, energyBar, lineItemManager and SoundManager on m_game37Game.
 */
using System; 
using UnityEngine;

namespace Selnoto
{
	public class CWinItemDisplayer : DrawBase
	{
		private CDisplayItem[][] items;
		private DrawBase[] bonusItem;
		/// <summary>
		/// Screen positions of the four bonus icons. Subtracting 636 and 607 gives local
		/// coordinates, the same conversion the collect flight uses for its target.
		/// </summary>
		private float[]	bonusItemX = {290.0f,374.0f,908.0f,985.0f};
		private float[]	bonusItemY = {225.0f,166.0f,168.0f,225.0f};
		private int[][] lineItemIndex = {new int[]{0,1,2,3,4},new int[]{1,3,5,7,9},new int[]{1,4,7,10,13},new int[]{2,6,10,14,18},new int[]{2,7,12,17,22}};
		private int bonusLine;
		/// <summary>
		/// For each line, the number of exploding items scheduled so far. It also staggers their
		/// start ticks.
		/// </summary>
		private int[] explodeTime = new int[5];
		/// <summary>
		/// For each ring, the collect flight state: [0,1] total offset, [2,3] current position,
		/// [4,5] target, [6] this tick's step fraction.
		/// </summary>
		private float[][] path;

		public CGame37Main m_game37Game;
		public bool showWinDone;
		public bool collectDone;
		public bool explodeDone;
		public bool fillHoleDone;
		private int timer;
		private int max;
		private int winIndex;
		private int[] moveItemCount;
		private int[][] newResult;
		private bool[] explodeIndex;
		/// <summary>
		/// These counters are fields, so every looping method shares them. Calling one looping
		/// method from inside another's loop would overwrite the caller's counter.
		/// </summary>
		private int i;
		private int j;
		private int k;
		private float tempRotat;
		private int iRollIdx;
		private int iLineIdx;
		
		public CWinItemDisplayer ()
		{
		}
		
		public void init(CGame37Main _game37Main)
		{
			m_game37Game = _game37Main;
			collectDone = true;
			showWinDone = true;
			fillHoleDone = true;
			explodeDone = true;
			
			path = new float[4][];
			for (i=0;i<4;i++)	path[i] = new float[7];
			
			items = new CDisplayItem[5][];
			explodeIndex = new bool[25];
			newResult = new int[5][];
			moveItemCount = new int[6];
			
			for (i=0;i<5;i++)
			{
				// Rings 0..4 have 5, 10, 14, 19 and 23 slots.
				items[i] = new CDisplayItem[(i+1)*5-(i/2)];
				newResult[i] = new int[(i+1)*5-(i/2)];
				for (j=0;j<items[i].Length;j++)
				{	
					// Line slots get boom indexes i*5+k, so they get lighting and boom sprites.
					// All other slots pass -1 and have neither.
					if (j == lineItemIndex[i][0])
					{
						items[i][j] = CRes._Res.createDraw<CDisplayItem>("item_" + i + "_" + j, null, "", 0.0f,0.0f, gameObject, depth, Pivot.TopLeft);
						items[i][j].init(i,i*5,m_game37Game);
					}
					else if (j == lineItemIndex[i][1])
					{
						items[i][j] = CRes._Res.createDraw<CDisplayItem>("item_" + i + "_" + j, null, "", 0.0f,0.0f, gameObject, depth, Pivot.TopLeft);
						items[i][j].init(i,i*5+1,m_game37Game);
					}
					else if (j == lineItemIndex[i][2])
					{
						items[i][j] = CRes._Res.createDraw<CDisplayItem>("item_" + i + "_" + j, null, "", 0.0f,0.0f, gameObject, depth, Pivot.TopLeft);
						items[i][j].init(i,i*5+2,m_game37Game);
					}
					else if (j == lineItemIndex[i][3])
					{
						items[i][j] = CRes._Res.createDraw<CDisplayItem>("item_" + i + "_" + j, null, "", 0.0f,0.0f, gameObject, depth, Pivot.TopLeft);
						items[i][j].init(i,i*5+3,m_game37Game);
					}
					else if (j == lineItemIndex[i][4])
					{
						items[i][j] = CRes._Res.createDraw<CDisplayItem>("item_" + i + "_" + j, null, "", 0.0f,0.0f, gameObject, depth, Pivot.TopLeft);
						items[i][j].init(i,i*5+4,m_game37Game);
					}
					else
					{
						items[i][j] = CRes._Res.createDraw<CDisplayItem>("item_" + i + "_" + j, null, "", 0.0f,0.0f, gameObject, depth, Pivot.TopLeft);
						items[i][j].init(i,-1,m_game37Game);
					}
					items[i][j].name = "winItem_" + i + "_" + j;
					// Angles step by 180/(5*(i+1)) back from 72 at the last slot. Ring 0 runs -72,
					// -36, 0, 36, 72.
					items[i][j].setRotation(72-(items[i].Length-1-j)*(180f/(5*(i+1))));
				}
			}
			
			bonusItem = new DrawBase[4];
			for (i=0;i<4;i++)
			{
				bonusItem[i] = CRes._Res.createDraw<DrawBase>("item_" + i, CRes._Res.Atlas_1, "icon_6", 0.0f,0.0f, gameObject,23,Pivot.TopLeft);
				bonusItem[i].pivot = Pivot.Center;
				bonusItem[i].x = bonusItemX[i]-636.0f;
				bonusItem[i].y = bonusItemY[i]-607.0f;
				bonusItem[i].visible = false;
			}
			
			removeAllItem();
		}
		
		public void reset()
		{
			timer = 0;
			bonusLine = -1;
			collectDone = true;
			showWinDone = true;
			fillHoleDone = true;
			explodeDone = true;
			
			for (i=0;i<4;i++)
				bonusItem[i].visible = false;
			
			for (i=0;i<5;i++)
			{
				for (j=0;j<items[i].Length;j++)
				{
					items[i][j].removeChildBy();
					items[i][j].setVisible(false);
					items[i][j].reset();
					items[i][j].setRotation(72-(items[i].Length-1-j)*(180f/(5*(i+1))));
				}
			}
		}

		public void tick()
		{
			if (!showWinDone)
			{
				for (i=0;i<5;i++)
				{
					// The win item grows 2 px and brightens 0.2 for five ticks, reaching full
					// light. It holds, undoes the change over ticks 25..29, and at tick 30 hands
					// the symbol back to the roll.
					if (timer < 5)
					{
						items[i][lineItemIndex[i][winIndex]].increaseSize(2,2);
						items[i][lineItemIndex[i][winIndex]].increaseLightingAlpha(0.2f);
					}
					else if ((timer>24)&&(timer<30))
					{
						items[i][lineItemIndex[i][winIndex]].increaseSize(-2,-2);
						items[i][lineItemIndex[i][winIndex]].increaseLightingAlpha(-0.2f);
					}
					else if (timer == 30)
					{
						m_game37Game.gameRoll.roll[i].setItem(winIndex, false);
						items[i][lineItemIndex[i][winIndex]].removeChildBy();
					}
					items[i][lineItemIndex[i][winIndex]].tick();
				}
				if (timer == 25)
					m_game37Game.energyBar.endGrow(3);
				// The phase finishes at timer 32, once every step above has run.
				if (timer > 31)
				{
					showWinDone = true;
					m_game37Game.lineItemManager.hideWinLine();
				}
				timer ++;
			}
			else if (!collectDone)
			{
				// Only rings 0..3 take part. Ring i runs the same schedule shifted by 2i ticks.
				for (i=0;i<4;i++)
				{
					if ((timer >= i*2)&&(timer < 5+i*2))
					{
						items[i][lineItemIndex[i][bonusLine]].increaseSize(2,2);
						items[i][lineItemIndex[i][bonusLine]].increaseLightingAlpha(0.2f);
					}
					else if ((timer >= 5+i*2)&&(timer<15+i*2))
					{
					}
					else if ((timer >= 15+i*2)&&(timer<30+i*2))
					{
						if (timer == 15+i*2)
						{
							path[i][0] = bonusItemX[i]-(636+items[i][lineItemIndex[i][bonusLine]].x);
							path[i][1] = bonusItemY[i]-(607+items[i][lineItemIndex[i][bonusLine]].y);
							path[i][2] = items[i][lineItemIndex[i][bonusLine]].x;
							path[i][3] = items[i][lineItemIndex[i][bonusLine]].y;
							path[i][4] = bonusItemX[i]-636;
							path[i][5] = bonusItemY[i]-607;
						}
						// The fraction starts at 0.01, grows by 1.56 for seven ticks to about
						// 0.225, then shrinks back. The fifteen fractions add up to about 0.99, so
						// the item ends near its target and is snapped there at tick 30+2i.
						if (timer == 15+i*2) path[i][6] = 0.01f;
						else if ((timer>15+i*2)&&(timer<23+i*2)) path[i][6] *= 1.56f;
						else path[i][6] /= 1.56f;
						path[i][2] += path[i][0]*path[i][6];
						path[i][3] += path[i][1]*path[i][6];
						items[i][lineItemIndex[i][bonusLine]].moveTo(path[i][2], path[i][3]);
						// Alpha fades from 6/7 to 0 during the first seven flight ticks, then
						// rises back to 1 from tick 23+2i.
						if ((timer >= 15+i*2)&&(timer<=21+i*2))
							items[i][lineItemIndex[i][bonusLine]].setAlpha((21+i*2-timer)/7.0f);
						else if ((timer >= 23+i*2)&&(timer<=29+i*2))
						{
							items[i][lineItemIndex[i][bonusLine]].setAlpha((timer-(22+i*2))/7.0f);
							if (timer == 23+i*2)
							{
								items[i][lineItemIndex[i][bonusLine]].lightingItem.visible = true;
								items[i][lineItemIndex[i][bonusLine]].rotation = 0;
							}
						}
					}
					else if ((timer >= 30+i*2)&&(timer<35+i*2))
					{
						if (timer == 30+i*2)
						{
							if (i == 0)
							{
								SoundManager.playSound(SoundManager.SOUND_TYPE.BONUS_START_BG, false);
							}
							items[i][lineItemIndex[i][bonusLine]].moveTo(path[i][4], path[i][5]);
						}
						items[i][lineItemIndex[i][bonusLine]].increaseSize(-2,-2,items[i][lineItemIndex[i][bonusLine]].x,items[i][lineItemIndex[i][bonusLine]].y,false);
					}
					else if ((timer >= 40+i*2)&&(timer<i*2+45))
					{
						items[i][lineItemIndex[i][bonusLine]].increaseLightingAlpha(-0.2f);
					}
					else if (timer == i*2+45)
					{
						// Both sides take the shrunk symbol's height, so the bonus icon comes out
						// square.
						bonusItem[i].width = items[i][lineItemIndex[i][bonusLine]].item.height;
						bonusItem[i].height = items[i][lineItemIndex[i][bonusLine]].item.height;
						bonusItem[i].visible = true;
						items[i][lineItemIndex[i][bonusLine]].setRotation(items[i][lineItemIndex[i][bonusLine]].getRotation());
						items[i][lineItemIndex[i][bonusLine]].removeChildBy();
					}
					items[i][lineItemIndex[i][bonusLine]].tick();
				}
				if (timer == 30)
					m_game37Game.energyBar.endGrow(5);
				
				// The phase ends at 73, well after ring 3's last step at tick 51.
				if (timer>=73)
				{
					collectDone = true;
					m_game37Game.lineItemManager.hideWinLine();
				}
				timer ++;
			}
			else if (!explodeDone && fillHoleDone)
			{
				// Flat index i maps to roll i%5 and line i/5, the same layout explode used.
				for (i=0;i<25;i++)
				{
					if (explodeIndex[i])
					{
						if (timer == items[i%5][lineItemIndex[i%5][i/5]].explodeTime)
						{
							m_game37Game.gameRoll.roll[i%5].setItem(i/5,true);
							items[i%5][lineItemIndex[i%5][i/5]].startExplode();
						}
						else if (timer == 26+max*5+17)
						{
							m_game37Game.gameRoll.roll[i%5].setItem(i/5,false);
							items[i%5][lineItemIndex[i%5][i/5]].removeChildBy();
						}
						items[i%5][lineItemIndex[i%5][i/5]].tick();
					}
				}
				
				// Starting the fill sets fillHoleDone false, so later ticks move on to the fill
				// branch.
				if (timer == 26+max*5+17) fillHole();
				timer ++;
			}
			else if (!fillHoleDone)
			{
				for (i=0;i<5;i++)
				{
					for (j=0;j<items[i].Length;j++)
					{
						if (items[i][j].item.visible)
						{
							// Each moving item follows a schedule shifted by its moveItemCount m.
							// It grows 1 px during ticks m+1..m+7, rotates during m+13..m+23, and
							// shrinks during m+27..m+33, ending at its original size.
							if (timer > items[i][j].moveItemCount)
							{
								if (timer <= 7+items[i][j].moveItemCount)
								{
									items[i][j].increaseSize(1,1);
									if (timer == 1+items[i][j].moveItemCount)
									{
										// The rotation steps below add up to 1+4+(8+7+...+1) = 41
										// parts of the total turn, hence the division by 41.
										items[i][j].rotateAngle = (items[i][j].destination-items[i][j].getRotation())/41.0f;
									}
								}
								else if (timer > 12+items[i][j].moveItemCount)
								{
									if (timer == 13+items[i][j].moveItemCount)
									{
										items[i][j].setRotation(items[i][j].getRotation()+items[i][j].rotateAngle);
									}
									else if (timer == 14+items[i][j].moveItemCount)
									{
										items[i][j].setRotation(items[i][j].getRotation()+4*items[i][j].rotateAngle);
									}
									else if (timer <= 22+items[i][j].moveItemCount)
									{
										items[i][j].setRotation(items[i][j].getRotation()+(23+items[i][j].moveItemCount-timer)*items[i][j].rotateAngle);
									}
									else if (timer == 23+items[i][j].moveItemCount)
									{
										// Snapping to the destination removes any rounding left by
										// the stepwise rotation.
										items[i][j].setRotation(items[i][j].destination);
									}
									else if(timer > 26+items[i][j].moveItemCount)
									{
										if (timer <= 33+items[i][j].moveItemCount)
										{
											items[i][j].increaseSize(-1,-1);
											if (timer == 33+items[i][j].moveItemCount)
											{
												// Slot j of ring i maps to roll position j+i+2+i/2;
												// for example ring 2 slot 0 gives 5.
												m_game37Game.gameRoll.roll[i].setRollItem(j+i+2+i/2,false);
												m_game37Game.gameRoll.roll[i].setItemValue(j+i+2+i/2,items[i][j].getItemIndex());
												items[i][j].removeChildBy();
											}
										}
									}
								}
							}
						}
					}
				}
				if (timer == 1)
				{
					SoundManager.playSound(SoundManager.SOUND_TYPE.BONUS_SOUND_FILL_UP, false);			 
				}
				if (timer == 7)
				{
					SoundManager.playSound(SoundManager.SOUND_TYPE.BONUS_SOUND_FILL, false);
				}
				if (timer == 25)
					m_game37Game.energyBar.endGrow(3);
				// The phase waits for the slowest ring, because moveItemCount[5] holds the largest
				// per-ring count.
				if (timer > 33 + moveItemCount[5])
				{
					fillHoleDone = true;
					explodeDone = true;
				}
				timer ++;
			}
		}
		
		public void fillHole()
		{
			m_game37Game.gameRoll.endCounting();
			for (i=0;i<5;i++)
			{
				for (j=0;j<newResult[i].Length;j++)
				{
					// Truncating to two decimals yields values that setRotation's rounding keeps
					// unchanged, so the equality test below can match.
					tempRotat = 72-(newResult[i].Length-j-1)*180f/((i+1)*5);
					tempRotat = (int)(tempRotat*100)/100.0f;
					items[i][j].destination = tempRotat;
					items[i][j].setRotation(tempRotat);
				}
			}
			
			for (i=0;i<5;i++)
			{
				moveItemCount[i] = 0;
				for (j=4;j>=0;j--)
				{
					// For each exploded slot, every item at or below that slot's angle is pushed
					// back one step. The sliding then fills the hole from the lower side.
					if (explodeIndex[i+j*5])
					{
						for (k=0;k<items[i].Length;k++)
						{
							tempRotat = 72-(items[i].Length - lineItemIndex[i][j]-1)*180f/((i+1)*5);
							tempRotat = (int)(tempRotat*100)/100.0f;
							if (tempRotat >= items[i][k].getRotation())
							{
								tempRotat = items[i][k].getRotation()-180f/((i+1)*5);
								tempRotat = (int)(tempRotat*100)/100.0f;
								items[i][k].setRotation(tempRotat);
							}
						}
					}
				}
			}
			
			for (i=0;i<5;i++)
			{
				for (j=0;j<newResult[i].Length;j++)
				{
					// Items that are no longer at their home angle are the ones that must slide
					// in. They receive the new symbols and staggered starts 0, 1, 2... within
					// their ring.
					if (items[i][j].destination != items[i][j].getRotation())
					{
						items[i][j].setItem(newResult[i][j]);
						items[i][j].item.visible = true;
						items[i][j].item.alpha = 1;
						items[i][j].item.depth = 12;
						m_game37Game.gameRoll.roll[i].setRollItem(j+i+2+i/2,true);
						items[i][j].moveItemCount = moveItemCount[i];
						moveItemCount[i]++;
					}
				}
			}
			// Index 5 stores the largest count across the five rings.
			moveItemCount[5] = Mathf.Max(new int[] {moveItemCount[0], moveItemCount[1], moveItemCount[2], moveItemCount[3], moveItemCount[4]});
			
			timer = 0;
			fillHoleDone = false;
		}
		
		#region start effect
		public void explode(bool[][] _explodeIndex, int[][] _newResult)
		{
			removeAllItem();
		
			for (i=0;i<5;i++)
			{
				for (j=0;j<newResult[i].Length;j++)
				{
					newResult[i][j] = _newResult[i][j];
				}
				explodeTime[i] = 0;
			}
			
			for (i=0;i<25;i++)
			{
				iRollIdx = i%5;
				iLineIdx = i/5;
				
				// _explodeIndex is indexed [line][roll].
				explodeIndex[i] = _explodeIndex[i/5][i%5];
				if (explodeIndex[i])
				{
					items[iRollIdx][lineItemIndex[iRollIdx][iLineIdx]].explodeTime = Mathf.Abs(2-iLineIdx)*3 + explodeTime[iLineIdx]*UnityEngine.Random.Range(1,6);
					items[iRollIdx][lineItemIndex[iRollIdx][iLineIdx]].explodeIndex = i;
					explodeTime[iLineIdx] ++;
					items[iRollIdx][lineItemIndex[iRollIdx][iLineIdx]].setItem(m_game37Game.gameRoll.roll[iRollIdx].getRollItem((iLineIdx+2)*(iRollIdx+1)));
					items[iRollIdx][lineItemIndex[iRollIdx][iLineIdx]].item.visible = true;
					items[iRollIdx][lineItemIndex[iRollIdx][iLineIdx]].item.alpha = 1;
					m_game37Game.gameRoll.roll[iRollIdx].setItem(iLineIdx, true);
					// A change of -1 clamps the lighting alpha to 0, so no lighting shows during
					// the explosion.
					items[iRollIdx][lineItemIndex[iRollIdx][iLineIdx]].increaseLightingAlpha(-1);
				}
			}
			
			SoundManager.playSound(SoundManager.SOUND_TYPE.SOUND_GEM, false);
			m_game37Game.energyBar.startGrow(2,9,-1);
			
			explodeDone = false;
			// The largest per-line count sets the shared end tick used in tick.
			max = Mathf.Max(new int[] {explodeTime[0], explodeTime[1], explodeTime[2], explodeTime[3], explodeTime[4]});
			timer = 0;
		}
		#endregion
		
		#region show win
		public void showWin(int _index, int itemSet)
		{
			bool[] win = new bool[5];
			removeAllItem();
			winIndex = _index;
			
			SoundManager.playSound(SoundManager.SOUND_TYPE.SOUND_GEM, false);
			
			for (i=0;i<5;i++)
			{
				// Decimal digit i set to 1 marks ring i as winning; for example 11010 marks rings
				// 1, 3 and 4.
				if ((int)(itemSet/Mathf.Pow(10,i))%10 == 1)
				{
					win[i] = true;
				}
				else
					win[i] = false;
			}
			
			for (i=0;i<5;i++)
			{
				if (win[i])
				{
					int itemIdx = lineItemIndex[i][winIndex];
					items[i][itemIdx].setItem(m_game37Game.gameRoll.roll[i].getRollItem((winIndex+2)*(i+1)));
					items[i][itemIdx].item.visible = true;
					items[i][itemIdx].item.alpha = 1;
					items[i][itemIdx].item.depth = 23;
					items[i][itemIdx].lightingItem.visible = true;
					items[i][itemIdx].lightingItem.alpha = 0;
					m_game37Game.gameRoll.roll[i].setItem(winIndex, true);
				}
			}
			
			m_game37Game.energyBar.startGrow(2,9,-1);
			
			showWinDone = false;
			timer = 0;
		}
		#endregion
		
		#region bonus collect item
		public void startCollect(int _bonusLine)
		{
			// -1 means there is no bonus line, so no collect phase starts.
			if (_bonusLine == -1) return;
			
			removeAllItem();

			collectDone = false;
			bonusLine = _bonusLine;
			
			SoundManager.playSound(SoundManager.SOUND_TYPE.SOUND_BONUS_COLLECT, false);
			
			for (i=0;i<4;i++)
			{
				m_game37Game.gameRoll.roll[i].setItem(bonusLine, true);
				items[i][lineItemIndex[i][bonusLine]].reset();
				items[i][lineItemIndex[i][bonusLine]].setItem(5);
				// A zero size change with isRotate re-places the item on its arc slot after reset.
				items[i][lineItemIndex[i][bonusLine]].increaseSize(0,0,0,0,true);
				items[i][lineItemIndex[i][bonusLine]].item.visible = true;
				items[i][lineItemIndex[i][bonusLine]].item.depth = 23;
				items[i][lineItemIndex[i][bonusLine]].lightingItem.visible = true;
				items[i][lineItemIndex[i][bonusLine]].lightingItem.alpha = 0;
			}
			
			m_game37Game.energyBar.startGrow(2,9,-1);
			
			timer = 0;
		}
		
		#endregion

		
		#region remove
		public void removeAllItem()
		{
			for (i=0 ; i<5 ; i++)
			{
				// The outer counter is the shared field i, so callers must finish using i before
				// calling this method.
				for (int j=0 ; j<items[i].Length ; j++)
				{
					items[i][j].removeChildBy();
				}
			}
		}
		
		public void removeBonusItem()
		{
			for (i=0;i<4;i++)
				bonusItem[i].visible = false;
		}
		#endregion
	}
}
