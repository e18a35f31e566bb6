/*
 * Plays this game's sound effects by index into m_aryAudioClip through the shared SoundPlayer.
 * One-shots are not tracked. Loops are kept in five channel slots, each holding at most one
 * playing AudioSource so it can be stopped later. In test mode, play calls do nothing. Awake
 * registers the instance and OnDestroy clears it and stops any loops still held.
 */
using UnityEngine;

namespace Game08
{
    /// <summary>
    /// 音效播放器
    /// </summary>
    public class CSoundPlayer : MonoBehaviour
    {
        public AudioClip[] m_aryAudioClip;
        /// <summary>
        /// Channel numbers passed to PlayLoop and StopLoop must be 0 to 4.
        /// </summary>
        private AudioSource[] m_arySounds = new AudioSource[5];


        static CSoundPlayer m_instance = null;
        public static CSoundPlayer _instance
        {
            get
            {
                // This lookup covers access before Awake has run or after the instance was
                // destroyed.
                if (m_instance == null)
                {
                    m_instance = FindObjectOfType<CSoundPlayer>();
                }

                return m_instance;
            }
        }

        /// <summary>
        /// 播放一次 
        /// </summary>
        public void PlayOnce(int index)
        {
            if (Game08Main.m_bTestMode)
                return;

            SoundPlayer.PlaySound(m_aryAudioClip[index], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0.0f, 1.0f, false);
        }

        /// <summary>
        /// 迴圈播放
        /// </summary>
        public void PlayLoop(int index, int iChannel)
        {
            if (Game08Main.m_bTestMode)
                return;

            // Stops the loop already on this channel so that starting a new one does not leave the
            // old one playing untracked.
            if (m_arySounds[iChannel] != null)
            {
                m_arySounds[iChannel].Stop();
                m_arySounds[iChannel] = null;
            }
            m_arySounds[iChannel] = SoundPlayer.PlaySound(m_aryAudioClip[index], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0.0f, 1.0f, false);
        }

        /// <summary>
        /// 停止播放
        /// </summary>
        public void StopLoop(int iChannel)
        {
            // An empty channel is ignored, so StopLoop may be called more than once.
            if (m_arySounds[iChannel] != null)
            {
                m_arySounds[iChannel].Stop();
                m_arySounds[iChannel] = null;
            }
        }


        void Awake()
        {
            m_instance = this;
        }

        void OnDestroy()
        {
            m_instance = null;

            for (int i = 0; i < m_arySounds.Length; i++)
            {
                if (m_arySounds[i] != null)
                    m_arySounds[i].Stop();
            }
        }
    }

}
