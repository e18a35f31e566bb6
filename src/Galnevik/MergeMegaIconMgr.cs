/*
 * Turns a final board of icon types, five reels by four rows, into a grid of piece indices and
 * merges blocks of one icon type into large icons. changeIcons clears m_ChangeResult to -1, then
 * places blocks in a fixed priority: free-game icons, then bonus icons, then any type, with the
 * larger size first in each pass. For each size checkMegaIcon first tries whole blocks inside the
 * grid, then blocks cut off by the top or bottom edge. A block is placed only where all its cells
 * are still -1 and the board holds one type throughout, so earlier placements always win. Cells
 * left unclaimed get the plain index of their icon.
 */
namespace Galnevik
{
    public class MergeMegaIconMgr
    {
        #region CONST_PROPERTY

        private enum eGameType
        {
            eNormal,
            eFree,
        }

        public static int ROLL_NUM;
        public static int ROW_NUM;

        private enum eSplitType
        {
            eTop,
            eBottom,
        }

        #endregion

        #region PRIVATE_VAR

        //判斷 Mega 上限
        private int m_MergeCount = 0;

        //存放變大圖示的 index
        private int[][] m_ChangeResult = new int[][] {
            new int[4],
            new int[4],
            new int[4],
            new int[4],
            new int[4]
        };

        //允許同一時間點上限只有四張大 icon
        private int m_MaxMergeCount = 4;

        //cheackCompleteMega 宣告
        private int checkCompleteMega_i;
        /// <summary>
        /// These fields, together with checkCompleteMega_i, hold checkCompleteMega's working
        /// values; each one is set at the start of every call, so nothing carries over between
        /// calls.
        /// </summary>
        private int checkCompleteMega_j;
        private int checkCompleteMega_startRoll;
        private int checkCompleteMega_startRow;
        private bool checkCompleteMega_isCanMerge;
        private bool checkCompleteMega_isCanFill;
        private bool checkCompleteMega_isContinue;
        private int checkCompleteMega_nIconType;
        private int checkCompleteMega_firstRoll;

        //checkSplitMega 宣告
        private int checkSplitMega_i;
        /// <summary>
        /// checkSplitMega's working values, also set at the start of every call.
        /// </summary>
        private int checkSplitMega_j;
        private int checkSplitMega_startRoll;
        private int checkSplitMega_startRow;
        private int checkSplitMega_height;
        private int checkSplitMega_showRowCount;
        private int checkSplitMega_tempShowRowCount;
        private bool checkSplitMega_isCanMerge;
        private bool checkSplitMega_isCanFill;
        private bool checkSplitMega_isContinue;
        private int checkSplitMega_nIconType;
        private int checkSplitMega_firstRoll;

        /// <summary>
        /// Buffer reused by the flat-array overload; it is overwritten on every call and passed on
        /// as the board.
        /// </summary>
        private int[][] changeIcons_tempData = new int[][]{new int[4],new int[4],new int[4],new int[4],new int[4]};

        #endregion

        #region PUBLIC_FUNCTION

        /// <summary>
        /// Unpacks a flat board of 20 entries stored row by row, five to a row: data[i + j * 5]
        /// becomes reel i, row j, so data[7] lands on reel 2, row 1. The array returned is the
        /// shared m_ChangeResult, which the next call overwrites.
        /// </summary>
        public int[][] changeIcons(int[] data, bool freeGameMode)
        {
            int i = 0;
            int j = 0;

            for (i = 0; i < 5; i++)
            {
                for (j = 0; j < 4; j++)
                {
                    changeIcons_tempData[i][j] = data[i + j * 5];
                }
            }

            return changeIcons(changeIcons_tempData, freeGameMode);
        }

