/*
 * Drives a vertical reel of recycled units as a per-frame state machine. setRun starts it from
 * Idle and speeds it up to a cap. setStop switches to a slowdown in which each recycled unit takes
 * the next entry of m_MagicWheelData. Once every entry is shown, the reel coasts to offset zero,
 * oscillates with damping, snaps to zero and calls m_MagicWheelEnd. m_fCurrentHead is the shared
 * scroll offset, and fixPositioning rebuilds each unit's position from it and the unit's list
 * order.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Peldetix
{
	public class MagicWheelMgr : MonoBehaviour 
	{
		/*****************For Front End*****************/
		public delegate void m_delegate();
		public m_delegate m_MagicWheelEnd;
		public enum enuStep
		{
			Idle,
			
			Run,
			ReadyToStop,
			Stop,
			Shock,
		}
		public enuStep m_eStep = enuStep.Idle;
		
		public GameObject m_prefabsMagicWheelUnit;
		public int m_iUnitConut;
		public int m_iHeight; 
		public int m_iHeight_Between;
		
		//Run Stop Parameter
		public float m_fRunSpeed = 90.0f;
		public float m_fSpeedUp = 1.5f;
		public float m_fRunSpeedDown = 10.0f; 	//降下緩衝
		public float m_fSpeedDown = 0.5f;
		public float m_fShockStopSpeed = 0.5f;
		public float m_fShcokPower = 0.8f;
		private float m_fStopDegree;
		
		//MagicWheel 停頓時的Data
		public List<int> m_MagicWheelData; 

		
		
		/*****************FreBack End*****************/
		private float m_fCurrentSpeed = 1.0f;
		public List<MagicWheelUnit> m_listMagicWheelUnit = new List<MagicWheelUnit> ();
		private Vector3 m_v3FixPos = Vector3.zero;

		private bool m_isEnd;
		private int m_iEndCount;

		public void Awake () 
		{
			
			// Builds m_iUnitConut + 2 units; with height 100 and gap 10, unit 2 starts at y = 100
			// - 2·110 = -120. SetMagicWheeIcon fills from list index 1, so index 0 is left
			// unfilled.
			for (int index_x = 0; index_x < m_iUnitConut+2; index_x ++)
			{
				MagicWheelUnit MagicWheelUnit = NGUITools.AddChild(gameObject, m_prefabsMagicWheelUnit).GetComponent<MagicWheelUnit> ();
				MagicWheelUnit.Init(new Vector3(0, m_iHeight + (m_iHeight_Between + m_iHeight) * -index_x, 0), 0);
				MagicWheelUnit.name = index_x.ToString();
				m_listMagicWheelUnit.Add(MagicWheelUnit);
				
				
			}
			
		}
		
		
		public void SetMagicWheeIcon( List<int> _MagicWheelIcons)
		{
			for(int index_x = 0; index_x < _MagicWheelIcons.Count; index_x ++)
			{
				m_listMagicWheelUnit[index_x + 1].SetIcon( GetIconNum(_MagicWheelIcons[index_x]) );
			}
		}

		private float m_fCurrentHead;
		public void setRun(bool _isTurbo) 
		{
			if (m_eStep == enuStep.Idle)
			{
				m_isPlaySound = false;
				if(_isTurbo)
				{
					m_fRunSpeed = 60.0f;
					m_fSpeedUp = 1.5f;
					m_fSpeedDown = 0.95f;
					m_fRunSpeedDown = 5.0f;
					m_fShockStopSpeed = 0.5f;
				}
				else
				{
					m_fRunSpeed = 40.0f;
					m_fSpeedUp = 1.2f;
					// With int arguments, Random.Range excludes the maximum, so this yields only 0
					// or 1.
					m_fSpeedDown = Random.Range(0, 2); //0是0.92, 1是0.93
					if(m_fSpeedDown == 0.0f)
					{
						m_fSpeedDown = 0.92f;
					}
					else if(m_fSpeedDown  == 1.0f)
					{
						m_fSpeedDown = 0.93f;
					}
					
					m_fRunSpeedDown = 5.0f;
					m_fShockStopSpeed = 0.8f;
				}
				
				m_eStep = enuStep.Run;
				m_fCurrentSpeed = 1.0f;
			}
			
		}

		public void SetMagicWheelData(List<int> _MagicWheelData)
		{
			m_MagicWheelData = _MagicWheelData;
		}

		public void setStop() 
		{
			if (m_eStep == enuStep.Run)
			{
				m_isPlaySound = true;
				m_iEndCount = 0;
				m_eStep = enuStep.ReadyToStop;
				
			}
		}
		
		public void Update () 
		{
			switch (m_eStep)
			{
			case enuStep.Idle: break;
			case enuStep.Run : updateRun(); break;
			case enuStep.ReadyToStop : updateReadyToStop(); break;
			case enuStep.Stop : updateStop(); break;
			case enuStep.Shock: updateShock(); break;
			}
		}
		
		void updateRun()
		{
			// Speed starts at 1 and is multiplied each frame: at 1.2 it first exceeds 40 on frame
			// 21 (1.2^21 ≈ 46), where it is capped.
			m_fCurrentSpeed *= m_fSpeedUp;
			if (m_fCurrentSpeed > m_fRunSpeed)
			{
				m_fCurrentSpeed = m_fRunSpeed;
			}

			m_fCurrentHead -= m_fCurrentSpeed;
			if (m_fCurrentHead <= 0)
			{
				// m_isPlaySound is false throughout Run, since only setStop sets it true and
				// setStop also leaves Run. Wrap sounds therefore play only while slowing down.
				if(m_isPlaySound)
				{
					GameMain.GetInstance.m_SoundMgr.PlaySound(7);
				}
				
				// Adding one pitch while moving the last unit to the front shifts every other
				// unit's index by one. Their positions stay unchanged, and only the recycled unit
				// jumps to the top.
				m_fCurrentHead += m_iHeight + m_iHeight_Between;
				
				m_listMagicWheelUnit.Insert(0, m_listMagicWheelUnit[m_listMagicWheelUnit.Count-1]);
				m_listMagicWheelUnit.RemoveAt(m_listMagicWheelUnit.Count-1);

				changeIcon(0, false);
				 
			}
			
			fixPositioning();
		}
		
		void updateReadyToStop()
		{
			m_fCurrentSpeed *= m_fSpeedDown;
			if (m_fCurrentSpeed < m_fRunSpeedDown)
				m_fCurrentSpeed = m_fRunSpeedDown;
			
			m_fCurrentHead -= m_fCurrentSpeed;
			if (m_fCurrentHead <= 0)
			{
				
				if(m_isPlaySound)
				{
					GameMain.GetInstance.m_SoundMgr.PlaySound(7);
				}
				m_fCurrentHead += m_iHeight + m_iHeight_Between;

				m_listMagicWheelUnit.Insert(0, m_listMagicWheelUnit[m_listMagicWheelUnit.Count-1]);
				m_listMagicWheelUnit.RemoveAt(m_listMagicWheelUnit.Count-1);
				// With 5 units, successive wraps read entries 2, 1 and 0 into index 1, so entry i
				// ends at list index i + 1, the layout SetMagicWheeIcon uses. This needs
				// m_MagicWheelData set beforehand with exactly m_iUnitConut entries.
				changeIcon(1, true);
				
				if(m_iEndCount >= m_MagicWheelData.Count)
					m_eStep = enuStep.Stop;
				 

			}
			
			fixPositioning();
		}
		
		void updateStop()
		{
			m_fCurrentHead -= m_fCurrentSpeed;
			
			
			if (m_fCurrentHead <= 0)
			{
				//				magic play
				GameMain.GetInstance.m_SoundMgr.PlaySound(8);
				m_eStep = enuStep.Shock;
				m_fStopDegree = 0.0f;
			}
			
			fixPositioning();
		}
		
		void updateShock()
		{
			// Damped oscillation, with m_fStopDegree advancing m_fShcokPower radians per frame.
			// Entering at speed 5 with factor 0.8, the speed runs 4, 3.2, 2.56 and so on, and
			// falls below 1 on the eighth frame, which ends the shock.
			m_fCurrentSpeed *= m_fShockStopSpeed;
			if (m_fCurrentSpeed < 1.0f)
			{
				m_fCurrentHead = 0;
				fixPositioning();
				onMagicWheelEnd();
				return;
			}
			
			
			m_fCurrentHead = -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree);
			m_fStopDegree += m_fShcokPower;
			
			fixPositioning();
		}
		
		void fixPositioning()
		{
			for (int index_x = 0; index_x < m_listMagicWheelUnit.Count; index_x ++)
			{
				// Unit i sits at head + height - i·pitch, so a decreasing head moves the whole
				// reel down.
				m_v3FixPos.y = m_fCurrentHead + m_iHeight - index_x * (m_iHeight + m_iHeight_Between);
				m_listMagicWheelUnit[index_x]._Trans.localPosition = m_v3FixPos;
			}
		}


		int RanNum;
		//Index
		//0 是 Head
		//1 是戲下個
		void changeIcon(int iUnitIndex, bool bEnd)
		{
			m_isEnd = bEnd;
			if(!m_isEnd)
			{
				RanNum = Random.Range(0, 4);
				m_listMagicWheelUnit[iUnitIndex].SetIcon(GetIconNum( RanNum));
			}
			else
			{
				m_listMagicWheelUnit[iUnitIndex].SetIcon(GetIconNum(m_MagicWheelData[m_listMagicWheelUnit.Count - 2 - m_iEndCount - 1]));
				m_iEndCount ++;
			}
		}

		private int index_x;

		private bool m_isPlaySound;
		void onMagicWheelEnd ()
		{
			m_eStep = enuStep.Idle;
			
			if (m_MagicWheelEnd != null)
			{
				m_MagicWheelEnd();
			}
		}

		int GetIconNum(int _num)
		{
			if(_num == 0) return 10;
			else if(_num == 1) return 11;
			else if(_num == 2) return 12;
			else if(_num == 3) return 13;

			// Any value outside 0 to 3 maps to -1.
			return -1;
		}
	}
}
