using UnityEngine;

namespace Valravik
{
    /// <summary>
    /// The combo counter of a spin. Each show counts one more winning line; from the second on the
    /// combo is shown (getAction) and pays its percent extra (getPrecent: 50, 100, 200, 300, then
    /// 500). In the bonus the caller sets the number itself (setBonusComboNo, Play). The shown
    /// number pops in over POP_TICKS calls of tick. GameFinish clears it for the next spin.
    /// </summary>
    public class CCombo : MonoBehaviour
    {
        public const int POP_TICKS = 10;
        static readonly int[] PERCENT = { 0, 0, 50, 100, 200, 300, 500 };

        private UILabel m_Label;
        private int m_iCount = 0;
        private bool m_bAction = false;
        private int m_iPopTick = -1;

        public bool getAction
        {
            get { return m_bAction; }
        }

        public void initStart()
        {
            m_Label = GetComponentInChildren<UILabel>();
            GameFinish();
        }

        public void show()
        {
            m_iCount++;
            if (m_iCount >= 2)
            {
                m_Label.text = m_iCount.ToString();
                Play();
            }
        }

        public void setBonusComboNo(int iCombo)
        {
            m_iCount = iCombo;
            m_Label.text = iCombo.ToString();
        }

        public void Play()
        {
            m_bAction = true;
            m_Label.gameObject.SetActive(true);
            m_Label.transform.localScale = Vector3.zero;
            m_iPopTick = 0;
        }

        public int getICount()
        {
            return m_iCount;
        }

        public int getPrecent()
        {
            return PERCENT[Mathf.Min(m_iCount, PERCENT.Length - 1)];
        }

        public void closeThisAni()
        {
            m_bAction = false;
            m_iPopTick = -1;
            m_Label.gameObject.SetActive(false);
        }

        public void GameFinish()
        {
            m_iCount = 0;
            closeThisAni();
        }

        public void tick()
        {
            if (m_iPopTick < 0 || m_iPopTick >= POP_TICKS)
                return;
            m_iPopTick++;
            m_Label.transform.localScale = Vector3.one * ((float)m_iPopTick / POP_TICKS);
        }
    }
}
