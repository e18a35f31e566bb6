/*
 * Shows a bet amount as a stack of chip sprites and fades the stack out after a delay. setChip
 * splits the amount into counts per chip value and builds a list of chip type indexes. drawChip
 * maps that list onto a pool of child sprites that only grows. show cancels any pending fade, sets
 * full alpha and draws. fadeOut arms Update, which counts frames, then lowers the shared widget
 * alpha each frame until it is zero and runs the callback once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game64
{
	/// <summary>
	/// 显示跟随玩家下注筹码的类
	/// </summary>
	public class ChipsDisplayer : MonoBehaviour 
	{
		public GameObject prefabChipSprite;
		public UIWidget widget;
		public delegate void onFinished();
		
		private int totalMoney = 0;
		/// <summary>
		/// Count per chip type, indexed like ChipValue and filled by setChip.
		/// </summary>
		private int[] chipCounts = new int[6]; 
		private int currentShowCount = 0;

		private List<int> listChipOrder = new List<int>();
		private List<UISprite> listSprChips = new List<UISprite>();

		private int i = 0;
		private int j = 0;
		private bool bPlay = false;

		private Vector2 m_posChip = Vector2.zero;

		private float fadeAlpha = 0.15f;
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
			// Fading starts on the frame the counter equals delayTime exactly; a delay of 5 starts
			// on the fifth Update after fadeOut.
			if(delayTimeCount == delayTime)
			{
				bPlayFadeOut = true;
			}

			if(bPlayFadeOut)
				updateFadeOut();
		}

		public void show(int betMoney)
		{
			reset();
			setAlpha(1);
			setChip(betMoney);
		}

		public void hide()
		{
			reset();
			setAlpha(0);
		}

        public void hideAll()
        {
            for(i=0; i<listSprChips.Count; i++)
            {
                listSprChips[i].alpha = 0;
            }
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

			if(delayTick <= 0)
				bPlayFadeOut = true;	// Start fade out immediately
			else
				delayTime = delayTick;

			// A null callback leaves any callback already set in place.
			if(onFadeOutFinished != null)
			{
				this.onFadeOutFinished = onFadeOutFinished;
			}
		}

		public void removeCallBack()
		{
			if(onFadeOutFinished != null)
				onFadeOutFinished = null;
		}

		private void updateFadeOut()
		{
			fadeOutTime++;
			if(fadeOutTime == 1)	// default 1 , each tick(over 1 tick) will cause jump and chop
			{
				fadeOutTime = 0;

				// addAlpha clamps to exactly 0, so this equality test is reached. With the 0.15
				// step from alpha 1, seven steps reach 0 and the next frame fires the callback.
				if(isAlphaZero())
					fadeOutFinished();
				else
					addAlpha(-fadeAlpha);
			}
		}

		private bool isAlphaZero()
		{
			if(widget.alpha == 0) return true;
			return false;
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

		/// <summary>
		/// 給定總金額，顯示所有小於總金額的籌碼
		/// </summary>
		/// <param name="value">Total Money</param>
		public void setChip(int value)
		{
			if(value <= 0)
				value = 0;
			listChipOrder.Clear();

			totalMoney = value;
			int count = GameRoot.instance.m_GameMain.m_GameData.ChipValue.Length;
			// Walks from the last chip value to the first and takes as many of each as fit in what
			// remains. If the last two values were 10 and 50, 130 becomes two 50s, then three 10s
			// from the 30 left. A remainder below the first value draws no chip.
			for(i = count - 1; i >= 0 ;i--)
			{
				chipCounts[i] = (int)(totalMoney/GameRoot.instance.m_GameMain.m_GameData.ChipValue[i]);
				totalMoney = totalMoney - chipCounts[i] * (int)GameRoot.instance.m_GameMain.m_GameData.ChipValue[i];
			}

			for(i = count - 1; i >= 0;i--)
			{
				for(j = 0; j < chipCounts[i];j++)
				{
					listChipOrder.Add(i);
				}
			}

			drawChip();
		}

		/// <summary>
		/// Draw Chips
		/// </summary>
		private void drawChip()
		{
			int new_cnt = listChipOrder.Count - listSprChips.Count;
			int remain_cnt = listChipOrder.Count - currentShowCount;

			if(new_cnt > 0)
			{
				for(i=0;i<new_cnt;i++)
				{
					listSprChips.Add(NGUITools.AddChild(gameObject, prefabChipSprite).GetComponent<UISprite>());
					listSprChips[listSprChips.Count - 1].name = "chip" + (listSprChips.Count - 1);
					listSprChips[listSprChips.Count - 1].depth = widget.depth + listSprChips.Count;
				}
			}

			// Fewer chips than last time: the surplus is hidden from the top down. With 5 shown
			// before and 3 now, sprites 4 and 3 are hidden.
			if(remain_cnt < 0)
			{
				remain_cnt = -remain_cnt;

				for(i=0;i<remain_cnt;i++)
				{
					listSprChips[(currentShowCount - i -1)].alpha = 0;
				}
			}
			currentShowCount = 0;
			for(i=0; i < listChipOrder.Count; i++)
			{
				currentShowCount++;
				listSprChips[i].alpha = 1;
				m_posChip.x = 0;
				// Each chip sits 4 units above the previous one. Later sprites got a higher depth
				// when they were created, so they draw over the ones below.
				m_posChip.y = i*4;
				listSprChips[i].transform.localPosition = m_posChip;
				listSprChips[i].spriteName = GameRoot.instance.m_GameMain.m_GameData.ChipName[listChipOrder[i]];
			}
		}
	}
}
