/*
 * Plays game sounds by enum value. Each SoundType is cast to an int and used as an index into a
 * clip array. That array is either the inspector-assigned Sounds or, when IsExternalFile is set,
 * ExternalSounds, which is loaded from .ogg files named after those clips. One-shot sounds go
 * straight to SoundPlayer. Looping music is kept per channel in m_LoopSounds so it can later be
 * faded, stopped or re-volumed. setLoopSoundCount has to run before any channel call, because the
 * channel array is created only there.
 */
using UnityEngine;

namespace Game70
{
 public class SoundMgr : MonoBehaviour {
  //主要音效
  public enum SoundType
  {
	  DOG =0,
	  COW,
	  ZEBRA,
	  CROCODILE,
	  LION,
	  VULTURE,
  	  GIRAFFE,
      LINK_LOW,
	  LINK_HIGH,
      COIN_COLLECT,
      COIN_COUNT,
      STOP,
	  SPIN,
	  BGM,
      GOLD1,
      GOLD2,
      GET_GOLD
  };
  private bool IsExternalFile = false;

  public AudioClip[] Sounds;
  /// <summary>
  /// Filled in the same order as Sounds, so an enum value selects the matching external clip.
  /// </summary>
  private AudioClip[] ExternalSounds;
  private AudioSource[] m_LoopSounds;
  private int LoadIndex;
  private int SetIndex;
  public void Awake()
  {
    if (this.IsExternalFile)
    {
      InitTestSound();
    }
  }

  /// <summary>
  /// Valid channels are 0 to Count−1; calling this again drops the references to any sources
  /// already stored.
  /// </summary>
  public void setLoopSoundCount(int Count) {
    m_LoopSounds = new AudioSource[Count];
  }

  private void InitTestSound()
  {
    this.ExternalSounds = new AudioClip[this.Sounds.Length];
    // LoadIndex restarts at 0 and each load writes the next slot, so ExternalSounds[i] holds the
    // file for Sounds[i].
    this.LoadIndex = 0;
    for (int i = 0; i < this.Sounds.Length; i++)
    {
      TestSoundLoad("/Sounds/" + this.Sounds[i].name + ".ogg");
    }
  }

  private void TestSoundLoad(string name)
  {
    string file_path = "file://" + Utility.RentetiaUtility.GetDocFileName(name);
    WWW www = new WWW(file_path);
    // The empty loop waits for the request inside this call, so every file is loaded before Awake
    // returns.
    while (!www.isDone) { }
    this.ExternalSounds[this.LoadIndex] = www.GetAudioClip(true, false);
    this.LoadIndex++;
  }

  //撥放音樂2
  public void PlaySound(SoundType audio_num)
  {
    if (this.IsExternalFile)
    {
      AudioSource m_AudioSource = SoundPlayer.PlaySound(this.ExternalSounds[(int)audio_num], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
    }
    else
    {
      AudioSource m_AudioSource = SoundPlayer.PlaySound(this.Sounds[(int)audio_num], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
    }
  }

  /// <summary>
  /// Same as PlaySound but returns the AudioSource, so the caller can adjust or stop that one
  /// sound.
  /// </summary>
  public AudioSource PlaySound_Get(SoundType audio_num)
  {
    if (this.IsExternalFile)
    {
      return SoundPlayer.PlaySound(this.ExternalSounds[(int)audio_num], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
    }
    else
    {
      return SoundPlayer.PlaySound(this.Sounds[(int)audio_num], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
    }
  }

  public void PlayMusic(SoundType audio_num, int _channel, bool _isFade = true)
  {
    if (this.IsExternalFile)
    {
      if (_isFade == true)
      {
        // Whatever the slot held is overwritten, so call StopMusic first to end an earlier loop on
        // the same channel.
        m_LoopSounds[_channel] = SoundPlayer.PlaySound(this.ExternalSounds[(int)audio_num], true, SoundPlayer.FadeType.In, SoundPlayer.SoundType.Sound);
      }
      else
      {
        m_LoopSounds[_channel] = SoundPlayer.PlaySound(this.ExternalSounds[(int)audio_num], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
      }
    }
    else
    {
      if (_isFade == true)
      {
        m_LoopSounds[_channel] = SoundPlayer.PlaySound(this.Sounds[(int)audio_num], true, SoundPlayer.FadeType.In, SoundPlayer.SoundType.Sound);
      }
      else
      {
        m_LoopSounds[_channel] = SoundPlayer.PlaySound(this.Sounds[(int)audio_num], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
      }
    }
  }

  public void StopMusic(int _channel ,bool _isFade = true) {
    // An empty channel is a no-op, so stopping the same channel twice does nothing the second
    // time.
    if (m_LoopSounds[_channel] == null) {
      return;
    }
    if (_isFade == true)
    {
      SoundPlayer.PlaySoundFadeOut(m_LoopSounds[_channel]);
      // Clearing the slot after handing the source to the fade-out keeps later StopMusic calls
      // from acting on it again.
      m_LoopSounds[_channel] = null;
    }
    else {
      m_LoopSounds[_channel].Stop();
      m_LoopSounds[_channel] = null;
    }
}

  public void SetMusicVol(int _channel, float _volumeTimes)
  {
    // Volume is the user's setting scaled by the factor, e.g. a setting of 0.8 with _volumeTimes
    // 0.5 gives 0.4; the channel must currently hold a source.
    m_LoopSounds[_channel].volume = GetLocalSettingVolume() * _volumeTimes;
  }

  private float GetLocalSettingVolume()
  {
    return XMain.instance.localSetting.soundVolume;
  }

  //停止音樂
  public void StopAll()
  {
    // This only stops the sources; the slots keep their references, so a later StopMusic on a
    // channel still finds them.
    for (SetIndex = 0; SetIndex < m_LoopSounds.Length; SetIndex++)
    {
      if (m_LoopSounds[SetIndex] != null)
      {
        m_LoopSounds[SetIndex].Stop();
      }
    }
  }
 }
}
