using UnityEngine;

namespace Lanririo
{
    /// <summary>
    /// The bonus wheel: SetBonusWheel(true, award) starts the highlight running round the slots,
    /// SetBonusWheel(false) lets it run on until it lands on the award, then onBonusWheelOver
    /// fires once.
    /// </summary>
    public class BonusWheel : MonoBehaviour
    {
        public delegate void m_delegate();
        public m_delegate onBonusWheelOver;

        /// <summary>One highlight per wheel slot, in award order (0..6).</summary>
        public GameObject[] m_Slots;
        /// <summary>Frames between two steps of the highlight.</summary>
        public int m_StepFrames = 3;

        private bool m_isRotating;
        private bool m_isStopping;
        private int m_Target;
        private int m_Index;
        private int m_Timer;

        public void SetBonusWheel(bool _Start, int _Award = 0)
        {
            if (_Start)
            {
                m_Target = _Award;
                m_isRotating = true;
                m_isStopping = false;
                m_Timer = 0;
            }
            else if (m_isRotating)
            {
                m_isStopping = true;
            }
        }

        void Update()
        {
            if (!m_isRotating)
                return;
            if (++m_Timer < m_StepFrames)
                return;
            m_Timer = 0;

            if (m_isStopping && m_Index == m_Target)
            {
                m_isRotating = false;
                if (onBonusWheelOver != null)
                    onBonusWheelOver();
                return;
            }
            m_Index = (m_Index + 1) % m_Slots.Length;
            for (int i = 0; i < m_Slots.Length; i++)
                m_Slots[i].SetActive(i == m_Index);
        }
    }
}
