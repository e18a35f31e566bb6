using UnityEngine;

namespace Game45
{
    /// <summary>
    /// Round and level counter of the bonus plate, shown on a label.
    /// </summary>
    public class RoundNumberDisplayer : MonoBehaviour
    {
        public UILabel m_Label;

        public void showNumber(int number)
        {
            m_Label.text = number.ToString();
        }
    }
}
