/*
 * Pulses m_Object's uniform scale around m_Original_Scale along a sine wave. On request it damps
 * the swing to zero, then stops and invokes onScaleAnimOver.
 */
using UnityEngine;

namespace Lanririo
{
    public class ScaleAnim : MonoBehaviour
    {
        public Transform m_Object;
        public bool m_isPlay = false;

        public float m_AnimSpeed = 1;
        //搖晃的最大半徑
        public float m_Radius;
        //隨時間遞減半徑
        public float m_DecreaseRadius = 1f;

        private float m_TempRadius;
        private float m_Angle;
        //是否已經準備停止
        private bool m_isReadyStop = false;
        //放大或縮小基底
        public float m_Original_Scale = 1f;
        private float SetValue;
        private Vector3 SetScale = new Vector3(1, 1, 1);

        //動畫播放完畢回呼的Callback
        public delegate void m_delegate();
        public m_delegate onScaleAnimOver;

        void Update()
        {
            if (!m_isPlay)
            {
                return;
            }
            m_Angle += m_AnimSpeed;
            if (m_Angle > 360)
            {
                m_Angle -= 360;
            }
            // The angle is in degrees. With base 1 and radius 0.1, the scale is 1.1 at 90 degrees,
            // 1 at 180 and 0.9 at 270.
            SetValue = m_Original_Scale + m_TempRadius * Mathf.Sin(m_Angle * (Mathf.PI / 180));
            SetScale.x = SetValue;
            SetScale.y = SetValue;
            SetScale.z = SetValue;
            m_Object.localScale = SetScale;
            if (m_isReadyStop)
            {
                // The clamp below sets exactly 0, which lets this equality hold. The last frame
                // drawn uses radius 0, so the object ends at the base scale.
                if (m_TempRadius == 0)
                {
                    m_TempRadius = 0;
                    m_isPlay = false;
                    m_isReadyStop = false;
                    if (onScaleAnimOver != null)
                    {
                        onScaleAnimOver();
                    }
                }
                else
                {
                    // With radius 0.3 and decrease 0.1, the swing shrinks over about three frames
                    // and stops on the frame after.
                    m_TempRadius -= m_DecreaseRadius;
                    if (m_TempRadius <= 0)
                    {
                        m_TempRadius = 0;
                    }
                }
            }
        }

        public void SetScaleAnimActive(bool _Active)
        {
            // Passing false halts at the current scale without running the callback.
            m_isPlay = _Active;
            if (_Active)
            {
                m_isReadyStop = false;
                m_Angle = 0;
                m_TempRadius = m_Radius;
            }
        }
        //讓動畫準備停止.
        public void SetReadyStop()
        {
            m_isReadyStop = true;
        }
    }
}
