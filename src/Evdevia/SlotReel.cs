/*
 * Drives a vertical slot reel made of a ring of cell objects that scroll along one axis and wrap
 * from one end to the other. Init creates the cells and Reset lays them out; Spin starts a
 * per-frame state machine in Update that runs speed-up, steady spin and stopping phases.
 * SetStopLocation records the target while spinning, and Stop turns the remaining offset into a
 * stopping distance that the stopping phase uses up before snapping the cells onto the target.
 * Cell movement in the spin phases goes through MoveForward or MoveReverse, which recycle a cell
 * that passes a bound, update mCurrentLocation and raise the location-changed event.
 */
using UnityEngine;
using System.Collections.Generic;
using PachiSlot;

namespace Evdevia
{
    /// <summary>
    /// 전통적인 슬롯 타입의 릴.
    /// 원모양 릴의 형태와는 달리 수직에 따라 움직이는 형태를 가진 릴.
    /// </summary>
    public class SlotReel : BaseSlotReel 
    {
        // 릴들의 상태
        protected enum Status
        {
            /// <summary>
            /// IDLE is the only state from which Spin starts, and Update does nothing in it.
            /// </summary>
            IDLE,
            SPEEDUP,
            SPINING,
            STOPPING,
        }
    
        // 현재 정지되는 값
        protected SymbolList mSymbolList;

        // 릴들.
        protected List<BaseSlotCell> mCells;

        // 릴의 상태
        protected Status mStatus;
        // 회전 방향
        protected SlotSpinDirection mDirection;
    
        // 셀의 가로 높이
        protected float mCellWidth;
        // 셀의 세로 높이
        protected float mCellHeight;
        // 상단 끝.
        protected float mTopBound;
        // 하단 끝.
        protected float mBottomBound;
        // 스핀 스피드
        protected float mMovingSpeed;

        // 정지시키는데 필요한 거리
        protected float mStoppingDistance;

        // 현재 위치
        protected int mCurrentLocation;
        // 멈추는 위치
        protected int mStopLocation;

        // 가속 진행 단계
        protected int mSpeedupCount;
        // 감속 진행 단계
        protected int mSpeedDownStage;
        // 끝네 멈출것인지에 대한 여부.
        protected bool mIsEndStopping;

        // Start to stop until be ready
        protected bool mMustStop;

        /// <summary>
        /// 현재 위치.
        /// </summary>
        #region BaseSlotReel implementation
        public override int CurrentLocation {
            get { return mCurrentLocation; }
        }
        #endregion
        #region BaseSlotReel implementation
        public override SlotSpinDirection CurrentDirection {
            get { return mDirection; }
        }

        /// <summary>
        /// 초기화
        /// </summary>
        public override void Init (SymbolList symbolList, GameObject cellPrefab, int cellNum, float cellWidth, float cellHeight, float speed)
        {
            mSymbolList = symbolList;
            mCellWidth = cellWidth;
            mCellHeight = cellHeight;
            mMovingSpeed = speed;
            
            // Half the span between the centres of the first and last cell. With cellNum 3 and
            // cellHeight 100 there are 5 cells, so the bounds are +200 and -200, exactly where
            // ResetPosition puts the end cells.
            float halfCellHeight = (cellNum + 2 - 1) * cellHeight / 2;
            mTopBound = halfCellHeight;
            mBottomBound = -halfCellHeight;

            // Two cells beyond the requested count, one past each visible end, so a cell can be
            // recycled off-screen; StartBlink offsets its index by one to match.
            mCells = new List<BaseSlotCell>(cellNum + 2);
            for (int i = 0; i < cellNum + 2; i++)
            {
                GameObject cell = GameObject.Instantiate(cellPrefab);
                cell.transform.parent = this.gameObject.transform;
                cell.transform.localScale = Vector3.one;
                // Every cell starts at the reel origin; Reset(0) below places them in their rows.
                cell.transform.localPosition = Vector3.zero;
                
                var slotCell = cell.GetComponent<BaseSlotCell>();
                slotCell.Height = cellHeight;
                slotCell.Width = cellWidth;
                mCells.Add(slotCell);
            }
            
            Reset(0);
        }
        
        /// <summary>
        /// 초기화
        /// </summary>
        public override void Reset(int defaultLocation)
        {
            // Forces the reel back to IDLE whatever phase it is in, so a spin in progress is
            // abandoned, and the direction reverts to SPIN_DOWN.
            mCurrentLocation = defaultLocation;
            mStatus = Status.IDLE;
            mDirection = SlotSpinDirection.SPIN_DOWN;

            // Positions come first, then symbols: ResetLocation assigns symbols by list index, so
            // it relies on the list already matching top-to-bottom order.
            ResetPosition();
            ResetLocation(defaultLocation);

            // Clears blinking on every cell, including the spare cells at both ends.
            StopBlink();
        }
        
