/*
 * Relays the victory animation's events to AwardMgr. Each event calls the matching AwardMgr method
 * when one is assigned.
 */
using UnityEngine;

namespace Dralano
{
	public class BossVictoryEvent : MonoBehaviour
	{
		public AwardMgr m_AwardMgr;

		public void onShowNumber()
		{
			if (m_AwardMgr != null)
				m_AwardMgr.onBossVictoryShowNumber();
		}

		public void onFadeNumber()
		{
			if (m_AwardMgr != null)
				m_AwardMgr.onBossVictoryFadeNumber();
		}

		public void onEndAniFinished()
		{
			if (m_AwardMgr != null)
				m_AwardMgr.onBossVictoryEndAniFinished();
		}
	}
}
