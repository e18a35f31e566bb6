/*
 * Eases the object's local Z rotation from its current angle to a target over 25 frames with
 * SmoothStep, then plays a sound and stops; Reset snaps the angle to zero without easing.
 */
using UnityEngine;

namespace Game39
{
	public class CannonMove : MonoBehaviour
	{
		private float duration = 25.0f;

		private float time = 0.0f;
		private float clamp = 0.0f;

		private float currentRotation = 0.0f;
		private Vector3 rotationTemp = new Vector3(0, 0, 0);

		private int currentAniState = 0;
		[HideInInspector]
		public bool isAnimationPlay = false;

		private float startPos = 0.0f;
		private float endPos = 0.0f;

		void Update()
		{
			if (isAnimationPlay)
			{
				switch (currentAniState)
				{
					case 0:
						return;
					case 1:
						{
							// This check runs before the step, so Stop runs on the frame after the
							// target angle is reached.
							if (currentRotation == endPos)
							{
								Stop();
							}

							time += 1;

							// time counts frames, not seconds: frame 5 of 25 gives clamp 0.2, and
							// from frame 25 on the angle stays at endPos.
							clamp = Mathf.Clamp01(time / duration);
							currentRotation = Mathf.SmoothStep(startPos, endPos, clamp);

							fixSize();
						}
						break;
				}

			}
		}
		private void fixSize()
		{
			rotationTemp.z = currentRotation;
			gameObject.transform.localRotation = Quaternion.Euler(rotationTemp);
		}

		public void AniPlay(float end)
		{
			time = 0.0f;
			clamp = 0.0f;

			startPos = currentRotation;
			endPos = end;

			// An unchanged target starts nothing, so no stop sound plays.
			if (startPos != endPos)
			{
				currentAniState = 1;
				isAnimationPlay = true;
			}
		}
		public bool GetAniState()
		{
			return isAnimationPlay;
		}
		public void Stop()
		{
			isAnimationPlay = false;
			currentAniState = 0;

			AudioSource sound = SoundManager.GetInstance.PlayOnce(71);
		}

		public void Reset()
		{
			currentRotation = 0.0f;
			fixSize();
		}
	}
}
