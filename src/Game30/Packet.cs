/*
 * Packet data: an integer id plus a list of integer values.
 */
using System.Collections.Generic;

namespace Game30
{
	public class Packet
	{
		public int m_iId;
		public List<int> aValue = new List<int>();

        public void cPacket()
		{

		}
	}
}
