using UnityEngine;

namespace Galnevik
{
    /// <summary>The free-spin counter shown during free games.</summary>
    public class FreeSpinMgr : MonoBehaviour
    {
        public GameObject m_goRoot;
        public UILabel m_lblNumber;

        public void onStartInit()
        {
            init();
        }

        public void init()
        {
            SetNumber(0);
            hide();
        }

        public void show()
        {
            if (m_goRoot != null) m_goRoot.SetActive(true);
        }

        public void hide()
        {
            if (m_goRoot != null) m_goRoot.SetActive(false);
        }

        public void SetNumber(int number)
        {
            if (m_lblNumber != null) m_lblNumber.text = number.ToString();
        }
    }
}
