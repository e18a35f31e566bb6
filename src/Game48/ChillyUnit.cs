/*
 * Shows one chili count on a dish. SetChillyUnit stores the count and hides every sprite through
 * ChillyUnitReset. It then picks an award sprite by count range and writes the count into one of
 * three digit groups in m_ScoreNum. SetLight later redraws the dish and digits as glow or normal
 * sprites from that stored count, so SetChillyUnit has to run first. In each group the first slot
 * (index 7, 4 or 0) gets the "_10" sprite and the digits follow it. SetShowState, SetUnitPos and
 * SetSpriteDepth change visibility, position and draw order without touching the stored count.
 */
using Game48;
using UnityEngine;

namespace Game48
{
    public class ChillyUnit : MonoBehaviour
    {
        /// <summary>
        /// Transform that SetUnitPos moves, using local coordinates.
        /// </summary>
        public Transform m_Myself;
        public ChillyGameMgr m_ChillyGameMgr;

        public UISprite m_ChillyDish;
        public UISprite m_ChillyAward;
        /// <summary>
        /// Nine digit sprites in three groups: slots 7–8 for one digit, 4–6 for two digits and 0–3
        /// for three digits. ChillyUnitReset walks the whole array, so its length decides how many
        /// sprites get hidden.
        /// </summary>
        public UISprite[] m_ScoreNum = new UISprite[9];

        /// <summary>
        /// Count that SetChillyUnit stores and SetLight reads again to choose a digit group and the
        /// digit values.
        /// </summary>
        private int m_NowChillyNum;
        /// <summary>
        /// Loop counter kept as a field and used only by ChillyUnitReset.
        /// </summary>
        private int SetIndex_X;
        public void SetChillyUnit(int _ChillyNum)
        {
            m_NowChillyNum = _ChillyNum;

            // Hiding everything first stops digits from an earlier count in another group from
            // staying on screen. For example, going from 12 (slots 4–6) to 3 (slots 7–8) would
            // otherwise leave the "12" visible next to the "3".
            ChillyUnitReset();
            m_ChillyAward.alpha = 1.0f;
            // Counts 1–5 get the one-chili award and a single digit in slot 8. For example, 3
            // gives the sprite name ending "_03".
            if (m_NowChillyNum > 0 && m_NowChillyNum < 6)
            {
                m_ChillyAward.spriteName = "1chili00_00";
                m_ScoreNum[7].spriteName = "numbergreennormal00_10";
                m_ScoreNum[8].spriteName = "numbergreennormal00_0" + m_NowChillyNum;
                m_ChillyAward.alpha = 1.0f;
                m_ScoreNum[7].alpha = 1.0f;
                m_ScoreNum[8].alpha = 1.0f;
                m_ChillyAward.depth = 6;
            }
            else if (m_NowChillyNum >= 6 && m_NowChillyNum < 11)
            {
                m_ChillyAward.spriteName = "2chili00_00";

                // In the 6–10 range only 10 needs two digits. It writes "_01" to slot 5 and "_00"
                // to slot 6; 6–9 use the single-digit slots like the range above.
                if (m_NowChillyNum == 10)
                {
                    m_ScoreNum[4].spriteName = "numbergreennormal00_10";
                    m_ScoreNum[5].spriteName = "numbergreennormal00_0" + m_NowChillyNum / 10;
                    m_ScoreNum[6].spriteName = "numbergreennormal00_0" + m_NowChillyNum % 10;
                    m_ChillyAward.alpha = 1.0f;
                    m_ScoreNum[4].alpha = 1.0f;
                    m_ScoreNum[5].alpha = 1.0f;
                    m_ScoreNum[6].alpha = 1.0f;
                    m_ChillyAward.depth = 6;
                }
                else
                {
                    m_ScoreNum[7].spriteName = "numbergreennormal00_10";
                    m_ScoreNum[8].spriteName = "numbergreennormal00_0" + m_NowChillyNum;
                    m_ChillyAward.alpha = 1.0f;
                    m_ScoreNum[7].alpha = 1.0f;
                    m_ScoreNum[8].alpha = 1.0f;
                    m_ChillyAward.depth = 6;
                }
            }
            else if (m_NowChillyNum >= 11 && m_NowChillyNum < 16)
            {
                m_ChillyAward.spriteName = "3chili00_00";
                m_ScoreNum[4].spriteName = "numbergreennormal00_10";
                m_ScoreNum[5].spriteName = "numbergreennormal00_0" + m_NowChillyNum / 10;
                m_ScoreNum[6].spriteName = "numbergreennormal00_0" + m_NowChillyNum % 10;
                m_ChillyAward.alpha = 1.0f;
                m_ScoreNum[4].alpha = 1.0f;
                m_ScoreNum[5].alpha = 1.0f;
                m_ScoreNum[6].alpha = 1.0f;
                m_ChillyAward.depth = 6;
            }
            else if (m_NowChillyNum >= 16)
            {
                m_ChillyAward.spriteName = "10chili00_00";
                m_ScoreNum[4].spriteName = "numbergreennormal00_10";
                m_ScoreNum[5].spriteName = "numbergreennormal00_0" + m_NowChillyNum / 10;
                m_ScoreNum[6].spriteName = "numbergreennormal00_0" + m_NowChillyNum % 10;
                m_ChillyAward.alpha = 1.0f;
                m_ScoreNum[4].alpha = 1.0f;
                m_ScoreNum[5].alpha = 1.0f;
                m_ScoreNum[6].alpha = 1.0f;
                m_ChillyAward.depth = 6;
            }
            else if (m_NowChillyNum == 0)
            {
                m_ChillyAward.spriteName = "bea00";
                m_ScoreNum[7].spriteName = "numbergreennormal00_10";
                m_ScoreNum[8].spriteName = "numbergreennormal00_00";
                m_ChillyAward.alpha = 1.0f;
                m_ScoreNum[7].alpha = 1.0f;
                m_ScoreNum[8].alpha = 1.0f;
                m_ChillyAward.depth = 7;
            }
        }

