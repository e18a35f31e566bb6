/*
 * Animates a numeric label in two modes driven by an external tick: flashing the label on and off,
 * or draining its value into the player's money about a fifth at a time. isRun reports whether
 * either mode is still running.
 */
using UnityEngine;

namespace Game04
{
    public class CTxtScore : MonoBehaviour
    {
        private enum enuStep
        {
            Idle,
            FlashScore,
            RunScore,
        }

        public UILabel m_label;
        public AudioClip m_soundScore;
        private enuStep m_eStep = enuStep.Idle;
        private int m_iTickTimes = 0;
        private int m_iIdleTime = 5;
        private int m_iPlayTime = 50;

        void Awake()
        {
            m_label = gameObject.GetComponent<UILabel>();
            // Writes "0" so that the getter can parse the label from the start.
            _text = 0;
        }

        void setStep(enuStep eStep)
        {
            m_eStep = eStep;
            m_iTickTimes = 0;
            switch (m_eStep)
            {
                case enuStep.FlashScore: break;
                case enuStep.RunScore: break;
            }
        }

        public void tick()
        {
            switch (m_eStep)
            {
                case enuStep.FlashScore:
                    // Example with idle 5 and play 45: toggles at ticks 5 through 45 leave the
                    // label hidden, so at tick 46 the counter drops back to 41 and runs to 45 for
                    // one more toggle. A label that is visible past the play time ends in Idle.
                    if (m_iTickTimes <= m_iPlayTime && m_iTickTimes > 0 && m_iTickTimes % m_iIdleTime == 0) m_label.enabled = !m_label.enabled;
                    if (m_iTickTimes > m_iPlayTime)
                    {
                        if (m_label.enabled == false) m_iTickTimes -= m_iIdleTime;
                        else setStep(enuStep.Idle);
                    }
                    else m_iTickTimes++;
                    break;
                case enuStep.RunScore:
                    int temp = _text;
                    // Keeps 80% truncated and moves the difference into money. Since (int)(x*0.8)
                    // is below x for any positive x, the value reaches 0; for example, 10 → 8 → 6
                    // → 4 → 3 → 2 → 1 → 0.
                    _text = (int)(temp * 0.8);

                    // Without a lobby the label has already shrunk, but no money moves.
                    if (XMain.instance.lobby == null) return;
                    Lobby.BasicInfo.Money += (temp - _text);
                    if (_text == 0) setStep(enuStep.Idle);
                    break;
            }
        }

        public int _text
        {
            get { return int.Parse(m_label.text); }
            set { m_label.text = value.ToString(); }
        }

        public bool isRun()
        {
            if (m_eStep != enuStep.Idle) return true;
            return false;
        }

        public void playFlashScore(int iIdleTime, int iPlayTime)
        {
            m_iIdleTime = iIdleTime;
            m_iPlayTime = iPlayTime;
            setStep(enuStep.FlashScore);
        }

        public void playRunScore()
        {
            setStep(enuStep.RunScore);
        }
    }
}
