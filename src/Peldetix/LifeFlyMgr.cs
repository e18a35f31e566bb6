/*
 * Launches icon flights from reel positions to a life point and reports when the last one lands.
 * ShowTaiChiToSlot starts one LifeFlyUnit per qualifying entry and counts the launches. Each unit
 * calls onIconTaiChiEnd on arrival, and when completions equal launches, m_TaiChiFlyAnimEnd fires
 * once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Peldetix
{
	public class LifeFlyMgr : MonoBehaviour 
	{
		//-------------------------------------------
		#region 開放欄位
		public delegate void m_delegate();
		public m_delegate m_TaiChiFlyAnimEnd = null;



		public LifeFlyUnit[] m_LifeFlyUnits;
		//無限機會模式 順利/完成 動畫次數
		public int m_iAnimCount;
		public int m_iDoneCount;
		#endregion


		//-------------------------------------------
		#region 內部欄位
		private int index_i;
		#endregion
		



		//-------------------------------------------
		#region Function
		public void Start()
		{
			for(index_i=0; index_i<m_LifeFlyUnits.Length; index_i++)
			{
				// Each unit learns its own index, which it passes back in its end callback.
				m_LifeFlyUnits[ index_i ].SetIconFlyInit( index_i );
				m_LifeFlyUnits[ index_i ].m_IconTaiChiEnd = onIconTaiChiEnd;
			}
		}

		/// <summary>重設無限生命(太極順暢Icon動畫)</summary>
		public void ResetLifeFlyMgr()
		{
			for(index_i=0; index_i<m_LifeFlyUnits.Length; index_i++)
			{
				m_LifeFlyUnits[ index_i ].ResetIconTaiChi();
			}
		}
		
		/// <summary>顯示順暢Icon動畫 移動到太極上</summary>
		/// <param name="_WinData">順暢圖示資料(數字 [100]大量圖示 [200]鵬熊貓猴 [300]百搭圖示)</param>	
		/// <param name="_LifePointIndex">移動到太極的點位</param>
		public void ShowTaiChiToSlot(List<int> _WinData, int _LifePointIndex)
		{
			// The counters are reset before launching. Units report only from their later Update,
			// so the launch count is final before any completion arrives.
			m_iDoneCount = 0;
			m_iAnimCount = 0;

			GameMain.GetInstance.m_SoundMgr.PlaySound(34);

			//太陰太陽位置
			for(index_i=0; index_i<_WinData.Count; index_i++)
			{
				// Entries of 200 and above fly as yang, 100 to 199 as yin, and below 100 nothing.
				// For example, [250, 50, 120] launches unit 0 as yang and unit 2 as yin, with a
				// count of 2. If no entry qualifies, the count stays 0 and no end callback comes.
				if(_WinData[index_i] >= 200)	//陽
				{
					Debug.Log("陽-太極位置: " + index_i);
					m_iAnimCount ++;
					m_LifeFlyUnits[index_i].ShowIconTaiChiFromBGSlot(false, _LifePointIndex);
				}
				else if(_WinData[index_i] >= 100)	//陰
				{
					Debug.Log("陰-太極位置: " + index_i);
					m_iAnimCount ++;
					m_LifeFlyUnits[index_i].ShowIconTaiChiFromBGSlot(true, _LifePointIndex);
				}
			}
		}
		
		/// <summary>順暢Icon動畫結束</summary>
		void onIconTaiChiEnd(int _PosIndex)
		{
			m_iDoneCount ++;
			if(m_iDoneCount == m_iAnimCount)
			{
				if(m_TaiChiFlyAnimEnd != null)
				{
					m_TaiChiFlyAnimEnd();
				}
			}
		}
		#endregion
	}
}
