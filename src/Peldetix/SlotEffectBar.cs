/*
 * Manages one column of SlotEffectUnit overlays. The manager sets icon sprites, records winning
 * rows through SetBarEffectData, and StartIconEffectAnim plays the win animation on those rows.
 * Each unit reports "CloseSlotIcon", "BurnSound" and "UnitEffectEnd", and OnEffectUnitEnd counts
 * each kind and forwards it through m_EffectBarEnd once every animated unit has sent it. A column
 * with no winning rows sends all three at once, so a caller waiting on every column still hears
 * from each.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Peldetix
{
    public class SlotEffectBar : MonoBehaviour
    {
        public delegate void m_delegate( string _state );

        public m_delegate m_EffectBarEnd;

        private int index_i;

        private int m_iDoneCount_Effect;

        private int m_iDoneCount_Close;

        private int m_iDoneCount_BurnSound;

        private Transform m_Trans;

        /// <summary>
        /// Number of units started by the last StartIconEffectAnim; each done counter forwards its
        /// event when it equals this.
        /// </summary>
        private int m_iAnimCount;

        public List<SlotEffectUnit> m_EffectUnit;

        public List<int> m_BarIconData;

        /// <summary>
        /// Distinct row indices of this column that take part in the current win animation.
        /// </summary>
        public List<int> m_BarEffectData;

        /// <summary>
        /// Black with zero alpha; SetAllIconMaskColor applies it to every icon.
        /// </summary>
        private Color MaskColor = new Color( 0f, 0f, 0f, 0f );

        private Color WhiteColor = new Color( 1f, 1f, 1f, 1f );

        /// <summary>
        /// Units are stacked downward from the bar's origin, one _unitHeight apart, so row 2 with
        /// height 100 sits at y = -200. Each unit's end callback is routed to OnEffectUnitEnd.
        /// </summary>
        public void SetInit( Transform _parent, Vector3 _pos, float _unitHeight )
        {
            m_Trans = base.transform;
            m_Trans.parent = _parent;
            m_Trans.localPosition = _pos;

            for( index_i = 0; index_i < m_EffectUnit.Count; index_i++ )
            {
                m_EffectUnit[index_i].Position = new Vector3( 0f, ( -1f ) * _unitHeight * index_i, 0f );
                m_EffectUnit[index_i].m_EffectUnitEnd = OnEffectUnitEnd;
            }
        }

        public void tick()
        {
            for( var Unit = 0; Unit < m_EffectUnit.Count; Unit++ )
            {
                m_EffectUnit[Unit].tick();
            }
        }

        public void SetAllIconAlpha( float _alpha )
        {
            for( index_i = 0; index_i < m_EffectUnit.Count; index_i++ )
            {
                m_EffectUnit[index_i].IconAlpha = _alpha;
            }
        }
        //設定都遮間色，取消所有效果
        public void SetAllIconMaskColor()
        {
            for( index_i = 0; index_i < m_EffectUnit.Count; index_i++ )
            {
                m_EffectUnit[index_i].IconColor = MaskColor;
            }
        }
        //設定
        public void SetUnitIconSprite( List<int> _UnitIcons )
        {
            // Keeps the icon numbers so StartIconEffectAnim can pass each row's icon. Only as many
            // units as there are entries are updated, each at alpha 0.7.
            m_BarIconData = _UnitIcons;
            for( index_i = 0; index_i < _UnitIcons.Count; index_i++ )
            {
                m_EffectUnit[index_i].SetIconSprite( _UnitIcons[index_i] );
                m_EffectUnit[index_i].IconAlpha = 0.7f;
            }
        }
        //設定透
        public void SetUnitIconAlpha( int _UnitIndex, float _alpha )
        {
            m_EffectUnit[_UnitIndex].IconAlpha = _alpha;
        }

        public void SetUnitIconColor( int _UnitIndex, Color _color )
        {
            m_EffectUnit[_UnitIndex].IconColor = _color;
        }

        public void ClearBarEffectData()
        {
            m_BarEffectData.Clear();
        }

        public void SetBarEffectData( int _UnitData )
        {
            // Duplicate rows are ignored, so a cell on several win lines animates and is counted
            // once.
            if( !m_BarEffectData.Contains( _UnitData ) )
            {
                m_BarEffectData.Add( _UnitData );
            }
        }
        //開始動畫
        public void StartIconEffectAnim()
        {
            // Counters are reset only here, and the expected count is the number of distinct rows.
            // Each listed unit is tinted white and started with the icon stored by
            // SetUnitIconSprite, so that call must come first.
            if( m_BarEffectData.Count > 0 )
            {
                m_iDoneCount_Close = 0;
                m_iDoneCount_Effect = 0;
                m_iDoneCount_BurnSound = 0;
                m_iAnimCount = m_BarEffectData.Count;
                for( index_i = 0; index_i < m_BarEffectData.Count; index_i++ )
                {
                    m_EffectUnit[m_BarEffectData[index_i]].IconColor = WhiteColor;
                    m_EffectUnit[m_BarEffectData[index_i]].StartIconEffectAnim( m_BarIconData[m_BarEffectData[index_i]] );
                }
            }
            else
            {
                // With nothing to animate, the three events go out immediately, in the same order
                // the units would raise them.
                if( m_EffectBarEnd != null )
                {
                    m_EffectBarEnd( "UnitEffectEnd" );
                }
                if( m_EffectBarEnd != null )
                {
                    m_EffectBarEnd( "CloseSlotIcon" );
                }
                if( m_EffectBarEnd != null )
                {
                    m_EffectBarEnd( "BurnSound" );
                }
            }
        }

        public void StartUnitFreeWildEffect( int _UnitIndex, int _UnitNum )
        {
            m_EffectUnit[_UnitIndex].StartGetFreeWildAnim( _UnitNum );
        }

        public void ResetUnitEffect()
        {
            for( index_i = 0; index_i < m_EffectUnit.Count; index_i++ )
            {
                m_EffectUnit[index_i].ResetEffectUnit();
            }
        }

        /// <summary>
        /// Each kind has its own counter. Because of the equality test an event is forwarded once,
        /// when the last unit reports it; further reports of that kind in the same round push the
        /// count past m_iAnimCount and are not forwarded.
        /// </summary>
        private void OnEffectUnitEnd( string _state )
        {
            if( _state == "CloseSlotIcon" )
            {
                m_iDoneCount_Close++;
                if( m_iDoneCount_Close == m_iAnimCount )
                {
                    if( m_EffectBarEnd != null )
                    {
                        m_EffectBarEnd( "CloseSlotIcon" );
                    }
                }
            }
            else if( _state == "BurnSound" )
            {
                m_iDoneCount_BurnSound++;
                if( m_iDoneCount_BurnSound == m_iAnimCount )
                {
                    if( m_EffectBarEnd != null )
                    {
                        m_EffectBarEnd( "BurnSound" );
                    }
                }
            }
            else if( _state == "UnitEffectEnd" )
            {
                m_iDoneCount_Effect++;
                if( m_iDoneCount_Effect == m_iAnimCount )
                {
                    if( m_EffectBarEnd != null )
                    {
                        m_EffectBarEnd( "UnitEffectEnd" );
                    }
                }
            }
        }
    }
}
