/*
 * Keeps a static reference to the active instance and plays clips from NewAllSounds by index
 * through SoundPlayer. It also holds the sources it gets back for the loop sound and background
 * music so it can stop them later.
 */
using UnityEngine;

namespace Game41
{
    public class SoundMgr : MonoBehaviour
    {
        public AudioClip[] NewAllSounds;
        /// <summary>
        /// Set in Awake and cleared in OnDestroy. With more than one instance, the last one to wake
        /// wins.
        /// </summary>
        public static SoundMgr m_Instance = null;
        AudioSource m_LoopSound = new AudioSource();
        AudioSource m_BGMusic = new AudioSource();

        void Awake()
        {
            m_Instance = this;
        }

        public void PlaySound( int e_iIndex )
        {
            // Any index outside 0 to NewAllSounds.Length - 1 is ignored silently. For example,
            // with 12 clips, both -1 and 12 return without playing anything.
            if( e_iIndex < 0 )
            {
                return;
            }
            if( e_iIndex >= NewAllSounds.Length )
            {
                return;
            }

            AudioSource m_AudioSource = SoundPlayer.PlaySound( NewAllSounds[ e_iIndex ] );   
         
        }

        public void PlayLoopSound( int e_iIndex )
        {
            if( e_iIndex < 0 )
            {
                return;
            }
            if( e_iIndex >= NewAllSounds.Length )
            {
                return;
            }

            // Only the most recent source is kept, so StopLoopSound stops just that one.
            m_LoopSound = SoundPlayer.PlaySound( NewAllSounds[ e_iIndex ], true );
        }

        public void StopLoopSound()
        {
            if( m_LoopSound == null )
            {
                return;
            }
            m_LoopSound.Stop();
        }

        public void PlayBGMusic( int e_iIndex )
        {
            if( e_iIndex < 0 )
            {
                return;
            }
            if( e_iIndex >= NewAllSounds.Length )
            {
                return;
            }

            m_BGMusic = SoundPlayer.PlaySound( NewAllSounds[ e_iIndex ], true );
        }

        public void StopBGMusic()
        {
            if( m_BGMusic == null )
            {
                return;
            }
            m_BGMusic.Stop();
        }

        /// <summary>
        /// Stops only the background music source on teardown.
        /// </summary>
        void OnDestroy()
        {
            m_Instance = null;

            if( m_BGMusic == null )
            {
                return;
            }
            m_BGMusic.Stop();
        }

    }
}