        private void ResetPosition()
        {
            int cellNum = mCells.Count;
            // Starts the first cell at the upper bound and steps down one cell height per cell.
            // This leaves cell 1 at +cellHeight, the rest offset that Stop measures from.
            float pos = (cellNum - 1) * mCellHeight * 0.5f;
            for (int i = 0; i < cellNum; i++)
            {
                mCells[i].Position = pos;
                pos -= mCellHeight;
            }
        }

        /// <summary>
        /// 위치를 리셋함.
        /// </summary>
        private void ResetLocation(int newLocation)
        {
            mCurrentLocation = newLocation;
            // The cell above the first visible one shows the previous symbol, wrapping at 0. For
            // example, with 10 symbols and location 0 the cells show symbols 9, 0, 1, 2, 3.
            int newSymbolIndex = newLocation == 0 ? mSymbolList.Length - 1 : newLocation - 1;
            int cellNum = mCells.Count;
            for (int i = 0; i < cellNum; i++)
            {
                int symbolIndex = (newSymbolIndex + i) % mSymbolList.Length;
                mCells[i].Symbol = mSymbolList[symbolIndex];
            }

            var handler = OnLocationChangedHandler;
            if(handler != null)
                handler(this, new BaseEventArgs(mCurrentLocation));
        }
        
        /// <summary>
        /// 회전 
        /// </summary>
        public override void Spin(SlotSpinDirection spinDirection)
        {
            // Spin is ignored unless the reel is idle, so repeated calls during a spin do not
            // restart the speed-up.
            if (mStatus == Status.IDLE)
            {
                mStatus = Status.SPEEDUP;
                mSpeedupCount = 0;
                mDirection = spinDirection;

                var handler = OnSpinHandler;
                if(handler != null)
                    handler(this, new BaseEventArgs(mCurrentLocation));
            }
        }
        
        /// <summary>
        /// 회전 정지 위치
        /// </summary>
        public override void SetStopLocation(int location)
        {
            // The target is accepted only after Spin and before Stop. In IDLE or STOPPING the call
            // is dropped, so callers must set it before stopping.
            if (mStatus == Status.SPINING ||
                mStatus == Status.SPEEDUP)
            {
                mStopLocation = location;
            }
        }

        /// <summary>
        /// 릴을 멈추게함.
        /// </summary>
        public override void Stop()
        {
            // Stop is ignored while stopping or idle; a stop during speed-up is kept in mMustStop
            // and applied once speed-up ends.
            if (mStatus == Status.SPEEDUP)
            {
                mMustStop = true;
                return;
            }
            if (mStatus == Status.STOPPING ||
                mStatus == Status.IDLE)
                return;

            // 감속스테이지 초기화
            mSpeedDownStage = 0;
            // The base distance is how far cell 1 currently sits from its rest position at
            // +cellHeight, that is, the partial cell still to travel.
            mStoppingDistance = Mathf.Abs(mCells[1].Position - mCellHeight);
            if (mDirection == SlotSpinDirection.SPIN_DOWN) 
            {
                // Adds the whole cells still to pass when spinning down, wrapping with the
                // constant 21. From location 5 to 2 this adds 3 cells; from 2 to 5 it adds 21 + 2
                // - 5 = 18.
                if (mCurrentLocation >= mStopLocation)
                    mStoppingDistance += (mCurrentLocation - mStopLocation) * mCellHeight;
                else
                    mStoppingDistance += (21 + mCurrentLocation - mStopLocation) * mCellHeight;
            } 
            else 
            {
                // Spinning up counts around the same wrap the other way. From 5 to 2 this adds 21
                // - 3 = 18 cells; from 2 to 5 it adds 21 - 18 = 3.
                if (mCurrentLocation >= mStopLocation)
                    mStoppingDistance += (21 - (mCurrentLocation - mStopLocation)) * mCellHeight;
                else
                    mStoppingDistance += (21 - (21 +  mCurrentLocation - mStopLocation)) * mCellHeight;
            }
            // An extra tenth of a cell carries the reel just past the target, and
            // CaculateStopMoving's two backward steps then move it back.
            mStoppingDistance += 0.1f * mCellHeight;
            
            // The stopping phase begins on the next Update, using the distance computed above.
            mStatus = Status.STOPPING;

            var handler = OnStopHandler;
            if(handler != null)
                handler(this, new BaseEventArgs(mCurrentLocation));
        }
        #endregion
        #region BaseSlotReel implementation

        /// <summary>
        /// 스핀중인지
        /// </summary>
        public override bool IsSpining()
        {
            // Returns true only in steady spin; the speed-up and stopping phases both report
            // false.
            return mStatus == Status.SPINING;
        }
        #endregion

