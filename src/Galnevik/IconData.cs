/*
 * Holds one icon placed on the board: the size, type and position it was given, plus the width,
 * height and index offset that GameData reports for that size at construction. Every field can be
 * read and written through its property. Setting IconSize later does not recompute the width,
 * height or offset derived from it.
 */
using UnityEngine;

namespace Galnevik
{
    public class IconData
    {
        #region PRIVATE_VAR

        private GameData.IconSize m_IconSize;
        private int m_nIconType;
        private int m_nWidth;
        private int m_nHeight;
        private int m_nPosX;
        private int m_nPosY;
        private int m_nAddIndexWithSize;

        #endregion

        #region PUBLIC_FUNCTION

        public IconData(GameData.IconSize iconSize, int icon, int posX, int posY)
        {
            m_IconSize = iconSize;
            m_nIconType = icon;
            m_nPosX = posX;
            m_nPosY = posY;

            m_nWidth = GameData.getIconWidth(iconSize);
            m_nHeight = GameData.getIconHeight(iconSize);

            // Same size offset that MergeMegaIconMgr adds to the piece index of each cell of a
            // large icon.
            m_nAddIndexWithSize = GameData.getIconInitIndexWithSize(iconSize);
        }

        #endregion

        #region PROPERTY

        public GameData.IconSize IconSize
        {
            get { return m_IconSize; }
            set { m_IconSize = value; }
        }

        public int IconType
        {
            get { return m_nIconType; }
            set { m_nIconType = value; }
        }

        public int Width
        {
            get { return m_nWidth; }
            set { m_nWidth = value; }
        }

        public int Height
        {
            get { return m_nHeight; }
            set { m_nHeight = value; }
        }

        public int PosX
        {
            get { return m_nPosX; }
            set { m_nPosX = value; }
        }

        public int PosY
        {
            get { return m_nPosY; }
            set { m_nPosY = value; }
        }

        public int AddIndexWithSize { 
            get { return m_nAddIndexWithSize; }
            set { m_nAddIndexWithSize = value; }
        }


        #endregion
    }
}
