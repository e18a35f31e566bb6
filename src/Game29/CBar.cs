/*
 * Drives one vertical reel of slot icons. Awake builds a column of icon entries from a prefab.
 * Outside calls to tick then advance a state machine that goes RUN, SPEEDUP, SLOWDOWN, STOP, SHOCK
 * and back to NO_ACTION. SetRun starts a spin. SetTarget must fill all three results before
 * SetStop, because SLOWDOWN writes them in as entries wrap past the top. The list keeps one extra
 * entry above and one below the rows that callers address, so every per-row public method adds one
 * to its index.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game29
{
	public class CBar : MonoBehaviour
	{
		/// <summary>
		/// Wraps one reel entry: its own sprite plus child sprites found by the names "Mask" and
		/// "word"; the constructor throws if either child is missing.
		/// </summary>
		public class SlotIcon
		{
			public Transform m_Trans;
			public UISprite m_Sprite;
			UISprite m_Mask;
			UISprite m_Word;
			/// <summary>
			/// Icon indices 10 to 14 map to these five names by subtracting 10, so icon 12 shows
			/// "wildtext_x3".
			/// </summary>
			List<string> wildName = new List<string>
					{
						"wildtext_x1",
						"wildtext_x2",
						"wildtext_x3",
						"wildtext_x4",
						"wildtext_x5",
					};

			public int wildMultiple;
			public int m_iIconIndex;

			public SlotIcon(GameObject obj)
			{
				m_Trans = obj.transform;
				m_Sprite = obj.GetComponent<UISprite>();
				m_Mask = obj.transform.Find("Mask").GetComponent<UISprite>();
				m_Word = obj.transform.Find("word").GetComponent<UISprite>();
			}

			/// <summary>
			/// The sprite name is "icon_" plus the index; only indices of 10 or more show the word
			/// overlay, and they must stay below 15 to stay inside wildName.
			/// </summary>
			public void SetIcon(int index)
			{
				m_iIconIndex = index;
				m_Sprite.spriteName = "icon_" + index;

				if (m_iIconIndex >= 10)
				{
					SetWord(1f);
					m_Word.spriteName = wildName[m_iIconIndex - 10];
				}
				else
				{
					SetWord(0f);
				}
			}

			/// <summary>
			/// Stores the multiple; the overlay name is still chosen from m_iIconIndex.
			/// </summary>
			public void SetMultiple(int multiple)
			{
				wildMultiple = multiple;

				if (m_iIconIndex >= 10)
				{
					m_Word.spriteName = wildName[m_iIconIndex - 10];
				}
			}

			public void SetAlpha(float a)
			{
				m_Sprite.alpha = a;
			}

			/// <summary>
			/// Changes only the sprite name, so m_iIconIndex and getIcon keep the previous icon.
			/// </summary>
			public void SetBonus()
			{
				m_Sprite.spriteName = "icon_9";
			}

			public void SetMask(float a)
			{
				m_Mask.alpha = a;
			}

			public void SetWord(float a)
			{
				m_Word.alpha = a;
			}
		}

		[HideInInspector]
		public enuStatus m_enuStatus;

		public delegate void Delegate();

		/// <summary>
		/// Invoked from STOP when the reel first reaches its rest point, before the SHOCK bounce;
		/// it may be left null.
		/// </summary>
		public Delegate Finish;

		public GameObject m_SlotUnitPrefab;
		public int m_SlotIconCount;
		List<SlotIcon> m_SlotIconList = new List<SlotIcon>();

		float m_fCurrentSpeed = 1.0f;
		/// <summary>
		/// Row spacing in local units: the prefab sprite height minus 30.
		/// </summary>
		int m_iHeight;
		/// <summary>
		/// Final icons for the three addressed rows; after a stop, element 0 ends up in the top
		/// addressed row.
		/// </summary>
		int[] m_aryiTarget = new int[3];
		float m_fCurrentHead;
		/// <summary>
		/// Number of targets placed during the current stop; SetStop and FreeIcon reset it.
		/// </summary>
		int m_iEndCount;
		float m_fStopDegree;
		static float m_fSpeed;
		static float m_fMaxSpeed;

		Vector3 m_v3FixPos = Vector3.zero;

		public bool m_bWild;
		public int index;

		public enum enuStatus
		{
			NO_ACTION,
			RUN,
			SPEEDUP,
			SLOWDOWN,
			STOP,
			SHOCK,
			DOWN,
		}

		/// <summary>
		/// Entry i sits at y = 2h - i*h, so with h of 100 the entries go 200, 100, 0, -100 and so
		/// on. The two outer entries get random icons; with m_bWild the range is only 0 to 9, so
		/// those entries show no word overlay.
		/// </summary>
		private void Awake()
		{
			m_iHeight = m_SlotUnitPrefab.GetComponent<UISprite>().height - 30;

			GameObject obj;
			Vector2 ui2 = Vector2.zero;
			Vector3 v3 = Vector3.one;

			for (int i = 0; i < m_SlotIconCount + 2; ++i)
			{
				obj = NGUITools.AddChild(gameObject, m_SlotUnitPrefab);
				obj.transform.parent = this.transform;
				ui2.y = (m_iHeight * 2) - (m_iHeight * i);
				obj.transform.localPosition = ui2;
				obj.transform.localScale = v3;
				m_SlotIconList.Add(new SlotIcon(obj));
			}

			if (m_bWild)
			{
				m_SlotIconList[0].SetIcon(Random.Range(0, 10));
				m_SlotIconList[m_SlotIconList.Count - 1].SetIcon(Random.Range(0, 10));
			}
			else
			{
				m_SlotIconList[0].SetIcon(Random.Range(0, 15));
				m_SlotIconList[m_SlotIconList.Count - 1].SetIcon(Random.Range(0, 15));
			}
		}

		/// <summary>
		/// Restores the Awake layout but leaves m_fCurrentHead as it is, so the next fixPositioning
		/// call reapplies the old offset.
		/// </summary>
		public void Init()
		{
			for (int i = 0; i < m_SlotIconCount + 2; ++i)
				m_SlotIconList[i].m_Trans.localPosition = new Vector3(0, (m_iHeight * 2) - (m_iHeight * i), 0);
		}

		public void tick()
		{
			if (m_enuStatus == enuStatus.NO_ACTION)
				return;

			else if (m_enuStatus == enuStatus.RUN)
			{
				// RUN multiplies the speed by 1.5 each tick and raises the head, so the reel lifts
				// slightly. Once the head passes half a row, the reel switches to SPEEDUP and
				// moves down.
				m_fCurrentSpeed *= 1.5f;
				m_fCurrentHead += m_fCurrentSpeed;

				if (m_fCurrentHead >= m_iHeight / 2)
					m_enuStatus = enuStatus.SPEEDUP;

				fixPositioning();
			}
			else if (m_enuStatus == enuStatus.SPEEDUP)
			{
				// The speed keeps growing 1.5 times per tick, capped at 105.
				m_fCurrentSpeed *= 1.5f;

				if (m_fCurrentSpeed > 105.0f)
					m_fCurrentSpeed = 105.0f;

				m_fCurrentHead -= m_fCurrentSpeed;

				// A crossing of zero means a full row has scrolled. Adding m_iHeight back and
				// moving the last entry to the front keeps the positions continuous, and the new
				// top entry gets a random icon.
				if (m_fCurrentHead <= 0)
				{
					m_fCurrentHead += m_iHeight;

					m_SlotIconList.Insert(0, m_SlotIconList[m_SlotIconList.Count - 1]);
					m_SlotIconList.RemoveAt(m_SlotIconList.Count - 1);

					ChangeIcon(0, false);
				}

				fixPositioning();
			}
			else if (m_enuStatus == enuStatus.SLOWDOWN)
			{
				// The speed stays at the constant 75 set by SetStop.
				m_fCurrentHead -= m_fCurrentSpeed;

				if (m_fCurrentHead <= 0)
				{
					m_fCurrentHead += m_iHeight;

					m_SlotIconList.Insert(0, m_SlotIconList[m_SlotIconList.Count - 1]);
					m_SlotIconList.RemoveAt(m_SlotIconList.Count - 1);

					// Each wrap puts the next target at index 1, and later wraps push it down. The
					// targets are therefore written last to first and end up in order from the
					// top.
					ChangeIcon(1, true);

					if (m_iEndCount >= m_aryiTarget.Length)
					{
						m_enuStatus = enuStatus.STOP;
					}
				}
				fixPositioning();
			}
			else if (m_enuStatus == enuStatus.STOP)
			{
				// The head coasts down to zero or below without wrapping again, then Finish fires
				// and the bounce starts.
				m_fCurrentHead -= m_fCurrentSpeed;

				if (m_fCurrentHead <= 0)
				{
					if (Finish != null)
						Finish();

					m_enuStatus = enuStatus.SHOCK;
					m_fStopDegree = 0.0f;
				}

				fixPositioning();
			}
			else if (m_enuStatus == enuStatus.SHOCK)
			{
				// The speed halves every tick: 75 gives 37.5, 18.75, 9.375, 4.69, 2.34 and 1.17,
				// then 0.59 ends the bounce. That makes six bounce ticks before the head snaps to
				// zero.
				m_fCurrentSpeed *= 0.5f;

				if (m_fCurrentSpeed < 1)
				{
					m_fCurrentHead = 0;
					fixPositioning();
					m_enuStatus = enuStatus.NO_ACTION;
					return;
				}

				// The head swings as a damped cosine. On the first SHOCK tick the speed is 37.5
				// and the phase is 0, so the head is -84.375.
				m_fCurrentHead = -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree) * 2.25f;
				m_fStopDegree += 0.8f;

				fixPositioning();
			}
		}

		/// <summary>
		/// Returns a random value from 1 to 5 for icon indices up to 10, and 0 above that.
		/// </summary>
		private int getMultiple(int iconIndex)
		{
			int a = 0;

			if (iconIndex <= 10)
			{
				a = Random.Range(1, 6);
			}

			return a;
		}

		/// <summary>
		/// Rows 0 and 4 are redrawn until the icon is below 10, so they never get a word overlay;
		/// other rows draw from 0 to 14.
		/// </summary>
		public void setIconRandom(int row, int index)
		{
			int a = Random.Range(0, 15);

			while ((row == 0 || row == 4) && a >= 10)
			{
				a = Random.Range(0, 10);
			}

			if (a >= 10)
			{
				m_SlotIconList[index + 1].SetWord(1);
			}
			else
			{
				m_SlotIconList[index + 1].SetWord(0);
			}

			m_SlotIconList[index + 1].SetIcon(a);

			m_SlotIconList[index + 1].SetMultiple(getMultiple(a));
		}

		public void SetIcon(int index, int icon, int iMultiple = 0)
		{
			if (icon >= 10)
			{
				m_SlotIconList[index + 1].SetIcon(icon);
				m_SlotIconList[index + 1].SetMultiple(iMultiple);

				m_SlotIconList[index + 1].SetWord(1);
			}
			else
			{
				m_SlotIconList[index + 1].SetIcon(icon);
				m_SlotIconList[index + 1].SetWord(0);
			}
		}

		public void SetTarget(int index, int target)
		{
			m_aryiTarget[index] = target;
		}

		public void SetAlpha(int index, float alpha)
		{
			m_SlotIconList[index + 1].SetAlpha(alpha);
		}

		public void SetMask(int index, float alpha)
		{
			m_SlotIconList[index + 1].SetMask(alpha);
		}

		public void SetWord(int index, float alpha)
		{
			m_SlotIconList[index + 1].SetWord(alpha);
		}

		public void SetBonus(int index)
		{
			m_SlotIconList[index + 1].SetBonus();
		}

		public int getIcon(int index)
		{
			return m_SlotIconList[index + 1].m_iIconIndex;
		}

		private void fixPositioning()
		{
			for (int i = 0; i < m_SlotIconList.Count; ++i)
			{
				// Entry i goes to head - i*h + 2h; with the head at 0 this matches the Awake
				// layout.
				m_v3FixPos.y = m_fCurrentHead - ((i * m_iHeight)) + (m_iHeight * 2);

				m_SlotIconList[i].m_Trans.localPosition = m_v3FixPos;
			}
		}

		public bool InBonus;

		/// <summary>
		/// While spinning, a draw of 9 outside InBonus is redrawn once. With m_bWild the redraw is
		/// 0 to 8; otherwise it is 0 to 14 and can be 9 again.
		/// </summary>
		void ChangeIcon(int index, bool end)
		{
			if (!end)
			{
				if (m_bWild)
				{
					RandomIndex = Random.Range(0, 10);
				}
				else
				{
					RandomIndex = Random.Range(0, 15);
				}

				if (!InBonus && RandomIndex == 9)
				{
					if (m_bWild)
					{
						RandomIndex = Random.Range(0, 9);
					}
					else
					{
						RandomIndex = Random.Range(0, 15);
					}
				}

				m_SlotIconList[index].SetIcon(RandomIndex);
			}
			else
			{
				// The target slot counts down from Count - 3. With m_SlotIconCount of 3 (five
				// entries), it reads targets 2, 1, then 0.
				m_SlotIconList[index].SetIcon(m_aryiTarget[m_SlotIconList.Count - 2 - m_iEndCount - 1]);
				++m_iEndCount;
			}
		}

		int RandomIndex = -1;

		/// <summary>
		/// Gives every entry, including the two outer ones, the same icon.
		/// </summary>
		public void FreeIcon(int index)
		{
			m_iEndCount = 0;

			for (int i = 0; i < m_SlotIconList.Count; ++i)
			{
				m_SlotIconList[i].SetIcon(index);
			}
		}

		public void SetRun()
		{
			m_fCurrentSpeed = 1.0f;
			m_enuStatus = enuStatus.RUN;
		}

		/// <summary>
		/// Use this only after SetTarget has filled all three targets.
		/// </summary>
		public void SetStop()
		{
			m_iEndCount = 0;
			m_enuStatus = enuStatus.SLOWDOWN;
			m_fCurrentSpeed = 75.0f;
		}
	}
}
