/*
 * Coordinates a row of CBarUnit reels. Awake initialises each bar with the shared atlas and sprite
 * names, gives each bar its own target array and can lay the bars side by side under a clipping
 * panel. play copies a flat target list into those arrays and starts the bars, either all at once
 * or one every m_iDelayPlay frames from Update, which also ticks every bar each frame. Each bar
 * reports back through onBarStop, and once all bars have reported, m_funFinish fires.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Public
{
public class CBarManager : MonoBehaviour 
{
	public delegate void FUNDEF_FinishEvent ();
	[DebuggerBrowsable (DebuggerBrowsableState.Never)]
	private CBarManager.FUNDEF_FinishEvent m_finishHandler ;
	
	/// <summary>
	/// Subscribing uses a compare-exchange retry loop, so a concurrent add or remove cannot be
	/// lost; each attempt rebuilds the delegate from the value actually read.
	/// </summary>
	public event CBarManager.FUNDEF_FinishEvent m_funFinish
	{
		add
		{
			CBarManager.FUNDEF_FinishEvent finish = this.m_finishHandler;
			CBarManager.FUNDEF_FinishEvent finish2;
			do
			{
				finish2 = finish;
				finish = System.Threading.Interlocked.CompareExchange<CBarManager.FUNDEF_FinishEvent>(ref this.m_finishHandler, (CBarManager.FUNDEF_FinishEvent)System.Delegate.Combine(finish2, value), finish);
			}
			while (finish != finish2);
		}
		remove
		{
			CBarManager.FUNDEF_FinishEvent finish = this.m_finishHandler;
			CBarManager.FUNDEF_FinishEvent finish2;
			do
			{
				finish2 = finish;
				finish = System.Threading.Interlocked.CompareExchange<CBarManager.FUNDEF_FinishEvent>(ref this.m_finishHandler, (CBarManager.FUNDEF_FinishEvent)System.Delegate.Remove(finish2, value), finish);
			}
			while (finish != finish2);
		}
	}
	public List<CBarUnit> m_listBarUnit = new List<CBarUnit>() ;
	/// <summary>
	/// One array per bar, sized to its unit count. The bars receive these same arrays by reference,
	/// so a later play call rewrites what the bars read.
	/// </summary>
	protected List<int[]> m_listLineTarget = new List<int[]>() ;
	public	UIAtlas m_atlas ;					/// symbols Atlas
	public string[] m_arySName ;
	public	int m_iDelayPlay ; 					/// delay time to start action
	public bool m_bAutoAdjust ;					///  auto adjust the unit position
	
	private int m_iAnimateType ;				/// 0 : stop, 1 : delay start
	private int m_iTargetIndex ;				/// target index to set line
	private int m_iTickTime ;					
	protected bool m_bTargetFlag ;
	protected int m_iDoneCount ;
	private int i;
	
	protected virtual void Awake() 
	{
		Vector3 v3Pos = Vector3.zero ;
		for (i = 0; i < m_listBarUnit.Count; i++)
		{	
			m_listBarUnit[i].init( this, m_atlas, m_arySName ) ;
			int [] aryLine = new int[m_listBarUnit[i].m_iUnitConut] ;
			m_listLineTarget.Add(aryLine) ;
			if (m_bAutoAdjust == true)
			{
				v3Pos.x = m_listBarUnit[i].m_iWidth * i ;
				m_listBarUnit[i].transform.localPosition = v3Pos ;
			}
		}
		UIPanel panel = GetComponent<UIPanel>() ;
		if (panel != null && m_bAutoAdjust == true)
		{
			// Needs at least one bar, and the size assumes every bar matches bar 0. For example,
			// five bars 100 wide and 80 high with three units give a 500 by 240 region and an
			// offset of (200, -120).
			panel.baseClipRegion = new Vector4 (0, 0, m_listBarUnit[0].m_iWidth * m_listBarUnit.Count, m_listBarUnit[0].m_iHeight * m_listBarUnit[0].m_iUnitConut) ;
			panel.clipOffset = new Vector2((panel.baseClipRegion.z - m_listBarUnit[0].m_iWidth) / 2, -panel.baseClipRegion.w / 2) ;
		}
	}
	
	protected virtual void Update()
	{
		for (i = 0; i < m_listBarUnit.Count; i++) m_listBarUnit[i].tick() ;
		if (m_iAnimateType == 0) return ;
		if (m_iAnimateType == 1)
		{
			// m_iDelayPlay is the divisor here, so it must be nonzero. With a value of 10, bars
			// start on frames 0, 10, 20 and so on, the first one immediately.
			if (m_iTickTime % m_iDelayPlay == 0)
			{
				if (m_bTargetFlag == true) m_listBarUnit[m_iTargetIndex].setRun(m_listLineTarget[m_iTargetIndex]);
				else m_listBarUnit[m_iTargetIndex].setRun(null) ;
				
				m_iTargetIndex++;
				if (m_iTargetIndex >= m_listBarUnit.Count) m_iAnimateType = 0 ;
			}
			m_iTickTime++ ;
		}
	}
	
	public void play (int iType, int[] aryITarget)
	{
		if (aryITarget != null)
		{
			m_iTargetIndex = 0 ;
			// Flattens the input row by row: with two bars of three units, values a to f become
			// {a,b,c} and {d,e,f}. The input needs at least as many values as all the bars have
			// units. m_iTargetIndex serves as the read cursor and is reset below.
			for (int i = 0; i < m_listLineTarget.Count ; i++)
			{
				for (int j = 0; j < m_listLineTarget[i].Length ; j++)
				{
					m_listLineTarget[i][j] = aryITarget[m_iTargetIndex] ;
					m_iTargetIndex++ ;
				}
			}
			
			m_bTargetFlag = true ;
		}
		else m_bTargetFlag = false ;
		
		m_iTargetIndex = 0 ;
		m_iTickTime = 0 ;
		
		m_iDoneCount = 0 ;
		
		// Type 0 leaves the starting to Update; any other type starts every bar now. A bar that is
		// not Idle ignores setRun.
		if (iType == 0) m_iAnimateType = 1 ;
		else
		{
			if (m_bTargetFlag == true) 
			{
				for (int i = 0; i < m_listBarUnit.Count; i++)
				{ 
					m_listBarUnit[i].setRun(m_listLineTarget[i]);
				}
			}
			else for (int i = 0; i < m_listBarUnit.Count; i++) m_listBarUnit[i].setRun(null);
		}
	}	
	
	public void stopLine(int index)
	{
		m_listBarUnit[index].setStop()  ;
	}
	
	public void allStop ()
	{
		for (int i = 0; i < m_listBarUnit.Count; i++) m_listBarUnit[i].setStop() ;
	}
	
	public virtual void onBarStop()
	{
		// Each bar calls this when it settles. The count is reset by play, and again when it
		// reaches the bar count, just before m_funFinish is raised.
		m_iDoneCount++ ;
		
		if (m_iDoneCount == m_listBarUnit.Count)
		{
			m_iDoneCount = 0 ;
			if(m_finishHandler!=null) m_finishHandler() ;
		}
	}
	
	public void setRandom()
	{
		for (int i = 0; i < m_listBarUnit.Count; i++) m_listBarUnit[i].setRandom() ;
	}
};
}
