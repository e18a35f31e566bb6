/*
 * Steps a child UI2DSprite named "2D Sprite" through an array of Sprites, one frame every m_nDelay
 * Update calls, either once or in a loop. ExecuteInEditMode makes Awake and Update also run in the
 * editor. play starts from frame 0, and stop only halts stepping, leaving the current frame on
 * screen.
 */
using UnityEngine;

namespace Game33
{
    [ExecuteInEditMode]
    public class TextureAnimation : MonoBehaviour
    {
        public delegate void finishCallBack();

        public bool m_bAutoFindTexture;

        public int m_nTexNameStartIndex;

        public int m_nTexNameDigit;

        public Sprite[] m_AniTextures;

        public string m_sTexName = string.Empty;

        public PoseidonAnimationControll.ePlayStyle m_PlayStyle;

        /// <summary>
        /// Must be at least 1: m_nTime is incremented before the comparison, so 0 or a negative
        /// value is never matched and the frames never advance.
        /// </summary>
        public int m_nDelay = 1;

        public finishCallBack m_FinishCallBack;

        public bool m_bPlay = false;

        private int m_nStart;

        private int m_nEnd = 8;

        private int m_nNowFrame;

        private int m_nTime;

        private UI2DSprite m_Texture;

        private void Awake()
        {
            m_Texture = this.gameObject.transform.Find("2D Sprite").GetComponent<UI2DSprite>();
        }

        private void LateUpdate()
        {
        }

        private void Update()
        {
            if (m_bPlay)
            {
                m_nTime++;
                if (m_nTime == m_nDelay)
                {
                    m_nNowFrame++;
                    m_nTime = 0;
                    switch (m_PlayStyle)
                    {
                        case PoseidonAnimationControll.ePlayStyle.eOnce:
                            // With four textures and a delay of 1, frames 1 to 3 show on the next
                            // three calls. The fourth call stops, sets the index back to 0 without
                            // redrawing, and runs the callback, which stays set afterwards.
                            if (m_nNowFrame > m_nEnd)
                            {
                                m_bPlay = false;
                                m_nNowFrame = m_nStart;

                                if (m_FinishCallBack != null)
                                {
                                    m_FinishCallBack();
                                }
                            }
                            else
                            {
                                m_Texture.sprite2D = m_AniTextures[m_nNowFrame];
                            }
                            break;
                        case PoseidonAnimationControll.ePlayStyle.eLoop:
                            if (m_nNowFrame > m_nEnd)
                            {
                                m_nNowFrame = m_nStart;
                            }
                            m_Texture.sprite2D = m_AniTextures[m_nNowFrame];
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// m_AniTextures must not be empty, since frame 0 is drawn at once.
        /// </summary>
        public void play(PoseidonAnimationControll.ePlayStyle playStyle)
        {
            m_PlayStyle = playStyle;
            m_nStart = 0;
            m_nEnd = m_AniTextures.Length-1;
            m_nNowFrame = m_nStart;

            m_Texture.sprite2D = m_AniTextures[m_nNowFrame];
            m_bPlay = true;
        }

        public void stop()
        {
            m_bPlay = false;
            m_nStart = 0;
            m_nNowFrame = m_nStart;
        }
    }
}
