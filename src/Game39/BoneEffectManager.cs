/*
 * Passes effect timing points on to game logic: bone wild, target explosion and target depth calls
 * go to the SpecialIconManager found in Start, most others go to the Game39Main singleton, and one
 * method only plays a sound.
 */
using UnityEngine;

namespace Game39
{
	public class BoneEffectManager : MonoBehaviour
	{
		private SpecialIconManager specialIconMgr;

		// Use this for initialization
		void Start()
		{
			// Looked up once by hierarchy path, so methods that use specialIconMgr need Start to
			// have run first.
			specialIconMgr = GameObject.Find("Game39/GameRoot/MainGame").GetComponent<SpecialIconManager>();
		}
		public void BoneWildFinished()
		{
			specialIconMgr.BoneWildFinished();
		}

		public void IconSkullilandFinished()
		{
			Game39Main.GetInstance.BoneSkullilandEffectFinished();
		}

		public void CannonFinished()
		{
			Game39Main.GetInstance.CannonFinished();
		}

		public void CannonOutFinished()
		{
			Game39Main.GetInstance.CannonOutFinished();
		}

		public void CoverOpenSound()
		{
			AudioSource audioSource = SoundManager.GetInstance.PlayOnce(54);
		}
		public void CoverOpenFinished()
		{
			Game39Main.GetInstance.CoverOpenFinished();
		}

		public void CoverCloseFinished()
		{
			Game39Main.GetInstance.CoverCloseFinished();
		}

		public void TargetIconExplosionFinished()
		{
			specialIconMgr.TargetIconExplosionFinished();
		}

		public void SetTargetRandomDepth()
		{
			// The main game sets depth -5 and the free game sets 1; any other game type changes
			// nothing.
			if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.MAIN_GAME)
				specialIconMgr.SetTargetRandomDepth(-5);
			else if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.FREE_GAME)
				specialIconMgr.SetTargetRandomDepth( 1);
				
		}
	}
}
