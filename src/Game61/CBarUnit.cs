/*
 * Drives one reel. While it spins, it supplies random filler icons whose range depends on the game
 * mode and on recent dice or wild draws. It also plays stop sounds that depend on the mode, moves
 * an optional follower object with the reel, and passes calls through to its slot units. The
 * owning CBarManager supplies the bank type, the turbo flag and the shared dice counter.
 */
using UnityEngine;

namespace Game61
{
    public class CBarUnit : Public.CBarUnit {
        public CSlotMove m_SlotMove;
        public bool m_bLastUnit;

        [HideInInspector] public bool m_bShowDice = true;
        
        public CBarManager _Mother { get { return (CBarManager)m_mother; } }
        //---------------------------------------------------------------------------
        private int m_iFreeWild;
        private int index;

        //---------------------------------------------------------------------------
        protected override int getRandomPic() {
            if (_Mother.m_Mother.m_GameType == CGameData.enuGameType.Normal)
            {
                if (m_bShowDice)
                {
                    // Random.Range excludes its upper bound, so the wide range draws icons 2 to
                    // Slot_Count+1 and the narrower ranges drop the top one or two. Once a dice is
                    // drawn, the next 19 draws across the whole bank use the narrower range before
                    // the counter returns to 0.
                    if (_Mother.m_iDiceCounter == 0)
                    {
                        index = Random.Range(0, CGameData.Slot_Count) + 2;
                        if (index == CGameData.DICE_ICON)
                            ++_Mother.m_iDiceCounter;
                    }
                    else
                    {
                        index = Random.Range(0, CGameData.Slot_Count - 1) + 2;
                        ++_Mother.m_iDiceCounter;
                        if (_Mother.m_iDiceCounter >= 20)
                            _Mother.m_iDiceCounter = 0;
                    }
                }
                else
                {
                    index = Random.Range(0, CGameData.Slot_Count - 1) + 2;
                }
            }
            else if (_Mother.m_Mother.m_GameType == CGameData.enuGameType.Free)
            {
                // In free play, drawing a wild switches this reel to the narrowest range for its
                // next 3 draws.
                if (m_iFreeWild == 0)
                {
                    index = Random.Range(0, CGameData.Slot_Count - 1) + 2;
                    if (index == CGameData.WILD_ICON)
                        ++m_iFreeWild;
                }
                else
                {
                    index = Random.Range(0, CGameData.Slot_Count - 2) + 2;
                    ++m_iFreeWild;
                    if (m_iFreeWild >= 4)
                        m_iFreeWild = 0;
                }
            }
            else
            {
                index = Random.Range(0, CGameData.Slot_Count - 2) + 2;
            }

            #region 拦截法器
            // Icon 2 becomes the bank's own icon: 0 for GOD_FU, 1 for GOD_LU, and it stays 2 for
            // GOD_SO.
            if (index == 2)
            {
                if (_Mother.m_eType == CBarManager.enuSlotType.GOD_FU)
                    index = 0;
                else if (_Mother.m_eType == CBarManager.enuSlotType.GOD_LU)
                    index = 1;
            }
            #endregion

            return index;
        }

        public override void setRun(int[] aryITarget) {
            // Undoes any SetBarShowDice from the last spin. A null target keeps the previous
            // targets and sets the auto stop tick to -1; a reel that is not idle keeps its current
            // step.
            m_bShowDice = true;
            if(aryITarget != null) {
                m_aryiTarget = aryITarget;
            } else {
                m_iAutoStopTick = -1;
            }

            if(m_eStep == enuStep.Idle) {
                setStep(enuStep.Run);
            }
        }
        
        protected override void onFinish() {
            // Disables the slot unit that getIndex maps position 4 to before the base finish runs.
            m_listSlotUnit[getIndex(4)].setEnable(false);
            base.onFinish();
        }

        protected override void fixPositioning() {
            base.fixPositioning();
            
            // The follower is optional; each frame it moves by the same speed as the reel.
            if(m_SlotMove != null)
                m_SlotMove.fixPositioning(m_fCurrentSpeed, m_iHeight);
        }

        protected override void playStopSound() {
            // In turbo every reel stops on the same tick, so only the last unit plays the stop
            // sound. A GOD_SO bank also stops looping sound 0 when its last unit halts.
            if(!_Mother.m_bTurbo) {
                CSoundMgr.GetInstance.PlaySound(3);
            } else {
                if(m_bLastUnit)
                    CSoundMgr.GetInstance.PlaySound(3);
            }

            if(_Mother.m_eType == CBarManager.enuSlotType.GOD_SO && m_bLastUnit) {
                CSoundMgr.GetInstance.StopLoop(0);
            }
        }

        public CSlotUnit GetSlotUnit(int index) {
            return (CSlotUnit)m_listSlotUnit[getIndex(index)];
        }

        public void SetBlack(bool b) {
            for(int i = 0, j = m_listSlotUnit.Count; i < j; i ++) {
                ((CSlotUnit)m_listSlotUnit[i]).SetBlack(b);
            }
        }

        public void SetGameMode(CGameData.enuGameType GameType) {
            for (int i = 0, j = m_listSlotUnit.Count; i < j; i++)
            {
                ((CSlotUnit)m_listSlotUnit[i]).SetGameMode(GameType);
            }
        }
        //---------------------------------------------------------------------------
    }
}
