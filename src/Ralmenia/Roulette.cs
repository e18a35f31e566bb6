using UnityEngine;

namespace Ralmenia
{
    /// <summary>
    /// The bonus wheel of 12 slots (30 degrees each, slot i holds award i). Play spins it the
    /// given number of whole turns and lands on the target slot, slowing down over the last turn;
    /// m_funFinish fires when it stops. tick is called once a frame by BonusMgr.
    /// </summary>
    public class Roulette : MonoBehaviour
    {
        public delegate void Delegate();
        public Delegate m_funFinish;

        public Transform m_Wheel;
        public UISprite m_WheelSprite;
        public int SLOT_NUM = 12;
        /// <summary>Degrees a frame at full speed.</summary>
        public float m_fMaxSpeed = 20f;

        private float m_fAngle;
        private float m_fTargetAngle;
        private bool m_bPlay;

        public void ChangeSprite(bool _bIsSuperBonus)
        {
            m_WheelSprite.spriteName = _bIsSuperBonus ? "wheel_2" : "wheel_1";
        }

        public void ChangeNospinWheelSprite(bool _bIsSuperBonus)
        {
            m_WheelSprite.spriteName = _bIsSuperBonus ? "wheel_nospin_2" : "wheel_nospin_1";
        }

        public void SetRouletteRandomRotate()
        {
            m_fAngle = Random.Range(0, SLOT_NUM) * (360f / SLOT_NUM);
            Apply();
        }

        /// <summary>The wheel slot of an award index.</summary>
        public int getTableTarGet(int _iAward)
        {
            return _iAward % SLOT_NUM;
        }

        public void Play(int _iTarget, int _iRound)
        {
            float slotAngle = _iTarget * (360f / SLOT_NUM);
            float forward = Mathf.Repeat(slotAngle - m_fAngle, 360f);
            m_fTargetAngle = m_fAngle + _iRound * 360f + forward;
            m_bPlay = true;
        }

        public void tick()
        {
            if (!m_bPlay)
                return;
            float left = m_fTargetAngle - m_fAngle;
            float step = Mathf.Min(m_fMaxSpeed, Mathf.Max(1f, left / 20f));
            if (left <= step)
            {
                m_fAngle = Mathf.Repeat(m_fTargetAngle, 360f);
                m_bPlay = false;
                Apply();
                if (m_funFinish != null)
                    m_funFinish();
                return;
            }
            m_fAngle += step;
            Apply();
        }

        private void Apply()
        {
            m_Wheel.localEulerAngles = new Vector3(0f, 0f, -m_fAngle);
        }
    }
}
