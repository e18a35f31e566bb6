/*
 * Simulates five balls on a circular plate. On each 觸發 call a ball applies the head packet of its
 * 路線col when that packet's frame is due. Otherwise, if the queue is empty or its head lies ahead,
 * it advances one frame with friction, a pull toward the origin and a bounce off the rim at radius
 * 140.1. Free movement only runs while m狀態 is 1, and outcomes go out through the four notify
 * delegates. Angles are radians from +y turning toward +x, as 計算_座標 and 計算_徑度 define them.
 */
using System;
using UnityEngine;

namespace Game11
{
    public class CCollisionManager
    {
        public delegate void FUNDEF_CallBack1();
        public delegate void FUNDEF_CallBack2(int index, int number);
        public delegate void FUNDEF_CallBack3(int index);

        public delegate void FUNDEF_CallBack4(double distance);

        private static float f角90;
        private static float f角180;
        private static float f角270;
        private static float f角360;

        //note 防掉點限制移動範圍
        private static float m半徑上限;
        private static float m第一排洞半徑; //note 最外圓
        private static float m第二排洞半徑;  //note 第二排
        private static float m第三排洞半徑;  //note 第三排
        private static float m摩擦係數;

        public CBallClient[] 球 = new CBallClient[5];

        /// <summary>
        /// Raised from 觸發2: notify碰撞 for a packet past frame 1 with hole 0, notify入洞 for holes 1 to
        /// 26, notify開球 for a frame-1 packet, and notify距離 for free steps longer than 2.5.
        /// </summary>
        public CCollisionManager.FUNDEF_CallBack1 notify碰撞;
        public CCollisionManager.FUNDEF_CallBack2 notify入洞;
        public CCollisionManager.FUNDEF_CallBack3 notify開球;
        public CCollisionManager.FUNDEF_CallBack4 notify距離;

        public CCollisionManager()
        {
            for (int i = 0; i <= 4; i++)
                球[i] = new CBallClient(i);
        }

        private void 碰撞()
        {
            if (notify碰撞 != null)
                notify碰撞();
        }

        private void 入洞(int index, int number)
        {
            if (notify入洞 != null)
                notify入洞(index, number);
        }


        private void 開球(int index)
        {
            if (notify開球 != null)
                notify開球(index);
        }

        private int i;

        private float ax;
        private float ay;
        private float xy;
        private float d;
        private float d1;
        private float Sin徑度;
        private float Cos徑度;

        private float  徑度, Ar, r半徑;

        private CBallPacket a;

        /// <summary>
        /// Converts degrees to radians, with exactly 180 giving the float pi and 90 giving about
        /// 1.5708. Negative input is only reduced by whole turns toward zero, so -144 stays -144.
        /// </summary>
        private float 角度轉換徑度(float 角度)
        {
            //note 角度超出360，轉成0~359
            if (角度 < 0)
            {
                角度 -= (int)(角度 / 360) * 360;
            }
            else if (角度 >= 360)
            {
                角度 %= 360;
            }

            return (角度 == 180) ? 3.1415927f : 角度 / 57.295776f;
        }

        /// <summary>
        /// Returns the point 半徑 away from the centre along 徑度, with 0 pointing to +y: 徑度 π/2 and 半徑
        /// 10 from (0,0) give (10, 0).
        /// </summary>
        private Vector2 計算_座標(float 徑度, float 半徑, float 中心x, float 中心y)
        {
            Sin徑度 = Mathf.Sin(徑度);
            Cos徑度 = Mathf.Cos(徑度);
            return new Vector2(中心x + (半徑 * Sin徑度), 中心y + (半徑 * Cos徑度));
        }

