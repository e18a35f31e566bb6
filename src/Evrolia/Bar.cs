/*
 * Drives one reel column of a slot display. SetBar clones count+2 icon objects: a spare above, the
 * visible slots, and a spare below. Update then runs a per-frame state machine that winds the
 * strip up, spins it by rotating the icon list, lands the target icons and settles with a damped
 * bounce. SetRandomIcons must run before SetBar, and SetTarget before SetStop. SetDown starts a
 * separate cascade: exploded slots are lifted above the top and refilled, then each SlotIcon falls
 * and bounces on its own, reporting back through callbacks until onExplodeEnd fires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Evrolia {
	public class Bar : MonoBehaviour {
		public delegate void VoidDelegate();

		/// <summary>
		/// Runs one icon's own fall and bounce during the cascade; m_MoveStatus is -1 when idle, 0
		/// while falling toward m_v3Pos, and 1 while bouncing.
		/// </summary>
		public class SlotIcon {
			public delegate void VoidDelegate();

			public Transform m_Trans;

			private UISprite m_Icon;

			private UISprite m_Base;

			private string m_Name;

			private int m_iBase = 1;

			private Vector3 m_v3Pos = default(Vector3);

			public int m_MoveStatus = -1;

			private float m_fShockDown = 0.02f;

			private float m_fSHMDegree;

			private float m_fSHMSpeed;

			private float m_fDegree = 1f;

			private float m_fViolance = 20f;

			private float temPosY;

			public VoidDelegate onDownEnd;
			public VoidDelegate onStopSound;

			public SlotIcon(GameObject obj, string name) {
				m_Trans = obj.transform;
				m_Icon = obj.transform.Find("Icon").GetComponent<UISprite>();
				m_Base = obj.transform.Find("Base").GetComponent<UISprite>();
				m_Base.alpha = 0f;
				m_Name = name;
			}

			/// <summary>
			/// The sprite name is the prefix plus a two-digit index, so prefix "A" with index 7
			/// gives "A07"; the base plate shows only when e_base exceeds 1.
			/// </summary>
			public void SetIcon(int e_index, int e_base) {
				m_Icon.spriteName = m_Name + e_index.ToString("00");
				m_iBase = e_base;
				m_Base.spriteName = "BaseX" + e_base.ToString();
				if (e_base > 1) {
					m_Base.alpha = 1f;
				} else {
					m_Base.alpha = 0f;
				}
			}

			public void SetAlpha(float alpha) {
				m_Icon.alpha = alpha;
				if (m_iBase > 1) {
					m_Base.alpha = alpha;
				}
			}

			public void SetBaseAlpha(float alpha) {
				m_Base.alpha = alpha;
			}

			/// <summary>
			/// Only stores the landing height and the bounce settings and arms the fall; the motion
			/// happens in later MoveUpdate calls.
			/// </summary>
			public void SetPos(int posY, float shockspeed, float shockdown, float degree, float violance) {
				m_v3Pos = m_Trans.localPosition;
				m_v3Pos.y = posY;
				m_MoveStatus = 0;
				m_fSHMDegree = 0f;
				m_fSHMSpeed = shockspeed;
				m_fShockDown = shockdown;
				m_fDegree = degree;
				m_fViolance = violance;
			}

			public void MoveUpdate(float delta) {
				if (m_MoveStatus == -1) {
					return;
				}
				if (m_MoveStatus == 0) {
					// MoveTowards returns the target exactly once it is within delta, which lets
					// the exact y comparison detect arrival.
					m_Trans.localPosition = Vector3.MoveTowards(m_Trans.localPosition, m_v3Pos, delta);
					if (m_Trans.localPosition.y == m_v3Pos.y) {
						m_MoveStatus = 1;
						if(onStopSound != null) {
							onStopSound();
						}
						temPosY = m_v3Pos.y;
					}
				}
				else if (m_MoveStatus == 1) {
					// The bounce ends once the decaying speed drops under 0.1. With speed 10 and
					// factor 0.5, that takes seven frames: 10, 5, 2.5 and so on down to 0.078. The
					// snap back to temPosY then cuts off the cosine swing.
					m_fSHMSpeed *= m_fShockDown;
					m_fSHMDegree += m_fDegree;
					m_v3Pos.y = temPosY + m_fSHMSpeed + Mathf.Cos(m_fSHMDegree) * m_fViolance;
					if (m_fSHMSpeed < 0.1) {
						if(onDownEnd != null) {
							onDownEnd();
						}
						m_v3Pos.y = temPosY;
						m_MoveStatus = -1;
					}
					m_Trans.localPosition = m_v3Pos;
				}
			}
		}

		public enum enuStatus {
			NO_ACTION,
			RUN,
			SPEEDUP,
			SLOWDOWN,
			STOP,
			SHOCK,
			DOWN
		}

		public enuStatus m_enuStatus;

		/// <summary>
		/// Ordered top to bottom: index 0 is the upper spare, 1..count are the visible slots, which
		/// the public methods address as index+1, and the last entry is the lower spare.
		/// </summary>
		private List<SlotIcon> m_SlotIconList = new List<SlotIcon>();

		private GameObject m_Icon;

		private float m_fSpeedUp = 1.5f;

		private float m_fMaxSpeed = 105f;

		private float m_fShockSpeed = 0.5f;

		private float m_fShockDegree = 0.8f;

		private float m_fViolence = 2.5f;

		private int m_iHeight;

		private int m_SlotIconCount;

		private int[] m_aryiTarget;

		private int[] m_aryiBaseTarget;

		private float m_fCurrentSpeed = 1f;

		/// <summary>
		/// Scroll offset that fixPositioning adds to every icon's rest height. Each time it passes
		/// zero while spinning it wraps by one height and the list rotates by one.
		/// </summary>
		private float m_fCurrentHead;

		private int m_iEndCount;

		private float m_fStopDegree;

		private int[] m_PosY;

		private Vector3 m_v3FixPos = Vector3.zero;

		private int m_iLastIcon = -1;

		private int m_iLaseBase = -1;

		private int[] m_ExplodeData;

		private int[] m_ExplodeBaseData;

		private int Timer;

		private float m_fDownSpeed;

		private float m_fExplodeShockSpeed;

		private float m_fExplodeShockDown;

		private float m_fExplodeShockDegree;

		private float m_fExplodeShockViolance;

		private int m_iDownTick;

		/// <summary>
		/// One counter shared by every loop in the class, so nothing called from inside such a loop
		/// may loop over it.
		/// </summary>
		private int i;

		private int m_iIconsDownCount;

		private int m_iCheckIconsDownCount;

		private int m_iCheckIconsStopSoundCount;

		private List<int> m_ExplodeIndexList = new List<int>();

		/// <summary>
		/// ChangeIcon draws only indices 1 to 9, because the int Random.Range excludes its maximum.
		/// A random base is therefore 1 six times in nine, 2 twice and 3 once.
		/// </summary>
		private int[] m_Base = new int[10]
		{
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			2,
			2,
			3
		};

		private List<int> m_Random = new List<int>();

		private bool m_bHasBase;

		public VoidDelegate onExplodeEnd;

		public void Reset() {
			for (i = 0; i < m_SlotIconCount + 2; i++) {
				m_SlotIconList[i].m_Trans.localPosition = new Vector3(0f, m_iHeight * 2 - m_iHeight * i, 0f);
			}
		}

		/// <summary>
		/// m_Random must already be filled, since both spares get random faces here. With height
		/// 100 and count 3, the five rest heights are 200, 100, 0, -100 and -200.
		/// </summary>
		public void SetBar(int count, GameObject icon, int height, string name) {
			m_SlotIconCount = count;
			m_iHeight = height;
			m_aryiTarget = new int[count];
			m_aryiBaseTarget = new int[count];
			m_PosY = new int[count + 2];
			for (i = 0; i < count + 2; i++) {
				GameObject obj = NGUITools.AddChild(base.gameObject, icon);
				obj.transform.name = i.ToString();
				obj.transform.parent = base.transform;
				m_SlotIconList.Add(new SlotIcon(obj, name));
				m_PosY[i] = m_iHeight * 2 - m_iHeight * i;
			}
			m_SlotIconList[0].SetIcon(m_Random[UnityEngine.Random.Range(0, m_Random.Count)], 1);
			m_SlotIconList[m_SlotIconList.Count - 1].SetIcon(m_Random[UnityEngine.Random.Range(0, m_Random.Count)], 1);
			for (i = 0; i < m_SlotIconList.Count; i++) {
				m_SlotIconList[i].onDownEnd = CheckIconsDown;
				m_SlotIconList[i].onStopSound = StopSound;
			}
		}

		private void Update() {
			if (m_enuStatus == enuStatus.NO_ACTION) {
				return;
			}
			// Wind-up: the reel first creeps upward, its speed multiplied by m_fSpeedUp each frame
			// (1.5, 2.25, 3.375 with the default). Once the head passes half an icon height,
			// SPEEDUP reverses the direction.
			if (m_enuStatus == enuStatus.RUN) {
				m_fCurrentSpeed *= m_fSpeedUp;
				m_fCurrentHead += m_fCurrentSpeed;
				if (m_fCurrentHead >= m_iHeight / 2) {
					m_enuStatus = enuStatus.SPEEDUP;
				}
				fixPositioning();
			} else if (m_enuStatus == enuStatus.SPEEDUP) {
				m_fCurrentSpeed *= m_fSpeedUp;
				if (m_fCurrentSpeed > m_fMaxSpeed) {
					m_fCurrentSpeed = m_fMaxSpeed;
				}
				m_fCurrentHead -= m_fCurrentSpeed;
				// Each wrap moves the bottom icon to the top of the list and gives it a random
				// face, so the strip looks endless.
				if (m_fCurrentHead <= 0f) {
					m_fCurrentHead += (float)m_iHeight;
					m_SlotIconList.Insert(0, m_SlotIconList[m_SlotIconList.Count - 1]);
					m_SlotIconList.RemoveAt(m_SlotIconList.Count - 1);
					ChangeIcon(0, false);
				}
				fixPositioning();
			} else if (m_enuStatus == enuStatus.SLOWDOWN) {
				m_fCurrentHead -= m_fCurrentSpeed;
				if (m_fCurrentHead <= 0f) {
					m_fCurrentHead += (float)m_iHeight;
					m_SlotIconList.Insert(0, m_SlotIconList[m_SlotIconList.Count - 1]);
					m_SlotIconList.RemoveAt(m_SlotIconList.Count - 1);
					// Here a wrap lands the next target in slot 1 instead of a random face. After
					// count wraps every target is in place, and STOP lets the head run out to
					// zero.
					ChangeIcon(1, true);
					if (m_iEndCount >= m_aryiTarget.Length) {
						SoundMgr.m_Instance.PlaySound(8);
						m_enuStatus = enuStatus.STOP;
					}
				}
				fixPositioning();
			} else if (m_enuStatus == enuStatus.STOP) {
				m_fCurrentHead -= m_fCurrentSpeed;
				if (m_fCurrentHead <= 0f) {
					m_enuStatus = enuStatus.SHOCK;
					m_fStopDegree = 0f;
				}
				fixPositioning();
			} else if (m_enuStatus == enuStatus.SHOCK) {
				m_fCurrentSpeed *= m_fShockSpeed;
				if (m_fCurrentSpeed < 1f) {
					m_fCurrentHead = 0f;
					fixPositioning();
					m_enuStatus = enuStatus.NO_ACTION;
				} else {
					m_fCurrentHead = 0f - m_fCurrentSpeed * Mathf.Cos(m_fStopDegree) * m_fViolence;
					m_fStopDegree += m_fShockDegree;
					fixPositioning();
				}
			} else if (m_enuStatus == enuStatus.DOWN) {
				// Timer counts frames from SetDown: frame 10 lifts the exploded icons, frame 15
				// assigns faces and arms the falls, and later frames advance them.
				Timer++;
				if (Timer == 10) {
					// The exploded indices are ascending, so moving one to the front never shifts
					// the ones still waiting. RemoveAt adds 1 because the insert pushed the
					// original down a slot. Each lifted icon waits higher than the one before it,
					// above the top spare.
					for (i = 0; i < m_ExplodeIndexList.Count; i++) {
						m_v3FixPos.y = (2 * m_iHeight) + ((i + 1) * m_iHeight);
						m_SlotIconList[m_ExplodeIndexList[i]].m_Trans.localPosition = m_v3FixPos;
						m_SlotIconList.Insert(0, m_SlotIconList[m_ExplodeIndexList[i]]);
						m_SlotIconList.RemoveAt(m_ExplodeIndexList[i] + 1);
					}
				}
				else if (Timer == 15) {
					// The lower spare is skipped. Slot i takes data[i-1], so data runs top to
					// bottom over the visible slots. Only icons away from their rest height fall
					// and are counted.
					for (i = 0; i < m_SlotIconList.Count - 1; i++) {
						if (i > 0) {
							m_SlotIconList[i].SetIcon(m_ExplodeData[i - 1], m_ExplodeBaseData[i - 1]);
						}
						if (m_SlotIconList[i].m_Trans.localPosition.y != (float)m_PosY[i]) {
							m_iIconsDownCount++;
							m_SlotIconList[i].SetPos(m_PosY[i], m_fExplodeShockSpeed, m_fExplodeShockDown, m_fExplodeShockDegree, m_fExplodeShockViolance);
						}
					}
				} else if (Timer > 15) {
					m_iDownTick++;
					for (i = 0; i < m_SlotIconList.Count - 1; i++) {
						// The step grows with the square of the tick; with speed 2 it runs 2, 8,
						// 18 and so on, an accelerating drop.
						m_SlotIconList[i].MoveUpdate(m_iDownTick * m_iDownTick * m_fDownSpeed);
					}
				}
			}
		}

		private void fixPositioning() {
			for (i = 0; i < m_SlotIconList.Count; i++) {
				m_v3FixPos.y = m_fCurrentHead - i * m_iHeight + m_iHeight * 2;
				m_SlotIconList[i].m_Trans.localPosition = m_v3FixPos;
			}
		}

		private void ChangeIcon(int index, bool end) {
			if (!end) {
				if (m_bHasBase) {
					m_SlotIconList[index].SetIcon(m_Random[UnityEngine.Random.Range(0, m_Random.Count)], m_Base[UnityEngine.Random.Range(1, m_Base.Length)]);
				}
				else {
					m_SlotIconList[index].SetIcon(m_Random[UnityEngine.Random.Range(0, m_Random.Count)], 1);
				}
				return;
			}
			if (m_iLastIcon >= 0) {
				m_SlotIconList[0].SetIcon(m_iLastIcon, m_iLaseBase);
			}
			// Targets land last first. With count 3 the list holds 5 icons, so the landings take
			// target[2], then [1], then [0]. Scrolling then leaves target[0] at the top and
			// target[2] at the bottom.
			m_SlotIconList[index].SetIcon(m_aryiTarget[m_SlotIconList.Count - 2 - m_iEndCount - 1], m_aryiBaseTarget[m_SlotIconList.Count - 2 - m_iEndCount - 1]);
			m_iEndCount++;
		}

		/// <summary>
		/// Plays the landing sound once, when as many icons have arrived as started falling.
		/// </summary>
		private void StopSound() {
			m_iCheckIconsStopSoundCount++;
			if (m_iIconsDownCount == m_iCheckIconsStopSoundCount) {
				SoundMgr.m_Instance.PlaySound(8);
			}
		}

		/// <summary>
		/// The last icon to finish its bounce ends the cascade and returns the bar to NO_ACTION.
		/// </summary>
		private void CheckIconsDown() {
			m_iCheckIconsDownCount++;
			if (m_iIconsDownCount == m_iCheckIconsDownCount) {
				if (onExplodeEnd != null) {
					onExplodeEnd();
				}
				m_enuStatus = enuStatus.NO_ACTION;
				Timer = 0;
			}
		}

		public void SetRun(bool basBase) {
			m_enuStatus = enuStatus.RUN;
			m_fCurrentSpeed = 1f;
			m_bHasBase = basBase;
		}

		public void SetStop() {
			m_iEndCount = 0;
			m_enuStatus = enuStatus.SLOWDOWN;
			// Slowdown runs at a fixed 80% of the maximum, 84 with the default 105, and that speed
			// also seeds the SHOCK decay.
			m_fCurrentSpeed = m_fMaxSpeed * 0.8f;
		}

		public void SetTarget(int index, int target, int basetarget) {
			m_aryiTarget[index] = target;
			m_aryiBaseTarget[index] = basetarget;
		}

		public void SetLastTarget(int last, int lastbase) {
			m_iLastIcon = last;
			m_iLaseBase = lastbase;
		}

		public void SetIcon(int index, int icon, int iconbase) {
			m_SlotIconList[index + 1].SetIcon(icon, iconbase);
		}

		public void SetAlpha(int index, float alpha) {
			m_SlotIconList[index + 1].SetAlpha(alpha);
		}

		public void SetBaseAlpha(int index, float alpha) {
			m_SlotIconList[index + 1].SetBaseAlpha(alpha);
		}

		/// <summary>
		/// With nothing exploded, the cascade ends at once. Otherwise the data arrays are kept by
		/// reference, read at frame 15, and must cover the visible slots. The counters reset so the
		/// callbacks measure only this cascade.
		/// </summary>
		public void SetDown(bool[] explode, int[] data, float speed, float shockspeed, float shockdown, float shockdegree, float shockviolance, int[] basedata) {
			int iConut = 0;
			for (i = 0; i < explode.Length; i++) {
				if (explode[i]) {
					iConut++;
				}
			}
			if (iConut == 0) {
				if(onExplodeEnd != null) {
					onExplodeEnd();
				}
				m_enuStatus = enuStatus.NO_ACTION;
				Timer = 0;
				return;
			}
			m_fDownSpeed = speed;
			m_fExplodeShockSpeed = shockspeed;
			m_fExplodeShockDown = shockdown;
			m_fExplodeShockDegree = shockdegree;
			m_fExplodeShockViolance = shockviolance;
			m_ExplodeIndexList.Clear();
			for (i = 0; i < m_SlotIconCount; i++) {
				if (explode[i]) {
					m_ExplodeIndexList.Add(i + 1);
				}
			}
			m_ExplodeBaseData = basedata;
			m_ExplodeData = data;
			m_enuStatus = enuStatus.DOWN;
			m_iCheckIconsDownCount = 0;
			m_iCheckIconsStopSoundCount = 0;
			m_iIconsDownCount = 0;
			m_iDownTick = 0;
			Timer = 0;
		}

		public void SetSpeed(float speedup, float maxspeed, float shockspeed, float shockdegree, float violence) {
			m_fSpeedUp = speedup;
			m_fMaxSpeed = maxspeed;
			m_fShockSpeed = shockspeed;
			m_fShockDegree = shockdegree;
			m_fViolence = violence;
		}

		public void SetRandomIcons(int[] data) {
			m_Random.Clear();
			for (i = 0; i < data.Length; i++) {
				m_Random.Add(data[i]);
			}
		}
	}
}