        /// <summary>
        /// Sets the dish to its glow or normal sprite and rewrites the digits in the matching
        /// style. The group is chosen by digit count: 1–9 in slots 7–8, 10–99 in 4–6, 100–999 in
        /// 0–3. It only makes its own group visible and leaves the others as they were.
        /// </summary>
        public void SetLight(bool _isLight)
        {
            if (_isLight == true)
            {
                m_ChillyDish.spriteName = "glowdish00";

                if (m_NowChillyNum >= 10 && m_NowChillyNum < 100)
                {
                    m_ScoreNum[4].spriteName = "numbergreenglow00_10";
                    m_ScoreNum[5].spriteName = "numbergreenglow00_0" + m_NowChillyNum / 10;
                    m_ScoreNum[6].spriteName = "numbergreenglow00_0" + m_NowChillyNum % 10;
                    m_ScoreNum[4].alpha = 1.0f;
                    m_ScoreNum[5].alpha = 1.0f;
                    m_ScoreNum[6].alpha = 1.0f;
                }
                else if (m_NowChillyNum >= 100 && m_NowChillyNum < 1000)
                {
                    // Three-digit split by hundreds, tens and units. For example, 245 gives
                    // 245/100 = 2, (245 % 100)/10 = 4 and 245 % 10 = 5.
                    m_ScoreNum[0].spriteName = "numbergreenglow00_10";
                    m_ScoreNum[1].spriteName = "numbergreenglow00_0" + m_NowChillyNum / 100;
                    m_ScoreNum[2].spriteName = "numbergreenglow00_0" + (m_NowChillyNum % 100) / 10;
                    m_ScoreNum[3].spriteName = "numbergreenglow00_0" + (m_NowChillyNum % 10);
                    m_ScoreNum[0].alpha = 1.0f;
                    m_ScoreNum[1].alpha = 1.0f;
                    m_ScoreNum[2].alpha = 1.0f;
                    m_ScoreNum[3].alpha = 1.0f;
                }
                else if (m_NowChillyNum < 10 && m_NowChillyNum > 0)
                {
                    m_ScoreNum[7].spriteName = "numbergreenglow00_10";
                    m_ScoreNum[8].spriteName = "numbergreenglow00_0" + m_NowChillyNum;
                    m_ScoreNum[7].alpha = 1.0f;
                    m_ScoreNum[8].alpha = 1.0f;
                }
                else if (m_NowChillyNum == 0)
                {
                    m_ScoreNum[7].spriteName = "numbergreenglow00_10";
                    m_ScoreNum[8].spriteName = "numbergreenglow00_00";
                    m_ScoreNum[7].alpha = 1.0f;
                    m_ScoreNum[8].alpha = 1.0f;
                }
            }
            else
            {
                // The normal branch uses the same ranges as the glow branch, but checks the
                // single-digit case first.
                m_ChillyDish.spriteName = "dish00";

                if (m_NowChillyNum < 10 && m_NowChillyNum > 0)
                {
                    m_ScoreNum[7].spriteName = "numbergreennormal00_10";
                    m_ScoreNum[8].spriteName = "numbergreennormal00_0" + m_NowChillyNum;
                    m_ScoreNum[7].alpha = 1.0f;
                    m_ScoreNum[8].alpha = 1.0f;
                }
                else if (m_NowChillyNum >= 10 && m_NowChillyNum < 100)
                {
                    m_ScoreNum[4].spriteName = "numbergreennormal00_10";
                    m_ScoreNum[5].spriteName = "numbergreennormal00_0" + m_NowChillyNum / 10;
                    m_ScoreNum[6].spriteName = "numbergreennormal00_0" + m_NowChillyNum % 10;
                    m_ScoreNum[4].alpha = 1.0f;
                    m_ScoreNum[5].alpha = 1.0f;
                    m_ScoreNum[6].alpha = 1.0f;
                }
                else if (m_NowChillyNum >= 100 && m_NowChillyNum < 1000)
                {
                    m_ScoreNum[0].spriteName = "numbergreennormal00_10";
                    m_ScoreNum[1].spriteName = "numbergreennormal00_0" + m_NowChillyNum / 100;
                    m_ScoreNum[2].spriteName = "numbergreennormal00_0" + (m_NowChillyNum % 100) / 10;
                    m_ScoreNum[3].spriteName = "numbergreennormal00_0" + (m_NowChillyNum % 10);
                    m_ScoreNum[0].alpha = 1.0f;
                    m_ScoreNum[1].alpha = 1.0f;
                    m_ScoreNum[2].alpha = 1.0f;
                    m_ScoreNum[3].alpha = 1.0f;
                }
                else if (m_NowChillyNum == 0)
                {
                    m_ScoreNum[7].spriteName = "numbergreennormal00_10";
                    m_ScoreNum[8].spriteName = "numbergreennormal00_00";
                    m_ScoreNum[7].alpha = 1.0f;
                    m_ScoreNum[8].alpha = 1.0f;
                }
            }
        }

