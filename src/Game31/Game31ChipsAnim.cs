/*
 * Runs a pool of 20 flying chip sprites for the four seats found as siblings Player01 to Player04.
 * StartMoveChip sends chips out in turn and tracks whether any are in flight with isMoving; each
 * landing comes back through ChipMoveOver, which updates that seat's bet display. The return and
 * keep flows use fixed slots: 0 to 3 for normal bets and 4 to 6 for pair bets. They count launched
 * chips in NumberCount and, once as many completions have arrived, notify the seat set by
 * ResetMoveGroup, so ResetMoveGroup has to come before each return or keep batch.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game31
{
    //追分用鬆籌碼管理
    public class Game31ChipsAnim : MonoBehaviour
    {
        //20顆模擬籌碼管理
        private Game31ChipsAnim_Unit[] MoveChips = new Game31ChipsAnim_Unit[20];
        private Game31PlayerState[] PlayGroup = new Game31PlayerState[4];
        /// <summary>
        /// Shared counter: it is the next pool slot for StartMoveChip, and the number of
        /// completions seen so far for return and keep batches.
        /// </summary>
        private int NowMoveChip;
        /// <summary>
        /// Chips launched in the current return or keep batch; only Awake and ResetMoveGroup clear
        /// it.
        /// </summary>
        private int NumberCount;
        private int i_Index;
        /// <summary>
        /// 1-based seat. Index NowMoveGroup - 1 is used, so it must be 1 to 4 when a batch
        /// completes.
        /// </summary>
        private int NowMoveGroup;
        public bool isMoving;
        private int MovingCount;

        void Awake()
        {
            for (i_Index = 0; i_Index < 20; i_Index++)
            {
                MoveChips[i_Index] = transform.Find(string.Format("moveChip_{0}", i_Index)).GetComponent<Game31ChipsAnim_Unit>();
            }
            for (i_Index = 0; i_Index < 4; i_Index++)
            {
                PlayGroup[i_Index] = transform.parent.Find(string.Format("Player0{0}",(i_Index+1))).GetComponent<Game31PlayerState>();
            }

            NowMoveChip = 0;
            NumberCount = 0;
            NowMoveGroup = 0;
        }

        public void ResetMoveGroup(int _NowMoveGroup)
        {
            NowMoveGroup = _NowMoveGroup;
            NowMoveChip = 0;
            NumberCount = 0;
        }

        public void StartMoveBackChip_Normal(long _Chip1000, long _Chip5000, long _Chip10000, long _Chip50000)
        {
            // Each non-zero denomination launches one chip from the bet spot back to its tray
            // spot; with only _Chip1000 and _Chip10000 set, NumberCount becomes 2. If every amount
            // is zero nothing moves, and the seat is never notified.
            if(_Chip1000 != 0)
            {
                NumberCount++;
                MoveChips[0].PlayMoveBackChips(true, 1, 1, 1);
            }
            if (_Chip5000 != 0)
            {
                NumberCount++;
                MoveChips[1].PlayMoveBackChips(true, 2, 1, 1);
            }
            if (_Chip10000 != 0)
            {
                NumberCount++;
                MoveChips[2].PlayMoveBackChips(true, 3, 1, 1);
            }
            if (_Chip50000 != 0)
            {
                NumberCount++;
                MoveChips[3].PlayMoveBackChips(true, 4, 1, 1);
            }

        }

        public void StartMoveBackChip_Pair(long _Chip1000, long _Chip5000, long _Chip10000 , int _TotalGroupNum)
        {
            if (_Chip1000 != 0)
            {
                NumberCount++;
                MoveChips[4].PlayMoveBackChips(false, 1, _TotalGroupNum, NowMoveGroup);
            }
            if (_Chip5000 != 0)
            {
                NumberCount++;
                MoveChips[5].PlayMoveBackChips(false, 2, _TotalGroupNum, NowMoveGroup);
            }
            if (_Chip10000 != 0)
            {
                NumberCount++;
                MoveChips[6].PlayMoveBackChips(false, 3, _TotalGroupNum, NowMoveGroup);
            }
        }

        public void ChipMoveBackOver()
        {
            NowMoveChip++;
            // Fires once per batch, when the last launched chip lands; NumberCount is left
            // unchanged.
            if (NowMoveChip == NumberCount)
            {
                NowMoveChip = 0;
                PlayGroup[NowMoveGroup-1].ClearBetChipsAnimOver();
            }
        }

        public void StartMoveKeepChip_Normal(long _Chip1000, long _Chip5000, long _Chip10000, long _Chip50000)
        {
            if (_Chip1000 != 0)
            {
                NumberCount++;
                MoveChips[0].PlayMoveKeepChip(true, 1);
            }
            if (_Chip5000 != 0)
            {
                NumberCount++;
                MoveChips[1].PlayMoveKeepChip(true, 2);
            }
            if (_Chip10000 != 0)
            {
                NumberCount++;
                MoveChips[2].PlayMoveKeepChip(true, 3);
            }
            if (_Chip50000 != 0)
            {
                NumberCount++;
                MoveChips[3].PlayMoveKeepChip(true, 4);
            }

        }

        public void StartMoveKeepChip_Pair(long _Chip1000, long _Chip5000, long _Chip10000)
        {
            if (_Chip1000 != 0)
            {
                NumberCount++;
                MoveChips[4].PlayMoveKeepChip(false, 1);
            }
            if (_Chip5000 != 0)
            {
                NumberCount++;
                MoveChips[5].PlayMoveKeepChip(false, 2);
            }
            if (_Chip10000 != 0)
            {
                NumberCount++;
                MoveChips[6].PlayMoveKeepChip(false, 3);
            }
        }

        public void KeepChipMoveOver()
        {
            NowMoveChip++;
            if (NowMoveChip == NumberCount)
            {
                NowMoveChip = 0;
                PlayGroup[NowMoveGroup - 1].KeepBetChipsAnimOver();
            }
        }

        public bool GetMoveSate()
        {
            return isMoving;
        }

        /// <summary>
        /// Slots are used in turn, 0 to 19, and after slot 19 the next call takes slot 0 again.
        /// MovingCount, the number of chips in flight, stops growing at 20.
        /// </summary>
        public void StartMoveChip(bool is_NormalBet = false, long _BetTotalMoney = 0, int _ChipState = 0 , int _TotalGroupNum = 1 , int _NowGroupNum = 1 )
        {
            MoveChips[NowMoveChip].PlayMoveChip(is_NormalBet, _BetTotalMoney, _ChipState , _TotalGroupNum , _NowGroupNum);
            isMoving = true;
            NowMoveChip++;
            if (MovingCount < 20)
            {
                MovingCount++;
            }
            if (NowMoveChip == 20)
            {
                NowMoveChip = 0;
            }
        }

        public void ChipMoveOver(bool is_NormalBet = false, long _BetTotalMoney = 0, int _NowGroupNum = 1)
        {
            // isMoving goes false only when every counted flight has landed.
            MovingCount--;
            if(MovingCount == 0)
            {
                isMoving = false;
            }

            if (is_NormalBet)
            {
                // _NowGroupNum is 1-based and comes from the unit that finished.
                PlayGroup[_NowGroupNum - 1].ShowBetChips_Normal(_BetTotalMoney, true, 0, false,true);
            }
            else
            {
                PlayGroup[_NowGroupNum - 1].ShowBetChips_Pair(_BetTotalMoney, true, 0, false, false, 1, 1);
            }
            PlayGroup[_NowGroupNum - 1].MoveChipsOver(is_NormalBet);
        }

    }
}
