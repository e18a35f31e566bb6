/*
 * Reel manager for number bars. stopLine and getScoreByIndex cast each bar to CNumberSlotBar, so
 * every bar must be one.
 */
using UnityEngine;

namespace Dalnetia{
	public class CNumberSlotManger : Public.CBarManager  
	{
		public void play () {
			
			play (1,null);
		}
		
		
		public void stopLine (int index, int iLevel) {
			
			((CNumberSlotBar)m_listBarUnit[index]).setStop(iLevel);
		}
		
		
		public int getScoreByIndex (int index) {
			
			return ((CNumberSlotBar)m_listBarUnit[index]).getScore();
		}
		
		public override void onBarStop()
		{
			
		}
	}
}
