/*
 * Animates up to three candies that orbit a centre point inside a shared widget whose alpha this
 * class fades. SetCandyState starts each CandyLineFly spreading out and picks a fade mode. Each
 * candy calls GetFlyOver when its radius finishes changing, and when all have, isFlyAnimPlay
 * becomes true. StartRecoverAnim waits for that flag, shrinks the candies and starts the
 * CandyRecoverAnim move, whose end callback, AnimOver, resets everything and shows a single candy
 * again.
 */
using UnityEngine;

namespace Valravik
{
    public class CandyAnimCtrl : MonoBehaviour
    {
        public delegate void VoidDelegate();

        [HideInInspector]
        public bool isFlyAnimPlay = false;
        [HideInInspector]
        public bool isRecoverAnimPlay = false;

        /// <summary>
        /// Frame counter for the alpha fades, reset at the start and end of each fade.
        /// </summary>
        private int m_TimeCount = 0;
        private int CandyCount = 0;
        /// <summary>
        /// Counts GetFlyOver calls until it matches CandyCount.
        /// </summary>
        private int GetFlyOverCount = 0;
        /// <summary>
        /// Number of frames a fade lasts: 20 by default, or 10 for the out-then-in flash.
        /// </summary>
        private int RunTime;

        /// <summary>
        /// Shared loop counter used by every loop in this class.
        /// </summary>
        private int i_Index = 0;
        private int i_CandyAnimState = 0;
        private string SpriteName = "";

        public int RecoverSpeed = 30;
        public int DropTime = 7;

        /// <summary>
        /// Offset from this object to DropPoint, computed once in Awake and used by
        /// StartRecoverAnim.
        /// </summary>
        private Vector3 v_Vector = Vector3.zero;

        public UIWidget m_controller = null;
        public CandyRecoverAnim m_CandyRecover = null;

        public CandyLineFly[] Candys = new CandyLineFly[3]; //3個糖果
        private GameObject[] CandysObj = new GameObject[3]; //3個糖果

        public Transform Center = null;
        public Transform DropPoint = null;

        public VoidDelegate onAnimEnd = null;

        /// <summary>
        /// Caches the three candy objects and hides them; Candys must hold three assigned entries.
        /// </summary>
        void Awake()
        {
            for (i_Index = 0; i_Index < 3; i_Index++)
            {
                CandysObj[i_Index] = Candys[i_Index].gameObject;
                CandysObj[i_Index].SetActive(false);
            }

            m_CandyRecover.onAnimEnd = AnimOver;

            v_Vector.x = DropPoint.localPosition.x - transform.localPosition.x;
            v_Vector.y = DropPoint.localPosition.y - transform.localPosition.y;

            GetFlyOverCount = 0;
        }

        void Update()
        {
            // 狀態     |0    |1    |2   |3     |4     |5
            // - Alpha  |常態 |淡入 |下降|淡出  |直接淡出 |直接淡入
            if (i_CandyAnimState == 0)
                return;

            if (i_CandyAnimState == 1)
            {
                // With RunTime 20, alpha rises by 0.05 for 20 frames. On frame 21 it is set to
                // exactly 1, which absorbs any float error, and the state returns to idle.
                m_TimeCount += 1;
                if (m_TimeCount <= RunTime)
                    m_controller.alpha += 1.0f / RunTime;
                else
                {
                    m_TimeCount = 0;
                    m_controller.alpha = 1f;
                    i_CandyAnimState = 0;
                }
            }
            else if (i_CandyAnimState == 2)
            {
                // If the candies finished spreading before StartRecoverAnim was called, the flag
                // is already true and this branch fires on the next frame.
                if (FlyAnimOver() == true)
                {
                    i_CandyAnimState = 0;
                    for (i_Index = 0; i_Index < CandyCount; i_Index++)
                    {
                        Candys[i_Index].SetRecoverCandy();
                    }
                    // The recover mover's end is reported through onAnimEnd, which Awake points at
                    // AnimOver.
                    m_CandyRecover.setMove(RecoverSpeed, DropTime, false);
                }
            }
            else if (i_CandyAnimState == 3)
            {
                m_TimeCount += 1;
                if (m_TimeCount <= RunTime)
                    m_controller.alpha -= 1.0f / RunTime;
                else
                {
                    m_TimeCount = 0;
                    m_controller.alpha = 0f;
                    i_CandyAnimState = 0;
                }
            }
            else if (i_CandyAnimState == 4)
            {
                m_TimeCount += 1;
                if (m_TimeCount <= RunTime)
                    m_controller.alpha -= 1.0f / RunTime;
                else
                {
                    m_TimeCount = 0;
                    m_controller.alpha = 0f;
                    // State 5 reuses the RunTime of state 4, so the flash set up with RunTime 10
                    // fades out over 10 frames and back in over 10.
                    i_CandyAnimState = 5;
                }
            }
            else if (i_CandyAnimState == 5)
            {
                m_TimeCount += 1;
                if (m_TimeCount <= RunTime)
                    m_controller.alpha += 1.0f / RunTime;
                else
                {
                    m_TimeCount = 0;
                    m_controller.alpha = 1f;
                    i_CandyAnimState = 0;
                }
            }
        }

