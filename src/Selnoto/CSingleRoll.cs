/*
 * Drives one reel of a slot display: seven rows of rollIndex + 1 symbol items each, moved by a
 * shared rotation offset that advances every tick. Whenever the offset passes 0, updateRotation
 * copies each row's symbols one row down and subtracts 36. The new top row is then filled at
 * random while starting, and from result while stopping. setResult or startRoll fill result, and
 * startRoll and stopRoll set the state tick reads. Stopping runs through STOP (braking), END
 * (drift, overshoot and settling back to 0) and back to NO_ACTION with nearlyStop raised.
 */
using UnityEngine;

namespace Selnoto
{
    public class CSingleRoll : DrawBase
    {
        /// <summary>
        /// Values held in state; setStep and tick switch on the raw numbers 1 to 3 for START, STOP
        /// and END.
        /// </summary>
        public static int NO_ACTION = 0;
        public static int START = 1;
        public static int STOP = 2;
        public static int END = 3;
        
        public CGameRoll gameRoll;
        /// <summary>
        /// Symbols for the stop, indexed row * (rollIndex + 1) + column like items, and fed into
        /// the top row one row at a time while stopping.
        /// </summary>
        private int[] result;
        public CRollItem[] items;
        private int rollIndex;
        private int state;
        private int timer;
        /// <summary>
        /// Row of result the next shift feeds while stopping. STOP sets it to 9 and each shift
        /// lowers it by one, so after the shift that feeds row 0, item row r holds result row r.
        /// </summary>
        private int stopPhuse;
        private float speed;
        /// <summary>
        /// Ticks the reel keeps full speed after stopRoll, taken per reel from aryWaitSlowTime.
        /// </summary>
        private int slowTime;
        private float stopSpeed;
        /// <summary>
        /// Whether the items' filter is on; it toggles when speed crosses 15 in either direction.
        /// </summary>
        private bool isBlur;
        private bool isBonus;
        /// <summary>
        /// nearlyStop is raised when the reel settles or, under quickStop, as soon as the shift
        /// feeding result row 6 has run.
        /// </summary>
        public bool nearlyStop;
        public bool quickStop;
        /// <summary>
        /// Loop counters shared as fields by tick, its helpers and setResult; each loop sets them
        /// before use.
        /// </summary>
        private int i;
        private int j;
        public bool m_bMaxSpeed = true;
        public void init(int _rollIndex, CGameRoll _mother)
        {
            gameRoll = _mother;
            rollIndex = _rollIndex;
            rotation = 0;
            stopPhuse = 0;
            isBonus = false;
            setStep(NO_ACTION);

            // Seven rows of rollIndex + 1 entries. rollIndex also indexes the five-entry tables
            // below, so it must lie from 0 to 4.
            result = new int[7 * (rollIndex + 1)];

            items = new CRollItem[7 * (rollIndex + 1)];
            for (int itemIndex = 0; itemIndex < items.Length; itemIndex++)
            {
                items[itemIndex] = CRes._Res.createDraw<CRollItem>(
                    "itme_" + itemIndex, CRes._Res.Atlas_1, "icon_01"
                    , 0, 0, this.gameObject, 3, UIWidget.Pivot.TopLeft);

                items[itemIndex].pivot = UIWidget.Pivot.Center;
                items[itemIndex].init(_rollIndex, items[itemIndex]);
                items[itemIndex].setRandomItem(false, rollIndex);
                items[itemIndex].setVisible(true);
                // Items sit 36 / (rollIndex + 1) degrees apart from -108, so each row spans 36
                // degrees; for rollIndex 0 the seven items sit at -108, -72, ... 108.
                items[itemIndex].setRotation(itemIndex * (36f / (rollIndex + 1)) - 108);
                items[itemIndex].MakePixelPerfect();
            }
        }

        public void reset()
        {
            visible = false;
            timer = 0;
            stopPhuse = 0;

            m_bMaxSpeed = true;

            isBonus = false;
            speed = 0;
            nearlyStop = false;
            quickStop = false;
            setStep(NO_ACTION);

            for (int i = 0; i < items.Length; i++)
            {
                items[i].reset();
            }
            // Starts a full row below the shift point, so a spin travels 36 degrees before its
            // first row shift.
            rotation = -36;
        }

        private void setStep(int iStep)
        {
            state = iStep;
            timer = 0;

            switch (iStep)
            {
                case 1:
                    speed = 0;
                    stopPhuse = -1;
                    nearlyStop = false;
                    quickStop = false;
                    isBlur = false;
                    // Stays false from start until the reel reaches full speed.
                    m_bMaxSpeed = false;
                    break;
                case 2:
                    stopPhuse = 9;
                    slowTime = aryWaitSlowTime[rollIndex];
                    stopSpeed = -1;
                    // With rotation at 0, the first STOP tick shifts a row at once.
                    rotation = 0;
                    break;
                case 3:
                    break;
            }
        }
        static readonly float[] STOP_SHIFT = { 5f, 5f, 3.5f, 3.5f, 2 };
        static readonly float[] MAX_SPEED = { 23, 24, 27, 21, 24 };

