/*
 * Plays effects and one looping background track from the AllSounds array by index. The scene
 * component sets itself as the static instance in Awake and clears it in OnDestroy, and GetSound
 * reads clips from that instance. PlaySound_BG records the current track index in m_iNowSoundBG,
 * so requesting the same index again does nothing. The stop methods reset that index to -1, so the
 * next request plays again.
 */
using UnityEngine;

namespace Game76
{
/// <summary>
/// 遊戲音效管理
/// </summary>
public class SoundManager : MonoBehaviour {

    public AudioClip[] AllSounds;

    private AudioSource m_soundBG;
	/// <summary>
	/// Index of the playing background clip, or -1 when none is playing.
	/// </summary>
	private int m_iNowSoundBG = -1 ;
  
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
        // Each Awake overwrites the instance, so the most recently awakened manager is the one
        // GetSound reads.
        _instance = this;
    }

    /// <summary>
    /// 播放音效(無BGM)
    /// </summary>
    public void PlayFxSound(int index)
    {
        SoundPlayer.PlaySound(GetSound(index));
    }
    
    /// <summary>
    /// 依照遊戲音效編號取得對應音效
    /// </summary>
    public AudioClip GetSound(int soundIndex)
    {
        if (_instance != null)
        {
			// Out-of-range indices return null instead of throwing, for example -1 or
			// AllSounds.Length.
			if(soundIndex > -1 && soundIndex < _instance.AllSounds.Length)
			{
            	return _instance.AllSounds[soundIndex];
			}
        }
        return null;
    }

    /// <summary>
    /// 播放背景音軌
    /// </summary>
    public void PlaySound_BG(int index, bool bFadeIn = true)
    {
        if (AllSounds == null)
            return;
        if (AllSounds[index] == null)
            return;
        // Requesting the track that is already playing is a no-op, so the track does not restart.
        if (m_iNowSoundBG == index)
            return;

        // With fade-in, the old source fades out over 1 second while the new clip fades in.
        // Otherwise the old source stops at once before the new clip starts.
        if (bFadeIn)
        {
            if (m_soundBG != null)
            {
                SoundPlayer.PlaySoundFadeOut(m_soundBG, 1.0f);
            }
            m_soundBG = SoundPlayer.PlaySound(AllSounds[index], true, SoundPlayer.FadeType.In);
        }
        else
        {
            StopSound_BG();
            m_soundBG = SoundPlayer.PlaySound(AllSounds[index], true);
        }
        m_iNowSoundBG = index;
    }

	/// <summary>
	/// 漸弱停止背景音軌
	/// </summary>
	public void StopSonud_BGFadeOut()
	{
		if (m_soundBG != null)
        {
			SoundPlayer.PlaySoundFadeOut(m_soundBG, 1.0f);
			m_soundBG = null; 
		}
		m_iNowSoundBG = -1;
	}

    public void StopSound_BG()
    {
        if (m_soundBG != null)
        {
            m_soundBG.Stop();
            m_soundBG = null; 
        }
		m_iNowSoundBG = -1;
    }

	void OnDestroy()
    {
        if (m_soundBG != null)
        {
            m_soundBG.Stop();
            m_soundBG = null;
        }

        _instance = null;
    }
   
}
}
