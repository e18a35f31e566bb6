/*
 * Tracks one frame laid over a rectangular block of grid cells whose width and height come from
 * GameData for an icon size, anchored at PosX/PosY. setSingleShow marks cells inside the block as
 * shown and counts each cell once; when every cell is marked, IsSingleShowEnd becomes true. fadeIn
 * and fadeOut forward to the attached FadeEffect over 30 ticks, and reset clears the marks and
 * counters and hides the object. onStartInit must run first because it allocates the cell array
 * that setSingleShow and reset use.
 */
using UnityEngine;

namespace Galnevik
{
    public class FrameEffect : MonoBehaviour
    {
        private int m_nID;

        private GameData.IconSize m_IconSize;
        private int m_nWidth;
        private int m_nHeight;
        private int m_nPosX;
        private int m_nPosY;
        private int m_IconType = -1;
        private bool m_bIsShow;
        private bool m_bIsSingleShowEnd;
        private bool m_bIsActive;
        private bool m_bIsFadeOut;

        public FadeEffect m_FadeEffect;

        /// <summary>
        /// One flag per cell of the block, row-major, width × height entries; m_nSingleCount is
        /// that size and m_nShowCount the number marked so far.
        /// </summary>
        private bool[] m_bSingleShow;
        private int m_nSingleCount;
        private int m_nShowCount;

        public int ID
        {
            set
            {
                m_nID = value;
            }

            get
            {
                return m_nID;
            }
        }

        public GameData.IconSize iconSize
        {
            get
            {
                return m_IconSize;
            }

            set
            {
                m_IconSize = value;
            }
        }

        public int Width
        {
            get
            {
                return m_nWidth;
            }

            set
            {
                m_nWidth = value;
            }
        }

        public int Height
        {
            get
            {
                return m_nHeight;
            }

            set
            {
                m_nHeight = value;
            }
        }

        public int PosX
        {
            get
            {
                return m_nPosX;
            }

            set
            {
                m_nPosX = value;
            }
        }

        public int PosY
        {
            get
            {
                return m_nPosY;
            }

            set
            {
                m_nPosY = value;
            }
        }

        public bool IsShow
        {
            get
            {
                return m_bIsShow;
            }

            set
            {
                m_bIsShow = value;
            }
        }

        public int IconType
        {
            get
            {
                return m_IconType;
            }
            set
            {
                m_IconType = value;
            }
        }

        public bool IsSingleShowEnd
        {
            get
            {
                return m_bIsSingleShowEnd;
            }
        }

        public bool IsActive
        {
            get
            {
                return m_bIsActive;
            }
        }

        public bool IsFadeOut
        {
            get
            {
                return m_bIsFadeOut;
            }
        }

        public void onStartInit(int id, GameData.IconSize iconSize, int posX, int posY, int spaceWidth, int spaceHeight)
        {
            m_nID = id;
            m_IconSize = iconSize;
            m_nWidth = GameData.getIconWidth(iconSize);
            m_nHeight = GameData.getIconHeight(iconSize);

            m_nPosX = posX;
            m_nPosY = posY;
            m_bIsShow = false;
            m_bIsSingleShowEnd = false;
            m_bIsActive = false;

            // A block of 2 × 2 cells needs 4 distinct marks before IsSingleShowEnd is set.
            m_nSingleCount = m_nWidth * m_nHeight;
            m_bSingleShow = new bool[m_nSingleCount];
        }

        public void setSingleShow(int posX, int posY)
        {
            // Row-major offset from the anchor. With the anchor at (2,1) and width 2, cell (3,2)
            // gives 1 + 1 × 2 = 3. Both coordinates must lie inside the block, or the index
            // aliases another cell or falls outside the array.
            int indx = (posX - m_nPosX) + (posY - m_nPosY) * m_nWidth;

            // A cell already marked is ignored, so repeated calls for the same cell do not advance
            // the count.
            if (!m_bSingleShow[indx])
            {
                m_bSingleShow[indx] = true;
                addShowCount();
            }
        }

        public void setActive(bool value)
        {
            gameObject.SetActive(value);
            // The flag mirrors the GameObject state only when activation goes through this method.
            m_bIsActive = value;
        }

        /// <summary>
        /// Public, so a direct call advances the count without marking any cell.
        /// </summary>
        public void addShowCount()
        {
            m_nShowCount++;

            if (m_nShowCount >= m_nSingleCount)
            {
                m_bIsSingleShowEnd = true;
            }
        }

        public void fadeOut()
        {
            // Only sets the flag and starts a 1-to-0 fade; the object stays active.
            m_bIsFadeOut = true;
            m_FadeEffect.fadeOut(30);
        }

        public void fadeIn()
        {
            // Activates before fading so Update on the FadeEffect runs; the fade starts at alpha
            // 0.
            setActive(true);
            m_FadeEffect.fadeIn(30);
        }

        public void reset()
        {
            m_nShowCount = 0;
            m_bIsShow = false;
            m_bIsSingleShowEnd = false;
            m_bIsFadeOut = false;

            for (int i = 0; i < m_bSingleShow.Length; ++i)
            {
                m_bSingleShow[i] = false;
            }

            // Hides the object and sets alpha to 0 with no callback left pending, ready for the
            // next fadeIn.
            setActive(false);
            m_FadeEffect.reset(0);
        }
    }
}
