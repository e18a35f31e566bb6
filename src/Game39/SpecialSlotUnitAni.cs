/*
 * Scales its GameObject between 0.7 and 1 in steps of 0.1 through GridStatus, which advances only
 * when a caller invokes SlotUpdate. Play grows the scale to 1, Stop shrinks it to 0.7, and status
 * 3 resets the scale on every later update.
 */
using UnityEngine;

namespace Game39
{
	public class SpecialSlotUnitAni : MonoBehaviour
	{
		public int GridStatus = 0; // 0：none　1：playing   2：stoping　3：stop

		private float currentSizeX = 0;
		private float currentSizeY = 0;

		// スケールを調整するのに使用
		private Vector3 frame0Size = new Vector3(0, 0, 0);

		private float addSize {get; set;}
		private float subtractSize {get; set;}
		private float minSize {get; set;}

		public SpecialSlotUnitAni()
		{
			addSize = 0.1f;
			subtractSize = 0.1f;
			minSize = 0.7f;
		}

		public void SlotUpdate()
		{
			// The end check runs before the step, so the status returns to 0 one call after both
			// sizes reach 1. Starting from 0.7, that takes about three growing calls plus one
			// more.
			if(GridStatus == 1)
			{
				if (currentSizeX >= 1 && currentSizeY >= 1) {
					GridStatus = 0;
				}

				if(currentSizeX + addSize < 1)
				{
					currentSizeX += addSize;
				}
				else
				{
					currentSizeX = 1;
				}

				if(currentSizeY + addSize < 1)
				{
					currentSizeY += addSize;
				}
				else
				{
					currentSizeY = 1;
				}

				SetSize();
			}
			else if(GridStatus == 2)
			{
				// Shrinking works the same way: once both sizes are at minSize, the next call sets
				// status 3, and every call after that runs SpecialIconReset.
				if (currentSizeX <= minSize && currentSizeY <= minSize) {
					GridStatus = 3;
				}

				if(currentSizeX - subtractSize >= minSize)
				{
					currentSizeX -= subtractSize;
				}
				else
				{
					currentSizeX = minSize;
				}

				if(currentSizeY - subtractSize >= minSize)
				{
					currentSizeY -= subtractSize;
				}
				else
				{
					currentSizeY = minSize;
				}

				SetSize();
			}
			else if(GridStatus == 3)
			{
				SpecialIconReset();
			}
		}

		public void Play()
		{
			currentSizeX = minSize;
			currentSizeY = minSize;
			// Play, ShowBigIcon and Stop only store sizes, and the transform changes on the next
			// SlotUpdate. ShowBigIcon touches neither GridStatus nor the transform.
			frame0Size.x = currentSizeX;
			frame0Size.y = currentSizeY;

			GridStatus = 1;
		}

		public void ShowBigIcon()
		{
			currentSizeX = 1;
			currentSizeY = 1;
			frame0Size.x = currentSizeX;
			frame0Size.y = currentSizeY;
		}

		public void Stop()
		{
			currentSizeX = 1;
			currentSizeY = 1;
			frame0Size.x = currentSizeX;
			frame0Size.y = currentSizeY;

			GridStatus = 2;
		}

		private void SetSize()
		{
			frame0Size.x = currentSizeX;
			frame0Size.y = currentSizeY;

			// The z scale stays 0, because frame0Size starts with z 0 and only x and y are ever
			// written.
			gameObject.transform.localScale = frame0Size;
		}

		// 初期化
		public void SpecialIconReset()
		{
			currentSizeX = minSize;
			currentSizeY = minSize;
			frame0Size.x = currentSizeX;
			frame0Size.y = currentSizeY;

			gameObject.transform.localScale = frame0Size;
		}
	}
}
