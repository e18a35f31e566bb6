/*
 * Plays sound clips, keeps looping sounds in numbered channel slots, and holds plain result data
 * for the main and free games. SoundManager is used through one shared instance: Awake stores it,
 * OnDestroy clears it and stops every loop, and GetInstance creates one with new if none is
 * stored. PlayLoop records the source that SoundPlayer returns so StopLoop can end it later.
 */
using UnityEngine;

namespace Dalnetro
{

    public class SoundManager : MonoBehaviour
    {
        public AudioClip[] m_AllSounds;

        public bool m_bTestSound = false;

        System.Collections.Generic.List<AudioClip> m_AllMusic = new System.Collections.Generic.List<AudioClip>();

        /// <summary>
        /// Slots for channels 0 to 14. PlayLoop throws IndexOutOfRangeException for channel 15 or
        /// more, while StopLoop returns without doing anything.
        /// </summary>
        private AudioSource[] loopMusic = new AudioSource[15];

        private static SoundManager m_instance = null;

        public static SoundManager GetInstance
        {
            get
            {
                if (null == m_instance)
                    m_instance = new SoundManager();

                return m_instance;
            }
        }

        void Awake()
        {
            m_instance = this;
        }

        public AudioSource PlayOnce(int index)
        {
            return SoundPlayer.PlaySound(GetSound(index), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }

        public AudioSource BGLoop(int index)
        {
            return SoundPlayer.PlaySound(GetSound(index), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }

        public float GetLocalSettingVolume()
        {
            return XMain.instance.localSetting.soundVolume;
        }

        /// <summary>
        /// Overwrites the slot without stopping a source already stored there. Call StopLoop on the
        /// channel first to end an earlier loop.
        /// </summary>
        public void PlayLoop(AudioClip audio, int channel)
        {
            loopMusic[channel] = SoundPlayer.PlaySound(audio, true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }

        public void StopLoop(int channel)
        {
            if (channel >= loopMusic.Length)
                return;

            if (loopMusic[channel] != null)
            {
                loopMusic[channel].Stop();
                loopMusic[channel] = null;
            }
        }

        public void CloseInfoSoundPlay()
        {
            AudioSource audioSource = SoundPlayer.PlaySound(Game59Main.instance.m_gameControlMgr.m_soundBtnCloseInfo, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }

        /// <summary>
        /// Returns null for a negative or too-large index, or when no instance is stored. Clips
        /// come from the stored instance's arrays.
        /// </summary>
        public AudioClip GetSound(int soundIndex)
        {
            if (m_instance != null && soundIndex >= 0 && soundIndex < m_instance.m_AllSounds.Length)
            {
                if (m_bTestSound == false)
                    return m_instance.m_AllSounds[soundIndex];
                else
                    return m_AllMusic[soundIndex];
            }
            return null;
        }

        void OnDestroy()
        {
            m_instance = null;

            for (int i = 0; i != loopMusic.Length; ++i)
            {
                if (loopMusic[i] != null)
                {
                    loopMusic[i].Stop();
                    loopMusic[i] = null;
                }
            }
        }
    }

    public class GameData
    {
        public int m_ifinalWinMoney;
        public int m_ifinalPlayerMoney;

        public bool m_bUnfinishedGame = true;
        public string m_sServerData = string.Empty;

        public long m_iMainGameWinMoney = 0;
        public long m_iFreeGameWinMoney = 0;
        public long m_iBonusGameWinMoney = 0;

        public bool m_bBG;
        public bool m_bFG;

        public int[] m_aryMainResult = new int[15];

        // 이번화면에서 상금이 있는 상황
        public System.Collections.Generic.List<LineData> m_listMainGameLineData = new System.Collections.Generic.List<LineData>();
        public int[] m_aryMainAllLineIndex;


        /// <summary>
        /// Builds a new array on each call, in list order, and keeps it in m_aryMainAllLineIndex as
        /// well as returning it.
        /// </summary>
        public int[] GetAllLineIndex()
        {
            m_aryMainAllLineIndex = new int[m_listMainGameLineData.Count];

            for (int i = 0; i < m_listMainGameLineData.Count; ++i)
                m_aryMainAllLineIndex[i] = m_listMainGameLineData[i].m_iLineIndex;

            return m_aryMainAllLineIndex;
        }

        public int GetSingleLineIndex(int index)
        {
            return m_listMainGameLineData[index].m_iLineIndex;
        }

        public int GetSingleLineIconCount(int index)
        {
            return m_listMainGameLineData[index].m_listIconIndex.Count;
        }
    }

    public class FreeGameData
    {
        long m_lFreeGameTotalMoney;

        public FreeGameMission m_currentFreeGameMission = new FreeGameMission();

        public System.Collections.Generic.List<FreeGameMission> m_freeGameMission = new System.Collections.Generic.List<FreeGameMission>();

        public System.Collections.Generic.List<int> m_freeGameAddTimes = new System.Collections.Generic.List<int>();

        /// <summary>
        /// Recomputes the sum over all missions. GetFreeGameTotalMoney returns only the last
        /// computed sum, so call this after missions change.
        /// </summary>
        public void SetFreeGameTotalMoney()
        {
            m_lFreeGameTotalMoney = 0;
            for (int i = 0; i < m_freeGameMission.Count; ++i)
                m_lFreeGameTotalMoney += m_freeGameMission[i].m_iFreeGameWinMoney;
        }
        public long GetFreeGameTotalMoney()
        {
            return m_lFreeGameTotalMoney;
        }
        /// <summary>
        /// m_freeGameAddTimes acts as a queue: this appends, GetFreeGameAddTimes reads the oldest
        /// entry, and RemoveAtFreeGameAddTimes drops it. Both of those throw
        /// ArgumentOutOfRangeException on an empty list.
        /// </summary>
        public void SetFreeGameAddTimes(int addTimes)
        {
            m_freeGameAddTimes.Add(addTimes);
        }
        public int GetFreeGameAddTimes()
        {
            return m_freeGameAddTimes[0];
        }
        public void RemoveAtFreeGameAddTimes()
        {
            m_freeGameAddTimes.RemoveAt(0);
        }
        public long GetFreeGameWinMoney()
        {
            return m_currentFreeGameMission.m_iFreeGameWinMoney;
        }
        public int[] GetAllLineIndex()
        {
            return m_currentFreeGameMission.GetAllLineIndex();
        }
        public int GetSingleLineIndex(int index)
        {
            return m_currentFreeGameMission.GetSingleLineIndex(index);
        }
        public int GetSingleLineIconCount(int index)
        {
            return m_currentFreeGameMission.GetSingleLineIconCount(index);
        }

    }
}
