/*
 * Animates one other player's bet: a chip stack and a player name fly from a start point to a bet
 * area and then fade out, each on its own delay. show starts both displayers and the flight.
 * Update eases the position with SmoothDamp, and once the stack is within 0.1 units of the target,
 * flyFinished starts both fades. The chip fade reports through chipFadeFinished. The name fade
 * reports through nameFadeFinished and then hands this object back to the owning
 * OtherPlayerChipMag through recovery.
 */
using UnityEngine;

namespace Game43{
	public class OtherPlayerChipAnim : MonoBehaviour {
		
		public OtherPlayerChipMag mother;
		public Transform trans;
		public ChipsDisplayer chips;
		public LabelDisplayer playerName;

		/// <summary>
		/// SmoothDamp time in seconds; setSmoothTime clamps negative values to 0.
		/// </summary>
		float fSmoothTime = 0.2f;
		/// <summary>
		/// Velocity that SmoothDamp carries between frames; nothing shown here resets it between
		/// flights.
		/// </summary>
		Vector3  velovity= Vector3.zero;

		Vector3 posTarget;
		bool bPlayFly = false;

		int betAreaIndex;
		int betMoney;
		/// <summary>
		/// Both callbacks receive the bet area index and the amount this object was last shown
		/// with.
		/// </summary>
		public delegate void onFinished(int betAreaIndex, int betMoney);
		public onFinished chipFadeFinished;
		public onFinished nameFadeFinished;

		int depth;
		int chipFadeDelay = 0;
		int playerNameFadeDelay = 30;

		public void init(OtherPlayerChipMag mother){
			this.mother = mother;
		}

		public int getDepth(){
			return depth;
		}

		/// <summary>
		/// Only the name label uses this depth, taking depth and depth+1; the chip stack depth is
		/// not changed here.
		/// </summary>
		public void setDepth(int depth){
			this.depth = depth;
			playerName.setDepth (depth);
		}
		void Update () {
			if (bPlayFly == true) {
				// The distance is checked before the move, so the fades start on the frame after
				// arrival. The bPlayFly guard in flyFinished keeps them from starting twice.
				if (Vector3.Distance (trans.position, posTarget) < 0.1f) {
					flyFinished ();
				}
				trans.position =Vector3.SmoothDamp (trans.position, posTarget, ref velovity, fSmoothTime);
			}
		}

		public void show(int betAreaIndex, string playerName, int betMoney,Vector2 init, Vector2 target,onFinished chipFadeOutFinished, onFinished nameFadeOutFinished){
			this.betAreaIndex = betAreaIndex;
			this.betMoney = betMoney;
			this.playerName.show (playerName);
			chips.show (betMoney);
			// A null argument leaves the stored callback unchanged.
			setChipFadeFinished (chipFadeOutFinished);
			setNameFadeFinished(nameFadeOutFinished);
			playFly (init, target);
		}

		public void setAnimValue(float smoothTime, int chipDelay, int playerNameDelay, float chipFadeAlpha, float playerNameFadeAlpha){
			setSmoothTime (smoothTime);
			setChipFadeDelay (chipDelay);
			setPlayerNameFadeDelay (playerNameDelay);
			setChipFadeAlpha (chipFadeAlpha);
			setPlayerNameFadeAlpha (playerNameFadeAlpha);
		}

		void setChipFadeFinished(onFinished callBack = null){
			if (callBack != null)
				chipFadeFinished = callBack;
		}

		void setNameFadeFinished(onFinished callBack = null){
			if (callBack != null)
				nameFadeFinished = callBack;
		}
			
		void playFly(Vector3 init,Vector3 target){
			bPlayFly =  true;
			trans.position = init;
			posTarget = target;
		}

		/// <summary>
		/// Clears the callbacks here and in both displayers so no completion can fire, then returns
		/// the object to the pool without hiding it; reset adds the hiding.
		/// </summary>
		public void stop(){
			if (chipFadeFinished != null)
				chipFadeFinished = null;
			if (nameFadeFinished != null)
				nameFadeFinished = null;
			playerName.removeCallBack ();
			chips.removeCallBack ();
			recovery ();
		}

		public void reset(){
			stop ();
			bPlayFly = false;
			playerName.hide ();
			chips.hide ();
		}

		void setSmoothTime(float smoothTime){
			if (smoothTime < 0)
				smoothTime = 0;
			fSmoothTime = smoothTime;
		}

		public void setChipFadeDelay(int delay ){
			chipFadeDelay = delay;
		}

		public void setPlayerNameFadeDelay(int delay){
			playerNameFadeDelay = delay;
		}

		public void setChipFadeAlpha(float value){
			chips.setFadeAlpha (value);
		}

		public void setPlayerNameFadeAlpha(float value){
			playerName.setFadeAlpha (value);
		}
		//从init移动到target点结束-->chip和名字开始fadeout
		public void flyFinished(){

			if (bPlayFly) {
				bPlayFly = false;
				chips.fadeOut (chipFadeDelay, onChipFadeOutFinished);
				playerName.fadeOut (playerNameFadeDelay, onNameFadeOutFinished);
			}
		}

		/// <summary>
		/// Raises the chip fade out finished event.
		/// </summary>
		void onChipFadeOutFinished(){
			if (chipFadeFinished != null) {
				chipFadeFinished (betAreaIndex, betMoney);
				chipFadeFinished = null;
			}
		}

		void onNameFadeOutFinished(){
			if (nameFadeFinished != null) {
				nameFadeFinished (betAreaIndex, betMoney);
				nameFadeFinished = null;
			}
			// The object is recycled when the name fade ends, even if the chip fade is still
			// running.
			recovery ();
		}

		void recovery(){
			mother.recovery (gameObject);
		}
	}
}
