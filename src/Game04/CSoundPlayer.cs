/*
 * Plays game sounds by index from the main object's m_arySound through the shared SoundPlayer,
 * keeping one looping background track at a time. The scene instance registers itself in Awake and
 * clears itself in OnDestroy. A sound started with bAfterMusic is watched in Update, and once it
 * stops, background music 10 starts if m_bInGame is set. In test mode both play overloads and
 * music do nothing.
 */
using UnityEngine;

namespace Game04
{
    public class CSoundPlayer : MonoBehaviour
    {
        private static CSoundPlayer _instance = null;
        public static CSoundPlayer instance
        {
            get
            {
                if (_instance == null)
                    _instance = new CSoundPlayer();
                return _instance;
            }
        }
        [HideInInspector]
        public bool m_bInGame;

        private AudioSource nowMusic;
        private int nowMusicID;
        /// <summary>
        /// Set while a sound started with bAfterMusic is pending. It is cleared when that sound
        /// ends while m_bInGame is set.
        /// </summary>
        private bool m_bSocrePlaying;
        private AudioSource m_soundScore;

        // Use this for initialization
        void Awake()
        {
            _instance = this;
        }

        // Update is called once per frame
        void Update()
        {
            if (!m_bSocrePlaying)
            {
                return;
            }

            if (m_soundScore != null)
            {
                if (!m_soundScore.isPlaying)
                {
                    if (_instance != null && m_bInGame)
                    {
                        m_bSocrePlaying = false;
                        music(10);
                    }
                }
            }
        }

        /// <summary>
        /// 一次性的音效
        /// </summary>
        /// <param name="soundIndex"></param>
        public void play(int soundIndex)
        {
            if (Game04Main.m_bTestMode)
                return;
            SoundPlayer.PlaySound(Game04Main.instance.m_arySound[soundIndex],false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1f);
        }

        public void play(int soundIndex, bool bAfterMusic)
        {
            if (Game04Main.m_bTestMode)
                return;
            if (bAfterMusic)
            {
                m_soundScore = SoundPlayer.PlaySound(Game04Main.instance.m_arySound[soundIndex], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1f);
                m_bSocrePlaying = true;
            }
            else
            {
                AudioSource s = SoundPlayer.PlaySound(Game04Main.instance.m_arySound[soundIndex], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1f);
            }
        }

        public void onSoundEnd(AudioClip audioClip)
        {
            if (_instance != null)
            {
                if (m_bInGame)
                {
                    music(10);
                }
            }
        }

        /// <summary>
        /// background music
        /// </summary>
        /// <param name="soundIndex"></param>
        public void music(int soundIndex)
        {
            if (Game04Main.m_bTestMode)
                return;
            // A call with the id already playing leaves that loop running instead of restarting
            // it.
            if (nowMusicID != soundIndex)
            {
                if (nowMusic != null)
                {
                    nowMusic.Stop();
                    nowMusic = null;
                }
                nowMusicID = soundIndex;
                nowMusic = SoundPlayer.PlaySound(Game04Main.instance.m_arySound[soundIndex], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1f);
            }
        }

        /// <summary>
        /// Id 0 stands for no music, so after stop the next music call starts its track even if it
        /// was the one playing. WinJP calls stop before its jingle, so music 10 starts again
        /// afterwards.
        /// </summary>
        public void stop()
        {
            if (nowMusicID != 0)
            {
                if (nowMusic != null)
                {
                    nowMusic.Stop();
                    nowMusic = null;
                }
                nowMusicID = 0;
            }
        }

        void OnDestroy()
        {
            _instance = null;
        }
    }
}
