/*
 * Plays one-shot effects and manages six looping music channels that keep running silently and are
 * switched by muting. InitMusicChannel must be called first to create the channels. After that,
 * PlayMusic unmutes a channel, StopMusic mutes it, and SetMusicVol scales it against the volume
 * saved in local settings. ChangeBackMusicLevel starts a cross-fade between channels 0 and 1,
 * which Update advances one frame at a time. The waterfall methods swap channels 2 and 5 at the
 * same playback position and send a debug report instead of throwing if that fails.
 */
using UnityEngine;
namespace Game22
{
    public class SoundMgr : MonoBehaviour
    {
        public Game22Center m_GameCenter;
        public AudioClip[] Sounds;      //音效

        public AudioClip[] Music_BG;
        /// <summary>
        /// Filled by InitMusicChannel from Music_BG at the same index, so Music_BG needs at least
        /// six clips.
        /// </summary>
        private AudioSource[] m_Music = new AudioSource[6];      //0:一般賽道背景, 1:BONUS賽道背景, 2:瀑布, 3:bonus預告立牌聲, 4:BINGO動態手勢, 5:waterfull_weak

        private AudioSource m_Sound;      //音效

        #region 漸變音樂相關
        public int Playtime;        //漸變時間
        /// <summary>
        /// Set by ChangeBackMusicLevel; while it is 0, Update does nothing.
        /// </summary>
        private int _PlayState;     // 0:關閉 1:一般賽道背景 2:BONUS賽道背景
        private float _FadeSpeed;       //漸變速度
        private int _Timer;         //timer
        private int NowTimeSample;      //正在播放的樣本時間
        private int NowTimeSample_WaterFall;    //正在播放的樣本時間
        #endregion

        public void Update()
        {
            if (_PlayState == 0) return;

            #region 音樂漸變播放

            if (_PlayState == 1)        //從一般遊戲到bonus體驗
            {
                // Runs for Playtime frames, and AudioSource clamps each volume to the range 0 to
                // 1. Example: with a settings volume of 0.8 and Playtime 40, _FadeSpeed is 0.02.
                // Channel 1 then climbs from 0 to 0.8 over 40 frames while channel 0 falls.
                if (_Timer < Playtime)
                {
                    if (m_Music[0] != null)
                        m_Music[0].volume -= _FadeSpeed;      //逐漸變小聲

                    if (m_Music[1] != null)
                        m_Music[1].volume += _FadeSpeed;
                }
                else
                {
                    // The outgoing channel is muted rather than stopped, so it keeps its place and
                    // can be faded back in later.
                    StopMusic(0);
                    if (m_Music[1] != null)
                        m_Music[1].volume = GetLocalSettingVolume();        //第二條

                    _PlayState = 0;
                    _Timer = 0;
                }
                _Timer++;
            }
            else if (_PlayState == 2)    //從bonus到一般遊戲體驗
            {
                if (_Timer < Playtime)
                {
                    if (m_Music[0] != null)
                        m_Music[0].volume += _FadeSpeed;      //逐漸變大聲

                    if (m_Music[1] != null)
                        m_Music[1].volume -= _FadeSpeed;
                }
                else
                {
                    if (m_Music[0] != null)
                        m_Music[0].volume = GetLocalSettingVolume();      // 第一條

                    StopMusic(1);
                    _PlayState = 0;
                    _Timer = 0;
                }
                _Timer++;
            }

            #endregion
        }