        /// <summary>
        /// Expects a _CandyCount from 0 to 3, because the candy arrays have three slots. Candies
        /// after the count are hidden. This resets the fly-over count and flag, so a new spread
        /// must complete before a recover can start.
        /// </summary>
        public void SetCandyState(int _CandyCount, string _SpriteName, int _Raduis, int _EffectState, bool _AlphaShow, bool _InAlphaShow)
        {
            m_TimeCount = 0;

            CandyCount = _CandyCount;
            SpriteName = _SpriteName;
            for (i_Index = 0; i_Index < _CandyCount; i_Index++)
            {
                CandysObj[i_Index].SetActive(true);

                Candys[i_Index].SetStartFly(true, SpriteName, _Raduis, i_Index + 1, _CandyCount);
                SetEffectState(i_Index, _EffectState);
            }
            for (i_Index = _CandyCount; i_Index < 3; i_Index++)
            {
                CandysObj[i_Index].SetActive(false);
            }

            RunTime = 20;
            GetFlyOverCount = 0;
            isFlyAnimPlay = false;

            // _AlphaShow true with _InAlphaShow true gives the flash (state 4, then 5). _AlphaShow
            // alone gives a fade-in from 0 (state 1). Without _AlphaShow, alpha is set to 1 at
            // once.
            if (_AlphaShow == true)
            {
                if (_InAlphaShow == true)
                {
                    RunTime = 10;
                    i_CandyAnimState = 4;
                    m_controller.alpha = 1f;
                }
                else
                {
                    i_CandyAnimState = 1; //淡入->回歸原位
                    m_controller.alpha = 0f;                    
                }
            }
            else
            {
                i_CandyAnimState = 0;
                m_controller.alpha = 1f;
            }
        }

        /// <summary>
        /// Through CandyLineFly.SetLineIconActive, only indices 2 and 4 change anything, both
        /// toggling the background sprite. So state 1 hides it, state 2 shows it, state 3 hides it,
        /// and state 0 changes nothing.
        /// </summary>
        private void SetEffectState(int _CandyNum, int _State)
        {
            // 光圈顯示狀態
            // 0:白光圈狀態     無法停止   使用於純color球
            // 1:ImageTW        可暫停文字 使用於純預覽球
            // 2:TW光圈         可停止     使用於贏分球
            // 3:空狀態         無法停止   使用於雙倍球

            if (_State == 1)
            {
                Candys[_CandyNum].SetLineIconActive(3, true);
                Candys[_CandyNum].SetLineIconActive(2, false);
            }
            else if (_State == 2)
            {
                Candys[_CandyNum].SetLineIconActive(3, false);
                Candys[_CandyNum].SetLineIconActive(2, true);
            }
            else if (_State == 3)
            {
                Candys[_CandyNum].SetLineIconActive(4, false);
            }
        }

        /// <summary>
        /// Called by each candy when its spread or shrink ends. The count is compared with ==, so
        /// it has to land exactly on CandyCount.
        /// </summary>
        public void GetFlyOver()
        {
            GetFlyOverCount += 1;

            if (GetFlyOverCount == CandyCount)
            {
                GetFlyOverCount = 0;
                isFlyAnimPlay = true;
            }
        }

        public bool FlyAnimOver()
        {
            return isFlyAnimPlay;
        }

        public bool RecoverAnimOver()
        {
            return !isRecoverAnimPlay;
        }

        /// <summary>
        /// isRecoverAnimPlay stays true until ResetPos, so RecoverAnimOver reports false for the
        /// whole recover.
        /// </summary>
        public void StartRecoverAnim(int _CandyCount)
        {
            isRecoverAnimPlay = true;

            RunTime = 20;
            i_CandyAnimState = 2;
            m_controller.alpha = 1f;
            CandyCount = _CandyCount;

            // The recover mover is given its own x, its negated y, and the drop offset measured
            // from Center.
            m_CandyRecover.setValue(m_CandyRecover.transform.localPosition.x, m_CandyRecover.transform.localPosition.y * -1, v_Vector.x - Center.localPosition.x, v_Vector.y - Center.localPosition.y);
        }

        //有動畫後-所有淡出(除了JP連線).
        public void SetAllFadeOutButJP()
        {
            // Fades the widget out over 20 frames unless the current sprite is "JP".
            if (SpriteName != "JP")
            {
                m_TimeCount = 0;
                m_controller.alpha = 1f;
                RunTime = 20;
                i_CandyAnimState = 3;
            }
        }

        public void ResetPos()
        {
            m_CandyRecover.ResetPos();
            isRecoverAnimPlay = false;
        }

        /// <summary>
        /// End of the recover move: it clears the recover flag, hides all candies, restarts with
        /// one candy at radius 5 and effect 1 fading in, and then notifies onAnimEnd.
        /// </summary>
        private void AnimOver()
        {
            ResetPos();
            AnimReset();
            SetCandyState(1, SpriteName, 5, 1, true, false);

            if (onAnimEnd != null)
                onAnimEnd();
        }

        /// <summary>
        /// Stops every candy's orbit and hides all three; pass false to leave alpha unchanged.
        /// </summary>
        public void AnimReset(bool _SetAlpha = true)
        {
            if (_SetAlpha == true)
                m_controller.alpha = 0f;

            for (i_Index = 0; i_Index < 3; i_Index++)
            {
                Candys[i_Index].SetStartFly(false, " ", 0, 1, 1);
                CandysObj[i_Index].SetActive(false);
            }
        }
    }
}
