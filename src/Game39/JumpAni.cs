using UnityEngine;

namespace Game39 {
	/// <summary>
	/// Moves an object along a cubic Bezier curve to the end object's local position in 25 frames,
	/// then calls back once.
	/// </summary>
	public class JumpAni : MonoBehaviour {
		private bool m_bStart;
		private Vector2[] m_aryPos;
		private Vector2 m_movePos;
		private int m_iTick;
		public GameObject end;
		private Vector3 endPos;
		public JumpAni.onFinished OnFinished;

		private void Awake() {
			// The end point is read only once at Awake, so moving the end object later has no
			// effect.
			this.endPos = (Vector3)new Vector2(this.end.transform.localPosition.x, this.end.transform.localPosition.y);
		}

		private void Update() {
			if (!this.m_bStart)
				return;
			++this.m_iTick;
			// t goes 0.04, 0.08 ... 1.0, so the first drawn frame is already past the start point.
			this.m_movePos = this.getPointBezier(ref this.m_aryPos, (float)this.m_iTick / 25f);
			this.transform.localPosition = (Vector3)this.m_movePos;
			if ((double)this.m_iTick < 25.0)
				return;
			this.m_iTick = 0;
			this.m_bStart = false;
			this.ReadyEnd();
		}

		public Vector2 getPointBezier(ref Vector2[] aryPos, float t) {
			// Polynomial form of the cubic Bezier: c, b and a for x, then for y, evaluated as a t³
			// + b t² + c t + p0.
			float num1 = 3f * (aryPos[1].x - aryPos[0].x);
			float num2 = 3f * (aryPos[2].x - aryPos[1].x) - num1;
			float num3 = aryPos[3].x - aryPos[0].x - num1 - num2;
			float num4 = 3f * (aryPos[1].y - aryPos[0].y);
			float num5 = 3f * (aryPos[2].y - aryPos[1].y) - num4;
			float num6 = aryPos[3].y - aryPos[0].y - num4 - num5;
			float num7 = t * t;
			float num8 = num7 * t;
			return new Vector2(num3 * num8 + num2 * num7 + num1 * t + aryPos[0].x, num6 * num8 + num5 * num7 + num4 * t + aryPos[0].y);
		}

		public void Play(Vector3 startPosValue, int index, JumpAni.onFinished finishedCallBark) {
			this.OnFinished = finishedCallBark;
			this.gameObject.SetActive(true);
			Vector3 vector3_1 = startPosValue;
			Vector2 vector3_2 = (Vector2)this.endPos;
			Vector2 zero = Vector2.zero;
			// Start slots 3, 7 and 8 get their own arcs; others use a rise of 150 with handles 50
			// either side of the midpoint.
			if (index == 3) {
				Vector2 vector2 = new Vector2((vector3_1.x + vector3_2.x) / 2f - 5f, vector3_1.y + 250f);
				this.m_aryPos = new Vector2[4] { new Vector2(vector3_1.x, vector3_1.y), new Vector2(vector2.x - 20f, vector2.y), new Vector2(vector2.x + 20f, vector2.y), new Vector2(vector3_2.x, vector3_2.y) };
			} else if (index == 7) {
				Vector2 vector2 = new Vector2((vector3_1.x + vector3_2.x) / 2f + 5f, vector3_1.y + 150f);
				this.m_aryPos = new Vector2[4] { new Vector2(vector3_1.x, vector3_1.y), new Vector2(vector2.x - 30f, vector2.y), new Vector2(vector2.x + 25f, vector2.y), new Vector2(vector3_2.x, vector3_2.y) };
			} else if (index == 8) {
				Vector2 vector2 = new Vector2((vector3_1.x + vector3_2.x) / 2f - 10f, vector3_1.y + 200f);
				this.m_aryPos = new Vector2[4] { new Vector2(vector3_1.x, vector3_1.y), new Vector2(vector2.x - 20f, vector2.y), new Vector2(vector2.x - 40f, vector2.y), new Vector2(vector3_2.x, vector3_2.y) };
			} else {
				Vector2 vector2 = new Vector2((vector3_1.x + vector3_2.x) / 2f + 5f, vector3_1.y + 150f);
				this.m_aryPos = new Vector2[4] { new Vector2(vector3_1.x, vector3_1.y), new Vector2(vector2.x - 50f, vector2.y), new Vector2(vector2.x + 50f, vector2.y), new Vector2(vector3_2.x, vector3_2.y) };
			}
			this.m_bStart = true;
		}

		public void ReadyEnd() {
			Vector2 vector2 = this.m_aryPos[3];
			// Sets local position from a local-space point, like the local positions set in
			// Update.
			this.transform.localPosition = (Vector3)vector2;
			JumpAni.onFinished callback = this.OnFinished;
			// Cleared before calling so a later finish cannot repeat the callback.
			this.OnFinished = (JumpAni.onFinished)null;
			if (callback != null)
				callback();
		}

		public delegate void onFinished();
	}
}
