/*
 * Wraps a UILabel that shows an int and can blink for a set number of ticks. playFlash starts the
 * blink and tick advances it. In each 15-tick cycle the label is hidden at tick 7 and shown again
 * at tick 0. The blink ends once the tick count passes iStop, and the label keeps whichever state
 * it last had.
 */
using UnityEngine;

namespace Game08
{
    public class CTxtNumber : MonoBehaviour
    {
        UILabel m_label;
        bool m_bRun;
        int m_iTickTime;
        int m_iStopTime;

        public int _text
        {
            set { m_label.text = value.ToString(); }
            // int.Parse throws if the label holds anything other than an integer.
            get { return int.Parse(m_label.text); }
        }

        public bool _bRun
        {
            get { return m_bRun; }
        }

        public void setVisible(bool b)
        {
            // Hiding uses alpha 0.01 rather than 0.
            m_label.alpha = b ? 1 : 0.01f;
        }

        public void playFlash(int iStop)
        {
            m_bRun = true;
            m_iTickTime = 0;
            m_iStopTime = iStop;
        }

        public void tick()
        {
            if (!m_bRun)
                return;

            switch (m_iTickTime % 15)
            {
                case 7:
                    m_label.enabled = false;
                    break;

                case 0:
                    m_label.enabled = true;
                    break;
            }

            // For example, with iStop 10 the run ends on tick 11, while the label is still hidden
            // from tick 7.
            if (m_iTickTime > m_iStopTime)
                m_bRun = false;

            m_iTickTime++;
        }

        private void Awake()
        {
            m_label = gameObject.GetComponent<UILabel>();
            m_bRun = false;
            m_iTickTime = 0;
            m_iStopTime = 0;
        }
    }
}
