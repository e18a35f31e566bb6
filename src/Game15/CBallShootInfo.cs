/*
 * Holds one ball shot, set once by the constructor: the ball number, its destination hole number
 * and its force.
 */
using UnityEngine;

namespace Game15
{
	/// <summary>
	/// 球的擊發
	/// </summary>
	public class CBallShootInfo
	{
		public int m_iBallNum;
		public int m_iDestinationHoleNum;
		public int m_iForce;

		public CBallShootInfo( int iBallNum,int iDestinationHoleNum,int iForce)
		{
			m_iForce = iForce;
			m_iBallNum = iBallNum;
			m_iDestinationHoleNum = iDestinationHoleNum;
		}
		
	}
}
