/*
 * Animates one reel cell with two sprites, current and next, that scroll down together and swap
 * roles each time the current one passes a full icon height. It then settles on a target icon with
 * a damped bounce. UpdateRun, called every frame by FruitMachine, drives a RUN, READYSTOP and SHOW
 * state machine. Icon moves are counted only once a result is known. Deceleration starts
 * m_nLastStopCount moves before m_nStopCount, and at that count the next sprite becomes the
 * target. Stop can bring the stop count forward, and two callbacks report ready-stop and full stop
 * with the unit's index.
 */
using UnityEngine;


namespace Game03
{
    public class FruitUnit : MonoBehaviour
    {
        public enum STATE
        {
            IDLE,
            RUN,
            READYSTOP,
            SHOW
        }

        /// <summary>
        /// Caches a child's sprite, transform and local position. UpdateRun edits tPos and then
        /// writes it to the transform.
        /// </summary>
        public class Icon
        {
            public GameObject tObj;
            public UISprite tSprite;
            public Transform tTrans;
            public Vector3 tPos;

            public Icon(GameObject go)
            {
                tObj = go;
                tSprite = tObj.GetComponent<UISprite>();
                tTrans = tObj.transform;
                tPos = tObj.transform.localPosition;
            }
        }

        private STATE m_State = STATE.IDLE;
        private Icon m_Current;
        private Icon m_Next;

        public delegate void EndCallBack(int index);
        private EndCallBack m_EndCallBack;
        private EndCallBack m_ReadyStopCallBack;

        private int m_nUnitID;

        private int m_nDestinationIndex;
        public int DestinationIndex
        {
            set { m_nDestinationIndex = value; }
            get { return m_nDestinationIndex; }
        }

        private static int MAX_ICON_NUMBER;

        public string m_sIconName = "fr";
        public float m_fIconInitPosY;
        public float m_fIconHeight = 160f;
        private float m_fSpeed;
        /// <summary>
        /// Bounce amplitude for READYSTOP. It shrinks each frame by m_fDec and is set back to 6
        /// once the cell settles.
        /// </summary>
        private float m_fCurrentSpeed = 6f;
        /// <summary>
        /// Number of icon moves before the stop count at which deceleration begins. Stop also
        /// places the stop count this far ahead of the current move.
        /// </summary>
        public int m_nLastStopCount = 2;
        public float m_fSpeedUp = 1f;
        public float m_fSpeedDown = 10f;
        public float m_fMaxSpeed = 50f;
        public float m_fMinSpeed = 20f;
        /// <summary>
        /// Displacement per frame is m_fMoveDistance * m_fSpeed: 1.5 * 50 gives 75 units at top
        /// speed, and 1.5 * 20 gives 30 at the slowest.
        /// </summary>
        public float m_fMoveDistance = 1.5f;
        public float m_fDec = 0.8f;
        private float m_fDisplacements;
        private int m_nMovingCount;
        private int m_nStopCount;

        private GameObject m_CurrentIcon;
        /// <summary>
        /// Last filler icon index drawn, kept so that the next filler differs from it.
        /// </summary>
        private int m_nCurrentIndex;
        private int m_nSoundTimes = 0;
        private bool m_bRandom7 = false;
        private bool m_bRandomBar = false;
        public bool m_bStoped;
        private bool m_bRecvResult = false;
        private int m_nRandom;
        private float m_fStopDegree = 0;

        /// <summary>
        /// Children named CurrentIcon and NextIcon must exist. Otherwise Find returns null and
        /// reading .gameObject throws.
        /// </summary>
        void Awake()
        {
            //Current Icon
            m_CurrentIcon = transform.Find("CurrentIcon").gameObject;
            m_Current = new Icon(m_CurrentIcon);

            //Next Icon
            GameObject go = transform.Find("NextIcon").gameObject;
            m_Next = new Icon(go);
        }

        public void SetCurrent(int i)
        {
            // Sprite names are m_sIconName followed by the index; for example, "fr" and 3 give
            // "fr3".
            m_Current.tSprite.spriteName = m_sIconName + i;
        }

