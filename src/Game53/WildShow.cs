/*
 * Plays a reveal animation for one wild symbol, stepped frame by frame, by swapping NGUI sprite
 * names and alphas. It has up to two change panels, 0 upper and 1 lower, each ending on a x1 or x2
 * result. Set stores the type and bases, Play restarts the timeline, Update advances it, and Stop
 * hides everything and clears the state. m_bIsShow turns true when the result step is reached, or
 * at once for type None, and onShowX2 fires when a non-1 result appears.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game53 {
	[System.Serializable]
	public struct ShowChange {
		public UIWidget m_Root;
		public UISprite m_OpenShowFx;
		public UISprite m_ChangeShow;
		public UISprite m_Change;
		public UISprite m_ChangeX2Fx;

		private bool m_bIsShow;
		private int m_iBase;

		public void Show(bool show , int ibase) {
			m_bIsShow = show;
			m_Root.alpha = show ? 1f:0f;
			m_OpenShowFx.alpha = show ? 1f:0f;
			m_ChangeShow.alpha = show ? 1f:0f;
			m_iBase = ibase;
		}

		public bool IsShow() {
			return m_bIsShow;
		}

		public int GetBase() {
			return m_iBase;
		}
	}

	public class WildShow : MonoBehaviour {
		public delegate void VoidDelegate();

		public UISprite m_Open;
		public UISprite m_OpenFx;
		public ShowChange[] m_ShowChange;

		public bool m_bIsPlay;
		private int m_iTimer;
		private List<int> m_ChangeBase = new List<int>();
		private WildType m_Type;

		private int m_iIndex;
		private int i;
		public bool m_bIsShow;
		public VoidDelegate onShowX2;

		void Update() {
			if(m_bIsPlay) {
				// The step advances only on even timer counts, so each step lasts two Update
				// calls. Step 1 comes on the first call and step 32 on the 63rd.
				if(m_iTimer % 2 == 0) {
					m_iIndex++;
					if(m_iIndex == 1) {
						m_Open.alpha = 1f;
					} else if(m_iIndex == 2) {
						m_OpenFx.alpha = 1f;
					} else if(m_iIndex == 10) {
						// Up and Down each take the single base at m_ChangeBase[0] but drive
						// different panels; Both needs two bases, upper first, then lower.
						if(m_Type == WildType.Up) {
							m_ShowChange[0].Show(true , m_ChangeBase[0]);
						} else if(m_Type == WildType.Down) {
							m_ShowChange[1].Show(true , m_ChangeBase[0]);
						} else if(m_Type == WildType.Both) {
							m_ShowChange[0].Show(true , m_ChangeBase[0]);
							m_ShowChange[1].Show(true , m_ChangeBase[1]);
						}
					} else if(m_iIndex == 14) {
						// At step 14 the result appears. Base 1 shows the plain wild frame; any
						// other base invokes onShowX2 and starts the x2 sequence at frame 0014.
						for(i = 0 ; i < 2 ; i ++) {
							if(m_ShowChange[i].IsShow()) {
								if(m_ShowChange[i].GetBase() == 1) {
									m_ShowChange[i].m_Change.spriteName = "NG_Wild_0001";
								} else {
									if(onShowX2 != null) {
										onShowX2();
									}
									m_ShowChange[i].m_Change.spriteName = "NG_Wildx2_open_" + m_iIndex.ToString("D4");
								}
								m_ShowChange[i].m_Change.MakePixelPerfect();
								m_ShowChange[i].m_Change.alpha = 1f;
							}   
						}
						m_bIsShow = true;
					} else if(m_iIndex == 20) {
						for(i = 0 ; i < 2 ; i ++) {
							if(m_ShowChange[i].IsShow()) {
								if(m_ShowChange[i].GetBase() == 2) {
									m_ShowChange[i].m_ChangeX2Fx.alpha = 1f;
								}
							}
						}
					} else if(m_iIndex == 32) {
						// Step 32 ends playback and hides only the x2 effects; the other sprites
						// stay visible until Stop.
						m_bIsPlay = false;
						for(i = 0 ; i < 2 ; i ++) {
							if(m_ShowChange[i].IsShow()) {
								if(m_ShowChange[i].GetBase() == 2) {
									m_ShowChange[i].m_ChangeX2Fx.alpha = 0f;
								}
							}
						}
					}

					if(m_iIndex <= 15) {
						// Example: step 5 gives the suffix 0005. The open sprite cycles frames 1
						// to 15 and the open effect frames 2 to 22.
						m_Open.spriteName = "NG_spWild_open_" + m_iIndex.ToString("D4");
					}
   
					if(m_iIndex >= 2 && m_iIndex <= 22) {
						m_OpenFx.spriteName = "NG_spWild_FXadd_" + m_iIndex.ToString("D4");
					}
    
					for(i = 0 ; i < 2 ; i ++) {
						if(m_ShowChange[i].IsShow()) {
							// Panel frames run from step 10 to 31. The open effect animates
							// through 19 and hides at 20; base-2 panels cycle change-show frames
							// to 13, change frames 14 to 29 and x2-effect frames from 20, while
							// other panels cycle change-show frames to 14.
							if(m_iIndex >= 10 && m_iIndex <= 31) {
								if(m_iIndex <= 19) {
									m_ShowChange[i].m_OpenShowFx.spriteName = "NG_Wild_open_FXadd_" + m_iIndex.ToString("D4");
								} else if(m_iIndex == 20) {
									m_ShowChange[i].m_OpenShowFx.alpha = 0f;
								}

								if(m_ShowChange[i].GetBase() == 2) {
									if(m_iIndex <= 13) {
										m_ShowChange[i].m_ChangeShow.spriteName = "NG_Wildx2_open_" + (i == 0 ? "up_" : "down_") + (m_iIndex).ToString("D4");
									} else if(m_iIndex >= 14) {
										if(m_iIndex <= 29) {
											m_ShowChange[i].m_Change.spriteName = "NG_Wildx2_open_" + (m_iIndex).ToString("D4");
										}
										if(m_iIndex >= 20) {
											m_ShowChange[i].m_ChangeX2Fx.spriteName = "NG_Wildx2_FXadd_" + (m_iIndex).ToString("D4");
										}
									}
								} else {
									if(m_iIndex <= 14) {
										m_ShowChange[i].m_ChangeShow.spriteName = "NG_Wild_open_" + (i == 0 ? "up_" : "down_") + (m_iIndex).ToString("D4");
									}
								}
							}

							m_ShowChange[i].m_ChangeShow.MakePixelPerfect();
						}
					}
				}

				m_iTimer ++;
			}
		}
		//---------------
		public void Set(WildData e_Data) {
			// The list is kept by reference, so Stop's Clear also empties the list held by the
			// WildData passed in.
			m_ChangeBase = e_Data.m_iBase;
			m_Type = e_Data.m_Type;
		}
		//---------------
		public void Play() {
			// Type None has nothing to animate, so it reports shown at once and does not hold up
			// the manager's all-shown check.
			if(m_Type == WildType.None) {
				m_bIsShow = true;
			} else {
				m_iIndex = 0;
				m_bIsPlay = true;
				m_iTimer = 0;
				m_bIsShow = false;
			}
		}
		//---------------
		public void Stop() {
			m_bIsPlay = false;
			m_iTimer = 0;
			m_iIndex = 0;
			m_Type = WildType.None;
			m_ChangeBase.Clear();

			m_Open.alpha = 0f;
			m_OpenFx.alpha = 0f;

			for(i = 0 ; i < 2 ; i ++) {
				m_ShowChange[i].m_Change.alpha = 0f;
				m_ShowChange[i].m_ChangeX2Fx.alpha = 0f;
				// Show(false, 1) hides each panel and resets its base to 1.
				m_ShowChange[i].Show(false ,1);
			}
		}
	}
}
