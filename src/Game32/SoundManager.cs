/*
 * Holds the inspector-assigned clip list and returns clips by index for the game's sound calls. A
 * static instance is set in Awake and cleared in OnDestroy. GetSound reads that static instance
 * rather than the object it is called on.
 */
using UnityEngine;

namespace Game32
{
    public class SoundManager : MonoBehaviour {
    
    public AudioClip[] AllSounds;

    /// <summary>
    /// Named clips of AllSounds, at indexes the numbered calls leave free.
    /// </summary>
    public enum GameSound
    {
        bingo = 3,
        Marry = 4,
        TransferToMarry = 5,
        Win = 7,
        Click2 = 8,
    }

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

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Returns null for an index outside AllSounds, when no instance is set, or in test mode.
    /// Example: index 37 with 30 clips gives null.
    /// </summary>
    public AudioClip GetSound(int soundIndex)
    {
        if (_instance != null)
        {
            if (soundIndex >= 0 && soundIndex < _instance.AllSounds.Length)
            {
                if (Game32Root.bTestMode == false)
                    return _instance.AllSounds[soundIndex];
            }
        }
        return null;
    }

    private int musicIndex;

    private AudioSource bgMusic;
    /// <summary>
    /// Plays the clip at musicIndex looping and keeps its source; DestroyBGMusic stops it, so call
    /// it only after PlayBGMusic.
    /// </summary>
    public void PlayBGMusic() {
        bgMusic = SoundPlayer.PlaySound(GetInstance.GetSound(musicIndex), true);
    }

    public void DestroyBGMusic() {
        bgMusic.Stop();
        bgMusic = null;
    }

    void OnDestroy()
    {
        _instance = null;
    }
}
}
