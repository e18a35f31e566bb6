/*
 * Plays one-shot sounds and looping music through SoundPlayer, taking clips from the Sounds array
 * by the static index constants. Each looping AudioSource is kept in one of ten numbered channel
 * slots. Update runs a volume-fade state machine only while m_isBGMPlayFadeState is set. In that
 * machine it either crossfades channels 2 and 3 (NGBGMFadeIn and NGBGMFadeOut) or fades the
 * channels listed in m_arrFadeBGMIdx (FadeIn and FadeOut). SetBGMFade and SetMusicVolByPrize start
 * those fades, while Awake and OnDestroy set and clear the shared m_Instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Talvitix
{
    public class SoundMgr : MonoBehaviour
    {
        public enum enuBGMFadeStep
        {
            Idle = 0,
            NGBGMFadeIn = 1,
            NGBGMFadeOut = 2,
            FadeIn = 3,
            FadeOut = 4,
        }

        /// <summary>
        /// Clip table indexed by the Index_ constants below, so its order must match them.
        /// </summary>
        public AudioClip[] Sounds;

        /// <summary>
        /// Set in Awake and cleared in OnDestroy; with more than one instance, the last one to wake
        /// is stored.
        /// </summary>
        public static SoundMgr m_Instance;
        public static int Index_NGBgm1 = 0;
        public static int Index_NGBgm2 = 1;
        public static int Index_FGBgm = 2;
        public static int Index_NGGet = 3;
        public static int Index_NGGold1 = 4;
        public static int Index_NGGold2 = 5;
        public static int Index_NGRoll = 6;
        public static int Index_NGStop = 7;
        public static int Index_NGPrize01 = 8;
        public static int Index_NGPrize02 = 9;
        public static int Index_NGNum = 10;
        public static int Index_NGNum02 = 11;
        public static int Index_NGYouWin = 12;
        public static int Index_NGFrame = 13;
        public static int Index_NGFChange = 14;
        public static int Index_NGFWild = 15;
        public static int Index_NGFWildStop = 16;
        public static int Index_NGFWildFail = 17;//wild失敗的時候announce shutting !
        public static int Index_FGFrame = 18;
        public static int Index_NGStone = 19;
        public static int Index_NGStoneOff = 20;
        public static int Index_FGInto = 21;
        public static int Index_FGNumber = 22;
        public static int Index_FGGameOver = 23;

        /// <summary>
        /// Channel slots 0 to 9 for looping music; a channel outside that range throws.
        /// </summary>
        private AudioSource[] m_LoopSounds = new AudioSource[10];

        /// <summary>
        /// Seconds each fade takes; Update divides elapsed time by this.
        /// </summary>
        [SerializeField]
        private float m_fFadeTime = 1f;

        /// <summary>
        /// Seconds to wait before the crossfade toward channel 2 begins.
        /// </summary>
        private float WAIT_BMG0_FADEIN_TIME = 30f;

        private float m_fWaitFadeInTime;                    // 暫存要延遲fadein多久, 通常是 WAIT_FADEIN_TIME
        public enuBGMFadeStep m_BGMFadeState;               // BGM切換狀態控制
        private bool m_isBGMPlayFadeState = false;          // 是否有播開始播放的狀態進行中
        private float m_fTick = 0;                          // 走時間

        private void Update()
        {
            if (m_isBGMPlayFadeState == false)
            {
                // 不需要執行Bgm Player的戲數
                return;
            }

            // 1. 是否在等NG bgm 的 fadein, 如果有的話, 就計秒
            if (m_BGMFadeState == enuBGMFadeStep.NGBGMFadeOut && m_fWaitFadeInTime > 0f)
            {
                // The countdown leaves m_fTick where SetBGMFade put it, so when the state flips,
                // the crossfade starts from zero.
                m_fWaitFadeInTime -= Time.deltaTime;
                if (m_fWaitFadeInTime <= 0f)
                {
                    //切換狀態
                    m_BGMFadeState = enuBGMFadeStep.NGBGMFadeIn;
                }
            }
            else
            {
                // Example with m_fFadeTime 1: after 0.25 s fVolume is 0.25, and Mathf.Lerp clamps
                // it so it never exceeds 1.
                m_fTick += Time.deltaTime;
                float fTime = m_fTick / m_fFadeTime;

                float fVolume = Mathf.Lerp(0f, 1f, fTime);
                if (m_BGMFadeState == enuBGMFadeStep.NGBGMFadeIn || m_BGMFadeState == enuBGMFadeStep.NGBGMFadeOut)
                {
                    // On the finishing frame both channels get exact end values and the flag
                    // drops, so Update does nothing until a new fade starts.
                    if (fTime >= 1f)
                    {
                        if (m_BGMFadeState == enuBGMFadeStep.NGBGMFadeIn)
                        {
                            //結束轉換, 設定正常值
                            SetMusicVol(2, 1f);
                            SetMusicVol(3, 0f);
                        }
                        else
                        {
                            //結束轉換, 設定正常值
                            SetMusicVol(2, 0f);
                            SetMusicVol(3, 1f);
                        }

                        m_isBGMPlayFadeState = false;
                        return;
                    }
                  
                    // 依需求淡出淡出時的值        
                    if (m_BGMFadeState == enuBGMFadeStep.NGBGMFadeIn)
                    {
                        // NGBGMFadeIn raises channel 2 and lowers channel 3; NGBGMFadeOut does the
                        // reverse.
                        SetMusicVol(2, fVolume);
                        SetMusicVol(3, (1f - fVolume));
                    }
                    else
                    {
                        SetMusicVol(2, (1f - fVolume));
                        SetMusicVol(3, fVolume);
                    }
                }
                else if (m_BGMFadeState == enuBGMFadeStep.FadeIn || m_BGMFadeState == enuBGMFadeStep.FadeOut)
                {
                    // Captured so every listed channel gets the same end volume, even though the
                    // state changes while the first one finishes.
                    enuBGMFadeStep eStartStep = m_BGMFadeState;
                    for (int index = 0; index < m_arrFadeBGMIdx.Count; ++index)
                    {
                        if (fTime >= 1f)
                        {
                            if (eStartStep == enuBGMFadeStep.FadeIn)
                            {
                                //結束轉換, 設定正常值
                                SetMusicVol(m_arrFadeBGMIdx[index], 1f);
                                //切換下一個狀態
                                m_BGMFadeState = enuBGMFadeStep.NGBGMFadeOut;
                            }
                            else
                            {
                                //結束轉換, 設定正常值
                                SetMusicVol(m_arrFadeBGMIdx[index], 0f);
                                //切換下一個狀態
                                m_BGMFadeState = enuBGMFadeStep.NGBGMFadeIn;
                            }

                            // A finished FadeIn or FadeOut halts Update; the switched state is
                            // what the next SetBGMFade call compares against.
                            m_isBGMPlayFadeState = false;

                            if (index >= m_arrFadeBGMIdx.Count)
                            {
                                return;
                            }
                        }
                        else
                        {
                            if (m_BGMFadeState == enuBGMFadeStep.FadeIn)
                            {
                                SetMusicVol(m_arrFadeBGMIdx[index], fVolume);
                            }
                            else
                            {
                                SetMusicVol(m_arrFadeBGMIdx[index], (1f - fVolume));
                            }
                        }
                    }
                }
            }
        }

        /// <summary> 切換背景音樂</summary>
        public void SetBGMFade(enuBGMFadeStep _eFadeStep, int _iIdx1 = -1, int _iIdx2 = -1)
        {
            // Requesting a crossfade state that is already held does not restart Update's fade;
            // FadeIn and FadeOut always run, even when repeated.
            if ((m_BGMFadeState == _eFadeStep && (m_BGMFadeState != enuBGMFadeStep.FadeIn && m_BGMFadeState != enuBGMFadeStep.FadeOut)))
            {
                m_isBGMPlayFadeState = false;
            }
            else
            {
                m_isBGMPlayFadeState = true; 
            }
          

            // NGBGMFadeIn does not set the state here; it arms the wait, and Update flips the
            // state once the wait runs out.
            if (_eFadeStep == enuBGMFadeStep.NGBGMFadeIn)
            {
                // 此時是指要切換 NGBgm0 bgm的時候
                // 這時先記錄要延遲多久才開啟, 不然一交換就沒效果了
                // 然後下個狀態前面計秒到, 才會開始切換 FadeIn bgm (這指的是前面用NGBgm0開頭的bgm)
                m_fWaitFadeInTime = WAIT_BMG0_FADEIN_TIME;
            }
            else
            {
                m_BGMFadeState = _eFadeStep;
                m_fWaitFadeInTime = 0f;

                if (_eFadeStep == enuBGMFadeStep.FadeIn || _eFadeStep == enuBGMFadeStep.FadeOut)
                {
                    // 因為原來soundPlayer.lua寫的是兩首曲子交互FadeIn & FadeOut
                    // 所以為了共存,在原有兩個聲音交互外,多一個自定義可以FadeIn & FadeOu的聲音
                    m_arrFadeBGMIdx.Clear();

                    // 參數可給外部適用兩個聲音交互FadeIn & FadeOut
                    if (_iIdx1 != -1)
                    {
                        // Either index may be left at -1 to fade a single channel; with both at -1
                        // the list is empty and no channel changes.
                        m_arrFadeBGMIdx.Add(_iIdx1);
                    }

                    if (_iIdx2 != -1)
                    {
                        m_arrFadeBGMIdx.Add(_iIdx2);
                    }
                }
            }

            // Every request restarts the fade timer from zero.
            m_fTick = 0f;
        }

        /// <summary>
        /// One-shot sound whose returned source is not kept.
        /// </summary>
        public void PlaySound(int audio_num, float _fdelay = 0, float _fVolume = 1.0f)
        {
            AudioSource source = SoundPlayer.PlaySound(Sounds[audio_num], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, _fdelay, _fVolume);
        }

        /// <summary>
        /// Same as PlaySound without a volume argument, but it returns the source so the caller can
        /// stop or adjust it.
        /// </summary>
        public AudioSource PlaySound_Get(int audio_num,float _fdelay = 0f)
        {
            AudioSource source = SoundPlayer.PlaySound(Sounds[audio_num], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, _fdelay);
            return source;
        }

        /// <summary>
        /// 跑主體背景音樂
        /// 秒落幣時 稍微下降音量
        /// </summary>
        int index_i = 0;
        /// <summary>
        /// Stores the looping source in the channel slot, replacing any stored reference. The
        /// fading call passes neither _fdelay nor _fVolume.
        /// </summary>
        public void PlayMusic(int audio_num, int _channel, bool _isFade = true,float _fdelay = 0f,float _fVolume = 1)
        {
            if(_isFade)
            {
                m_LoopSounds[_channel] = SoundPlayer.PlaySound(Sounds[audio_num], true, SoundPlayer.FadeType.In, SoundPlayer.SoundType.Sound);
            }
            else
            {
                m_LoopSounds[_channel] = SoundPlayer.PlaySound(Sounds[audio_num], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, _fdelay,_fVolume);
            }
        }

        /// <summary> 停止背景音樂，預設淡出</summary>
        public void StopMusic(int _channel, bool _isFade = true)
        {
            // An empty slot makes this return early, so a second stop on the same channel does
            // nothing.
            if (m_LoopSounds[_channel] == null)
            {
                return;
            }

            if (_isFade)
            {
                // The slot is cleared at once while SoundPlayer fades the source out over one
                // second.
                AudioSource source = SoundPlayer.PlaySoundFadeOut(m_LoopSounds[_channel], 1.0f);
                m_LoopSounds[_channel] = null;
            }
            else
            {
                m_LoopSounds[_channel].Stop();
                m_LoopSounds[_channel] = null;
            }
        }

        /// <summary>
        /// Empty slots are skipped, so fades over unfilled channels change nothing.
        /// </summary>
        public void SetMusicVol(int _channel, float _volumeTimes)
        {
            if (m_LoopSounds[_channel] == null)
            {
                return;
            }
            SoundPlayer.SetSoundVolumn(m_LoopSounds[_channel], _volumeTimes);
        }

        public void SetFadeCount(int _fadeCount)
        {
            SoundPlayer.SetFadeCount(_fadeCount);
        }

        private float GetLocalSettingVolume()
        {
            // Reads the sound volume from XMain's local settings.
            return XMain.instance.localSetting.soundVolume;
        }

        int SetIndex = 0;
        /// <summary>
        /// 重設聲音，（我在場景跳轉的時候重置所有背景音樂）
        /// </summary>
        public void StopAll()
        {
            // Stops every filled slot but keeps the references, unlike StopMusic.
            for (SetIndex = 0; SetIndex < m_LoopSounds.Length; SetIndex++)
            {
                if (m_LoopSounds[SetIndex] != null)
                {
                    m_LoopSounds[SetIndex].Stop();
                }
            }
            // Only the state is reset; the fade flag, timers and channel list keep their values.
            m_BGMFadeState = enuBGMFadeStep.Idle;
        }

        /// <summary>
        /// 根據獎項判盤48幣數量調整音樂
        /// </summary>
        public void SetMusicVolByPrize(bool _isRunFreeGame, float _volumeTimes)
        {
            // A multiplier of exactly 1 fades in channel 4 in free game, or channel 3 otherwise.
            // m_fTick starts at 0.5, so with a 1-second fade time the volume begins at half. Any
            // other multiplier is applied to that channel at once.
            if (_volumeTimes == 1)
            {
                m_isBGMPlayFadeState = true;
                m_BGMFadeState = enuBGMFadeStep.FadeIn;
                m_arrFadeBGMIdx.Clear();
                m_arrFadeBGMIdx.Add(_isRunFreeGame ? 4 : 3);
                m_fTick = 0.5f;
            }
            else
            {
                int _index = (_isRunFreeGame ? 4 : 3);
                SetMusicVol(_index, _volumeTimes);
            }
        }

        /// <summary>
        /// Channels faded by the FadeIn and FadeOut states, rebuilt by SetBGMFade and
        /// SetMusicVolByPrize.
        /// </summary>
        private List<int> m_arrFadeBGMIdx = new List<int>();

        void OnDestroy()
        {
            m_Instance = null;
        }

        public void Awake()
        {
            m_Instance = this;
        }
    }
}
