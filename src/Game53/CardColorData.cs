/*
 * Serializable record of a card ID, -1 until set, and its list of color values.
 */
using System;
using System.Collections.Generic;
namespace Game53
{
	[Serializable]
	public class CardColorData
	{
		public int m_iCardID = -1;
		public List<int> m_iCardColor = new List<int>();
	}
}
