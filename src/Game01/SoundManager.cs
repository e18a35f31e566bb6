/*
 * Holds the clip list and plays it through SoundPlayer: a looping background track and a short
 * spin tick. Awake registers the component as the shared instance and OnDestroy clears it, so clip
 * lookups use whichever SoundManager is currently alive.
 */
using UnityEngine;


namespace Game01
{
    public class SoundManager : MonoBehaviour
    {
        public AudioClip[] AllSounds;
        private int musicIndex;
        private AudioSource bgMusic;

        private static SoundManager m_Instance = null;

        public static SoundManager GetInstance
        {
            get 
            {
                if (null == m_Instance)
                    m_Instance = new SoundManager();

                return m_Instance; 
            }
        }

        void Awake()
        {
            m_Instance = this;
        }

        public AudioClip GetSound(int soundIndex)
        {
            // The bounds check uses the shared instance's array; a bad index or no instance gives
            // null.
            if ((m_Instance != null) && (soundIndex >= 0) && (soundIndex < m_Instance.AllSounds.Length))
                return m_Instance.AllSounds[soundIndex];

            return null;
        }

        /// <summary>
        /// 播放背景音乐
        /// </summary>
        public void PlayBGMusic()
        {
            // musicIndex is never assigned, so this loops clip 0; the source is kept for
            // DestroyBGMusic.
            bgMusic = SoundPlayer.PlaySound(GetInstance.GetSound(musicIndex), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0.0f, 1.0f, false);

        }

        /// <summary>
        /// 关闭背景音乐
        /// </summary>
        public void DestroyBGMusic()
        {
            if(bgMusic != null)
                bgMusic.Stop();
        }

        /// <summary>
        /// 单声拉霸声音
        /// </summary>
        public void PlaySpinSingleSound(float angles)
        {
            // Clip 2 plays when angles is within 2 of a multiple of 18: 37 leaves 1 and plays, 45
            // leaves 9 and does not, and -19 leaves -1 and plays.
            if (angles % 18.0f > -2)
            {
            if (angles % 18.0f < 2)
            {
              AudioSource play = SoundPlayer.PlaySound(GetInstance.GetSound(2), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0.0f, 1.0f, false);
            }
            }
        }

        void OnDestroy()
        {
            m_Instance = null;
        }
    }

}
