/*
 * Animates one vertical reel of CSlotUnit icons as a state machine advanced by tick. Run speeds up
 * and scrolls random icons. ReadyToStop keeps scrolling while writing the target icons into the
 * slots that enter. Stop scrolls until the strip lines up, and Shock plays a damped bounce before
 * returning to Idle and reporting to the owning CBarManager. The strip holds one slot more than
 * the visible count, and each wrap moves the bottom slot to the top, so m_fCurrentHead is the only
 * scroll state and fixPositioning lays out every slot from it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorveTro
{
	public class CBarUnit : MonoBehaviour
	{
		public delegate void VoidDelegate();
		public event VoidDelegate m_funOnStop;
		
		public GameObject m_prefabsSlotUnit;

		public int m_iUnitConut; // 2 	3	 4
		public int m_iWidth;
		public int m_iHeight;
		
		public int m_iAutoStopTick; 	//-1 不自动停 	0为下一下坐标的Tick开停下  	一串数字当作Tick，在该Tick再次归位，并停下来
		
		public float m_fRunSpeed;  // 30~50
		public float m_fSpeedUp;
		public float m_fSlowDown;
		public float m_fPowerDown;
		
		protected enuStep m_eStep = enuStep.Idle;
		
		protected CBarManager m_mother;
		protected List<CSlotUnit> m_listSlotUnit = new List<CSlotUnit>();
		protected int[] m_aryiTarget;
		
		private float m_fCurrentSpeed=1.0f;
		private float m_fCurrentHead;
		private Vector3 m_v3FixPos = Vector3.zero;
		
		protected int m_iEndCount;
		private float m_fStopDegree;
		protected int m_iTickTime;

		public virtual void init(CBarManager mother,UIAtlas atlas,string[] arySName)
		{
			m_mother = mother;
			
			UIPanel rootPanel = GetComponent<UIPanel>();
			if(rootPanel != null)
			{
				rootPanel.baseClipRegion = new Vector4(0f,0f, m_iWidth * m_iUnitConut, m_iHeight * m_iUnitConut);
				rootPanel.clipOffset = new Vector2(0f,-rootPanel.baseClipRegion.w/2f);
			}
			
			CSlotUnit TempUnit;			
			// One extra slot lets a fresh icon enter from above while the strip wraps.
			for(int i=0;i<(m_iUnitConut+1);++i)
			{
				TempUnit = NGUITools.AddChild(gameObject,m_prefabsSlotUnit).GetComponent<CSlotUnit>();
				TempUnit.init(m_iWidth,m_iHeight,atlas,arySName);
				
				TempUnit._Trans.parent = transform;
				TempUnit._Trans.localPosition = new Vector3(0f,m_iHeight*-i,0f);
				
				TempUnit.name = i.ToString();
				
				m_listSlotUnit.Add(TempUnit);
			}
			
			setRandom();
		}
		
		public virtual void setRun(int[] aryITarget)
		{
			if(aryITarget != null)
			{
				m_aryiTarget = aryITarget;	
			}
			
			// Only an idle reel restarts; calling this while the reel runs just swaps in a new
			// target.
			if(m_eStep == enuStep.Idle)
			{
				setStep(enuStep.Run);
			}
		}

		public virtual void setStop()
		{
			if(m_eStep == enuStep.Run)
			{
				setStep(enuStep.ReadyToStop);	
			}
		}

		public virtual void setStrongStop()
		{
			// Skips ReadyToStop, so no target icons are written before the reel settles.
			if(m_eStep == enuStep.Run || m_eStep == enuStep.ReadyToStop)
			{
				setStep(enuStep.Stop);
			}
		}
		
		public bool isRun()
		{
			return m_eStep != enuStep.Idle;	
		}
		
		public void setRandom()
		{
			for(int i = 0; i < m_listSlotUnit.Count; ++i)
			{
				m_listSlotUnit[i].setIcon(getRandomPic());
			}
		}
		
		public void setDisable(int index)
		{
			m_listSlotUnit[index].setEnable(false);
		}
		
		public virtual void ResetAssign(int[] aryITarget)
		{
			m_iEndCount = 0;
			m_aryiTarget = aryITarget;
			// Writes the targets straight into the first m_iUnitConut slots in reverse, so slot 0
			// gets the last entry, the same order changeIcon uses.
			for (var i = 0; i < m_iUnitConut; i++)
			{
				changeIcon(i,true);
			}
		}
		
		public virtual void tick()
		{
			switch(m_eStep)
			{
				case enuStep.Idle:
				{
					break;
				}
				case enuStep.Run:
				{
					updateRun();
					break;
				}
				case enuStep.ReadyToStop:
				{
					updateReadyToStop();
					break;
				}
				case enuStep.Stop:
				{
					updateStop();
					break;
				}
				case enuStep.Shock:
				{
					updateShock();
					break;
				}
			}
		}
		
		protected void setStep(enuStep eStep)
		{
			m_eStep = eStep;
			m_iTickTime = 0;
			
			switch(m_eStep)
			{
				case enuStep.Idle:
				{
					break;	
				}
				
				case enuStep.Run:
				{
					m_fCurrentSpeed = 1;
					break;	
				}
				case enuStep.ReadyToStop:
				{
					m_iEndCount = 0;
					break;	
				}
				case enuStep.Stop:
				{
					playStopSound();
					break;	
				}
				case enuStep.Shock:
				{
					m_fStopDegree = 0;
					break;	
				}
			}
		}
		
		private void updateRun()
		{
			// Run starts from speed 1 (set in setStep) and is multiplied by m_fSpeedUp each tick,
			// so m_fSpeedUp must exceed 1 to reach m_fRunSpeed.
			m_fCurrentSpeed *= m_fSpeedUp;
			if(m_fCurrentSpeed > m_fRunSpeed)
			{
				m_fCurrentSpeed = m_fRunSpeed;	
			}
			
			m_fCurrentHead -= m_fCurrentSpeed;
			// Example: with height 100, head 10 and speed 30, the head goes to -20 and then to 80
			// after the wrap, and the slot taken from the bottom becomes slot 0 with a new icon.
			if(m_fCurrentHead <= 0)
			{
				m_fCurrentHead += m_iHeight;
				m_listSlotUnit.Insert(0,m_listSlotUnit[m_listSlotUnit.Count-1]);
				m_listSlotUnit.RemoveAt(m_listSlotUnit.Count-1);
				
				changeIcon(0,false);
			}
			
			fixPositioning();
			
			if(m_iAutoStopTick >= 0)
			{	
				// Only Run ticks are counted, because setStep resets m_iTickTime; a value of 0
				// stops the reel on its first Run tick.
				m_iTickTime++;
				if(m_iTickTime >= m_iAutoStopTick)
				{
					setStop();
				}
			}
			
		}
		
		private void updateReadyToStop()
		{
			m_fCurrentHead -= m_fCurrentSpeed;
			if(m_fCurrentHead <= 0)
			{
				m_fCurrentHead += m_iHeight;
				m_listSlotUnit.Insert(0,m_listSlotUnit[m_listSlotUnit.Count-1]);
				m_listSlotUnit.RemoveAt(m_listSlotUnit.Count-1);			
				changeIcon(0,true);
				
				// m_aryiTarget must be set before this phase; with a target of m_iUnitConut
				// entries, the reel stops after that many wraps.
				if(m_iEndCount >= m_aryiTarget.Length)
				{
					setStep(enuStep.Stop);	
				}
			}
			
			fixPositioning();
		}
		
		private void updateStop()
		{
			m_fCurrentHead -= m_fCurrentSpeed;
			if(m_fCurrentHead <= 0)
			{
				// The Idle set by onBarEnd is replaced at once by Shock.
				onBarEnd();
				setStep(enuStep.Shock);
			}
			
			fixPositioning();
		}

		private void updateShock()
		{
			m_fCurrentSpeed *= m_fSlowDown;
			if(m_fCurrentSpeed < 1)
			{
				m_fCurrentHead = 0;
				fixPositioning();
				
				onFinish();
				
				return;
			}

			// Damped bounce: the decaying speed is the amplitude and m_fPowerDown is the phase
			// step; the bounce only ends once the speed falls below 1, which needs m_fSlowDown
			// below 1.
			m_fCurrentHead = -m_fCurrentSpeed*Mathf.Cos(m_fStopDegree);
			m_fStopDegree += m_fPowerDown;
			
			fixPositioning();
		}
		
		private void fixPositioning()
		{
			for(int i=0; i<m_listSlotUnit.Count; ++i)
			{
				// Slot i sits i heights below the head, so slot 0 is the topmost.
				m_v3FixPos.y = m_fCurrentHead - (i*m_iHeight);
				m_listSlotUnit[i]._Trans.localPosition = m_v3FixPos;
			}
			
			
		}
		
		protected virtual int getRandomPic()
		{
			int iPic = UnityEngine.Random.Range(0,m_mother.m_arySName.Length);	
				
			return iPic;
		}	
		
		protected virtual void changeIcon(int iUnitIndex,bool bEnd)
		{
			if(!bEnd)
			{
				m_listSlotUnit[iUnitIndex].setIcon(getRandomPic());	
			}
			else 
			{
				// Fills from the end: with 3 slots, successive calls write target entries 2, 1 and
				// 0, so the target must not be longer than m_iUnitConut.
				m_listSlotUnit[iUnitIndex].setIcon(m_aryiTarget[m_iUnitConut-m_iEndCount-1]);	
				m_iEndCount++;
			}
		}
		
		protected virtual void playStopSound()
		{
			if(m_funOnStop != null)
			{
				m_funOnStop();
			}
		}
		
		protected virtual void onFinish()
		{
			setStep(enuStep.Idle);
			m_mother.onBarStop();
		}
		
		protected void onBarEnd()
		{
			m_eStep = enuStep.Idle;
		}
		
		public enum enuStep
		{
			Idle,
			Run,
			ReadyToStop,
			Stop,
			Shock
			
		}
	}
}
