/*
 * Counts targets and completions. IsTotalComplete is true when the two counts are equal, including
 * right after Reset, when both are zero.
 */
using UnityEngine;

namespace Game60
{
	namespace FreeGame
	{
		public class FGCheckCommand
		{
			int m_nTarget;
			int m_nComplete;
			public FGCheckCommand()
			{

			}
			public void Reset()
			{
				m_nTarget = 0;
				m_nComplete = 0;
			}
			public void AddTarget()
			{
				m_nTarget += 1;
			}
			public void AddComplete()
			{
				m_nComplete += 1;
			}
			public bool IsTotalComplete()
			{
				if (m_nTarget == m_nComplete)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
	}
}
