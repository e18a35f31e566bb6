/*
 * Lays out and redraws two hands of Mahjong tiles, their two ocean rows and the goal sequence,
 * working entirely through the PlayGame found under the object passed to initAllMaAction. It reads
 * and rewrites that object's tile lists (playerMa, comMa, babyMa, gunMa and the two ocean lists).
 * Tile data comes in as byte pairs or two-digit names through SetComInf and SetEndComInf, and goes
 * out through GetMaType. DoSort reorders a hand, and ShowMyself and ShowCom then place each tile
 * at hard-coded local coordinates, treating a tile with a nonzero sort or state as the first of a
 * group of three. OpenGoal and TestOpenGoal store the goal details in private fields; once
 * bSitMahjong is set, Update counts frames and runs playAni, sit13Mahjong, sitAllMahjong, a sound
 * and a final playWord at fixed ticks. initAllMaAction has to run before any other method, because
 * every method dereferences mother.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Game12
{
	public class AllMaAction : MonoBehaviour
    {
       	/// <summary>
       	/// Set by initAllMaAction; every method here reads and writes tile lists, buttons and
       	/// sprites through it.
       	/// </summary>
       	public PlayGame mother;

        /// <summary>
        /// Frame counter for the timed goal sequence. OpenGoal and TestOpenGoal reset it to 0, and
        /// Update acts on it at 10, 60, 85, 93 and 120.
        /// </summary>
        private int iTick = 0;
        /// <summary>
        /// While true, Update advances iTick and runs the timed steps. OpenGoal sets it when m_iWho
        /// is nonzero and m_iBtNo is not 50, and TestOpenGoal sets it. It is cleared at tick 120,
        /// or by playAni in the goalMyself branch.
        /// </summary>
        private bool bSitMahjong = false;
        /// <summary>
        /// Scratch vector reused for every localPosition write. Its x and y are overwritten right
        /// before each use, so no value carries over between calls.
        /// </summary>
        private Vector2 maVer2 = new Vector2();

        /// <summary>
        /// These fields copy OpenGoal's arguments so the steps that Update runs on later frames can
        /// still use them.
        /// </summary>
        private int m_iWho;
        private string m_sGoalMa;
        private bool m_bGoalMyself;
        private int m_iBtNo;
        /// <summary>
        /// Read one byte per tile at indexes 0 to 12 by sitAllMahjong.
        /// </summary>
        private ByteArray m_ComMa;

        /// <summary>
        /// Must run before anything else in this class; it takes the first PlayGame found on mom or
        /// its children and resets the scratch vector.
        /// </summary>
        public void initAllMaAction(GameObject mom)
        {
            mother = mom.GetComponentInChildren<PlayGame>();
            maVer2 = new Vector2(0, 0);
        }

        /// <summary>
        /// Sets ma's state first and only then counts the zero-state entries of arr, so ma counts
        /// itself when it is in arr and val2 is 0. Example: arr holds 14 tiles including ma, 3
        /// other tiles are nonzero and val2 is 1, giving a sort value of 10.
        /// </summary>
        public void SetMaState(List<Mahjong> arr, Mahjong ma, int val2)
	    {
		    int iCount = 0;
		    ma.mahjongState.SetState(val2);
		    for(int i = 0; i < arr.Count; i ++)
		    {
			    if(arr[i].mahjongState.GetState() == 0)
			    {
				    iCount ++;
			    }
		    }
		    ma.mahjongState.SetSort(iCount);
	    }

        /// <summary>
        /// Scans babyMa in order over at most six slots. It stops at the first slot whose kind and
        /// num are both 0, so any entries after a blank slot are never compared. It returns true as
        /// soon as an earlier slot's name equals ma's name.
        /// </summary>
        public bool IsBaby(Mahjong ma)
        {
            for (int i = 0; i < 6; i++)
            {
                if ((mother.babyMa[i].mahjongState.GetKind() == 0) && (mother.babyMa[i].mahjongState.GetNum() == 0))
                {
                    break;
                }
                else
                {
                    if (mother.babyMa[i].mahjongState.GetName() == ma.mahjongState.GetName())
                    {
                        return true;
                    }
                }
            }

            return false;
        }
	    /// <summary>
	    /// Writes tileName into the first of the 20 comOceanMa slots whose num and kind are both 0;
	    /// if every slot is taken, nothing changes.
	    /// </summary>
	    public void PutComOcean(string tileName)
	    {
		    for(int i =0;i < 20; i ++)
		    {
			    if( (mother.comOceanMa[i].mahjongState.GetNum() != 0) || (mother.comOceanMa[i].mahjongState.GetKind() != 0))
			    {
				    continue;
			    }
				mother.comOceanMa[i].mahjongState.SetName(tileName);
			    break;
		    }
	    }

	    /// <summary>
	    /// Walks comOceanMa from slot 19 down and stops at the last occupied slot. If all 20 are
	    /// empty the loop runs out and returns -1.
	    /// </summary>
	    public int GetComOcean()
	    {
		    int iCom = 0;
		    for(iCom = 19;iCom > -1; iCom --)
		    {
			    if( (mother.comOceanMa[iCom].mahjongState.GetNum() != 0) || (mother.comOceanMa[iCom].mahjongState.GetKind() != 0))
			    {
				    break;
			    }
		    }
		    return iCom;
	    }

	    /// <summary>
	    /// Same backward scan over playerOceanMa; OpenGoal and sit13Mahjong use the returned index
	    /// directly to clear that slot.
	    /// </summary>
	    public int GetPlayerOcean()
	    {
		    int iPlayer = 0;
		    for(iPlayer = 19;iPlayer > -1; iPlayer --)
		    {
			    if( (mother.playerOceanMa[iPlayer].mahjongState.GetNum() != 0) || (mother.playerOceanMa[iPlayer].mahjongState.GetKind() != 0))
			    {
				    break;
			    }
		    }
		    return iPlayer;
	    }

	    /// <summary>
	    /// Redraws the first six babyMa from their stored kind and num and shows them. Entries from
	    /// index 6 on are only made active, not redrawn.
	    /// </summary>
	    public void ShowBabyMa()
	    {
		    int i = 0;
		    for(i = 0;i < 6; i ++)
		    {
			    mother.babyMa[i].SelectMa(mother.babyMa[i].mahjongState.GetKind(),mother.babyMa[i].mahjongState.GetNum());
                mother.babyMa[i].gameObject.SetActive(true);
		    }

            for (i = 6; i < mother.babyMa.Count; i++)
            {
                mother.babyMa[i].gameObject.SetActive(true);
            }

        }

	    /// <summary>
	    /// For each of the 20 slots in both ocean lists, a slot with kind 0 and num 0 is hidden;
	    /// any other slot is redrawn from its stored values and shown.
	    /// </summary>
	    public void ShowOceanMa()
	    {
		    int i = 0;
		    for(i = 0;i < 20; i ++)
		    {

			    if((mother.playerOceanMa[i].mahjongState.GetKind() == 0)&&(mother.playerOceanMa[i].mahjongState.GetNum() == 0) )
			    {
                    mother.playerOceanMa[i].gameObject.SetActive(false);
                }
                else
                {
                    mother.playerOceanMa[i].SelectMa(mother.playerOceanMa[i].mahjongState.GetKind(), mother.playerOceanMa[i].mahjongState.GetNum());
                    mother.playerOceanMa[i].gameObject.SetActive(true);
                }

                if ((mother.comOceanMa[i].mahjongState.GetKind() == 0) && (mother.comOceanMa[i].mahjongState.GetNum() == 0))
                {
                    mother.comOceanMa[i].gameObject.SetActive(false);
                }
                else
                {
                    mother.comOceanMa[i].SelectMa(mother.comOceanMa[i].mahjongState.GetKind(), mother.comOceanMa[i].mahjongState.GetNum());
                    mother.comOceanMa[i].gameObject.SetActive(true);
                }
            }
	    }

	    /// <summary>
	    /// Reads bt as interleaved pairs: byte 2i goes to SetNumnum and byte 2i+1 to SetState of
	    /// comMa[i]. A 28-byte array fills slots 0 to 13, and an odd trailing byte is ignored.
	    /// </summary>
	    public void SetComInf(ByteArray bt)
	    {
		    int i = 0;
		    while(i < bt.Count/2)
		    {
                mother.comMa[i].mahjongState.SetNumnum(bt[i*2]);
			    mother.comMa[i].mahjongState.SetState(bt[i*2+1]);
		        i ++;
		    }

		    // Slot 13 is checked after the loop, so a name of "00" set by the pairs above is
		    // replaced with "99". SetEndComInf applies the same rule.
		    if(mother.comMa[13].mahjongState.GetName() == "00")
		    {
			    mother.comMa[13].mahjongState.SetName("99");
		    }
	    }

	    /// <summary>
	    /// Sets only the names of comMa 0 to 12, one byte per tile, padded to two digits: 7 becomes
	    /// "07" and 23 stays "23". States and slot 13's own byte are not touched.
	    /// </summary>
	    public void SetEndComInf(ByteArray bt)
	    {
		    for (int i = 0;i < 13; i ++)
		    {
			    string tileName = string.Empty ;
			    if(bt[i] < 10)
			    {
				    // Concatenation runs left to right, so the int 0 becomes the text "0" before
				    // the byte value is appended.
				    tileName = string.Empty +0+ bt[i];
			    }
			    else 
			    {
				    tileName = string.Empty + bt[i];
			    }
			    mother.comMa[i].mahjongState.SetName(tileName);
		    }

		    if(mother.comMa[13].mahjongState.GetName() == "00")
		    {
			    mother.comMa[13].mahjongState.SetName("99");
		    }
	    }

	    /// <summary>
	    /// Builds 26 bytes: first the numnum of playerMa 0 to 12, then their 13 states. This is a
	    /// block layout, not SetComInf's interleaved pairs, and playerMa[13] is left out. In the
	    /// default unchecked context, a value above 255 keeps only its low 8 bits.
	    /// </summary>
	    public ByteArray GetMaType()
	    {
		    int i = 0;
		    ByteArray bt = new ByteArray();
		    for(i = 0;i < 13; i ++)
		    {
			    bt.writeByte((Byte)(mother.playerMa[i].mahjongState.GetNumnum()));
		    }

		    for( i = 0;i < 13; i ++)
		    {
			    bt.writeByte((Byte)(mother.playerMa[i].mahjongState.GetState()));
		    }
		    return bt;
	    }

	    /// <summary>
	    /// Lays out playerMa 0 to 12 on row y -523. A tile with sort 0 is drawn face-up by its
	    /// index. A tile with a nonzero sort starts a group of three that is placed together, and
	    /// the loop then skips the other two. Tile 13 goes at x 1046 afterwards, unless a take or
	    /// change action is accepting.
	    /// </summary>
	    public void ShowMyself()
	    {
		    int i = 0;
		    int iSitNum = 0;
		    int xPos = 142;
		    int baybePos = 14;
		    int posAdd = 4;

		    // Hides overlays 0 to 3 first; only groups with state 3 or 4 show one again, so an
		    // overlay from an earlier layout does not linger.
		    for(i = 0;i < 4; i ++)
		    {
                mother.gunMa[i].gameObject.SetActive(false);
            }

		    // Clears the BaybeControl mark on all 13 tiles; loose tiles are then marked again
		    // according to IsBaby.
		    for(i = 0;i < 13; i ++)
		    {
			    mother.playerMa[i].BaybeControl(false);
		    }

		    for(i = 0;i < 13; i ++)
		    {

                mother.playerMa[i].gameObject.SetActive(true);
			    if(mother.playerMa[i].mahjongState.GetSort() == 0)
			    {
				    // A loose tile's x depends only on its index, not on xPos: index 5 gives 142 +
				    // 5 * 66 = 472.
				    maVer2.x = xPos + i * 66;
                    maVer2.y = -523;

                    mother.playerMa[i].transform.localPosition = maVer2;
				    mother.playerMa[i].SelectMaType(1);

				    mother.playerMa[i].SelectMa(mother.playerMa[i].mahjongState.GetKind(), mother.playerMa[i].mahjongState.GetNum());
				    if(IsBaby(mother.playerMa[i]))
				    {
					    mother.playerMa[i].BaybeControl(true);
				    }
				    else
				    {
						mother.playerMa[i].BaybeControl(false);
					}
			    }
			    else 
			    {
				    // Counts groups so that the n-th group with state 3 or 4 uses gunMa[n - 1].
				    iSitNum ++;
				    // The group is taken as slots i, i+1 and i+2. The i += 2 at the end plus the
				    // loop's i++ moves past all three.
				    mother.playerMa[i].SelectMaType(0);
				    mother.playerMa[i+1].SelectMaType(0);
				    mother.playerMa[i+2].SelectMaType(0);
				    switch(mother.playerMa[i].mahjongState.GetState())
				    {
				    case 1:
				    case 2:
					    // States 1 and 2: the first tile sits at xPos + 4, the second one tile
					    // plus a 14 gap further right, and the third is raised to y -507 at the
					    // first tile's x + 40, at depth 6. From xPos 142 this gives x 146, 226 and
					    // 186, and the next xPos is 292.
					    maVer2.x = xPos + posAdd;
                        maVer2.y = -523;
                        mother.playerMa[i].transform.localPosition = maVer2;

                        maVer2.x = mother.playerMa[i].transform.localPosition.x + 66 + baybePos;
                        maVer2.y = -523;
                        mother.playerMa[i+1].transform.localPosition = maVer2;

                        maVer2.x = mother.playerMa[i].transform.localPosition.x + 66 - (66 - baybePos) / 2;
                        maVer2.y = -507;
                        mother.playerMa[i + 2].transform.localPosition = maVer2;

                        mother.playerMa[i + 2]._depth(6);

					    xPos = (int)mother.playerMa[i+1].transform.localPosition.x + 66;

					    break;
				    case 3:
				    case 4:
					    // States 3 and 4: three tiles 66 apart starting at xPos - 2, all at depth
					    // 5, with a gunMa overlay at the middle tile's x on y -507, depth 6,
					    // showing the first tile's face. From xPos 142 this gives 140, 206 and 272
					    // with the overlay at 206, and the next xPos is 338.
					    maVer2.x = xPos + posAdd - 6;
                        maVer2.y = -523;

                        mother.playerMa[i].transform.localPosition = maVer2;

					    mother.playerMa[i]._depth(5);


                        maVer2.x = mother.playerMa[i].transform.localPosition.x + 66;
                        maVer2.y = -523;

                        mother.playerMa[i+1].transform.localPosition = maVer2;


					    mother.playerMa[i+1]._depth(5);

                        maVer2.x = mother.playerMa[i].transform.localPosition.x + 66 + 66;
                        maVer2.y = -523;

                        mother.playerMa[i+2].transform.localPosition = maVer2;


                        mother.playerMa[i+2]._depth(5);


                        maVer2.x = mother.playerMa[i].transform.localPosition.x + 66;
                        maVer2.y = -507;
                        mother.gunMa[iSitNum - 1].transform.localPosition = maVer2;
                        mother.gunMa[iSitNum-1].SelectMa(mother.playerMa[i].mahjongState.GetKind(),mother.playerMa[i].mahjongState.GetNum());
                        mother.gunMa[iSitNum-1].gameObject.SetActive(true);

                        mother.gunMa[iSitNum-1]._depth(6);

                        xPos = (int)mother.playerMa[i+2].transform.localPosition.x + 66;

					    break;
				    }
				    // A state-4 group shows all three tiles with SelectMa(0, 0) while its overlay
				    // keeps the face. Every other state shows each tile's own kind and num.
				    if(mother.playerMa[i].mahjongState.GetState() == 4)
				    {
					    mother.playerMa[i].SelectMa(0,0);
					    mother.playerMa[i+1].SelectMa(0,0);
					    mother.playerMa[i+2].SelectMa(0,0);
				    }
				    else 
				    {
					    mother.playerMa[i].SelectMa(mother.playerMa[i].mahjongState.GetKind(),mother.playerMa[i].mahjongState.GetNum());
					    mother.playerMa[i+1].SelectMa(mother.playerMa[i+1].mahjongState.GetKind(),mother.playerMa[i+1].mahjongState.GetNum());
					    mother.playerMa[i+2].SelectMa(mother.playerMa[i+2].mahjongState.GetKind(),mother.playerMa[i+2].mahjongState.GetNum());
				    }

				    mother.playerMa[i].gameObject.SetActive(true);
				    mother.playerMa[i+1].gameObject.SetActive(true);
				    mother.playerMa[i+2].gameObject.SetActive(true);
				    i +=2;
			    }
		    }
            // While actionMaTake or actionMaChange has accepTick set, the method returns before
            // touching playerMa[13], so its position and face stay as they were.
            if ((mother.actionMaTake.accepTick == true) || (mother.actionMaChange.accepTick == true))
            {
					return;
			}

            maVer2.x = 1046;
            maVer2.y = -523;
            mother.playerMa[13].transform.localPosition = maVer2;
            // Tile 13 is shown face-up unless its kind and num are both 9, in which case it is
            // hidden.
            if ((mother.playerMa[13].mahjongState.GetKind() != 9) || (mother.playerMa[13].mahjongState.GetNum() != 9))
		    {
			    mother.playerMa[13].SelectMaType(1);
			    mother.playerMa[13].SelectMa(mother.playerMa[13].mahjongState.GetKind(),mother.playerMa[13].mahjongState.GetNum());

		    }
		    else 
		    {
                mother.playerMa[13].gameObject.SetActive(false);
            }

        }
	    /// <summary>
	    /// Mirrors ShowMyself for comMa, running right to left on row y -114 in 42-unit steps and
	    /// using overlays gunMa 4 to 7. The end flag decides whether a state-4 overlay keeps its
	    /// face.
	    /// </summary>
	    public void ShowCom(bool end = false)
	    {
		    int i = 0;
		    int iSitNum = 0;
		    int xPos = 884;
		    int babaPos = 14;
		    int posAdd = 4;

		    for(i = 4;i < 8; i ++)
		    {
                mother.gunMa[i].gameObject.SetActive(false);
            }

		    for(i = 0;i < 13; i ++)
		    {

                mother.comMa[i].gameObject.SetActive(true);

                if (mother.comMa[i].mahjongState.GetState() == 0)
			    {
				    // A loose tile's position depends only on its index: index 3 gives 874 - 126 =
				    // 748.
				    maVer2.x = 874 - i * 42;
                    maVer2.y = -114;
                    mother.comMa[i]. transform.localPosition = maVer2;

				    mother.comMa[i].SelectMa(mother.comMa[i].mahjongState.GetKind(),mother.comMa[i].mahjongState.GetNum());
				    mother.comMa[i].SelectMaType(1);
			    }
			    else 
			    {
				    mother.comMa[i].SelectMaType(0);
				    mother.comMa[i+1].SelectMaType(0);
				    mother.comMa[i+2].SelectMaType(0);
				    // Incremented before the switch, so the first group uses gunMa[4] and the
				    // second gunMa[5], matching the 4 to 7 range hidden above.
				    iSitNum ++;
				    switch(mother.comMa[i].mahjongState.GetState())
				    {
				    case 1:
				    case 2:
					    // States 1 and 2: the first tile sits at xPos - 4, the second 42 + 14
					    // further left, and the third on y -104 at the first tile's x - 42 + 9.
					    // From xPos 884 this gives 880, 824 and 847, and the next xPos is 782.
					    maVer2.x = xPos - posAdd;
                        maVer2.y = -114;
                        mother.comMa[i].transform.localPosition = maVer2;

					    maVer2.x = mother.comMa[i].transform.localPosition.x - 42 - babaPos;
                        maVer2.y = -114;
                        mother.comMa[i + 1].transform.localPosition = maVer2;

					    maVer2.x = mother.comMa[i].transform.localPosition.x - 42 + (32 - babaPos) / 2;
                        maVer2.y = -104;
                        mother.comMa[i + 2].transform.localPosition = maVer2;
					    xPos =(int) mother.comMa[i+1].transform.localPosition.x - 42;

					    break;
				    case 3:
				    case 4:
					    // States 3 and 4: three tiles 42 apart going left from xPos - 4, plus a
					    // narrowed overlay on y -104 at the middle tile's x, showing the first
					    // tile's face. From 884 this gives 880, 838 and 796 with the overlay at
					    // 838, and the next xPos is 754.
					    maVer2.x = xPos - posAdd; 
                        maVer2.y = -114;
                        mother.comMa[i].transform.localPosition = maVer2;

                        maVer2.x = mother.comMa[i].transform.localPosition.x - 42;
                        maVer2.y = -114;
                        mother.comMa[i + 1].transform.localPosition = maVer2;

					    maVer2.x = mother.comMa[i].transform.localPosition.x - 42 - 42;
                        maVer2.y = -114;
                        mother.comMa[i + 2].transform.localPosition = maVer2;



					    maVer2.x = mother.comMa[i].transform.localPosition.x - 42;
                        maVer2.y = -104;
                        mother.gunMa[iSitNum + 3].transform.localPosition = maVer2;
					    mother.gunMa[iSitNum+3].SelectMa(mother.comMa[i].mahjongState.GetKind(), mother.comMa[i].mahjongState.GetNum());
					    mother.gunMa[iSitNum+3].narrow();
                        mother.gunMa[iSitNum+3].gameObject.SetActive(true);

					    xPos =(int) mother.comMa[i+2].transform.localPosition.x - 42;

					    break;
				    }
				    // For state 4 the overlay is blanked unless end is true. Unlike ShowMyself,
				    // the three group tiles still show their faces.
				    if(mother.comMa[i].mahjongState.GetState() == 4)
				    {
					    if(end == false)
					    {
						    mother.gunMa[iSitNum+3].SelectMa(0,0);
					    }

					    mother.comMa[i].SelectMa(mother.comMa[i].mahjongState.GetKind(),mother.comMa[i].mahjongState.GetNum());
					    mother.comMa[i+1].SelectMa(mother.comMa[i+1].mahjongState.GetKind(),mother.comMa[i+1].mahjongState.GetNum());
					    mother.comMa[i+2].SelectMa(mother.comMa[i+2].mahjongState.GetKind(),mother.comMa[i+2].mahjongState.GetNum());
				    }
				    else 
				    {
					    mother.comMa[i].SelectMa(mother.comMa[i].mahjongState.GetKind(),mother.comMa[i].mahjongState.GetNum());
					    mother.comMa[i+1].SelectMa(mother.comMa[i+1].mahjongState.GetKind(),mother.comMa[i+1].mahjongState.GetNum());
					    mother.comMa[i+2].SelectMa(mother.comMa[i+2].mahjongState.GetKind(),mother.comMa[i+2].mahjongState.GetNum());
				    }
				    mother.comMa[i+1].gameObject.SetActive(true);
				    mother.comMa[i+2].gameObject.SetActive(true);
				    i += 2;
			    }
		    }


            // Only the y of comMa[13] is forced to -114; its x keeps whatever value it had before.
            mother.comMa[13].transform.localPosition = new Vector3(mother.comMa[13].transform.localPosition.x,-114,0);


		    if((mother.comMa[13].mahjongState.GetKind () != 9 ) ||(mother.comMa[13].mahjongState.GetNum () != 9))
		    {
			    mother.comMa[13].SelectMa(mother.comMa[13].mahjongState.GetKind(),mother.comMa[13].mahjongState.GetNum());
                mother.comMa[13].gameObject.SetActive(true);
		    }
		    else
		    {
                mother.comMa[13].gameObject.SetActive(false);
            }

        }

	    /// <summary>
	    /// val picks the message sprite, its position and the new mother.actionSate, and bo shows
	    /// or hides the background and message. Case 7 only sets actionSate to 14, and values
	    /// outside 1 to 7 change nothing in the switch. Whatever val is, a false bo resets
	    /// actionSate to 0.
	    /// </summary>
	    public void ShowText(bool bo, int val)
	    {
		    int iState = val;
		    // In test mode the incoming value is logged before it is used.
		    if(mother.mother.GetTestMode())
		    {
                Debug.Log(iState);
		    }
		    switch( iState )
		    {
		    case 1:
				maVer2.x = 221;
                maVer2.y = -475;
                mother.textBg.transform.localPosition = maVer2;


				// MakePixelPerfect runs after the sprite name changes, so the widget takes the new
				// sprite's native size before it is positioned.
				mother.messageText.spriteName = "text0";
				mother.messageText.MakePixelPerfect();

                maVer2.x = 385;
                maVer2.y = -480;
                mother.messageText.transform.localPosition = maVer2;
                mother.actionSate = 1;
				break;
		    case 2:
				maVer2.x = 221;
                maVer2.y = -475;
                mother.textBg.transform.localPosition = maVer2;

				mother.messageText.spriteName = "text1";
				mother.messageText.MakePixelPerfect();

                maVer2.x = 427;
                maVer2.y = -479;
                mother.messageText.transform.localPosition = maVer2;
				mother.actionSate = 11;
				break;
		    case 3:
				maVer2.x = 221;
                maVer2.y = -475;
                mother.textBg.transform.localPosition = maVer2;

				mother.messageText.spriteName = "text2";
				mother.messageText.MakePixelPerfect();

				maVer2.x = 427;
                maVer2.y = -479;
                mother.messageText.transform.localPosition = maVer2;

				// Besides the message, case 3 enables goalButton and shows cover if it is not
				// visible; case 4 does the same with gunButton.
				mother.goalButton.isEnabled = true;
				if(!mother.cover.isVisible)
				{
                    mother.cover.gameObject.SetActive(true);
				}
				mother.actionSate = 3;

				break;
		    case 4:
				maVer2.x = 221;
                maVer2.y = -475;

                mother.textBg.transform.localPosition = maVer2;

				mother.messageText.spriteName = "text3";
				mother.messageText.MakePixelPerfect();

                maVer2.x = 427;
                maVer2.y = -479;

                mother.messageText.transform.localPosition = maVer2;

                mother.gunButton.isEnabled = true;
				if(!mother.cover.isVisible)
				{
                    mother.cover.gameObject.SetActive(true);
				}

				mother.actionSate = 4;
				break;
		    case 5:
				maVer2.x = 221;
                maVer2.y = -475;
                mother.textBg.transform.localPosition = maVer2;
                // Case 5 applies bo to textBg inside the switch as well; the common code below
                // sets the same value again.
                mother.textBg.gameObject.SetActive(bo);

				mother.messageText.spriteName = "text4";
				mother.messageText.MakePixelPerfect();

				maVer2.x = 427;
                maVer2.y = -479;
                mother.messageText.transform.localPosition = maVer2;

				mother.actionSate = 12;
				break;
		    case 6:
				maVer2.x = 221;
                maVer2.y = -475;
                mother.textBg.transform.localPosition = maVer2;

				mother.messageText.spriteName = "text5";
				mother.messageText.MakePixelPerfect();

				maVer2.x = 444;
                maVer2.y = -485;
                mother.messageText.transform.localPosition = maVer2;

				mother.actionSate = 13;
				break;
            case 7:
                mother.actionSate = 14;
                break;
		    }



            mother.textBg.gameObject.SetActive(bo);
            mother.messageText.gameObject.SetActive(bo);

            // Runs after the switch, so a hide request overrides whatever state the case set.
            if (bo == false)
		    {
			    mother.actionSate = 0;
		    }
	    }


        //bInit,若是初始則爲true,不存在1揚
        public List<Mahjong> DoSort(List<Mahjong> arr, bool bo, bool bInit = false)
	    {
		    // Starts from mother.temp, which is reset through Initial unless bInit is true. The
		    // three exchange passes then reorder arr in place: first by sort value, highest first;
		    // then tiles that both have sort 0 by kind, ascending; then those of the same kind by
		    // num, ascending. Example: sort values 0, 2, 0, 1 become 2, 1, 0, 0, and the two zeros
		    // are then ordered by kind and num. After the first swap, ma is only the swap
		    // temporary.
		    Mahjong ma = mother.temp;
            List<int> iArr = new List<int>();
		    string names = string.Empty;
		    string states = string.Empty;
		    int i = 0;
		    int j = 0;

            if (!bInit) //非初始則清除麻將樣子
            {
                ma.mahjongState.Initial();
            }	

		    for(i = 0;i < arr.Count; i ++)
		    {
			    names = string.Empty + names + arr[i].mahjongState.GetName();
			    states = string.Empty + states + arr[i].mahjongState.GetState();
			    // FindMaIndex values are captured by position before the reordering. When bo is
			    // true they are written back to the same positions, so each index stays with its
			    // slot rather than following a tile that moved.
			    iArr.Add(mother.FindMaIndex(i));
		    }

		    for(i = 0;i < arr.Count-1; i ++)
		    {
			    for(j = i+1;j < arr.Count; j ++)
			    {
				    if(arr[i].mahjongState.GetSort() < arr[j].mahjongState.GetSort())
				    {
					    ma = arr[i];
					    arr[i] = arr[j];
					    arr[j] = ma;
				    }
			    }
		    }		
		    for(i = 0;i < arr.Count-1; i ++)
		    {
			    for(j = i+1;j < arr.Count; j ++)
			    {
				    if(arr[i].mahjongState.GetKind() > arr[j].mahjongState.GetKind())
				    {
					    if(arr[i].mahjongState.GetSort() == 0)
					    {
						    if(arr[j].mahjongState.GetSort() == 0)
						    {
							    ma = arr[i];
							    arr[i] = arr[j];
							    arr[j] = ma;
						    }
					    }
				    }
			    }
		    }
		    for(i = 0;i < arr.Count-1; i ++)
		    {
			    for(j = i+1;j < arr.Count; j ++)
			    {
				    if(arr[i].mahjongState.GetNum() > arr[j].mahjongState.GetNum())
				    {
					    if(arr[i].mahjongState.GetKind() == arr[j].mahjongState.GetKind())
					    {
						    if(arr[i].mahjongState.GetSort() == 0)
						    {
							    if(arr[j].mahjongState.GetSort() == 0)
							    {
								    ma = arr[i];
								    arr[i] = arr[j];
								    arr[j] = ma;
							    }
						    }
					    }
				    }
			    }
		    }
		    // Only when bo is true are the slot indexes restored and the tiles renumbered 0 upward
		    // by SetId in their new order.
		    if(bo)
		    {
			    for(i = 0;i < arr.Count; i ++)
			    {
				    mother.SetMaIndex(i,iArr[i]);
			    }
			    for(i = 0;i < arr.Count; i ++)
			    {
				    arr[i].SetId( i);
			    }
		    }

		    // Returns the same list instance it was given, now reordered.
		    return arr;
	    }

	    /// <summary>
	    /// Stores the arguments for Update, disables all eight buttons and sets actionSate to 20.
	    /// If who is nonzero and btNo is not 50, only the timed sequence is armed. Otherwise the
	    /// tile updates and the animation run at once, inside this call.
	    /// </summary>
	    public void OpenGoal(int who,string goalMa, bool goalMyself ,ByteArray comMa, string score
				        ,int allScore ,int winPoint ,int baby ,int btNo)
	    {
		    iTick = 0;
		    m_iWho      = who;
		    m_sGoalMa   = goalMa;
		    m_bGoalMyself = goalMyself;
		    m_iBtNo     = btNo;
		    m_ComMa     = comMa;

            mother.ButtonControl(false,false,false,false,false,false,false,false);

		    mother.actionSate = 20;
		    string babyText = string.Empty;
		    if(baby < 10)
		    {
			    babyText = string.Empty +0 + baby;
		    }
		    else 
		    {
			    babyText = string.Empty + baby;
		    }
		    // baby is padded to two digits before joining, so score "A", allScore 120, winPoint 3
		    // and baby 5 give "A,120,3,05".
		    string scoreTag = string.Empty + score + "," + allScore +"," + winPoint + "," + babyText;

		    mother.actionMaScore.SetTag(scoreTag);

		    if(m_iWho != 0 && m_iBtNo != 50)
		    {
			    bSitMahjong = true;
		    }
		    else 
		    {
			    for(int i = 0;i < 13; i ++)
			    {
                   mother.comMa[i].SelectMaType(0);
                   // Takes one byte per tile from comMa, unlike SetComInf's pairs. The state is
                   // not changed, so the state-4 test below reads the state stored earlier.
                   mother.comMa[i].mahjongState.SetNumnum(comMa[i]);
                   mother.comMa[i].SelectMa(mother.comMa[i].mahjongState.GetKind(),mother.comMa[i].mahjongState.GetNum());
 		
				    if(mother.comMa[i].mahjongState.GetState() == 4)
				    {
					    // i/3 + 4 assumes groups line up on multiples of three: tiles 0 to 2 use
					    // gunMa[4], 3 to 5 use gunMa[5], and so on.
					    mother.gunMa[i/3 + 4].SelectMa(mother.comMa[i].mahjongState.GetKind(),mother.comMa[i].mahjongState.GetNum());
				    }

				    mother.playerMa[i].SelectMaType(0);
				    mother.playerMa[i].SelectMa(mother.playerMa[i].mahjongState.GetKind(),mother.playerMa[i].mahjongState.GetNum());
			    }
			    // For who 0, goalMa goes into comMa[13]. When goalMyself is false, the last
			    // occupied playerOceanMa slot is cleared and both oceans are redrawn, which
			    // removes that tile from the row.
			    if(who == 0)
			    {
                    mother.comMa[13].mahjongState.SetName(goalMa);
				    mother.comMa[13].gameObject.SetActive(true);
				    if(goalMyself == true)
				    {
				    }
				    else 
				    {
					    int iPlayer = GetPlayerOcean();
					    mother.playerOceanMa[iPlayer].mahjongState.SetKind(0);
					    mother.playerOceanMa[iPlayer].mahjongState.SetNum(0);
					    ShowOceanMa();
				    }
				    mother.comMa[13].SelectMaType(0);
				    mother.comMa[13].SelectMa(mother.comMa[13].mahjongState.GetKind(),mother.comMa[13].mahjongState.GetNum());
					mother.actionMaComAction.Play(3);

			    }
			    else 
			    {
				    // Otherwise goalMa goes into playerMa[13]. goalMyself selects
				    // actionMaGoalMyself; if it is false, actionMaGoal runs Play when btNo is 51
				    // and playWord for any other value.
				    mother.playerMa[13].SelectMaType(0);
				    mother.playerMa[13].mahjongState.SetName(goalMa);
					mother.playerMa[13].gameObject.SetActive(true);
				    mother.playerMa[13].SelectMa(mother.playerMa[13].mahjongState.GetKind(),mother.playerMa[13].mahjongState.GetNum());
				    if(goalMyself == true)
                    {
                        mother.actionMaGoalMyself.SetTag(goalMa);
                        mother.actionMaGoalMyself.Play();
                    }
				    else
                    {
                        mother.actionMaGoal.SetTag(goalMa);
					    if(btNo == 51)
					    {
                            mother.actionMaGoal.Play();
                        }
                        else
                        {
                            mother.actionMaGoal.playWord();
						}
					}
			    }

                // Only this immediate path shows playBg and playGril; the timed path through
                // Update does not.
                mother.playBg.gameObject.SetActive(true);
                mother.playGril.gameObject.SetActive(true);
            }
	    }

	    //坐自家或上家
	    private void sit13Mahjong()
	    {
		    // Run by Update at tick 60. It places m_sGoalMa the same way OpenGoal's immediate path
		    // does, but plays no animation, because playAni already ran at tick 10.
		    if(m_iWho == 0)
		    {
                mother.comMa[13].mahjongState.SetName(m_sGoalMa);
				mother.comMa[13].gameObject.SetActive(true);
				if(m_bGoalMyself == true)
				{
				}
				else 
				{
					int iPlayer = GetPlayerOcean();
					mother.playerOceanMa[iPlayer].mahjongState.SetKind(0);
					mother.playerOceanMa[iPlayer].mahjongState.SetNum(0);
					ShowOceanMa();
				}
				mother.comMa[13].SelectMaType(0);
				mother.comMa[13].SelectMa(mother.comMa[13].mahjongState.GetKind(),mother.comMa[13].mahjongState.GetNum());
			}
		    else 
		    {
                mother.playerMa[13].SelectMaType(0);
                mother.playerMa[13].mahjongState.SetName(m_sGoalMa);
				mother.playerMa[13].gameObject.SetActive( true);
                mother.playerMa[13].SelectMa(mother.playerMa[13].mahjongState.GetKind(),
				mother.playerMa[13].mahjongState.GetNum());
			}
	    }

	    //坐牌
	    private void sitAllMahjong()
	    {
		    // Run at tick 85. It repeats OpenGoal's immediate per-tile loop using the stored
		    // m_ComMa, with the same i/3 + 4 overlay mapping.
		    for(int i = 0;i < 13; i ++)
		    {
			    mother.comMa[i].SelectMaType(0);
			    mother.comMa[i].mahjongState.SetNumnum(m_ComMa[i]);
                mother.comMa[i].SelectMa(mother.comMa[i].mahjongState.GetKind(),mother.comMa[i].mahjongState.GetNum());

			    if(mother.comMa[i].mahjongState.GetState() == 4)
			    {
				    mother.gunMa[i/3 + 4].SelectMa(mother.comMa[i].mahjongState.GetKind(),mother.comMa[i].mahjongState.GetNum());
			    }

			    mother.playerMa[i].SelectMaType(0);
			    mother.playerMa[i].SelectMa(mother.playerMa[i].mahjongState.GetKind(),mother.playerMa[i].mahjongState.GetNum());
		    }
	    }

	    //啓動動畫
	    private void playAni()
	    {
		    // Run at tick 10. Clearing bSitMahjong in the goalMyself branch stops Update, so ticks
		    // 60, 85, 93 and 120 never happen in that case.
		    if(m_iWho == 0)
		    {
				mother.actionMaComAction.Play(3);
			}
		    else 
		    {
			    if(m_bGoalMyself == true)
			    {
				    bSitMahjong = false;
					mother.actionMaGoalMyself.SetTag(m_sGoalMa);
					mother.actionMaGoalMyself.Play();
			    }
			    else 
			    {
					mother.actionMaGoal.SetTag(m_sGoalMa);
				    if(m_iBtNo == 51)
				    {
						mother.actionMaGoal.Play();
					}
				    else 
				    {
						mother.actionMaGoal.playWord();
					}
			    }
		    }
	    }

	    //test用開
	    public void  TestOpenGoal()
	    {
            // Turns every tile face-up, then loads fixed arguments (who 1, goal "22", goalMyself
            // false, btNo 51 and a 13-byte comMa) and arms the timed path the same way OpenGoal
            // does when who is nonzero.
            mother.playerMa[13].SelectMaType(1);
	        for(int i = 0;i < 13; i ++)
		    {
			    mother.comMa[i].SelectMaType(1);

                mother.playerMa[i].SelectMaType(1);
                mother.playerMa[i].SelectMa(mother.playerMa[i].mahjongState.GetKind(),mother.playerMa[i].mahjongState.GetNum());

		    }
		    iTick = 0;
		    m_iWho = 1;
		    m_sGoalMa = "22";
		    m_bGoalMyself = false;
		    m_iBtNo = 51;
            byte[] byteArr = new byte[] { 16,18,17,5,7,8,9,13,14,15,26,27,28};
            m_ComMa = new ByteArray(byteArr);

            mother.ButtonControl(false,false,false,false,false,false,false,false);

		    mother.actionSate = 20;
		    int baby = 0;
		    string babyText = string.Empty;
		    if(baby < 10)
		    {
			    babyText = string.Empty +0 + baby;
		    }
		    else 
		    {
			    babyText = string.Empty + baby;
		    }
			// Built in the same comma layout as OpenGoal's tag; baby 0 pads to "00".
			string scoreTag = "05011502,"+7+","+8+","+babyText;
            mother.actionMaScore.SetTag(scoreTag);
            bSitMahjong = true;
	    }




        /// <summary>
        /// Returns at once unless bSitMahjong is set. iTick rises once per frame, so the steps fire
        /// on the 10th, 60th, 85th, 93rd and 120th frames after a reset. The tick-120 step clears
        /// the flag, which stops the counter at 121.
        /// </summary>
        void Update()
        {
            if (bSitMahjong == false)
                return;

            if (iTick == 10)
            {
                playAni();
            }
            else if (iTick == 60)
            {
                sit13Mahjong();
            }
            else if (iTick == 85)
            {
                sitAllMahjong();

            }
            else if (iTick == 93)
            {
                // Sound 37 is played once, without looping, between sitAllMahjong and the final
                // playWord.
                mother.mother.playSound(37,false);
            }
            else if (iTick == 120)
            {
                // Clearing the flag first means this branch runs only once; actionMaGoal.playWord
                // is called here whatever m_iWho holds.
                bSitMahjong = false;
                mother.actionMaGoal.playWord();
            }
            iTick++;
        }

	}
}
