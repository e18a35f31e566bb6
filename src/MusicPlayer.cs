using UnityEngine;

/// <summary>
/// The lobby's background music: one track at a time from Resources "LobbyMusic/&lt;index&gt;"
/// on its own source, at the music volume. Games mute it while their own music plays: Mute and
/// Unmute set the state, however often each is called. doUpdate, on the graphic tick, keeps
/// the source's volume and mute in step.
/// </summary>
public static class MusicPlayer
{
    static AudioSource mSource;
    static bool mMuted;
    static bool mLoop = true;

    public static bool loop
    {
        get { return mLoop; }
        set
        {
            mLoop = value;
            if (mSource != null)
                mSource.loop = value;
        }
    }

    public static void Play(int index)
    {
        AudioClip clip = Resources.Load<AudioClip>("LobbyMusic/" + index);
        if (clip == null)
        {
            Debug.LogWarning("MusicPlayer: no track " + index);
            return;
        }

        if (mSource == null)
        {
            GameObject go = new GameObject("MusicPlayer");
            Object.DontDestroyOnLoad(go);
            mSource = go.AddComponent<AudioSource>();
            mSource.playOnAwake = false;
        }
        mSource.Stop();
        mSource.clip = clip;
        mSource.loop = mLoop;
        doUpdate();
        mSource.Play();
    }

    public static void Mute()
    {
        mMuted = true;
        doUpdate();
    }

    public static void Unmute()
    {
        mMuted = false;
        doUpdate();
    }

    public static void doUpdate()
    {
        if (mSource == null)
            return;
        mSource.mute = mMuted;
        mSource.volume = SoundPlayer.GetVolume(SoundPlayer.SoundType.Music);
    }

    public static void Dispose()
    {
        if (mSource != null)
        {
            mSource.Stop();
            Object.Destroy(mSource.gameObject);
        }
        mSource = null;
        mMuted = false;
    }
}
