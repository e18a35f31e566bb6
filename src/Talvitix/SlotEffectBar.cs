/*
 * Runs the icon effects of one reel column over a list of effect units and reports when a batch of
 * them finishes. SetUnitIconEffect loads per-unit icons, SetBarEffectData collects the unit
 * indices to animate, and StartIconEffectAnim plays them. Each unit reports three end states back
 * through OnEffectUnitEnd, which forwards each state to m_EffectBarEnd once every started unit has
 * reported it. SetInit must run first, since it wires the unit callbacks and caches the transform.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Talvitix
{
    public class SlotEffectBar : MonoBehaviour
    {
        public delegate void m_delegate(string _state);

        public m_delegate m_EffectBarEnd;

        Transform m_Trans;

        [SerializeField]
        List<SlotEffectUnit> m_EffectUnit = null;
        public List<int> m_BarIconData = null;
        public List<int> m_BarEffectData = null;

        /// <summary>
        /// Per-state counts of unit reports in the current batch; only StartIconEffectAnim resets
        /// them, and they are compared with m_iAnimCount.
        /// </summary>
        int m_iDoneCount_Effect;
        int m_iDoneCount_Close;
        int m_iDoneCount_Run;

        int m_iAnimCount;

        public void SetInit(Transform _parent ,Vector3 _pos , float _unitHeight)
        {
            m_Trans = this.transform;
            m_Trans.parent = _parent;
            m_Trans.localPosition = _pos;
            // Positions only the first four units, so m_EffectUnit needs at least four entries, and
            // SetUnitIconEffect uses indices 4 and 5 as well. Every unit gets the end callback.
            for (int i = 0; i < 4; ++i)
            {
                m_EffectUnit[i].Position = new Vector3(0, -1 * _unitHeight * i,0);
                m_EffectUnit[i].m_EffectUnitEnd = OnEffectUnitEnd;
            }
            for (int i = 4; i < m_EffectUnit.Count; ++i)
            {
                m_EffectUnit[i].m_EffectUnitEnd = OnEffectUnitEnd;
            }
        }

        public void tick()
        {
            for (int i = 0; i < m_EffectUnit.Count; ++i)
            {
                m_EffectUnit[i].tick();
            }
        }

        /// <summary>
        /// Holds the caller's list and appends 9 and 10 to it, so a four-entry list grows to six
        /// and units 4 and 5 take the appended values. With more than four entries, units 4 and 5
        /// take the caller's own entries instead. Each call lengthens the list by two.
        /// </summary>
        public void SetUnitIconEffect(List<int> _UnitIcons)
        {
            m_BarIconData = _UnitIcons;
            for (int i = 0; i < m_BarIconData.Count; ++i)
            {
                m_EffectUnit[i].SetIconEffect(m_BarIconData[i]);
            }
            m_BarIconData.Add(9);
            m_BarIconData.Add(10);
            m_EffectUnit[4].SetIconEffect(m_BarIconData[4]);
            m_EffectUnit[5].SetIconEffect(m_BarIconData[5]);
        }

        public void ClearBarEffectData()
        {
            m_BarEffectData.Clear();
        }
        /// <summary>
        /// Duplicates are skipped, so each unit starts once per batch and m_iAnimCount matches the
        /// number of reports expected for each state.
        /// </summary>
        public void SetBarEffectData(int _UnitData)
        {
            if(!m_BarEffectData.Contains(_UnitData))
            {
                m_BarEffectData.Add(_UnitData);
            }
        }
        /// <summary>
        /// Each entry is a unit index, also used to pick that unit's icon from m_BarIconData. With
        /// no entries, all three end states are sent at once, in the order UnitEffectEnd,
        /// CloseSlotIcon, UnitEffectRun, so a listener waiting on them still proceeds.
        /// </summary>
        public void StartIconEffectAnim()
        {
            if(m_BarEffectData.Count > 0)
            {
                m_iDoneCount_Close = 0;
                m_iDoneCount_Effect = 0;
                m_iDoneCount_Run = 0;

                m_iAnimCount = m_BarEffectData.Count;
                for (int i = 0; i < m_BarEffectData.Count; ++i)
                {
                    m_EffectUnit[m_BarEffectData[i]].StartIconEffectAnim(m_BarIconData[m_BarEffectData[i]]);
                }
            }
            else // 例外处理
            {
                if (m_EffectBarEnd != null)
                {
                    m_EffectBarEnd("UnitEffectEnd");
                }

                if (m_EffectBarEnd != null)
                {
                    m_EffectBarEnd("CloseSlotIcon");
                }
                if (m_EffectBarEnd != null)
                {
                    m_EffectBarEnd("UnitEffectRun");
                }
            }

        }
        public void ResetUnitEffect()
        {
            for (int i = 0; i < m_EffectUnit.Count; ++i)
            {
                m_EffectUnit[i].ResetEffectUnit();
            }
        }

        public void SetLocalPosition(Vector3 _Pos)
        {
            m_Trans.localPosition = _Pos;
        }

        public void SetBigWildDepth(int _depth)
        {
            m_EffectUnit[5].Depth = _depth;
        }
        /// <summary>
        /// The == test forwards each state once per batch: with three units started, the third
        /// CloseSlotIcon report forwards it and a fourth would not. Unknown state strings are
        /// ignored.
        /// </summary>
        void OnEffectUnitEnd(string _state)
        {
            if (_state == "CloseSlotIcon")
            {
                m_iDoneCount_Close++;
                if (m_iDoneCount_Close == m_iAnimCount)
                {
                    if (m_EffectBarEnd != null)
                    {
                        m_EffectBarEnd("CloseSlotIcon");
                    }
                }
            }
            else if(_state == "UnitEffectRun")
            {
                m_iDoneCount_Run++;
                if (m_iDoneCount_Run == m_iAnimCount)
                {
                    if (m_EffectBarEnd != null)
                    {
                        m_EffectBarEnd("UnitEffectRun");
                    }
                }
            }
            else if (_state == "UnitEffectEnd")
            {
                m_iDoneCount_Effect++;
                if (m_iDoneCount_Effect == m_iAnimCount)
                {
                    if (m_EffectBarEnd != null)
                    {
                        m_EffectBarEnd("UnitEffectEnd");
                    }
                }
            }
        }
    }
}
