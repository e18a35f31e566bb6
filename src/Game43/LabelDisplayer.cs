/*
 * Shows a text label over a background sprite and sizes both from the text's byte count. Both fade
 * out together using the same delayed, per-frame alpha loop as ChipsDisplayer. An optional
 * callback fires once the alpha reaches zero.
 */
using Game43;
using UnityEngine;
using System.Text;

namespace Game43{
	public class LabelDisplayer:MonoBehaviour{
		
		public UIWidget widget;
		public UILabel txtLabel;
		public UISprite bg;

		bool bPlay = false;
		bool bPlayFadeOut = false;
		int delayTimeCount;
		int delayTime = 0;
		int fadeOutTime = 0;
		float fadeAlpha = 0.1f;
		public delegate void onFinished();
		public onFinished onFadeOutFinished;

		public void setFadeAlpha(float value){
			fadeAlpha = value;   
		}

		void Update(){
			if (bPlay == false)
				return;

			delayTimeCount++;
			if (delayTimeCount == delayTime) {
				bPlayFadeOut = true;
			}

			if (bPlayFadeOut)
				updateFadeOut();
		}

		public void show(string text){
			//英語と数字で字節単位をカウント
			int textLeng = System.Text.Encoding.Default.GetByteCount(text);

			reset ();
			setAlpha (1);
			setLabel(text, textLeng);
			setBgWidth (textLeng);
		}

		public void hide(){
			reset ();
			setAlpha (0);
		}


		public void removeCallBack(){
			if (onFadeOutFinished != null)
				onFadeOutFinished = null;
		}

		void reset(){
			bPlay = false;
			bPlayFadeOut = false;
			fadeOutTime = 0;
			delayTimeCount = 0;
			removeCallBack ();
		}

		public void fadeOut(int delayTick,onFinished onFadeOutFinished){
			bPlay = true;
			if (delayTick > 0) {
				delayTime = delayTick;
			} else
				bPlayFadeOut = true;
			if (onFadeOutFinished != null)
				this.onFadeOutFinished = onFadeOutFinished;
		}
		/// <summary>
		/// The background takes the given depth and the text takes the next one up, so the text
		/// draws over it; callers step depths by 2 for this reason.
		/// </summary>
		public void setDepth(int value){
			bg.depth = value;
			txtLabel.depth = value + 1;
		}

		bool isAlphaZero(){
			if (widget.alpha == 0) {
				return true;
			}
			return false;
		}

		void updateFadeOut(){
			fadeOutTime++;
			if (fadeOutTime == 1) {
				fadeOutTime = 0;
				if (isAlphaZero ()) {
					fadeOutFinished ();
				} else {
					addAlpha (-fadeAlpha);
				}
			}
		}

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
		/// Width is 18 units per byte, clamped to 90–150. A 3-byte name gives 54, which is raised
		/// to 90; a 10-byte name gives 180, which is cut to 150.
		/// </summary>
		void setLabel(string text, int length){
			int width = length * 18;
			if (width > 150)
				width = 150;
			if (width < 90)
				width = 90;
			txtLabel.width = width;
			txtLabel.text = text;
		}

		/// <summary>
		/// Uses the same 18-per-byte rule clamped to 96–156, which keeps the background 6 units
		/// wider than the label at both limits.
		/// </summary>
		void setBgWidth(int length){
			int width = length * 18;
			if (width > 156)
				width = 156;
			if (width < 1*96)
				width = 96;
			bg.width = width;
		}
	}
}