        static readonly float[] aryBigSlownDown = { 10f, 5f, 4f, 4f, 3.5f };
        static readonly float[] STOP_SPEED = { 1.8f, 1.4f, 1.4f, 1.5f, 1.5f };
        static readonly float[] aryNormalSlowDown = { 0.26f, 0.13f, 0.08f, 0.1f, 0.1f };
        static readonly float[] aryLowSlowDown = { 3f, 1.5f, 1.0f, 0.75f, 0.6f };

        static readonly int[] aryWaitSlowTime = { 4, 4, 2, 8, 5 };
       
        public void tick()
        {
            switch (state)
            {
                case 1:
                    // Reel k waits k + 1 ticks, so reels started together set off one after
                    // another.
                    if (timer >= rollIndex + 1)
                    {
                        if (timer == rollIndex + 1)
                        {
                            // Acceleration multiplies by 1.2 per tick from 0.25 and is clamped to
                            // MAX_SPEED. For reel 0, speed first exceeds 15 after 23
                            // multiplications and hits the cap of 23 after 25.
                            speed = 0.25f;
                        }
                        if (speed < MAX_SPEED[rollIndex])
                        {
                            speed = speed * 1.2f;
                            if (speed > MAX_SPEED[rollIndex])
                            {
                                speed = MAX_SPEED[rollIndex];
                            }
                            if (!isBlur && speed > 15)
                            {
                                isBlur = true;
                                for (i = 0; i < items.Length; i++)
                                {
                                    items[i].enableFilter(true);
                                }
                            }
                        }
                        else
                        {
                            speed = MAX_SPEED[rollIndex];

                            // Reported only on a tick that began already at full speed.
                            m_bMaxSpeed = true;
                        }
                    }
                    updateStartMoveRotation();
                    break;
                case 2:
                    if (slowTime > 0)
                    {
                        slowTime--;
                        speed = MAX_SPEED[rollIndex];
                    }
                    else
                    {
                        // Brakes by STOP_SPEED above aryBigSlownDown and by aryNormalSlowDown at
                        // or below it, until speed falls to aryLowSlowDown, which END keeps as its
                        // drift speed. For reel 0 from 23, eight steps of 1.8 reach 8.6, then 22
                        // steps of 0.26 reach 2.88.
                        if (speed <= aryLowSlowDown[rollIndex])
                        {
                            stopSpeed = -1;
                            speed = aryLowSlowDown[rollIndex];
                            setStep(3);
                            timer = -100;
                        }
                        else if (speed > aryBigSlownDown[rollIndex])
                        {
                            speed -= STOP_SPEED[rollIndex];
                        }
                        else if (speed <= aryBigSlownDown[rollIndex])
                        {
                            speed -= aryNormalSlowDown[rollIndex];
                        }
                        if (speed <= 15 && isBlur)
                        {
                            isBlur = false;
                            for (i = 0; i < items.Length; i++)
                            {
                                items[i].enableFilter(false);
                            }
                        }
                    }
                    // Also runs on the tick that switched to END, so that tick can still shift a
                    // row.
                    updateStopMoveRotation();

                    break;
                case 3:
                    // END drifts forward without shifting rows until rotation reaches STOP_SHIFT.
                    // It then plays the stop sound, clamps rotation there and records it in
                    // stopSpeed, which also keeps this block from running twice.
                    if (rotation >= STOP_SHIFT[rollIndex] && stopSpeed == -1)
                    {
                        SoundManager.playSound(SoundManager.SOUND_TYPE.ROLL_SOUND_STOP, false);

                        rotation = STOP_SHIFT[rollIndex];

                        stopSpeed = rotation;

                        timer = 0;
                    }
                    if (stopSpeed != -1)
                    {
                        // Backs up by a fifth of the overshoot per tick. For reel 2 (3.5) rotation
                        // goes 3.5, 2.8, 2.1, 1.4, 0.7, 0, and the two-decimal rounding lets it
                        // land exactly on 0.
                        if (rotation > 0)
                        {
                            speed = -stopSpeed / 5;
                        }
                        else
                        {
                            speed = 0;
                            rotation = 0;
                            m_bMaxSpeed = true;
                            setStep(NO_ACTION);

                            nearlyStop = true;

                            // updateRotation skips a shift only below 0, so this call with
                            // rotation 0 still shifts one row, leaving rotation at -36 and filling
                            // the top row by stopPhuse.
                            updateStopMoveRotation();
                            // Skips the item loop and the timer increment for this tick.
                            return;
                        }
                    }
                    updateENDMoveRotation();
                    break;
            }

            // Each item ticks every frame. While gameRoll.isRolling, items in the top two rows
            // whose angle plus the reel offset lies within -108 to 108 are made visible.
            for (i = 0; i < items.Length; i++)
            {
                items[i].tick();

                //只轉動可視範圍內的物件
                if (items[i].rotation + rotation < -108)
                {
                }
                else if (items[i].rotation + rotation > 108)
                {
                }
                else if (gameRoll.isRolling && (i < (2 * (rollIndex + 1))))
                {
                    items[i].setVisible(true);
                }
            }
            timer++;
        }