        #region BaseSlotReel implementation
        /// <summary>
        /// 블링크 시작
        /// </summary>
        public override void StartBlink(int cellIndex)
        {
            // cellIndex counts visible cells, so index 0 maps to mCells[1] and the spare cell
            // above is skipped.
            mCells[1 + cellIndex].Blink(2, 1);
        }
        
        /// <summary>
        /// 블링크 정지
        /// </summary>
        public override void StopBlink()
        {
            for(int i = 0; i < mCells.Count; ++i){
                mCells[i].StopBlink();
            }
        }
        #endregion

        void Update()
        {
            // Runs once per frame; IDLE has no case, so a stopped reel neither moves nor changes
            // state.
            switch (mStatus)
            {
            case Status.SPEEDUP:
                UpdateSeedup();
                break;
            case Status.SPINING:
                UpdateSpining();
                break;
            case Status.STOPPING:
                UpdatdStopping();
                break;
            }
        }

        /// <summary>
        /// 가속 업데이트
        /// </summary>
        private void UpdateSeedup()
        {
            // Speed grows quadratically over nine frames. Count 0 moves nothing, count 4 moves a
            // quarter of mMovingSpeed and count 8 moves the full speed.
            float factor = mSpeedupCount / 8.0f;
            float distance = mMovingSpeed * factor * factor;

            // Moves in chunks of at most one cell height because MoveForward and MoveReverse
            // recycle only one cell per call. A larger step could push several cells past a bound
            // without recycling them.
            while (distance > 0)
            {
                float move = Mathf.Min(distance, mCellHeight);
                if (mDirection == SlotSpinDirection.SPIN_DOWN)
                    MoveForward(move);
                else
                    MoveReverse(move);
                distance -= move;
            }

            // The switch to SPINING happens on the frame that already moved at full speed, and
            // this is the only place blur is turned on.
            if (mSpeedupCount == 8)
            {
                mStatus = Status.SPINING;
                int cellNum = mCells.Count;
                for (int i = 0; i < cellNum; i++)
                {
                    mCells[i].SwitchBlur(true);
                }

                // A Stop requested during speed-up is replayed here, now that the state is
                // SPINING, so this second Stop call is not deferred again.
                if (mMustStop)
                {
                    mMustStop = false;
                    Stop();
                }
            }
            mSpeedupCount++;
        }
    
        /// <summary>
        /// 회전 중
        /// </summary>
        private void UpdateSpining()
        {
            // Uses the same one-cell chunking as speed-up, at a constant mMovingSpeed per frame,
            // so the on-screen speed follows the frame rate.
            float distance = mMovingSpeed;
            while (distance > 0)
            {
                float move = Mathf.Min(distance, mCellHeight);
                if (mDirection == SlotSpinDirection.SPIN_DOWN)
                    MoveForward(move);
                else
                    MoveReverse(move);
                distance -= move;
            }
        }

        /// <summary>
        /// 스핀 다운
        /// </summary>
        private void MoveForward(float distance)
        {
            int cellNum = mCells.Count;
            for (int i = 0; i < cellNum; i++)
            {
                // All cells shift together, so their spacing stays exactly one cell height.
                mCells[i].Position -= distance;
            }

            // Only the last cell is tested, because list order matches top-to-bottom position,
            // which makes it the lowest cell.
            if (mCells[cellNum - 1].Position <= mBottomBound)
            {
                MoveBottomToTop();
            }
        }
    
        /// <summary>
        /// 스핀 업
        /// </summary>
        private void MoveReverse(float distance)
        {
            int cellNum = mCells.Count;
            for (int i = 0; i < cellNum; i++)
            {
                mCells[i].Position += distance;
            }

            // Likewise, only the first cell is tested because it is the highest.
            if (mCells[0].Position >= mTopBound)
            {
                MoveTopToBottom();
            }
        }
    
    
        /// <summary>
        /// 하단이 넘어가서 처리가 필요한 셀을 상단으로 이동시킴.
        /// </summary>
        private void MoveBottomToTop()
        {
            // Moving down brings in the previous symbol, so the location decrements and wraps from
            // 0 to Length - 1.
            mCurrentLocation = mCurrentLocation == 0 ? mSymbolList.Length - 1 : mCurrentLocation - 1;

            int lastVisibleIndex = mCells.Count - 1;
            BaseSlotCell bottomCell = mCells[lastVisibleIndex];
            mCells.RemoveAt(lastVisibleIndex);
            // Moving the cell from the end of the list to the front keeps list order
            // top-to-bottom, which the bound checks and ResetLocation rely on.
            mCells.Insert(0, bottomCell);
        
            // Raising the cell by the cell count times the height puts it one height above the
            // former top. With 5 cells of 100, a cell at -210 moves to 290, above the former top
            // at 190.
            bottomCell.Position += mCells.Count * this.mCellHeight;
            bottomCell.Symbol = mSymbolList[mCurrentLocation - 1];

            var handler = OnLocationChangedHandler;
            if(handler != null)
                handler(this, new BaseEventArgs(mCurrentLocation));
        }


