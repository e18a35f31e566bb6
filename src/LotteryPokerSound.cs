/*
 * Plays the lottery-poker sound effects and music through a static m_Instance that other scripts
 * call. PlaySound fires one-shot clips, PlayMusic loops a clip on one of two channels and replaces
 * what is playing there, and StopMusic stops a channel and forgets its source. Destroying the
 * object stops both channels.
 */
using UnityEngine;

public class LotteryPokerSound : MonoBehaviour {
	#region Singleton
	public static LotteryPokerSound m_Instance = null;
    #endregion

    #region Public Member
	[SerializeField]
	public AudioClip[] m_Sounds;
	#endregion

	#region Private Member
	private AudioSource[] m_Music = new AudioSource[2];
	#endregion

	#region Function
	private void Awake()
	{
		// GetComponent on its own type returns this component; the most recent Awake owns
		// m_Instance.
		m_Instance = GetComponent<LotteryPokerSound>();
    }


    public void PlaySound(int Index)
    {
        // An empty clip slot is silently skipped.
        if (m_Sounds[Index] != null)
            SoundPlayer.PlaySound(m_Sounds[Index]);
    }

    public void PlayMusic(int Index, int Channel , bool FadeIn = false)
    {
        if (m_Sounds[Index] != null)
        {
            // Stops the channel's previous loop first, so it is not left playing without a
            // reference.
            StopMusic(Channel);
            m_Music[Channel] = SoundPlayer.PlaySound(m_Sounds[Index], true, FadeIn ? SoundPlayer.FadeType.In : SoundPlayer.FadeType.None);
        }
    }

    public void StopMusic(int Channel)
    {
        // Channels past the two slots, 0 and 1, are ignored here.
        if (Channel >= m_Music.Length)
			return;
        if (m_Music[Channel] != null)
        {
            m_Music[Channel].Stop();
            m_Music[Channel] = null;
        }
    }

    private void OnDestroy()
    {
		// Clears the static reference, unless a newer instance holds it, so later calls fail
		// instead of using a destroyed object.
		if (m_Instance == this)
			m_Instance = null;
		for(int i = 0; i < m_Music.Length; i++)
        {
			if(m_Music[i] != null)
            {
				m_Music[i].Stop();
				m_Music[i] = null;
            }
        }
    }
	#endregion
}
