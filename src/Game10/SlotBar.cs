/*
 * Drives one vertical slot reel built from copies of a cell prefab: m_SlotIconCount visible cells
 * plus a spare above and one below, stacked m_iHeight apart. Scrolling is an offset,
 * m_fCurrentHead, that fixPositioning adds to every cell's rest position. When the offset drops to
 * 0, the bottom cell moves to the top of the list and gets a new sprite. SetRun gives a short
 * upward nudge followed by a downward spin that speeds up. SetStop then runs a fixed-speed
 * slowdown that writes the m_aryiTarget icons into entering cells, a final glide and a damped
 * shake, after which the reel rests in NO_ACTION.
 */
using UnityEngine;

namespace Game10
{
	public class SlotBar : MonoBehaviour
	{
		[HideInInspector]
		public enuStatus m_enuStatus;

		/// <summary>
		/// Wraps one cell: its transform, its sprite and the sprite of its child named Mask.
		/// </summary>
		public class SlotIcon
		{
			public Transform m_Trans = null;
			private UISprite m_Sprite = null;
			private UISprite m_Mask = null;

			public SlotIcon(GameObject obj)
			{
				m_Trans = obj.transform;
				m_Sprite = obj.GetComponent<UISprite>();
				m_Mask = obj.transform.Find("Mask").GetComponent<UISprite>();
			}
			public void SetIcon(int index)
			{
				m_Sprite.spriteName = "ic_" + index;
			}
			public void SetAlpha(float a)
			{
				m_Sprite.alpha = a;
			}

			public void SetBonus()
			{
				m_Sprite.spriteName = "icon_01d";
			}

			public void SetMask(float a)
			{
				m_Mask.alpha = a;
			}
		}

		public GameObject m_SlotUnitPrefab = null;

		public int m_SlotIconCount;
		private int m_iHeight = 0;
		private float m_fCurrentHead = 0;
		private int m_iEndCount = 0;
		private float m_fStopDegree = 0.0f;
		private float m_fCurrentSpeed = 1.0f;
		private static float m_fSpeed = 0;
		private static float m_fMaxSpeed = 0;
		private int i = 0;
		/// <summary>
		/// Stop icons set by SetTarget; ChangeIcon reads them from the last index down.
		/// </summary>
		private int[] m_aryiTarget = new int[3];
		private Vector3 m_v3FixPos = Vector3.zero;

		public enum enuStatus
		{
			NO_ACTION = 0,
			RUN,
			SPEEDUP,
			SLOWDOWN,
			STOP,
			SHOCK,
			// A reel back at rest after its shake; GameRoot waits for this.
			STOPED = NO_ACTION
		}

		private System.Collections.Generic.List<SlotIcon> m_SlotIconList = new System.Collections.Generic.List<SlotIcon>();

		public bool InBonus = false;
		private int RandomIndex = -1;
		void Awake()
		{
			if (m_SlotUnitPrefab == null)
				return;

			// 獲取滾軸框格高度
			UISprite unit =
				m_SlotUnitPrefab.GetComponent<UISprite>();
			if (unit == null)
				return;
			// Cells are spaced 4 units more than the prefab's height.
			m_iHeight = unit.height + 4;


			GameObject obj;
			Vector2 v2Position = Vector2.zero;
			Vector3 v3Scale = Vector3.one;

			// 建立滾軸
			for (i = 0; i < m_SlotIconCount + 2; ++i)
			{
				obj = NGUITools.AddChild(gameObject, m_SlotUnitPrefab);

				if (obj == null)
					continue;

				obj.transform.parent = transform;
				// Cell i rests at y = 2h - i*h, so five cells give rows 2h, h, 0, -h and -2h, with
				// index 0 as the top spare.
				v2Position.y = m_iHeight * 2 - m_iHeight * i;
				obj.transform.localPosition = v2Position;
				obj.transform.localScale = v3Scale;

				m_SlotIconList.Add(new SlotIcon(obj));
			} // for

			if (m_SlotIconList.Count > 0 && m_SlotIconList[0] != null)
			{
				m_SlotIconList[0].SetIcon(Random.Range(0, 11));
			}
			if (m_SlotIconList[m_SlotIconList.Count - 1] != null)
			{
				m_SlotIconList[m_SlotIconList.Count - 1].SetIcon(Random.Range(0, 11));
			}
		}

		/// <summary>
		/// Puts the cells back at their rest positions in the list's current order; m_fCurrentHead
		/// is left unchanged.
		/// </summary>
		public void Init()
		{
			for (i = 0; i < m_SlotIconCount + 2; ++i)
			{
				m_SlotIconList[i].m_Trans.localPosition = new Vector3(0, m_iHeight * 2 - m_iHeight * i, 0);
			}
		}