        public int[][] changeIcons(int[][] data, bool freeGameMode)
        {
            int i = 0;
            int j = 0;
            int iconType = 0;
            bool isHaveIcon = false;

            // -1 marks a cell that no large icon has claimed yet; both fill checks and
            // fillUpOtherChangeResult rely on it.
            for (i = 0; i < 5; i++)
            {
                for (j = 0; j < 4; j++)
                {
                    m_ChangeResult[i][j] = -1;
                }
            }

            // The cap counter starts over for each board.
            setMergeCount(0);

            //FG 圖示在 freeGameMode 下可變成 4x4、3x3 大小
            //在 Normal 下變成 2x2
            iconType = GameData.ICON_FG;
            isHaveIcon = checkIsHaveIcon(iconType, data);

            if (isHaveIcon)
            {
                if (freeGameMode)
                {
                    // In free-game mode the checks read each block's type from the board instead
                    // of using iconType, so these calls can merge any type, not only free-game
                    // icons. e4x4 runs before e3x3 so the bigger size claims its cells first.
                    checkMegaIcon(GameData.IconSize.e4x4, iconType, data, freeGameMode);
                    checkMegaIcon(GameData.IconSize.e3x3, iconType, data, freeGameMode);
                }
                else
                {
                    checkMegaIcon(GameData.IconSize.e2x2, iconType, data, freeGameMode);
                }
            }

            //Bonus 圖示一定要變成兩倍寬、兩倍高，固定變成兩倍
            iconType = GameData.ICON_BONUS;
            isHaveIcon = checkIsHaveIcon(iconType, data);

            if (isHaveIcon)
            {
                checkMegaIcon(GameData.IconSize.e2x2, iconType, data, freeGameMode);
            }

            //除了上面兩種圖示外的其他 iconType
            iconType = -1;

            //freeGameMode 下放 4x4、3x3，Normal 下放 2x2
            if (freeGameMode)
            {
                // -1 makes the checks take each block's type from its start cell. In normal mode
                // only these placements are held to m_MaxMergeCount, while the free-game and bonus
                // placements made earlier still count toward it.
                checkMegaIcon(GameData.IconSize.e4x4, iconType, data, freeGameMode);
                checkMegaIcon(GameData.IconSize.e3x3, iconType, data, freeGameMode);
            }
            else
            {
                checkMegaIcon(GameData.IconSize.e2x2, iconType, data, freeGameMode);
            }

            // Runs last, so only cells that no block claimed get a plain index.
            fillUpOtherChangeResult(data);

            return m_ChangeResult;
        }

        #endregion

        #region PRIVATE_FUNCTION

        private bool isCanMergeMegaIcon()
        {
            if (m_MergeCount >= m_MaxMergeCount)
                return false;

            return true;
        }

        private void addMergeCount()
        {
            m_MergeCount++;
        }

        private void setMergeCount(int count)
        {
            m_MergeCount = count;
        }

        private bool checkIsHaveIcon(int iconType, int[][] temp)
        {
            bool isHaveIcon = false;

            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (temp[i][j] == iconType)
                    {
                        isHaveIcon = true;
                        break;
                    }
                }

                if (isHaveIcon)
                {
                    break;
                }
            }

