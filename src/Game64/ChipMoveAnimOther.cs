/*
 * Animates another player's bet: a chip stack, with an optional name label, flies to its bet area
 * by SmoothDamp, then chips and name fade out on separate delays and callbacks. init must run
 * before show so that the transform and OtherPlayerChipMoveAnimMgr are cached. Update moves the
 * object each frame, and once it is within 0.1 units of the target, flyFinished starts both fades
 * together. Only the chip fade's completion recycles the object through the manager; the name fade
 * only reports the bet area and amount to its callback.
 */
using UnityEngine;

namespace Game64 {
	public class ChipMoveAnimOther : MonoBehaviour {
		private OtherPlayerChipMoveAnimMgr mother;
		public ChipsDisplayer chips;
		public LabelDisplayer playerName;
		private Transform trans;
		private Vector3 posTarget;
		private float fSmoothTime = 0.15f;  
		private bool bPlayFly;
		private Vector3 velovity = Vector3.zero;
		private int betAreaIndex;
		private int betMoney;
		private int chipFadeDelay = 10;
		private int playerNameFadeDelay = 10;
		public onFinished chipFadeFinished;
		public onFinished nameFadeFinished;
		private int depth;

		public delegate void onFinished(int betAreaIndex , int betMoney);

		public void init(OtherPlayerChipMoveAnimMgr mother) {
			this.mother = mother;
			trans = gameObject.transform;
		}

		public int getDepth() {
			return depth;
		}

		public void setDepth(int depth) {
			this.depth = depth;
			// The same depth value is passed on to the name label.
			playerName.setDepth(depth);
		}

		void Update() {
			if(bPlayFly) {
				if (Vector3.Distance(trans.position, posTarget) < 0.1f)
				{
					flyFinished();
				}
				trans.position = Vector3.SmoothDamp(trans.position,posTarget,ref velovity, fSmoothTime);
			}
		}

		public void show(int betAreaIndex , string playerName , int betMoney , Vector2 init , Vector2 target , onFinished chipFadeOutFinished , onFinished nameFadeOutFinished) {
			this.betAreaIndex = betAreaIndex;
			this.betMoney = betMoney;

			// A null or empty name hides the label, so only the chips are visible in flight.
			if(!string.IsNullOrEmpty(playerName)) {
				this.playerName.show(playerName);
			} else {
				this.playerName.hide();
			}

			chips.show(betMoney);
			setChipFadeFinished(chipFadeOutFinished);
			setNameFadeFinished(nameFadeOutFinished);

			playFly(init,target);
		}

		public void setAnimValue(float smoothTime,int chipDelay, int playerNameDelay , float chipFadeAlpha , float playerNameFadeAlpha) {
			setSmoothTime(smoothTime);
			setChipFadeDelay(chipDelay);
			setPlayerNameFadeDelay(playerNameDelay);
			setChipFadeAlpha(chipFadeAlpha);
			setPlayerNameFadeAlpha(playerNameFadeAlpha);
		}

		private void setChipFadeFinished(onFinished callBack = null) {
			if(callBack != null) {
				chipFadeFinished = callBack;
			}
		}

		private void setNameFadeFinished(onFinished callBack = null) {
			if(callBack != null) {
				nameFadeFinished = callBack;
			}
		}

		private void playFly(Vector3 init ,Vector3 target) {
			bPlayFly = true;
			trans.position = init;
			posTarget = target;
		}

		/// <summary>
		/// Unlike reset, stop leaves bPlayFly and both displays as they are; it only drops the
		/// callbacks, detaches the displayers' callbacks and recycles.
		/// </summary>
		public void stop() {
			if(chipFadeFinished != null) {
				chipFadeFinished = null;
			}

			if(nameFadeFinished != null) {
				nameFadeFinished = null;
			}

			playerName.removeCallBack();
			chips.removeCallBack();

			recovery();
		}

		public void reset() {
			stop();

			bPlayFly = false;
			playerName.hide();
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

		private void setPlayerNameFadeDelay(int delay) {
			playerNameFadeDelay = delay;
		}

		private void setChipFadeAlpha(float value) {
			chips.setFadeAlpha(value);
		}

		private void setPlayerNameFadeAlpha(float value) {
			playerName.setFadeAlpha(value);
		}

		/// <summary>
		/// Both fades start in the same frame, each with its own delay from setAnimValue (10 by
		/// default).
		/// </summary>
		private void flyFinished() {
			if(bPlayFly) {
				bPlayFly = false;
				chips.fadeOut(chipFadeDelay,onChipFadeOutFinished);
				playerName.fadeOut(playerNameFadeDelay,onNameFadeOutFinished);
			}
		}

		/// <summary>
		/// Recycling is tied to the chip fade; onNameFadeOutFinished never recycles.
		/// </summary>
		private void onChipFadeOutFinished() {
			if(chipFadeFinished != null) {
				chipFadeFinished(betAreaIndex,betMoney);
				chipFadeFinished = null;
			}

			recovery();
		}

		private void onNameFadeOutFinished() {
			if(nameFadeFinished != null) {
				nameFadeFinished(betAreaIndex,betMoney);
				nameFadeFinished = null;
			}
		}

		private void recovery() {
			mother.recovery(gameObject);
		}
	}
}
