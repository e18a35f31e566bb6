/*
 * Relays effect timing to game logic: the bonus wild finish goes to the SpecialIconManager found
 * in Start, and door, totem and cloud events go to the Game39Main singleton.
 */
using UnityEngine;

namespace Game39
{
	public class IndianaEffectManager : MonoBehaviour
	{
		private SpecialIconManager specialIconMgr;

		// Use this for initialization
		void Start()
		{
			specialIconMgr = GameObject.Find("Game39/GameRoot/MainGame").GetComponent<SpecialIconManager>();
		}

		public void IndianbonusWildFinished()
		{
			specialIconMgr.IndianbonusWildFinished();
		}

		public void OpenDoor()
		{
			// Opening the door both starts the horizontal slot spin and begins a looping sound.
			Game39Main.GetInstance.HorizontalSlotSpinStart();
			SoundManager.GetInstance.PlayLoop(
			SoundManager.GetInstance.GetSound(12), 10);
		}

		public void IconCloudIsPaly()
		{
			Game39Main.GetInstance.IconCloudIsPaly(true);
		}
		public void TotemInFinish()
		{
			Game39Main.GetInstance.TotemInFinished();
		}

		public void TotemOutFinish()
		{
			Game39Main.GetInstance.SetTotemOutState();		
		}

		public void IconCloudFinish()
		{
			Game39Main.GetInstance.SetIconCloudState();
		}
		
	}
}
