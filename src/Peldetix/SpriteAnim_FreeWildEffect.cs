/*
 * Plays a two-part frame animation on one UISprite, moving one frame every m_TickFrame calls of
 * Update. StartAnim runs frames 0 to 26 of m_SpriteName[0] and then loops frames 8 to 26 until
 * ReadyToExplore is called. At the next frame step the sprite is rotated by an angle taken from
 * the current frame, and m_SpriteAnimEnd_FreeWildEffect is given that frame. Then frames 0 to 10
 * of m_SpriteName[1] play once, after which the sprite is hidden and playback stops.
 */
using UnityEngine;

namespace Peldetix
{
    public class SpriteAnim_FreeWildEffect : MonoBehaviour
    {
        public delegate void m_delegate(int _AnimIndex);

        private Vector3 SetRot = Vector3.zero;

        public m_delegate m_SpriteAnimEnd_FreeWildEffect;

        public float Alpha
        {
            set
            {
                m_Sprite.alpha = value;
            }
            get
            {
                return m_Sprite.alpha;
            }
        }

        public UISprite m_Sprite;

        public string[] m_SpriteName;

        public int m_TickFrame;

        private int m_MaxIndex;

        private int m_AnimIndex;

        /// <summary>
        /// 0 while the first sequence runs, 1 for the closing sequence.
        /// </summary>
        private int m_PlayState;

        private bool m_isPlaying;

        /// <summary>
        /// Set by ReadyToExplore and checked only on frame steps in state 0.
        /// </summary>
        private bool m_ReadyToStop;

        private int m_Tcik;

        private void Update()
        {
            if (!m_isPlaying)
            {
                return;
            }
            m_Tcik++;
            if (m_Tcik >= m_TickFrame)
            {
                m_Tcik = 0;
                m_AnimIndex++;
                switch (m_PlayState)
                {
                    case 0:
                        if (m_AnimIndex < m_MaxIndex + 1)
                        {
                            // Until ReadyToExplore is called, only the next frame is shown.
                            if (!m_ReadyToStop)
                            {
                                m_Sprite.spriteName = m_SpriteName[0] + m_AnimIndex.ToString("00");
                                break;
                            }
                            // The rotation and the callback use the frame reached when the stop
                            // request is seen; state 1 then restarts at frame 0 with 10 as its
                            // last frame.
                            SetRot.z = GetRotAngle(m_AnimIndex);
                            m_Sprite.transform.localEulerAngles = SetRot;
                            if (m_SpriteAnimEnd_FreeWildEffect != null)
                            {
                                m_SpriteAnimEnd_FreeWildEffect(m_AnimIndex);
                            }
                            m_PlayState = 1;
                            m_MaxIndex = 10;
                            m_AnimIndex = 0;
                            m_Sprite.spriteName = m_SpriteName[1] + m_AnimIndex.ToString("00");
                            m_Sprite.MakePixelPerfect();
                        }
                        else
                        {
                            // Frame 27 is past the end, so the loop goes back to frame 8 instead
                            // of 0.
                            m_AnimIndex = 8;
                            m_Sprite.spriteName = m_SpriteName[0] + m_AnimIndex.ToString("00");
                        }
                        break;
                    case 1:
                        if (m_AnimIndex < m_MaxIndex + 1)
                        {
                            m_Sprite.spriteName = m_SpriteName[1] + m_AnimIndex.ToString("00");
                        }
                        else
                        {
                            // The sprite is hidden here. StartAnim does not restore alpha, so a
                            // caller must set Alpha again before replaying.
                            m_isPlaying = false;
                            m_Sprite.alpha = 0f;
                        }
                        break;
                }
            }
        }

        public void StartAnim()
        {
            // Clears any rotation left by a previous run and puts playback back into state 0.
            SetRot.z = 0f;
            m_Sprite.transform.localEulerAngles = SetRot;
            m_AnimIndex = 0;
            m_MaxIndex = 26;
            m_isPlaying = true;
            m_Sprite.spriteName = m_SpriteName[0] + m_AnimIndex.ToString("00");
            m_Sprite.MakePixelPerfect();
            m_PlayState = 0;
            m_ReadyToStop = false;
        }

        public void ReadyToExplore()
        {
            m_ReadyToStop = true;
        }

        public void StopAnim()
        {
            m_isPlaying = false;
        }

        private float GetRotAngle(int _AnimIndex)
        {
            // The angle is 0 at frame 17 and grows by 18.94 degrees per frame on either side:
            // frame 10 gives 132.58 and frame 20 gives -56.82.
            if (_AnimIndex >= 17)
            {
                return -18.94f * (_AnimIndex - 17);
            }
            return 18.94f * (17 - _AnimIndex);
        }
    }
}
