/*
 * Plays a frame-counted spin over a grid of up to 15 bonus cells, rotating the object this
 * component sits on. StartRunShow takes a show mask and counts the shown cells. It starts each
 * shown cell's first animation, makes the cell and its frame opaque, and picks one of two spin
 * states from the free-game flag. Update then advances the spin each frame, calls onAnimEnd
 * shortly before the spin ends, resets the rotation and returns to IDLE. On the normal path the
 * shown cells are hidden at the end; on the repeat path each cell starts its second animation, and
 * State2UnitEnd hides the frames once it has been called once per shown cell.
 */
namespace Game10
{
    using UnityEngine;

    public class GameBonusAnim : MonoBehaviour
    {
        public enum STATE
        {
            IDLE,
            StartAnim_State1,
            StartAnim_State2,
            SetGrid,
        }
        public delegate void VoidDelegate();
        public VoidDelegate onAnimEnd;
        /// <summary>
        /// Indexed in parallel with b_isShow, so a mask longer than these arrays would index past
        /// their end.
        /// </summary>
        public GameBonusUnit[] m_Items = new GameBonusUnit[15];
        public bool[] b_isShow = new bool[15];
        public UISprite[] o_BGFrame = new UISprite[15];
        private int TimeCount = 0;
        /// <summary>
        /// ShowNum is the number of shown cells from the last StartRunShow; EndCount counts
        /// State2UnitEnd calls since then.
        /// </summary>
        private int ShowNum = 0;
        private int EndCount = 0;


        /// <summary>
        /// Degrees added about z on each frame of a spin; it is reset to 10 when a spin finishes.
        /// </summary>
        private float RotateSpeed = 10f;
        bool isFreeGameAgian = false;//前面產生的結果有沒有FreeGame結果

        public STATE m_State = STATE.IDLE;

        // Use this for initialization
        void Awake()
        {
        }

        // Update is called once per frame
        void Update()
        {
            switch (m_State)
            {
                case STATE.IDLE:
                    break;
                // Waits 10 Update calls, then does the same cell start-up as StartRunShow before
                // choosing a spin state.
                case STATE.SetGrid:
                    TimeCount++;
                    if (TimeCount == 10)
                    {
                        TimeCount = 0;
                        for (int j = 0; j < b_isShow.Length; j++)
                        {
                            if (b_isShow[j]) 
                            {
                                m_Items[j].StartAnim_State1(isFreeGameAgian);
                                m_Items[j].SetAlpha(1);
                                o_BGFrame[j].alpha = 1;
                            }
                        }

                        if (isFreeGameAgian)//如果是再次得到FreeGame
                            # region 進入State
                            {
                                m_State = STATE.StartAnim_State2;
                            }
                            # endregion
                        else
                            # region 進入State
                            {
                                m_State = STATE.StartAnim_State1;
                            }
                            # endregion
                    }
                    break;
                case STATE.StartAnim_State1:
                    TimeCount++;
                    // State1 spins for 30 frames: speed rises by 1 on each of the first 15 (11 up
                    // to 25), then stays at 25, about 645 degrees in all.
                    if (TimeCount <= 30)
                    {
                        if (TimeCount <= 15)
                        {
                            RotateSpeed += 1f;
                        }

                        transform.Rotate(new Vector3(0f, 0f, RotateSpeed));

                        // Fires on frame 25, while the object is still spinning.
                        if (TimeCount == 25) //在消失之前呼叫
                        {
                            if (onAnimEnd != null)
                            {
                                onAnimEnd();
                            }
                        }
                    }
                    else
                    {
                        // Frame 31 clears the rotation and hides the shown cells and frames.
                        TimeCount = 0;
                        transform.eulerAngles = new Vector3(0, 0, 0);
                        RotateSpeed = 10f;
                        m_State = STATE.IDLE;

                        for (int j = 0; j < b_isShow.Length; j++)
                        {
                            if (b_isShow[j])
                            {
                                m_Items[j].SetAlpha(0);
                                o_BGFrame[j].alpha = 0;
                            }
                        }
                    }
                    break;
                case STATE.StartAnim_State2:
                    TimeCount++;
                    // State2 spins for 15 frames with speed growing by 10% each frame (11, 12.1, …
                    // about 41.8 on frame 15).
                    if (TimeCount <= 15)
                    {
                        RotateSpeed *= 1.1f;

                        transform.Rotate(new Vector3(0f, 0f, RotateSpeed));

                        if (TimeCount == 10)//在消失之前呼叫
                        {
                            if (onAnimEnd != null)
                            {
                                onAnimEnd();
                            }
                        }
                    }
                    else
                    {
                        TimeCount = 0;
                        transform.eulerAngles = new Vector3(0, 0, 0);
                        RotateSpeed = 10f;
                        m_State = STATE.IDLE;

                        for (int j = 0; j < b_isShow.Length; j++)
                        {
                            if (b_isShow[j])
                            {
                                // Frames stay visible here; State2UnitEnd hides them later.
                                m_Items[j].StartAnim_State2();
                            }
                        }
                    }
                    break;
            }
        }
        //開始展示Aim
        public void StartRunShow(bool[] BoolMap, bool _isFreeGameAgain)
        {
            ShowNum = 0;
            EndCount = 0;
            isFreeGameAgian = _isFreeGameAgain;
            // The caller's array is kept by reference, not copied.
            b_isShow = BoolMap;
            TimeCount = 0;
            for (int j = 0; j < b_isShow.Length; j++)
            {
                if (b_isShow[j])
                {
                    ShowNum++;
                    m_Items[j].StartAnim_State1(isFreeGameAgian);
                    m_Items[j].SetAlpha(1);
                    o_BGFrame[j].alpha = 1;
                }
            }

            if (isFreeGameAgian)//如果是再次得到FreeGame
                # region 進入State
                {
                    m_State = STATE.StartAnim_State2;
                }
                # endregion
            else
                # region 進入State
                {
                    m_State = STATE.StartAnim_State1;
                }
                # endregion

        }
        public void State2UnitEnd()
        {
            EndCount++;
            // Equality makes the hide run once, on the ShowNum-th call; with no shown cells
            // ShowNum is 0, the first call already passes it, and the frames are not hidden here.
            if (EndCount == ShowNum)
            {
                for (int i = 0; i < b_isShow.Length; i++)
                {
                    if (b_isShow[i])
                    {
                        o_BGFrame[i].alpha = 0f;
                    }
                }
            }
        }
    }
}
