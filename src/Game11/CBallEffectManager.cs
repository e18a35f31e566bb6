using UnityEngine;

namespace Game11
{
    /// <summary>
    /// Holds the plate's hole-prize effects (its child objects, laid out in the scene). An effect
    /// switched on stays up for SHOW_TICKS frames; closeAll takes every effect down.
    /// </summary>
    public class CBallEffectManager : UIWidget
    {
        const int SHOW_TICKS = 90;
        private int[] m_aryTick = new int[0];

        public void init()
        {
            m_aryTick = new int[transform.childCount];
        }

        public void reset()
        {
            closeAll();
        }

        public void tick()
        {
            int count = Mathf.Min(transform.childCount, m_aryTick.Length);
            for (int i = 0; i < count; i++)
            {
                GameObject go = transform.GetChild(i).gameObject;
                if (!go.activeSelf)
                {
                    m_aryTick[i] = 0;
                }
                else if (++m_aryTick[i] >= SHOW_TICKS)
                {
                    go.SetActive(false);
                    m_aryTick[i] = 0;
                }
            }
        }

        public void closeAll()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
            for (int i = 0; i < m_aryTick.Length; i++)
            {
                m_aryTick[i] = 0;
            }
        }
    }
}
