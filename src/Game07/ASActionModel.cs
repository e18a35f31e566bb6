/*
 * Frame-ticked play timer that raises Init, Play and End events from flags set by Start, Stop and
 * IsPlay, so Tick must be called each frame. While playing, each Tick adds one to Timer and raises
 * Play with the new value, wrapping from 1000001 back to 1 before the add.
 */
using System;

namespace Game07
{
    public class ASActionModel
    {
        bool m_bIsPlay;

        public event Action<long> Init;

        public event Action<long> Play;

        public event Action<long> End;

        long m_lTimer;
        public long Timer
        {
            get { return m_lTimer; }
            set { m_lTimer = value; }
        }

        public long m_lFalg;

        /// <summary>
        /// Starting while already playing also queues End. The next Tick raises Play and End, and
        /// Init follows one Tick later.
        /// </summary>
        public void Start()
        {
            m_lTimer = 0;
            m_bToPlay = true;
            if (m_bIsPlay)
                m_bToStop = true;
            m_bIsPlay = true;
        }

        public void Tick()
        {
            if (m_bToPlay)
            {
                if (!m_bToStop)
                {
                    m_bToPlay = false;
                    if (Init != null)
                        Init(m_lTimer);
                }
            }
            if(m_lTimer  == 1000001)
                m_lTimer  = 1;

            if (m_bIsPlay)
            {
                m_lTimer++;
                if (Play != null)
                    Play(m_lTimer);
            }

            if (m_bToStop)
            {
                m_bToStop = false;
                if (End != null)
                    End(m_lTimer);
            }
        }

        public void Stop()
        {
            if (m_bIsPlay)
            {
                m_bIsPlay = false;
                m_bToStop = true;
            }
        }

        bool m_bToPlay;
        bool m_bToStop;

        /// <summary>
        /// Any change zeroes Timer, and setting true queues Init. Setting false raises no End,
        /// unlike Stop.
        /// </summary>
        public bool IsPlay
        {
            get { return m_bIsPlay; }
            set
            {
                if (value != m_bIsPlay)
                {
                    m_lTimer = 0;
                    m_bIsPlay = value;
                    if (value)
                        m_bToPlay = true;
                }
            }
        }

    }
}
