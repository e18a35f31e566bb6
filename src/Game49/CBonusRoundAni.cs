using UnityEngine;

namespace Game49
{
    /// <summary>
    /// The bonus round number shown in the corner: setBonusNum sets it, playaAlpha1 fades the label in.
    /// </summary>
    public class CBonusRoundAni : MonoBehaviour
    {
        public UILabel m_Label;
        public UIWidget m_Widget;
        private int m_iNumber = 0;

        public int getNumber
        {
            get { return m_iNumber; }
        }

        public void setBonusNum(int iNo)
        {
            m_iNumber = iNo;
            if (m_Label != null)
                m_Label.text = iNo.ToString();
        }

        public void playaAlpha1()
        {
            if (m_Widget != null)
                TweenAlpha.Begin(m_Widget.gameObject, 0.3f, 1f);
        }
    }
}
