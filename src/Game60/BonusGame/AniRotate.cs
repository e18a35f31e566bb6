/*
 * Rotates a transform's local Euler angles linearly from one vector to another over a set time:
 * ReStart jumps to the start angles, each Update adds a share of the difference proportional to
 * the frame delta, and Stop snaps to the end angles.
 */
using UnityEngine;

namespace Game60.BonusGame
{
    public class AniRotate : IAnimation
    {
        Transform m_transform;
        bool m_bIsPlaying;

        private Vector3 m_vFrom = Vector3.zero;
        private Vector3 m_vTo = Vector3.zero;
        private Vector3 m_vGap = Vector3.zero;
        private float m_fTime;
        private float m_fPassTime;

        public AniRotate(Transform _transform, float _fTime = 0, Vector3 _vFrom = new Vector3(), Vector3 _vTo = new Vector3())
        {
            m_transform = _transform;
            Set(_fTime, _vFrom, _vTo);
        }

        public void Set(float _fTime, Vector3 _vFrom, Vector3 _vTo)
        {
            m_vFrom = _vFrom;
            m_vTo = _vTo;
            m_vGap = _vTo - _vFrom;
            m_fTime = _fTime;
        }

        public bool IsPlaying()
        {
            return m_bIsPlaying;
        }
        public void ReStart()
        {
            m_fPassTime = 0;
            m_transform.localEulerAngles = m_vFrom;
            m_bIsPlaying = true;
        }
        public void Stop()
        {
            m_transform.localEulerAngles = m_vTo;
            m_bIsPlaying = false;
        }

        public void Update(float _fDeltaTime)
        {
            // With a 0.5-second time, a gap of (0, 359, 0) and a 0.1 delta, each frame adds 71.8
            // degrees about y.
            Vector3 vNowRotate = m_vGap * _fDeltaTime / m_fTime;

            m_transform.localEulerAngles += vNowRotate;

            m_fPassTime += _fDeltaTime;
            // The snap in Stop absorbs any overshoot or shortfall left by uneven deltas.
            if (m_fPassTime > m_fTime)
            {
                Stop();
            }
        }
    }
}