        //note 直接改球Position，修改各洞的球的座標
        public void 計算_直接下洞(int 球編號, int 號碼)
        {
            // Holes 1–10 sit on radius 111 every 36 degrees from 180, so hole 1 is at (0,-111) and
            // hole 6 at (0,111). Holes 11–20 sit on radius 74 from 90 degrees, and 21–25 on radius
            // 37 every 72 degrees from 288. Numbers 0 and 26 end the ball and leave Pos unchanged.
            float 下洞徑度 = 0;
            //note 一開始狀態為還沒結束
            球[球編號].m狀態 = 2;
            球[球編號].m入洞號碼 = 號碼;
            if (號碼 == 0 || 號碼 == 26)
            {
                球[球編號].m狀態 = 3; //note 狀態變為結束
                球[球編號].m入洞號碼 = 0;
            }
            else if (號碼 >= 1 && 號碼 <= 10)
            {
                下洞徑度 = 角度轉換徑度(180 - (號碼 - 1) * 36);
                球[球編號].Pos = 計算_座標(下洞徑度, 111f, 0, 0);
            }
            else if (號碼 >= 11 && 號碼 <= 20)
            {
                下洞徑度 = 角度轉換徑度(90 - (號碼 - 11) * 36);
                球[球編號].Pos = 計算_座標(下洞徑度, 74f, 0, 0);
            }
            else if (號碼 >= 21 && 號碼 <= 25)
            {
                下洞徑度 = 角度轉換徑度(288 - (號碼 - 21) * 72);
                球[球編號].Pos = 計算_座標(下洞徑度, 37f, 0, 0);
            }
        }

        //note 修改照片時使用
        public void 無顯示時_直接下洞(int 球編號, int 號碼)
        {
            this.計算_直接下洞(球編號, 號碼);
            this.入洞(球編號, 號碼);
        }

        private void 觸發2(CBallClient _ball, int 球編號)
        {
            // A head packet is applied when its frame is 1 or exactly one past m目前影格. A head
            // further ahead lets the ball move freely, and one already behind leaves the ball
            // untouched on this call.
            if (_ball.路線col.Count > 0)
            {
                a = _ball.路線col[0];
                //note 當遇到球的第一個影格，直接走到球的座標
                if (a.影格 == 1 || a.影格 == (_ball.m目前影格 + 1))
                {
                    _ball.開球設定(a.x, a.y, a.徑度, a.衝力, a.影格);
                    _ball.路線col.RemoveAt(0);
                    // Packets after frame 1 carry the outcome: hole 0 is a collision, 1–25 sets
                    // state 2, and 26 sets state 3 at the origin.
                    if (a.影格 > 1)
                    {
                        if (a.進洞號碼 == 0)
                        {
                            //note 未進洞，碰撞分數
                            碰撞();
                        }
                        else if (a.進洞號碼 >= 1 && a.進洞號碼 <= 25)
                        {
                            _ball.m狀態 = 2;
                            入洞(球編號, a.進洞號碼);
                        }
                        else if (a.進洞號碼 == 26)
                        {

                            _ball.m狀態 = 3;
                            _ball.X = 0;
                            _ball.Y = 0;
                            入洞(球編號, a.進洞號碼);
                        }
                    }
                    else
                    {
                        開球(球編號);
                    }

                }
                else if (a.影格 != 1 && a.影格 >= (_ball.m目前影格 + 1))
                {
                    //note 球體開始移動
                    球體正常移動(_ball);
                }

            }
            else
            {
                //note 球體開始移動
                球體正常移動(_ball);
            }
        }
        public void 觸發(int iBallIdx=-1)
        {
            // -1 steps all five balls in index order; any other value indexes 球 directly.
            if (iBallIdx == -1)
            {
                for (i = 0; i < 5; i++)
                {
                    觸發2(球[i], i);
                }
            }
            else
            {
                觸發2(球[iBallIdx], iBallIdx);
            }
        }


        private double 移動距離;
        private void 球體正常移動(CBallClient 球體)
        {
            if (球體.m狀態 != 1)
                return;

            球體.m目前影格++;

            球體.上次x = 球體.X;
            球體.上次y = 球體.Y;
            球體.上次半徑 = 球體.m目前半徑;
            球體.上次徑度 = 球體.m目前徑度;

            //note 摩擦係數
            if (球體.m衝力 > (float)0.00005)
            {
                // m衝力 above 0.00005 loses 0.000025 per frame inside radius 40 and 0.00005 outside
                // it.
                if (球體.m目前半徑 < 40)
                {
                    球體.m衝力 -= 0.000025F;
                }
                else
                {
                    球體.m衝力 -= 0.00005F;
                }
            }

            球體.施力(球體.m目前徑度, 球體.m衝力);

            //note 中心點在原點 (0,0)
            徑度 = 計算_徑度(球體.X, 球體.Y, 0, 0);

            // The pull toward the origin is 0.022 per frame, raised to 0.033 beyond radius 108
            // once the frame reaches m引力加強點.
            if (球體.m目前半徑 > 108)
            {
                //note 中心點在原點 (0,0)
                //note 計分option改球接觸桌面摩擦力
                if (球體.m目前影格 >= 球體.m引力加強點)
                {
                    球體.施力(徑度 + 3.1415927f, 0.033f);
                }
                else
                { 
                    球體.施力(徑度 + 3.1415927f, 0.022f);
                }
            }
            else
            {
                球體.施力(徑度 + 3.1415927f, 0.022f);
            }


            // m衝力 becomes the distance actually travelled this frame, which the rim check below
            // uses.
            球體.m衝力 = 計算_距離(球體.X, 球體.上次x, 球體.Y, 球體.上次y);

            判斷_原盤邊(球體);
            移動距離 = System.Math.Abs(Mathf.Sqrt(
                      Mathf.Pow(球體.X - 球體.上次x, 2) + Mathf.Pow(球體.Y - 球體.上次y, 2)));

            if (移動距離 > 2.5f && notify距離 != null)
            {
                notify距離(移動距離);
            }

            Ar = Mathf.Sqrt(球體.X * 球體.X + 球體.Y * 球體.Y);
            // Within radius 1, a ball slower than 0.5 or within radius 0.5 ends with hole 0 and
            // state 3.
            if (Ar < 1)
            {
                if ((球體.m衝力 < 0.5f) || (Ar < 0.5f))
                {
                    球體.m入洞號碼 = 0;
                    球體.m狀態 = 3;
                }
            }
        }

