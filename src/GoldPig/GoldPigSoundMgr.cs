/*
 * Plays the gold-pig clips from m_arySound through SoundPlayer and tracks up to three AudioSources
 * so they can be stopped later. Channel 2 is shared by loops and speech: any index in ListSpeak
 * replaces whatever channel 2 held, while other one-shot clips go untracked. The singleton is set
 * by Init or found in the scene on first use, and OnDestroy clears it and stops every tracked
 * source.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GoldPig
{
    public class GoldPigSoundMgr : MonoBehaviour
    {
        private static GoldPigSoundMgr _instance = null;
        public static GoldPigSoundMgr Instance
        {
            get
            {
                if (_instance == null)
                    _instance = FindObjectOfType<GoldPigSoundMgr>();

                return _instance;
            }
        }

        private AudioSource[] m_LoopChannels = new AudioSource[3];
        /// <summary>
        /// Clip indices routed to the speech slot, channel 2. For example, PlaySound(8) stops
        /// channel 2 and plays there, while PlaySound(6) plays untracked.
        /// </summary>
        private List<int> ListSpeak = new List<int>() { 1, 2, 3, 4, 5, 8, 10, 14, 15, 16 };
        /// <summary>
        /// Index of the speech clip last started on channel 2, or -1 when channel 2 holds no
        /// speech.
        /// </summary>
        private int m_speakIndex = -1;

        #region Unity Inspector
        public AudioClip[] m_arySound;

        #endregion

        public void PlaySound(int index)
        {
            if(!ListSpeak.Contains(index))//standard
            {
                AudioSource AS = SoundPlayer.PlaySound(m_arySound[index], false);
            }
            else// index 2 = speak channel
            {
                StopChannel(2);
                m_LoopChannels[2] = SoundPlayer.PlaySound(m_arySound[index], false);
                m_speakIndex = index;
            }
        }

        public void PlayLoop(int iChannel, int index, bool FadeIn = false)
        {
            // Channel numbers at or past the array length are ignored.
            if(iChannel >= m_LoopChannels.Length)
                return;

            StopChannel(iChannel);

            m_LoopChannels[iChannel] = SoundPlayer.PlaySound(m_arySound[index], true, (SoundPlayer.FadeType)(FadeIn ? 1 : 0));

        }

        public void StopChannel(int iChannel)
        {
            if (iChannel >= m_LoopChannels.Length)
                return;

            if (m_LoopChannels[iChannel] != null)
            {
                // For a speech entry, the source is stopped only if it still plays the recorded
                // clip, compared by clip name. Either way, the slot and the speech index are
                // cleared.
                if(iChannel == 2 && m_speakIndex >= 0)
                {
                    if(m_LoopChannels[iChannel].clip.name == m_arySound[m_speakIndex].name)
                    {
                        m_LoopChannels[iChannel].Stop();
                    }
                    m_speakIndex = -1;
                }
                else
                    m_LoopChannels[iChannel].Stop();

                m_LoopChannels[iChannel] = null;
            }
        }
        #region Unity 

        public void Init()
        {
            _instance = this;
        }


        void OnDestroy()
        {
            _instance = null;

            for (int i = 0; i < m_LoopChannels.Length; i++)
            {
                if (m_LoopChannels[i] != null)
                {
                    m_LoopChannels[i].Stop();
                    m_LoopChannels[i] = null;
                }
            }
        }
        #endregion
    }
}
