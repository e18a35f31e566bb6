/*
 * Plays one-shot sounds and tracks six music channels, each with its playing AudioSource and a
 * playing flag. PlayMusic won't start a channel whose flag is set, so a channel must be stopped
 * before it can play something else. StopMusic clears the flag and then either fades or stops the
 * source. Channels 0 and 1 can drop to half volume through SetBGMMusicLow, and both PlayMusic and
 * StopMusic restore their normal volume first. Awake publishes the component through m_Instance,
 * and OnDestroy clears it and stops every channel.
 */
using UnityEngine;
using Utility;

namespace Elveria
{
    public class SoundMgr : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake and reset to null in OnDestroy.
        /// </summary>
        public static SoundMgr m_Instance = null;

        private AudioSource[] m_Music = new AudioSource[6];
        /// <summary>
        /// This flag, not the AudioSource, gates PlayMusic, StopMusic and the volume changes.
        /// </summary>
        private bool[] m_bPlayMusic = new bool[6];
        /// <summary>
        /// Only channels 0 and 1 are ever set low; StopAllMusic resets just the first six entries.
        /// </summary>
        private bool[] m_bMusicLowVolume = new bool[8];

        public AudioClip ngGold1;
        public AudioClip ngGold2;
        public AudioClip ngGet;
        public AudioClip ngBgm;

        public AudioClip bgBgm;
        public AudioClip ngStart;
        public AudioClip ngRoll;
        public AudioClip ngStop;
        public AudioClip ngRollForecast;
        public AudioClip ngIcon;
        public AudioClip ngPane;
        public AudioClip ngBgDown1;
        public AudioClip ngBgDown2;
        public AudioClip ngBgDown3;
        public AudioClip ngBgIcon;

        public AudioClip bgInto;
        public AudioClip bgStart;
        public AudioClip bgCharging;
        public AudioClip bgHit;
        
        public AudioClip bgBroken;
        public AudioClip bgHitBroken;
        public AudioClip bgGemOut;
        public AudioClip bgRound;
        public AudioClip bgOut;
        public AudioClip youWin;


