/*
 * Animates one girl sprite on the table. Frames are named from the girl prefix, the animation type
 * and a two-digit number, and they advance every second Update. The sprite's local position can
 * follow a path of heights taken from TableMgr.m_PosY. SeTGirl must be called first to choose the
 * prefix, because Play does nothing while the prefix is empty. When a one-shot animation such as
 * drop, kiss, lift or win ends, PlayStandby chains a follow-up animation and a position status
 * derived from the step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Galrimex
{
    using static TableMgr;

    public class GirlAni : MonoBehaviour
    {
        [HideInInspector]
        public enuGirlAniType m_enuType = enuGirlAniType.standby;

        /// <summary>
        /// Name prefix of the current animation, for example womanmid_kiss; its frames are
        /// prefix_01, prefix_02 and so on.
        /// </summary>
        private string m_sPrefix = String.Empty;

        private int m_iCount = 0;

        private bool m_bIsLoop = false;
        private int m_iTimer = 0;
        private int m_iIndex = 0;

        public bool m_bIsPlay = false;
        public UISprite m_Girl;

        public Transform m_Trans;

        /// <summary>
        /// Position along m_PosList. A value of -1 makes the first UpdatePos step land on index 0.
        /// </summary>
        public int m_iPosIndex = -1;
        /// <summary>
        /// Position status from Play. Status 1 is a fixed point, nonzero multiples of 3 and 17 loop
        /// their path (18 excepted), and any other status plays its path once.
        /// </summary>
        private int m_iPosStatus = -1;
        private List<Vector2> m_PosList = new List<Vector2>();
        private bool m_bUpdatePos = false;
        private int i = 0;

        /// <summary>
        /// Frame index that a looping animation jumps back to. It is nonzero only for the repeated
        /// win animation.
        /// </summary>
        private int m_iLoopTick = 0;
        private int m_iWinLoopTick = 0;
        private int m_iGirl = 0;
        private string m_sGirlPrefix = String.Empty;
        private int m_iStep = -1;

        Vector2 m_TempPos = Vector2.zero;

        private void Awake()
        {
            m_Trans = transform;
        }

        private void Update()
        {
            if (m_bIsPlay)
            {
                // Frames advance on every second call. The timer is reset to 0 here and then
                // incremented below, so it reads 1 on the next call; the position steps at the
                // same rate.
                if (m_iTimer % 2 == 0)
                {
                    UpdatePos();
                    // Past the last frame, a one-shot animation stops and hands over to
                    // PlayStandby, while a loop restarts at m_iLoopTick. Example: womanthin's win
                    // loop point is 8, so it replays from frame _09 onward.
                    if (m_iIndex > m_iCount - 1)
                    {
                        if (!m_bIsLoop)
                        {
                            m_bIsPlay = false;

                            m_iIndex = 0;
                            PlayStandby();
                            return;
                        }
                        else
                        {
                            m_iIndex = (m_iLoopTick > 0) ? m_iLoopTick : 0;
                        }
                    }

                    m_Girl.spriteName = m_sPrefix + "_" + (m_iIndex + 1).ToString("00");
                    m_iIndex += 1;

                    m_iTimer = 0;
                }

                m_iTimer++;
            }
        }

        
        /// <summary>
        /// Moves one point along m_PosList per call while enabled. Status 1 keeps its fixed spot.
        /// Statuses that are a nonzero multiple of 3 (but not 18), or equal to 17, wrap back to the
        /// first point, so status 6 cycles forever. Any other status, such as 18, stops at the last
        /// point and switches updating off.
        /// </summary>
        private void UpdatePos()
        {
            if (m_bUpdatePos)
            {
                m_iPosIndex += 1;
                if (m_iPosStatus == 1)
                {
                    return;
                }
                if (m_iPosStatus != 0 && 
                    ( (m_iPosStatus % 3 == 0) || m_iPosStatus == 17 ) &&
                    ( m_iPosStatus != 18) )
                {

                    if (m_iPosIndex >= m_PosList.Count)
                    {
                        m_iPosIndex = 0;
                    }

                    m_Trans.localPosition = m_PosList[m_iPosIndex];

                }
                else
                {
                    if (m_iPosIndex >= m_PosList.Count)
                    {
                        m_iPosIndex = m_PosList.Count - 1;
                        m_bUpdatePos = false;
                    }
                    else
                    {
                        m_Trans.localPosition = m_PosList[m_iPosIndex];
                    }

                }
            }
        }


        public void PlayGirl(enuGirlAniType type)
        {

            m_enuType = type;

            // Types whose names contain standby, such as liftstandby, loop; all other types play
            // once.
            m_bIsLoop = (type.ToString().Contains("standby"));

            m_sPrefix = m_sGirlPrefix + "_" + type.ToString();

            // The frame count is looked up in TableMgr.m_PlayCount, keyed by the full prefix.
            m_iCount = TableMgr.m_PlayCount[m_sPrefix];

            m_iIndex = 0;
            m_iTimer = 0;

            m_bIsPlay = true;
        }

        /// <summary>
        /// A negative status parks the sprite at y 500 and leaves x unchanged. Status 1 places it
        /// at a single point from the first entry of m_PosY[1]. Any other status fills m_PosList
        /// from every entry of m_PosY[status]. The x that GetPos returns is discarded in favour of
        /// the current x.
        /// </summary>
        private void SetPos(int status)
        {
            //位置状態
            if (status < 0)
            {
                m_TempPos.x = transform.localPosition.x;
                m_TempPos.y = 500;
                m_Trans.localPosition = m_TempPos;
            }
            else if (status == 1)
            {
                m_TempPos.y = TableMgr.m_PosY[status][0];
                BonusMgr.GetPos(m_TempPos, out m_TempPos);
                m_TempPos.x = transform.localPosition.x;
                m_Trans.localPosition = m_TempPos;

            }
            else
            {
                m_PosList.Clear();
                for (i = 0; i < TableMgr.m_PosY[status].Length; i++)
                {
                    m_TempPos.y = TableMgr.m_PosY[status][i];
                    BonusMgr.GetPos(m_TempPos, out m_TempPos);
                    m_TempPos.x = transform.localPosition.x;
                    m_PosList.Add(m_TempPos);
                }
            }
            m_bUpdatePos = true;
        }

        /// <summary>
        /// Reset runs first, so any value other than 0, 1 or 2 leaves the prefix empty and later
        /// Play calls do nothing.
        /// </summary>
        public void SeTGirl(int girl)
        {
            Reset();
            m_iGirl = girl;

            //女性の種別
            if (girl == 0)
            {
                m_sGirlPrefix = "womanthin";
                m_iWinLoopTick = 8;
            }
            else if (girl == 1)
            {
                m_sGirlPrefix = "womanmid";
                m_iWinLoopTick = 4;
            }
            else if (girl == 2)
            {
                m_sGirlPrefix = "womanbig";
                m_iWinLoopTick = 8;
            }

        }

        public int GetGirl()
        {
            return m_iGirl;
        }

        //再生
        //status = 位置情報
        public void Play(enuGirlAniType type ,int step,int status,bool restPos = true)
        {
            if (m_sGirlPrefix == String.Empty)
                return;

            m_iStep = step;

            m_iPosStatus = status;
            // Passing false keeps the current path index, so a kiss can hand over to standby
            // without jumping back to the start of the path.
            if (restPos)
            {
                m_iPosIndex = -1;
            }
            SetPos(m_iPosStatus);

            PlayGirl(type);
            // Cleared after PlayGirl so that loops restart from frame 0, unless PlayStandby
            // overrides it for win.
            m_iLoopTick = 0;
        }

        public void SetDepth(int depth)
        {
            m_Girl.depth = 10 + depth;
        }


        //リセット
        public void Reset()
        {
            m_sGirlPrefix = String.Empty;
            m_iStep = 0;
            m_iPosStatus = -1;
            m_enuType = enuGirlAniType.standby;
            SetPos(m_iPosStatus);
            m_bUpdatePos = false;
            m_bIsPlay = false;
            m_iLoopTick = 0;
        }



        //Standbyをループで再生
        private void PlayStandby()
        {
            // The step maps to a position status: step 1 uses the fixed status 1, and any other
            // step n uses 3n. For example, step 2 gives 6, a path that loops in UpdatePos. Only
            // kiss keeps its path index.
            if (m_enuType == enuGirlAniType.drop
                || m_enuType == enuGirlAniType.shock
                || m_enuType == enuGirlAniType.bigshock
                || m_enuType == enuGirlAniType.kiss
                )
            {
                //状態変更
                m_iPosStatus = (m_iStep == 1) ? 1 : (m_iStep * 3);

                Play(enuGirlAniType.standby, m_iStep, m_iPosStatus, m_enuType != enuGirlAniType.kiss);
            }
            else if (m_enuType == enuGirlAniType.lift)
            {
                // Lift continues as liftstandby on status 17, which is a looping path.
                Play(enuGirlAniType.liftstandby, m_iStep, 17);
            }
            else if (m_enuType == enuGirlAniType.win)
            {
                // Win replays itself from m_iWinLoopTick with position updates switched off.
                // m_bIsLoop and m_iLoopTick are set after Play because Play and PlayGirl reset
                // them.
                m_iPosStatus = (m_iStep == 1) ? 1 : (m_iStep * 3);
                Play(enuGirlAniType.win, m_iStep, m_iPosStatus,true);
                m_bIsLoop = true;
                m_bUpdatePos = false;
                m_iLoopTick = m_iWinLoopTick;

            }
        }





    }
}
