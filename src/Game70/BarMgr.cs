/*
 * Coordinates a row of slot reels and their icon animation overlays. Init wires each reel's atlas,
 * index and callbacks. setBarAnswer stores the target icon for each reel and each overlay. run
 * starts the reels one at a time, DelaySpeed seconds apart, through a coroutine, and
 * stopAllBar(false) stops them the same way. Each reel reports its end through finishAni, which
 * calls the registered callback once every reel is idle. showIconAni and closeIconAni swap the
 * reels' center sprites for the overlays and toggle the mask.
 */
using System.Collections;
using Public;
using UnityEngine;

namespace Game70
{
	public class BarMgr : MonoBehaviour
	{
		public void Init(SoundMgr SoundMgr)
		{
			for (int i = 0; i < this.BarUnits.Length; i++)
			{
				this.BarUnits[i].CanRepeatIcon = false;
				this.BarUnits[i].setAtlas(this.BarAtlas);
				this.BarUnits[i].setUnitIndex(i);
				this.BarUnits[i].setAniEndCallBack(new SlotBarUnit.AniEndCallBack(this.finishAni));
				this.BarUnits[i].setIconKindCount(0, 7);
				this.BarUnits[i].setChangeBarTypeCallBack(new SlotBarUnit.ChangeTypeCallBack(this.onBarTypeChange));
			}
			if (this.BarAniUnits != null)
			{
				for (int j = 0; j < this.BarAniUnits.Length; j++)
				{
					this.BarAniUnits[j].init();
				}
			}
			if (this.Mask != null)
			{
				this.Mask.SetActive(false);
			}
			this.SoundMgr = SoundMgr;
		}

		public void setInitIconIndex(int[] IconsIndex)
		{
			for (int i = 0; i < this.BarUnits.Length; i++)
			{
				// IconsIndex needs at least one entry per reel, read by reel position.
				this.BarUnits[i].setInitIconsSpriteIndex(IconsIndex[i]);
			}
		}

		public void run()
		{
			Coroutine coroutine = base.StartCoroutine(this.delayToRunBar());
		}

		private IEnumerator delayToRunBar()
		{
			for (int i = 0; i < this.BarUnits.Length; i++)
			{
				// The wait comes before each start, so even reel 0 waits. Reel n starts (n+1) ×
				// DelaySpeed after run, for example reel 2 at 0.45 s.
				yield return new WaitForSeconds(this.DelaySpeed);
				this.BarUnits[i].run();
			}
			yield break;
		}

		public void setBarAnswer(GameAniFormat.BarFormat format)
		{
			for (int i = 0; i < this.BarUnits.Length; i++)
			{
				this.BarUnits[i].setEndIconsSpriteIndex(new int[]
				{
					format.IconsIndex[i]
				});
			}
			// format.IconsIndex must cover both arrays, because each overlay takes the same
			// position's icon as its reel.
			for (int j = 0; j < this.BarAniUnits.Length; j++)
			{
				this.BarAniUnits[j].BarIconIndex = format.IconsIndex[j];
			}
		}

		public void stopBar(int index)
		{
			// Indices at or above the reel count, and negative ones, are ignored.
			if (this.BarUnits.Length <= index)
			{
				return;
			}
			if (0 <= index)
			{
				this.BarUnits[index].stop();
			}
		}

		public void stopAllBar(bool isRightNow)
		{
			if (isRightNow)
			{
				for (int i = 0; i < this.BarUnits.Length; i++)
				{
					this.BarUnits[i].stop();
				}
			}
			else
			{
				Coroutine coroutine = base.StartCoroutine(this.delayToStopBar());
			}
		}

		private IEnumerator delayToStopBar()
		{
			for (int i = 0; i < this.BarUnits.Length; i++)
			{
				yield return new WaitForSeconds(this.DelaySpeed);
				this.BarUnits[i].stop();
			}
			yield break;
		}

		public void setAniCallBack(BarMgr.AniEndCallBack callback)
		{
			this.CallBack = callback;
		}

		private void finishAni(int UnitIndex)
		{
			// Every reel calls this as it finishes. Only a call that finds all reels idle passes
			// the signal on.
			if (this.checkIsAllAniFinish() && this.CallBack != null)
			{
				this.CallBack();
			}
		}

		public bool checkIsAllAniFinish()
		{
			for (int i = 0; i < this.BarUnits.Length; i++)
			{
				if (!this.BarUnits[i].IsIdle)
				{
					return false;
				}
			}
			return true;
		}

		public bool checkIsAllBarRunning()
		{
			// result starts false, so an empty reel array reports false here. checkIsAllAniFinish
			// returns true for the same array.
			bool result = false;
			for (int i = 0; i < this.BarUnits.Length; i++)
			{
				result = this.BarUnits[i].IsRunning;
				if (!result)
				{
					break;
				}
			}
			return result;
		}

		public bool checkIsAllBarIdle()
		{
			// As above, no reels gives false. The loop stops at the first reel that is not idle.
			bool result = false;
			for (int i = 0; i < this.BarUnits.Length; i++)
			{
				result = this.BarUnits[i].IsIdle;
				if (!result)
				{
					break;
				}
			}
			return result;
		}

		public void showIconAni()
		{
			this.changeBarEnable(true);
			for (int i = 0; i < this.BarAniUnits.Length; i++)
			{
				this.BarAniUnits[i].show();
			}
			if (this.Mask != null)
			{
				this.Mask.SetActive(true);
			}
		}

		public void closeIconAni()
		{
			this.changeBarEnable(false);
			for (int i = 0; i < this.BarAniUnits.Length; i++)
			{
				this.BarAniUnits[i].close();
			}
			if (this.Mask != null)
			{
				this.Mask.SetActive(false);
			}
		}

		private void changeBarEnable(bool isAniBar)
		{
			for (int i = 0; i < this.BarUnits.Length; i++)
			{
				// Overlay mode hides each reel's center sprite and activates the overlay objects,
				// and false reverses both.
				this.BarUnits[i].setCenterSpriteActive(!isAniBar);
			}
			for (int j = 0; j < this.BarAniUnits.Length; j++)
			{
				this.BarAniUnits[j].gameObject.SetActive(isAniBar);
			}
		}

		private void onBarTypeChange(int UnitIndex, SlotBarUnit.BarType type)
		{
			if (type == SlotBarUnit.BarType.SHOCK)
			{
				// Only a change to SHOCK plays a sound. SoundMgr must already have been passed to
				// Init.
				this.SoundMgr.PlaySound(SoundMgr.SoundType.STOP);
			}
		}

		[SerializeField]
		private SlotBarUnit[] BarUnits;

		[SerializeField]
		private BarAniUnit[] BarAniUnits;

		[SerializeField]
		private UIAtlas BarAtlas;

		[SerializeField]
		private GameObject Mask;

		private SoundMgr SoundMgr;

		/// <summary>
		/// Set by setAniCallBack. While it is null, finished reels trigger nothing.
		/// </summary>
		private BarMgr.AniEndCallBack CallBack;

		/// <summary>
		/// Seconds between successive reels starting or stopping.
		/// </summary>
		private float DelaySpeed = 0.15f;

		public delegate void AniEndCallBack();
	}
}
