/*
 * Runs one bonus-wheel round across an outer gem wheel, an inner multiplier wheel and the row of
 * point pointers. recvTarget splits the result array into gems (even positions) and multipliers
 * (odd positions) and sets the target point count to half its length. It then lays the prizes out
 * on both wheels. play starts a frame timer in Update that spins the outer wheel at frame 30 and
 * the inner wheel at frame 40. Each wheel's stop and prize-change report is counted here, and the
 * owner is notified after both wheels report. checkAddPoint moves the lit point count one step
 * toward the target and reports through m_onCheckPointEnd.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Galnevik
{
    public class WheelMgr : MonoBehaviour
    {
        public delegate void onFinished();
        /// <summary>
        /// Set in onStartInit; each may be null, which skips that notice.
        /// </summary>
        public onFinished m_onWheelRunEnd = null;
        public onFinished m_onCheckPointEnd = null;
        public onFinished m_onChangePrizeEnd = null;


        /// <summary>
        /// 外圈含有位置最大個數
        /// </summary>
        private static int PRIZE_POS_ALL_COUNT = 8;
        /// <summary>
        /// 點數最大值
        /// </summary>
        private static int POINT_ALL_COUNT = 4;
        /// <summary>
        /// 初始轉圈數
        /// </summary>
        private static int TURNS = 3;


        public OutsideWheel m_OutsideWheel;

        public InsideWheel m_InsideWheel;

        public PointerMgr m_PointerMgr;

        public NumberDisplayer[] m_GemPayNumbers = new NumberDisplayer[8];

        /// <summary>
        /// Gem indices from the even positions of the result, handed to the outer wheel.
        /// </summary>
        List<int> m_WheelPrizeDataGem = new List<int>();
        /// <summary>
        /// Multiplier indices from the odd positions of the result, handed to the inner wheel.
        /// </summary>
        List<int> m_WheelPrizeDataMultPay = new List<int>();



        /// <summary>
        /// Frame timer for starting the two wheels; it is active from play until the second wheel
        /// stops.
        /// </summary>
        private bool m_bPlay = false;
        private int m_nTime = 0;

        /// <summary>
        /// Number of child wheels that have stopped during this spin; at 2 the spin is over.
        /// </summary>
        private int m_nStopCount = 0;


        //目前的紅點點數
        private int m_nCurrentPoint = 0;
        //這次結果如果全紅則用到紅藍點總數(所以最小為2點!)
        private int m_nTotalPoint = 0;
        //新增點的播放位置
        private int m_nCurrentPlayPointIndex = 0;

        //處裡增減紅色藍色點哪個先來
        private int m_nAddPointPos;

        /// <summary>
        /// Set by recvTarget and read at the first wheel stop to choose the stop sound.
        /// </summary>
        private bool m_bPlayExitBonusIconSound = false;
        private bool m_bPlayOpenPointIconSound = false;
        private bool m_bPlayClosePointIconSound = false;


        public void onStartInit(onFinished onWheelRunEnd, onFinished onCheckAddPointEnd, onFinished onChangePrizeEnd)
        {
            m_onWheelRunEnd = onWheelRunEnd;
            m_onCheckPointEnd = onCheckAddPointEnd;
            m_onChangePrizeEnd = onChangePrizeEnd;

            m_OutsideWheel.onStartInit(onChildWheelRunEnd, onChildWheelChangePrizeFinished);
            m_InsideWheel.onStartInit(onChildWheelRunEnd, onChildWheelChangePrizeFinished);
            m_PointerMgr.onStartInit(onPointGetWinAniFinished, onAddPointEnd, onDecPointEnd);

            // Masks start hidden. Each pay number is set up with 2 and given the pay for gem i.
            setMaskHide();

            for(int i =0; i < m_GemPayNumbers.Length; i++)
            {
                m_GemPayNumbers[i].onStartInit(2);
                m_GemPayNumbers[i].setNumber(GameData.getBonusGemPays(i));
            }
        }

        /// <summary>
        /// Example: target {1, 5, 3, 2} gives gems [1, 3], multipliers [5, 2] and a target of 2
        /// points. The sound flag comes from target[0]: 0 sets exit, 1 sets open, 2 sets close.
        /// </summary>
        public void recvTarget(int[] target, bool startInit)
        {
            m_WheelPrizeDataMultPay.Clear();
            m_WheelPrizeDataGem.Clear();

            // Cleared first so a flag from the previous round cannot carry over.
            m_bPlayExitBonusIconSound = false;
            m_bPlayOpenPointIconSound = false;
            m_bPlayClosePointIconSound = false;

            for(int i = 0; i < target.Length; i++)
            {
                if(target[0] == 0)
                {
                    m_bPlayExitBonusIconSound = true;
                }
                else if(target[0] == 1)
                {
                    m_bPlayOpenPointIconSound = true;
                }
                else if(target[0] == 2)
                {
                    m_bPlayClosePointIconSound = true;
                }

                if (i % 2 == 0)
                {
                    m_WheelPrizeDataGem.Add(target[i]);
                }
                else
                {
                    m_WheelPrizeDataMultPay.Add(target[i]);
                }
            }
            //count 剩應給幾個Point
            setTotalPoint(target.Length / 2);
            // Has to follow setTotalPoint, because the layout depends on isOpenNewPoint, which
            // compares against the new total.
            setPrizePos(startInit);
        }

        /// <summary>
        /// Resets the round to one lit point with pointer 0 flashing, puts every inner item
        /// background on the default sprite, and hides the masks.
        /// </summary>
        public void start()
        {
            m_OutsideWheel.startInit();
            m_InsideWheel.startInit();
            setPointDirectShow(1);
            clearAllAddPointColorPos();
            m_PointerMgr.startInit();
            setMaskHide();
        }

        /// <summary>
        /// Clears both wheel counters and any pending point flash, so leftovers from an earlier
        /// round cannot fire callbacks early.
        /// </summary>
        public void play()
        {
            m_bPlay = true;
            m_nTime = 0;
            m_nChangePrizeCount = 0;
            m_nStopCount = 0;

            m_bOpenPointFlash = false;
            m_nOpenPointFlashTime = 0;
        }

        /// <summary>
        /// Called once every pointer win animation has ended; it arms a 20-frame delay in Update
        /// before the lit pointers flash.
        /// </summary>
        public void onPointGetWinAniFinished()
        {
            m_bOpenPointFlash = true;
            m_nOpenPointFlashTime = 0;
        }


        /// <summary>
        /// Each child wheel calls this when it stops. The first stop plays a sound chosen by the
        /// flags in the order open, close, exit, else the default. The second stop fades out the
        /// roll music, halts the frame timer and notifies the owner.
        /// </summary>
        public void onChildWheelRunEnd()
        {
            m_nStopCount++;
            if (m_nStopCount == 1)
            {
                if(m_bPlayOpenPointIconSound)
                {
                    SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgStop3);
                }
                else if (m_bPlayClosePointIconSound)
                {
                    SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgStop4);
                }
                else if(m_bPlayExitBonusIconSound)
                {
                    SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgStop5);
                }
                else
                {
                    SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgStop1);
                }
            }

            if (m_nStopCount == 2)
            {
                SoundMgr.m_Instance.StopBGMusic(SoundMgr.m_Instance.bgRoll, 6f);
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgStop2);

                m_bPlay = false;
                m_nTime = 0;
                m_nStopCount = 0;

                if (m_onWheelRunEnd != null)
                {
                    m_onWheelRunEnd();
                }
            }
        }

        private int m_nChangePrizeCount = 0;
        /// <summary>
        /// Each child wheel reports once after all eight of its items have changed. The owner is
        /// notified only when the count reaches exactly 2, and play resets the count.
        /// </summary>
        public void onChildWheelChangePrizeFinished()
        {
            m_nChangePrizeCount++;
            if(m_nChangePrizeCount == 2)
            {
                if (m_onChangePrizeEnd != null)
                {
                    m_onChangePrizeEnd();
                }
            }
        }

        /// <summary>
        /// Lit pointer flashes are hidden first. For example, with 1 point lit and a target of 3,
        /// the count becomes 2 and the play index 1, so m_GetPointAni[0] opens. With 3 lit and a
        /// target of 2, the count becomes 2 and the index 2, so m_GetPointAni[1] closes. Equal
        /// counts report completion at once.
        /// </summary>
        public void checkAddPoint()
        {
            m_PointerMgr.hidePointFlashWild(m_nCurrentPoint);
            if (isOpenNewPoint())
            {
                addCurrentPointCount();
                setPointPlayShowAni(m_nCurrentPlayPointIndex);
            }
            else if (isClosePoint())
            {
                decCurrentPointCount();
                setPointPlayHideAni(m_nCurrentPlayPointIndex);
            }
            else
            {
                onAddPointEnd();
            }
        }

        public void setMaskShow()
        {
            m_OutsideWheel.setMaskShow();
            m_InsideWheel.setMaskShow();
        }

        public void setMaskHide()
        {
            m_OutsideWheel.setMaskHide();
            m_InsideWheel.setMaskHide();
        }

        public void playPointWinAni(int count)
        {
            m_PointerMgr.playPointWinAni(count);
        }

        /// <summary>
        /// 增加紅GEM
        /// </summary>
        private void addCurrentPointCount()
        {
            // Capped at POINT_ALL_COUNT (4).
            m_nCurrentPoint++;
            if (m_nCurrentPoint >= POINT_ALL_COUNT)
            {
                m_nCurrentPoint = POINT_ALL_COUNT;
            }
            setCurrentPlayPointIndex(m_nCurrentPoint);
        }

        /// <summary>
        ///  增加藍GEM
        /// </summary>
        private void decCurrentPointCount()
        {
            // Never drops below 1, so the first point always stays lit.
            m_nCurrentPoint--;
            if(m_nCurrentPoint <= 1)
            {
                m_nCurrentPoint = 1;
            }
            setCurrentPlayPointIndex(m_nCurrentPoint, true);
        }

        /// <summary>
        /// 啟動紅GEM出現播放位置
        /// </summary>
        /// <param name="index"></param>
        private void setPointPlayShowAni(int index)
        {
            m_PointerMgr.playOpenPointAni(index);
        }

        /// <summary>
        /// 啟動藍GEM消失播放位置
        /// </summary>
        /// <param name="index"></param>
        private void setPointPlayHideAni(int index)
        {
            m_PointerMgr.playClosePointAni(index);
        }

        /// <summary>
        /// 直接給遊戲PointerMgr 判斷亮多少個
        /// </summary>
        /// <param name="count"></param>
        private void setPointDirectShow(int count)
        {
            if (count < 0)
            {
                count = 0;
            }
            m_nCurrentPoint = count;
            setCurrentPlayPointIndex(m_nCurrentPoint);

        }

        /// <summary>
        /// 啟動點數播放位置
        /// </summary>
        /// <param name="count"></param>
        /// <param name="isDecrease">Decrease為藍色點用的判斷判斷</param>
        private void setCurrentPlayPointIndex(int count, bool isDecrease = false)
        {
            // Both branches give the 0-based pointer slot that changes. Opening to 2 points gives
            // count - 1 = 1, the slot just lit. Closing from 3 to 2 gives count = 2, the slot just
            // turned off. PointerMgr then maps this to m_GetPointAni[index - 1].
            if(isDecrease)
            {
                if(count >= 1)
                {
                    m_nCurrentPlayPointIndex = count;
                }
                else
                {
                    m_nCurrentPlayPointIndex = 0;
                }
            }
            else
            {
                if (count >= 1)
                {
                    m_nCurrentPlayPointIndex = count - 1;
                }
                else
                {
                    m_nCurrentPlayPointIndex = 0;
                }
            }
        }

        /// <summary>
        /// 設定藍色點這次要增多少個
        /// </summary>
        /// <param name="count"></param>
        private void setTotalPoint(int count)
        {
            if(count < 0)
            {
                count = 0;
            }
            m_nTotalPoint = count;
        }

        /// <summary>
        /// 設定位置
        /// </summary>
        /// <param name="startInit"></param>
        private void setPrizePos(bool startInit)
        {
            // The outer wheel's starting slot is random in 0 to 7. When a point is to open, the
            // inner wheel starts at m_nAddPointPos; otherwise a slot is redrawn until it differs
            // from m_nAddPointPos.
            int prizerandom = 0;
            if (isOpenNewPoint())
            {
                //開新點
                prizerandom = UnityEngine.Random.Range(0, PRIZE_POS_ALL_COUNT);
                m_OutsideWheel.setPrizePos(m_WheelPrizeDataGem, prizerandom, startInit);
                prizerandom = m_nAddPointPos;
                m_InsideWheel.setPrizePos(m_WheelPrizeDataMultPay, prizerandom, startInit);
            }
            else
            {
                //減少點
                prizerandom = UnityEngine.Random.Range(0, PRIZE_POS_ALL_COUNT);
                m_OutsideWheel.setPrizePos(m_WheelPrizeDataGem, prizerandom, startInit);
                do
                {
                    prizerandom = UnityEngine.Random.Range(0, PRIZE_POS_ALL_COUNT);
                }
                while (prizerandom == m_nAddPointPos);

                m_InsideWheel.setPrizePos(m_WheelPrizeDataMultPay, prizerandom, startInit);
            }
        }

        private void clearAllAddPointColorPos()
        {
            m_InsideWheel.clearAllPointColorPos();
        }

        /// <summary>
        /// 判斷還在亮是否可以開新點
        /// </summary>
        /// <returns></returns>
        private bool isOpenNewPoint()
        {
            if (m_nCurrentPoint < m_nTotalPoint)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 判斷還在亮是否可以關閉一點
        /// </summary>
        /// <returns></returns>
        private bool isClosePoint()
        {
            if (m_nCurrentPoint > m_nTotalPoint)
            {
                return true;
            }

            return false;
        }

        private void playWheel0()
        {
            // The roll music starts with the outer wheel, which turns 3 times; the inner wheel
            // turns TURNS + 2 = 5 times.
            SoundMgr.m_Instance.PlayBGMusic(SoundMgr.m_Instance.bgRoll, 6f);
            m_OutsideWheel.play(TURNS);
        }
        private void playWheel1()
        {
            m_InsideWheel.play(TURNS + 2);
        }

        /// <summary>
        /// Runs once per frame. Frames are counted from play, so the outer wheel starts at frame 30
        /// and the inner wheel at frame 40.
        /// </summary>
        private void Update()
        {
            if (m_bPlay)
            {
                m_nTime++;
                if (m_nTime == 30)
                {
                    playWheel0();
                }

                if (m_nTime == 40)
                {
                    playWheel1();
                }
            }

            if(m_bOpenPointFlash)
            {
                m_nOpenPointFlashTime++;
                if (m_nOpenPointFlashTime == 20)
                {
                    m_nOpenPointFlashTime = 0;
                    m_bOpenPointFlash = false;
                    // Flashes the first m_nCurrentPoint pointers, the ones currently lit, 20
                    // frames after the win animations end.
                    m_PointerMgr.openPointFlashWild(m_nCurrentPoint);
                }
            }
        }

        /// <summary>
        /// Also called directly by checkAddPoint when the lit count already equals the target.
        /// </summary>
        private void onAddPointEnd()
        {
            if (m_onCheckPointEnd != null)
            {
                m_onCheckPointEnd();
            }
        }

        private void onDecPointEnd()
        {
            if (m_onCheckPointEnd != null)
            {
                m_onCheckPointEnd();
            }
        }

        /// <summary>
        /// Delay counter and flag set by onPointGetWinAniFinished, cleared by play, and used up in
        /// Update.
        /// </summary>
        private int m_nOpenPointFlashTime = 0;
        private bool m_bOpenPointFlash = false;
    }
}
