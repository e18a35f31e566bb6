namespace Game14
{
    /// <summary>
    /// One cell's point: its icon (8 and up are the bonus forms of icons 0-7), its bonus type
    /// (icon / 8) and its level; a cell explodes when its level reaches 4.
    /// </summary>
    public class CPointData
    {
        public int m_iIcon;
        public int m_iBonusType;
        public int m_iLevel;

        public CPointData(int icon, int bonusType)
        {
            m_iIcon = icon;
            m_iBonusType = bonusType;
        }
    }
}
