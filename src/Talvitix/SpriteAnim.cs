/*
 * Plays frame-by-frame sprite animations on a UISprite by changing its spriteName every
 * m_TickFrame Update calls. The current enuAnimStep picks an entry of m_arrSpriteData. That entry
 * either counts frame numbers up to iMaxCnt or walks an explicit playList, with each number
 * written as four digits after SpriteName. PlayAnim starts a run that can loop or hide the sprite
 * when done, and m_SpriteAnimEnd reports the step's name at a chosen frame. Alongside this, Update
 * runs a per-frame alpha fade-out and a timed colour tween toward m_colorMark and back to white.
 */
using UnityEngine;

namespace Talvitix
{
    public class SpriteAnim : MonoBehaviour
    {
        public enum enuAnimStep
        {
            Idle = 0,
            Close = 1,
            Open = 2,
            Close2 = 3,
            Open2 = 4
        }

        /// <summary>
        /// Receives the enuAnimStep name as text, such as "Open".
        /// </summary>
        public delegate void m_delegate(string _state);             //異業系委派不同state,讓子程式判斷並呼叫主程式方法
        public m_delegate m_SpriteAnimEnd;                          // for callback

        /// <summary>
        /// Also the index into m_arrSpriteData, so the array's order must follow the enum values.
        /// </summary>
        public enuAnimStep m_eAnimStep;

        public enum enuColerStep
        {
            Idle = 0,
            SetColor = 1,
            RecoveryColor = 2,
            ColorEnd = 3,
        }

        public UISprite m_Sprite;
        [SerializeField]
        private SpriteData[] m_arrSpriteData;
        private bool m_isLoop;
        /// <summary>
        /// Update calls between frame changes; a value of 0 or 1 advances on every call.
        /// </summary>
        [SerializeField]
        private int m_TickFrame;
        /// <summary>
        /// A frame number in count mode, or a position in playList in list mode.
        /// </summary>
        private int m_AnimIndex;
        private bool m_isPlaying;
        private bool m_isAutoClose;     //數字跑完後是否關閉渲染

        private int m_Tick = 0;

        /// <summary>
        /// When set and frame data exists, Awake starts a looping play of whatever m_eAnimStep
        /// holds; the first name is set on the first frame change.
        /// </summary>
        [SerializeField]
        private bool m_isPlayOnAwake;           //是否在awake執行播放,隨機播放(時鐘)

        /// <summary>
        /// Alpha, Depth and IconColor read and write m_Sprite directly.
        /// </summary>
        public float Alpha
        {
            get
            {
                return m_Sprite.alpha;
            }
            set
            {
                m_Sprite.alpha = value;
            }
        }

        public int Depth
        {
            get
            {
                return m_Sprite.depth;
            }
            set
            {
                m_Sprite.depth = value;
            }
        }

        public Color IconColor
        {
            get
            {
                return m_Sprite.color;
            }
            set
            {
                m_Sprite.color = value;
            }
        }

        private void Awake()
        {
            if (m_isPlayOnAwake)
            {
                if (m_arrSpriteData.Length > 0)
                {
                    m_isPlaying = true;
                    m_isLoop = true;
                }
            }
        }

        /// <summary>
        /// Seconds each colour tween takes.
        /// </summary>
        [SerializeField]
        private float m_fColorTime = 0.5f;
        /// <summary>
        /// Alpha drops by 0.05 per Update while set, so from 1 it reaches 0 in about 20 frames.
        /// </summary>
        private bool m_isFadOut = false;
        public enuColerStep m_eColorStep = enuColerStep.Idle;

        /// <summary>
        /// Target colour of the SetColor tween.
        /// </summary>
        [SerializeField]
        private Color m_colorMark;

        /// <summary>
        /// Colour captured when a tween starts, used as its Lerp origin.
        /// </summary>
        private Color m_colorForm;
        private float fTime;
        private float m_fTick = 0;