		void Update()
		{
			if (enuStatus.NO_ACTION == m_enuStatus)
				return;
			if (enuStatus.RUN == m_enuStatus)
			{
				// RUN moves the reel up, with speed growing by half each frame, until the offset
				// passes half a cell.
				m_fCurrentSpeed = m_fCurrentSpeed * 1.5f;

				// 捲軸向上移動
				m_fCurrentHead += m_fCurrentSpeed;
				if (m_fCurrentHead >= m_iHeight / 2)
					m_enuStatus = enuStatus.SPEEDUP;
				fixPositioning();
				return;
			}
			else if (enuStatus.SPEEDUP == m_enuStatus)
			{
				m_fCurrentSpeed = m_fCurrentSpeed * 1.5f;
				// Speed is multiplied by 1.5 per frame across RUN and SPEEDUP, so from 1 it passes
				// the 105 cap on the twelfth frame (1.5^12 ≈ 130).
				if (m_fCurrentSpeed > 105)
				{
					m_fCurrentSpeed = 105;
				}
				m_fCurrentHead -= m_fCurrentSpeed;
				if (m_fCurrentHead <= 0)
				{
					m_fCurrentHead += m_iHeight;
					m_SlotIconList.Insert(0, m_SlotIconList[m_SlotIconList.Count - 1]);
					m_SlotIconList.RemoveAt(m_SlotIconList.Count - 1);

					ChangeIcon(0, false);
				}

				fixPositioning();
			}
			else if (enuStatus.SLOWDOWN == m_enuStatus)
			{
				m_fCurrentHead -= m_fCurrentSpeed;
				if (m_fCurrentHead <= 0.0f)
				{
					// 往下移高度
					m_fCurrentHead += m_iHeight;

					// 移動框格排列順序
					m_SlotIconList.Insert(0, m_SlotIconList[m_SlotIconList.Count - 1]);
					m_SlotIconList.RemoveAt(m_SlotIconList.Count - 1);

					// 變換框格圖示
					ChangeIcon(1, true);

					// 換到最後，進入停止狀態
					if (m_iEndCount >= m_aryiTarget.Length)
						m_enuStatus = enuStatus.STOP;
				} // if ( m_fCurrentHead <= 0 )
				fixPositioning();
			}
			else if (enuStatus.STOP == m_enuStatus)
			{
				m_fCurrentHead -= m_fCurrentSpeed;
				if (m_fCurrentHead <= 0.0f)
				{
					SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngStop);
					// 進入震動狀態
					m_enuStatus = enuStatus.SHOCK;
					m_fStopDegree = 0.0f;
				}
				fixPositioning();
			}
			else if (enuStatus.SHOCK == m_enuStatus)
			{
				// Speed halves each frame from SetStop's 75. The first shake frame sets the offset
				// to -37.5 * 5 = -187.5, and six shake frames run before the seventh, at about
				// 0.59, snaps the offset to 0.
				m_fCurrentSpeed = m_fCurrentSpeed * 0.5f;
				if (m_fCurrentSpeed < 1.0f)
				{
					m_fCurrentHead = 0.0f;
					fixPositioning();

					m_enuStatus = enuStatus.NO_ACTION;
					return;
				}
				m_fCurrentHead = -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree) * 5;
				m_fStopDegree += 0.8f;
				fixPositioning();
			}
		}

		public void SetIcon(int index, int icon)
		{
			// 加1是因為頭尾還有兩個圖示
			m_SlotIconList[index + 1].SetIcon(icon);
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

		public void SetBonus(int index)
		{
			m_SlotIconList[index + 1].SetBonus();
		}

		void fixPositioning()
		{
			for (i = 0; i < m_SlotIconList.Count; ++i)
			{
				m_v3FixPos.y = m_fCurrentHead - (i * m_iHeight) + (m_iHeight * 2);
				m_SlotIconList[i].m_Trans.localPosition = m_v3FixPos;
			}
		}

		void ChangeIcon(int index, bool end)
		{
			if (!end)
			{
				// 改圖示
				RandomIndex = Random.Range(0, 14);
				if (!InBonus)
				{
					if (RandomIndex == 11)
					{
						RandomIndex = Random.Range(0, 11);
					}
				}
				m_SlotIconList[index].SetIcon(RandomIndex);
			}
			else
			{
				// 到達指定結束位置，不需再換圖，直接指定
				m_SlotIconList[index].SetIcon(m_aryiTarget[m_SlotIconList.Count - 2 - m_iEndCount - 1]);
				m_iEndCount++;
			}
		}

		//設定為啟動狀態
		public void SetRun()
		{
			m_enuStatus = enuStatus.RUN;
			m_fCurrentSpeed = 1f;
		}

		//設定為停止狀態
		public void SetStop()
		{
			m_iEndCount = 0;
			m_enuStatus = enuStatus.SLOWDOWN;
			// SLOWDOWN and STOP keep this speed unchanged; SHOCK then halves it.
			m_fCurrentSpeed = 75f;
		}

	}
}