        private void 判斷_原盤邊(CBallClient 球體)
        {
            r半徑 = Mathf.Sqrt(球體.X * 球體.X + 球體.Y * 球體.Y);
            //note 修正碰撞邊界為140.1f
            if (r半徑 >= 140.1f)
            {
                // This is the part of the step that reaches the rim, interpolated on radius. From
                // 139 to 141 with m衝力 2 it gives 2 × 1.1 / 2 = 1.1, leaving 0.9 to bounce.
                float 上次減到指定半徑 = 球體.m衝力 * ((140.1f - 球體.上次半徑) / (r半徑 - 球體.上次半徑));
                float 球體衝力 = 球體.m衝力 - 上次減到指定半徑;

                Vector2 alpha = 計算_座標(球體.m目前徑度, 上次減到指定半徑, 球體.上次x, 球體.上次y);
                // 面向角 is the bearing from the crossing point back to the origin, the normal the
                // bounce is measured against.
                float 面向角 = 計算_對向角(計算_徑度(alpha.x, alpha.y, 0, 0));

                Vector2 折射 = 計算_折射角(球體.m目前徑度, 面向角, 0, 0.9f);
                float 徑度折射 = 折射.x;
                float 徑度差 = 折射.y;
                float 衝撞面向角度 = 0;

                // A near head-on hit, turning under 0.15, keeps the full leftover. Other hits
                // scale both the leftover and m衝力 by the cosine term.
                if (Math.Abs(徑度差) < 0.15f)
                {
                    衝撞面向角度 = 1;
                }
                else
                {
                    衝撞面向角度 = Mathf.Cos(球體.m目前徑度 - 面向角 + 1.5707964f);
                }

                球體.Pos = 計算_座標(球體.m目前徑度, 上次減到指定半徑, 球體.上次x, 球體.上次y);
                球體衝力 = 球體衝力 * 衝撞面向角度;
                球體.施力(徑度折射, 球體衝力);
                球體.m衝力 = 球體.m衝力 * 衝撞面向角度;
                if (球體.m衝力 < 0.0f)
                {
                    球體.m衝力 = 0.0f;
                }
                球體.m目前徑度 = 徑度折射;
                //-------------------X double check-------------------
                float 測試 = Mathf.Sqrt(球體.X * 球體.X + 球體.Y * 球體.Y);
                // A ball still at or beyond 140.1 is pulled onto radius 140 along its bearing.
                if (測試 >= 140.1f)
                {
                    float 測試徑度 = 計算_徑度(球體.X, 球體.Y, 0, 0);
                    球體.Pos = 計算_座標(測試徑度, 140, 0, 0);
                }
            }
            else
            {
                球體.m目前徑度 = 計算_徑度(球體.X, 球體.Y, 球體.上次x, 球體.上次y);
            }
            球體.m目前半徑 = Mathf.Sqrt((球體.X * 球體.X) + (球體.Y * 球體.Y));
        }

        private float 計算_徑度換角度(float 徑度)
        {
            return (徑度 * 180f / 3.1415927f);
        }

