/*
 * Holds the game's audio clips in one place and plays them through SoundPlayer; the instance is
 * kept in the static m_Instance, which is set in Awake and cleared in OnDestroy. One-shot effects
 * go through PlaySound. Looping music uses two channels, each with a playing flag that blocks a
 * second start; StopMusic, StopAllMusic and init clear these flags. Voice lines are tracked in a
 * single m_Voice source, and the voices list built in Awake decides which clips may not be
 * interrupted.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game64
{
    public class SoundMgr : MonoBehaviour
    {
        // 背景音樂
        public AudioClip ngBgm;
        public AudioClip DoubleBgm;

        // 按下下注按鈕
        public AudioClip ngBt;
        // 出現下注按鈕
        public AudioClip BtShow;
        // 關閉下注按鈕
        public AudioClip ngClose;

        // 玩家進場音效
        public AudioClip ngFront;
        // 玩家退場音效
        public AudioClip ngBack;

        // 搖奇異筆
        public AudioClip ngshake;
        // 奇異筆停止
        public AudioClip ngStop;

        // 筆筆掉落音效
        public AudioClip ngFront2;
        // 奇異筆出現音效
        public AudioClip ngOpen;
        // 筆筆被收藏
        public AudioClip nbBack2;

       // 籌碼秀出來
        public AudioClip chipshow;
        // 抽一個籌碼出來
        public AudioClip chip;
        // 搖下籌碼鈴音效
        public AudioClip chipBet;

        public AudioClip chiprecover;
        
        public AudioClip reciprocal;
        public AudioClip reciprocal0;
        
        public AudioClip betLight;

        // 勝利音效
        public AudioClip win;

        // 數字跑分
        public AudioClip ngNum;

        // 籌碼配發
        public AudioClip chipEruLes;
        public AudioClip chipEruLot;

        // 玩家秀出
        public AudioClip showplayer;
        public AudioClip recplayer;

        // 娃娃機進場
        public AudioClip enterBt;

        // 雙倍局全本
        public AudioClip DoubleBox;
        // 出現選項
        public AudioClip DoubleBt;
        // 按下進入
        public AudioClip getBt;
        // 給娃娃機rider遮住
        public AudioClip DoubleBoxGone;

        // 彈跳桿破掉聲音
        public AudioClip glass;
        // 彈跳掉落聲音
        public AudioClip drop;

        // 顏色軌道掉落顏色到機台
        public AudioClip colBt;
        // 轉輪軌道轉動
        public AudioClip radcolBt;

        // 雙倍局搖奇異筆
        public AudioClip DoubleShake;
        // 雙倍局開錯切色
        public AudioClip DoubleOpen;
        // 閉上雙倍局架子
        public AudioClip DoubleClose;
        // 開出
        public AudioClip DoublePrize1;
        public AudioClip DoublePrize2;

        // 雙倍局出去裡面
        public AudioClip DoubleOut;

        // ---------------  對白
        // 請然再接再厲兌換純真獎
        public AudioClip ready;

        // 顏色滾輪開出來
        public AudioClip colBtWin;

        // 搖下籌碼鈴
        public AudioClip win_double;

        public AudioClip win_single;

        // 請稍候下局在玩
        public AudioClip waitNext;

        // 請稍候新局開始
        public AudioClip waitNew;

        // 下一局搖速度變快
        public AudioClip shake;

        // 可以下注
        public AudioClip bet;

        // 36秒倒數
        public AudioClip count;

        // 下注封盤
        public AudioClip wait;

        // 下注失敗
        public AudioClip failBet;

        // 下注成功
        public AudioClip stopBet;

        // 每局開始時，機率詢問你要進入雙倍局
        public AudioClip askEnterDouble;

        // 雙倍局 猜顏色
        public AudioClip doubleColor;

        // 進入雙倍莊家起始動態
        public AudioClip doubleStart;

        // 白色勝利
        public AudioClip white;

        // 紅色勝利
        public AudioClip red;

        public AudioClip doubleNext;

        // 雙倍莊家結束
        public AudioClip gameover;

        /// <summary>
        /// Music sources for channels 0 and 1; a channel number outside 0 to 1 throws
        /// IndexOutOfRangeException in every method that takes one.
        /// </summary>
        private AudioSource[] m_Music = new AudioSource[2];

        /// <summary>
        /// Per-channel flag set by PlayMusic and cleared by StopMusic and init; while it is set,
        /// PlayMusic on that channel does nothing.
        /// </summary>
        private bool[] m_bPlayMusic = new bool[2];

        /// <summary>
        /// Voice clips that PlayVoice refuses to interrupt; any entries set in the inspector are
        /// replaced in Awake.
        /// </summary>
        public List<AudioClip> voices;
        private AudioSource m_Voice;
        private int i = 0;

        // 單一實體
        static public SoundMgr m_Instance = null;

        // =================
        private void Awake()
        {
            // Each new instance overwrites the static reference.
            m_Instance = this;

            // Rebuilt on every Awake from the seventeen dialogue clips below.
            voices.Clear();
            voices.Add(win_double);
            voices.Add(win_single);
            voices.Add(waitNext);
            voices.Add(waitNew);
            voices.Add(shake);
            voices.Add(bet);
            voices.Add(count);
            voices.Add(wait);
            voices.Add(failBet);
            voices.Add(stopBet);
            voices.Add(askEnterDouble);
            voices.Add(doubleColor);
            voices.Add(doubleStart);
            voices.Add(white);
            voices.Add(red);
            voices.Add(doubleNext);
            voices.Add(gameover);        
        }

        /// <summary>
        /// 播出並沒有link到影片的Music
        /// </summary>
        public void PlaySound(AudioClip audio)
        {
            // The returned source is not kept, so this sound cannot be stopped or muted through
            // this manager.
            AudioSource a = SoundPlayer.PlaySound(audio, false, SoundPlayer.FadeType.None);
        }

        /// <summary>
        /// 播出在影片內的Music
        /// </summary>
        public void PlayMusic(AudioClip audio, int channel, bool fadeIn, bool loop = true)
        {
            // 有在播放不用處理了，直接回傳
            if (m_bPlayMusic[channel])
                return;

            // The channel is marked as playing before its source is created; stopping the channel
            // clears the mark.
            m_bPlayMusic[channel] = true;

            // The flag chooses whether the music fades in; loop defaults to true for music.
            if (fadeIn)
                m_Music[channel] = SoundPlayer.PlaySound(audio, loop, SoundPlayer.FadeType.In);
            else
                m_Music[channel] = SoundPlayer.PlaySound(audio, loop, SoundPlayer.FadeType.None);
        }

        /// <summary>
        /// 設定靜音
        /// </summary>
        public void MuteMusic(AudioClip audio, int channel, bool mute)
        {
            // Only a channel marked as playing can be muted or unmuted. The source keeps its mute
            // state until it is changed here or StopAllMusic unmutes it.
            if (!m_bPlayMusic[channel])
                return;

            if (mute)
            {
                if (m_Music[channel] != null)
                    m_Music[channel].mute = true;
            }
            else
            {
                if (m_Music[channel] != null)
                    m_Music[channel].mute = false;
            }

        }

        /// <summary>
        /// 關掉 Music
        /// </summary>
        public void StopMusic(AudioClip audio, int channel, bool fadeOut)
        {
            // Stopping a channel that is not marked as playing does nothing.
            if (!m_bPlayMusic[channel])
                return;

            if (m_bPlayMusic[channel])
                m_bPlayMusic[channel] = false;

            // With fadeOut, SoundPlayer handles the fading and m_Music keeps the reference, so
            // StopAllMusic can still stop the source later. Without fadeOut, the source stops at
            // once and the reference is dropped.
            if (fadeOut)
            {
                if (m_Music[channel] != null)
                {
                    AudioSource a = SoundPlayer.PlaySoundFadeOut(m_Music[channel], 1f);
                }
            }
            else
            {
                if (m_Music[channel] != null)
                {
                    m_Music[channel].Stop();
                    m_Music[channel] = null;
                }
            }
        }

        /// <summary>
        /// 播放對白
        /// </summary>
        public void PlayVoice(AudioClip audio, bool ifPlayingNoPlay = true)
        {
            // By default a new voice is skipped only when the current one is a clip from voices
            // and is still playing; a finished voice or any other clip is replaced.
            if (ifPlayingNoPlay)
            {
                if (m_Voice != null)
                {
                    if (voices.Contains(m_Voice.clip) && m_Voice.isPlaying)
                    {
                        return;
                    }
                }
            }

            // The previous source is not stopped here, so with ifPlayingNoPlay false two voices
            // can overlap.
            m_Voice = SoundPlayer.PlaySound(audio, false, SoundPlayer.FadeType.None);
        }

        /// <summary>
        /// 停止對白
        /// </summary>
        public void StopVoice()
        {
            if (m_Voice != null)
            {
                m_Voice.Stop();
                m_Voice = null;
            }
        }

        /// <summary>
        /// 關掉全部的Music
        /// </summary>
        public void StopAllMusic()
        {
            // Unmutes each source before stopping it, then clears every playing flag so both
            // channels accept PlayMusic again.
            for (i = 0; i < m_Music.Length; i++)
            {
                if (m_Music[i] != null)
                {
                    m_Music[i].mute = false;
                    m_Music[i].Stop();
                    m_Music[i] = null;
                }
            }

            init();
        }

        private void init()
        {
            for (i = 0; i < m_bPlayMusic.Length; i++)
            {
                m_bPlayMusic[i] = false;
            }
        }

        private void OnDestroy()
        {
            m_Instance = null;
            StopAllMusic();
            StopVoice();
        }
    }
}
