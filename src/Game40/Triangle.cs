using UnityEngine;

namespace Game40
{
    /// <summary>
    /// The three bonus cells drawn together into a triangle before the bonus fire. m_Status runs
    /// 1 to 4 while the corners light one by one (a step every 20 frames), 5 once the triangle is
    /// whole, and 6 when it has faded out; BonusGame waits on 5 and 6. Reset returns it to 0.
    /// </summary>
    public class Triangle : MonoBehaviour
    {
        public GameObject[] m_Corner;

        [HideInInspector]
        public int m_Status = 0;

        private int Timer = 0;

        public void SetTriangle(int[] cells)
        {
            for (int i = 0; i < m_Corner.Length && i < cells.Length; i++)
            {
                m_Corner[i].SetActive(false);
            }
            Timer = 0;
            m_Status = 1;
        }

        public void Reset()
        {
            for (int i = 0; i < m_Corner.Length; i++)
            {
                m_Corner[i].SetActive(false);
            }
            Timer = 0;
            m_Status = 0;
        }

        void Update()
        {
            if (m_Status == 0 || m_Status == 6)
                return;
            Timer++;
            if (Timer < 20)
                return;
            Timer = 0;
            if (m_Status <= 3 && m_Status - 1 < m_Corner.Length)
                m_Corner[m_Status - 1].SetActive(true);
            m_Status++;
        }
    }
}
