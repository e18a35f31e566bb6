/*
 * Flies a sprite from its start toward CenterPoint while spinning it for RunTime frames, then
 * snaps it back unrotated and goes idle. Awake hides the sprite and fixes the speed;
 * StartAnim_State1 starts a run, and Reset cancels it.
 */
using UnityEngine;

namespace Evrolia {
	public class BonusAniUnit : MonoBehaviour {

		public enum STATE {
			IDLE,
			StartAnim_State1
		}

		public Transform CenterPoint;

		public float RotateSpeed_Grids;

		private int TimeCount;

		private float Speed;

		public int RunTime;

		private UISprite UI_MySprite;

		public STATE m_State;

		private Vector3 OriginalPos = new Vector3(0f, 0f, 0f);

		private void Awake() {
			OriginalPos = base.transform.localPosition;
			// Units per frame, so the distance from the local origin is covered in RunTime frames;
			// 300 units with RunTime 30 gives 10.
			Speed = Vector3.Distance(base.transform.localPosition, Vector3.zero) / (float)RunTime;
			CenterPoint.transform.localPosition = new Vector3(0f, 0f, 0f);
			UI_MySprite = GetComponent<UISprite>();
			UI_MySprite.alpha = 0f;
		}

		private void Update() {
			switch (m_State) {
				case STATE.IDLE:
					break;
				case STATE.StartAnim_State1:
					TimeCount++;
					if (TimeCount <= RunTime+1) {
						base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, CenterPoint.transform.localPosition, Speed);
						base.transform.Rotate(0f,0,RotateSpeed_Grids);
					}
					else {
						TimeCount = 0;
						base.transform.localPosition = OriginalPos;
						base.transform.eulerAngles = new Vector3(0f, 0f, 0f);
						m_State = STATE.IDLE;
					}
					break;
			}
		}

		public void StartAnim_State1() {
			TimeCount = 0;
			m_State = STATE.StartAnim_State1;
		}

		public void SettAnim_IDLE() {
			TimeCount = 0;
			m_State = STATE.IDLE;
		}

		public void Reset() {
			TimeCount = 0;
			base.transform.localPosition = OriginalPos;
			base.transform.eulerAngles = new Vector3(0f, 0f, 0f);
			m_State = STATE.IDLE;
		}

		public void SetAlpha(float alpha) {
			UI_MySprite.alpha = alpha;
		}
	}
}