        // 設定伺服器傳來的訊息
        public void SetResult(int destination, int stopTime)
        {
            // Turns on move counting in UpdateRun. stopTime is then the number of icon swaps,
            // counted since the last StartRun, before the target appears.
            m_bRecvResult = true;
            m_nDestinationIndex = destination;
            m_nStopCount = stopTime;
        }

        public void StartCommonRun()
        {
            // Random.Range with ints excludes the upper bound, so fillers run from 1 to 11.
            m_nRandom = Random.Range(1, 12);

            m_Next.tSprite.spriteName = m_sIconName + m_nRandom;

            m_bRecvResult = false;

            // Placeholder count. Moves are not counted until SetResult, which overwrites it.
            m_nStopCount = 999;

            StartRun();
        }

        public void StartRandom7(int _destination, int _stopTime)
        {
            m_bRandom7 = true;
            m_nRandom = Random.Range(0, 11);
            // Redraws until the index is 0, 9 or 10 and differs from m_nCurrentIndex.
            while ((m_nRandom == m_nCurrentIndex) || ((m_nRandom != 9) && (m_nRandom != 10) && (m_nRandom != 0)))
            {
                m_nRandom = Random.Range(0, 11);
            }

            m_Next.tSprite.spriteName = m_sIconName + m_nRandom;

            // StartRun zeroes m_nMovingCount, so it must come before SetResult for the stop time
            // to count from the start of the run.
            StartRun();

            SetResult(_destination, _stopTime);
        }

        public void StartRandomBar(int _destination, int _stopTime)
        {
            m_bRandomBar = true;
            // Draws 6, 7 or 8, different from m_nCurrentIndex.
            m_nRandom = Random.Range(6, 9);
            while (m_nRandom == m_nCurrentIndex)
            {
                m_nRandom = Random.Range(6, 9);
            }

            while (m_nRandom != 6 && m_nRandom != 7 && m_nRandom != 8)
            {
                m_nRandom = Random.Range(6, 9);
            }

            m_Next.tSprite.spriteName = m_sIconName + m_nRandom;

            StartRun();

            SetResult(_destination, _stopTime);
        }

        /// <summary>
        /// Speed is not reset here. FruitMachine's Reset zeroes it before each spin, so the reel
        /// accelerates from 0.
        /// </summary>
        private void StartRun()
        {
            m_bStoped = false;

            m_nMovingCount = 0;

            m_State = STATE.RUN;
        }

