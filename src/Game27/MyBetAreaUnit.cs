/*
 * Drives one section's scrolling strip. Each frame, both arrow buttons are disabled while the
 * scroll view is being dragged, or when the panel or scroll view is unassigned. Otherwise each
 * arrow is enabled from the panel's horizontal clip offset. open can first jump to a preset stop
 * from m_fMove.
 */
using UnityEngine;

namespace Game27
{
    public class MyBetAreaUnit : MonoBehaviour
    {
        public UIPanel m_Panel;
        public UIScrollView m_ScrollView;
        public UIButton m_btnMoreL;
        public UIButton m_btnMoreR;
        public float[] m_fMove;
        public float m_fLimitWidth = 153;

        void Update()
        {
            if (m_Panel == null || m_ScrollView == null)
            {
                Dragging();
                return;
            }
            if (m_ScrollView.isDragging == true) Dragging();
            else Stop();
        }
        
        private void Dragging()
        {
            m_btnMoreL.isEnabled = false;
            m_btnMoreR.isEnabled = false;
        }

        private void Stop()
        {
            // At an offset of m_fLimitWidth or more, only the left arrow is enabled; at its
            // negative or less, only the right; in between, both.
            if (m_Panel.clipOffset.x >= m_fLimitWidth)
            {
                m_btnMoreL.isEnabled = true;
                m_btnMoreR.isEnabled = false;
            }
            else if (m_Panel.clipOffset.x <= -m_fLimitWidth)
            {
                m_btnMoreL.isEnabled = false;
                m_btnMoreR.isEnabled = true;
            }
            else
            {
                m_btnMoreL.isEnabled = true;
                m_btnMoreR.isEnabled = true;
            }
        }
        
        public void open()
        {
            gameObject.SetActive(true);
        }

        public void open(int value)
        {
            if(value < 0)
            {
                open();
                return;
            }
            move(m_fMove[value]);
            gameObject.SetActive(true);
        }

        public void close()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Sets the object's x to value and the clip offset to -value. With the default limit,
        /// move(153) leaves only the right arrow enabled once Stop runs.
        /// </summary>
        public void move(float value)
        {
            gameObject.transform.localPosition = new Vector2(value, gameObject.transform.localPosition.y);
            m_Panel.clipOffset = new Vector2(-value, m_Panel.clipOffset.y);
        }
    }
}
