using UnityEngine;

namespace Game49
{
    /// <summary>
    /// One board of bonus stones. NowCreate sets the stones out, TestStart deals a type to each
    /// (GameBulletinBoard's strategy: the scripted stones come from setBallAry, which CBonusGame
    /// calls after NowCreate on the first round) and rolls them, tick moves them each frame, and
    /// once all have reached MapConfig.FailurePoint the board reports status 1 through
    /// m_FUNBallStatu. TestFire takes the scripted stones off to the hands. OverStart clears the
    /// board (status 2).
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public delegate void FUNDEF_Ball(int iStatu);

        /// <summary>
        /// Stones that carry the round's scripted values, in the order of setBallAry's array;
        /// CBonusGame's hands show these four.
        /// </summary>
        public static readonly int[] SCRIPTED_INDEX = { 2, 7, 17, 22 };

        public int m_iMgrNo = 0;
        public Ball[] m_aryBall;

        [HideInInspector]
        public bool m_bStart = false;

        public event FUNDEF_Ball m_FUNBallStatu;

        private bool m_bTick = false;
        private int m_iRound = 0;

        /// <summary>
        /// ary holds the round's four stones; rx true uses them as stone codes, false as colour groups.
        /// </summary>
        public void setBallAry(int[] ary, bool bRxMode, int iRound)
        {
            int[] rev = new int[ary.Length];
            for (int i = 0; i < ary.Length; i++)
                rev[ary.Length - 1 - i] = ary[i];
            GameBulletinBoard.Clear();
            GameBulletinBoard.setByte(rev, bRxMode, SCRIPTED_INDEX);
            m_iRound = iRound;
        }

        public void NowCreate()
        {
            GameBulletinBoard.SetGameManager(this);
            for (int i = 0; i < m_aryBall.Length; i++)
            {
                m_aryBall[i].processIndex = 0f;
                m_aryBall[i].gameObject.SetActive(true);
            }
        }

        public CBallItem getAllBallItem(int index)
        {
            return m_aryBall[index].m_Item;
        }

        public void TestStart()
        {
            for (int i = 0; i < m_aryBall.Length; i++)
            {
                m_aryBall[i].m_Item.setByte(GameBulletinBoard.GameStrategy());
                m_aryBall[i].m_Item.iNo = i;
            }
            m_bStart = true;
        }

        public void TestFire()
        {
            foreach (int i in SCRIPTED_INDEX)
                m_aryBall[i].gameObject.SetActive(false);
        }

        public void setTick(bool b)
        {
            m_bTick = b;
        }

        public void tick()
        {
            if (!m_bTick || !m_bStart)
                return;
            float end = GameBulletinBoard.MapConfig != null ? GameBulletinBoard.MapConfig.FailurePoint : 2f;
            bool allArrived = true;
            for (int i = 0; i < m_aryBall.Length; i++)
            {
                Ball ball = m_aryBall[i];
                if (ball.processIndex < end)
                {
                    ball.processIndex = Mathf.Min(ball.processIndex + ball.speed, end);
                    allArrived = false;
                }
            }
            if (allArrived)
            {
                m_bStart = false;
                if (m_FUNBallStatu != null)
                    m_FUNBallStatu(1);
            }
        }

        public void OverStart()
        {
            for (int i = 0; i < m_aryBall.Length; i++)
                m_aryBall[i].gameObject.SetActive(false);
            m_bStart = false;
            if (m_FUNBallStatu != null)
                m_FUNBallStatu(2);
        }
    }
}