        public void PlaySound(AudioClip audio)
        {
            SoundPlayer.PlaySound(audio);
        }
        /// <summary>
        /// fadeIn音樂是否淡入。
        /// true: 淡入
        /// false: 直接開始播放
        /// </summary>
        public void PlayMusic(AudioClip audio, int channel, bool fadeIn)
        {
			// Volume is restored before the playing check, so calling this on an already playing
			// background channel still undoes SetBGMMusicLow.
			if( channel  == 0 || channel == 1 )
			{
				SetMusicVolumLow( channel , false );
			}
            // A set flag returns here even when a different clip is passed, so the current music
            // keeps playing.
            if (m_bPlayMusic[channel])
            {
                return;
            }

            m_bPlayMusic[channel] = true;
            if (fadeIn)
            {
                m_Music[channel] = SoundPlayer.PlaySound(audio, true, SoundPlayer.FadeType.In, SoundPlayer.SoundType.Sound);
            }
            else
            {
                m_Music[channel] = SoundPlayer.PlaySound(audio, true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            }
        }

        /// <summary>
        /// fadeOut音樂是否淡出。
        /// true: 淡出
        /// false: 直接結束播放
        /// </summary>
        public void StopMusic(AudioClip audio, int channel, bool fadeOut)
        {
			// Volume must be restored before the flag is cleared, because SetMusicVolumLow does
			// nothing once the channel is marked stopped.
			if( channel  == 0 || channel == 1 )
			{
				SetMusicVolumLow( channel , false );
			}

			if( m_bPlayMusic [ channel ] == false )
				return;


            if (m_bPlayMusic[channel])
            {
                m_bPlayMusic[channel] = false;
            }

            // On fade-out the source stays in m_Music until the next PlayMusic on this channel
            // replaces it or StopAllMusic stops it.
            if (fadeOut)
            {
                if (m_Music[channel] != null)
                {
                    SoundPlayer.PlaySoundFadeOut(m_Music[channel]);
                }
            }
            else
            {
                if (m_Music[channel] != null)
                {
                    m_Music[channel].Stop();
                    m_Music[channel] = null;
                }
            }
        }

        public void StopAllMusic()
        {
            // Sources stop at once, including any still fading out, and init then clears every
            // playing flag.
            for (int i = 0; i < m_Music.Length; i++)
            {
                if (m_Music[i] != null)
                {
                    m_Music[i].Stop();
                    m_Music[i] = null;
                }
                m_bMusicLowVolume[i] = false;
            }

            init();
        }

        /// <summary>
        /// 設定背景音樂音量大小
        /// </summary>
        /// <param name="bLow">音量設定為一般(false)或是低音量(true)</param>
        public void SetBGMMusicLow(bool bLow)
        {
            // Only channels marked playing change, so a background channel started afterwards
            // plays at normal volume.
            if (m_bPlayMusic[0])
            {
                SetMusicVolumLow(0, bLow);
            }

            if (m_bPlayMusic[1])
            {
                SetMusicVolumLow(1, bLow);
            }
        }

        private void SetMusicVolumLow(int channel, bool bLow)
        {
            if (!m_bPlayMusic[channel])
            {
                return;
            }

            if (m_Music[channel] == null)
            {
                return;
            }

            // An unchanged state returns early, so repeated calls don't reapply the volume.
            if (m_bMusicLowVolume[channel] == bLow)
            {
                return;
            }

            m_bMusicLowVolume[channel] = bLow;

            if (m_bMusicLowVolume[channel])
            {
                // Low volume is half the sound volume from local settings, for example 0.8 becomes
                // 0.4; the setting is read only when the state flips.
                m_Music[channel].volume = XMain.instance.localSetting.soundVolume*0.5f;
            }
            else
            {
                m_Music[channel].volume = XMain.instance.localSetting.soundVolume;
            }
        }

        void Awake()
        {
            m_Instance = this;
        }

        /// <summary>
        /// Replaces each clip field with the .ogg file of the same name, resolved through
        /// RentetiaUtility.GetDocFileName.
        /// </summary>
        void LoadSound()
        {
            TestLoadMusic(ref ngGold1, "ngGold1.ogg");
            TestLoadMusic(ref ngGold2, "ngGold2.ogg");
            TestLoadMusic(ref ngGet, "ngGet.ogg");
            TestLoadMusic(ref ngBgm, "ngBgm.ogg");
            TestLoadMusic(ref bgBgm, "bgBgm.ogg");
            TestLoadMusic(ref ngStart, "ngStart.ogg");
            TestLoadMusic(ref ngRoll, "ngRoll.ogg");
            TestLoadMusic(ref ngStop, "ngStop.ogg");
            TestLoadMusic(ref ngRollForecast, "ngRollForecast.ogg");
            TestLoadMusic(ref ngIcon, "ngIcon.ogg");
            TestLoadMusic(ref ngPane, "ngPane.ogg");
            TestLoadMusic(ref ngBgDown1, "ngBgDown1.ogg");
            TestLoadMusic(ref ngBgDown2, "ngBgDown2.ogg");
            TestLoadMusic(ref ngBgDown3, "ngBgDown3.ogg");
            TestLoadMusic(ref ngBgIcon, "ngBgIcon.ogg");
            
            TestLoadMusic(ref bgInto, "bgInto.ogg");
            TestLoadMusic(ref bgStart, "bgStart.ogg");
            TestLoadMusic(ref bgCharging, "bgCharging.ogg");
            TestLoadMusic(ref bgHit, "bgHit.ogg");
            TestLoadMusic(ref bgBroken,"bgBroken.ogg");
            TestLoadMusic(ref bgHitBroken, "bgHitBroken.ogg");
            TestLoadMusic(ref bgGemOut, "bgGemOut.ogg");
            TestLoadMusic(ref bgRound, "bgRound.ogg");
            TestLoadMusic(ref bgOut,"bgOut.ogg");
            TestLoadMusic(ref youWin, "youWin.ogg");
        }

        void TestLoadMusic(ref AudioClip ac, string filename)
        {
            string url = "file://" + RentetiaUtility.GetDocFileName(filename);

            WWW www = new WWW(url);
            // The empty loop spins until the request finishes, blocking the calling thread for
            // each file.
            while (!www.isDone) { }
            // GetAudioClip(true, false) asks for a 3D clip that is fully loaded rather than
            // streamed.
            ac = www.GetAudioClip(true, false);
        }

        void init()
        {
            // Marks every channel as not playing without touching the stored sources.
            for (int i = 0; i < m_bPlayMusic.Length; i++ )
            {
                m_bPlayMusic[i] = false;
            }
        }

        void OnDestroy()
        {
            // The instance is cleared before the channels are stopped.
            m_Instance = null;
            StopAllMusic();
        }
    }
}
