/*
 * Lets a result panel report back to its owner. ShowScoreMgr hooks the finished event on every
 * result and bonus panel to close the display, and hooks the close event only on the bonus panel.
 */
using UnityEngine;

namespace Game41
{
    public class ShowResult : MonoBehaviour
    {
        public delegate void SetShowResultOver();
        public event SetShowResultOver m_SetShowResultOver;

        public delegate void SetMainGameClose();
        public event SetMainGameClose m_SetMainGameClose;

        public void ShowResultOver()
        {
            if (m_SetShowResultOver != null)
            {
                m_SetShowResultOver();
            }
        }

        public void MainGameClose()
        {
            if (m_SetMainGameClose != null)
            {
                m_SetMainGameClose();
            }
        }
    }
}
