/*
 * Moves a glowing ball in two legs, from a start point to a per-award middle point and then to a
 * per-award final point, stepping once per Update frame. setValue turns each leg into either a
 * straight vertical slide or a parabola through the start, a raised midpoint and the end. Update
 * then advances along that path until the leg's frame count is reached. SetGetAwardData chooses
 * the points, height and duration of each leg by award index, and StartGetAward begins the flight.
 * When the second leg ends, the flash turns on and onAnimOver_GetAward fires.
 */
using UnityEngine;

namespace Lanririo
{
    public class Bonus_ParablaAnim : MonoBehaviour
    {
        /// <summary>
        ///     使用這顆的本體
        /// </summary>
        public Transform m_Self;
		/// <summary>
		///     玩家看到的發光球
		/// </summary>
		public GameObject m_LightBall;
		/// <summary>
		///     獲得獎勵時閃光 
		/// </summary>
		public GameObject m_MagicBoom;
		/// <summary>
		///     初始位置
		/// </summary>
		public Transform m_StartPos;
		/// <summary>
		///     中間位置設定
		/// </summary>
		public Transform[] m_MiddlePos;
		/// <summary>
		///     最終位置設定
		/// </summary>
		public Transform[] m_FinalPos;

        public Transform m_StartPos_AddScore;
        public Transform m_EndPos_AddScore;  
        /// <summary>
        ///     第幾個獎勵
        /// </summary>
        public int m_AwardIndex = 0;

        
       /// <summary>
       /// Six entries are read. Entries 0 to 2 serve the first leg and entries 3 to 5 the second,
       /// each shared by the award pairs 0/5, 1/4 and 2/3.
       /// </summary>
       [Tooltip("抛物線加成高度_對應每個獎勵給的常數 類似速度")]
       public float[] AddHeight;

      /// <summary>
      /// Two entries are read: index 0 is the first leg's frame count and index 1 is the second
      /// leg's.
      /// </summary>
      [Tooltip("抛物線滑動時間_對應Idle動作時間 動畫速度")]
      public int[] m_AnimTime;

        /// <summary>
        ///     動畫狀態
        /// </summary>
        public string m_AnimState = "Idle";
        /// <summary>
        ///     是否為抛物線
        /// </summary>
        public bool isJump = false;
		/// <summary>
		///     最終抛物線開啟標記 
		/// </summary>
		public bool isFinal = false;

		/// <summary>
		///     這個震動動作的時間
		/// </summary>
		private int m_CurAnimTime = 30;

        //-----------
        //計算抛物線公式:特徵點 
        private float x2 = 0;
        /// <summary>
        /// The parabola's points and coefficients live in a space where y is negated. Update
        /// negates its result back to scene y.
        /// </summary>
        private float y2 = 0;
        //y= ax^2 + bx + c
        private float a = 0;
        private float b = 0;
        private float c = 0;
        //-----------
        private float xReal = 0;
        private float yReal = 0;
        /// <summary>
        /// Per-frame step, along x for a parabola and along y for a straight slide.
        /// </summary>
        private float xMove1 = 0;

        //原始座標
        private Vector3 SetPos = new Vector3(0.0f, 0.0f, 0.0f);
        /// <summary>
        /// Pos_End is where the ball is snapped on a leg's last frame.
        /// </summary>
        private Vector3 Pos_Start = new Vector3(0.0f, 0.0f, 0.0f);
        private Vector3 Pos_End = new Vector3(0.0f, 0.0f, 0.0f);

        private int m_iTimer = 0;

