/*
 * Spins its object about local z by speed degrees every frame while isAnimationPlay is set;
 * RayAniPlay turns the spin on or off, and the angle is kept between runs.
 */
using UnityEngine;

namespace Game05
{
	public class RayAni : MonoBehaviour
	{
		private float currentAnglesZ;

		public float speed = 0.1f;

		[HideInInspector]
		public bool isAnimationPlay;

		private Vector3 rotate = Vector3.zero;

		private void Update()
		{
			if (!this.isAnimationPlay)
			{
				return;
			}
			this.currentAnglesZ += this.speed;
			this.rotate.z = this.currentAnglesZ;
			base.gameObject.transform.localEulerAngles = this.rotate;
		}

		public void RayAniPlay(bool isPlay)
		{
			this.isAnimationPlay = isPlay;
		}
	}
}
