/*
 * Animates one reel column. tick is called by the manager every frame and runs a state machine
 * from Idle through Run, ReadyToStop, Stop and Shock back to Idle. While the column moves,
 * m_fCurrentHead falls and fixPositioning places each row's slot below it; each time the head
 * passes zero it wraps by one cell height and fixListIndex rotates the row-to-slot map. While
 * stopping, each wrap writes the next target icon into the top row, then a decaying swing settles
 * the column and onFinish reports to the CBarManager.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Public
{
public class CBarUnit : MonoBehaviour 
{
	public enum enuStep
	{
		Idle,
		Run,
		ReadyToStop,
		Stop,
		Shock
	};
	
	public delegate void VoidDelegate();
	[DebuggerBrowsable (DebuggerBrowsableState.Never)]
	private VoidDelegate m_stopHandler ;
	
	public event VoidDelegate m_funOnStop
	{
		add
		{
			VoidDelegate del = this.m_stopHandler;
			VoidDelegate del2;
			do
			{
				del2 = del;
				del = System.Threading.Interlocked.CompareExchange<VoidDelegate>(ref this.m_stopHandler, (VoidDelegate)System.Delegate.Combine(del2, value), del);
			}
			while (del != del2);
		}
		remove
		{
			VoidDelegate del = this.m_stopHandler;
			VoidDelegate del2;
			do
			{
				del2 = del;
				del = System.Threading.Interlocked.CompareExchange<VoidDelegate>(ref this.m_stopHandler, (VoidDelegate)System.Delegate.Remove(del2, value), del);
			}
			while (del != del2);
		}
	}
	public GameObject m_prefabsSlotUnit ;
	protected List<CSlotUnit> m_listSlotUnit = new List<CSlotUnit>() ;
	
	public int m_iUnitConut ;					/// unit count
	public int m_iWidth ;						/// unit size width
	public int m_iHeight ;						/// unit size height
	public int m_iAutoStopTick ;				/// auto stop tick
	public float m_fRunSpeed ;					/// run speed
	public float m_fSpeedUp ;					/// acceleration coefficient
	public float m_fSlowDown ;					/// deceleration coefficient
	public float m_fPowerDown ;					/// finish swing power

	protected enuStep m_eStep ;					///  current step
	protected float m_fCurrentSpeed = 1 ;		/// current speed
	private Vector3 m_v3FixPos = Vector3.zero ;
	protected int[] m_aryIndex ; 				/// index
	protected CBarManager m_mother ;
	protected int[] m_aryiTarget ;
	/// <summary>
	/// Offset of row 0 within one cell height; it falls while the column moves and wraps by
	/// m_iHeight.
	/// </summary>
	private float m_fCurrentHead ;
	protected int m_iEndCount ;

	private float m_fStopDegree ;
	protected int m_iTickTime ;
	
	public virtual void init (CBarManager mother, UIAtlas atlas, string[] arySName)
	{
		m_mother = mother ;
		
		UIPanel panel = GetComponent<UIPanel>() ;
		if (panel != null)
		{
			panel.baseClipRegion = new Vector4 (0, 0, m_iWidth, m_iHeight * m_iUnitConut) ;
			panel.clipOffset = new Vector2(0, -panel.baseClipRegion.w / 2) ;
		}
		
		// Creates N+1 slots for N clipped rows, stacked at y=0, -h, -2h and so on, so a spare slot
		// can fill the top while the column scrolls down. m_aryIndex starts as the identity
		// row-to-slot map.
		m_aryIndex = new int[m_iUnitConut + 1] ;
		for (int i = 0; i < m_iUnitConut + 1; i++)
		{
			CSlotUnit unit = NGUITools.AddChild(gameObject,m_prefabsSlotUnit).GetComponent<CSlotUnit>() ;
			unit.init(m_iWidth, m_iHeight, atlas, arySName) ;
			unit._Trans.parent = transform ;
			unit._Trans.localPosition = new Vector3 (0, -m_iHeight * i, 0) ;
			unit.name = i.ToString() ;
			m_listSlotUnit.Add(unit) ;
			m_aryIndex[i] = i ;
		}
		
		setRandom() ;
	}
	
	public virtual void setRun (int[] aryITarget)
	{
		// A null target keeps the previous one. Only an Idle bar starts, so a call while the bar
		// is moving changes just the target.
		if (aryITarget != null) m_aryiTarget = aryITarget ;
		if (m_eStep == enuStep.Idle) setStep (enuStep.Run) ;
	}
	
	public virtual void setStop ()
	{
		if (m_eStep != enuStep.Run) return ;
		setStep (enuStep.ReadyToStop) ;
	}
	
	public virtual void setStrongStop ()
	{
		// Skips target placement: the column goes straight to Stop and settles with whatever icons
		// it shows.
		if (m_eStep == enuStep.Run || m_eStep == enuStep.ReadyToStop)
		{
			setStep(enuStep.Stop);
		}	
	} 
	
	public bool isRun ()
	{
		return m_eStep != enuStep.Idle;
	}
	
	public void setRandom()
	{
		for (int i = 0; i < m_listSlotUnit.Count; i++)
		{
			m_listSlotUnit[i].setIcon(getRandomPic()) ;
		}
	}
	
	public void setDisable(int index)
	{
		m_listSlotUnit[getIndex(index)].setEnable(false) ;
	}

	public virtual void ResetAssign(int[] aryITarget)
	{
		// Writes targets directly into the rows without moving the column: row i gets target
		// N-1-i, and a null array gives random icons.
		m_iEndCount = 0 ;
		m_aryiTarget = aryITarget ;
		for (int i = 0; i < m_iUnitConut; i++)
		{
			changeIcon(i, true) ;
		}
	}

	public int getIndex (int index)
	{
		return Mathf.Clamp(m_aryIndex[index], 0, m_iUnitConut) ;
    }
    
	public virtual void tick()
	{
		switch (m_eStep)
		{
		case enuStep.Idle : break ;
		case enuStep.Run :
			updateRun() ;
			break ;
		case enuStep.ReadyToStop :
			updateReadyToStop() ;
			break ;
		case enuStep.Stop :
			updateStop() ;
			break ;
		case enuStep.Shock :
			updateShock() ;
			break ;
		}
	}
	
	protected void setStep(enuStep eStep)
	{
		m_eStep = eStep ;
		m_iTickTime = 0 ;
		switch (m_eStep)
		{
		case enuStep.Idle : // Stop and INIT
			break ;
		case enuStep.Run : 
			m_fCurrentSpeed = 1 ;
			break ;
		case enuStep.ReadyToStop :
			m_iEndCount = 0 ;
			break ;
		case enuStep.Stop :
			playStopSound() ;
			break ;
		case enuStep.Shock :
			m_fStopDegree = 0 ;
			break ;
		}
	}

	private void updateRun()
	{
		// Speed starts at 1 and grows geometrically up to the cap. A speed-up of 1.1 with a run
		// speed of 20 reaches 20 after 32 ticks.
		m_fCurrentSpeed *= m_fSpeedUp ;
		if (m_fCurrentSpeed > m_fRunSpeed) m_fCurrentSpeed = m_fRunSpeed ;
		
		m_fCurrentHead -= m_fCurrentSpeed ;
		// Crossing a cell boundary rotates the row map, so the bottom slot becomes the top row and
		// gets a random icon. A negative m_iAutoStopTick turns off the automatic stop below.
		if (m_fCurrentHead <= 0)
		{
			m_fCurrentHead += m_iHeight ;
			fixListIndex() ;
			changeIcon(0, false) ;
		}
		
		fixPositioning() ;
		
		if (m_iAutoStopTick >= 0)
		{
			m_iTickTime ++ ;
			if (m_iTickTime >= m_iAutoStopTick) setStop() ;
		}
	}
	
	private void updateReadyToStop()
	{
		m_fCurrentHead -= m_fCurrentSpeed ;
		if (m_fCurrentHead <= 0)
		{
			m_fCurrentHead += m_iHeight ;
			fixListIndex() ;
			changeIcon(0, true) ;
			// Each wrap pushes one target in from the top. With no target array, the limit is the
			// unit count instead.
			if (m_iEndCount >= (m_aryiTarget == null ? m_iUnitConut : m_aryiTarget.Length)) setStep(enuStep.Stop) ;
		}
		
		fixPositioning() ;
	}
	
	private void updateStop()
	{
		m_fCurrentHead -= m_fCurrentSpeed ;
		
		if (m_fCurrentHead <= 0)
		{
			setStep(enuStep.Shock) ;
		}
		fixPositioning() ;		
	}
	
	private void updateShock ()
	{
		// The overshoot shrinks by m_fSlowDown each tick and swings with the cosine of an
		// advancing angle. The column settles only once speed drops below 1, which needs
		// m_fSlowDown below 1.
		m_fCurrentSpeed *= m_fSlowDown ;
		
		if (m_fCurrentSpeed < 1)
		{
			m_fCurrentHead = 0 ;
			fixPositioning() ;
			onFinish() ;
			return ;
		}
		m_fCurrentHead = -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree) ;
		m_fStopDegree += m_fPowerDown ;
		
		fixPositioning() ;
	}
	
	protected virtual void fixPositioning ()
	{
		for (int i = 0; i < m_listSlotUnit.Count; i++)
		{
			m_v3FixPos.y = m_fCurrentHead - i * m_iHeight ;
			m_listSlotUnit[getIndex(i)]._Trans.localPosition = m_v3FixPos ;
		}
	}

	private void fixListIndex()
	{
		// Shifts every row down by one: [0,1,2,3] becomes [3,0,1,2], so slot 3 moves to row 0.
		for (int i = 0; i < m_aryIndex.Length; i++)
		{
			if (m_aryIndex[i] <= 0)
				m_aryIndex[i] = m_iUnitConut ;
			else m_aryIndex[i]-- ;
		}
	}
	
	protected virtual int getRandomPic()
	{
		return UnityEngine.Random.Range(0, m_mother.m_arySName.Length) ;
	}

	protected virtual void changeIcon(int iUnitIndex, bool bEnd)
	{
		if (bEnd == false) m_listSlotUnit[getIndex(iUnitIndex)].setIcon(getRandomPic()) ;
		else
		{
			// Fills from the last target back. With three units, successive wraps write targets 2,
			// 1 and 0 into row 0, so after three wraps rows 0 to 2 show targets 0 to 2. An index
			// outside the target array is logged and replaced by 0.
			int index = m_iUnitConut - m_iEndCount - 1;

			if (m_aryiTarget == null)
			{
				m_listSlotUnit[getIndex(iUnitIndex)].setIcon(getRandomPic()) ;
				m_iEndCount ++ ;
				return ;
			}

			if (index < 0 || index >= m_aryiTarget.Length)
			{
				ErrorReport.SendDebugLog("[CBarUnit] changeIcon Error!", "Player Name:" + Uri.EscapeDataString(Lobby.BasicInfo.playerName) + "\nGame" + XMain.instance.getCurrentGameIndex(),
					"iUnitIndex=" + iUnitIndex + ", m_iUnitConut=" + m_iUnitConut + ", m_iEndCount=" + m_iEndCount + ", m_aryiTarget.Length" + m_aryiTarget.Length + ", m_eStep=" + m_eStep.ToString(), null) ;
				index = 0;
			}
			m_listSlotUnit[getIndex(iUnitIndex)].setIcon(m_aryiTarget[index]) ;
			
			m_iEndCount ++ ;
		}
	}

	protected virtual void playStopSound()
	{
		if (m_stopHandler != null) m_stopHandler() ;
	}

	protected virtual void onFinish()
	{
		// Switches to Idle before notifying the manager, so a new play started from the finish
		// handler can restart this bar.
		setStep(enuStep.Idle) ;
		m_mother.onBarStop() ;
	}
	
	public void ResetIdle()
	{
		m_fCurrentHead = 0 ;
		fixPositioning();
		m_iEndCount = 0;
		// Zeroes the held target array in place, and that is the manager's array when it came from
		// play, so every row shows icon 0. A target array must already be set.
		for(int i=0; i<m_aryiTarget.Length; i++)
		{
			m_aryiTarget[i] = 0;
		}
		for (int i = 0; i < m_iUnitConut; i++)
		{
			changeIcon(i, true);
		}
		
		setStep(enuStep.Idle) ;
	}
};
}