        //如果回傳是True代表有更新Roll成功
        private bool updateRotation()
        {
            // Rounding both values to two decimals keeps them on a 0.01 grid, so checks such as
            // rotation < 0 are not upset by float residue.
            speed = (float)System.Math.Round((float)speed, 2);
            rotation += speed;
            rotation = (float)System.Math.Round(rotation, 2);


            // Below 0 the reel has not moved a full row since the last shift.
            if (rotation < 0)
            {
                return false;
            }

            // Copies from the bottom up, row 6 from row 5 down to row 1 from row 0, so each source
            // is read before it is overwritten; the caller refills row 0. No MAX_SPEED value
            // reaches 36, so one shift per tick keeps up.
            for (i = 6; i > 0; i--)
            {
                for (j = 0; j < rollIndex + 1; j++)
                {
                    items[i * (rollIndex + 1) + j].setItem(items[(i - 1) * (rollIndex + 1) + j].getItemIndex());
                    items[i * (rollIndex + 1) + j].setVisible(items[(i - 1) * (rollIndex + 1) + j].getVisible());
                }
            }
            // One row height back: for example, a rotation of 10 becomes -26.
            rotation = rotation - 36f;

            return true;
            
        }

        private void updateStartMoveRotation()
        {
            if (updateRotation() == false)
            {
                return;
            }
            

            // While starting, every new top row is random, using isBonus from startRoll.
            for (j = 0; j < rollIndex + 1; j++)
            {
                items[j].setRandomItem(isBonus, rollIndex);
                items[j].setVisible(true);
            }
          
        }

        private void updateStopMoveRotation()
        {
            if (updateRotation() == false)
            {
                return;
            }
            // stopPhuse 9, 8 and 7 give random rows. Values 6 down to 0 copy that row of result,
            // so result row 6 goes in first and is pushed furthest down.
            if (stopPhuse >= 0 && stopPhuse <= 6)
            {
                for (i = 0; i < rollIndex + 1; i++)
                {
                    items[i].setItem(result[i + stopPhuse * (rollIndex + 1)]);
                    items[i].setVisible(true);
                }
            }
            else
            {
                for (j = 0; j < rollIndex + 1; j++)
                {
                    items[j].setRandomItem(isBonus, rollIndex);
                    items[j].setVisible(true);
                }
            }
            stopPhuse--;
            if (quickStop == true && stopPhuse < 6)
            {
                nearlyStop = true;
            }
        }

        private void updateENDMoveRotation()
        {
            speed = (float)System.Math.Round((float)speed, 2);
            // Same rounded motion as updateRotation but with no row shift, so the settling
            // overshoot stays within one row.
            rotation += speed;
            rotation = (float)System.Math.Round(rotation, 2);
        }

        //屏蔽顯示
        public void setItem(int lineIndex, bool isHide)
        {
            setRollItem((lineIndex + 2) * (rollIndex + 1), isHide);
        }

        public void setRollItem(int lineIndex, bool isHide)
        {
            items[lineIndex].setVisible(!isHide);
        }

        /// <summary>
        /// 開始輪動
        /// </summary>
        /// <param name="_isBonus"></param>
        /// <param name="item"></param>
        public void startRoll(bool _isBonus, int[] item)
        {
            isBonus = _isBonus;
            int i = 0;
            // Fills every slot with 0 to 5 (integer Random.Range excludes 6), then copies item in
            // from offset rollIndex / 2 + 1. With integer division that is 1 for rollIndex 0 or 1,
            // 2 for 2 or 3, and 3 for 4. item.Length plus the offset must not exceed
            // result.Length.
            for (i = 0; i < result.Length; i++)
            {
                result[i] = UnityEngine.Random.Range(0, 6);
            }
            for (i = 0; i < item.Length; i++)
            {
                result[i + (rollIndex / 2 + 1)] = item[i];
            }

            setStep(CSingleRoll.START);
        }

        /// <summary>
        /// 點下一個單獨Action
        /// </summary>
        public void stopRoll()
        {
            setStep(CSingleRoll.STOP);
        }

        public int getRollItem(int index)
        {
            // Reading a symbol this way also hides its item.
            items[index].setVisible(false);
            return items[index].getItemIndex();
        }

        public void setItemValue(int index, int data)
        {
            items[index].setItem(data);
        }

        public void setRoll(int[] data)
        {
            for (int i = 0; i < data.Length; i++)
            {
                items[i].setItem(data[i]);
            }
        }

        public void setResult(bool _isBonus, int[] item)
        {
            // Same fill as startRoll(bool, int[]) but leaves the state unchanged until a later
            // startRoll().
            isBonus = _isBonus;
            for (i = 0; i < result.Length; i++)
            {
                result[i] = UnityEngine.Random.Range(0, 6);
            }
            for (i = 0; i < item.Length; i++)
            {
                result[i + rollIndex / 2 + 1] = item[i];
            }
        }

        public void startRoll()
        {
            setStep(START);
        }

        public int getState()
        {
            return state;
        }
    }
}
