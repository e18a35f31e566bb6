using UnityEngine;

namespace Dalnetia
{
    /// <summary>
    /// Slot cell that swaps to its line sprite (the name list given by initLine) while it lies on
    /// a winning line.
    /// </summary>
    public class CSlotUnit : Public.CSlotUnit
    {
        string[] m_aryLineName;

        public void initLine(string[] aryLineName, int iHeight)
        {
            m_aryLineName = aryLineName;
            m_sprite.height = iHeight;
        }

        public override void setLineIcon(int index)
        {
            if (m_sprite == null || m_aryLineName == null)
                return;
            if (index >= 0 && index < m_aryLineName.Length)
                m_sprite.spriteName = m_aryLineName[index];
        }
    }
}
