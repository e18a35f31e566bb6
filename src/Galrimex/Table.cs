/*
 * Moves the table transform along precomputed y tracks that match the man's animation frames. Play
 * picks a row of m_PosY from the animation type and step, and converts each y (with fixed x 484)
 * through BonusMgr.GetPos into m_PosList. ManAni2 then calls UpdatePos with each frame index to
 * place the table.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Galrimex{
public class Table : MonoBehaviour
{
    #region 位移處理

    /// <summary>
    /// Each row holds one y per animation frame. Rows 0 to 10 cover step and type combinations;
    /// rows 11 to 14 are lift, lift standby, win and fail.
    /// </summary>
    int[][] m_PosY = new int[][]{
        new int[]{303, 308, 311, 312, 311, 311, 309, 305, 301, 298, 294, 292, 293, 293},//1
        new int[]{293},
        new int[]{312, 319, 323, 329, 333, 328, 321, 316, 312, 310, 311, 312, 313, 314},//2
        new int[]{330, 335, 336, 336, 333, 329, 324, 320, 315, 314, 313, 314, 314, 315},
        new int[]{315, 315, 315, 314, 313, 313, 312, 312, 312, 312, 313, 314, 314, 315, 315, 315},//3
        new int[]{330, 335, 336, 336, 334, 329, 326, 320, 316, 314, 313, 314, 314, 315},
        new int[]{314, 314, 314, 314, 313, 313, 313, 312, 312, 313, 313, 314, 314, 315, 315, 315},//4
        new int[]{365, 365, 365, 364, 362, 360, 358, 356, 351, 348, 345, 343, 341, 340},
        new int[]{339, 342, 344, 345, 348, 349, 347, 346, 344, 344, 341, 340},//5
        new int[]{365, 365, 365, 364, 362, 360, 358, 356, 351, 348, 345, 343, 341, 340},
        new int[]{339, 342, 344, 346, 348, 350, 348, 346, 344, 345, 340, 340},//6
        new int[]{352, 366, 365, 365, 364, 361, 358, 354, 350, 345, 339, 331, 320, 274, 228, 230, 232, 233, 232, 232},//7 
        new int[]{231, 232, 234, 233, 231, 233, 232, 233},
        new int[]{275, 281, 278, 280, 280, 281},
        new int[]{289, 371, 388, 384, 388, 387, 388, 388, 388, 388, 388, 388, 388, 388, 388}
    };

    Vector2 m_TempPos = Vector2.zero;
    #endregion

    public void Play(int step, ManAni2.enuType type)
    {
        if (type == ManAni2.enuType.manlift)
            m_iStatus = 11;
        else if (type == ManAni2.enuType.manliftstandby)
            m_iStatus = 12;
        else if (type == ManAni2.enuType.manwin)
            m_iStatus = 13;
        else if (type == ManAni2.enuType.manfail)
            m_iStatus = 14;
        else
            m_iStatus = (int)type + ((step <= 2) ? (step - 1) * 3 : (step * 2 - 1));

        // Row 1 (step 1 standby) has a single entry, so the table is placed once and UpdatePos
        // leaves it there.
        if (m_iStatus == 1)
        {
            m_TempPos.x = 484;
            m_TempPos.y = m_PosY[m_iStatus][0];

            BonusMgr.GetPos(m_TempPos, out m_TempPos);
            m_Trans.localPosition = m_TempPos;
        }
        else
        {
            m_PosList.Clear();

            for (i = 0; i < m_PosY[m_iStatus].Length; i++ )
            {
                m_TempPos.x = 484;
                m_TempPos.y = m_PosY[m_iStatus][i];

                BonusMgr.GetPos(m_TempPos, out m_TempPos);
                m_PosList.Add(m_TempPos);

            }
        }
    }

    public Transform m_Trans;
    List<Vector2> m_PosList = new List<Vector2>();

    int i;

    public void UpdatePos(int index)
    {
        if (m_iStatus == 1)
            return;
        else if(m_iStatus == 13)
        {
            // The win row has 6 entries while the win animation has 27 frames, so from frame index
            // 6 on, the table holds the last position.
            if (index > m_PosList.Count - 1)
                index = m_PosList.Count - 1;

            m_Trans.localPosition = m_PosList[index];
        }
        else
        {
            // Other rows need an entry for every frame index the animation sends.
            m_Trans.localPosition = m_PosList[index];
        }
         
    }

    /// <summary>
    /// Stays -1 until the first Play; ManAni2 also sets it to 1 to freeze the table.
    /// </summary>
    public int m_iStatus = -1;
}
}