        public void UpdateRun()
        {
            switch (m_State)
            {
                case STATE.IDLE:
                    break;

                case STATE.RUN:
                    if (!m_bStoped)
                    {
                        // Accelerates by m_fSpeedUp per frame up to m_fMaxSpeed. Once stopping, it
                        // slows by m_fSpeedDown to m_fMinSpeed, so with the defaults going from 50
                        // to 20 takes three frames (40, 30, 20).
                        if (m_fSpeed < m_fMaxSpeed)
                        {
                            m_fSpeed += m_fSpeedUp;
                        }
                        else
                        {
                            m_fSpeed = m_fMaxSpeed;
                        }
                    }
                    else
                    {
                        if (m_fSpeed > m_fMinSpeed)
                        {
                            m_fSpeed -= m_fSpeedDown;
                        }
                        else
                        {
                            m_fSpeed = m_fMinSpeed;
                        }
                    }

                    // Automatic start of deceleration. With a stop count of 60 and
                    // m_nLastStopCount of 2, it begins at move 58.
                    if ((m_nMovingCount == m_nStopCount - m_nLastStopCount) && !m_bStoped)
                    {
                        m_bStoped = true;
                    }
                        
                    m_fDisplacements = m_fMoveDistance * m_fSpeed;
                    if (m_nMovingCount < m_nStopCount)
                    {
                        // Swap step: both sprites move down, the current one takes the next one's
                        // place and sprite, and the next goes one icon height above. This keeps
                        // the strip looking continuous.
                        if ((m_Current.tPos.y - m_fDisplacements) < -m_fIconHeight)
                        {
                            if (m_bRecvResult)
                            {
                                // Moves count only after a result arrives, so a common run spins
                                // freely until then.
                                m_nMovingCount++;
                            }
                            m_Current.tPos.y -= m_fDisplacements;
                            m_Next.tPos.y -= m_fDisplacements;
                            m_Current.tPos.y = m_Next.tPos.y;
                            m_Next.tPos.y = m_Current.tPos.y + m_fIconHeight;
                            m_Current.tSprite.spriteName = m_Next.tSprite.spriteName;

                            // Until the stop count is reached, the next sprite is a random filler.
                            // On the move that reaches it, the target icon is loaded instead, so
                            // the target comes down into view.
                            if (m_nMovingCount < m_nStopCount)
                            {
                                //下一個停的位置也是亂數
                                if (m_bRandomBar)
                                {
                                    // Bar mode fillers: drawn from 0 to 8 and kept only when 0, 6,
                                    // 7 or 8 and different from the last.
                                    m_nRandom = Random.Range(0, 9);
                                    while ((m_nRandom == m_nCurrentIndex) || ((m_nRandom != 6) && (m_nRandom != 7) && (m_nRandom != 8) && (m_nRandom != 0)))
                                    {
                                        m_nRandom = Random.Range(0, 9);
                                    }
                                    m_nCurrentIndex = m_nRandom;
                                    m_Next.tSprite.spriteName = m_sIconName + m_nCurrentIndex;
                                }
                                else if (m_bRandom7)
                                {
                                    // 7 mode fillers: 0, 9 or 10, different from the last.
                                    m_nRandom = Random.Range(0, 11);
                                    while ((m_nRandom == m_nCurrentIndex) || ((m_nRandom != 9) && (m_nRandom != 10) && (m_nRandom != 0)))
                                    {
                                        m_nRandom = Random.Range(0, 11);
                                    }
                                    m_nCurrentIndex = m_nRandom;
                                    m_Next.tSprite.spriteName = m_sIconName + m_nCurrentIndex;

                                }
                                else
                                {
                                    m_nRandom = Random.Range(1, 12);
                                    while (m_nRandom == m_nCurrentIndex)
                                    {
                                        m_nRandom = Random.Range(1, 12);
                                    }
                                    m_nCurrentIndex = m_nRandom;
                                    m_Next.tSprite.spriteName = m_sIconName + m_nCurrentIndex;
                                }

                            }
                            else
                            {
                                //下一個停的位置是暫停位置
                                m_Next.tSprite.spriteName = m_sIconName + m_nDestinationIndex;
                            }

                        }
                        else
                        {
                            m_Current.tPos.y -= m_fDisplacements;
                            m_Next.tPos.y -= m_fDisplacements;
                        }
                    }
                    else
                    {
                        // The count is reached and the target is scrolling down as the next
                        // sprite. When the current sprite would pass a full height, the target
                        // becomes current at the next sprite's position, moved by the displacement
                        // less 20, and READYSTOP takes over the landing.
                        if ((m_Current.tPos.y - m_fDisplacements) < -m_fIconHeight)
                        {
                            m_Next.tPos.y -= m_fDisplacements - 20;
                            m_Current.tPos.y = m_Next.tPos.y;
                            m_Next.tPos.y = m_fIconHeight;
                            m_Current.tSprite.spriteName = m_Next.tSprite.spriteName;
                            m_State = STATE.READYSTOP;
                        }
                        else
                        {
                            m_Current.tPos.y -= m_fDisplacements;
                            m_Next.tPos.y -= m_fDisplacements;
                        }
                    }


                    m_Current.tTrans.localPosition = m_Current.tPos;
                    m_Next.tTrans.localPosition = m_Next.tPos;
                    break;

                case STATE.READYSTOP:
                    //stop動作

                    m_fCurrentSpeed *= m_fDec;
                    // Damped bounce: an amplitude of 6 * m_fDec^n times the cosine of an angle
                    // that grows 1.5 radians per frame. With m_fDec at 0.8, the amplitude drops
                    // below 0.5 on frame 12: 6 * 0.8^11 is about 0.52, and 6 * 0.8^12 is about
                    // 0.41.
                    m_Current.tPos.y = (m_fCurrentSpeed * Mathf.Cos(m_fStopDegree));
                    m_Current.tTrans.localPosition = m_Current.tPos;

                    m_fStopDegree += 1.5f;

                    m_nSoundTimes++;

                    // m_nSoundTimes makes the ready-stop callback and the stop sound fire once per
                    // landing, on its first frame.
                    if (m_nSoundTimes == 1)
                    {
                        if (m_ReadyStopCallBack != null)
                        {
                            m_ReadyStopCallBack(m_nUnitID);
                        }

                        playStopSound();
                    }

                    if (m_fCurrentSpeed < 0.5)
                    {
                        //重定位置    要強制歸零    三個unit中有一個可能會差到1點資料
                        m_Current.tPos.y = (int)m_Current.tPos.y;
                        m_Current.tTrans.localPosition = m_Current.tPos;
                        m_Next.tPos.y = m_Current.tPos.y + m_fIconHeight;
                        m_Next.tTrans.localPosition = m_Next.tPos;

                        // Resets the bounce values for the next spin. SHOW does nothing until a
                        // start method sets RUN again.
                        m_fStopDegree = 0;
                        m_fCurrentSpeed = 6;
                        m_nSoundTimes = 0;
                        m_State = STATE.SHOW;

                        // FruitMachine counts these calls; the ninth triggers the all-stopped
                        // handling.
                        if (m_EndCallBack != null)
                        {
                            m_EndCallBack(m_nUnitID);
                        }
                    }

                    break;

                case STATE.SHOW:

                    break;
            }
        }

