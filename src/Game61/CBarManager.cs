/*
 * Runs one bank of five reels for one of three god machines. SetTarget starts the reels toward a
 * flattened, reel-major list of icons, SetStop schedules when each reel halts, and onBarStop
 * reacts as each reel stops. In normal play, a ready sequence started by PlayReady stops the reels
 * one at a time, holds the dice reel for a special effect, and then restarts the stop schedule for
 * the remaining reels. In free play each stop is reported to the parent machine with a global reel
 * number. In super wild play, stops pass straight to the base handler.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game61
{
    public class CBarManager : Public.CBarManager {
        //----------------------------------------------------------------------
        public enum enuSlotType {
            GOD_FU = 0,
            GOD_LU,     
            GOD_SO,
        }
        //---------------------------------------------------------------------------
        public enuSlotType m_eType;
        public CBarMachine m_Mother;
        /// <summary>
        /// Shared by every reel of this bank: CBarUnit.getRandomPic reads and advances it to space
        /// out dice icons while the reels spin.
        /// </summary>
        public int m_iDiceCounter;
        //---------------------------------------------------------------------------
        [HideInInspector]
        public bool m_bTurbo;
        //---------------------------------------------------------------------------
        private bool m_bReady;
        /// <summary>
        /// Flat slot index of the dice during a ready sequence, or -1 when there is none; dividing
        /// it by 4 gives its reel.
        /// </summary>
        private int m_iDiceIndex = -1;
        private int tempIndex;
        //---------------------------------------------------------------------------
        public void AssignSlotIcon(List<int> Targets) {
            // Targets is read reel-major, so reel i owns entries i*iUnitCount onward, but they are
            // stored back to front: with 3 units, reel 1 gets Targets[5], Targets[4], Targets[3].
            int iUnitCount = m_listLineTarget[0].Length;

            for(int i = 0; i < m_listLineTarget.Count; i++) {
                for(int k = 0; k < iUnitCount; k++)
                    m_listLineTarget[i][iUnitCount - 1 - k] = Targets[i * iUnitCount + k];
                m_listBarUnit[i].ResetAssign(m_listLineTarget[i]);
            }
        }
        //---------------------------------------------------------------------------
        public void SetTarget(List<int> Targets) {
            int iUnitCount = m_listLineTarget[0].Length;
            
            for(int i = 0; i < m_listLineTarget.Count; i++) {
                for(int k = 0; k < iUnitCount; k++)
                    m_listLineTarget[i][k] = Targets[i * iUnitCount + k];
                m_listBarUnit[i].setRun(m_listLineTarget[i]);
            }
        }
        //---------------------------------------------------------------------------
        public void SetStop(int iTick, bool bTurbo = false) {
            m_bTurbo = bTurbo;

            // Normal stops are staggered: from tick 10, a GOD_FU bank stops its reels at 10, 15,
            // 20, … and the other banks at 10, 16, 22, …. Turbo stops every reel together, three
            // ticks later for the non-GOD_FU banks.
            if(!bTurbo) {
                for(int i = 0, j = m_listBarUnit.Count; i < j; i++) {
                    m_listBarUnit[i].m_iAutoStopTick = iTick + i * ((m_eType == enuSlotType.GOD_FU) ? 5 : 6);
                }
            } else {
                for(int i = 0, j = m_listBarUnit.Count; i < j; i++) {
                    m_listBarUnit[i].m_iAutoStopTick = iTick + ((m_eType == enuSlotType.GOD_FU) ? 0 : 3);
                }
            }
        }

        /// <summary>
        /// Splits a flat slot index into reel and row, using reel 0's unit count for every reel;
        /// with 4 units, index 9 is reel 2, row 1.
        /// </summary>
        public CSlotUnit GetSlotUnit(int index) {
            tempIndex = m_listBarUnit[0].m_iUnitConut;
            return ((CBarUnit)m_listBarUnit[index/tempIndex]).GetSlotUnit( index % tempIndex );
        }

        /// <summary>
        /// Only reel 0 gets a stop tick here; onBarStop schedules each later reel once the one
        /// before it stops.
        /// </summary>
        public void PlayReady(int DiceIndex) {
            m_bReady = true;
            m_iDiceIndex = DiceIndex;
            m_listBarUnit[0].m_iAutoStopTick = 6;

            CSoundMgr.GetInstance.SetMusicLowVolume(true);
            
            m_Mother.m_Ready.PlayStart(0);
        }

        public void SetBlack(bool black) {
            for(int i = 0, j = m_listBarUnit.Count; i < j; i++) {
                ((CBarUnit)m_listBarUnit[i]).SetBlack(black);
            }
        }

        public void SetGameMode() {
            for(int i = 0, j = m_listBarUnit.Count; i < j; i++) {
                ((CBarUnit)m_listBarUnit[i]).SetGameMode(m_Mother.m_GameType);
            }
        }

        /// <summary>
        /// Only clears the flag; setRun sets it back to true on every reel at the next spin.
        /// </summary>
        public void SetBarShowDice(int WildIndex) {
            for (int i = 0; i < m_listBarUnit.Count; i++)
            {
                if (WildIndex != i)
                {
                    ((CBarUnit)m_listBarUnit[i]).m_bShowDice = false;
                }
            }
        }
        //---------------------------------------------------------------------------
        // info:solt stop event
        public override void onBarStop() {
            if (m_Mother.m_GameType == CGameData.enuGameType.Normal)
            {
                if (!m_bReady)
                {
                    base.onBarStop();
                }
                else
                {
                    // The dice reel is reached when the done count equals m_iDiceIndex / 4; for
                    // example, dice index 9 matches when m_iDoneCount is 2.
                    if (m_iDiceIndex != -1)
                    {
                        if ((m_iDiceIndex / 4) == m_iDoneCount)
                        {
                            CSoundMgr.GetInstance.PlaySound(0);
                            m_Mother.m_Ready.PlayEnd();

                            // The effect index is the dice slot index offset by 40.
                            m_Mother.m_EffectMgr.PlayEffect(m_iDiceIndex + 40, CSlotEffect.enuEffect.ReadyDice);

                            m_bReady = false;
                            if (m_iDoneCount == 4) {
                                base.onBarStop();
                                return;
                            }

                            // Advances the count here instead of calling the base handler, then
                            // lets the remaining reels stop 6 ticks apart starting at tick 15; if
                            // the count becomes 3, reel 3 stops at 15 and reel 4 at 21.
                            ++m_iDoneCount;
                            for (int i = m_iDoneCount; i < 5; ++i)
                                m_listBarUnit[i].m_iAutoStopTick = 15 + (i - m_iDoneCount) * 6;

                            return;
                        }
                    }

                    // For a non-dice reel in ready mode: after the fifth reel, the ready display
                    // is reset and base handling resumes; otherwise only the next reel gets a stop
                    // tick and its own ready animation.
                    if (m_iDoneCount >= 4)
                    {
                        m_Mother.m_Ready.Reset();
                        m_bReady = false;
                        base.onBarStop();
                        return;
                    }

                    ++m_iDoneCount;
                    m_listBarUnit[m_iDoneCount].m_iAutoStopTick = 6;
                    m_Mother.m_Ready.PlayStart(m_iDoneCount);
                }
            }
            else if (m_Mother.m_GameType == CGameData.enuGameType.Free)
            {
                // Global reel number across the three banks: a GOD_SO bank (2) with a done count
                // of 3 reports 13.
                m_Mother.OnPlayFreeWild((int)m_eType * 5 + m_iDoneCount);
                base.onBarStop();
            }
            else if (m_Mother.m_GameType == CGameData.enuGameType.SuperWild)
            {
                base.onBarStop();
            }
        }
    }
}
