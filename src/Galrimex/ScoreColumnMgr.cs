/*
 * Manages a ten-point power bar and a score counter through a small state machine advanced in
 * Update. PowerAdd activates one effect per gained point and waits until that many effects report
 * back through PowerEffectAniFinish. It then lights the points and raises m_FUNAddFinish.
 * PowerMinus fades the top points out over five frames. SetScore followed by PlayAddScore counts a
 * floating +score down into the running total while the number rises, then raises
 * m_FUNScoreFinish. The modes share m_iTemp and m_iTimer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Galrimex
{
	public class ScoreColumnMgr : MonoBehaviour
	{
		private enum enuType
		{
			NoAction,
			AddPower,
			AddScoreShow,
			MinusPower
		}
		public delegate void FUNDEF_Score();

		public event FUNDEF_Score m_FUNScoreFinish;
		public event FUNDEF_Score m_FUNAddFinish;

		public UISprite[] m_PowerPoints;
		public GameObject[] m_PowerEffect;
		public NumberMgr m_SmallScore;
		public NumberMgr m_BigScore;

		private readonly int m_iTotalPower = 10;
		private enuType m_enuType = enuType.NoAction;
		private int m_iPower = 0;
		private int m_iScore = 0;
		private int m_iTempScore = 0;
		private List<int> m_PowerEffectIndexs = new List<int>();

		private UIWidget m_ScoreShow;
		private Vector2 m_Pos = Vector2.zero;
		private readonly int m_iTargetPosY = 350;
		private readonly int m_iInitPosY = 220;
		private float m_fTempScore = 0;
		private float m_fVelocity;
		private float m_fTargetScore ;

		private int m_iTemp = 0;
		private int m_iIndex = -1;
		private float m_fAlpha = 0;
		private int m_iTimer = 0;
		private int i;

		void Awake()
		{
			// The effect and point arrays must each hold at least m_iTotalPower entries.
			for (i = 0; i < m_iTotalPower; i++)
				m_PowerEffect [i].GetComponent<BonusAni> ().onAniEnd = PowerEffectAniFinish;

			m_ScoreShow = m_BigScore.GetComponent<UIWidget> ();
			m_Pos.x = m_ScoreShow.transform.localPosition.x;
			m_Pos.y = m_iInitPosY;
			m_ScoreShow.transform.localPosition = m_Pos;
			m_ScoreShow.alpha = 0;
		}

		void Update()
		{
			if (m_enuType == enuType.NoAction)
				return;

			if(m_enuType == enuType.AddPower)
			{
				// Only the number of finished effects is compared; their parsed indices are not
				// read here.
				if (m_PowerEffectIndexs.Count == m_iTemp)
				{
					m_fAlpha = 1;
					for (i = 0; i < m_iTemp; i++)
						m_PowerPoints [m_iPower+i].alpha = m_fAlpha;

					m_iTimer = 0;
					m_iPower += m_iTemp;
					m_enuType = enuType.NoAction;
					if (m_FUNAddFinish != null)
					{
						m_FUNAddFinish();
					}
					return;
				}
			}
			else if(m_enuType == enuType.MinusPower)
			{
				m_iTimer++;
				if (m_iTimer <= 5)
				{
					m_fAlpha = Mathf.Lerp (1, 0, m_iTimer / 5f);
				}
				else if (m_iTimer == 6)
				{
					m_iTimer = 0;
					m_iPower -= m_iTemp;
					m_enuType = enuType.NoAction;
					return;
				}

				// Only points m_iPower - m_iTemp up to m_iPower - 1 fade. For example, power 7
				// minus 3 dims points 4, 5 and 6, and the power drops on frame 6.
				for (i = 0; i < m_iPower; i++)
				if( i >= m_iPower - m_iTemp)
					m_PowerPoints[i].alpha = m_fAlpha;
			}
			else if(m_enuType == enuType.AddScoreShow)
			{
				// Here m_iTemp holds the previously shown value. For SetScore(100), if SmoothDamp
				// brings 100 down to 93.4 the floor is 93. So 7 moves into the total and into
				// m_iTimer, and y = Lerp(220, 350, 7 / 100) = 229.1.
				m_iTemp = m_iTempScore ;
				m_fTempScore = Mathf.SmoothDamp (m_fTempScore, 0, ref m_fVelocity, 0.15f);
				m_iTempScore = Mathf.FloorToInt (m_fTempScore);
				if (m_iTemp > m_iTempScore)
				{
					m_iTimer += (m_iTemp - m_iTempScore);
					m_iScore += (m_iTemp - m_iTempScore);
				}
				if (m_iTempScore >= 0)
					m_BigScore.SetNum ("+"+ m_iTempScore.ToString (), string.Empty);
				m_SmallScore.SetNum (m_iScore, string.Empty);
				m_Pos.y = Mathf.Lerp (m_iInitPosY, m_iTargetPosY, m_iTimer / m_fTargetScore );

				// Because the value is floored, the count reaches 0 once SmoothDamp falls below 1,
				// which ends the mode.
				if (m_iTempScore == 0)
				{
					m_BigScore.Clear();
					m_Pos.y = m_iTargetPosY;
					m_enuType = enuType.NoAction;
					m_iTimer = 0;
					SoundMgr.m_Instance.StopMusic (3);
					if (m_FUNScoreFinish != null)
					{
						m_FUNScoreFinish();
					}
				}
				m_ScoreShow.transform.localPosition = m_Pos;
			}
		}

		void PowerEffectAniFinish(Transform t)
		{
			Int32.TryParse (t.name, out m_iIndex);
			m_PowerEffectIndexs.Add (m_iIndex);
		}

		public void InitPower( int power )
		{
			m_iPower = power;
			m_iScore = 0;
			m_iTempScore = m_iScore;
			for (i = 0; i < m_iTotalPower; i++)
			{
				if (i < m_iPower)
					m_PowerPoints [i].alpha = 1;
				else
					m_PowerPoints [i].alpha = 0;
			}
			m_SmallScore.SetNum ( m_iScore, string.Empty);
			m_BigScore.Clear ();
		}

		public void PowerAdd(int amount)
		{
			// Gains are clamped to the free slots. Power 8 plus 5 gives m_iTemp 2 and activates
			// effects 8 and 9. A full bar returns without change.
			if ( m_iPower + amount > m_iTotalPower )
			{
				m_iTemp = m_iTotalPower - m_iPower ;

				if (m_iTemp <= 0)
					return;
			}
			else
			{
				m_iTemp = amount;
			}


			m_PowerEffectIndexs.Clear ();
			for (i = 0; i < m_iTemp; i++)
				m_PowerEffect [m_iPower + i].SetActive (true);

			m_enuType = enuType.AddPower;
			// The sound plays only for a positive amount, though a zero or negative amount still enters
			// AddPower.
			if(amount >0)
				SoundMgr.m_Instance.PlaySound (0, 1);
		}

		public void PowerMinus(int amount)
		{
			// Losses are clamped to the current power, so power 3 minus 5 fades all 3 points.
			if (m_iPower - amount < 0)
			{
				m_iTemp = m_iPower ;
				if (m_iTemp <= 0)
					return;
			}
			else
			{
				m_iTemp = amount;
			}

			m_fAlpha = 1;
			m_iTimer = 0;
			m_enuType = enuType.MinusPower;
			if(amount >0)
				SoundMgr.m_Instance.PlaySound (0, 1);
		}

		public void SetScore(int score)
		{
			// Must be called before PlayAddScore, because m_fTargetScore is the divisor for the
			// rise.
			m_fTargetScore = score;
			m_iTempScore = score;
			m_fTempScore = score;
			m_BigScore.SetNum ("+" + score.ToString (), string.Empty);
			m_ScoreShow.alpha = 1;
			m_Pos.y = m_iInitPosY;
			m_ScoreShow.transform.localPosition = m_Pos;
		}

		public void UpdateScore(int score)
		{
			m_iScore = score;
			m_SmallScore.SetNum (m_iScore, string.Empty);
		}

		public void PlayAddScore()
		{
			m_enuType = enuType.AddScoreShow;
			m_iTimer = 0;
			SoundMgr.m_Instance.PlayMusic (27, 3, 1 , false);
		}

		public int getPower
		{
			get
			{
				return m_iPower;
			}
		}

		public int Score
		{
			get
			{
				return m_iScore;
			}
		}
	}
}
