/*
 * Shows a text label on a background and fades it out after a frame delay. show cancels any
 * pending fade and callback, sets full alpha and sets the text. fadeOut arms Update, which lowers
 * the widget alpha by fadeAlpha each frame until it is zero, then runs the callback once.
 */
using UnityEngine;

namespace Game64
{
	public class LabelDisplayer : MonoBehaviour 
	{
		public UIWidget widget;
		public UILabel txtLabel;
		public UISprite bg;

		public delegate void onFinished();

		private bool bPlay = false;

		private float fadeAlpha = 0.1f;
		private bool bPlayFadeOut = false;
		private int delayTimeCount = 0;
		private int delayTime = 0;	//檯面上的投注顯示多久後開始淡出
		private int fadeOutTime = 0;
		public onFinished onFadeOutFinished;

		public void setFadeAlpha(float value)
		{
			fadeAlpha = value;
		}

		void Update()
		{
			if(!bPlay)
				return;

			delayTimeCount++;
			// With the default 0.1 step, a fade from alpha 1 takes about ten frames after the
			// delay, plus one frame to fire the callback.
			if(delayTimeCount == delayTime)
			{
				bPlayFadeOut = true;
			}

			if(bPlayFadeOut)
				updateFadeOut();
		}

		public void show(string text)
		{
			reset();
			setAlpha(1);
			setLabel(text);
		}

		public void hide()
		{
			reset();
			setAlpha(0);
		}

		public void removeCallBack()
		{
			if(onFadeOutFinished != null)
				onFadeOutFinished = null;
		}

		/// <summary>
		/// Reset params
		/// </summary>
		private void reset()
		{
			bPlay = false;
			bPlayFadeOut = false;
			fadeOutTime = 0;
			delayTimeCount = 0;
			removeCallBack();
		}

		public void fadeOut(int delayTick, onFinished onFadeOutFinished)
		{
			bPlay = true;

			// A delay of zero or less starts fading on the next Update instead of waiting for the
			// counter.
			if(delayTick <= 0)
			{
				bPlayFadeOut = true;	// Start fade out immediately
			}
			else
			{
				delayTime = delayTick;
			}

			if(onFadeOutFinished != null)
			{
				this.onFadeOutFinished = onFadeOutFinished;
			}
		}

		public void setDepth(int value)
		{
			// The label sits one depth above its background so the text draws on top.
			bg.depth = value;
			txtLabel.depth = value + 1;
		}

		private bool isAlphaZero()
		{
			if(widget.alpha == 0) return true;
			return false;
		}

		private void updateFadeOut()
		{
			fadeOutTime++;
			if(fadeOutTime == 1)	// default 1 , each tick(over 1 tick) will cause jump and chop
			{
				fadeOutTime = 0;

				if(isAlphaZero())
					fadeOutFinished();
				else
					addAlpha(-fadeAlpha);
			}
		}

		private void fadeOutFinished()
		{
			bPlayFadeOut = false;

			// 執行Callback
			if(onFadeOutFinished != null)
			{
				onFadeOutFinished();
				onFadeOutFinished = null;
			}
		}

		private void addAlpha(float add)
		{
			widget.alpha += add;
			if(widget.alpha >= 1f)
				widget.alpha = 1f;
			if(widget.alpha <= 0f)
				widget.alpha = 0f;
		}

		private void setAlpha(float alpha)
		{
			widget.alpha = alpha;
		}

		private void setLabel(string text)
		{
			txtLabel.text = text;
		}

		private void setBgWidth(int length)
		{
			// Allows 18 units per character, clamped to 96..156. For example, 3 characters give
			// 54, which is raised to 96, and 10 characters give 180, which is cut to 156.
			int width = length * 18;
			if(width > 156)
				width = 156;
			if(width < 96)
				width = 96;

			bg.width = width;
		}
	}
}
