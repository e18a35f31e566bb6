/*
 * Plays the pot's water-level animation clips and their sounds. setUpPot maps a level of 0 to 6 or
 * more onto an entry clip in m_AniName and remembers that clip in m_iNowIndex. setDownPot then
 * plays the matching drain clip and clears the index. aniFinish switches to a stay clip,
 * onAniDownEnd returns to the empty clip, and the pot methods play single sounds. reSet clears the
 * index and the flags that limit the max sounds to one play each.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Valravik {
    public class CPoilerAni : MonoBehaviour 
    {
        public Animation m_PotAni;

        private int m_iNowIndex = 0;
        /// <summary>
        /// Latches that let the 100 and 200 max sounds play at most once until reSet.
        /// </summary>
        private bool bMax100 = false;
        private bool bMax200 = false;

        /// <summary>
        /// Clips come in threes per level (enter, stay, drain) starting at index 1, so entry clip i
        /// has stay clip i+1 and drain clip i+2. Index 0 is the empty pot and 16 is the shaking 200
        /// stay clip.
        /// </summary>
        List<string> m_AniName = new List<string> { "water_no", "water_20", "water_20stay", "water_20_no",
                "water_40", "water_40stay", "water_40_no", "water_60", "water_60stay", "water_60_no",
                "water_100", "water_100stay", "water_100_no", "water_200", "water_200stay", "water_200_no",
                "water_200stay_shake" };
        public void setUpPot(int index)
        {

            int clipIndex = indexExAni(index);

            // Level 0 plays the empty clip silently; every other level plays sound 8 first.
            if (index != 0)
                SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(8), false, SoundPlayer.FadeType.None);
            m_PotAni.Play(m_AniName[clipIndex]);
        }

        public void setDownPot()
        {
            // An entry clip i drains with i + 2; for example, 4 (water_40) drains with 6
            // (water_40_no). The shaking clip 16 drains with clip 15, and at 0 nothing plays.
            if (m_iNowIndex != 16 && m_iNowIndex != 0)
            {
                m_PotAni.Play(m_AniName[m_iNowIndex + 2]);
            }
            else if (m_iNowIndex == 16)
            {
                m_PotAni.Play(m_AniName[15]);
            }
            m_iNowIndex = 0;
        }

        /// <summary>
        /// Maps levels to clips: 1→1, 2→4, 3→7, 4→10, 5→13, and 6 or more→16. A level of 0 or below
        /// gives 0. The result is also stored in m_iNowIndex, which setDownPot reads.
        /// </summary>
        int indexExAni(int index)
        {
            int clipIndex = 0;
            if (index == 0)
            {
                clipIndex = 0;
            }
            else if (index == 1)
            {
                clipIndex = 1;
            }
            else if (index == 2)
            {
                clipIndex = 4;
            }
            else if (index == 3)
            {
                clipIndex = 7;
            }
            else if (index == 4)
            {
                clipIndex = 10;
            }
            else if (index == 5)
            {
                clipIndex = 13;
            }
            else if (index >= 6 )
            {
                clipIndex = 16;
            }
            m_iNowIndex = clipIndex;
            return clipIndex;
        }

        /// <summary>
        /// Keyed by the number in the clip names: 40 plays index 5 (water_40stay). 300 and any
        /// unlisted value leave the current clip playing.
        /// </summary>
        void aniFinish(int index)
        {
            switch (index)
            {
                case 20:
                    m_PotAni.Play(m_AniName[2]);
                    break;
                case 40:
                    m_PotAni.Play(m_AniName[5]);
                    break;
                case 60:
                    m_PotAni.Play(m_AniName[8]);
                    break;
                case 100:
                    m_PotAni.Play(m_AniName[11]);
                    break;
                case 200:
                    m_PotAni.Play(m_AniName[14]);
                    break;
                case 300:
                    break;
            }
        }

        /// <summary>
        /// Clears the level before playing, so the empty clip (index 0) is what plays.
        /// </summary>
        void onAniDownEnd()
        {
            m_iNowIndex = 0;
            m_PotAni.Play(m_AniName[m_iNowIndex]);
        }

        void pot100()
        {
            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(18), false, SoundPlayer.FadeType.None);
        }

        void pot100Max()
        {
            if (!bMax100)
            {
                bMax100 = true;
                SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(19), false, SoundPlayer.FadeType.None);
            }
        }

        void pot200()
        {
            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(20), false, SoundPlayer.FadeType.None);
        }

        void pot200Max()
        {
            if (!bMax200)
            {
                bMax200 = true;
                SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(21), false, SoundPlayer.FadeType.None);
            }
        }

        /// <summary>
        /// 遊戲重置
        /// </summary>
        public void reSet()
        {
            // Does not change the clip that is currently playing.
            m_iNowIndex = 0;
            bMax100 = false;
            bMax200 = false;
        }

    }
}
