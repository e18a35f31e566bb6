/*
 * Moves the object along a cubic Bézier curve from a given start point to the local position of
 * the end object over 25 frames, then snaps it to the end and calls a callback once. Play picks
 * control points from an index: 3, 7 and 8 each have their own arc, and every other index shares a
 * default arc. Play also activates the object and sets the start flag. Update then advances one
 * tick per frame. The target is read once in Awake, so moving the end object later does not change
 * the target.
 */
using UnityEngine;

namespace Game39 {
	public class JumpAni : MonoBehaviour {
		private bool m_bStart;
		private Vector2[] m_aryPos;
		private Vector2 m_movePos;
		private int m_iTick;
		public GameObject end;
		private Vector3 endPos;
		public JumpAni.onFinished OnFinished;

		private void Awake() {
			// The end object must be assigned before Awake; going through Vector2 sets the
			// target's z to 0.
			this.endPos = new Vector2(this.end.transform.localPosition.x, this.end.transform.localPosition.y);
		}

		private void Update() {
			if (!this.m_bStart)
				return;
			++this.m_iTick;
			// t = tick / 25: the first frame uses 0.04 and the 25th uses exactly 1, which lands on
			// the last control point.
			this.m_movePos = this.getPointBezier(ref this.m_aryPos, this.m_iTick / 25f);
			this.transform.localPosition = this.m_movePos;
			// After the 25th frame the tick counter and flag are reset before ReadyEnd runs the
			// callback.
			if (this.m_iTick < 25.0)
				return;
			this.m_iTick = 0;
			this.m_bStart = false;
			this.ReadyEnd();
		}

		public Vector2 getPointBezier(ref Vector2[] aryPos, float t) {
			// Power-basis form of the cubic: c = 3(p1 − p0), b = 3(p2 − p1) − c, a = p3 − p0 − c −
			// b, which gives p0 at t = 0 and p3 at t = 1. For x values 0, 10, 20, 30 this yields c
			// = 30 and b = a = 0, so x = 30t.
			float cx = 3f * (aryPos[1].x - aryPos[0].x);
			float bx = 3f * (aryPos[2].x - aryPos[1].x) - cx;
			float ax = aryPos[3].x - aryPos[0].x - cx - bx;
			float cy = 3f * (aryPos[1].y - aryPos[0].y);
			float by = 3f * (aryPos[2].y - aryPos[1].y) - cy;
			float ay = aryPos[3].y - aryPos[0].y - cy - by;
			float tSquared = t * t;
			float tCubed = tSquared * t;
			return new Vector2(ax * tCubed + bx * tSquared + cx * t + aryPos[0].x, ay * tCubed + by * tSquared + cy * t + aryPos[0].y);
		}

		public void Play(Vector3 startPosValue, int index, JumpAni.onFinished finishedCallBark) {
			this.OnFinished = finishedCallBark;
			this.gameObject.SetActive(true);
			Vector3 startPos = startPosValue;
			Vector2 endPos2D = this.endPos;
			// Index 3 gives the tallest arc, with its peak 250 above the start and the two handles
			// 20 either side of a midpoint shifted 5 to the left.
			if (index == 3) {
				Vector2 apex = new Vector2((startPos.x + endPos2D.x) / 2f - 5f, startPos.y + 250f);
				this.m_aryPos = new Vector2[4] { new Vector2(startPos.x, startPos.y), new Vector2(apex.x - 20f, apex.y), new Vector2(apex.x + 20f, apex.y), new Vector2(endPos2D.x, endPos2D.y) };
			} else if (index == 7) {
				Vector2 apex = new Vector2((startPos.x + endPos2D.x) / 2f + 5f, startPos.y + 150f);
				this.m_aryPos = new Vector2[4] { new Vector2(startPos.x, startPos.y), new Vector2(apex.x - 30f, apex.y), new Vector2(apex.x + 25f, apex.y), new Vector2(endPos2D.x, endPos2D.y) };
			} else if (index == 8) {
				// Both handles sit left of the peak, which bends this arc differently from the
				// others.
				Vector2 apex = new Vector2((startPos.x + endPos2D.x) / 2f - 10f, startPos.y + 200f);
				this.m_aryPos = new Vector2[4] { new Vector2(startPos.x, startPos.y), new Vector2(apex.x - 20f, apex.y), new Vector2(apex.x - 40f, apex.y), new Vector2(endPos2D.x, endPos2D.y) };
			} else {
				Vector2 apex = new Vector2((startPos.x + endPos2D.x) / 2f + 5f, startPos.y + 150f);
				this.m_aryPos = new Vector2[4] { new Vector2(startPos.x, startPos.y), new Vector2(apex.x - 50f, apex.y), new Vector2(apex.x + 50f, apex.y), new Vector2(endPos2D.x, endPos2D.y) };
			}
			// Play does not zero m_iTick, so calling it during a jump carries on from the current
			// tick with the new points.
			this.m_bStart = true;
		}

		public void ReadyEnd() {
			// Sets local position from a local-space point, like the local positions set in
			// Update.
			this.transform.localPosition = this.m_aryPos[3];
			JumpAni.onFinished callback = this.OnFinished;
			// Cleared before calling so a later finish cannot repeat the callback.
			this.OnFinished = null;
			if (callback != null)
				callback();
		}

		/// <summary>
		/// Signature of the parameterless callback that ReadyEnd runs once when a jump finishes.
		/// </summary>
		public delegate void onFinished();
	}
}
