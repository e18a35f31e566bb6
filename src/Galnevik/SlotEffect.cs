/*
 * Rolls a digit display like a slot reel. An upper sprite pair carrying the new number slides down
 * into the place of a lower pair, the lower pair takes that number, and the display then shakes to
 * rest. Update moves m_fHeadPos by the current speed, and fixPosition puts the lower pair at
 * m_fHeadPos and the upper pair 40 units above it. After the swap, the speed halves on each shake
 * frame until it falls below 1. The reel then returns to idle and the finish callback runs.
 */
using UnityEngine;

namespace Galnevik
{
	public class SlotEffect : MonoBehaviour 
	{
		public delegate void onFinished();

		public enum State
		{
			eIdle = 0
			,eRun 
			,eStop
			,eShake
		}

		private onFinished m_OnFinished = null;

		public Transform m_transUP = null;
		public Transform m_transDown = null;

		public UISprite[] m_sprUps = new UISprite[2];
		public UISprite[] m_sprDowns = new UISprite[2];

		public State m_State = State.eIdle;

		public string m_sNumberName = string.Empty;
		private string m_sSprName = string.Empty;

		private float m_fHeadPos = 0; 
		private float m_fCurrentSpeed = 8; 
		private float m_fStopSpeedReduce = 0.5f;  
		private float m_fStopDegree = 0;

		/// <summary>
		/// Never changed in the shown code, so every finished roll passes through eShake before
		/// reaching idle.
		/// </summary>
		private bool m_bShake = true;

		private int m_nTempUpNumber = 0;

		public void onStartInit(onFinished onSlotEffectFinished)
		{
			m_OnFinished = onSlotEffectFinished;
		}

		private void Update()
		{
			if(m_State == State.eIdle)
			{
				return;
			}
			else if(m_State == State.eRun)
			{
				move();

				// At speed 10 the head reaches -40 on the fourth frame (-10, -20, -30, -40), where
				// the upper pair sits at the lower pair's starting spot.
				if(m_fHeadPos <= -40)
				{
					fixPosition();
					changeSprite();

					doStateStop();
				}
				else
					fixPosition();

			}
			else if(m_State == State.eStop)
			{
			}
			else if(m_State == State.eShake)
			{
				updateShake();
			}
		}

		private void move()
		{
			m_fHeadPos -= m_fCurrentSpeed;
		}

		private void fixPosition()
		{
			m_transDown.localPosition = new Vector3(0f,m_fHeadPos);
			m_transUP.localPosition = new Vector3(0f,m_fHeadPos + 40);

			// The upper pair is shown (fillAmount 1) while the head is below zero and hidden
			// (fillAmount 0) at zero or above, so it is invisible when idle.
			if(m_fHeadPos + 40 < 40)
			{
				setUpSpriteMaskOff();
			}
			else
			{
				setUpSpriteMaskOn();
			}
		}

		//---------------------
		public void directSetDownShow(int number)
		{
			setDownShowNumber(number);
		}

		public void play(int number)
		{
			// Calling play when not idle still resets the head and speed and changes the upper
			// number, but doStateRun keeps the current state.
			m_fCurrentSpeed = 10;
			m_fHeadPos = 0;
			setUpShowNumber(number);
			doStateRun();
		}

		private void changeSprite()
		{
			// After this swap the lower pair shows the rolled number at y 0, so the shake that
			// follows moves the final digit.
			m_transDown.localPosition = new Vector3(0,m_transUP.localPosition.y);
			setDownShowNumber(m_nTempUpNumber);

			m_transUP.localPosition = new Vector3(0,m_transDown.localPosition.y + 40);
		}

