/*
 * Plays one chest opening. initStart loads the frame list and hides everything, and SmallPlay or
 * BigPlay starts the frames. From there, tick() counts calls, plays a sound at the tenth and shows
 * the small or big shine at the twentieth. Stop rewinds the sprite and hides the chest and both
 * shines again. The owner must call initStart before any other method and then call tick() each
 * frame.
 */
using UnityEngine;

namespace Torvarex
{
    public class CBoxAni : MonoBehaviour
    {
        public UISprite m_boxSpirte;
        private CAnimate m_box;
        public GameObject m_Bigshine;
        public GameObject m_shine;
        private bool m_bPlay;
        /// <summary>
        /// Chosen by the last SmallPlay or BigPlay, and read at tick 20 to pick which shine to
        /// show.
        /// </summary>
        bool bBig = false;
        private int m_iTick = 0;

        public void initStart(string[] bipmap)
        {
            m_box = this.gameObject.GetComponent<CAnimate>();
            m_box = m_boxSpirte.GetComponent<CAnimate>();
            // The animator is set up once here and left stopped and hidden until a play call.
            m_box.setInitAnimate(m_boxSpirte, false, 2, 1, 30, false);
            m_box.setPicStr(bipmap, false, false, true);
            m_box.stop();
            m_box.gameObject.SetActive(false);
            m_Bigshine.SetActive(false);
            m_shine.SetActive(false);
        }

        public void SmallPlay()
        {
            // Restarting resets the count, so the sound and the shine fire again. Neither shine is
            // hidden here; only Stop hides them.
            m_iTick = 0;
            bBig = false;
            m_box.play();
            m_box.gameObject.SetActive(true);
            m_bPlay = true;
        }
        public void BigPlay()
        {
            m_iTick = 0;
            bBig = true;
            m_box.play();
            m_box.gameObject.SetActive(true);
            m_bPlay = true;
        }

        public void Stop()
        {
            m_iTick = 0;
            m_box.stop();
            // Rewinds the sprite, so the next play starts from the first frame.
            m_box.ResetSprite();
            m_shine.SetActive(false);
            m_Bigshine.SetActive(false);
            m_bPlay = false;
            m_box.gameObject.SetActive(false);
        }

        public void tick()
        {
            // The animator advances even while m_bPlay is false; only the sound and shine timing
            // is gated.
            m_box.tick();
            if (!m_bPlay)
            {
                return;
            }
            else
            {
                m_iTick++;
                // The sound plays at exactly tick 10 and the shine appears at exactly tick 20.
                // Later ticks only keep counting.
                if (m_iTick == 10)
                {
                    SoundManager.GetInstance.PlayFxSound(38);
                }
                else if (m_iTick == 20)
                {
                    if (bBig)
                    {
                        m_Bigshine.SetActive(true);
                    }
                    else
                    {
                        m_shine.SetActive(true);
                    }
                }
            }
        }
    }
}
