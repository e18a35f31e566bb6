/*
 * Slides an object along local x to targetPosX at 200 units per frame. Init records the start
 * position. AniPlay moves a Right dragon toward smaller x (state 1) and a Left one toward larger x
 * (state 2). On arrival, Ani1Stop writes the exact target and ends the run, and Reset puts the
 * object back at the recorded start.
 */
using UnityEngine;

namespace Game05
{
	public class PKDragon : MonoBehaviour
	{
		public enum DragonDirectionState
		{
			Left,
			Right
		}

		public PKDragon.DragonDirectionState currentDragonDirection = PKDragon.DragonDirectionState.Right;

		private int currentAniState;

		private float currentPosX;

		public float targetPosX;

		private Vector3 textPos = new Vector3(0f, 0f, 0f);

		private Vector3 resetPos = new Vector3(0f, 0f, 0f);

		private bool isUpdate;

		[HideInInspector]
		public bool isAnimationPlay;

		private float speed = 200f;

		public void Init()
		{
			this.textPos = base.gameObject.transform.localPosition;
			this.resetPos = this.textPos;
		}

		private void Update()
		{
			if (!this.isAnimationPlay)
			{
				return;
			}
			switch (this.currentAniState)
			{
			case 0:
				return;
			case 1:
				// From x 700 toward target 0 the positions are 500, 300, 100, then 0 on the fourth
				// frame, since 100 - 200 is not above 0.
				if (this.currentPosX - this.speed > this.targetPosX)
				{
					this.currentPosX -= this.speed;
				}
				else
				{
					this.currentPosX = this.targetPosX;
					// Cleared so the following fixPositioning skips; Ani1Stop already wrote the
					// exact target.
					this.isUpdate = false;
					this.Ani1Stop();
				}
				this.fixPositioning();
				break;
			case 2:
				if (this.currentPosX + this.speed < this.targetPosX)
				{
					this.currentPosX += this.speed;
				}
				else
				{
					this.currentPosX = this.targetPosX;
					this.isUpdate = false;
					this.Ani1Stop();
				}
				this.fixPositioning();
				break;
			}
		}

		private void fixPositioning()
		{
			if (!this.isUpdate)
			{
				return;
			}
			this.textPos.x = this.currentPosX;
			base.gameObject.transform.localPosition = this.textPos;
		}

		public void AniPlay()
		{
			if (this.currentDragonDirection == PKDragon.DragonDirectionState.Right)
			{
				this.currentAniState = 1;
			}
			else
			{
				this.currentAniState = 2;
			}
			this.isAnimationPlay = true;
			// Starts from textPos, the last written position; after a finished run that is the
			// target, so a replay without Reset stops on its first frame.
			this.currentPosX = this.textPos.x;
			this.isUpdate = true;
		}

		public void Ani1Stop()
		{
			this.textPos.x = this.currentPosX;
			base.gameObject.transform.localPosition = this.textPos;
			this.currentAniState = 0;
			this.isUpdate = false;
			this.isAnimationPlay = false;
		}

		public void Reset()
		{
			this.textPos = this.resetPos;
			base.gameObject.transform.localPosition = this.textPos;
			this.isUpdate = false;
			this.isAnimationPlay = false;
		}
	}
}
