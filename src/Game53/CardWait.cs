/*
 * Overlay shown on a card waiting to be played: it tints its second sprite from a colour palette
 * and stacks all its sprites on consecutive depths starting from a base CardUnit supplies.
 */
using UnityEngine;

namespace Game53
{
    public class CardWait : MonoBehaviour
    {
        public UISprite[] m_Units;
        public Color[] m_Color;

        int i = 0;
        public void SetColor(int e_iColor)
        {
            // e_iColor must be a valid index into m_Color; CardUnit only calls this for colours
            // 0–3.
            m_Units[1].color = m_Color[e_iColor];
        }

        public void SetDepth(int e_iDepth)
        {
            for (i = 0; i < m_Units.Length; i++)
            {
                // Sprites take consecutive depths, e.g. base 123 with three sprites gives 123,
                // 124, 125.
                m_Units[i].depth = e_iDepth + i;
            }
        }
    }
}
