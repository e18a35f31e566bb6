/*
 * Serializable struct that groups a client type number, a sound index and an effect GameObject.
 */
using UnityEngine;

namespace Elmetra
{
	[System.Serializable]
	public struct FestivalData
	{
		public int m_iClientTypeNum;
		public int m_iSoundIndex;
		public GameObject m_Effect;
	}
} // namespace Elmetra
