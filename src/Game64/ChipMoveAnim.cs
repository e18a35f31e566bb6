/*
 * Flies one bet's chip stack from a start point to a target with Vector3.SmoothDamp, then fades it
 * out and hands the object back to its SelfChipMoveAnimMgr. init must run first, because Update,
 * show and recovery rely on the cached transform and manager. show stores the bet, shows the
 * chips, keeps the callback and starts the flight. Update steers the stack each frame until it is
 * within 0.1 units; flyFinished then starts the chip fade, and onChipFadeOutFinished reports the
 * bet area and amount once before recycling. stop ends the animation at any stage: it drops the
 * callback, hides the chips and recycles at once.
 */
using UnityEngine;

namespace Game64 {
	public class ChipMoveAnim : MonoBehaviour {
		private SelfChipMoveAnimMgr mother;
		public ChipsDisplayer chips;
		private Transform trans;
		private Vector3 posTarget;
		private float fSmoothTime = 0.15f;
		private bool bPlayFly;
		private Vector3 velovity = Vector3.zero;
		private int betAreaIndex;
		private int betMoney;
		private int chipFadeDelay = 10;
		public onFinished chipFadeFinished;
		private int depth;

		public delegate void onFinished(int betAreaIndex , int betMoney);

		public void init(SelfChipMoveAnimMgr mother) {
			this.mother = mother;
			trans = gameObject.transform;
		}

		public int getDepth() {
			return depth;
		}

		public void setDepth(int depth) {
			this.depth = depth;
		}

		void Update() {
			if(bPlayFly) {
				// Arrival is tested before this frame's move, so one more SmoothDamp step still
				// runs after flyFinished has cleared bPlayFly.
				if (Vector3.Distance(trans.position, posTarget) < 0.1f)
				{
					flyFinished();
				}
				
				trans.position = Vector3.SmoothDamp(trans.position,posTarget,ref velovity, fSmoothTime);
			}
		}

		public void show(int betAreaIndex , int betMoney , Vector2 init , Vector2 target, onFinished chipFadeOutFinished) {
			this.betAreaIndex = betAreaIndex;
			this.betMoney = betMoney;

			chips.show(betMoney);
			setChipFadeFinished(chipFadeOutFinished);

			playFly(init,target);
		}

		public void setAnimValue(float smoothTime,int chipDelay,float chipFadeAlpha) {
			setSmoothTime(smoothTime);
			setChipFadeDelay(chipDelay);
			setChipFadeAlpha(chipFadeAlpha);
		}

		/// <summary>
		/// A null callback leaves the stored one in place; stop and onChipFadeOutFinished are what
		/// clear it.
		/// </summary>
		private void setChipFadeFinished(onFinished callBack = null) {
			if(callBack != null) {
				chipFadeFinished = callBack;
			}
		}

		private void playFly(Vector3 init ,Vector3 target) {
			bPlayFly = true;
			trans.position = init;
			posTarget = target;
		}

		public void stop() {
			if(chipFadeFinished != null) {
				chipFadeFinished = null;
			}

			bPlayFly = false;
			chips.hide();
			chips.removeCallBack();

			recovery();
		}

		public void reset() {
			stop();
			chips.hide();
		}

		public void setSmoothTime(float smoothTime) {
			if(smoothTime < 0) {
				smoothTime = 0;
			}
			fSmoothTime = smoothTime;
		}

		private void setChipFadeDelay(int delay) {
			chipFadeDelay = delay;
		}

		private void setChipFadeAlpha(float value) {
			chips.setFadeAlpha(value);
		}

		private void flyFinished() {
			if(bPlayFly) {
				bPlayFly = false;
				chips.fadeOut(chipFadeDelay,onChipFadeOutFinished);
			}
		}

		private void onChipFadeOutFinished() {
			if(chipFadeFinished != null) {
				chipFadeFinished(betAreaIndex,betMoney);
				chipFadeFinished = null;
			}

			bPlayFly = false;

			recovery();
		}

		private void recovery() {
			mother.recovery(gameObject);
		}
	}
}
