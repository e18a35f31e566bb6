/*
 * Forwards parameterless calls to the spineMgr of a SpecialIconManager that Start looks up once by
 * a fixed scene path, so no forwarding method may run before Start. PeterWildChange also fires the
 * tWildChange trigger on peter0 and plays sound 24 once.
 */
using Game39;
using UnityEngine;

namespace Game39
{
    public class TreeHouseEffectMgr : MonoBehaviour
	{
		private SpecialIconManager specialIconMgr;

		// Use this for initialization
		private void Start()
		{
			specialIconMgr = GameObject.Find("Game39/GameRoot/MainGame").GetComponent <SpecialIconManager> ();
		}
		
		public void PeterInAniFinished()
		{
			specialIconMgr.spineMgr.PeterInAniFinished ();
		}

		public void PeterWildChange()
		{
			specialIconMgr.spineMgr.peter0.SetTrigger ("tWildChange");
			SoundManager.GetInstance.PlayOnce(24);
		}

		public void WaitTitleAniFinished()
		{
			specialIconMgr.spineMgr.TreeHouseTitleAniFinished ();
		}

		public void WildChangeAniFinished()
		{
			specialIconMgr.spineMgr.WildChangeAniFinished ();
		}

        public void PetetOutAniPlay()
        {
            specialIconMgr.spineMgr.PetetOutAniPlay();
        }
    }
}
