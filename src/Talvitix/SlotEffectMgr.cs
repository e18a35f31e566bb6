/*
 * Plays the win-line highlight over the reels: Init builds one effect bar per reel and subscribes
 * to their reports, SetSlotRunLineEffect turns a run-line list into per-bar effect data and starts
 * every bar, and onEffectBarEnd counts the reports that come back. Update ticks every bar each
 * frame and, one frame after the last bar ends, returns to Idle and raises m_SlotEffectEnd with
 * "RunLineEnd".
 */
using UnityEngine;
using System.Collections.Generic;

namespace Talvitix
{
	/// <summary>
	/// Drives the win-line effect: one SlotEffectBar per reel, a run-line data list decoded into
	/// winning positions, and done-counters that each fire once when every bar has reported the
	/// same state.
	/// </summary>
	public class SlotEffectMgr : MonoBehaviour
	{
		public enum enuSlotEffectStep
		{
			Idle = 0,
			RunLineEffect,
			LineEffectEnd
		}
		public delegate void m_delegate (string _state);
		public delegate void m_delegate_efMgrData (List<int> _barData);

		public GameObject m_pSlotEffectBar;
		public m_delegate m_SlotEffectEnd = null;
		public m_delegate_efMgrData m_EffectCloseIcon = null;

		public enuSlotEffectStep m_eSlotEffectStep = enuSlotEffectStep.Idle;

		private List<SlotEffectBar> m_listEffectBarUnit = new List<SlotEffectBar> ();
		public int m_LineDelay = 0;

		private int m_RoundSlotScore = 0;
		private List<int> m_SlotRunLineData;
		private List<int> m_SlotWinPos = new List<int>();
		private int m_iDoneCount_Effect = 0;
		private int m_iDoneCount_Close = 0;
		private int m_iDoneCount_Run = 0;

		private int bar, index_i, index_k;

		private int m_Tick = 0;

		/// <summary>
		/// Bars are spaced by icon width plus gap around the middle bar, using integer division.
		/// With 5 bars, width 100 and gap 10, (5-1)/2 is 2, so bar 0 sits at x -220 and bar 4 at x
		/// 220. Bars 1 and 3 take the second vertical offset and the rest take the first.
		/// </summary>
		public void Init(int _BarCount, int _IconWidth, int _IconHeight, int _BarBetween, float _SlotOffset_Vertical, float _SlotOffset2_Vertical)
		{
			for (index_i = 0; index_i < _BarCount; index_i++) {
				SlotEffectBar _EffectBarUnit = NGUITools.AddChild(gameObject, m_pSlotEffectBar).GetComponent<SlotEffectBar>();
				m_listEffectBarUnit.Add(_EffectBarUnit);
				m_listEffectBarUnit [index_i].m_EffectBarEnd = new SlotEffectBar.m_delegate(onEffectBarEnd);
                if(index_i == 1 || index_i == 3)
				{
					m_listEffectBarUnit [index_i].SetInit (transform, new Vector3 ((float)((_IconWidth + _BarBetween) * (index_i - (_BarCount - 1) / 2)), _SlotOffset2_Vertical, 0f), _IconHeight);
				}
				else
				{
					m_listEffectBarUnit [index_i].SetInit (transform, new Vector3 ((float)((_IconWidth + _BarBetween) * (index_i - (_BarCount - 1) / 2)), _SlotOffset_Vertical, 0f), _IconHeight);
				}
				_EffectBarUnit.name = "SlotEffectBar_" + index_i;
			}
		}

		void Update()
		{
			for (bar = 0; bar < m_listEffectBarUnit.Count; bar++) {
				m_listEffectBarUnit [bar].tick();
			}

			switch (m_eSlotEffectStep) {
			case enuSlotEffectStep.Idle:
				break;
			case enuSlotEffectStep.RunLineEffect:
				break;
			case enuSlotEffectStep.LineEffectEnd:
				// onEffectBarEnd sets m_Tick to 0 on entry, so this increment reaches 1 and the
				// end fires on the first Update after all bars finish.
				m_Tick += 1;
				if (m_Tick >= 1) {
					m_Tick = 0;
					m_eSlotEffectStep = enuSlotEffectStep.Idle;
					OnSlotEffectEnd ("RunLineEnd");	
				}			
				break;
			}
		}

