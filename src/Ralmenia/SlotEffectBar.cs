/*
 * Runs the win-line effects for one reel column, made of a list of SlotEffectUnit rows. The
 * manager clears and fills the winning row list, sets the icon data, then calls
 * StartIconEffectAnim. Each started unit later reports "CloseSlotIcon" and "UnitEffectEnd", and
 * the bar counts these reports, passing each state up through m_EffectBarEnd once all of its
 * started units have reported it. A column with no winning rows reports both states at once, so
 * the manager still gets one report per state from that column. tick must be called each frame for
 * the units to advance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Ralmenia
{
    /// <summary>
    /// SlotEffectBar 滾輪連線特效
    /// </summary>
    public class SlotEffectBar : MonoBehaviour
    {
        // 滾輪結束
        public delegate void m_delegate(string _state);
        public m_delegate m_EffectBarEnd = null;

        private Transform m_Trans = null;

        // 每一條線
        public List<SlotEffectUnit> m_EffectUnit;

        // 當下滾輪資料
        public List<int> m_BarIconData;

        // 勝利線列表
        public List<int> m_BarEffectData;

        // 迴圈用
        private int index_i = 0;

        // 執行特效動畫結束
        private int m_iDoneCount_Effect = 0;

        // 關閉動畫結束
        private int m_iDoneCount_Close = 0;

        // 執行動畫數量
        private int m_iAnimCount = 0;

        // 迴圈用
        private int Unit = 0;

        /// <summary>
        /// SlotEffectBar 初始設定
        /// </summary>
        /// <param name="_parent">設定要放置的父物件</param>
        /// <param name="_pos">設定初始化位置</param>
        /// <param name="_unitHeight">設定每個單位高度</param>
        public void SetInit(Transform _parent, Vector3 _pos, float _unitHeight)
        {
            m_Trans = transform;
            m_Trans.parent = _parent;
            m_Trans.localPosition = _pos;
            for (index_i = 0; index_i < m_EffectUnit.Count; index_i++)
            {
                // Units stack downward from the bar origin: with a unit height of 100, units 0, 1
                // and 2 sit at y 0, -100 and -200.
                m_EffectUnit[index_i].Position = new Vector3(0, -1 * _unitHeight * index_i, 0);
                m_EffectUnit[index_i].m_EffectUnitEnd = new SlotEffectUnit.m_delegate(OnEffectUnitEnd);
            }
        }

        /// <summary>
        /// SlotEffectBar tick函式
        /// </summary>
        public void tick()
        {
            for (Unit = 0; Unit < m_EffectUnit.Count; Unit++)
                m_EffectUnit[Unit].tick();
        }

        /// <summary>
        /// 打開全部的中獎連線
        /// </summary>
        /// <param name="_UnitIcons">設定顯示圖案</param>
        public void SetUnitIconEffect(List<int> _UnitIcons)
        {
            m_BarIconData = _UnitIcons;
            // Only unit 1 receives an icon highlight, using the icon value stored at index 1.
            index_i = 1;
            m_EffectUnit[index_i].SetIconEffect(m_BarIconData[index_i]);
        }

        /// <summary>
        /// 清除 m_BarEffectData list的內容物
        /// </summary>
        public void ClearBarEffectData()
        {
            m_BarEffectData.Clear();
        }

        /// <summary>
        /// 設定 m_BarEffectData list的內容物,中獎列
        /// </summary>
        /// <param name="_UnitData"></param>
        public void SetBarEffectData(int _UnitData)
        {
            // Duplicates are skipped, so m_iAnimCount later equals the number of distinct rows and
            // each row's unit is started once.
            if (!(m_BarEffectData.Contains(_UnitData)))
                m_BarEffectData.Add(_UnitData);
        }

        /// <summary>
        /// 開始執行連線動畫
        /// </summary>
        public void StartIconEffectAnim()
        {
            if (m_BarEffectData.Count > 0)
            {
                m_iDoneCount_Close = 0;
                m_iDoneCount_Effect = 0;
                m_iAnimCount = m_BarEffectData.Count;
                for (index_i = 0; index_i < m_BarEffectData.Count; index_i++)
                {
                    // The row number picks both the unit and its icon, so m_BarIconData must
                    // already have been set by SetUnitIconEffect.
                    m_EffectUnit[m_BarEffectData[index_i]].StartIconEffectAnim(m_BarIconData[m_BarEffectData[index_i]]);
                }
            }
            else
            {
                // 特效動畫結束
                if (m_EffectBarEnd != null)
                    m_EffectBarEnd("UnitEffectEnd");
                if (m_EffectBarEnd != null)
                    m_EffectBarEnd("CloseSlotIcon");
            }
        }

        /// <summary>
        /// 重設中獎連線特效
        /// </summary>
        public void ResetUnitEffect()
        {
            // 初始化
            for (index_i = 0; index_i < m_EffectUnit.Count; index_i++)
                m_EffectUnit[index_i].ResetEffectUnit();
        }

        /// <summary>
        /// 到達某點執行某項功能
        /// </summary>
        /// <param name="_state"></param>
        private void OnEffectUnitEnd(string _state)
        {
            // A state is passed up only when the count equals m_iAnimCount exactly; reports beyond
            // that are counted but not forwarded.
            if (_state == "CloseSlotIcon")
            {
                m_iDoneCount_Close++;
                if (m_iDoneCount_Close == m_iAnimCount)
                {
                    // 關閉動畫結束
                    if (m_EffectBarEnd != null)
                        m_EffectBarEnd("CloseSlotIcon");
                }
            }
            else if (_state == "UnitEffectEnd")
            {
                m_iDoneCount_Effect++;
                if (m_iDoneCount_Effect == m_iAnimCount)
                {
                    // 特效動畫結束
                    if (m_EffectBarEnd != null)
                        m_EffectBarEnd("UnitEffectEnd");
                }
            }
        }
    }
}
