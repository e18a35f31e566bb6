/*
 * Slides this object from a given start position to a fixed local destination over a set number of
 * frames, then calls UnitAnimOver on its CubeIntoBonusMgr. SetUnitAnim must run before StartAnim,
 * because it caches the transform and the per-frame speed. StartAnim waits one frame before
 * moving.
 */
using UnityEngine;

namespace Game22
{
	public class CubeIntoBonusUnit : MonoBehaviour
	{
		public CubeIntoBonusMgr m_Parent;

		private Transform m_Self;

		private int m_iAnimState;

		private int m_iTimer;

		private int m_AnimTime;

		private float m_AnimSpeed;

		public Transform m_TargetPos;

		/// <summary>
		/// Destination in local space; it starts at Vector3.zero, the parent's origin.
		/// </summary>
		private Vector3 m_TargetPosVec = Vector3.zero;

		private Vector3 DistanceVec3 = Vector3.zero;

		private float Magnitude;

		private void Update()
		{
			if (this.m_iAnimState == 0)
			{
				return;
			}
			if (this.m_iAnimState == 1)
			{
				// The first frame only counts; movement begins on the following frame.
				if (this.m_iTimer == 1)
				{
					this.m_iTimer = 0;
					this.m_iAnimState = 2;
				}
				else
				{
					this.m_iTimer++;
				}
			}
			else if (this.m_iAnimState == 2)
			{
				if (this.m_iTimer >= this.m_AnimTime)
				{
					// Snaps exactly onto the destination before notifying the parent, so rounding
					// in the speed leaves no gap.
					this.m_Self.localPosition = this.m_TargetPosVec;
					this.m_Parent.UnitAnimOver();
					this.m_iTimer = 0;
					this.m_iAnimState = 0;
				}
				else
				{
					this.m_Self.localPosition = this.MoveTowards(this.m_Self.localPosition, this.m_TargetPosVec, this.m_AnimSpeed);
					this.m_iTimer++;
				}
			}
		}

		public void SetUnitAnim(Vector3 _SetPos, int _AnimTime, CubeIntoBonusMgr _Parant)
		{
			this.m_Self = base.transform;
			this.m_Self.localPosition = _SetPos;
			this.m_Parent = _Parant;
			this.m_AnimTime = _AnimTime;
			// Speed is distance over frames: starting at (0,2,0) with 40 frames gives 0.05 per
			// frame.
			this.m_AnimSpeed = Vector3.Distance(this.m_Self.localPosition, this.m_TargetPosVec) / (float)this.m_AnimTime;
		}

		public void StartAnim()
		{
			this.m_iAnimState = 1;
			this.m_iTimer = 0;
		}

		public Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			this.DistanceVec3 = target - current;
			this.Magnitude = this.DistanceVec3.magnitude;
			if (this.Magnitude <= maxDistanceDelta || this.Magnitude == 0f)
			{
				return target;
			}
			return current + this.DistanceVec3 / this.Magnitude * maxDistanceDelta;
		}
	}
}