        /// <summary>
        /// 初始化音樂頻道
        /// </summary>
        public void InitMusicChannel()
        {
            for (int i = 0; i < m_Music.Length; i++)
            {
                if (m_Music[i] == null)
                {
                    // A channel is created only when missing; existing channels are reused,
                    // rewound and muted.
                    m_Music[i] = SoundPlayer.PlaySound(Music_BG[i], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                }
                m_Music[i].timeSamples = 0;
                m_Music[i].mute = true;
            }
            _PlayState = 0;
        }

        /// <summary>
        /// 放音樂
        /// </summary>
        /// <param name="audio_num"></param>
        public void PlaySound(int audio_num)
        {
            // Each call gets a new source from SoundPlayer, and m_Sound keeps only the latest one.
            m_Sound = SoundPlayer.PlaySound(Sounds[audio_num], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            m_Sound.timeSamples = 0;
        }

        /// <summary>
        /// 播放音樂,接上次中斷的部分
        /// </summary>
        /// <param name="audio_num"></param>
        public void PlayMusic(int audio_num, int _channel, bool _TimeReset = false)
        {
            // Without _TimeReset the channel resumes at its current position and keeps its
            // existing volume.
            if (m_Music[_channel] == null) return;


            m_Music[_channel].mute = false;
            if (_TimeReset)
            {
                NowTimeSample = 0;                                      //純粹只是起點
                m_Music[_channel].timeSamples = NowTimeSample;
                m_Music[_channel].volume = GetLocalSettingVolume();        //第一條放週期性背景音樂
            }
        }

        /// <summary>
        /// 停止音樂
        /// </summary>
        /// <param name="_channel"></param>
        public void StopMusic(int _channel)
        {
            if (m_Music[_channel] == null) return;
            // Muting an already muted channel is a no-op.
            if (m_Music[_channel].mute == true) return;


            m_Music[_channel].mute = true;
        }

        /// <summary>
        /// 調整音量(用大小來表示)
        /// </summary>
        /// <param name="_channel"></param>
        /// <param name="_volumeTimes"></param>
        public void SetMusicVol(int _channel, float _volumeTimes)
        {
            if (m_Music[_channel] == null) return;
            // _volumeTimes multiplies the settings volume; 0 silences the channel while leaving it
            // unmuted.
            m_Music[_channel].volume = GetLocalSettingVolume() * _volumeTimes;
        }

        /// <summary>
        /// 背景音樂轉換 主要用在播放前的非同步狀態
        /// </summary>
        /// <param name="_State"></param>
        public void ChangeBackMusicLevel(int _State)
        {
            if (m_Music[0] == null || m_Music[1] == null) return;       // 因為有限制狀態是雙音樂x2的情況才須播放。所以做防呆。
            if (_State == 1)
            {
                // State 1 requires channel 0 to be audible and state 2 requires it to be muted;
                // otherwise the method returns without starting a fade. Any other _State only
                // resets _Timer.
                if (m_Music[0].mute) return;
                NowTimeSample = m_Music[0].timeSamples;

                m_Music[1].mute = false;
                // The incoming channel copies the outgoing one's sample position, so the two
                // tracks stay in step during the fade.
                m_Music[1].timeSamples = NowTimeSample;
                SetMusicVol(1, 0);
                // If Playtime is 0 this gives infinity, but Update then finishes on its first
                // frame, because 0 < 0 fails, and sets the final volumes directly.
                _FadeSpeed = GetLocalSettingVolume() / Playtime;
                _PlayState = 1;

            }
            else if (_State == 2)
            {
                if (!m_Music[0].mute) return;

                NowTimeSample = m_Music[1].timeSamples;

                m_Music[0].mute = false;
                m_Music[0].timeSamples = NowTimeSample;
                SetMusicVol(0, 0);
                _FadeSpeed = GetLocalSettingVolume() / Playtime;
                _PlayState = 2;
            }
            _Timer = 0;
        }

        /// <summary>
        /// 播放瀑布強風噪
        /// </summary>
        public void WaterFallMusic_Weak()
        {
            // Acts only when channel 5 exists and is muted, so repeated calls do nothing.
            if (m_Music[5] == null) return;
            if (!m_Music[5].mute) return;

            try
            {
                // If channel 2 is missing, this first read throws before any channel changes, and
                // the catch reports it.
                NowTimeSample_WaterFall = m_Music[2].timeSamples;
                m_Music[5].mute = false;
                m_Music[5].timeSamples = NowTimeSample_WaterFall;
                StopMusic(2);
            }
            catch (System.Exception ex)
            {
                // The report carries the URI-escaped player name, the machine number, which of
                // channels 0 to 4 exist, and the exception text.
                string logString = "Game22 WaterFallMusic_Weak ,PlayName:" + System.Uri.EscapeDataString(Lobby.BasicInfo.playerName);
                string debugLog = "MachineNumber: " + Game22Center.GetInstance.m_GameControl.machineNo;
                string stateLog = "m_Music[0]: " + ((m_Music[0] != null) ? "Y" : "N");
                stateLog += ", m_Music[1]: " + ((m_Music[1] != null) ? "Y" : "N");
                stateLog += ", m_Music[2]: " + ((m_Music[2] != null) ? "Y" : "N");
                stateLog += ", m_Music[3]: " + ((m_Music[3] != null) ? "Y" : "N");
                stateLog += ", m_Music[4]: " + ((m_Music[4] != null) ? "Y" : "N");
                stateLog += ", Error: " + ex.ToString();

                ErrorReport.SendDebugLog(logString, debugLog, stateLog, null);

            }

            
            
        }

        /// <summary>
        /// 恢復正常風速
        /// </summary>
        public void WaterFallMusic_Normal()
        {
            if (m_Music[2] == null) return;
            if (!m_Music[2].mute) return;
            try
            {
                NowTimeSample_WaterFall = m_Music[5].timeSamples;
                m_Music[2].mute = false;
                m_Music[2].timeSamples = NowTimeSample_WaterFall;
                StopMusic(5);
            }
            catch (System.Exception ex)
            {
                // Builds the same report as WaterFallMusic_Weak, with the same text.
                string logString = "Game22 WaterFallMusic_Weak ,PlayName:" + System.Uri.EscapeDataString(Lobby.BasicInfo.playerName);
                string debugLog = "MachineNumber: " + Game22Center.GetInstance.m_GameControl.machineNo;
                string stateLog = "m_Music[0]: " + ((m_Music[0] != null) ? "Y" : "N");
                stateLog += ", m_Music[1]: " + ((m_Music[1] != null) ? "Y" : "N");
                stateLog += ", m_Music[2]: " + ((m_Music[2] != null) ? "Y" : "N");
                stateLog += ", m_Music[3]: " + ((m_Music[3] != null) ? "Y" : "N");
                stateLog += ", m_Music[4]: " + ((m_Music[4] != null) ? "Y" : "N");
                stateLog += ", Error: " + ex.ToString();

                ErrorReport.SendDebugLog(logString, debugLog, stateLog, null);
            }
        }

        /// <summary>
        /// 取得本地端存的音量
        /// </summary>
        /// <returns></returns>
        private float GetLocalSettingVolume()
        {
            // Settings are loaded on every call, so a changed volume applies at the next call that
            // reads it.
            return Utility.Settings.LoadSettings().soundVolume;
        }

        public void MuteAll()
        {
            // Mutes every existing channel but leaves _PlayState as it is. A running cross-fade
            // keeps changing volumes, and its end step sets a volume without unmuting, so the
            // channels stay silent.
            for (int i = 0; i < m_Music.Length; i++)
            {
                if (m_Music[i] != null) 
                    m_Music[i].mute = true;
            }
        }
    }
}
