/*
 * Loops a sprite animation on the attached UISprite, counted in frames. In ePlay it shows frames
 * named m_nAniName plus a two-digit index up to m_nMaxIndex; it then waits m_nNextDelay frames in
 * eWaitNext and plays again from m_nInitIndex. A single m_nTick counter times both stages and is
 * reset to 0 at each frame change and each stage change.
 */
using UnityEngine;

namespace Game64
{
    public class TableBtnAni : MonoBehaviour 
    {
        public enum eStage
        {
            ePlay,
            eWaitNext,
        }

        private eStage m_Stage = eStage.ePlay;

        public string m_nAniName;
        /// <summary>
        /// Frames between sprite changes. It must be at least 1, because with 0 the counter passes
        /// it after the first change.
        /// </summary>
        public int m_nDelay = 1;

        public int m_nInitIndex = 1;
        public int m_nMaxIndex = 9;
        
        public int m_nNextDelay = 60;

        private UISprite m_spr;

        private int m_nTick = 0;
        /// <summary>
        /// Starts at 0, so only the first cycle begins with frame 00; later cycles start at
        /// m_nInitIndex.
        /// </summary>
        private int m_nIndex = 0;

        // =================
        private void Start()
        {
            m_spr = GetComponent<UISprite>();
        }

        // =================
        private void Update()
        {
            switch (m_Stage)
            {
                case eStage.ePlay:
                    if (m_nTick == m_nDelay)
                    {
                        m_nTick = 0;
                        // Adds a two-digit suffix: index 3 gives m_nAniName + "03".
                        m_spr.spriteName = m_nAniName + m_nIndex.ToString("00");
                        m_nIndex++;

                        if (m_nIndex > m_nMaxIndex)
                        {
                            m_nIndex = m_nInitIndex;
                            m_Stage = eStage.eWaitNext;
                            // Leaves without counting, so the wait starts from tick 0.
                            break;
                        }
                    }
                    m_nTick++;
                    break;

                case eStage.eWaitNext:
                    // Counts m_nNextDelay frames, then returns to ePlay on the following frame.
                    if (m_nTick == m_nNextDelay)
                    {
                        m_nTick = 0;
                        m_Stage = eStage.ePlay;
                    }
                    else
                        m_nTick++;
                    break;
            }
        }
    }
}
