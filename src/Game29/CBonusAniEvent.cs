/*
 * Plays one sound effect per method, each taking a fixed sound index from SoundManager's single
 * instance and handing it to SoundPlayer with no fade as a sound-type clip. The methods take no
 * arguments, and nothing in this class calls them; Unity can invoke MonoBehaviour methods by name,
 * for example from animation events.
 */
using UnityEngine;

namespace Game29
{
    public class CBonusAniEvent : MonoBehaviour
    {

        void Event0()
        {
            // The returned AudioSource is kept only in a local, so the clip is not stopped or
            // adjusted here afterward.
            AudioSource Sound1 = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(15), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }

        void Event1()
        {
            AudioSource Sound1 = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(16), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }

        void Event2()
        {
            AudioSource Sound1 = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(19), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }

        void Event3()
        {
            AudioSource Sound1 = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(20), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }

        void Event4()
        {
            AudioSource Sound1 = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(21), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }

        void Event7()
        {
            AudioSource Sound2 = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(17), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }

        void Event8()//分計
        {
            AudioSource Sound2 = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(24), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }

        void Event10()
        {
            AudioSource Sound2 = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(18), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }
    }
}