		/// <summary>
		/// As read here, [0] is the round score and [1 + bar] is a per-bar value where 0 marks an
		/// ordinary bar. From [7] on, each entry is a cell encoded as bar * 4 + row, so 9 means bar
		/// 2, row 1. An empty list returns before any bar or counter is touched.
		/// </summary>
		public void SetSlotRunLineEffect(List<List<int>> _SlotData,List<int> _slotRunLineData, int _iRound)
		{
			if (_slotRunLineData.Count == 0) {
				return;
			}
			m_Tick = m_LineDelay - 1;
			m_RoundSlotScore = 0;
			m_SlotRunLineData = _slotRunLineData;
			for (index_i = 0; index_i < m_listEffectBarUnit.Count; index_i++) {
				m_listEffectBarUnit [index_i].ClearBarEffectData ();
			}
			for (index_i = 0; index_i < _SlotData.Count; index_i++) {
				m_listEffectBarUnit [index_i].SetUnitIconEffect (_SlotData [index_i]);
			}

			m_SlotWinPos.Clear ();
			m_RoundSlotScore += m_SlotRunLineData [0];
			for (index_k = 7; index_k < m_SlotRunLineData.Count; index_k++) {
				index_i = m_SlotRunLineData [index_k] / 4;
				// On an ordinary bar the cell is recorded as a win and the bar highlights that
				// row. On any other bar the whole bar gets effect 4 when its value is 1 and 5
				// otherwise. From round 3 on, a bar with a value above 1 that matches gold frame 0
				// or 1 gets depth 14 or 15.
				if (m_SlotRunLineData [1 + index_i] == 0) {
					m_SlotWinPos.Add (m_SlotRunLineData [index_k]);
					m_listEffectBarUnit [index_i].SetBarEffectData (m_SlotRunLineData [index_k] % 4);
					m_listEffectBarUnit [index_i].SetBigWildDepth (14);
				}
				else {
					m_listEffectBarUnit [index_i].SetBarEffectData ((m_SlotRunLineData [1 + index_i] == 1) ? 4 : 5);
					if (_iRound > 2) {
						if (m_SlotRunLineData [1 + index_i] > 1) {
							if (GameMain.GetInstance.m_GameData.GetGoldFrameData (_iRound, 0) == index_i) {
								m_listEffectBarUnit [index_i].SetBigWildDepth (14);
							}
							if (GameMain.GetInstance.m_GameData.GetGoldFrameData (_iRound, 1) == index_i) {
								m_listEffectBarUnit [index_i].SetBigWildDepth (15);
							}
						}
					}
				}
			}

			// The counters are cleared before the bars start because a bar with nothing to show
			// reports at once, and those reports must count toward this run.
			m_iDoneCount_Effect = 0;
			m_iDoneCount_Close = 0;
			m_iDoneCount_Run = 0;
			for (index_i = 0; index_i < m_listEffectBarUnit.Count; index_i++) {
				m_listEffectBarUnit [index_i].StartIconEffectAnim ();
			}
		}

		public void ResetEffect()
		{
			for (index_i = 0; index_i < m_listEffectBarUnit.Count; index_i++) {
				m_listEffectBarUnit [index_i].ResetUnitEffect ();
			}
		}

		public void SetEffectBarPos(int _iIdx, Vector3 _Pos)
		{
			if (_iIdx >= m_listEffectBarUnit.Count) {
				return;
			}
			m_listEffectBarUnit [_iIdx].SetLocalPosition (_Pos);
		}

		/// <summary>
		/// Each threshold is the bar count, so the step fires when the last bar reports; a bar with
		/// no winning cell reports every state at once when it starts.
		/// </summary>
		void onEffectBarEnd(string _state)
		{
			if (_state == "CloseSlotIcon") {
				m_iDoneCount_Close++;
				if (m_iDoneCount_Close == m_listEffectBarUnit.Count) {
					if (m_EffectCloseIcon != null) {
						// The live m_SlotWinPos list is handed over, so its contents change when
						// the next run clears and refills it.
						m_EffectCloseIcon(m_SlotWinPos);
					}
				}
			} 
			else if(_state == "UnitEffectRun") {
				m_iDoneCount_Run++;
				if (m_iDoneCount_Run == m_listEffectBarUnit.Count) {
					GameMain.GetInstance.ShowScore ( m_RoundSlotScore);
				}
			} 
			else if (_state == "UnitEffectEnd") {
				m_iDoneCount_Effect++;
				if (m_iDoneCount_Effect == m_listEffectBarUnit.Count) {
					m_Tick = 0;
					m_eSlotEffectStep = enuSlotEffectStep.LineEffectEnd;
				}
			}
		}

		void OnSlotEffectEnd(string _state)
		{
			if (m_SlotEffectEnd != null) {
				m_SlotEffectEnd (_state);
			}
		}
	}
}
