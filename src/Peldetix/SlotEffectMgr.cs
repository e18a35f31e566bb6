/*
 * Coordinates the win-line effects over the reel grid. Init creates one SlotEffectBar per column
 * and hooks the lamp post and magic wheel callbacks. SetSlotRunLineEffect then either steps
 * through the win lines one per m_LineDelay frames in Update or applies them all at once,
 * totalling scores, collecting winning cells and starting the columns' icon animations after the
 * last line. Column reports are counted in onEffectBarEnd and lead to the lamp post fire, which
 * answers through OnLampFireEnd. After optional magic wheel fire, LineEffectEnd shows the round
 * score and sends "RunLineEnd" through m_SlotEffectEnd.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Peldetix
{
    public class SlotEffectMgr : MonoBehaviour
    {
        public enum enuSlotEffectStep
        {
            Idle, RunLineEffect
            , LineEffectEnd
        }

        public delegate void m_delegate( string _state );

        public delegate void m_delegate_efMgrData( List<int> _barData );

        public m_delegate m_SlotEffectEnd;

        public m_delegate_efMgrData m_EffectCloseIcon;

        public enuSlotEffectStep m_eSlotEffectStep;

        public GameObject m_pSlotEffectBar;

        /// <summary>
        /// Number of Update calls between two lines in the one-by-one mode.
        /// </summary>
        public int m_LineDelay;

        public MagicWheelEffectMgr m_MagicWheelEffectMgr;

        public LampPostMgr m_LampPostMgr;

        private List<SlotEffectBar> m_listEffectBarUnit = new List<SlotEffectBar>();

        /// <summary>
        /// Sum of element 2 of every applied line; ShowScore displays it in LineEffectEnd.
        /// </summary>
        private int m_RoundSlotScore;

        /// <summary>
        /// One list per win line. Element 2 is the line's score, and elements from index 5 on are
        /// cell numbers encoded as column × 4 + row.
        /// </summary>
        private List<List<int>> m_SlotRunLineData;

        private int m_iDoneCount_Effect;

        private int m_iDoneCount_Close;
        /// <summary>
        /// These counters are compared with 5 in onEffectBarEnd and reset before the columns start.
        /// </summary>
        private int m_iDoneCount_BurnSound;
        //開始的位置列 等到 _LineIndex = Count停止
        private int m_Tick;

        private int index_i;
        private int index_k;

        private int bar;

        /// <summary>
        /// Next line to apply in the one-by-one mode; when it equals the line count, all lines have
        /// been shown.
        /// </summary>
        private int _LineIndex;

        /// <summary>
        /// Every winning cell number from the applied lines, with duplicates kept; it is handed to
        /// the lamp post and to m_EffectCloseIcon.
        /// </summary>
        private List<int> m_SlotWinPos = new List<int>();

        public void Init( int _BarCount, int _IconWidth, int _IconHeight, int _BarBetween, int _SlotOffset_Horizontal, int _SlotOffset_Vertical )
        {
            for( index_i = 0; index_i < _BarCount; index_i++ )
            {
                SlotEffectBar component = NGUITools.AddChild( base.gameObject, m_pSlotEffectBar ).GetComponent<SlotEffectBar>();
                m_listEffectBarUnit.Add( component );

                m_listEffectBarUnit[index_i].m_EffectBarEnd = onEffectBarEnd;

                // Columns are centred on index (_BarCount - 1) / 2 using integer division. Five
                // columns 100 wide and 10 apart get x = -220, -110, 0, 110, 220 plus
                // _SlotOffset_Horizontal; with an even count the extra column falls on the right.
                m_listEffectBarUnit[index_i].SetInit( base.transform, new Vector3( ( _IconWidth + _BarBetween )
                                * ( index_i - ( _BarCount - 1 ) / 2 ) + _SlotOffset_Horizontal, _SlotOffset_Vertical, 0f ), _IconHeight );

                component.name = "SlotEffectBar_" + index_i;      
            }

            m_LampPostMgr.m_LampFireEnd = OnLampFireEnd;

            m_LampPostMgr.Init();

            m_MagicWheelEffectMgr.m_MagicWheelEffectEnd = OnMagicWheelEffectEnd;
        }

        /// <summary>
        /// Bars are ticked every frame regardless of step, so unit animations keep running while
        /// the manager is Idle.
        /// </summary>
        private void Update()
        {
            for( bar = 0; bar < m_listEffectBarUnit.Count; bar++ )
            {
                m_listEffectBarUnit[bar].tick();
            }

            switch( m_eSlotEffectStep )
            {
                case enuSlotEffectStep.Idle:
                    break;
                case enuSlotEffectStep.RunLineEffect:
                    {
                        m_Tick++;
                        //足足
                        if( m_Tick >= m_LineDelay )
                        {
                            // After each delay every icon is masked again before the next line's
                            // cells are marked, so only the newest line's changes stand out.
                            m_Tick = 0;

                            for( index_i = 0; index_i < m_listEffectBarUnit.Count; index_i++ )
                            {
                                m_listEffectBarUnit[index_i].SetAllIconMaskColor();
                            }

                            // Once all lines are applied, the done counters are cleared before the
                            // columns start, because the columns report back into onEffectBarEnd.
                            if( _LineIndex == m_SlotRunLineData.Count )
                            {
                                m_iDoneCount_Effect = 0;

                                m_iDoneCount_Close = 0;

                                m_iDoneCount_BurnSound = 0;

                                m_eSlotEffectStep = enuSlotEffectStep.Idle;

                                m_LampPostMgr.SetWinIconPos( m_SlotWinPos );

                                for( index_i = 0; index_i < m_listEffectBarUnit.Count; index_i++ )
                                {
                                    m_listEffectBarUnit[index_i].StartIconEffectAnim();
                                }
                            }
                            else
                            {
                                m_RoundSlotScore += m_SlotRunLineData[_LineIndex][2];
                                for( index_k = 5; index_k < m_SlotRunLineData[_LineIndex].Count; index_k++ )
                                {
                                    m_SlotWinPos.Add( m_SlotRunLineData[_LineIndex][index_k] );
                                    // Cell 13, for example, lies in column 13 / 4 = 3 and row 13 %
                                    // 4 = 1. The row is recorded for that column's animation and
                                    // its icon alpha is set to 0.
                                    m_listEffectBarUnit[m_SlotRunLineData[_LineIndex][index_k] / 4].SetBarEffectData( m_SlotRunLineData[_LineIndex][index_k] % 4 );
                                    m_listEffectBarUnit[m_SlotRunLineData[_LineIndex][index_k] / 4].SetUnitIconAlpha( m_SlotRunLineData[_LineIndex][index_k] % 4, 0f );
                                }
                                _LineIndex++;
                            }
                        }
                    }
                    break;
                // Waits five frames after the lamp or magic wheel finishes, then returns to Idle,
                // shows the round total and sends "RunLineEnd".
                case enuSlotEffectStep.LineEffectEnd:
                    m_Tick++;
                    if( m_Tick >= 5 )
                    {
                        m_Tick = 0;
                        m_eSlotEffectStep = enuSlotEffectStep.Idle;
                        GameMain.GetInstance.ShowScore( m_RoundSlotScore, true, 0 );

                        OnSlotEffectEnd( "RunLineEnd" );
                    }
                    break;
            }
        }

        public void SetSlotRunLineEffect( bool _isRunSingle, ref List<List<int>> _SlotData, ref List<List<int>> _slotRunLineData )
        {
            // Starting one short of the delay makes the first line appear on the very next Update
            // rather than after a full delay.
            m_Tick = m_LineDelay - 1;

            m_RoundSlotScore = 0;

            m_SlotRunLineData = _slotRunLineData;

            // Every column's previous win rows and tints are cleared before the new icons load;
            // _SlotData holds one icon list per column.
            for( index_i = 0; index_i < m_listEffectBarUnit.Count; index_i++ )
            {
                m_listEffectBarUnit[index_i].ClearBarEffectData();
                m_listEffectBarUnit[index_i].SetAllIconMaskColor();
            }
            for( index_i = 0; index_i < _SlotData.Count; index_i++ )
            {
                m_listEffectBarUnit[index_i].SetUnitIconSprite( _SlotData[index_i] );
            }

            m_SlotWinPos.Clear();
            //一條一條
            if( _isRunSingle )
            {
                // With an empty line list, the first delayed step goes straight to starting the
                // columns, and each column then reports all three events at once.
                _LineIndex = 0;

                m_eSlotEffectStep = enuSlotEffectStep.RunLineEffect;
            }
            //一次跑好幾條
            else
            {
                // Applies every line in one pass and leaves icon alpha untouched. Columns start
                // only when the last line is reached, so an empty line list starts no animation
                // here and only plays sound 9.
                for( index_i = 0; index_i < m_SlotRunLineData.Count; index_i++ )
                {
                    m_RoundSlotScore += m_SlotRunLineData[index_i][2];
                    for( index_k = 5; index_k < m_SlotRunLineData[index_i].Count; index_k++ )
                    {
                        m_SlotWinPos.Add( m_SlotRunLineData[index_i][index_k] );
                        m_listEffectBarUnit[m_SlotRunLineData[index_i][index_k] / 4].SetBarEffectData( m_SlotRunLineData[index_i][index_k] % 4 );
                    }

                    if( index_i + 1 == m_SlotRunLineData.Count )
                    {
                        m_iDoneCount_Effect = 0;
                        m_iDoneCount_Close = 0;
                        m_iDoneCount_BurnSound = 0;
                        m_LampPostMgr.SetWinIconPos( m_SlotWinPos );
                        for( int i = 0; i < m_listEffectBarUnit.Count; i++ )
                        {
                            m_listEffectBarUnit[i].StartIconEffectAnim();
                        }
                    }
                }

                GameMain.GetInstance.m_SoundMgr.PlaySound(9);
            }
        }

        /// <summary>
        /// Uses the same column × 4 + row encoding as the line data. The full cell number travels
        /// on so the unit can pass it back to the slot manager.
        /// </summary>
        public void SetSlotGetFreeWildEffect_Unit( int _UnitIndex )
        {
            m_listEffectBarUnit[_UnitIndex / 4].StartUnitFreeWildEffect( _UnitIndex % 4, _UnitIndex );
        }

        /// <summary>
        /// _ResetAll also resets the lamp post and magic wheel; otherwise only the unit overlays
        /// are cleared.
        /// </summary>
        public void ResetEffect( bool _ResetAll )
        {
            for( index_i = 0; index_i < m_listEffectBarUnit.Count; index_i++ )
            {
                m_listEffectBarUnit[index_i].ResetUnitEffect();
            }

            if( _ResetAll )
            {
                m_LampPostMgr.ResetLampPostMgr();

                m_MagicWheelEffectMgr.ResetMagicWheelEffect();
            }
        }

        //每個Unit效果撥完
        private void onEffectBarEnd( string _state )
        {
            // The fixed 5 means each event is acted on only after five columns have reported it.
            // Each column sends each kind once per round, either after its units finish or at once
            // when it has no winning rows.
            if( _state == "CloseSlotIcon" )
            {
                m_iDoneCount_Close++;
                if( m_iDoneCount_Close == 5 )
                {
                    // The win cells collected for this round go to the listener once every column
                    // has switched its icons off.
                    if( m_EffectCloseIcon != null )
                    {
                        m_EffectCloseIcon( m_SlotWinPos );
                    }
                }
            }
            else if( _state == "BurnSound" )
            {
                m_iDoneCount_BurnSound++;
                if( m_iDoneCount_BurnSound == 5 )
                {
                    GameMain.GetInstance.m_SoundMgr.PlaySound(10);
                }
            }
            else if( _state == "UnitEffectEnd" )
            {
                m_iDoneCount_Effect++;
                if( m_iDoneCount_Effect == 5 )
                {
                    //打開火焰背燈
                    m_LampPostMgr.ShowFireToMagicWheel();
                }
            }
        }
        //SlotEffectEnd
        private void OnSlotEffectEnd( string _state )
        {
            if( m_SlotEffectEnd != null )
            {
                m_SlotEffectEnd( _state );
            }
        }
        //火焰的狀態
        private void OnLampFireEnd( string _state, int _count )
        {
            //打火飛到撥盤上結束
            if( _state == "FlyToSlotEnd" )
            {
                // "FlyToSlotEnd" is passed on unchanged to the same listener as "RunLineEnd".
                if( m_SlotEffectEnd != null )
                {
                    m_SlotEffectEnd( _state );
                }
            }
            //打火飛到莊盤後結束
            if( _state == "FlyToMagicWheelEnd")
            {
                // A nonzero count adds fire to the magic wheel, whose later "AddMagicFireEnd"
                // leads to LineEffectEnd; a zero count goes there directly.
                if (_count != 0)
                {
                    //得到打火的數量，開始增加火焰
                    m_MagicWheelEffectMgr.ShowMagicFire(_count);
                }
                else
                {
                    // m_Tick is shared with RunLineEffect, so it is zeroed here to give
                    // LineEffectEnd its full five frames.
                    m_Tick = 0;
                    m_eSlotEffectStep = enuSlotEffectStep.LineEffectEnd;
                }
            }
        }
        //魔法輪的狀態
        private void OnMagicWheelEffectEnd( string _state )
        {
            //原本的火焰 + 新的火焰加成顯示結束
            if( _state == "AddMagicFireEnd" )
            {
                m_Tick = 0;
                m_eSlotEffectStep = enuSlotEffectStep.LineEffectEnd;
            }
            //火焰遊戲數量結束，魔法輪指板轉動
            else if( _state == "StartMagicGameEnd" )
            {
            }
        }
    }
}
