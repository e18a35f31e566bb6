/*
 * Manages five WildShow instances created from a prefab: it places and configures them from a flag
 * array, plays them together and calls onShow once all five report shown. It also schedules one
 * delayed sound at the first x2 reveal of each Play. CheckStop reports whether every instance has
 * finished.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game53 {
	public class WildShowMgr : MonoBehaviour {
		public delegate void VoidDelegate();

		public GameObject m_WildShowPfb;
		public VoidDelegate onShow;
		public Transform[] m_PosData;

		private List<WildShow> m_WildShow = new List<WildShow>();
		private List<WildData> m_WildData = new List<WildData>();
		private int i;

		private bool m_bChange;
		private bool m_bIsStop;
		private bool m_bShowX2;

		void Awake() {
			for(i = 0 ; i < 5 ; i ++) {
				GameObject wildShow = NGUITools.AddChild(gameObject , m_WildShowPfb);
				m_WildShow.Add(wildShow.GetComponent<WildShow>());
				m_WildShow[i].onShowX2 = ShowX2;
			}
		}

		void Update() {
			if(m_bChange) {
				// An instance with type None reports shown as soon as Play runs. Clearing
				// m_bChange makes onShow fire once per Play.
				if(m_WildShow[0].m_bIsShow) {   
					if(m_WildShow[1].m_bIsShow && m_WildShow[2].m_bIsShow && m_WildShow[3].m_bIsShow) {
						if(m_WildShow[4].m_bIsShow) {
							if(onShow != null) {
								onShow();
							}
							m_bChange = false;
						}
					}
				}
			}
		}
		//---------------
		void ShowX2() {
			// Play sets m_bShowX2, so only the first x2 reveal after each Play schedules the
			// sound; later reveals in that Play are ignored.
			if(m_bShowX2) {
				Invoke("DelaySound" , 0.1f);
				m_bShowX2 = false;
			}
		}
		//---------------
		void DelaySound() {
			CancelInvoke("DelaySound");
			SoundMgr.m_Instance.PlaySound(10);
		}
		//---------------
		public void Set(bool[] e_Data , int[] e_WildBase) {
			m_WildData.Clear();
			// Flags 0–4 give a lower panel based on e_WildBase[i+5], 5–9 both panels from [i-5]
			// and [i+5], and 10–14 an upper panel from [i-5]. Any value above 1 becomes base 2.
			// Example: flag 7 reads e_WildBase[2] and [12].
			for(i = 0 ; i < e_Data.Length ; i ++) {
				if(e_Data[i]) {
					WildData wildData = new WildData();
					wildData.m_iDataIndex = i;
					if(i < 5) {
						wildData.m_Type = WildType.Down;
						wildData.m_iBase.Add(e_WildBase[i + 5] > 1 ? 2 : 1);
					} else if(i < 10) {
						wildData.m_Type = WildType.Both;
						wildData.m_iBase.Add(e_WildBase[i - 5] > 1 ? 2 : 1);
						wildData.m_iBase.Add(e_WildBase[i + 5] > 1 ? 2 : 1);
					} else if(i < 15) {
						wildData.m_Type = WildType.Up;
						wildData.m_iBase.Add(e_WildBase[i - 5] > 1 ? 2 : 1);
					}
					m_WildData.Add(wildData);
				}
			}

			for(i = 0 ; i < m_WildData.Count ; i ++) {
				// Instances are filled in the order of the set flags, and each is moved to the
				// position slot that matches its flag index.
				m_WildShow[i].transform.localPosition = m_PosData[m_WildData[i].m_iDataIndex].localPosition;
				m_WildShow[i].Set(m_WildData[i]);
			}
		}
		//---------------
		public void Play() {
			for(i = 0 ; i < 5 ; i ++) {
				m_WildShow[i].Play();
				m_bChange = true;
			}

			SoundMgr.m_Instance.PlaySound(18);
			m_bShowX2 = true;
		}
		//---------------
		public void Stop() {
			for(i = 0 ; i < 5 ; i ++) {
				m_WildShow[i].Stop();
			}
		}
		//---------------
		public bool CheckStop() {
			// True only when no instance is still playing.
			m_bIsStop = true;
			for(i = 0 ; i < 5 ; i ++) {
				if(m_WildShow[i].m_bIsPlay) {
					m_bIsStop = false;
				}
			}
			return m_bIsStop;
		}
	}
}