            return isHaveIcon;
        }

        /// <summary>
        /// rollCheckCount and rowCheckCount are how many start reels and start rows are tried for a
        /// whole block; e2x2, for example, tries reels 0-3 and rows 0-2. They must agree with
        /// GameData's width and height for the size so that the later checks stay inside 5 reels
        /// and 4 rows. Any size not listed leaves both counts at 0, and nothing is placed.
        /// </summary>
        private void checkMegaIcon(GameData.IconSize iconSize, int iconType, int[][] temp, bool freeGameMode)
        {
            if (iconSize == GameData.IconSize.e1x1)
                return;

            int rollCheckCount = 0;
            int rowCheckCount = 0;

            if (iconSize == GameData.IconSize.e4x4)
            {
                rollCheckCount = 2;
                rowCheckCount = 1;
            }
            else if (iconSize == GameData.IconSize.e3x3)
            {
                rollCheckCount = 3;
                rowCheckCount = 2;
            }
            else if (iconSize == GameData.IconSize.e2x2)
            {
                rollCheckCount = 4;
                rowCheckCount = 3;
            }

            // Whole blocks are placed first, then slices cut by the top edge, then slices cut by
            // the bottom edge, each filling only what is still free.
            checkCompleteMega(iconSize, iconType, temp, rollCheckCount, rowCheckCount, freeGameMode);

            checkSplitMega(iconSize, iconType, temp, rollCheckCount, rowCheckCount, freeGameMode, eSplitType.eTop);
            checkSplitMega(iconSize, iconType, temp, rollCheckCount, rowCheckCount, freeGameMode, eSplitType.eBottom);
        }

        /// <summary>
        /// Scans start cells reel by reel and row by row, and places a block wherever its cells are
        /// all unclaimed and all hold the block's type. A block placed early in the scan makes
        /// later overlapping starts fail the fill check.
        /// </summary>
        private void checkCompleteMega(GameData.IconSize iconSize, int iconType, int[][] temp, int rollCheckCount, int rowCheckCount, bool freeGameMode)
        {
            checkCompleteMega_i = 0;
            checkCompleteMega_j = 0;
            checkCompleteMega_startRoll = 0;
            checkCompleteMega_startRow = 0;
            checkCompleteMega_isCanMerge = false;
            checkCompleteMega_isCanFill = false;
            checkCompleteMega_isContinue = false;
            checkCompleteMega_nIconType = 0;

            //iconType 的可能值有三種：Bonus、FG，其餘都是 -1
            //FreeGameMode 下或 iconType 為 -1 時，checkCompleteMega_nIconType 取自盤面
            if (iconType != -1)
                checkCompleteMega_nIconType = iconType;

            //FreeGameMode 下由第二輪開始
            checkCompleteMega_firstRoll = 0;
            if (freeGameMode)
                checkCompleteMega_firstRoll = 1;

            for (checkCompleteMega_i = checkCompleteMega_firstRoll; checkCompleteMega_i < rollCheckCount; checkCompleteMega_i++)
            {
                checkCompleteMega_startRoll = checkCompleteMega_i;

                for (checkCompleteMega_j = 0; checkCompleteMega_j < rowCheckCount; checkCompleteMega_j++)
                {
                    checkCompleteMega_startRow = checkCompleteMega_j;

                    // In free-game mode every start cell is tried with its own type, and the cap
                    // is not checked.
                    if (freeGameMode)
                    {
                        checkCompleteMega_nIconType = temp[checkCompleteMega_startRoll][checkCompleteMega_startRow];
                        checkCompleteMega_isCanMerge = true;
                    }
                    else
                    {
                        // Only generic merges in normal mode are capped; merges of a fixed type
                        // are always allowed but still raise the count.
                        if (iconType == -1)
                        {
                            checkCompleteMega_nIconType = temp[checkCompleteMega_startRoll][checkCompleteMega_startRow];
                            checkCompleteMega_isCanMerge = isCanMergeMegaIcon();
                        }
                        else
                        {
                            checkCompleteMega_isCanMerge = true;
                        }
                    }

                    if (checkCompleteMega_isCanMerge)
                    {
                        checkCompleteMega_isCanFill = isCanFillCompleteMega(iconSize, m_ChangeResult, checkCompleteMega_startRoll, checkCompleteMega_startRow);
                    }
                    else
                    {
                        checkCompleteMega_isCanFill = false;
                    }

                    if (checkCompleteMega_isCanFill)
                    {
                        checkCompleteMega_isContinue = checkCompleteMegaIsContinue(iconSize, checkCompleteMega_nIconType, temp, checkCompleteMega_startRoll, checkCompleteMega_startRow);

                        if (checkCompleteMega_isContinue)
                        {
                            fillOneInChangeResultForCompleteMega(iconSize, checkCompleteMega_nIconType, checkCompleteMega_startRoll, checkCompleteMega_startRow);
                            addMergeCount();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Places at most one partial block per start reel: along row 0 going down for eTop, or
        /// along row 3 going up for eBottom. The visible height grows from 1 to height - 1 while
        /// the rows stay unclaimed and of one type, and the first failure stops the growth. The
        /// last height that passed is the one used. With a height of 3, if one row fits and two do
        /// not, a one-row slice is placed.
        /// </summary>
        private void checkSplitMega(GameData.IconSize iconSize, int iconType, int[][] temp, int rollCheckCount, int rowCheckCount, bool freeGameMode, eSplitType splitType)
        {
            checkSplitMega_i = 0;
            checkSplitMega_j = 0;
            checkSplitMega_startRoll = 0;
            checkSplitMega_startRow = 0;
            checkSplitMega_height = getIconHeight(iconSize);
            checkSplitMega_showRowCount = 0;
            checkSplitMega_tempShowRowCount = 0;
            checkSplitMega_isCanMerge = false;
            checkSplitMega_isCanFill = false;
            checkSplitMega_isContinue = false;
            checkSplitMega_nIconType = 0;

            //iconType 的可能值有三種：Bonus、FG，其餘都是 -1
            //FreeGameMode 下或 iconType 為 -1 時，checkSplitMega_nIconType 取自盤面
            if (iconType != -1)
                checkSplitMega_nIconType = iconType;

            if (splitType == eSplitType.eTop)
            {
                checkSplitMega_startRow = 0;
            }
            else if (splitType == eSplitType.eBottom)
            {
                checkSplitMega_startRow = 3;
            }

            //FreeGameMode 下由第二輪開始
            checkSplitMega_firstRoll = 0;
            if (freeGameMode)
                checkSplitMega_firstRoll = 1;

            for (checkSplitMega_i = checkSplitMega_firstRoll; checkSplitMega_i < rollCheckCount; checkSplitMega_i++)
            {
                checkSplitMega_startRoll = checkSplitMega_i;
                checkSplitMega_showRowCount = 0;

                // Heights stop below the full height, because a fully visible block is handled by
                // checkCompleteMega.
                for (checkSplitMega_j = 1; checkSplitMega_j < checkSplitMega_height; checkSplitMega_j++)
                {
                    checkSplitMega_tempShowRowCount = checkSplitMega_j;
                   
                    if (freeGameMode)
                    {
                        // The type is read from the start cell on the edge row, so every tried
                        // height is compared against that one type.
                        checkSplitMega_nIconType = temp[checkSplitMega_startRoll][checkSplitMega_startRow];
                        checkSplitMega_isCanMerge = true;
                    }
                    else
                    {
                        if (iconType == -1)
                        {
                            checkSplitMega_nIconType = temp[checkSplitMega_startRoll][checkSplitMega_startRow];
                            checkSplitMega_isCanMerge = isCanMergeMegaIcon();
                        }
                        else
                        {
                            checkSplitMega_isCanMerge = true;
                        }
                    }

                    if (checkSplitMega_isCanMerge)
                    {
                        checkSplitMega_isCanFill = isCanFillSplitMega(iconSize, m_ChangeResult, checkSplitMega_startRoll, checkSplitMega_startRow, checkSplitMega_tempShowRowCount);
                    }
                    else
                    {
                        checkSplitMega_isCanFill = false;
                    }

                    if (checkSplitMega_isCanFill)
                    {
                        checkSplitMega_isContinue = checkSplitMegaIsContinue(iconSize, checkSplitMega_nIconType, temp, checkSplitMega_startRoll, checkSplitMega_startRow, checkSplitMega_tempShowRowCount);
                        if (checkSplitMega_isContinue)
                        {
                            checkSplitMega_showRowCount = checkSplitMega_tempShowRowCount;
                        }
                        else
                            break;
                    }
                    else
                        break;
                }

                // The slice is placed only if at least one row passed, and each placement raises
                // the merge count.
                if (checkSplitMega_showRowCount > 0)
                {
                    fillOneInChangeResultForSplitMega(iconSize, checkSplitMega_nIconType, checkSplitMega_startRoll, checkSplitMega_startRow, checkSplitMega_showRowCount);
                    addMergeCount();
                }
            }
        }

        /// <summary>
        /// True only if every cell of the width-by-height block starting at (startRoll, startRow)
        /// equals iconType; the scan stops at the first mismatch.
        /// </summary>
        private bool checkCompleteMegaIsContinue(GameData.IconSize iconSize, int iconType, int[][] temp, int startRoll, int startRow)
        {
            bool isContinue = false;
            int width = getIconWidth(iconSize);
            int height = getIconHeight(iconSize);
            int compareIconType = 0;

            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    isContinue = true;
                    compareIconType = temp[i + startRoll][j + startRow];

                    if (iconType != compareIconType)
                    {
                        isContinue = false;
                        break;
                    }
                }

                if (!isContinue)
                    break;
            }

            return isContinue;
        }

        /// <summary>
        /// Same test for a slice of showRowCount rows, clamped to the full height, that either
        /// starts at row 0 or ends at row 3; any other startRow returns false.
        /// </summary>
        private bool checkSplitMegaIsContinue(GameData.IconSize iconSize, int iconType, int[][] temp, int startRoll, int startRow, int showRowCount)
        {
            bool isContinue = false;
            int width = getIconWidth(iconSize);
            int height = (showRowCount <= getIconHeight(iconSize)) ? showRowCount : getIconHeight(iconSize);
            int compareIconType = 0;

            if (startRow == 0)
            {
                for (int i = 0; i < width; i++)
                {
                    for (int j = 0; j < height; j++)
                    {
                        isContinue = true;
                        compareIconType = temp[i + startRoll][j + startRow];

                        if (iconType != compareIconType)
                        {
                            isContinue = false;
                            break;
                        }
                    }

                    if (!isContinue)
                        break;
                }
            }
            else if (startRow == 3)
            {
                for (int i = 0; i < width; i++)
                {
                    for (int j = startRow; j >= (4 - height); j--)
                    {
                        isContinue = true;
                        compareIconType = temp[i + startRoll][j];

                        if (iconType != compareIconType)
                        {
                            isContinue = false;
                            break;
                        }
                    }

                    if (!isContinue)
                        break;
                }
            }

            return isContinue;
        }

        /// <summary>
        /// Writes piece indices in row-major order inside the icon. The cell i reels right and j
        /// rows down from the start gets iconType * GROUP_ICON_NUM + i + j * width plus the size
        /// offset; with a width of 3, the cell two reels right and one row down gets piece 5.
        /// </summary>
        private void fillOneInChangeResultForCompleteMega(GameData.IconSize iconSize, int iconType, int startRoll, int startRow)
        {
            int width = getIconWidth(iconSize);
            int height = getIconHeight(iconSize);

            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    m_ChangeResult[startRoll + i][startRow + j] = iconType * getGroupIconNum() + i + j * width + GameData.getIconInitIndexWithSize(iconSize);
                }
            }
        }

        private void fillOneInChangeResultForSplitMega(GameData.IconSize iconSize, int iconType, int startRoll, int startRow, int showRowCount)
        {
            int width = getIconWidth(iconSize);
            int height = showRowCount;
            // Rows of the icon hidden above the top edge. Skipping aboveRow_AddIndex * width
            // pieces makes the visible rows show the icon's lower part; for a height of 3 with 2
            // rows shown, one row is hidden and row 0 starts at piece width.
            int aboveRow_AddIndex = getIconHeight(iconSize) - height;

            if (startRow == 0)
            {
                for (int i = 0; i < width; i++)
                {
                    for (int j = 0; j < height; j++)
                    {
                        m_ChangeResult[startRoll + i][startRow + j] = aboveRow_AddIndex * width + iconType * getGroupIconNum() + i + j * width + GameData.getIconInitIndexWithSize(iconSize);
                    }
                }
            }
            else if (startRow == 3)
            {
                // A bottom slice occupies rows 4 - height through 3 and shows the icon's top rows,
                // so its pieces start at 0 with nothing skipped.
                int tempStartRow = 4 - height;
                for (int i = 0; i < width; i++)
                {
                    for (int j = 0; j < height; j++)
                    {
                        m_ChangeResult[startRoll + i][tempStartRow + j] = iconType * getGroupIconNum() + i + j * width + GameData.getIconInitIndexWithSize(iconSize);
                    }
                }
            }
        }

        /// <summary>
        /// Unclaimed cells get iconType * GROUP_ICON_NUM, which is piece 0 of the same numbering
        /// with no size offset.
        /// </summary>
        private void fillUpOtherChangeResult(int[][] finalData)
        {
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (m_ChangeResult[i][j] == -1)
                    {
                        m_ChangeResult[i][j] = finalData[i][j] * getGroupIconNum();
                    }
                }
            }
        }

        /// <summary>
        /// Receives m_ChangeResult and is true only if every cell the block would cover is still
        /// -1.
        /// </summary>
        private bool isCanFillCompleteMega(GameData.IconSize iconSize, int[][] temp, int startRoll, int startRow)
        {
            bool isFull = false;
            int width = getIconWidth(iconSize);
            int height = getIconHeight(iconSize);

            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    isFull = true;

                    if (temp[i + startRoll][j + startRow] != -1)
                    {
                        isFull = false;
                        break;
                    }
                }

                if (!isFull)
                    break;
            }

            return isFull;
        }

        /// <summary>
        /// Same check for a slice of showRowCount rows at the top or bottom edge; any other
        /// startRow returns false.
        /// </summary>
        private bool isCanFillSplitMega(GameData.IconSize iconSize, int[][] temp, int startRoll, int startRow, int showRowCount)
        {
            bool isFull = false;
            int width = getIconWidth(iconSize);
            int height = showRowCount;

            if (startRow == 0)
            {
                for (int i = 0; i < width; i++)
                {
                    for (int j = 0; j < height; j++)
                    {
                        isFull = true;

                        if (temp[i + startRoll][j + startRow] != -1)
                        {
                            isFull = false;
                            break;
                        }
                    }

                    if (!isFull)
                        break;
                }
            }
            else if (startRow == 3)
            {
                for (int i = 0; i < width; i++)
                {
                    for (int j = startRow; j >= (4 - height); j--)
                    {
                        isFull = true;

                        if (temp[i + startRoll][j] != -1)
                        {
                            isFull = false;
                            break;
                        }
                    }

                    if (!isFull)
                        break;
                }
            }

            return isFull;
        }

        private int getGroupIconNum() { return GameData.GROUP_ICON_NUM; }
        private int getIconWidth(GameData.IconSize iconSize) { return GameData.getIconWidth(iconSize); }
        private int getIconHeight(GameData.IconSize iconSize) { return GameData.getIconHeight(iconSize); }

        #endregion
    }
}
