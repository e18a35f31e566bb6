/*
 * A slot reel whose cells show m_iBASE_BONUS times a power of two. init sizes the clip panel,
 * stacks the cells and fills them at random. setStop fixes the targets, setting slot 1 from the
 * level, and getScore reads that value back.
 */
using UnityEngine;

namespace Dalnetia
{
	public class CNumberSlotBar : Public.CBarUnit{
		
		public int m_iBASE_BONUS;
		
		public override void init(Public.CBarManager mother, UIAtlas atlas, string[] arySName )
		{
			m_mother = mother;
			
			UIPanel pal = GetComponent<UIPanel>();
			if (pal != null)
			{
				// The clip is m_iUnitConut-1 cells tall. The offset moves it down by half its
				// height, so it spans from the top cell at y 0 downward.
				pal.baseClipRegion = new Vector4(0,0,m_iWidth,m_iHeight*(m_iUnitConut-1));
				pal.clipOffset = new Vector2(0,-pal.baseClipRegion.w/2);
				
			}
			
			
			
			m_aryIndex = new int[m_iUnitConut+1];
			// One extra cell beyond m_iUnitConut, placed m_iHeight lower each time.
			for (int i = 0 ; i < m_iUnitConut + 1 ; i++) {
				
				Public.CSlotUnit tSlot = NGUITools.AddChild (gameObject,m_prefabsSlotUnit).GetComponent<Public.CSlotUnit>();
				
				tSlot._Trans.parent = transform;
				tSlot._Trans.localPosition = new Vector3(0,m_iHeight*-i,0);
				tSlot.name = i.ToString();
				
				m_listSlotUnit.Add(tSlot);
				
				m_aryIndex[i] = i;
			}
			
			
			m_aryiTarget = new int[m_iUnitConut];
			
			for (int i = 0 ; i < m_listSlotUnit.Count ; i++) {
				
				m_listSlotUnit[i].setIcon (getRandomPic());
			}
		}
		
		public override void setRun(int[] aryITarget)
		{
			base.setRun(null);
		}
		
		public void setStop(int iLevel)
		{
			// Stop requests are ignored unless the reel is running.
			if (m_eStep != Public.CBarUnit.enuStep.Run)
				return;
			
			for (int i= 0 ; i< m_aryiTarget.Length; i++)
			{
				if(i==1){
					// For example, iLevel 3 with base 10 gives 2^3*10 = 80.
					m_aryiTarget[i] =(int)Mathf.Pow (2,iLevel) * m_iBASE_BONUS;
				}else{
					m_aryiTarget[i] = getRandomPic();
				}
			}
			
			base.setStop();
		}
		
		public int getScore()
		{
			return m_aryiTarget[1];
		}
		
		protected override int getRandomPic()
		{
			// Range(0,5) yields 0 to 4, so values run from base*1 to base*16.
			return (int)Mathf.Pow (2,Random.Range(0,5)) * m_iBASE_BONUS;
		}
	}
}