        public delegate void m_delegate();
        public m_delegate onAnimOver_GetAward;
        /// <summary>
        ///     遊戲物件更新
        /// </summary>
        void Update()
        {
            // Only the "Idle" and "GetAward" states are acted on. Idle leaves the ball where it
            // last stopped.
            if (m_AnimState == "Idle")
            {
                return;
            }
            if (m_AnimState == "GetAward")
            {
                if (isJump == true)
                {
                    m_iTimer++;
                    xReal += xMove1;

                    // Evaluates the parabola at the new x and flips the sign back to scene y.
                    yReal = -(a * xReal * xReal + b * xReal + c);

                    SetPos.x = xReal;
                    SetPos.y = yReal;
                    m_Self.localPosition = SetPos;

                    // The last frame snaps the ball exactly to Pos_End, which removes any drift
                    // from adding xMove1 frame by frame.
                    if (m_iTimer == m_CurAnimTime)
                    {
                        SetPos.x = Pos_End.x;
                        SetPos.y = Pos_End.y;
                        m_Self.localPosition = SetPos;
                        m_iTimer = 0;
                        //由主動畫切到最終動畫
                        if (isFinal == false)
                        {
                            // After the first leg, SetGetAwardData(index, true) loads the
                            // middle-to-final leg and the timer restarts, so this same loop runs
                            // the second leg.
                            isFinal = true;
                            SetGetAwardData(m_AwardIndex, true);
                        }
                        //最終動畫做完
                        else
                        {
                            m_AnimState = "Idle";
                            m_LightBall.SetActive(false);
                            m_MagicBoom.SetActive(true);
                            if (onAnimOver_GetAward != null)
                            {
                                onAnimOver_GetAward();
                            }
                        }
                    }
                }
                else
                {
                    m_iTimer++;
                    // A straight leg keeps x fixed and adds the precomputed y step each frame.
                    SetPos.y += xMove1;

                    m_Self.localPosition = SetPos;

                    if (m_iTimer == m_CurAnimTime)
                    {
                        SetPos.x = Pos_End.x;
                        SetPos.y = Pos_End.y;
                        m_Self.localPosition = SetPos;
                        m_iTimer = 0;
                        //由主動畫切到最終動畫
                        if (isFinal == false)
                        {
                            isFinal = true;
                            SetGetAwardData(m_AwardIndex, true);
                        }
                        //最終動畫做完
                        else
                        {
                            m_AnimState = "Idle";
                            m_LightBall.SetActive(false);
                            m_MagicBoom.SetActive(true);
                            if (onAnimOver_GetAward != null)
                            {
                                onAnimOver_GetAward();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     設定抛物線起始值與終點值
        /// </summary>
        /// <param name="x1">起始 x</param>
        /// <param name="y1">起始 y</param>
        /// <param name="x3">終點 x</param>
        /// <param name="y3">終點 y</param>
        /// <param name="_AddHeight">抛物線加成高度</param>
        /// <param name="_AnimTime">抛物線滑動時間</param>
        public void setValue(float x1, float y1, float x3, float y3,float _AddHeight , int _AnimTime)
        {
            //歸零
            SetPos.x = x1;
            SetPos.y = y1;
            m_Self.localPosition = SetPos;

            // _AnimTime divides the distance to get the per-frame step, and it is also the frame
            // count at which Update ends the leg.
            m_CurAnimTime = _AnimTime;

            //*-*-*-*-*-*-*-*-*-*-直線位移
            if (x3 == x1)
            {
                // Equal x values would make the parabola's denominators zero, so a vertical leg is
                // handled as a straight slide instead.
                isJump = false;

                Pos_Start.x = x1;
                Pos_Start.y = y1;
                Pos_End.x = x3;
                Pos_End.y = y3;
                //相除後是整個時間內的移動量，以利於主動畫相加計算
                xMove1 = (Pos_End.y - Pos_Start.y) / _AnimTime;
            }
            //*-*-*-*-*-*-*-*-*-*-抛線滑動
            else
            {
                isJump = true;

                Pos_Start.x = x1;
                Pos_Start.y = y1;
                Pos_End.x = x3;
                Pos_End.y = y3;
                //相除後是整個時間內的移動量，以利於主動畫相加計算
                xMove1 = (Pos_End.x - Pos_Start.x) / _AnimTime;
                //Y座標為反轉
                y1 = -y1;
                y3 = -y3;
                //真實座標
                xReal = x1;
                yReal = y1;
                SetPos.x = xReal;
                SetPos.y = yReal;

                //抛物線曲線計算
                x2 = (x3 + x1) / 2;
                // The midpoint sits halfway along x and, in negated space, _AddHeight - |x2| above
                // the end point, so legs whose midpoint is nearer x = 0 arch higher. Example: x1 =
                // 0, y1 = 0, x3 = 4, y3 = 0 and _AddHeight = 6 give x2 = 2 and y2 = -4, then b =
                // -4, a = 1 and c = 0. Update then yields y = -(x² - 4x), which peaks at 4 when x
                // = 2.
                y2 = y3 - (_AddHeight - Mathf.Abs(x2));
                // Solves y = ax² + bx + c through the three points by eliminating c between pairs
                // of points: b is found first, then a, then c.
                b = ((y1 - y3) * (x1 * x1 - x2 * x2) - (y1 - y2) * (x1 * x1 - x3 * x3)) / ((x1 - x3) * (x1 * x1 - x2 * x2) - (x1 - x2) * (x1 * x1 - x3 * x3));
                a = (y1 - y2 - b * (x1 - x2)) / (x1 * x1 - x2 * x2);
                c = y1 - a * x1 * x1 - b * x1;
            }
        }

		/// <summary>
		///     開始送出獲得獎勵的動畫 
		/// </summary>
		public void StartGetAward()
		{
			// Callers run SetGetAwardData first so that the first leg is loaded. This method only
			// resets the timer, places the ball at m_StartPos and shows it.
			m_AnimState = "GetAward";
			m_iTimer = 0;
            //設定座標
            m_Self.localPosition = m_StartPos.localPosition;

			//切換成獎勵用物件
			m_LightBall.SetActive(true);
			//玩光球送到中間後再出現亮光
			m_MagicBoom.SetActive(false);
		}

		/// <summary>
		///     關閉魔法陣特效 
		/// </summary>
		public void SetMagicBoomClose()
		{
			// BonusMgr calls this after the score display, so the flash that was turned on at the
			// end of the flight goes away.
			m_MagicBoom.SetActive(false);
		}

        /// <summary>
        ///     設定獎項並且判斷中間或是最後的抛物線數
        /// </summary>
        /// <param name="_AwardIndex">獎項索引</param>
        /// <param name="_Final">是否為最終抛物線</param>
        public void SetGetAwardData(int _AwardIndex, bool _Final = false)
        {
            // The first leg runs from m_StartPos to m_MiddlePos[index] over m_AnimTime[0] frames.
            // The final leg runs from m_MiddlePos[index] to m_FinalPos[index] over m_AnimTime[1]
            // frames. Both position arrays need an entry for the index.
            m_AwardIndex = _AwardIndex;
            isFinal = _Final;
            //結束類型
            if(_Final == true)
            {
                //主動畫已經結束
                if (_AwardIndex == 0 || _AwardIndex == 5)
                {
                    setValue(m_MiddlePos[m_AwardIndex].localPosition.x, m_MiddlePos[m_AwardIndex].localPosition.y, m_FinalPos[m_AwardIndex].localPosition.x, m_FinalPos[m_AwardIndex].localPosition.y, AddHeight[3],m_AnimTime[1]);
                }
                else if (_AwardIndex == 1 || _AwardIndex == 4)
                {
                    setValue(m_MiddlePos[m_AwardIndex].localPosition.x, m_MiddlePos[m_AwardIndex].localPosition.y, m_FinalPos[m_AwardIndex].localPosition.x, m_FinalPos[m_AwardIndex].localPosition.y, AddHeight[4], m_AnimTime[1]);
                }
                else if (_AwardIndex == 2 || _AwardIndex == 3)
                {
                    setValue(m_MiddlePos[m_AwardIndex].localPosition.x, m_MiddlePos[m_AwardIndex].localPosition.y, m_FinalPos[m_AwardIndex].localPosition.x, m_FinalPos[m_AwardIndex].localPosition.y, AddHeight[5], m_AnimTime[1]);
                }
            }
            //主要類型
            else
            {
                if (_AwardIndex == 0 || _AwardIndex == 5)
                {
                    setValue(m_StartPos.localPosition.x, m_StartPos.localPosition.y, m_MiddlePos[m_AwardIndex].localPosition.x, m_MiddlePos[m_AwardIndex].localPosition.y, AddHeight[0], m_AnimTime[0]);
                }
                else if (_AwardIndex == 1 || _AwardIndex == 4)
                {
                    setValue(m_StartPos.localPosition.x, m_StartPos.localPosition.y, m_MiddlePos[m_AwardIndex].localPosition.x, m_MiddlePos[m_AwardIndex].localPosition.y, AddHeight[1], m_AnimTime[0]);
                }
                else if (_AwardIndex == 2 || _AwardIndex == 3)
                {
                    setValue(m_StartPos.localPosition.x, m_StartPos.localPosition.y, m_MiddlePos[m_AwardIndex].localPosition.x, m_MiddlePos[m_AwardIndex].localPosition.y, AddHeight[2], m_AnimTime[0]);
                }

            }
        }
    }
}    
