/*
 * Shows a payout number as a row of per-digit sprite units, driven frame by frame by a step
 * machine in Update. setNumber builds and centres the digits. The FadeIn step then starts each
 * digit's stretch-in from right to left, Show holds the final sprites, and FadeOut lowers the
 * widget alpha until End hides the digits and returns to Idle. In free mode an x2 badge fades in
 * beside the number, after which the number is replaced by its double with a scale pulse. RunScore
 * instead counts the shown value up by a decaying step.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dalnetia
{
	// 払出枚数管理
	public class CScoreNumber : MonoBehaviour
	{
		public enum enuStep
		{
			Idle,		// 待機
			FadeIn,		// 表示開始
			Show,		// 表示
			FadeOut,	// 終了
			End,
			RunScore,
		}

		public GameObject p_prefabNumber;

		public GameObject p_goFreeGame;

		private enuStep			m_eStep;
		private CX2Unit			m_x2Unit;
		private bool			m_bFree = false;
		private bool			m_bFreeNext = false;
		private bool			m_bNoFadeOut = false;

		private List<CNumUnit>	m_listNum = new List<CNumUnit> ();
		private string			m_sScore = string.Empty;
		private int				m_iScore;
		private int				m_iTemp;

		private int				m_iAdd;

		private UIWidget		m_widget;
		private UnityEngine.Vector2		m_v2Offset;
		private UnityEngine.Vector2 		m_v2End;

		private int				m_iTickTime;

		private UnityEngine.Vector3		m_v3Scale;

		private void Awake()
		{
			m_x2Unit = new CX2Unit ( p_goFreeGame );
			m_bFree = false;
			m_bFreeNext = false;
			m_v3Scale = transform.localScale;

			m_widget = GetComponent<UIWidget> ();
		}

		public void init(UnityEngine.Vector2 v2Offset, UnityEngine.Vector2 v2End)
		{
			// Both points are halved and handed to digit units as they are created, so init must
			// run before the first setNumber for the curve points to be set.
			m_v2Offset = v2Offset*0.5f;
			m_v2End = v2End*0.5f;
		}

		public void setNumber(long iNumber, bool bFree = false)
		{
			m_bFree = bFree;

			m_sScore = iNumber.ToString ();
		
			// The digit pool only grows; units beyond the current length are reset and hidden but
			// kept for reuse.
			while(m_listNum.Count < m_sScore.Length)
			{
				m_listNum.Add (new CNumUnit (NGUITools.AddChild (gameObject, p_prefabNumber)));
				m_listNum [m_listNum.Count - 1].init (m_v2Offset, m_v2End);
			}

			for(int i = 0; i < m_listNum.Count; i++)
			{
				m_listNum [i].reset ();

				// Centres the digits 24 apart: for 3 digits the shift is (3 - 1) * 12 = 24, so x
				// is -24, 0 and 24.
				m_listNum [i].setPosX (i * 24 - (m_sScore.Length - 1) * (24 / 2));
			}

			if (m_bFree)
			{
				// Puts the badge 16 past the right edge of the row, e.g. 3 digits give x 52.
				m_x2Unit.m_tm.localPosition = new Vector3(m_sScore.Length * (24 / 2)+16, 0, 0);
			}
				
			m_widget.alpha = 1.0f;
		}

		public void setNumberShow(int iNumber)
		{
			bool bChange = false;
			string s = iNumber.ToString ();
			// Repositions only when the new value has more digits; a shorter value keeps the old
			// spacing, and units past its length are left untouched.
			if (m_sScore.Length < s.Length) {
				bChange = true;
			}

			m_sScore = s;

			while(m_listNum.Count < m_sScore.Length)
			{
				m_listNum.Add (new CNumUnit (NGUITools.AddChild (gameObject, p_prefabNumber)));
				m_listNum [m_listNum.Count - 1].init (m_v2Offset, m_v2End);
			}

			for(int i = 0; i < m_sScore.Length; i++)
			{
				if(bChange){
					m_listNum [i].setPosX (i * 24 - (m_sScore.Length - 1) * (24 / 2));
				}
				// Shows each digit at once at full size, skipping the stretch-in.
				m_listNum [i].setNumberShow (m_sScore.Substring(i,1));
			}
		}

		public bool isRun()
		{
			if (m_eStep == enuStep.Idle)	return false;
			else return true;
		}

		public void setNoFadeOut(bool b)
		{
			m_bNoFadeOut = b;
		}

		public void setRunScore(int iAddNumber)
		{
			// m_sScore must hold a value that int.Parse accepts, so a number within int range must
			// already have been set.
			m_iScore = int.Parse (m_sScore);

			m_iAdd = iAddNumber;

			setStep (enuStep.RunScore);
		}

		public int getScore()
		{
			return m_iScore;
		}

		public void setStep(enuStep eStep)
		{
			m_eStep = eStep;

			// Every step change restarts the frame counter that the Update cases use for timing.
			m_iTickTime = 0;
			switch(m_eStep)
			{
			case enuStep.Idle:
				break;
			case enuStep.FadeIn:
				break;
			case enuStep.Show:
				// Swaps each digit to its final sprite, which also stops the sprite animation
				// started by the fade-in.
				for(int i = 0; i < m_sScore.Length; i++)
				{
					m_listNum[i].setNumber(m_sScore.Substring(i,1));
				}
				break;

			case enuStep.End:
				for(int i = 0; i < m_sScore.Length; i++)
				{
					m_listNum[i].m_go.SetActive (false);
				}
				// スケールを元に戻します
				transform.localScale = Vector3.one*2;
					
				// End drops straight through to Idle, so isRun is false right after this call.
				setStep(enuStep.Idle);
				break;
			}
		}


		private void Update()
		{
			// number
			for(int i=0; i < m_sScore.Length; i++)
			{
				m_listNum [i].tick ();
			}

			m_x2Unit.tick ();

			switch(m_eStep)
			{
			case enuStep.Idle:
				break;

			case enuStep.FadeIn:
				// A new digit starts every 5 frames, rightmost first: for 3 digits, tick 0 starts
				// the last digit, tick 5 the middle one and tick 10 digit 0.
				if(m_iTickTime % 5 == 0)
				{
					// last
					if( m_iTickTime / 5 == m_sScore.Length )
					{
						// check finish
						if( m_listNum [0].isIdle () )
						{
							if (m_bFree) {
								m_x2Unit.setFadeIn ();
							}
							setStep ( enuStep.Show );
						}
						// Breaks before the counter increments, so the count stays at 5 × length
						// and digit 0 is polled each frame until its stretch-in ends.
						break;
					}
					m_listNum[ m_sScore.Length - (1 + m_iTickTime / 5) ].setFadeIn();
				}
				m_iTickTime++;
				break;

			case enuStep.Show:
				//　フリーゲーム演出時は終了ステップを通らないので、ここで判定
				if (!m_bFreeNext)
				{
					if (m_bFree)
					{
						if (m_iTickTime >= 10)
						{
							m_x2Unit.m_go.SetActive(false);
							// Replaces the shown value with its double and re-enters Show, which
							// restarts the counter and re-sets the digit sprites for the pulse
							// branch below.
							setNumberShow (int.Parse (m_sScore) * 2);
							m_bFreeNext = true;
							m_bFree = false;
							setStep (enuStep.Show);
							break;
						}
					}
					else
					{
						if (m_iTickTime >= 10)
						{
							// フェードアウト開始
							if (!m_bNoFadeOut)
							{
								setStep (enuStep.FadeOut);
							}
							else
							{
								// With no fade-out, the digits stay on screen and the step returns
								// to Idle.
								setStep (enuStep.Idle);
							}
							break;
						}
					}
				}
				else
				{
					if (m_iTickTime <= 5)
					{
						// The pulse starts from a base scale of 2: ticks 0–5 grow it to 2 + 5 /
						// 2.5 = 4, ticks 6–10 shrink it to 4 - 5 / 5 = 3, and at tick 15 fade-out
						// starts; End later sets the scale back to 2.
						m_v3Scale.x = 2 + m_iTickTime / 2.5f;
						m_v3Scale.y = 2 + m_iTickTime / 2.5f;
						transform.localScale = m_v3Scale;
						
					}
					else if (m_iTickTime <= 10)
					{
						m_v3Scale.x = 2 * 2 - (m_iTickTime - 5) / 5.0f;
						m_v3Scale.y = 2 * 2 - (m_iTickTime - 5) / 5.0f;
						transform.localScale = m_v3Scale;
					}
					else if (m_iTickTime == 15)
					{
						m_bFreeNext = false;
						setStep (enuStep.FadeOut);
						break;
					}
				}

				m_iTickTime++;
				break;

			case enuStep.FadeOut:
				// 薄くしていきます
				m_widget.alpha -= 0.1f;

				// finish
				if(m_widget.alpha <= 0)
				{
					setStep(enuStep.End);
				}
				break;
			
			case enuStep.RunScore:
				// Each frame adds the part that the 0.8 factor and truncation remove: 100 → 80
				// adds 20, 80 → 64 adds 16, and at the tail 1 → 0 adds 1. The steps therefore sum
				// to exactly the original amount, and m_iAdd always reaches 0.
				m_iTemp = m_iAdd;
				m_iAdd = (int)(m_iAdd * 0.8f);

				m_iScore += m_iTemp - m_iAdd;
				setNumberShow( m_iScore );
			
				// check
				if( m_iAdd == 0 )
				{
					setStep (enuStep.Idle);
				}
				break;
			}
		}
			
	}

	// ナンバーユニット
	public class CNumUnit
	{
		public GameObject		m_go;
		private TweenPosition	m_twPos;
		private UISprite		m_sprite;
		private CSpriteAni		m_aniSprite;
		private Transform		m_tm;

		private int				m_iAniState;
		private int				m_iTickTime;

		private UnityEngine.Vector3		m_v3Angle;
		private UnityEngine.Vector3		m_v3Scale;
		private UnityEngine.Vector2		m_v2BasePos;

		private UnityEngine.Vector2		m_v2Offset;
		private UnityEngine.Vector2 		m_v2End;

		private UnityEngine.Vector2		m_v2BezierPos;

		/// <summary>
		/// Expects the prefab's first child to carry the UISprite and CSpriteAni; the position
		/// tween on the root is optional.
		/// </summary>
		public CNumUnit(GameObject obj)
		{
			m_go = obj;
			m_twPos = m_go.GetComponent<TweenPosition> ();
			m_tm = m_go.transform.GetChild(0);
			m_sprite = m_tm.GetComponent<UISprite> ();
			m_aniSprite = m_tm.GetComponent<CSpriteAni> ();
			reset ();
		}

		public void init(UnityEngine.Vector2 v2Offset, UnityEngine.Vector2 v2End)
		{
			m_v2Offset = v2Offset;
			m_v2End = v2End;
		}

		public void reset()
		{
			m_iAniState = 0;

			// Starts squashed, with width 0 and height 5, which the stretch-in brings back to 1 ×
			// 1.
			m_v3Scale = Vector3.one;
			m_v3Scale.x = 0;
			m_v3Scale.y = 5;
			m_tm.localScale = m_v3Scale;

			m_tm.localEulerAngles = Vector3.zero;

			m_v2BasePos = Vector2.zero;

			m_sprite.alpha = 1.0f;

			m_go.SetActive (false);
		}

		public void setPosX(int iX)
		{
			m_v2BasePos.x = iX;

			m_tm.localPosition = m_v2BasePos;
		}

		public void setFadeIn()
		{
			m_go.SetActive (true);
			m_iAniState = 1;

			m_iTickTime = 0;

			m_aniSprite.setPlay ();

			if( m_twPos != null )
			{
				m_twPos.ResetToBeginning();
				m_twPos.Play(true);
			}
		}

		public void setNumber(string s)
		{
			m_aniSprite.setStop ();
			// The digit sprite is picked by name, so the atlas needs one sprite per character
			// passed in.
			m_sprite.spriteName = "msg_num_" + s;
		}

		public bool isIdle()
		{
			if (m_iAniState == 0)	return true;
			return false;
		}

		public void setFadeOut()
		{
			m_iAniState = 2;

			m_iTickTime = 0;

			if (m_twPos != null)
			{
				// Stops the root's position tween before the curve animation begins.
				m_twPos.enabled = false;
			}

			m_v3Angle = Vector3.one;
		}

		public void tick()
		{
			if(m_iAniState == 0)	return;

			if(m_iAniState == 1)
			{
				// Over ticks 0–5 the width goes from 0 to 1 and the height from 5 to 1 (at tick 5,
				// 5 - 5 / 1.25 = 1); then the unit turns idle.
				m_v3Scale.x = m_iTickTime / 5.0f;
				m_v3Scale.y = 5 - m_iTickTime / 1.25f;
				m_tm.localScale = m_v3Scale;

				if( m_iTickTime == 5 )
				{
					m_iAniState = 0;
					return;
				}

				m_iTickTime++;
			}
			else if(m_iAniState == 2)
			{
				// ベジェ曲線演出
				updateBezierPos(m_iTickTime/20.0f);

				// Runs 21 ticks, with t going from 0 to 1 in steps of 0.05.
				if( m_iTickTime == 20 )
				{
					m_iAniState = 0;
					return;
				}
				else m_iTickTime++;
			}
		}

		public void setNumberShow(string s)
		{
			m_iAniState = 0;

			m_tm.localScale = Vector3.one;
			m_tm.localEulerAngles = Vector3.zero;
			m_sprite.alpha = 1.0f;

			m_go.SetActive (true);
			if(m_twPos != null )
			{
				// Restarts the tween only when it is disabled, so repeated calls during a count-up
				// don't restart it each frame.
				if (!m_twPos.enabled)
				{
					m_twPos.ResetToBeginning ();
					m_twPos.Play (true);
				}
			}

			setNumber (s);
		}

		// ベジェ曲線計算
		private void updateBezierPos(float fTime)
		{
			// Quadratic Bézier from the base position through m_v2Offset as control point to
			// m_v2End; at t 0.5 the point is a quarter of base, half of control and a quarter of
			// end.
			m_v2BezierPos.x = (1 - fTime) * (1 - fTime) * m_v2BasePos.x + 2 * fTime * (1 - fTime) * m_v2Offset.x + fTime * fTime * m_v2End.x;
			m_v2BezierPos.y = (1 - fTime) * (1 - fTime) * m_v2BasePos.y + 2 * fTime * (1 - fTime) * m_v2Offset.y + fTime * fTime * m_v2End.y;

			m_tm.localPosition = m_v2BezierPos;

			// Along the curve the digit turns to 90 degrees, fades to alpha 0 and shrinks to half
			// size.
			m_v3Angle.z = 90 * fTime;
			m_tm.localEulerAngles = m_v3Angle;

			m_sprite.alpha = 1 - fTime;

			m_v3Scale.x = 1 - 0.5f * fTime;
			m_v3Scale.y = 1 - 0.5f * fTime;
			m_tm.localScale = m_v3Scale;
		}
	}

	// X2表示ユニット
	public class CX2Unit
	{
		public GameObject m_go;
		public Transform m_tm;
		private TweenPosition m_twPos;

		private int m_iAniState;
		private int m_iTickTime;

		private UnityEngine.Vector3 m_v3Scale = Vector3.one;

		/// <summary>
		/// Stays hidden from construction until setFadeIn; the scale is applied to the first child,
		/// while the tween sits on the root.
		/// </summary>
		public CX2Unit(GameObject obj)
		{
			m_go = obj;
			m_twPos = m_go.GetComponent<TweenPosition> ();
			m_tm = obj.transform.GetChild (0);

			m_go.SetActive (false);
		}

		public void setFadeIn()
		{
			m_go.SetActive (true);

			m_iTickTime = 0;
			m_iAniState = 1;

			m_v3Scale.x = 0;
			m_v3Scale.y = 5;
			m_tm.localScale = m_v3Scale;

			m_twPos.ResetToBeginning();
			m_twPos.Play(true);
		}

		public void setFadeOut()
		{
			m_iTickTime = 0;
			m_iAniState = 2;
		}

		public void tick()
		{
			if(m_iAniState == 0)	return;

			if(m_iAniState == 1)
			{
				// Uses the same stretch-in as the digits: width 0 → 1 and height 5 → 1 over ticks
				// 0–5.
				m_v3Scale.x = m_iTickTime / 5.0f;
				m_v3Scale.y = 5 - m_iTickTime / 1.25f;
				m_tm.localScale = m_v3Scale;

				if( m_iTickTime == 5 )
				{
					m_iAniState = 0;
					return;
				}

				m_iTickTime++;
			}
			else if(m_iAniState == 2)
			{

				// Fade-out narrows the width from 1 to 0 over ticks 0–5, keeps the height, then
				// hides the badge.
				m_v3Scale.x = 1 - m_iTickTime / 5.0f;
				m_tm.localScale = m_v3Scale;

				if( m_iTickTime == 5 )
				{
					m_iAniState = 0;

					m_go.SetActive (false);
					return;
				}

				m_iTickTime++;
			}
		}
	}
}
