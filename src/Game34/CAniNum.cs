/*
 * Shuffles a digit sprite and then settles it on a target number. Play starts shuffling with no
 * stop, and SetTarget fixes the value and a stop tick. tick, called from outside, shows a random 3
 * to 6 on even ticks until that stop is reached.
 */
using UnityEngine;

namespace Game34
{
    public class CAniNum : MonoBehaviour
    {
        public UISprite m_picNum;
        private int m_iTarget;
        private int m_iAniType;
        private int m_iTickTime = 0;
        private int m_iAutoStopTick = -1;

        public void Play()
        {
            m_iAniType = 1;
            m_iAutoStopTick = -1;
            m_iTickTime = 0;
        }

        public void SetTarget(int iTarget)
        {
            if(m_iAniType != 1)
            {
                Play();
            }

            m_iTarget = iTarget;
            // The stop is counted from the current tick, so a target set at tick 12 appears at
            // tick 42.
            m_iAutoStopTick = m_iTickTime + 30;
        }

        public void SetNum(int iNum)
        {
            m_picNum.spriteName = "num_JP_" + iNum;
        }

        public void tick()
        {
            if (m_iAniType == 1)
            {
                if (m_iAutoStopTick >= 0 && m_iTickTime >= m_iAutoStopTick)
                {
                    SetNum(m_iTarget);
                    m_iAniType = 0;
                    return;
                }

                if (m_iTickTime % 2 == 0)
                {
                    SetNum(Random.Range(3, 7));
                }

                ++m_iTickTime;
            }
        }
    }
}
