/*
 * Keeps the six chip buttons as a single-choice selector. Clicks are mapped by button object name
 * to an index from 0 to 5. The chosen button's animation plays while the previous one is stopped,
 * and each selection is pushed to GameMain.SetNowBetChip. SetEnable gates all selection: disabling
 * dims every button and the background and resets their animations, while enabling restores the
 * colours and replays the current choice.
 */
using UnityEngine;

namespace Game64
{
    public class ChipButtonMgr : MonoBehaviour 
    {
        /// <summary>
        /// A button's position in this array must match the index onClick assigns to its name.
        /// </summary>
        public ChipButtonAni[] m_anis = new ChipButtonAni[6];
        public UISprite m_sprBG;

        private int m_nPreBetChip = -1;
        private bool m_bIsEnable = false;

        int i = 0;

        public int GetNowBetChip()
        {
            return m_nNowBetChip;
        }
        private int m_nNowBetChip = 0;

        private Color m_colorEnable = new Color(1f, 1f, 1f);
        private Color m_colorDisable = new Color(0.5f, 0.5f, 0.5f);

        /// <summary>
        /// Resets the choice to index 0 without touching m_bIsEnable, so clicks stay accepted if
        /// selection was enabled.
        /// </summary>
        public void Init()
        {
            StopAll();
            m_nNowBetChip = 0;
        }

        public void SetEnable(bool isEnable)
        {
            m_bIsEnable = isEnable;
            if (isEnable)
            {
                EnableSelectChip();
                // NoPlayIfSame is false here to force the current chip to play again, since
                // StopAll had reset every animation.
                SelectChip(m_nNowBetChip, false);
            }
            else
                StopAll();
        }

        void Start()
        {
            for (i = 0; i < m_anis.Length; i++)
            {
                UIEventListener.Get(m_anis[i].gameObject).onClick = onClick;
            }
        }

        void onClick(GameObject go)
        {
            // Buttons whose names are not listed here are ignored.
            switch (go.name)
            {
                case "btnChip100":
                    SelectChip(0);
                    break;

                case "btnChip500":
                    SelectChip(1);
                    break;

                case "btnChip1k":
                    SelectChip(2);
                    break;

                case "btnChip5k":
                    SelectChip(3);
                    break;

                case "btnChip10k":
                    SelectChip(4);
                    break;

                case "btnChip50k":
                    SelectChip(5);
                    break;

            }
        }

        /// <summary>
        /// Ignored while disabled. With NoPlayIfSame, clicking the chip already chosen leaves its
        /// animation alone but still reports the chip to GameMain.
        /// </summary>
        void SelectChip(int index, bool NoPlayIfSame = true)
        {
            if (m_bIsEnable == false)
                return;

            m_nPreBetChip = m_nNowBetChip;
            m_nNowBetChip = index;

            if (NoPlayIfSame)
            {
                if (m_nPreBetChip != m_nNowBetChip)
                {
                    if (m_nPreBetChip >= 0 && m_nPreBetChip < m_anis.Length)
                        m_anis[m_nPreBetChip].stop(false);

                    if (m_nNowBetChip >= 0 && m_nNowBetChip < m_anis.Length)
                        m_anis[m_nNowBetChip].play();
                }
            }
            else
            {
                if (m_nNowBetChip >= 0 && m_nNowBetChip < m_anis.Length)
                    m_anis[m_nNowBetChip].play();
            }

            GameRoot.instance.m_GameMain.SetNowBetChip(m_nNowBetChip);
        }

        void EnableSelectChip()
        {
            for (i = 0; i < m_anis.Length; i++)
            {
                m_anis[i].setEnable(true);
            }
            m_sprBG.color = m_colorEnable;
        }

        void StopAll()
        {
            for (i = 0; i < m_anis.Length; i++)
            {
                m_anis[i].setEnable(false);
                // Immediate stop through the default argument.
                m_anis[i].stop();
            }
            m_sprBG.color = m_colorDisable;
        }
    }
}
