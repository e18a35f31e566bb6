/*
 * Draws a bet as a vertical stack of chip sprites and can fade the whole stack out, one alpha step
 * per frame, after an optional frame delay. show clears the fade state, makes the widget opaque
 * and calls setChip, which splits the amount into 10000/5000/1000/500 chips and hands their order
 * to drawChip. drawChip reuses the sprites it made before and creates more only when the stack is
 * taller than ever. fadeOut arms the per-frame Update loop, which calls and then clears the
 * callback once the widget alpha reaches zero.
 */
using Game43;
using UnityEngine;
using System.Collections.Generic;


namespace Game43{
	public class ChipsDisplayer : MonoBehaviour {
		public GameObject prefabChipSprite;


		public UIWidget widget;
		/// <summary>
		/// Chips per denomination: index 0 holds the 500 chips and index 3 the 10000 chips.
		/// </summary>
		int[] chipCounts = new int[4]{ 0, 0, 0, 0};
		/// <summary>
		/// Denomination index of each chip, from the bottom of the stack to the top.
		/// </summary>
		List<int> listChipOrder = new List<int>();
		/// <summary>
		/// Every sprite created so far; the list never shrinks, and unused sprites are hidden by
		/// setting their alpha to 0.
		/// </summary>
		List<UISprite> listSprChips = new List<UISprite>();
		int totalMoney;
		/// <summary>
		/// How many sprites the last drawChip made visible, used to hide the leftovers when the
		/// next stack is shorter.
		/// </summary>
		int currentShowCount = 0;

		int i;
		int j;

		bool bPlay = false;
		bool bPlayFadeOut = false;
		int delayTimeCount;
		int delayTime = 0;
		int fadeOutTime = 0;
		float fadeAlpha = 0.15f;
		public delegate void onFinished();
		public onFinished onFadeOutFinished;

		public void setFadeAlpha(float value){
			fadeAlpha = value;
		}

		void Update(){
			if (bPlay == false)
				return;

			delayTimeCount++;
			// delayTimeCount starts at 0 and is incremented first, so a delayTime of 0 never
			// matches here; the zero-delay case relies on fadeOut setting bPlayFadeOut directly.
			if (delayTimeCount == delayTime) {
				bPlayFadeOut = true;
			}

			if (bPlayFadeOut)
				updateFadeOut();
		}

		public void show(int betMoney){
			reset ();
			setAlpha (1);
			setChip (betMoney);
		}

		public void hide(){
			reset ();
			setAlpha (0);
		}

		public void hideAll(){
			i = 0;
			while (i<listSprChips.Count) 
			{
				listSprChips [i].alpha = 0;
				i += 1;
			}
				
		}

		void reset(){
			bPlay = false;
			bPlayFadeOut = false;
			fadeOutTime = 0;
			delayTimeCount = 0;
			removeCallBack ();
		}

		/// <summary>
		/// A non-positive delayTick starts fading on the next frame. A null callback leaves any
		/// stored callback in place.
		/// </summary>
		public void fadeOut(int delayTick,onFinished onFadeOutFinished){
			bPlay = true;
			if (delayTick > 0) {
				delayTime = delayTick;
			} else
				bPlayFadeOut = true;
			if (onFadeOutFinished != null)
				this.onFadeOutFinished = onFadeOutFinished;
		}

		public void removeCallBack(){
			if (onFadeOutFinished != null)
				onFadeOutFinished = null;
		}

		/// <summary>
		/// fadeOutTime goes back to 0 each time it reaches 1, so one fade step happens every frame.
		/// </summary>
		void updateFadeOut(){
			fadeOutTime++;
			if (fadeOutTime == 1) {
				fadeOutTime = 0;
				if (isAlphaZero ()) {
					fadeOutFinished ();
				} else {
					// With fadeAlpha 0.15, alpha goes 1, 0.85, 0.70 … 0.10 and then clamps to 0 on
					// the seventh step; the next frame reports the fade as finished.
					addAlpha (-fadeAlpha);
				}
			}
		}

		 
		bool isAlphaZero(){
			if (widget.alpha == 0) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// The callback is cleared after it runs, so it fires at most once per fadeOut.
		/// </summary>
		void fadeOutFinished(){
			bPlayFadeOut = false;
			if (onFadeOutFinished != null) {
				onFadeOutFinished ();
				onFadeOutFinished = null;
			}
		}

		void addAlpha(float add){
			widget.alpha += add;
			if (widget.alpha >= 1) {
				widget.alpha = 1;
			}
			if (widget.alpha <= 0) {
				widget.alpha = 0;
			}
		}

		void setAlpha(float alpha){
			widget.alpha = alpha;
		}

		/// <summary>
		/// value is counted in units of 500. For example, 23 gives 11500, which is one 10000 chip,
		/// one 1000 chip and one 500 chip. Negative input gives no chips.
		/// </summary>
		public void setChip(int value){//500人民币单位
			if (value <= 0)
				value = 0;
			listChipOrder.Clear ();
			totalMoney = value * 500;

			//先显示10000筹码
			chipCounts [3] = totalMoney / 10000;
			totalMoney -= chipCounts [3] * 10000;
			//在显示5000筹码
			chipCounts [2] = totalMoney / 5000;
			totalMoney -= chipCounts [2] * 5000;
			//在显示1000筹码
			chipCounts [1] = totalMoney / 1000;
			totalMoney -= chipCounts [1] * 1000;
			//在显示500筹码
			chipCounts [0] = totalMoney / 500;
			totalMoney -= chipCounts [0] * 500;
				
			//排序
			for (i = 3; i >= 0; i--) {
				for (j = 0; j < chipCounts [i]; j++) {
					listChipOrder.Add (i);
				}
			}
				
			drawChip ();

		}


		void drawChip(){
			int addChipCount = listChipOrder.Count - listSprChips.Count;
			int gapChipCount = listChipOrder.Count - currentShowCount;

			if (addChipCount > 0) {
				for (i = 0; i < addChipCount; i++) {
						listSprChips.Add (NGUITools.AddChild (gameObject, prefabChipSprite).GetComponent<UISprite> ());
					listSprChips [listSprChips.Count - 1].name = "chip" + (listSprChips.Count - 1);
					// Depth grows with each new sprite, so upper chips draw over lower ones.
					listSprChips [listSprChips.Count - 1].depth = widget.depth + listSprChips.Count;
				}
			}


			// When the new stack is shorter, the surplus sprites at the top are hidden. For
			// example, going from 5 chips to 3 hides the sprites at indexes 4 and 3.
			if (gapChipCount < 0) { 
				gapChipCount *= -1;
				for (i = 0; i < gapChipCount; i++) {
					listSprChips [currentShowCount - i - 1].alpha = 0;
				}
			} 
				
			currentShowCount = 0;

			for (i = 0; i < listChipOrder.Count; i++) {
				currentShowCount++;
				listSprChips [i].alpha = 1;
				// Each chip sits 4 units above the one below it.
				listSprChips [i].transform.localPosition = new Vector2 (0, i * 4);
				switch (listChipOrder [i]) {
				case 0:
					listSprChips [i].spriteName = "chip_s1";
					break;
				case 1:
					listSprChips [i].spriteName = "chip_s2";
					break;
				case 2 :
					listSprChips [i].spriteName = "chip_s3";
					break;
				case 3 :
					listSprChips [i].spriteName = "chip_s4";
					break;
				}
			}
		}
	}
}
