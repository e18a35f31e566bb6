using UnityEngine;

namespace Galnevik
{
    /// <summary>The bonus-wheel round counter.</summary>
    public class RoundNumberMgr : MonoBehaviour
    {
        public UILabel m_lblNumber;

        public void onStartInit()
        {
            SetNumber(0);
        }

        public void SetNumber(int number)
        {
            if (m_lblNumber != null) m_lblNumber.text = number.ToString();
        }
    }
}
