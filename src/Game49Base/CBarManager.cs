/*
 * Drives a row of reels in which each CBarUnit is one column, starting, stopping and randomizing
 * them together. Awake initializes every unit with the shared atlas and sprite names and gives
 * each one a target buffer. play copies a flat result array into those buffers, then either starts
 * all units at once or leaves it to tick to start them one by one. The owner must call tick
 * regularly, since it also ticks every unit. Each unit reports to onBarStop when it settles, and
 * m_funFinish fires once all of them have.
 */
using System;
using System.Collections.Generic;

namespace Game49Base
{
using UnityEngine;

/// <summary>
/// 製作一台可複數寫入的拉霸機, 需要多少單元就開幾條線.
/// </summary>
public class CBarManager : MonoBehaviour
{
	#region 參數
	public UIAtlas m_atlas;

	public string[] m_arySName;

	public List<CBarUnit> m_listBarUnit = new List<CBarUnit>();
	protected List<int[]> m_listLineTarget = new List<int[]>();

	public int m_iDelayPlay;

	public bool m_bAutoAdjust;

	public delegate void FUNDEF_FinishEvent();
	public event FUNDEF_FinishEvent m_funFinish;

	int m_iAnimateType;	// 0: 什麼都不做 1: 依序啟動每條線
	int m_iTargetIndex;	// 目標指令判讀位置

	int m_iTickTime;	// 計時器

	protected bool m_bTargetFlag;	// 是否使用指定恢復

	protected int m_iDoneCount;	// 已完成的數量, 用來判定全部做完
	#endregion

	#region 一般周期
	protected virtual void Awake()
	{
		Vector3 v3Init = Vector3.zero;
		for(int i=0;i<m_listBarUnit.Count;++i)
		{
			m_listBarUnit[i].init( this, m_atlas, m_arySName );
			// One buffer per unit, sized to its row count, which play fills in.
			int[] aryTemp = new int[m_listBarUnit[i].m_iUnitConut];
			m_listLineTarget.Add( aryTemp );

			if(m_bAutoAdjust)
			{
				// Places the columns side by side from x = 0; for example, width 100 puts them at
				// 0, 100 and 200.
				v3Init.x = m_listBarUnit[i].m_iWidth*i;
				m_listBarUnit[i].transform.localPosition = v3Init;
			}
		}

		// 面板系統初始化
		UIPanel oPanel = GetComponent<UIPanel>();
		if(oPanel != null && m_bAutoAdjust)
		{
			oPanel.baseClipRegion = new Vector4( 0,
												 0,
												 m_listBarUnit[0].m_iWidth*m_listBarUnit.Count,
												 m_listBarUnit[0].m_iHeight*m_listBarUnit[0].m_iUnitConut );
			// Centers the clip on the whole grid: three columns of width 100 give z = 300 and an x
			// offset of 100. Rows run downward, hence the negative half height. This needs at
			// least one unit.
			oPanel.clipOffset = new Vector2( (oPanel.baseClipRegion.z-m_listBarUnit[0].m_iWidth)/2f, -oPanel.baseClipRegion.w/2f );
		}
	}

	public virtual void tick()
	{
		for(int i=0;i<m_listBarUnit.Count;++i)
		{
			m_listBarUnit[i].tick();
		}

		if(m_iAnimateType == 0)
		{

		}
		else if(m_iAnimateType == 1)
		{
			// m_iDelayPlay must be nonzero; with 5 and three units, the units start at ticks 0, 5
			// and 10.
			if(m_iTickTime%m_iDelayPlay==0)
			{
				if(m_bTargetFlag)
				{
					m_listBarUnit[m_iTargetIndex].setRun( m_listLineTarget[m_iTargetIndex] );
				}
				else
				{
					m_listBarUnit[m_iTargetIndex].setRun( null );
				}

				m_iTargetIndex++;
				if(m_iTargetIndex >= m_listBarUnit.Count)
				{
					m_iAnimateType = 0;
				}
			}

			m_iTickTime++;
		}
	}
	#endregion

	#region 播放動畫
	/// <summary>
	/// 播放動畫
	/// </summary>
	/// <param name="iType">0: 緩慢運出每條線 其他: 全部同時轉動</param>
	public void play( int iType, int[] aryITarget )
	{
		 // 踢出想要指定的板塊結果
		if(aryITarget != null)
		{
			m_iTargetIndex = 0;
			for(int i=0;i<m_listLineTarget.Count;++i)
			{
				for(int j=0;j<m_listLineTarget[i].Length;++j)
				{
					// Fills column by column: with 3 rows, entries 0 to 2 go to unit 0 and 3 to 5
					// to unit 1, so the array must cover every row of every unit.
					m_listLineTarget[i][j] = aryITarget[m_iTargetIndex];
					m_iTargetIndex++;
				}
			}
			m_bTargetFlag = true;
		}
		else
		{
			m_bTargetFlag = false;
		}

		// 一般情況下
		m_iTargetIndex = 0;
		m_iTickTime =0;
		m_iDoneCount = 0;

		switch(iType)
		{
		case 0:
			m_iAnimateType = 1;
			break;

		default:

			if(m_bTargetFlag)
			{
				for(int i=0;i<m_listBarUnit.Count;++i)
				{
					m_listBarUnit[i].setRun( m_listLineTarget[i] );
				}
			}
			else
			{
				for(int i=0;i<m_listBarUnit.Count;++i)
				{
					m_listBarUnit[i].setRun( null );
				}
			}
			break;
		}
	}

	public void stopLine( int index )
	{
		m_listBarUnit[index].setStop();
	}

	public void allStop()
	{
		for(int i=0;i<m_listBarUnit.Count;++i)
		{
			m_listBarUnit[i].setStop();
		}
	}
	#endregion

	#region 事件
	public virtual void onBarStop()
	{
		m_iDoneCount += 1;
		// The count is reset before firing, so the event fires once per full set of reports.
		if(m_iDoneCount == m_listBarUnit.Count)
		{
			m_iDoneCount = 0;
			if(m_funFinish != null)
			{
				m_funFinish();
			}
		}
	}
	#endregion

	#region 其他
	public void setRandom()
	{
		for(int i=0;i<m_listBarUnit.Count;++i)
		{
			m_listBarUnit[i].setRandom();
		}
	}
	#endregion
}
}