        /// <summary>
        /// 상단이 넘어가서 처리가 필요한 셀을 하단으로 이동시킴.
        /// </summary>
        private void MoveTopToBottom()
        {
            // Moving up advances the location, wrapping at the symbol list length.
            mCurrentLocation = (mCurrentLocation + 1) % mSymbolList.Length;

            BaseSlotCell topCell = mCells[0];
            mCells.RemoveAt(0);
            mCells.Add(topCell);
        
            // Lowering the cell by the cell count times the height places it one height below the
            // former bottom cell.
            topCell.Position -= mCells.Count * this.mCellHeight;
            topCell.Symbol = mSymbolList[mCurrentLocation + mCells.Count - 2];

            var handler = OnLocationChangedHandler;
            if(handler != null)
                handler(this, new BaseEventArgs(mCurrentLocation));
        }

        /// <summary>
        /// 감속 스핀 업데이트.
        /// </summary>
        private void UpdatdStopping()
        {
            // Gets this frame's distance, which is negative for the backward settling steps and
            // zero once stopping is done.
            float distance = CaculateStopMoving();
        
            if (distance != 0)
            {
                SlotSpinDirection dir = mDirection;
                // A negative distance is travelled against the spin by flipping mDirection
                // temporarily. The direction is restored after the move, so later logic still sees
                // the original direction.
                if (distance < 0f)
                {
                    if (mDirection == SlotSpinDirection.SPIN_DOWN)
                        mDirection = SlotSpinDirection.SPIN_UP;
                    else if (mDirection == SlotSpinDirection.SPIN_UP)
                        mDirection = SlotSpinDirection.SPIN_DOWN;
                    distance = -distance;
                }
            
                // Blur turns off once the step is shorter than a full-speed frame, which covers
                // the final approach and the settling steps.
                if (distance < mMovingSpeed)
                {
                    for (int i = 0; i < mCells.Count; ++i)
                    {
                        mCells[i].SwitchBlur(false);
                    }
                }
            
                while (distance > 0)
                {
                    float move = Mathf.Min(distance, mCellHeight);
                    if (mDirection == SlotSpinDirection.SPIN_DOWN)
                        MoveForward(move);
                    else
                        MoveReverse(move);
                    distance -= move;
                }
                mDirection = dir;
            }
            else
            {
                // At zero the reel goes idle and is snapped to mStopLocation on exact cell
                // positions before OnStoppedHandler fires, so listeners receive the final
                // location.
                mIsEndStopping = false;
                mStatus = Status.IDLE;
                ForceMovingToStopLocation();

                var handler = OnStoppedHandler;
                if(handler != null)
                    handler(this, new BaseEventArgs(mCurrentLocation));
            }
        
        }

        /// <summary>
        /// 감속 이동 거리를 계산
        /// </summary>
        private float CaculateStopMoving()
        {
            // After the cruise this yields a fixed sequence: full-speed frames while more than one
            // frame's travel remains, then the leftover distance, then -0.1 and -0.05 cell
            // heights, then zero. With speed 30 and distance 100, the frames move 30, 30, 30 and
            // 10, then take the two backward steps, then stop.
            float distance = 0f;

            // 충분히 멀리 있으면 현재 속도로 이동.
            if (mStoppingDistance > mMovingSpeed)
            {
                distance = mMovingSpeed;
                mStoppingDistance -= distance;
            }
            else if (mSpeedDownStage == 0)
            {
                mSpeedDownStage = 1;
                distance = mStoppingDistance;
            }
            else if (mSpeedDownStage == 1)
            {
                mSpeedDownStage = 2;
                distance = -0.1f * mCellHeight;
            }
            else if (mSpeedDownStage == 2)
            {
                mSpeedDownStage = 3;
                distance = -0.05f * mCellHeight;
            }
            else 
            {
                distance = 0f;
            }
            return distance;
        }
    
        /// <summary>
        /// 멈출 Location, 으로 움직임.
        /// </summary>
        private void ForceMovingToStopLocation()
        {
            // Recycles whole cells until mCurrentLocation equals mStopLocation; in SPIN_DOWN this
            // steps with MoveTopToBottom. ResetPosition then restores exact row positions and
            // discards any fractional offset left by the settling steps.
            while (mStopLocation != mCurrentLocation)
            {
                if (mDirection == SlotSpinDirection.SPIN_DOWN)
                    MoveTopToBottom();
                else
                    MoveBottomToTop();
            }
            ResetPosition();
        }
    }
}