        /// <summary>
        /// unitID is passed back in both callbacks and chooses the stop line in playStopSound.
        /// </summary>
        public void SetCallBack(EndCallBack _readyStopCallBack, EndCallBack _endCallBack, int unitID)
        {
            m_ReadyStopCallBack = _readyStopCallBack;
            m_EndCallBack = _endCallBack;
            m_nUnitID = unitID;
        }

        /// <summary>
        /// Only acts while running and before stopping has begun. For example, at move 10 with
        /// m_nLastStopCount of 2, the reel lands after move 12. A later SetResult overwrites this
        /// count.
        /// </summary>
        public void Stop()
        {
            if (m_State == STATE.RUN)
            {
                if (!m_bStoped)
                {
                    m_bStoped = true;
                    m_nStopCount = m_nMovingCount + m_nLastStopCount;
                }
            }
        }

        public void ShowIcon()
        {
            m_CurrentIcon.SetActive(true);
        }

        public void HideIcon()
        {
            m_CurrentIcon.SetActive(false);
        }

        /// <summary>
        /// Leaves m_State and m_bRecvResult unchanged; the start methods set those.
        /// </summary>
        public void Reset()
        {
            ShowIcon();
            m_fSpeed = 0f;
            m_bStoped = false;
            m_bRandom7 = false;
            m_bRandomBar = false;
        }

        /// <summary>
        /// True from the moment stopping begins, not only after the cell has settled.
        /// </summary>
        public bool IsStoped()
        {
            return m_bStoped;
        }

        void playStopSound()
        {
            if (Game03Center.GetInstance != null)
            {
                if (m_nUnitID == 0 || m_nUnitID == 3 || m_nUnitID == 6)
                {
                    if (Game03Center.GetInstance.m_bStopLine1Click == false)
                    {
                        if (Game03Center.GetInstance.m_bStopAllClick == false && m_nDestinationIndex != 0)
                        {
                            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngAutoStop);
                        }
                    }
                }
                else if (m_nUnitID == 1 || m_nUnitID == 4 || m_nUnitID == 7)
                {
                    if (Game03Center.GetInstance.m_bStopLine2Click == false)
                    {
                        if (Game03Center.GetInstance.m_bStopAllClick == false && m_nDestinationIndex != 0)
                        {
                            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngAutoStop);
                        }
                    }
                }
                else if (m_nUnitID == 2 || m_nUnitID == 5 || m_nUnitID == 8)
                {
                    if (Game03Center.GetInstance.m_bStopLine3Click == false)
                    {

                        if (Game03Center.GetInstance.m_bStopAllClick == false && m_nDestinationIndex != 0)
                        {
                            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngAutoStop);
                        }
                    }
                }
            }
        }

    }

}
