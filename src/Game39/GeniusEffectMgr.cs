/*
 * Forwards animation progress calls to the spine manager of the SpecialIconManager found in Start;
 * both stay calls report the same genius finish.
 */
using UnityEngine;

namespace Game39
{
	public class GeniusEffectMgr : MonoBehaviour
	{
		private SpecialIconManager specialIconMgr;

		// Use this for initialization
		void Start()
		{
			// Looked up once, so a forwarding call made before Start runs hits a null reference.
			specialIconMgr = GameObject.Find("Game39/GameRoot/MainGame").GetComponent<SpecialIconManager>();
		}

		public void WaitExpandingTitleAniFinished()
		{
			specialIconMgr.spineMgr.ExpandingTitleAniFinished();
		}
		public void WaitElfIngameStay()
		{
			specialIconMgr.spineMgr.GeniusAniFinished();
		}
		public void WaitElfSlotStay()
		{
			specialIconMgr.spineMgr.GeniusAniFinished();
		}
		public void GeniusChangeWild()
		{
			specialIconMgr.spineMgr.GeniusChangeWild();
		}
		public void WaitElfSlotOut()
		{
			specialIconMgr.spineMgr.GeniusSlotOutFinished();
		}
		public void GeniusFinished()
		{

		}
	}
}
