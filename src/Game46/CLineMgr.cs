/*
 * Shows the current spin's winning paylines one by one, then pulses them. Init places one sprite
 * per payline from the child transforms, using each line's first cell to choose grid and row. Play
 * reveals the lines listed in CDataMgr.GetNormalData, then loops a fade of the whole widget after
 * calling Game46Main.OnLinePlayEnd; Idle hides every line and restores full alpha.
 */
using System;
using System.Collections.Generic;

namespace Game46
{
	public class CLineMgr : UnityEngine.MonoBehaviour
	{
		public UIWidget m_widget;

		public int m_iLeftIconW;

		public int m_iLeftIconH;

		public int m_iRightIconW;

		public int m_iRightIconH;

		public UnityEngine.Vector2 m_v2LeftBarPos;

		public UnityEngine.Vector2 m_v2RightBarPos;

		private Game46Main m_Main;

		private System.Collections.Generic.List<UISprite> m_spLines = new System.Collections.Generic.List<UISprite>();

		private CLineMgr.enuLineStep m_eLineStep;

		private int m_iPlayIndex;

		private int m_iTickTime;

		private float m_fPer;

		private bool m_bGoDown = true;

		private UnityEngine.Vector2 v2Tmp = default(UnityEngine.Vector2);

		/// <summary>
		/// Child i must be the sprite for payline i; 100 children are needed.
		/// </summary>
		public void Init(Game46Main main)
		{
			this.m_Main = main;
			for (int i = 0; i < 100; i++)
			{
				this.InitLine(base.transform.GetChild(i), this.m_Main.m_DataMgr.m_LineDataMap[i][0]);
			}
		}

		public void Play()
		{
			this.SetLineStep(CLineMgr.enuLineStep.Run);
		}

		public void Idle()
		{
			this.SetLineStep(CLineMgr.enuLineStep.Idle);
		}

		private void Update()
		{
			switch (this.m_eLineStep)
			{
			case CLineMgr.enuLineStep.Run:
				this.Update_Run();
				break;
			case CLineMgr.enuLineStep.Loop:
				this.Update_Loop();
				break;
			}
		}

		/// <summary>
		/// Resets the frame counter that Update_Run and the loop fade count from.
		/// </summary>
		private void SetLineStep(CLineMgr.enuLineStep eStep)
		{
			this.m_eLineStep = eStep;
			this.m_iTickTime = 0;
			switch (this.m_eLineStep)
			{
			case CLineMgr.enuLineStep.Idle:
				this.m_widget.alpha = 1f;
				for (int i = 0; i < this.m_spLines.Count; i++)
				{
					this.m_spLines[i].gameObject.SetActive(false);
				}
				break;
			case CLineMgr.enuLineStep.Run:
				this.m_iPlayIndex = 0;
				break;
			case CLineMgr.enuLineStep.Loop:
				this.m_bGoDown = true;
				this.m_fPer = 0f;
				// Happens once per Play, at once if the spin has no winning lines.
				this.m_Main.OnLinePlayEnd();
				break;
			}
		}

		private void Update_Run()
		{
			// One line appears every second frame and the sound plays every fourth, so for every
			// other line.
			if (this.m_iTickTime % 2 == 0)
			{
				if (this.m_iPlayIndex >= this.m_Main.m_DataMgr.GetNormalData().ListLineData.Count)
				{
					this.SetLineStep(CLineMgr.enuLineStep.Loop);
					return;
				}
				this.m_spLines[this.m_Main.m_DataMgr.GetNormalData().ListLineData[this.m_iPlayIndex].LineIndex].gameObject.SetActive(true);
				this.m_iPlayIndex++;
				if (this.m_iTickTime % 4 == 0)
				{
					CSoundMgr.GetInstance.PlaySound(8);
				}
			}
			this.m_iTickTime++;
		}

		/// <summary>
		/// Fades down over 30 frames, then up over 30, repeating. The exact test against 1 works
		/// because UpdatePer clamps to exactly 1f.
		/// </summary>
		private void Update_Loop()
		{
			if (this.m_bGoDown)
			{
				this.m_widget.alpha = 1f - this.m_fPer;
			}
			else
			{
				this.m_widget.alpha = this.m_fPer;
			}
			if (this.m_fPer == 1f)
			{
				this.m_fPer = 0f;
				this.m_iTickTime = 0;
				this.m_bGoDown = !this.m_bGoDown;
			}
			this.UpdatePer();
		}

		private void UpdatePer()
		{
			this.m_iTickTime++;
			this.m_fPer = (float)this.m_iTickTime / 30f;
			if (this.m_fPer >= 1f)
			{
				this.m_fPer = 1f;
			}
		}

		/// <summary>
		/// A head cell below 20 is in column 0 of the small grid, so it equals the row; larger
		/// heads lose 20 to give the large-grid row. Each row moves the sprite down one icon
		/// height. Example: head 22 gives row 2, y = right bar y - 2 * right icon height + name
		/// offset. Right-grid sprites are rescaled by the ratio of icon heights.
		/// </summary>
		private void InitLine(UnityEngine.Transform tm, int iHeadIndex)
		{
			UISprite component = tm.GetComponent<UISprite>();
			if (iHeadIndex < 20)
			{
				this.v2Tmp.x = this.m_v2LeftBarPos.x + (float)(this.m_iLeftIconW * 2);
				this.v2Tmp.y = this.m_v2LeftBarPos.y + (float)this.m_iLeftIconH * -(float)iHeadIndex + this.GetOffsetPosY(component.spriteName, this.m_iLeftIconH);
				component.width = this.m_iLeftIconW * 5;
			}
			else
			{
				iHeadIndex -= 20;
				this.v2Tmp.x = this.m_v2RightBarPos.x + (float)(this.m_iRightIconW * 2);
				this.v2Tmp.y = this.m_v2RightBarPos.y + (float)this.m_iRightIconH * -(float)iHeadIndex + this.GetOffsetPosY(component.spriteName, this.m_iRightIconH);
				component.width = this.m_iRightIconW * 5;
				component.height = (int)((float)component.height * ((float)this.m_iRightIconH / (float)this.m_iLeftIconH));
			}
			tm.localPosition = this.v2Tmp;
			this.m_spLines.Add(component);
			tm.gameObject.SetActive(false);
		}

		/// <summary>
		/// Shift in icon heights per sprite name; null or unlisted names get none.
		/// </summary>
		private float GetOffsetPosY(string sName, int iconH)
		{
			if (sName != null)
			{
				switch (sName)
				{
				case "lineMain_0000":
					return (float)iconH * -0.5f;
				case "lineMain_0001":
					return (float)iconH * -1.5f;
				case "lineMain_0002":
					return (float)iconH * 0.5f;
				case "lineMain_0003":
				case "lineMain_0006":
				case "lineMain_0008":
					return (float)(-iconH);
				case "lineMain_0004":
				case "lineMain_0005":
				case "lineMain_0007":
					return 0f;
				}
			}
			return 0f;
		}

		private enum enuLineStep
		{
			Idle,
			Run,
			Loop
		}
	}
}
