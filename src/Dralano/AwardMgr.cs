/*
 * Shows a boss-victory award as a row of digit sprites that counts up from zero and then fades
 * out. Set arms the state machine that Update runs. On the first frame of step 0 it activates
 * either the reward or the no-reward victory object and plays that object's music. Animation
 * events forwarded by BossVictoryEvent then move it to step 1 (the count-up), then step 2 (the
 * widget fade), and finally to Clear, which hides everything. The digit objects are created once
 * in Awake and reused for every award.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dralano
{
	public class AwardMgr : MonoBehaviour
	{
		/// <summary>
		/// Wraps one pooled digit object. It starts invisible and shows a digit by switching its
		/// sprite name to "num_" plus that digit.
		/// </summary>
		public class Number
		{
			private GameObject m_Number;
			private Transform m_Transform;
			private UISprite m_Sprite;
			private Vector2 m_Pos = new Vector2();
			
			public Number(GameObject obj)
			{
				m_Number = obj;
				m_Transform = obj.transform;
				m_Sprite = m_Number.GetComponent<UISprite>();
				m_Sprite.alpha = 0;
			}

			public void SetPos(int PosX, int PosY)
			{
				m_Pos = m_Transform.localPosition;
				m_Pos.x = PosX;
				m_Pos.y = PosY;
				m_Transform.localPosition = m_Pos;
			}

			public void SetNum(string num)
			{
				m_Sprite.spriteName = "num_" + num;
			}

			public void SetAlpha(float a)
			{
				m_Sprite.alpha = a;
			}
		}

		public int m_iMaxNumberCount;
		public GameObject m_NumberPrefab;			
		public int m_iNumberPosY;
		public int m_iNumberPosOffsetX;
		public int m_iNumUpdateTick;
		private int m_iNumber = 0;
		private int m_iTimer = 0;
		private int m_iWidth;
		private int i;
		
		private List<Number> m_NumberList = new List<Number>();

		public UIWidget m_widget;
		public GameObject m_goBossVictory;
		public GameObject m_goBossVictoryNoMoney;
		/// <summary>
		/// The value -1 means idle, 0 means the victory object is shown, 1 means counting up and 2
		/// means fading. Update advances a frame counter within each step.
		/// </summary>
		private int m_iStep = -1;
		private string m_sNum = string.Empty;
		public Transform m_NumParent;

		public void onBossVictoryShowNumber()
		{
			m_iStep = 1;
			m_iTimer = 0;
		}

		public void onBossVictoryFadeNumber()
		{
			m_iStep = 2;
			m_iTimer = 0;
		}

		public void onBossVictoryEndAniFinished()
		{
			Clear();
		}

		private void Awake()
		{
			m_iWidth = m_NumberPrefab.GetComponent<UISprite>().width;
			for (i = 0; i < m_iMaxNumberCount; i++)
			{
				GameObject obj = Instantiate(m_NumberPrefab);
				obj.transform.parent = m_NumParent;
				obj.transform.localScale = Vector3.one;
				m_NumberList.Add(new Number(obj));
				// Centres the full row on m_iNumberPosOffsetX: with 3 digits of width 40, the
				// offsets are -40, 0 and 40.
				m_NumberList[i].SetPos(i * m_iWidth - (m_iMaxNumberCount - 1) * m_iWidth / 2 + m_iNumberPosOffsetX, m_iNumberPosY);
			}
		}

		private void Update()
		{
			if (m_iStep == -1) return;

			if (m_iStep == 0)
			{
				m_iTimer++;
				if (1 == m_iTimer)
				{
					if (m_iNumber > 0)
					{
						m_goBossVictory.SetActive(true);
						
						if (SoundMgr.m_Instance != null)
						{
							SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.winBgm, 1, false, true);
						}
					}
					else
					{						
						m_goBossVictoryNoMoney.SetActive(true);
						if (SoundMgr.m_Instance != null)
						{
							SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.winBgmLv1, 2, false, true);
						}
					}
				}
			}
			else if (m_iStep == 1)
			{						
				m_iTimer++;

				// A frame-based lerp: with m_iNumber 500 and m_iNumUpdateTick 50, frame 10 shows
				// 100 and frame 50 shows 500.
				SetNum((int)Mathf.Lerp(0, m_iNumber, (float)m_iTimer / m_iNumUpdateTick));
				if (m_iTimer == m_iNumUpdateTick)
				{
					m_iTimer = 0;
					m_iStep = -1;
				}
			}
			else if (m_iStep == 2)
			{
				// Alpha drops by 0.08 per frame, so starting from 1 the fade ends after 13 frames,
				// with alpha clamped to 0.
				m_widget.alpha -= 0.08f;
				if (m_widget.alpha <= 0f)
				{
					m_widget.alpha = 0f;
					m_iTimer = 0;
					m_iStep = -1;
				}
			}
		}
		
		public void Set(int num)
		{
			m_iStep = 0;
			m_iTimer = 0;
			m_iNumber = num;
			
			m_widget.alpha = 1f;
		}

		public void Clear()
		{
			m_iStep = -1;
			for (i = 0; i < m_iMaxNumberCount; i++)
			{
				m_NumberList[i].SetAlpha(0f);
			}
			m_iTimer = 0;
			m_iNumber = 0;
			
			m_goBossVictory.SetActive(false);
			m_goBossVictoryNoMoney.SetActive(false);
		}

		private void SetNum(int num)
		{
			m_sNum = num.ToString();
			// Recentres only the digits in use, so a short number sits centred. Digit objects
			// beyond its length keep whatever alpha they had before.
			for (i = 0; i < m_sNum.Length; i++)
			{
				m_NumberList[i].SetPos(i * m_iWidth - (m_sNum.Length - 1) * m_iWidth / 2 + m_iNumberPosOffsetX, m_iNumberPosY);
				m_NumberList[i].SetNum(m_sNum.Substring(i, 1));
				m_NumberList[i].SetAlpha(1f);
			}
		}
	}
}