        //當慣性>角度差 [-90~90]
        //當慣性<角度差 [90~180] 靠角度方向試探 每一單元<=90
        private Vector2 計算_折射角(float 慣性徑度, float 碰撞方向, float 折射徑度, float 角度增減係數 = 1)
        {
            // A turn of up to π/2 is halved and scaled: travel 0 against 碰撞方向 1.0 with factor 0.9
            // gives 0.45. A wider turn aims at the quarter-turn side instead: against 3.0 the
            // target is 1.4292, giving 1.2863. x is the new direction and y the applied turn.
            float 徑度差 = 計算_徑度差(慣性徑度, 碰撞方向);
            float 徑度差1 = 0;

            if (Mathf.Abs(徑度差) <= 1.5707964f)
            {
                折射徑度 = (徑度差 / 2) * 角度增減係數;
                徑度差1 = 慣性徑度 + 折射徑度;
            }
            else
            {
                float 差值 = 0;
                float 徑度差2 = 計算_徑度差(慣性徑度, 碰撞方向);

                if (徑度差2 >= (-3.1415927f) && 徑度差2 <= (-1.5707964f))
                {
                    差值 = 碰撞方向 + 1.5707964f;
                }
                else if (徑度差2 >= (-1.5707964f) && 徑度差2 <= 0)
                {
                    //note 第1象限
                    差值 = 碰撞方向 - 1.5707964f;
                }
                else if (徑度差2 >= 0 && 徑度差2 <= 1.5707964f)
                {
                    //note 第2象限
                    差值 = 碰撞方向 + 1.5707964f;
                }
                else
                {
                    差值 = 碰撞方向 - 1.5707964f;
                }

                折射徑度 = 計算_徑度差(慣性徑度, 差值) * 角度增減係數;
                徑度差1 = 慣性徑度 + 折射徑度;
            }
            if (徑度差1 < 0)
            {
                徑度差1 = ((徑度差1 % 6.2831855f) + 6.2831855f);
            }
            return new Vector2(徑度差1, 折射徑度);
        }

        private float 計算_徑度差(float 目標徑度, float 比較徑度)
        {
            // Returns 比較徑度 minus 目標徑度, folded by whole turns into about ±π: 0.1 and 6.2 give 6.1,
            // then 6.1 - 2π ≈ -0.183.
            float 徑度差 = 比較徑度 - 目標徑度;
            if (徑度差 < -3.1415927f)
            {
                徑度差 = ((徑度差 % 6.2831855f) + 6.2831855f);
            }
            else if (徑度差 > 3.1415927f)
            {

                徑度差 = ((徑度差 % 6.2831855f) - 6.2831855f);
            }

            return 徑度差;
        }

        private float 計算_對向角(float 角)
        {
            if ((角 - 3.1415927f) < 0)
            {
                return 角 + 3.1415927f;
            }
            else
            {
                return 角 - 3.1415927f;
            }
        }

        /// <summary>
        /// Argument order is x1, x2, y1, y2.
        /// </summary>
        private float 計算_距離(float x1, float x2, float y1, float y2)
        {
            float 微x = x1 - x2;
            float 微y = y1 - y2;

            return Mathf.Sqrt((微x * 微x) + (微y * 微y));
        }

        /// <summary>
        /// Inverse of 計算_座標, returning a value in [0, 2π). It takes Atan(ax/ay) and adds π or 2π by
        /// quadrant, so (-1, -1) gives π/4 + π ≈ 3.927. Axis cases return first, so ay is never
        /// zero in the division.
        /// </summary>
        private float 計算_徑度(float x, float y, float 中心x = 0, float 中心y = 0)
        {
            //note 中心點在原點 (0,0)
            ax = x - 中心x;
            ay = y - 中心y;

            if (ax == 0)
            {
                return (ay > 0) ? 0 : 3.1415927f;
            }
            else if (ay == 0)
            {
                if (ax > 0) return 1.5707964f;
                if (ax == 0) return 0;
                if (ax < 0) return 4.712389f;
            }

            xy = ax / ay;
            d1 = Mathf.Atan((float)xy);
            d = d1;

            //note 第3象限
            if (ax < 0 && ay > 0)
            {
                return 6.2831855f + d;
            }
            //note 第2象限
            else if (ax < 0 && ay < 0)
            {
                return 3.1415927f + d;
            }
            //note 第1象限
            else if (ax > 0 && ay < 0)
            {
                return 3.1415927f + d;
            }
            //note 第4象限
            if (ax > 0 && ay > 0)
            {
                return d;
            }

            return d;
        }

    }
}
