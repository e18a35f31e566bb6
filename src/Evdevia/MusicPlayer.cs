/*
 * Plays looping background music chosen by cutscene name, picking the Musics entry with the
 * longest key that prefixes the name. A new clip fades in while the previous one fades out; the
 * same clip keeps running untouched, and no match leaves the current music playing.
 */
using PachiSlot.CutsceneTool;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Evdevia
{
    public class MusicPlayer : MonoBehaviour
    {
        [Serializable]
        public class MusicDictionray : SerializableDictionary<string, AudioClip>
        {
        }

        [Range(0, 1)]
        public float Volume = 1f;
        public AudioClip DefaultMusic;
        public MusicDictionray Musics;

        AudioSource mCurrent;

        //--------------------------------------------------------------
        // Public
        //--------------------------------------------------------------
        public void ResetState()
        {
            // Stops at once with no fade and forgets the source, so the next Play starts fresh
            // even for the same clip.
            if (mCurrent != null)
            {
                if (mCurrent.isPlaying)
                {
                    mCurrent.Stop();
                }
                mCurrent = null;
            }
        }

        public void Play(string cutsceneName)
        {
            KeyValuePair<string, AudioClip> max = new KeyValuePair<string, AudioClip>();
            foreach (var kvp in Musics)
            {
                string name = kvp.Key;
                AudioClip clip = kvp.Value;
                if (cutsceneName.StartsWith(name))
                {
                    string maxName = max.Key;
                    // Keys "Boss" and "BossRed" both prefix "BossRed01"; the longer "BossRed" wins
                    // whichever is enumerated first.
                    if (string.IsNullOrEmpty(maxName) || name.Length > maxName.Length)
                    {
                        max = new KeyValuePair<string, AudioClip>(name, clip);
                    }
                }
            }

            AudioClip music = max.Value;
            if (music != null)
            {
                if (mCurrent != null)
                {
                    if (mCurrent.clip != music)
                    {
                        SoundPlayer.PlaySoundFadeOut(mCurrent, Volume);
                    }
                    else
                    {
                        // Returning keeps the running loop intact instead of restarting it.
                        return;
                    }
                }

                mCurrent = SoundPlayer.Prepare().SetClip(music).SetFade(SoundPlayer.FadeType.In).SetVolume(Volume).SetLoop(true).Play();
                mCurrent.playOnAwake = false;
            }
        }
    }
}
