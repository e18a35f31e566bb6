/*
 * Shows a free-game intro with the number of spins won, then after 50 frames hides it and shows a
 * spin counter that fades in or out over 10 frames. Update runs a step machine: 0 counts the
 * intro, 1 fades in, 2 fades out and -1 is idle. Play starts step 0, SetSpinNum may start step 1
 * and FadeOut starts step 2. Each digit is a sprite named m_sNumPrefix plus one digit, and sprite
 * 0 holds the units digit.
 */
using UnityEngine;

namespace Game50
{
	public class FreeGameNum : MonoBehaviour
	{
		private int 	m_iTick;

		public GameObject m_FreeStart;

		public UISprite[] m_StartNum;
		public UISprite  m_FreeSpin;
		public UISprite[] m_SpinNum;

		/// <summary>
		/// Shared loop counter; m_iLength is the digit count last set by Play or SetNum, and the
		/// fade loops in Update use it.
		/// </summary>
		private int		i;
		private int		m_iLength;
		private string 	m_sNum = string.Empty;
		private Vector2 m_Pos = Vector2.zero;

		public string 	m_sNumPrefix;

		public Transform m_SpinNumberTrans;

		private int		m_iStep = -1;
		private float	m_fAlpha;
		private int		m_iSpinNum;

		void Update()
		{
			if(m_iStep == 0)
			{
				m_iTick++;
				if(m_iTick == 50)
				{
					m_FreeStart.SetActive(false);
					SoundMgr.m_Instance.PlaySound((int)SoundList.S_Tk_Length);
					SetSpinNum(m_iSpinNum);
				}
			}
			else if(m_iStep == 1)
			{
				m_iTick++;
				// Ten steps of 0.1 from 0 reach 1, and tick 10 snaps the alpha to exactly 1 to
				// absorb float error.
				m_fAlpha += 0.1f;
				if(m_iTick == 10)
				{
					m_fAlpha = 1f;
					m_iStep = -1;
				}

				m_FreeSpin.alpha = m_fAlpha;
				for(i=0; i<m_iLength; i++)
				    m_SpinNum[i].alpha = m_fAlpha;
			}
			else if(m_iStep == 2)
			{
				m_iTick++;
				m_fAlpha -= 0.1f;
				if(m_iTick == 10)
				{
					m_fAlpha = 0f;
					m_iStep = -1;
				}
				
				m_FreeSpin.alpha = m_fAlpha;
				for(i=0; i<m_iLength; i++)
					m_SpinNum[i].alpha = m_fAlpha;
			}
		}

		/// <summary>
		/// spinsWon is the number of spins won and must have at most two digits, since only two start
		/// sprites exist. spin is the counter shown later.
		/// </summary>
		public void Play(int spinsWon, int spin)
		{
			m_iTick = 0;
			m_iSpinNum = spin;

			m_sNum = spinsWon.ToString();
			m_iLength = m_sNum.Length;
			for(i=0; i<2; i++)
			{
				m_StartNum[i].gameObject.SetActive(false);
				if(i < m_iLength)
					{
						// Digits are taken from the right, so 12 puts 2 in sprite 0 and 1 in
						// sprite 1.
						m_StartNum[i].spriteName = m_sNumPrefix + m_sNum.Substring(m_iLength-i-1, 1);
						m_StartNum[i].gameObject.SetActive(true);
					}
			}
			
			m_FreeStart.SetActive(true);

			m_iStep = 0;

			SoundMgr.m_Instance.PlaySound((int)SoundList.S_Tk_Count);

		}

		public void SetSpinNum(int spinsLeft)
		{
			// A hidden counter starts fading in from the current m_fAlpha, while a visible one
			// just changes digits at its present alpha.
			if(m_FreeSpin.alpha <= 0)
			{
				m_iTick = 0;
				m_iStep = 1;
			}

			SetNum(spinsLeft, m_FreeSpin.alpha);
		}

		public void SetNum(int num, float alpha)
		{
			m_sNum = num.ToString();
			m_iLength = m_sNum.Length;

			m_Pos.y = m_FreeSpin.transform.localPosition.y;
			// Label and digits shift left as digits are added: 1 digit sits at 0 and 327, 2 digits
			// at -45 and 385, 3 or more at -95 and 425.
			if(m_iLength == 1)
			{
				m_Pos.x = 0;
				m_FreeSpin.transform.localPosition = m_Pos;
				m_Pos.x = 327;
				m_SpinNumberTrans.localPosition = m_Pos;
			}
			else if(m_iLength == 2)
			{
				m_Pos.x = -45;
				m_FreeSpin.transform.localPosition = m_Pos;
				m_Pos.x = 385;
				m_SpinNumberTrans.localPosition = m_Pos;
			}
			else if(m_iLength >=3)
			{
				m_Pos.x = -95;
				m_FreeSpin.transform.localPosition = m_Pos;
				m_Pos.x = 425;
				m_SpinNumberTrans.localPosition = m_Pos;
			}

			// Only three digit sprites exist, so a number of four or more digits shows its last
			// three; unused sprites stay at alpha 0.
			for(i=0; i<3; i++)
			{
				m_SpinNum[i].alpha = 0;
				if(i < m_iLength)
				{
					m_SpinNum[i].spriteName = m_sNumPrefix + m_sNum.Substring(m_iLength-i-1, 1);
					m_SpinNum[i].alpha = m_FreeSpin.alpha;
				}
			}
		}


		public void FadeOut()
		{
			m_iStep = 2;
			m_iTick = 0;
			m_fAlpha = 1;
		}


		public void Reset()
		{
			m_iTick = 0;
			m_fAlpha = 0;
			m_iStep = -1;
			for(i=0; i<3; i++)
			{
				m_SpinNum[i].alpha = 0;
			}
			m_FreeSpin.alpha = 0;
		}
	}
}
