/*
 * Keeps a static instance that plays one-shot sounds and looping music through SoundPlayer, using
 * five music channels that each hold at most one AudioSource. Starting music on a channel first
 * stops whatever that channel holds, and OnDestroy stops every channel and clears the instance.
 * With TestSound on, Awake replaces each assigned clip with an .ogg file loaded from the documents
 * folder.
 */
using UnityEngine;

namespace Evrolia{
public class SoundMgr : MonoBehaviour {

    public static SoundMgr m_Instance = null;

    public bool TestSound = false;

	// Use this for initialization
	void Awake () {
        m_Instance = GetComponent<SoundMgr>();
        if (TestSound)
        {
            string FileName = string.Empty;
            for (int i = 0; i < m_Sounds.Length;i++ ) 
            {
                // The file name is the first space-separated token of the clip's ToString text,
                // with ".ogg" appended.
                string[] sArray = m_Sounds[i].ToString().Split(' ');
                FileName = "file:///" + Utility.RentetiaUtility.GetDocFileName(sArray[0] + ".ogg");
                WWW www = new WWW(FileName);
                m_Sounds[i] = www.GetAudioClip(true, true);
            }
        }
	}

    public AudioClip[] m_Sounds;
    /// <summary>
    /// Exactly five channels, so valid channel numbers are 0 to 4.
    /// </summary>
    private AudioSource[] m_Music = new AudioSource[0x5];

    public void PlaySound(int audioIndex)
    {
        // An entry that is null or a destroyed clip is skipped silently.
        if (m_Sounds[audioIndex])
        {
            AudioSource source = SoundPlayer.PlaySound(m_Sounds[audioIndex], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
        }
    }

    public void PlayMusic(int audioIndex, int channel)
    {
        if (m_Sounds[audioIndex])
        {
            // Replacing a channel stops the source already playing on it.
            StopMusic(channel);
            m_Music[channel] = SoundPlayer.PlaySound(m_Sounds[audioIndex], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
        }
    }

    public void StopMusic(int channel)
    {
        // A channel of 5 or more is ignored instead of throwing.
        if (channel >= m_Music.Length)
            return;

        if (m_Music[channel] != null)
        {
            m_Music[channel].Stop();
            m_Music[channel] = null;
        }
    }

    void OnDestroy()
    {
        m_Instance = null;
        for (int i = 0; i < m_Music.Length; i++)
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
