/*
 * Plays audio clips through AudioSource components added to the active AudioListener's game
 * object, and keeps them in separate music, sound and voice lists whose stopped entries are reused
 * for later clips. Each source is wrapped so that its effective volume is a per-clip volume
 * multiplied by a per-type global volume, which the type setters, fades and the exclusive "only
 * one" mode change. Fades are stored as entries that UpdateFadeState advances by one step per
 * call, so it must be called repeatedly for any fade to progress. Muting is counted per type, so
 * nested mute requests need the same number of unmute requests. Parameter is a pooled builder that
 * gathers PlaySound arguments and goes back to the pool once it has played.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using UnityEngine.Audio;

public class SoundPlayer
{
    public enum FadeType
    {
        None,
        In,
        Out
    }

    public enum SoundType
    {
        Music,
        Sound,
        Voice
    }

    /// <summary>
    /// Chainable builder for one PlaySound call, for example
    /// Prepare().SetClip(c).SetLoop(true).Play(); instances come only from the pool because the
    /// constructor is private.
    /// </summary>
    public class Parameter
    {
        /// <summary>
        /// Number of instances created on the first ObtainFromPool call, or on the first call after
        /// ClearPool.
        /// </summary>
        private static readonly int INIT_POOL_SIZE = 8;

        private static List<Parameter> mPool;

        protected AudioClip mClip;
        protected FadeType mFade;
        protected SoundType mType;
        protected bool mLoop;
        protected float mVolume;
        protected float mDelay;

        private Parameter() { Reset(); }

        /// <summary>
        /// Builds the pool lazily and then takes its last element, so the most recently recycled
        /// instance is handed out first; when the pool is empty a fresh instance is created rather
        /// than failing.
        /// </summary>
        public static Parameter ObtainFromPool()
        {
            if (mPool == null)
            {
                mPool = new List<Parameter>(INIT_POOL_SIZE);
                for (int i = 0; i < INIT_POOL_SIZE; ++i)
                    mPool.Add(new Parameter());
            }
            Parameter ret = null;
            if (mPool.Count > 0)
            {
                int lastIndex = mPool.Count - 1;
                ret = mPool[lastIndex];
                mPool.RemoveAt(lastIndex);
            }
            else
                ret = new Parameter();
            return ret;
        }

        /// <summary>
        /// Resets the instance before storing it so the next user starts from the defaults; after
        /// ClearPool the pool is null, so a recycled instance is only reset and then dropped.
        /// </summary>
        public static void RecycleToPool(Parameter parameter)
        {
            if (parameter != null)
            {
                parameter.Reset();
                if (mPool != null)
                    mPool.Add(parameter);
            }
        }

        /// <summary>
        /// Setting the list to null rather than only emptying it makes the next ObtainFromPool
        /// build a new pool of INIT_POOL_SIZE instances.
        /// </summary>
        public static void ClearPool()
        {
            if (mPool != null)
            {
                mPool.Clear();
                mPool = null;
            }
        }

        /// <summary>
        /// Defaults are a non-looping Sound with no fade, no delay and volume 1; unlike PlaySound's
        /// own default, loop is false here.
        /// </summary>
        public void Reset()
        {
            mClip = null;
            mType = SoundType.Sound;
            mFade = FadeType.None;
            mLoop = false;
            mDelay = 0f;
            mVolume = 1f;
        }

        public Parameter SetClip(AudioClip clip)
        {
            mClip = clip;
            return this;
        }
        public Parameter SetFade(FadeType type)
        {
            mFade = type;
            return this;
        }
        public Parameter SetType(SoundType type)
        {
            mType = type;
            return this;
        }
        public Parameter SetLoop(bool isLoop)
        {
            mLoop = isLoop;
            return this;
        }
        public Parameter SetVolume(float volume)
        {
            mVolume = volume;
            return this;
        }
        public Parameter SetDelay(float time)
        {
            mDelay = time;
            return this;
        }

        /// <summary>
        /// The builder returns itself to the pool after playing, so the caller must not keep or
        /// reuse it after this call.
        /// </summary>
        public AudioSource Play()
        {
            // Throwing here happens before RecycleToPool, so a builder without a clip is not
            // returned to the pool.
            if (mClip == null)
                throw new InvalidProgramException("Must have the clip parametre!");
            AudioSource audioSource = PlaySound(mClip, mLoop, mFade, mType, mDelay, mVolume);
            RecycleToPool(this);
            return audioSource;
        }
    }

    /// <summary>
    /// Wraps an AudioSource and splits its volume into two factors; the source's real volume is
    /// always written as volume times GlobalVolume.
    /// </summary>
    public class AudioSourceWrapper
    {
        private AudioSource mAudioSource;
        private float mVolume;
        private float mGlobalVolume;

        public AudioSourceWrapper(AudioSource audioSource)
        {
            mAudioSource = audioSource;
            mVolume = 1f;
            mGlobalVolume = 1f;
        }

        public AudioSource Source
        {
            get
            {
                return mAudioSource;
            }
        }

        /// <summary>
        /// Per-clip factor; for example volume 0.5 with GlobalVolume 0.8 gives a source volume of
        /// 0.4.
        /// </summary>
        public float volume
        {
            get { return mVolume; }
            set
            {
                mVolume = value;
                mAudioSource.volume = mVolume * mGlobalVolume;
            }
        }

        public bool isPlaying
        {
            get { return mAudioSource.isPlaying; }
        }

        public Transform transform { get { return mAudioSource.transform; } }

        /// <summary>
        /// Per-type factor that SoundPlayer sets from the type volume, and which it drives to 0
        /// during fade-ins or while another source plays exclusively.
        /// </summary>
        public float GlobalVolume
        {
            get
            {
                return mGlobalVolume;
            }
            set
            {
                mGlobalVolume = value;
                mAudioSource.volume = mVolume * mGlobalVolume;
            }
        }

        public AudioClip clip
        {
            get
            {
                return mAudioSource.clip;
            }
            set
            {
                mAudioSource.clip = value;
            }
        }
        public bool loop
        {
            get
            {
                return mAudioSource.loop;
            }
            set
            {
                mAudioSource.loop = value;
            }
        }
        public float time
        {
            get
            {
                return mAudioSource.time;
            }
            set
            {
                mAudioSource.time = value;
            }
        }
        public bool playOnAwake
        {
            get
            {
                return mAudioSource.playOnAwake;
            }
            set
            {
                mAudioSource.playOnAwake = value;
            }
        }
        public bool mute
        {
            get
            {
                return mAudioSource.mute;
            }
            set
            {
                mAudioSource.mute = value;
            }
        }
        public AudioMixerGroup outputAudioMixerGroup
        {
            get
            {
                return mAudioSource.outputAudioMixerGroup;
            }
            set
            {
                mAudioSource.outputAudioMixerGroup = value;
            }
        }

        /// <summary>
        /// A delay of zero or less plays at once; a positive delay uses PlayDelayed with that many
        /// seconds.
        /// </summary>
        public void Play(float delay = 0f)
        {
            if (delay > 0f)
                mAudioSource.PlayDelayed(delay);
            else
                mAudioSource.Play();
        }

        public void Stop()
        {
            mAudioSource.Stop();
        }
    }

    /// <summary>
    /// One running fade; mOriginalGlobalVolume is the type volume captured when the fade begins and
    /// serves as both the fade target and the check that the volume has not changed since.
    /// </summary>
    public class FadeInfo
    {
        public int mFadeCount;
        public FadeType mType;
        public float mOriginalGlobalVolume;
        public SoundType mSoundType = SoundType.Sound;
        public AudioSourceWrapper mAudio;

        public FadeInfo()
        {
        }

        /// <summary>
        /// Fade-in runs from 0 up to the captured volume, fade-out runs from the captured volume
        /// down to 0, and None keeps the captured volume at both ends.
        /// </summary>
        public float GlobalBeginningVolume
        {
            get
            {
                if (mType == FadeType.In)
                    return 0f;
                if (mType == FadeType.Out)
                    return mOriginalGlobalVolume;
                return mOriginalGlobalVolume;
            }
        }

        public float GlobalEndingVolume
        {
            get
            {
                if (mType == FadeType.In)
                    return mOriginalGlobalVolume;
                if (mType == FadeType.Out)
                    return 0f;
                return mOriginalGlobalVolume;
            }
        }
    }


    private static Camera m_Cam = null;
    private static AudioListener m_Listener = null;
    /// <summary>
    /// Fades that UpdateFadeState still has to advance.
    /// </summary>
    private static List<FadeInfo> mFadeInfoList = new List<FadeInfo>();
    /// <summary>
    /// Tracked sources per type; PlaySound reuses stopped entries, and volume and mute changes
    /// apply to each entry in the matching list.
    /// </summary>
    private static List<AudioSourceWrapper> mMusicList = new List<AudioSourceWrapper>();
    private static List<AudioSourceWrapper> mSoundList = new List<AudioSourceWrapper>();
    private static List<AudioSourceWrapper> mVoiceList = new List<AudioSourceWrapper>();
    private static float mMusicVolume = 1f;
    public static float mSoundVolume = 1f;
    private static float mVoiceVolume = 1f;
    private static float m_CurFadeInVol = 0f;
    private static float m_TargetFadeInVol = 0f;
    /// <summary>
    /// Mute request counters per type; a type counts as muted while its counter is above zero.
    /// </summary>
    private static int mMusicMuteTimes = 0;
    private static int mSoundMuteTimes = 0;
    private static int mVoiceMuteTimes = 0;

    /// <summary>
    /// Source played through PlayOnlyOne; while it is set, every other tracked source is held at
    /// GlobalVolume 0.
    /// </summary>
    private static AudioSource soundOnlyOne = null;
    /// <summary>
    /// Number of UpdateFadeState calls a fade takes to finish; SetFadeCount keeps it at least 1.
    /// </summary>
    private static int m_FadeCount = 60;
    /// <summary>
    /// Upper limit of sources per type list; once a list holds this many and all are playing,
    /// PlaySound returns null.
    /// </summary>
    private static readonly int m_MaxPlaySound = 50;
    /// <summary>
    /// Sentinel index meaning a new source must be created; list indices never reach it because
    /// each list is capped at m_MaxPlaySound.
    /// </summary>
    private static readonly int m_NewAudioSourceIndex = 999999999;
    /// <summary>
    /// Stays true until the stored volume settings can be read, so that read is retried on each
    /// CheckListener call.
    /// </summary>
    private static bool m_FirstTime = true;

    /// <summary>
    /// Resumes any tracked source in the three lists that is not currently playing, which includes
    /// sources that were paused.
    /// </summary>
    public static void ResumeSounds()
    {
        int i = 0;
        for (int j = mMusicList.Count; i < j; i++)
        {
            if (!mMusicList[i].isPlaying)
                mMusicList[i].Source.UnPause();
        }
        int k = 0;
        for (int l = mSoundList.Count; k < l; k++)
        {
            if (!mSoundList[k].isPlaying)
                mSoundList[k].Source.UnPause();
        }
        int m = 0;
        for (int n = mVoiceList.Count; m < n; m++)
        {
            if (!mVoiceList[m].isPlaying)
                mVoiceList[m].Source.UnPause();
        }
    }

    /// <summary>
    /// Makes sure m_Listener refers to an active AudioListener, and the first time it can, loads
    /// the three type volumes from the local settings.
    /// </summary>
    private static void CheckListener()
    {
        if (m_FirstTime)
        {
            if (!XMain.isDestroy)
            {
                Utility.Settings settings = XMain.instance.localSetting;
                mMusicVolume = settings.musicVolume;
                mSoundVolume = settings.soundVolume;
                mVoiceVolume = settings.voiceVolume;
                m_FirstTime = false;
            }
        }

        // The search runs only when there is no cached listener or it is inactive; the first
        // active listener found is cached and the method returns.
        if (m_Listener == null || !NGUITools.GetActive(m_Listener))
        {
            AudioListener[] listenerList = UnityEngine.Object.FindObjectsOfType(typeof(AudioListener)) as AudioListener[];

            if (listenerList != null)
            {
                for (int i = 0; i < listenerList.Length; ++i)
                {
                    if (NGUITools.GetActive(listenerList[i]))
                    {
                        m_Listener = listenerList[i];
                        return;
                    }
                }
            }

            // No active listener exists, so one is added: to the main camera or any camera when
            // XMain.instance is null, otherwise to the XMain object.
            if (m_Listener == null || !NGUITools.GetActive(m_Listener))
            {
                if (XMain.instance == null)
                {
                    // 没有XMain，应该是在XMain中调起的音效，该音效应该是为游戏流程服务的，需要在游戏结束时销毁（即XMain销毁时）
                    m_Cam = Camera.main;
                    if (m_Cam == null)
                    {
                        m_Cam = UnityEngine.Object.FindObjectOfType(typeof(Camera)) as Camera;
                    }

                    if (m_Cam != null)
                    {
                        m_Listener = m_Cam.gameObject.AddComponent<AudioListener>();
                    }
                }
                else
                {
                    XMain main = UnityEngine.Object.FindObjectOfType(typeof(XMain)) as XMain;
                    if (main != null)
                        m_Listener = main.gameObject.AddComponent<AudioListener>();
                }
            }
        }
    }

    /// <summary>
    /// Returns a reusable index in the type's list, the new-source sentinel, or -1 when the list is
    /// full and busy.
    /// </summary>
    private static int FindAudioSourceIndex(SoundType type)
    {
        switch (type)
        {
            case SoundType.Music:
                return FindAudioSourceIndex(mMusicList);
            case SoundType.Sound:
                return FindAudioSourceIndex(mSoundList);
            case SoundType.Voice:
                return FindAudioSourceIndex(mVoiceList);
        }
        return -1;
    }

    /// <summary>
    /// Picks the first source that is not playing; while an exclusive source exists it is skipped
    /// even when stopped, so it is never handed out for another clip.
    /// </summary>
    private static int FindAudioSourceIndex(List<AudioSourceWrapper> list)
    {
        for (int i = 0, imax = list.Count; i < imax; ++i)
        {
            AudioSourceWrapper audio = list[i];
            if (soundOnlyOne != null)
            {
                if (!audio.isPlaying)
                {
                    if (audio.Source != soundOnlyOne)
                        return i;
                }
            }
            else if (!audio.isPlaying)
                return i;
        }

        // For example, with 50 sources all playing the result is -1, while with 49 all playing a
        // new source is requested.
        if (list.Count >= m_MaxPlaySound)
            return -1;
        return m_NewAudioSourceIndex;
    }

    /// <summary>
    /// Advances each fade by one step; the index moves forward only when an entry is kept, because
    /// RemoveAt shifts the later entries down.
    /// </summary>
    public static void UpdateFadeState()
    {
        for (int i = 0; i < mFadeInfoList.Count; )
        {
            FadeInfo info = mFadeInfoList[i];
            info.mFadeCount++;
            // Entries without a wrapper are dropped, although their step count has already been
            // increased.
            if (info.mAudio == null)
            {
                mFadeInfoList.RemoveAt(i);
                continue;
            }

            // A fade is kept only while the volume of its sound type that it captured is unchanged
            // and its step count stays within m_FadeCount; changing that volume mid-fade ends the
            // fade at once, and a fade-out then stops its source.
            if (GetVolume(info.mSoundType) == info.mOriginalGlobalVolume && info.mFadeCount <= m_FadeCount)
            {
                // While an exclusive source is playing, steps are still counted but the volume
                // stays at 0.
                if (soundOnlyOne == null)
                {
                    // Interpolates by step count; for example a fade-in to 0.8 with m_FadeCount 60
                    // gives 0.4 at step 30 and 0.8 at step 60, and the entry is removed at step
                    // 61.
                    float tempVol = Mathf.Lerp(info.GlobalBeginningVolume, info.GlobalEndingVolume, (float)info.mFadeCount / m_FadeCount);
                    info.mAudio.GlobalVolume = tempVol;
                }
                mFadeInfoList[i] = info;
                ++i;
            }
            else
            {
                // Only fade-outs stop their source when they end; a fade-in simply leaves its last
                // volume in place.
                if (info.mType == FadeType.Out)
                    info.mAudio.Stop();
                mFadeInfoList.RemoveAt(i);
            }
        }
    }

    public static int GetFadeCount()
    {
        return m_FadeCount;
    }

    /// <summary>
    /// Values below 1 become 1, which keeps the divisor in UpdateFadeState from being zero.
    /// </summary>
    public static void SetFadeCount(int value)
    {
        m_FadeCount = Math.Max(1, value);
    }

    /// <summary>
    /// Returns the playing AudioSource, or null when there is no enabled, active listener or when
    /// the type's list is full and busy.
    /// </summary>
    public static AudioSource PlaySound(AudioClip clip, bool loop = true, FadeType fadeType = FadeType.None, SoundType type = SoundType.Sound, float delay = 0f, float volume = 1f, bool isSelfDestroy = false)
    {
        CheckListener();
        if (m_Listener != null && m_Listener.enabled && NGUITools.GetActive(m_Listener.gameObject))
        {
            // Self-destroy requests always get a new source and are never added to a type list, so
            // later volume, mute and fade-by-list changes do not reach them.
            int index = m_NewAudioSourceIndex;
            if (!isSelfDestroy)
                index = FindAudioSourceIndex(type);

            if (index != -1)
            {
                AudioSourceWrapper audio = null;
                //分配新喇叭
                if (index == m_NewAudioSourceIndex)
                {
                    // New sources are added as components on the listener's game object, so all
                    // managed sources share that object.
                    audio = new AudioSourceWrapper(m_Listener.gameObject.AddComponent<AudioSource>());
                    audio.clip = clip;
                    audio.loop = loop;
                    audio.volume = volume;
                    audio.playOnAwake = false;
                    // Mute is set only when a source is created; a reused source keeps the mute
                    // state that SetMute last gave its list.
                    audio.mute = IsMuted(type);
                    // Starting at GlobalVolume 0 hides a new clip behind an exclusive source, or
                    // gives a fade-in its starting point; otherwise the clip starts at the type
                    // volume.
                    if (soundOnlyOne != null)
                        audio.GlobalVolume = 0f;
                    else if (fadeType == FadeType.In)
                        audio.GlobalVolume = 0f;
                    else
                        audio.GlobalVolume = GetVolume(type);

                    if (!isSelfDestroy)
                    {
                        if (type == SoundType.Music)
                            mMusicList.Add(audio);
                        else if (type == SoundType.Sound)
                            mSoundList.Add(audio);
                        else if (type == SoundType.Voice)
                            mVoiceList.Add(audio);
                    }
                }
                else
                {
                    // The index came from the same type's list, so it selects the existing wrapper
                    // to reuse.
                    if (type == SoundType.Music)
                        audio = mMusicList[index];
                    else if (type == SoundType.Sound)
                        audio = mSoundList[index];
                    else if (type == SoundType.Voice)
                        audio = mVoiceList[index];

                    audio.clip = clip;
                    audio.loop = loop;
                    // Rewinding is needed because a reused source may have stopped partway through
                    // its previous clip.
                    audio.time = 0f;
                    audio.playOnAwake = false;
                    audio.volume = volume;

                    if (soundOnlyOne != null)
                        audio.GlobalVolume = 0f;
                    else if (fadeType == FadeType.In)
                        audio.GlobalVolume = 0f;
                    else
                        audio.GlobalVolume = GetVolume(type);
                }

                // A fade-out starts from the type volume set above and is removed after
                // m_FadeCount steps, at which point its source is stopped.
                if (fadeType != FadeType.None)
                    mFadeInfoList.Add(new FadeInfo()
                    {
                        mFadeCount = 0,
                        mOriginalGlobalVolume = GetVolume(type),
                        mSoundType = type,
                        mType = fadeType,
                        mAudio = audio
                    });

                audio.Play(delay);
                return audio.Source;
            }
        }
        return null;
    }

    /// <summary>
    /// Plays a clip as the single audible sound, replacing any earlier exclusive source, and
    /// silences all other tracked sources until StopOnlyOne.
    /// </summary>
    public static AudioSource PlayOnlyOne(AudioClip Clip, bool Loop = true)
    {
        if (soundOnlyOne != null)
        {
            int index = -1;
            for (int i = 0, imax = mSoundList.Count; i < imax; ++i)
            {
                if (mSoundList[i].Source == soundOnlyOne)
                {
                    index = i;
                    break;
                }
            }
            if (index != -1)
                mSoundList.RemoveAt(index);

            // The old component is destroyed and not reused, because it was removed from the sound
            // list above.
            UnityEngine.Object.Destroy(soundOnlyOne);
            soundOnlyOne = null;
        }
        // soundOnlyOne is null during this call, so the clip goes into the sound list at the full
        // sound volume.
        soundOnlyOne = SoundPlayer.PlaySound(Clip, Loop);
        // Reapplying the type volumes lets SetVolume leave only the exclusive source audible; if
        // PlaySound returned null, every source gets its normal volume back.
        SetVolume(mMusicList, mMusicVolume);
        SetVolume(mSoundList, mSoundVolume);
        SetVolume(mVoiceList, mVoiceVolume);
        return soundOnlyOne;
    }

    /// <summary>
    /// Destroys the exclusive source and gives every remaining tracked source its type volume
    /// again; nothing happens when no exclusive source exists.
    /// </summary>
    public static void StopOnlyOne()
    {
        if (soundOnlyOne != null)
        {
            int index = -1;
            for (int i = 0, imax = mSoundList.Count; i < imax; ++i)
            {
                if (mSoundList[i].Source == soundOnlyOne)
                {
                    index = i;
                    break;
                }
            }
            if (index != -1)
                mSoundList.RemoveAt(index);

            UnityEngine.Object.Destroy(soundOnlyOne);
            soundOnlyOne = null;
            SetVolume(mMusicList, mMusicVolume);
            SetVolume(mSoundList, mSoundVolume);
            SetVolume(mVoiceList, mVoiceVolume);
        }
    }

    /// <summary>
    /// Fades out a source: an already fading source is restarted as a fade-out, a tracked sound
    /// gets a new fade-out entry, and any other source has its clip played anew as a fading-out
    /// Sound.
    /// </summary>
    public static AudioSource PlaySoundFadeOut(AudioSource Source, float AudioVolume = 1f)
    {
        // A source already fading is restarted as a fade-out from the full volume of its sound
        // type instead of getting a second entry.
        FadeInfo findInfo = mFadeInfoList.Find(x => x.mAudio.Source == Source);
        if (findInfo != null)
        {
            findInfo.mFadeCount = 0;
            findInfo.mOriginalGlobalVolume = GetVolume(findInfo.mSoundType);
            findInfo.mType = FadeType.Out;
            if (soundOnlyOne == null)
                findInfo.mAudio.GlobalVolume = GetVolume(findInfo.mSoundType);
            return Source;
        }

        // Only the sound list is searched here, so a music or voice source that is not already
        // fading ends up in the replay branch below.
        AudioSourceWrapper find = mSoundList.Find(x => x.Source == Source);
        if (find != null)
        {
            mFadeInfoList.Add(new FadeInfo()
            {
                mFadeCount = 0,
                mOriginalGlobalVolume = mSoundVolume,
                mType = FadeType.Out,
                mAudio = find
            });
            return Source;
        }

        // Source must be non-null here, because its clip and loop settings are read.
        return PlaySound(Source.clip, Source.loop, FadeType.Out, SoundType.Sound, 0f, AudioVolume);
    }

    public static float GetVolume(SoundType type)
    {
        switch (type)
        {
            case SoundType.Music:
                return mMusicVolume;
            case SoundType.Sound:
                return mSoundVolume;
            case SoundType.Voice:
                return mVoiceVolume;
        }
        return 0f;
    }

    public static void SetMusicVolumn(float volume)
    {
        SetVolume(SoundType.Music, volume);
    }

    public static void SetSoundVolumn(float volume)
    {
        SetVolume(SoundType.Sound, volume);
    }

    /// <summary>
    /// Stores the type volume and applies it to every source of that type; because GetVolume then
    /// differs, any running fade of that type ends on the next UpdateFadeState.
    /// </summary>
    public static void SetVolume(SoundType type, float volume)
    {
        switch (type)
        {
            case SoundType.Music:
                mMusicVolume = volume;
                SetVolume(mMusicList, volume);
                break;
            case SoundType.Sound:
                mSoundVolume = volume;
                SetVolume(mSoundList, volume);
                break;
            case SoundType.Voice:
                mVoiceVolume = volume;
                SetVolume(mVoiceList, volume);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Applies a type volume as GlobalVolume and keeps exclusive mode in force, giving 0 to every
    /// source except the exclusive one.
    /// </summary>
    private static void SetVolume(List<AudioSourceWrapper> list, float volume)
    {
        for (int i = 0, imax = list.Count; i < imax; ++i)
        {
            AudioSourceWrapper audio = list[i];
            if (soundOnlyOne != null)
            {
                if (audio.Source == soundOnlyOne)
                    audio.GlobalVolume = volume;
                else
                    audio.GlobalVolume = 0f;
            }
            else
                audio.GlobalVolume = volume;
        }
    }

    // 判断类型为type的声音是否被静音
    public static bool IsMuted(SoundType type)
    {
        switch (type)
        {
            case SoundType.Music:
                return mMusicMuteTimes > 0;
            case SoundType.Sound:
                return mSoundMuteTimes > 0;
            case SoundType.Voice:
                return mVoiceMuteTimes > 0;
            default:
                return true;
        }
    }

    /// <summary>
    /// Counted mute request; each mute must be matched by an unmute before the type becomes audible
    /// again.
    /// </summary>
    public static void SetMute(SoundType type, bool mute)
    {
        SetMute(type, mute, false);
    }

    /// <summary>
    /// With force set, an unmute clears the counter at once, whatever its count.
    /// </summary>
    public static void SetMute(SoundType type, bool mute, bool force)
    {
        switch (type)
        {
            case SoundType.Music:
                mMusicMuteTimes = CaculateMuteTimes(mMusicMuteTimes, mute, force);
                SetMute(mMusicList, mMusicMuteTimes > 0);
                break;
            case SoundType.Sound:
                mSoundMuteTimes = CaculateMuteTimes(mSoundMuteTimes, mute, force);
                SetMute(mSoundList, mSoundMuteTimes > 0);
                break;
            case SoundType.Voice:
                mVoiceMuteTimes = CaculateMuteTimes(mVoiceMuteTimes, mute, force);
                SetMute(mVoiceList, mVoiceMuteTimes > 0);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns the new counter value; for example mute, mute, unmute leaves 1, so the type is still
    /// muted, and an unmute at 0 logs a warning and stays at 0.
    /// </summary>
    private static int CaculateMuteTimes(int origin, bool mute, bool force)
    {
        int times = 0;
        if (!mute && force)
            return times;
        if (mute)
            times = origin + 1;
        else
            times = origin - 1;
        if (times < 0)
        {
            UnityEngine.Debug.LogWarning("Mute times must not be less than 0.");
            times = 0;
        }
        return times;
    }

    /// <summary>
    /// Writes the mute flag to every wrapper in the list.
    /// </summary>
    private static void SetMute(List<AudioSourceWrapper> list, bool mute)
    {
        for (int i = 0, imax = list.Count; i < imax; ++i)
        {
            AudioSourceWrapper audio = list[i];
            audio.mute = mute;
        }
    }

    /// <summary>
    /// Destroys all sound-type sources and clears all fades, while leaving music and voice sources
    /// in place.
    /// </summary>
    public static void ClearAllSounds()
    {
        StopOnlyOne();
        // Music and voice fades are dropped too, so they stay at whatever volume they had reached
        // and a fade-out of those types does not stop its source.
        mFadeInfoList.Clear();
        if (mSoundList.Count > 0)
        {
            // All managed sources sit on one game object, so this gathers every AudioSource there,
            // including untracked self-destroy sources, and destroys all but music and voice
            // sources.
            AudioSource[] audios = mSoundList[0].transform.GetComponents<AudioSource>();
            for (int i = 0; i < audios.Length; ++i)
            {
                AudioSource audioSource = audios[i];
                if (mMusicList.Exists(x => x.Source == audioSource))
                    continue;
                if (mVoiceList.Exists(x => x.Source == audioSource))
                    continue;
                GameObject.Destroy(audioSource);
            }
            mSoundList.Clear();
        }
    }

    /// <summary>
    /// Only drops references and empties the lists; components are not destroyed, and volumes and
    /// mute counters are kept, so the next PlaySound looks up a listener again.
    /// </summary>
    public static void Dispose()
    {
        soundOnlyOne = null;
        m_Listener = null;
        mFadeInfoList.Clear();
        mMusicList.Clear();
        mSoundList.Clear();
        mVoiceList.Clear();
    }

    /// <summary>
    /// Sets the per-clip factor of a tracked sound source; sources that are not in the sound list
    /// are ignored.
    /// </summary>
    public static void SetSoundVolumn(AudioSource e_AudioSource, float e_fVolumn)
    {
        int index = mSoundList.FindIndex(a => a.Source.Equals(e_AudioSource));
        if (index != -1)
            mSoundList[index].volume = e_fVolumn;
    }

    /// <summary>
    /// Entry point for the builder; the returned Parameter goes back to the pool when its Play is
    /// called.
    /// </summary>
    public static Parameter Prepare()
    {
        return Parameter.ObtainFromPool();
    }
}
