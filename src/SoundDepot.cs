/*
 * Plays a fixed, inspector-set list of clips by index. It remembers the AudioSource each index
 * last got, so a replay restarts that source and a stop halts it. Disabling the component stops
 * every sound.
 */
using UnityEngine;

public class SoundDepot : MonoBehaviour 
{
    [System.Serializable]
    public struct SoundData
    {
        public AudioClip Clip;
        public float Volume;
    }

    public SoundData[] Sounds;

    AudioSource[] mAudioSource;

    public void Awake()
    {
        // Holds one slot per entry in Sounds, indexed in parallel, so Sounds must be set before
        // Awake.
        mAudioSource = new AudioSource[Sounds.Length];
    }

    public void OnDisable()
    {
        StopAllSound();
    }

    public void PlaySound(int index)
    {
        if (index < Sounds.Length)
        {
            var Data = Sounds[index];
            mAudioSource[index] = Play(Data.Clip, Data.Volume, mAudioSource[index]);
        }
    }

    public void StopSound(int index)
    {
        if (index < Sounds.Length)
        {
            mAudioSource[index] = Stop(Sounds[index].Clip, mAudioSource[index]);
        }
    }

    public void StopAllSound()
    {
        for (int i = 0; i < Sounds.Length; i++)
        {
            mAudioSource[i] = Stop(Sounds[i].Clip, mAudioSource[i]);
        }
    }

    AudioSource Play(AudioClip clip, float volume, AudioSource source)
    {
        if (clip == null) return source;

        // Requests a fresh source when none is remembered or the remembered one now holds another
        // clip. Otherwise it rewinds to 0 and resumes if stopped.
        if (source == null || source.clip != clip)
        {
            source = SoundPlayer.Prepare().SetClip(clip).SetLoop(false).SetVolume(volume).Play();
        }
        else
        {
            source.time = 0f;
            if (!source.isPlaying) source.Play();
        }
        return source;
    }

    AudioSource Stop(AudioClip clip, AudioSource source)
    {
        if (source != null)
        {
            // A source that now holds a different clip is left playing and kept.
            if (source.clip == clip)
            {
                source.Stop();
                source = null;
            }
        }
        return source;
    }
}
