/*
 * Tracks AudioSources obtained from SoundPlayer under caller-chosen names, so each named sound can
 * be played, paused, resumed, stopped or queried by clip. Outside play mode every method does
 * nothing or returns false or 0, and an entry whose AudioSource has been destroyed is logged and
 * removed when met. Each name holds one clip: PlaySound replaces an entry for a different clip
 * with a new source, and ResumeSound does so only for names already tracked. Pause and stop
 * requests with a different clip drop the entry. While LockPlay is true, play, resume and queries
 * are refused.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CinemaDirector.Extends
{
    /// <summary>
    /// 配合 AudioSource 演出的帮助类
    /// </summary>
    public class RentetiaAudioHelper : MonoBehaviour
    {
        /// <summary>
        /// Created lazily by PlaySound, PauseSound, ResumeSound or StopSound; the queries treat
        /// null as empty.
        /// </summary>
        Dictionary<string, AudioSource> mSounds;
        bool mLockPlay;
        public bool LockPlay
        {
            get { return mLockPlay; }
            set
            {
                // Acts only on a change, so setting true twice does not clear twice.
                if (mLockPlay == value) return;
                mLockPlay = value;
                // Locking stops and forgets every sound; unlocking only lifts the block and
                // restarts nothing.
                if ((value) && (mSounds != null))
                {
                    foreach (KeyValuePair<string, AudioSource> item in mSounds)
                    {
                        AudioSource source = item.Value;
                        if (source != null)
                        {
                            if (source.isPlaying)
                            {
                                source.Stop();
                            }
                        }
                    }
                    mSounds.Clear();
                }
            }
        }
        /// <summary>
        /// 是否 在播放 指定名称、指定的音频剪辑
        /// Is it playing the specified name, the specified audio clip?
        /// </summary>
        public bool IsPlaying(string name, AudioClip clip)
        {
            if (!Application.isPlaying)
                return false;
            if (mLockPlay) return false;
            if (mSounds == null)
                return false;
            if (mSounds.ContainsKey(name))
            {
                AudioSource source = mSounds[name];
                if (source == null)
                {
                    Debug.LogWarning("Cant is playing, because audio source has be destroyed.");
                    mSounds.Remove(name);
                    return false;
                }
                else
                {
                    // True only for a living source holding the same clip and currently playing.
                    if (source.clip == clip)
                    {
                        return source.isPlaying;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 获取 指定名称、指定的音频剪辑 的  音频采样
        /// Gets the time samples of the specified name and the specified audio clip.
        /// </summary>
        public int GetTimeSamples(string name, AudioClip clip)
        {
            if (!Application.isPlaying)
                return 0;
            if (mLockPlay) return 0;
            if (mSounds == null)
                return 0;
            // Every failing case returns 0, so 0 cannot tell a missing or stopped sound from one
            // at its first sample.
            if (!mSounds.ContainsKey(name)) return 0;
            AudioSource source = mSounds[name];
            if (source == null)
            {
                Debug.LogWarning("Cant get time sample, because audio source has be destroyed.");
                mSounds.Remove(name);
                return 0;
            }
            if (source.clip != clip)
            {
                return 0;
            }
            if (!source.isPlaying)
                return 0;
            return source.timeSamples;
        }
        /// <summary>
        /// 播放 
        /// Play
        /// </summary>
        public void PlaySound(string name, AudioClip clip, bool loop, float volume = 1)
        {
            if (!Application.isPlaying)
                return;
            if (mLockPlay) return;
            if (mSounds == null)
                mSounds = new Dictionary<string, AudioSource>();
            AudioSource source = mSounds.ContainsKey(name) ? mSounds[name] : null;
            // A new source is made when the name is new, its source was destroyed, or it holds
            // another clip; the old source is stopped first if playing.
            if ((source == null) || (source.clip != clip))
            {
                if ((source != null) && (source.isPlaying)) source.Stop();
                source = SoundPlayer.Prepare().SetClip(clip).SetVolume(volume).SetLoop(loop).Play();
                mSounds[name] = source;
            }
            else
            {
                // Same clip: a stopped source restarts from 0, while a playing one is left alone,
                // so repeated calls do not restart it; loop and volume are not reapplied here.
                if (!source.isPlaying)
                {
                    source.time = 0;
                    source.Play();
                }
            }
        }
        /// <summary>
        /// 暂停
        /// Pause
        /// </summary>
        public void PauseSound(string name, AudioClip clip)
        {
            if (!Application.isPlaying)
                return;
           
            // Pausing is not blocked by LockPlay; with no map yet there is nothing to pause.
            if (mSounds == null)
            {
                mSounds = new Dictionary<string, AudioSource>();
                return;
            }
            if (mSounds.ContainsKey(name))
            {
                AudioSource source = mSounds[name];
                if (source == null)
                {
                    Debug.LogWarning("Cant pause sound, because audio source has be destroyed.");
                    mSounds.Remove(name);
                    return;
                }
                if (source.clip == clip)
                {
                    source.Pause();
                }
                else
                {
                    // A different clip only forgets the entry; that source is not paused.
                    mSounds.Remove(name);
                }
            }
        }
        /// <summary>
        /// 恢复播放
        /// Resume the Play
        /// </summary>
        public void ResumeSound(string name, AudioClip clip, bool loop, float time, float volume = 1)
        {
            if (!Application.isPlaying)
                return;
            if (mLockPlay) return;
            if (mSounds == null)
            {
                mSounds = new Dictionary<string, AudioSource>();
                return;
            }
            // Unknown names are ignored, so resuming never creates a first entry for a name.
            if (mSounds.ContainsKey(name))
            {
                AudioSource source = mSounds[name];
                if (source == null)
                {
                    Debug.LogWarning("Cant resume sound, because audio source has be destroyed.");
                    mSounds.Remove(name);
                    return;
                }
                // A time at or past the clip's end leaves the sound untouched.
                if (time >= clip.length) return;
                //控制进度条
                if (source.clip != clip)
                {
                    source = SoundPlayer.Prepare().SetClip(clip).SetLoop(loop).SetVolume(volume).Play();
                    source.time = time;
                    mSounds[name] = source;

                }
                else
                {
                    //timeSamples 精度过高 会导致 静音时间的设置失去作用
                    if (Mathf.Abs(source.time - time) > 0.1f)
                    {
                        source.time = time;
                    }
                    if (!source.isPlaying)
                    {
                        source.Play();
                    }
                }
            }
        }
        public void StopSound(string name, AudioClip clip)
        {
            if (!Application.isPlaying)
                return;
            if (mSounds == null)
            {
                mSounds = new Dictionary<string, AudioSource>();
                return;
            }
            if (mSounds.ContainsKey(name))
            {
                AudioSource source = mSounds[name];
                if (source == null)
                {
                    Debug.LogWarning("Cant stop sound, because audio source has be destroyed.");
                    mSounds.Remove(name);
                    return;
                }
                if (source.clip == clip)
                {
                    source.Stop();
                }
                // The entry is removed even when the clip differs, leaving that other source
                // playing but untracked.
                mSounds.Remove(name);
            }
        }

        /// <summary>
        /// Stops and forgets all sounds like locking does, without setting LockPlay.
        /// </summary>
        void OnDestroy()
        {
            if (mSounds == null)
                return;
            foreach(KeyValuePair<string,AudioSource> item in mSounds)
            {
                AudioSource source = item.Value;
                if (source != null)
                {
                    if (source.isPlaying)
                    {
                        source.Stop();
                    }
                }
            }
            mSounds.Clear();
        }
    }
}
