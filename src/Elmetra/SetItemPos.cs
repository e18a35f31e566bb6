/*
 * Positions objects once on Start, following the mode chosen in the inspector. Fixed leaves the
 * object where it is, and Coordinate moves it to one listed position picked at random. RandomRange
 * picks random x and y within the bounds, while Group picks one of up to five position lists and
 * applies it item by item to m_groupItem. Only the fields matching the chosen mode are read.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Elmetra
{
    public class SetItemPos : MonoBehaviour
    {
        public enum eItemPos
        {
            Fixed = 0, // 固定位置
            Coordinate = 1, // 任意座標轉換
            RandomRange = 2, // 範圍內隨機轉換
            Group = 3, // 分組轉換
        }
        public eItemPos m_itemPose;
        #region Value
        /// <summary>
        /// Its z stays zero in RandomRange mode, since only x and y are ever assigned.
        /// </summary>
        Vector3 m_currentPos;

        // RandomRange
        public float m_minX;
        /// <summary>
        /// Bounds for RandomRange; the float Random.Range can return either end of each range.
        /// </summary>
        public float m_maxX;

        public float m_minY;
        public float m_maxY;

        // Coordinate
        public List<Vector3> m_Vec3 = new List<Vector3>();

        // Group
        public int m_groupCount = 3;
        /// <summary>
        /// Objects moved in Group mode; each chosen list must have at least as many entries as this
        /// list, in matching order.
        /// </summary>
        public List<GameObject> m_groupItem = new List<GameObject>();

        /// <summary>
        /// Lists for groups 0 to 4; only the first m_groupCount of them can be chosen.
        /// </summary>
        public List<Vector3> m_group0 = new List<Vector3>();
        public List<Vector3> m_group1 = new List<Vector3>();
        public List<Vector3> m_group2 = new List<Vector3>();
        public List<Vector3> m_group3 = new List<Vector3>();
        public List<Vector3> m_group4 = new List<Vector3>();
        #endregion
        #region  Function
        // Use this for initialization
        void Start()
        {
            // Runs once, so the position does not change again for the life of the object.
            switch (m_itemPose)
            {
                case eItemPos.Fixed:
                    break;
                case eItemPos.Coordinate:
                    // The integer Random.Range excludes its upper bound, so every listed position
                    // can be picked; the list must hold at least one entry.
                    m_currentPos = m_Vec3[Random.Range(0, m_Vec3.Count)];
                    gameObject.transform.localPosition = m_currentPos;
                    break;
                case eItemPos.RandomRange:
                    m_currentPos.x = Random.Range(m_minX, m_maxX);
                    m_currentPos.y = Random.Range(m_minY, m_maxY);
                    gameObject.transform.localPosition = m_currentPos;
                    break;
                case eItemPos.Group:
                    // The upper bound is excluded, so the default 3 gives 0, 1 or 2. An index of 5
                    // or more matches no branch below and leaves every item where it was.
                    int index = Random.Range(0, m_groupCount);
                    for (int i = 0; i < m_groupItem.Count; ++i)
                    {
                        if (index == 0)
                        {
                            m_groupItem[i].transform.localPosition = m_group0[i];
                        }
                        else if (index == 1)
                        {
                            m_groupItem[i].transform.localPosition = m_group1[i];
                        }
                        else if (index == 2)
                        {
                            m_groupItem[i].transform.localPosition = m_group2[i];
                        }
                        else if (index == 3)
                        {
                            m_groupItem[i].transform.localPosition = m_group3[i];
                        }
                        else if (index == 4)
                        {
                            m_groupItem[i].transform.localPosition = m_group4[i];
                        }
                    }
                    break;
            }
        }
        #endregion
    }
}
