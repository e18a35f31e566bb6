/*
 * Runs the rainbow-wild sequence over a grid of six columns with four IconAnimUnit cells each;
 * grid position p is column p / 4, row p % 4. SetRainbowCount reads the position data and spawns
 * one ParablaUnit per flight. Each cell's finished rainbow effect calls StartRainbowTrans, and the
 * last of these launches the flights. Each landed flight calls ParablaAnimOver. Update then runs a
 * frame-counted tail that changes the target icons, dims the balls, destroys them and notifies
 * GameMain.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lanririo
{
    public class IconAnimMgr : MonoBehaviour
    {
        /// <summary>
        /// Handed to every cell in Start; cells report finished rainbow effects to whichever
        /// manager is assigned here.
        /// </summary>
        public IconAnimMgr m_IconAnimMgr;
        public SlotMgr m_SlotMgr;
        public GameObject EffectCamera;
        public GameObject m_ParablaPrefab;

        public IconAnimUnit[] m_IconAnimUnitBar00 = new IconAnimUnit[4];
        public IconAnimUnit[] m_IconAnimUnitBar01 = new IconAnimUnit[4];
        public IconAnimUnit[] m_IconAnimUnitBar02 = new IconAnimUnit[4];
        public IconAnimUnit[] m_IconAnimUnitBar03 = new IconAnimUnit[4];
        public IconAnimUnit[] m_IconAnimUnitBar04 = new IconAnimUnit[4];
        public IconAnimUnit[] m_IconAnimUnitBar05 = new IconAnimUnit[4];

        /// <summary>
        /// Filled in Start in column order, so its index is the column number that GetIndex_Column
        /// returns.
        /// </summary>
        public List<IconAnimUnit[]> m_IconAnimBar = new List<IconAnimUnit[]>();
        public List<ParablaUnit> m_ParablaList = new List<ParablaUnit>();

        // 彩虹动画时间控制
        private string m_AnimState = "Idle";
        /// <summary>
        /// Counts Update calls during DelayWaitChange, so the 3, 10 and 50 marks are frames, not
        /// seconds.
        /// </summary>
        private int m_iTimer;

        // 彩虹动画 数量
        private int m_RainbowCount;
        /// <summary>
        /// Flights spawned by SetRainbowCount. This is also how many landings ParablaAnimOver waits
        /// for and how many targets Update touches.
        /// </summary>
        private int m_ParablaCount;

        // 动画计数器
        private int m_ActionIndex;
        // 通用循环数
        private int index;

        // 彩虹位置表 
        public List<int> m_RainbowData;


        void Start()
        {
            for (index = 0; index < 4; index++)
            {
                m_IconAnimUnitBar00[index].SetIconAnimMgr(m_IconAnimMgr, index);
                m_IconAnimUnitBar01[index].SetIconAnimMgr(m_IconAnimMgr, index);
                m_IconAnimUnitBar02[index].SetIconAnimMgr(m_IconAnimMgr, index);
                m_IconAnimUnitBar03[index].SetIconAnimMgr(m_IconAnimMgr, index);
                m_IconAnimUnitBar04[index].SetIconAnimMgr(m_IconAnimMgr, index);
                m_IconAnimUnitBar05[index].SetIconAnimMgr(m_IconAnimMgr, index);
            }

            m_IconAnimBar.Add(m_IconAnimUnitBar00);
            m_IconAnimBar.Add(m_IconAnimUnitBar01);
            m_IconAnimBar.Add(m_IconAnimUnitBar02);
            m_IconAnimBar.Add(m_IconAnimUnitBar03);
            m_IconAnimBar.Add(m_IconAnimUnitBar04);
            m_IconAnimBar.Add(m_IconAnimUnitBar05);
        }


        /// <summary>
        /// Only DelayWaitChange does work here. Idle and ParablaMove return with nothing done, so
        /// during flights progress comes only from ParablaAnimOver callbacks.
        /// </summary>
        void Update()
        {
            if (m_AnimState == "Idle")
            {
                return;
            }

            if (m_AnimState == "DelayWaitChange")
            {
                m_iTimer++;
                if (m_iTimer == 3)
                {
                    // 修改图标Icon
                    for (index = 0; index < m_ParablaCount; index++)
                    {
                        // Targets start at m_RainbowData[3 + m_RainbowCount], the same slots the
                        // flights land on.
                        m_SlotMgr.SetTargetIcon(m_RainbowData[3 + m_RainbowCount + index], 8);
                    }
                }
                else if (m_iTimer == 10)
                {
                    // 关掉发光
                    for (index = 0; index < m_ParablaCount; index++)
                    {
                        m_ParablaList[index].CloseEffectBall();
                    }
                }
                else if (m_iTimer == 50)
                {
                    // 清理飞行图标
                    for (index = 0; index < m_ParablaCount; index++)
                    {
                        Destroy(m_ParablaList[index].gameObject);
                    }

                    // SetRainbowCount appends rather than replaces, so this is what empties the
                    // list for the next sequence.
                    m_ParablaList.Clear();
                    m_iTimer = 0;
                    m_AnimState = "Idle";
                    // 通知 彩虹动画结束
                    GameMain.GetInstance.RainbowWildAnimOver();
                }
            }
        }

        // 获取 对应动画IconUnit Bar
        public IconAnimUnit[] GetIconUnitBar(int _BarIndex)
        {
            if (_BarIndex == 0)
            {
                return m_IconAnimUnitBar00;
            }
            else if (_BarIndex == 1)
            {
                return m_IconAnimUnitBar01;
            }
            else if (_BarIndex == 2)
            {
                return m_IconAnimUnitBar02;
            }
            else if (_BarIndex == 3)
            {
                return m_IconAnimUnitBar03;
            }
            else if (_BarIndex == 4)
            {
                return m_IconAnimUnitBar04;
            }
            else if (_BarIndex == 5)
            {
                return m_IconAnimUnitBar05;
            }

            // Indexes outside 0 to 5 fall through to column 0.
            return m_IconAnimUnitBar00;
        }

        // 获取 彩虹动画数据
        public void SetRainbowCount(List<int> _data)
        {
            // Element 1 is the rainbow count R and element 2 decides the branch. Positions begin
            // at element 3 with R source cells, followed by the flight targets. Both counters are
            // reset here, but m_ParablaList is only appended to.
            m_ParablaCount = 0;
            m_ActionIndex = 0;
            m_RainbowData = _data;
            m_RainbowCount = m_RainbowData[1];

            // 百搭彩虹牌型
            if (m_RainbowData[2] >= m_RainbowCount * 2)
            {
                // Two flights per source: flight k starts at source k / 2 and lands on target k.
                // Example: R = 2 with element 2 = 5 gives four flights. Flights 0 and 1 leave
                // m_RainbowData[3], flights 2 and 3 leave m_RainbowData[4], and they land on [5]
                // to [8].
                m_ParablaCount = m_RainbowCount * 2;

                for (index = 0; index < m_ParablaCount; index++)
                {
                    m_ParablaList.Add(NGUITools.AddChild(EffectCamera, m_ParablaPrefab).GetComponent<ParablaUnit>());
                }

                for (index = 0; index < m_ParablaCount; index++)
                {
                    m_ParablaList[index].onParablaAnimOver = ParablaAnimOver;

                    m_ParablaList[index]
                        .SetParablaAnim(m_IconAnimBar[GetIndex_Column(m_RainbowData[3 + (index / 2)])]
                        [GetIndex_Row(m_RainbowData[3 + (index / 2)])].transform.localPosition,
                        m_IconAnimBar[GetIndex_Column(m_RainbowData[3 + m_RainbowCount + index])]
                        [GetIndex_Row(m_RainbowData[3 + m_RainbowCount + index])].transform.localPosition);
                }
            }
            else
            {
                // Here the flight count is element 2 itself. Flight k starts m_ParablaCount
                // entries after its target list begins, with k / 2 pairing two flights per start
                // entry. Example: R = 1 with element 2 = 1 flies from m_RainbowData[5] to
                // m_RainbowData[4].
                m_ParablaCount = m_RainbowData[2];

                for (index = 0; index < m_ParablaCount; index++)
                {
                    m_ParablaList.Add(NGUITools.AddChild(EffectCamera, m_ParablaPrefab).GetComponent<ParablaUnit>());
                }

                for (index = 0; index < m_ParablaCount; index++)
                {
                    m_ParablaList[index].onParablaAnimOver = ParablaAnimOver;

                    m_ParablaList[index]
                        .SetParablaAnim(m_IconAnimBar[GetIndex_Column(m_RainbowData[3 + m_RainbowCount + m_ParablaCount +(index / 2)])]
                        [GetIndex_Row(m_RainbowData[3 + m_RainbowCount + m_ParablaCount + (index / 2)])].transform.localPosition,
                        m_IconAnimBar[GetIndex_Column(m_RainbowData[3 + m_RainbowCount + index])]
                        [GetIndex_Row(m_RainbowData[3 + m_RainbowCount + index])].transform.localPosition);
                }
            }
        }

        // 爆炸动画结束
        public void StartRainbowTrans()
        {
            // Counts finished rainbow effects; only the R-th call acts, and it resets the counter
            // so ParablaAnimOver can reuse it. With no flights it goes straight to the delayed
            // icon change.
            m_ActionIndex++;

            if (m_ActionIndex == m_RainbowCount)
            {
                m_ActionIndex = 0;
                // 抛物体 飞行
                if (m_ParablaCount > 0)
                {
                    m_AnimState = "ParablaMove";

                    for (index = 0; index < m_ParablaCount; index++)
                    {
                        m_ParablaList[index].StartParablaMove();
                    }
                }
                else
                {
                    m_AnimState = "DelayWaitChange";
                }
            }
        }
        // 抛物体动画结束
        public void ParablaAnimOver()
        {
            // Shares m_ActionIndex with StartRainbowTrans, which left it at 0. The sound plays
            // once, when the last flight lands.
            m_ActionIndex++;

            if (m_ActionIndex == m_ParablaCount)
            {
                GameMain.GetInstance.m_SoundMgr.PlaySound((int)EGameSoundOut.eGSO_103_Rainbow);
                m_ActionIndex = 0;
                m_AnimState = "DelayWaitChange";
            }
        }
        /// <summary>
        /// Four cells per column, so position 13 gives column 3.
        /// </summary>
        private int GetIndex_Column(int _Index)
        {
            return _Index / 4;
        }
        /// <summary>
        /// Position 13 gives row 1.
        /// </summary>
        private int GetIndex_Row(int _Index)
        {
            return _Index % 4;
        }
    }
}
