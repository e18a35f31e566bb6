using System.Collections.Generic;

namespace Game45
{
    /// <summary>
    /// Normal游戏数据
    /// </summary>
    public class NormalGameData
    {
        /// <summary>
        /// 总得分
        /// </summary>
        public long m_iTotalLineScore;
        /// <summary>
        /// 该局是否有消除的图标
        /// </summary>
        public bool m_HasExplode;
        /// <summary>
        /// 该局是否有奖金
        /// </summary>
        public bool m_HasBonus;
        /// <summary>
        /// Plain flag with no tie to m_LineData or m_iTotalLineScore. Nothing in this class keeps
        /// them in step, so whoever fills the object must set all three together. A new instance
        /// starts false, with an empty line list and a score of zero.
        /// </summary>
        public bool m_HasLine;
        /// <summary>
        /// 盘面上的图标
        /// </summary>
        public List<int> m_GridIcon = new List<int>();
        /// <summary>
        /// 爆炸中奖图标速率
        /// </summary>
        public List<int> m_Ratio = new List<int>();
        /// <summary>
        /// 中奖线路
        /// </summary>
        public List<LineData> m_LineData = new List<LineData>();
        /// <summary>
        /// 奖金中奖图标
        /// </summary>
        public List<int> m_BonusIconsData = new List<int>();
        /// <summary>
        /// 奖金图标地图
        /// </summary>
        public bool[] m_bBonusDataMap = new bool[19];
        /// <summary>
        /// 奖金信息
        /// </summary>
        public List<BonusData> m_BonusData= new List<BonusData>();
        /// <summary>
        /// 爆炸中奖图标
        /// </summary>
        public List<int> m_ExplodeIcons = new List<int>();
        /// <summary>
        /// 爆炸图标地图
        /// </summary>
        public bool[] m_IsExplode = new bool[19];
        /// <summary>
        /// 爆炸速率
        /// </summary>
        public bool[] m_bIsRatio = new bool[8];
    }
}