        SpriteData spData;
        private void Update()
        {
            // The colour tween and fade-out run every frame, even when no animation is playing.
            ColorTick();
            if(m_isFadOut)
            {
                if(m_Sprite.alpha > 0)
                {
                    m_Sprite.alpha -= 0.05f;
                }
                if(m_Sprite.alpha <= 0)
                {
                    m_isFadOut = false;
                    m_Sprite.alpha = 0f;
                }
            }

            if (!m_isPlaying)
            {
                return;
            }

            m_Tick++;
            if (m_Tick >= m_TickFrame)
            {
                m_Tick = 0;
                // The index advances before a name is set, so the frame PlayAnim showed stays for
                // one interval and the next frame shown is start + 1.
                m_AnimIndex++;

                spData = m_arrSpriteData[(int)m_eAnimStep];
                if (spData.isPlayList)
                {
                    if (m_AnimIndex < spData.playList.Length)
                    {
                        // In list mode the name uses the stored number, for example SpriteName
                        // followed by 0012 when that entry is 12.
                        m_Sprite.spriteName = (spData.SpriteName + spData.playList[m_AnimIndex].ToString("0000"));
                        // The start frame set by PlayAnim and the reset to frame 0 when looping
                        // both skip this check.
                        if (spData.isCallBack && m_AnimIndex == spData.iCallBackIdx)
                        {
                            if (m_SpriteAnimEnd != null)
                            {
                                m_SpriteAnimEnd(m_eAnimStep.ToString());
                            }
                        }
                    }
                    else
                    {
                        if (m_isLoop)
                        {
                            m_AnimIndex = 0;
                            // Looping wraps to the first entry on the same tick that passed the
                            // end.
                            m_Sprite.spriteName = (spData.SpriteName + spData.playList[m_AnimIndex].ToString("0000"));
                        }
                        else
                        {
                            m_isPlaying = false;
                            if (m_isAutoClose)
                            {
                                m_Sprite.alpha = 0;
                            }
                        }
                    }
                }
                else
                {
                    if (m_AnimIndex < spData.iMaxCnt)
                    {
                        m_Sprite.spriteName = (spData.SpriteName + m_AnimIndex.ToString("0000"));
                        if (spData.isCallBack && m_AnimIndex == spData.iCallBackIdx)
                        {
                            if (m_SpriteAnimEnd != null)
                            {
                                m_SpriteAnimEnd(m_eAnimStep.ToString());
                            }
                        }
                    }
                    else
                    {
                        // A single-image step has no later frame to carry the callback, so it
                        // fires on reaching the end instead; when looping, this repeats every
                        // cycle.
                        if (spData.iMaxCnt == 1 && spData.isCallBack)
                        {
                            //一張圖時的img callback
                            if (m_SpriteAnimEnd != null)
                            {
                                m_SpriteAnimEnd(m_eAnimStep.ToString());
                            }
                        }

                        if (m_isLoop)
                        {
                            m_AnimIndex = 0;
                            m_Sprite.spriteName = (spData.SpriteName + m_AnimIndex.ToString("0000"));
                        }
                        else
                        {
                            m_isPlaying = false;
                            if (m_isAutoClose)
                            {
                                m_Sprite.alpha = 0;
                            }
                        }
                    }
                }               
            }

        }

        /// <summary>
        /// Shows frame _StartIndex at once with full alpha; _MakePixelPerfect resizes the sprite to
        /// that image.
        /// </summary>
        public void PlayAnim(enuAnimStep _enuAnimStep, bool _isLoop = false, bool _MakePixelPerfect = true, bool _isAutoClose = false, int _StartIndex = 0)
        {
            Alpha = 1;
            m_eAnimStep = _enuAnimStep;
            m_AnimIndex = _StartIndex;
            m_isPlaying = true;
            m_isLoop = _isLoop;
            m_isAutoClose = _isAutoClose;

            m_Sprite.spriteName = (m_arrSpriteData[(int)m_eAnimStep].SpriteName + m_AnimIndex.ToString("0000"));
            if (_MakePixelPerfect)
            {
                m_Sprite.MakePixelPerfect();
            }
        }


        /// <summary>
        /// Replaces the frame table; entries are still indexed by enuAnimStep.
        /// </summary>
        public void SetSpriteData(SpriteData[] _arrSPData)
        {
            m_arrSpriteData = _arrSPData;
        }

        /// <summary>
        /// Freezes on the current frame without changing alpha.
        /// </summary>
        public void StopAnim()
        {
            m_isPlaying = false;
        }

        public void PlayFadeOut()
        {
            m_isFadOut = true;
        }


        //色彩變化

        public void InitColor()
        {
            // Drops any running tween and switches to white at once.
            m_eColorStep = enuColerStep.Idle;
            IconColor = Color.white;
        }

        /// <summary>
        /// Called from Update each frame; Idle and ColorEnd hold the current colour.
        /// </summary>
        public void ColorTick()
        {
            switch (m_eColorStep)
            {
                case enuColerStep.Idle:
                case enuColerStep.ColorEnd:
                    break;
                case enuColerStep.SetColor:
                    updateSetColor();
                    break;
                case enuColerStep.RecoveryColor:
                    updateRecoveryColor();
                    break;
            }
        }

        private void updateSetColor()
        {
            m_fTick += Time.deltaTime;
            // Example with m_fColorTime 0.5: 0.25 s in, fTime is 0.5 and the colour is halfway;
            // Color.Lerp clamps past 1.
            fTime = (float)m_fTick / (float)m_fColorTime;

            IconColor = Color.Lerp(m_colorForm, this.m_colorMark, fTime);

            if (fTime >= 1f)
            {
                // ColorEnd keeps the mark colour until RecoveryColorStep is called.
                m_eColorStep = enuColerStep.ColorEnd;
            }
        }

        private void updateRecoveryColor()
        {
            m_fTick += Time.deltaTime;
            fTime = (float)m_fTick / (float)m_fColorTime;

            IconColor = Color.Lerp(m_colorForm, Color.white, fTime);
            if (fTime >= 1f)
            {
                m_eColorStep = enuColerStep.Idle;
            }
        }

        /// <summary>
        /// Starts the tween toward m_colorMark from the colour currently showing, so a call during
        /// recovery continues from that colour.
        /// </summary>
        public void SetColorStep()
        {
            m_eColorStep = enuColerStep.SetColor;
            m_fTick = 0;

            m_colorForm = IconColor;
        }

        /// <summary>
        /// Ignored while Idle or already recovering unless _isSetUp forces it; the tween back to
        /// white starts from the current colour.
        /// </summary>
        public void RecoveryColorStep(bool _isSetUp = false)
        {
            //為了避免colorend的時候讓缺少設停止旗標的問題
            if (m_eColorStep == enuColerStep.ColorEnd || m_eColorStep == enuColerStep.SetColor || _isSetUp)
            {
                m_eColorStep = enuColerStep.RecoveryColor;
                m_fTick = 0;

                m_colorForm = IconColor;
            }
        }
    }
}
