/*
 * Shows a multiplier such as "X25" as a row of character sprites and animates it. Ani1Play builds
 * the row through SetNum. State 1 shrinks the object's scale by 0.5 per frame down to 1 while
 * fading the widget alpha from 0.2 to 1 over 10 frames. Ani1Stop then holds the result for 30
 * frames in state 2, after which Ani2Stop hides it, restores the scale captured in Init and
 * deactivates the characters. Character objects are created on demand and reused across calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game05
{
	public class BonusRate : MonoBehaviour
	{
		[HideInInspector]
		public long BonusMultupleNum;

		public GameObject NumPrefab;

		/// <summary>
		/// Grows to the longest text shown so far and never shrinks; SetNum leaves entries beyond
		/// the current text untouched.
		/// </summary>
		private List<BonusRateNum> multupleNum = new List<BonusRateNum>();

		private UISprite NumUISprite;

		private UIWidget rateUIWidget;

		/// <summary>
		/// Distance between character centres in local units.
		/// </summary>
		private float widthSpace = 88f;

		private float time;

		private float alphaTime;

		private int currentAniState;

		private float currentSizeX;

		private float currentSizeY;

		private Vector3 textSize = new Vector3(0f, 0f, 0f);

		private Vector3 resetSize = new Vector3(0f, 0f, 0f);

		private bool isUpdate;

		[HideInInspector]
		public bool isAnimationPlay;

		private float speed = 0.5f;

		private float alphaClamp;

		private float alphaDuration = 10f;

		public void Init()
		{
			this.NumUISprite = this.NumPrefab.GetComponent<UISprite>();
			this.rateUIWidget = base.gameObject.GetComponent<UIWidget>();
			this.textSize = base.gameObject.transform.localScale;
			this.resetSize = this.textSize;
		}

		private void Update()
		{
			if (!this.isAnimationPlay)
			{
				return;
			}
			switch (this.currentAniState)
			{
			case 0:
				this.time = 0f;
				return;
			case 1:
				// SmoothStep gives exactly 1 when alphaTime reaches 10, so from scale 3 (2.5, 2,
				// 1.5, 1) the stop fires at the start of frame 11.
				if (this.currentSizeX <= 1f && this.currentSizeY <= 1f && this.rateUIWidget.alpha == 1f)
				{
					this.isUpdate = false;
					this.Ani1Stop();
				}
				this.alphaTime += 1f;
				this.alphaClamp = Mathf.Clamp01(this.alphaTime / this.alphaDuration);
				this.rateUIWidget.alpha = Mathf.SmoothStep(0.2f, 1f, this.alphaClamp);
				if (this.currentSizeX - this.speed > 1f)
				{
					this.currentSizeX -= this.speed;
				}
				else
				{
					this.currentSizeX = 1f;
				}
				if (this.currentSizeY - this.speed > 1f)
				{
					this.currentSizeY -= this.speed;
				}
				else
				{
					this.currentSizeY = 1f;
				}
				this.fixSize();
				break;
			case 2:
				this.time += 1f;
				// Holds the finished number for 30 frames before Ani2Stop hides it.
				if (this.time > 30f)
				{
					this.Ani2Stop();
				}
				break;
			}
		}

		private void fixSize()
		{
			if (!this.isUpdate)
			{
				return;
			}
			this.textSize.x = this.currentSizeX;
			this.textSize.y = this.currentSizeY;
			base.gameObject.transform.localScale = this.textSize;
		}

		public void Ani1Play(long score)
		{
			this.SetNum(score);
			this.isAnimationPlay = true;
			this.currentSizeX = this.textSize.x;
			this.currentSizeY = this.textSize.y;
			this.currentAniState = 1;
			this.isUpdate = true;
		}

		public void Ani1Stop()
		{
			this.currentAniState = 2;
			this.time = 0f;
			this.isUpdate = true;
		}

		public void Ani2Stop()
		{
			// Alpha stays 0 until the next Ani1Play fades it in from 0.2.
			this.rateUIWidget.alpha = 0f;
			this.currentAniState = 0;
			this.isUpdate = false;
			this.isAnimationPlay = false;
			this.Reset();
		}

		private void Reset()
		{
			this.time = 0f;
			this.alphaTime = 0f;
			this.textSize = this.resetSize;
			base.gameObject.transform.localScale = this.textSize;
			this.MultupleNumReset();
		}

		public void MultupleNumReset()
		{
			for (int i = 0; i < this.multupleNum.Count; i++)
			{
				this.multupleNum[i].ReSet();
			}
		}

		private void SetNum(long _num)
		{
			this.BonusMultupleNum = _num;
			string text = "X" + _num.ToString();
			while (this.multupleNum.Count < text.Length)
			{
				// AddChild parents a copy of NumPrefab under this object; BonusRateNum then moves
				// it under NumPrefab's parent at scale 1.
				this.multupleNum.Add(new BonusRateNum(NGUITools.AddChild(base.gameObject, this.NumPrefab), this.NumPrefab));
			}
			// Centres the row on x = 0: for "X25", 3 characters give a first x of -88, then 0 and
			// 88; the two characters of "X5" sit at -44 and 44.
			float x = -(float)(text.Length - 1) / 2 * this.widthSpace;
			for (int i = 0; i < text.Length; i++)
			{
				this.multupleNum[i].SetPosX(x);
				// Every character takes the prefab sprite's width and height.
				this.multupleNum[i].SetSize(this.NumUISprite.width, this.NumUISprite.height);
				x += this.widthSpace;
				// The leading X goes through the same lookup, selecting the sprite "win_X".
				this.multupleNum[i].SetText(text.Substring(i, 1));
				this.multupleNum[i].RePlay();
			}
		}
	}
}