		private void setUpShowNumber(int number)
		{
			m_nTempUpNumber = number;
			m_sSprName = number.ToString();

			// One digit, e.g. 7, uses one 40-unit sprite named m_sNumberName + "07". Two digits,
			// e.g. 12, put the ones digit ("02") at x 9 and the tens digit ("01") at x -9, both 30
			// units. Any other length leaves the sprites unchanged.
			if(m_sSprName.Length == 1)
			{
				//如果只有一个数字,将左侧数字调成透明，将右侧数字显示
				m_sprUps[0].alpha = 1;
				m_sprUps[0].spriteName = m_sNumberName + m_sSprName.PadLeft(2,'0');
				m_sprUps[0].width = 40;
				m_sprUps[0].height = 40;
				m_sprUps[0].transform.localPosition = new Vector3(0,0);
				m_sprUps[1].alpha = 0;
			}
			else if(m_sSprName.Length == 2)
			{
				//如果有两个数字,显示数值
				m_sprUps[0].alpha = 1;
				m_sprUps[0].spriteName = m_sNumberName + m_sSprName.Substring(1,1).PadLeft(2,'0');
				m_sprUps[0].width = 30;
				m_sprUps[0].height = 30;
				m_sprUps[0].transform.localPosition = new Vector3(9,0);
				m_sprUps[1].alpha = 1;
				m_sprUps[1].spriteName = m_sNumberName + m_sSprName.Substring(0,1).PadLeft(2,'0');
				m_sprUps[1].width = 30;
				m_sprUps[1].height = 30;
				m_sprUps[1].transform.localPosition = new Vector3(-9,0);
			}	
		}

		private void setDownShowNumber(int number)
		{
			// Only the upper setter records the number; changeSprite later copies it here through
			// m_nTempUpNumber.
			m_sSprName = number.ToString();

			if(m_sSprName.Length == 1)
			{
				//如果只有一个数字,将左侧数字调成透明，将右侧数字显示
				m_sprDowns[0].alpha = 1;
				m_sprDowns[0].spriteName = m_sNumberName + m_sSprName.PadLeft(2,'0');
				m_sprDowns[0].width = 40;
				m_sprDowns[0].height = 40;
				m_sprDowns[0].transform.localPosition = new Vector3(0,0);
				m_sprDowns[1].alpha = 0;
			}
			else if(m_sSprName.Length == 2)
			{
				//如果有两个数字,显示数值
				m_sprDowns[0].alpha = 1;
				m_sprDowns[0].spriteName = m_sNumberName + m_sSprName.Substring(1,1).PadLeft(2,'0');
				m_sprDowns[0].width = 30;
				m_sprDowns[0].height = 30;
				m_sprDowns[0].transform.localPosition = new Vector3(9,0);
				m_sprDowns[1].alpha = 1;
				m_sprDowns[1].spriteName = m_sNumberName + m_sSprName.Substring(0,1).PadLeft(2,'0');
				m_sprDowns[1].width = 30;
				m_sprDowns[1].height = 30;
				m_sprDowns[1].transform.localPosition = new Vector3(-9,0);
			}		
		}
		
		private void setUpSpriteMaskOn()
		{
			m_sprUps[0].fillAmount = 0;
			m_sprUps[1].fillAmount = 0;
		}

		private void setUpSpriteMaskOff()
		{
			m_sprUps[0].fillAmount = 1;
			m_sprUps[1].fillAmount = 1;
		}

		//---------------
		private void doStateIdle()
		{
			m_State = State.eIdle;
			m_fHeadPos = 0;
			m_transDown.localPosition = new Vector3(0f,0f);
			m_transUP.localPosition = new Vector3(0f,40);
			setUpSpriteMaskOn();
		}

		private void doStateRun()
		{
			if(m_State == State.eIdle)
			{
				m_State = State.eRun;
			}
		}

		private void doStateStop()
		{
			m_State = State.eStop;

			if(m_bShake)
			{
				doStateShake();
			}
			else
			{
				doStateIdle();

				onAniFinished();
			}
		}

		private void updateShake()
		{
			// Trace from speed 10: speed 5 gives head -10, 2.5 gives -4 and 1.25 gives -1, since
			// the int cast truncates toward zero. At 0.625 the shake ends, so it moves for three
			// frames.
			m_fCurrentSpeed *= m_fStopSpeedReduce;
			if(m_fCurrentSpeed < 1)
			{
				doStateIdle();

				onAniFinished();

				return;
			}

			m_fHeadPos = (int)( - m_fCurrentSpeed * Mathf.Cos(m_fStopDegree) * 2) ;
			m_fStopDegree += 0.5f;

			fixPosition();
		}

		private void doStateShake()
		{
			m_State = State.eShake;
			m_fStopDegree = 0;
		}

		//------------------
		private void onAniFinished()
		{
			if(m_OnFinished != null)
			{
				m_OnFinished();
			}
		}
	}
}
