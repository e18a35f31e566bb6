using UnityEngine;

namespace Evrolia
{
    /// <summary>
    /// Plays the bonus icons' animation on the marked cells and, after ShowTick frames, reports
    /// the end through onAnimEnd; StopItemsAni hides them again.
    /// </summary>
    public class BounsAni : MonoBehaviour
    {
        public delegate void VoidDelegate();

        public VoidDelegate onAnimEnd;

        public GameObject[] m_Items;
        public int ShowTick = 90;

        private int Timer = -1;

        void Update()
        {
            if (Timer < 0)
                return;
            Timer++;
            if (Timer >= ShowTick)
            {
                Timer = -1;
                if (onAnimEnd != null)
                    onAnimEnd();
            }
        }

        public void StartRunShow(bool[] icons)
        {
            for (int i = 0; i < m_Items.Length && i < icons.Length; i++)
                m_Items[i].SetActive(icons[i]);
            Timer = 0;
        }

        public void StopItemsAni()
        {
            for (int i = 0; i < m_Items.Length; i++)
                m_Items[i].SetActive(false);
        }
    }
}
