using UnityEngine;

namespace Evrolia
{
    /// <summary>
    /// Combo counter of the cascades: SetNumber shows the count, SetPlay plays its pop, Reset
    /// hides it.
    /// </summary>
    public class ComboMgr : MonoBehaviour
    {
        public UILabel m_Number;
        public Animation m_Ani;

        public void SetNumber(int number, bool show)
        {
            m_Number.text = number.ToString();
            gameObject.SetActive(show);
        }

        public void SetPlay()
        {
            if (m_Ani != null)
                m_Ani.Play();
        }

        public void Reset()
        {
            gameObject.SetActive(false);
        }
    }
}
