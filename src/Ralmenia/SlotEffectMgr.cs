/*
 * Coordinates win-line effects across all reel columns and reports when they finish. Init spawns
 * one SlotEffectBar per column and subscribes to its end signal. SetSlotRunLineEffect sums the
 * line scores, marks each winning position on its column and starts every column. The columns'
 * "CloseSlotIcon" reports lead to m_EffectCloseIcon receiving the winning positions, and their
 * "UnitEffectEnd" reports switch the step to LineEffectEnd. Update ticks every column each frame
 * and, five frames after that switch, shows the round score and raises "RunLineEnd" through
 * m_SlotEffectEnd.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Ralmenia
{
    public class SlotEffectMgr : MonoBehaviour
    {
        public delegate void m_delegate(string _state);
        public m_delegate m_SlotEffectEnd = null;

        public delegate void m_delegate_efMgrData(List<int> _barData);
        public m_delegate_efMgrData m_EffectCloseIcon = null;

        // 執行步驟
        public enum enuSlotEffectStep
        {
            Idle,           // 靜止
            RunLineEffect,  // 開始連線動畫
            LineEffectEnd,  // 連線動畫結束
        }
        public enuSlotEffectStep m_eSlotEffectStep = enuSlotEffectStep.Idle;

        // 滾輪特效單位
        public GameObject m_pSlotEffectBar = null;
        private List<SlotEffectBar> m_listEffectBarUnit = new List<SlotEffectBar>();
        public int m_LineDelay = 0;

        // 總分
        private int m_RoundSlotScore = 0;

        // 特效
        private List<List<int>> m_SlotRunLineData = null;                  //中獎線
        /// <summary>
        /// Every winning position of the round in order, repeated when lines share a cell; handed
        /// to m_EffectCloseIcon.
        /// </summary>
        private List<int> m_SlotWinPos = new List<int>();                 //每次所有中獎位置

        private int m_iDoneCount_Effect = 0;                //執行特效動畫結束
        private int m_iDoneCount_Close = 0;                 //關閉動畫結束

        private int bar = 0;                            //迴圈用
        private int index_i = 0;
        private int index_k = 0;
        private int m_Tick = 0;


        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="_BarCount">總共幾個滾輪</param>
        /// <param name="_IconWidth">Icon的寬度</param>
        /// <param name="_IconHeight">Icon的高度</param>
        public void Init(int _BarCount, int _IconWidth, int _IconHeight, int _BarBetween, float _SlotOffset_Vertical)
        {
            // 設定特效 Position
            for (index_i = 0; index_i < _BarCount; index_i++)
            {
                var go = NGUITools.AddChild(gameObject, m_pSlotEffectBar);
                var effectBar = go.GetComponent<SlotEffectBar>();
                m_listEffectBarUnit.Add(effectBar);
                m_listEffectBarUnit[index_i].m_EffectBarEnd = new SlotEffectBar.m_delegate(onEffectBarEnd);
                // Columns are centred by integer division: with 3 bars the offset is 1, giving x =
                // -(width + gap), 0 and width + gap; with 4 bars the offset is still 1, so the row
                // sits shifted right.
                m_listEffectBarUnit[index_i].SetInit(transform, new Vector3((_IconWidth + _BarBetween)*(index_i - (_BarCount - 1) / 2), _SlotOffset_Vertical, 0.0f), _IconHeight);
                go.name = "SlotEffectBar_" + index_i;
            }

        }


        /// <summary>
        /// tick函式
        /// </summary>
        private void Update()
        {
            for (bar = 0; bar < m_listEffectBarUnit.Count; bar++)
                m_listEffectBarUnit[bar].tick();

            switch (m_eSlotEffectStep)
            {
                case enuSlotEffectStep.RunLineEffect:
                    break;

                case enuSlotEffectStep.LineEffectEnd:
                    // Waits five frames after the column effects end before showing the score.
                    m_Tick++;
                    if(m_Tick >= 5)
                    {
                        m_Tick = 0;
                        m_eSlotEffectStep = enuSlotEffectStep.Idle;
                        GameMain.GetInstance.ShowScore(m_RoundSlotScore, true);
                        OnSlotEffectEnd("RunLineEnd");
                    }
                    break;
            }
        }

        /// <summary>
        /// 開啟中獎連線動畫
        /// </summary>
        /// <param name="_SlotData">每次滾輪結果</param>
        /// <param name="_slotRunLineData">每次中獎狀態</param>
        public void SetSlotRunLineEffect(List<List<int>> _SlotData, List<List<int>> _slotRunLineData)
        {
            m_Tick = m_LineDelay - 1;
            m_RoundSlotScore = 0;
            // 設定中獎線列表
            m_SlotRunLineData = _slotRunLineData;

            // 清除列表內容物
            for (index_i = 0; index_i < m_listEffectBarUnit.Count; index_i++)
                m_listEffectBarUnit[index_i].ClearBarEffectData();

            // 設定顯示圖案
            m_SlotWinPos.Clear();
            for (index_i = 0; index_i < m_SlotRunLineData.Count; index_i++)
            {
                // Each line list holds its score at element 0 and cell positions from element 2
                // on; element 1 is not read here.
                m_RoundSlotScore += m_SlotRunLineData[index_i][0];

                for (index_k = 2; index_k < m_SlotRunLineData[index_i].Count; index_k++)
                {
                    m_SlotWinPos.Add(m_SlotRunLineData[index_i][index_k]);
                    // 找到 bar
                    m_listEffectBarUnit[m_SlotRunLineData[index_i][index_k] / 3].SetUnitIconEffect(_SlotData[m_SlotRunLineData[index_i][index_k] / 3]);

                    // 找到 bar 的 pos
                    m_listEffectBarUnit[m_SlotRunLineData[index_i][index_k] / 3].SetBarEffectData(m_SlotRunLineData[index_i][index_k] % 3);
                }

                // Columns are started only after the last line has been marked; with an empty line
                // list this method starts none and no end signal follows.
                if (index_i + 1 == m_SlotRunLineData.Count)
                {

                    m_iDoneCount_Effect = 0;        //執行特效動畫結束
                    m_iDoneCount_Close = 0;         //關閉動畫結束

                    for (bar = 0; bar < m_listEffectBarUnit.Count; bar++)
                    {
                        m_listEffectBarUnit[bar].StartIconEffectAnim();
                    }
                }
            }
        }

        /// <summary>
        /// 重設
        /// </summary>
        public void ResetEffect(bool _ResetAll)
        {
            //初始化
            for (index_i = 0; index_i < m_listEffectBarUnit.Count; index_i++)
                m_listEffectBarUnit[index_i].ResetUnitEffect();
        }

        /// <summary>
        /// 到達某點執行某項功能
        /// </summary>
        /// <param name="_state"></param>
        private void onEffectBarEnd(string _state)
        {
            if(_state == "CloseSlotIcon")
            {
                m_iDoneCount_Close++;
                // Fires on exactly the third column report, however many columns Init created; the
                // count is reset only when a new run starts.
                if (m_iDoneCount_Close == 3)
                {
                    //關閉動畫結束
                    if (m_EffectCloseIcon != null)
                        m_EffectCloseIcon(m_SlotWinPos);
                }
            }
            else if(_state == "UnitEffectEnd")
            {
                m_iDoneCount_Effect++;
                if (m_iDoneCount_Effect == 3)
                {
                    // Zeroing the tick here makes the LineEffectEnd wait five frames regardless of
                    // m_LineDelay.
                    m_Tick = 0;
                    m_eSlotEffectStep = enuSlotEffectStep.LineEffectEnd;
                }
            }
        }

        private void OnSlotEffectEnd(string _state)
        {
            if(m_SlotEffectEnd != null)
            {
                m_SlotEffectEnd(_state);
            }
        }
    }
}
