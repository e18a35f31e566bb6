using UnityEngine;

namespace Game10{
public class SoundMgr : MonoBehaviour {
	
	/// <summary>
	/// 音量管理 与 音乐播放的类
	/// </summary>
	
	// 唯一实例化对象
	public static SoundMgr m_Instance = null;

	// 现有音乐
	public AudioClip ngBgm; // 背景音乐
	public AudioClip ngStart;//开始按钮按下
	public AudioClip ngRoll1;
	public AudioClip ngRoll2;
	public AudioClip ngStop;
	public AudioClip ngIcon;
	public AudioClip ngGold1;
	public AudioClip ngGold2;
	public AudioClip bgInto;//激活bonus
	public AudioClip bgBgm;//bonus 背景音乐
	public AudioClip bgOut;
	public AudioClip ngLine1;
	public AudioClip ngLine2;
	public AudioClip ngLine3;
	public AudioClip ngLine4;
	public AudioClip ngPane;
	public AudioClip ngGet;//点击获得奖励模拟器数字
	public AudioClip ngNumber;//普通模式数字滚动
	public AudioClip bgInto1;//选择进入sloth
	public AudioClip bgRune;//上面runes开始滚动
	public AudioClip bgFlower;//得分（也就是飞来飞去的跳伞）

	
	// 管理器
	private UnityEngine.AudioSource[] m_Music = new UnityEngine.AudioSource[5];

	private void Awake()
	{
		// The last SoundMgr to wake becomes the shared instance.
		m_Instance = this.GetComponent<SoundMgr>();
	}
	
	/// <summary>
	/// 方法 播放一段音乐
	/// </summary>
	/// <param name="audio"></param>
	public void PlaySound(AudioClip audio)
	{
		// One-shot effect: the returned source is not kept, so StopMusic cannot stop it.
		AudioSource source = SoundPlayer.PlaySound(audio, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f);
	}
	
	/// <summary>
	/// 方法 播放一段音乐 根据id
	/// </summary>
	/// <param name="audio"></param>
	public void PlayMusic(AudioClip audio, int channel = 1)
	{
		// Channel must be 0 to 4; a new loop on a busy channel stops the stored source before
		// replacing it.
		StopMusic(channel);
		m_Music[channel] = SoundPlayer.PlaySound(audio, true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f);
	}
	
	/// <summary>
	/// 方法 停止一段音乐
	/// </summary>
	/// <param name="channel"></param>
	public void StopMusic(int channel = 1)
	{
		// Channels past the end of m_Music are ignored, but a negative channel is not checked and
		// would throw.
		if (channel >= m_Music.Length) return;
		if (m_Music[channel] != null)
		{
			m_Music[channel].Stop();
			m_Music[channel] = null;
		}
	}

	void OnDestroy()
	{
		// Clear the shared instance first so nothing reaches a destroyed manager, then stop every
		// looping channel.
		m_Instance = null;
		for (int i = 0; i < m_Music.Length; i++ )
		{
			if (m_Music[i] != null)
			{
				m_Music[i].Stop();
				m_Music[i] = null;
			}
		}
	}
}
}
