/*
 * Drives a CBarManager from UI callbacks. It starts all bars together or staggered with a fixed
 * target list, stops all bars or one bar by index, and subscribes an empty finish handler.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Public
{
public class CSlotBarDemo : MonoBehaviour 
{
	public CBarManager m_barMgr ;
	private void Start ()
	{
		m_barMgr.m_funFinish += onFinish ;
	}
	
	/// <summary>
	/// play reads one value per unit, row by row, so the bars may total at most 20 units.
	/// </summary>
	int[] m_aryITarget = {0,1,2,3,1,2,3,4,2,3,4,5,3,4,5,6,4,5,6,7} ;
	public void onAllStart()
	{
		m_barMgr.play (1, m_aryITarget) ;
	}
	
	public void onOrderStart()
	{
		m_barMgr.play (0, m_aryITarget) ;
	}
	
	public void onAllStop()
	{
		m_barMgr.allStop() ;
	}
	
	public void onStopLine1()
	{
		m_barMgr.stopLine(0) ;
	}
	
	public void onStopLine2()
	{
		m_barMgr.stopLine(1) ;
	}
	
	public void onStopLine3()
	{
		m_barMgr.stopLine(2) ;
	}
	
	public void onStopLine4()
	{
		m_barMgr.stopLine(3) ;
	}
	
	public void onStopLine5()
	{
		m_barMgr.stopLine(4) ;
	}
	
	
	private void onFinish()
	{
	}
};
}