        /// <summary>
        /// Changes only the dish and award. The digit sprites keep their alpha, and ChillyUnitReset
        /// is what hides them.
        /// </summary>
        public void SetShowState(bool _isShow)
        {
            if (_isShow == true)
            {
                m_ChillyDish.alpha = 1.0f;
                m_ChillyAward.alpha = 1.0f;
            }
            else
            {
                m_ChillyDish.alpha = 0.0f;
                m_ChillyAward.alpha = 0.0f;
            }
        }

        public void SetUnitPos(Vector3 _Pos)
        {
            m_Myself.localPosition = _Pos;
        }

        /// <summary>
        /// State 1 puts the dish at depth 5 and the award at 6, and state 2 raises both by one. Any
        /// other value leaves the depths unchanged. SetChillyUnit also writes the award depth
        /// itself.
        /// </summary>
        public void SetSpriteDepth(int _State)
        {
            if (_State == 1)
            {
                m_ChillyDish.depth = 5;
                m_ChillyAward.depth = 6;
            }
            else if (_State == 2)
            {
                m_ChillyDish.depth = 6;
                m_ChillyAward.depth = 7;
            }
        }

        /// <summary>
        /// Hides the award and every digit sprite but leaves the dish alpha alone.
        /// </summary>
        public void ChillyUnitReset()
        {
            m_ChillyAward.alpha = 0.0f;
            SetIndex_X = 0;
            while (SetIndex_X < m_ScoreNum.Length)
            {
                m_ScoreNum[SetIndex_X].alpha = 0.0f;
                SetIndex_X++;
            }
        }
    }
}
