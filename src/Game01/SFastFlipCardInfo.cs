/*
 * Value struct that holds a card id, a count and a fade-in flag.
 */
using UnityEngine;

namespace Game01
{
	public struct SFastFlipCardInfo
	{
		public int iCardID;
		public int iCount;
		public bool bFadeIn;
	}
} // namespace Game01
