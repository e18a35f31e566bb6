/*
 * Drives a row of CBarUnit reels. Awake initialises each unit and gives it a target array sized to
 * its slot count. play spreads one flat target array over those arrays and starts the units either
 * all at once or one by one. Update ticks every unit each frame. Each unit reports back through
 * onBarStop, and once all units have reported, m_funFinish is raised. stopLine and allStop only
 * move running units into their stopping phase.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorveTro
{
	public class CBarManager : MonoBehaviour
	{
		public delegate void FUNDEF_FinishEvent();
		public event FUNDEF_FinishEvent m_funFinish;
		
		public UIAtlas m_atlas;					//要使用的图片
		public string[] m_arySName;				//图片名称
		
		public int m_iDelayPlay;					//每隔几帧启动一条
		public bool m_bAutoAdjust;				//自己根据设定调整位置
		
		private int m_iAnimateType;
		private int m_iTargetIndex;
		private int m_iTickTime;
		
		public List<CBarUnit> m_listBarUnit = new List<CBarUnit>();			//CBarUnit类列表
		protected List<int[]> m_listLineTarget = new List<int[]>();		//CBarUnit要转到的目标列表
		
		protected bool m_bTargetFlag;
		
		protected int m_iDoneCount;

		protected virtual void Awake()
		{
			Vector3 v3Size = Vector3.zero;
			for(int i=0; i<m_listBarUnit.Count ;++i)
			{
				m_listBarUnit[i].init(this, m_atlas, m_arySName);
				
				// Each array is sized per unit, and play later writes into these same arrays in
				// place.
				int[] aryI = new int[m_listBarUnit[i].m_iUnitConut];
				m_listLineTarget.Add(aryI); //将每个CBarUnit的UnitCount数值初始化为0
				
				if(m_bAutoAdjust)
				{
					v3Size.x = m_listBarUnit[i].m_iWidth*i;
					m_listBarUnit[i].transform.localPosition = v3Size;						
				}
			}
			
			UIPanel panel = GetComponent<UIPanel>();
			if(panel != null && m_bAutoAdjust)
			{
				// The clip size comes from unit 0 alone, so this needs at least one unit and
				// assumes every unit shares its size; the offset centres the region on the row.
				panel.baseClipRegion = new Vector4(0,0, m_listBarUnit[0].m_iWidth*m_listBarUnit.Count, m_listBarUnit[0].m_iHeight*m_listBarUnit[0].m_iUnitConut);
				panel.clipOffset = new Vector2((panel.baseClipRegion.z-m_listBarUnit[0].m_iWidth)/2,-panel.baseClipRegion.w/2);
			}
		}
		
		private int iTick;
		public virtual void Update()
		{
			for(iTick=0;iTick<m_listBarUnit.Count;++iTick)
			{
				m_listBarUnit[iTick].tick();
			}
			
			if(m_iAnimateType == 0)
			{
				return;
			}
			if(m_iAnimateType == 1)
			{
				// Staggered start: with m_iDelayPlay 5 and three units, the units start on frames
				// 0, 5 and 10, so m_iDelayPlay must not be zero.
				if(m_iTickTime%m_iDelayPlay == 0)
				{
					if(m_bTargetFlag)
					{
						m_listBarUnit[m_iTargetIndex].setRun(m_listLineTarget[m_iTargetIndex]);
					}
					else
					{
						m_listBarUnit[m_iTargetIndex].setRun(null);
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
		
		public void play(int iType,int[] aryITarget)
		{
			if(aryITarget != null)
			{
				
				m_iTargetIndex=0;
				
				// Flattens row by row: with two units of 3 slots, entries 0-2 go to unit 0 and
				// entries 3-5 to unit 1, so aryITarget needs at least the sum of all slot counts.
				for(int i=0;i<m_listLineTarget.Count;++i)
				{
					for(int j=0;j<m_listLineTarget[i].Length;++j)
					{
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
			
			m_iTargetIndex=0;
			m_iTickTime=0;
			m_iDoneCount=0;
			
			if(iType == 0)
			{
				m_iAnimateType = 1;
			}
			else 
			{
				// Any non-zero type starts every unit in the same frame, and a null target leaves
				// each unit's earlier target in place.
				if(m_bTargetFlag)
				{
					for(int i=0; i<m_listBarUnit.Count; ++i)
					{
						m_listBarUnit[i].setRun(m_listLineTarget[i]);
					}
				}
				else 
				{
					for(int i=0; i<m_listBarUnit.Count; ++i)
					{
						m_listBarUnit[i].setRun(null);	
					}
				}
			}		
		}
		
		public void stopLine(int index)
		{
			m_listBarUnit[index].setStop();	
		}
		
		public void allStop()
		{
			for(int i=0; i<m_listBarUnit.Count ;++i)
			{
				m_listBarUnit[i].setStop();	
			}
		}
		
		public virtual void onBarStop()
		{
			m_iDoneCount++;
			if(m_iDoneCount == m_listBarUnit.Count)
			{	
				m_iDoneCount = 0;
				
				if(m_funFinish != null) 
				{
					m_funFinish();
				}
			}
		}
		
		public void setRandom()
		{
			for(int i=0; i<m_listBarUnit.Count; ++i)
			{
				m_listBarUnit[i].setRandom();
			}
			
			
		}
	}
}
