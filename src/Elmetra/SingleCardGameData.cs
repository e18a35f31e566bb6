/*
 * Holds one card's game data, where entry i goes to the card's i-th game type and an index past
 * the end throws.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Elmetra
{
    public class SingleCardGameData
    {
        public int m_iCardTypeNum;
        public List<BaseDataType> m_listData = new List<BaseDataType>();
        public BaseDataType GetBaseDataType(int gameIndex)
        {
            return m_listData[gameIndex];
        }
    }
}
