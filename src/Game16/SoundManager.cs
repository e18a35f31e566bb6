/*
 * Scene-wide sound lookup: the instance set in Awake and cleared in OnDestroy holds AllSounds.
 * PlayOnce and PlayLoop hand the clip at an index to SoundPlayer, looped or not, with no fade.
 */
using UnityEngine;

namespace Game16
{
    public class SoundManager : MonoBehaviour
    {
        private static SoundManager _instance = null;
        public static SoundManager GetInstance
        {
            get
            {
                if (null == _instance)
                {
                    _instance = new SoundManager();
                }
                return _instance;
            }
        }
        private void Awake()
        {
            _instance = this;
        }
         

		public System.Collections.Generic.List<AudioClip> m_AllMusic = new System.Collections.Generic.List<AudioClip>();

        public AudioClip[] AllSounds;
        public bool isTestSound = false;//是否測試該關聲音

        public AudioSource PlayOnce(int index)
        {
            return SoundPlayer.PlaySound(GetSound(index), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
        }

        public AudioSource PlayLoop(int index)
        {
            return SoundPlayer.PlaySound(GetSound(index), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
        }

        public AudioClip GetSound(int soundIndex)
        {
            // Reads from _instance rather than this, so any reference uses the scene's clips; an
            // index outside AllSounds yields a null clip.
            if (_instance != null)
            {
                if (soundIndex >= 0 && soundIndex < _instance.AllSounds.Length)
                {
                    return _instance.AllSounds[soundIndex];
                }
            }
            return null;
        }

        void OnDestroy()
        {
            _instance = null;
        }
    }
}
