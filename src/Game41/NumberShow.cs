/*
 * Shows an integer as a centred row of digit sprites and fades the digits in or out one after
 * another. Awake builds a fixed pool of digit objects under this object. SetNumber assigns sprites
 * and positions to the leading digits and hides the rest. Update steps a shared Timer, so a
 * running fade moves to the next digit every third frame. Each Number wraps one digit object and
 * its optional TweenAlpha.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game41
{
	public class NumberShow : MonoBehaviour
	{
		public GameObject NumberPrefab;
		public string NumberName;
		public int NumberCount;
		private int m_Width;
		private List<NumberShow.Number> m_NumberList = new List<NumberShow.Number>();
		private int Timer;
		private int i;
		private bool m_IsFadeIn;
		private int m_FadeInIndex;
		private bool m_IsFadeOut;
		private int m_FadeOutIndex;
		private string m_sNumberName = string.Empty;
		private void Awake()
		{
			// Read once from the prefab sprite; every digit is spaced by this width.
			this.m_Width = this.NumberPrefab.GetComponent<UISprite>().width;
			for (this.i = 0; this.i < this.NumberCount; this.i++)
			{
				// The pool size NumberCount limits how many characters SetNumber can show.
				this.m_NumberList.Add(new NumberShow.Number(NGUITools.AddChild(base.gameObject, this.NumberPrefab)));
			}
		}
		private void Update()
		{
			if (this.m_IsFadeIn)
			{
				// Timer counts 0, 1, 2, acts at 2 and resets, so one digit fades per three frames.
				if (this.Timer > 1)
				{
					if (this.m_FadeInIndex < this.m_NumberList.Count)
					{
						this.m_NumberList[this.m_FadeInIndex].SetFadeIn();
						this.m_FadeInIndex++;
					}
					else
					{
						// The fade ends only after every pooled digit, hidden ones included, has
						// been triggered.
						this.m_IsFadeIn = false;
					}
					this.Timer = 0;
				}
				else
				{
					this.Timer++;
				}
			}
			if (this.m_IsFadeOut)
			{
				if (this.Timer > 1)
				{
					if (this.m_FadeOutIndex < this.m_NumberList.Count)
					{
						this.m_NumberList[this.m_FadeOutIndex].SetFadeOut();
						this.m_FadeOutIndex++;
					}
					else
					{
						this.m_IsFadeOut = false;
					}
					this.Timer = 0;
				}
				else
				{
					this.Timer++;
				}
			}
		}
		public void SetNumber(long num)
		{
			this.m_sNumberName = num.ToString();
			for (this.i = 0; this.i < this.m_sNumberName.Length; this.i++)
			{
				// Centres the row: 3 digits of width 20 sit at -20, 0 and 20, since (3-1)*20/2 =
				// 20.
				this.m_NumberList[this.i].SetPosX(this.i * this.m_Width - (this.m_sNumberName.Length - 1) * this.m_Width / 2);
				// The sprite name is NumberName followed by the character, so a negative number
				// asks for a sprite ending in a minus sign.
				this.m_NumberList[this.i].SetNumber(this.NumberName, this.m_sNumberName.Substring(this.i, 1));
			}
			for (; this.i < this.m_NumberList.Count; this.i++)
			{
				this.m_NumberList[this.i].SetHide();
			}
			// Setting a number cancels any fade in progress. Unused digit objects from a longer
			// earlier number are hidden.
			this.m_IsFadeIn = false;
			this.m_IsFadeOut = false;
		}
		public void SetFadeIn()
		{
			this.m_FadeInIndex = 0;
			this.m_IsFadeIn = true;
			this.Timer = 0;
		}
		public void SetFadeOut()
		{
			this.m_FadeOutIndex = 0;
			this.m_IsFadeOut = true;
			this.Timer = 0;
		}
		/// <summary>
		/// Deactivates the digits and sets their alpha to 0 but keeps the pool. A later SetNumber
		/// reactivates them at alpha 0 until SetAlpha or a fade changes it.
		/// </summary>
		public void DestroyNumber()
		{
			if (this.m_NumberList != null)
			{
				for (this.i = 0; this.i < this.m_NumberList.Count; this.i++)
				{
					this.m_NumberList[this.i].DestroyNumber();
				}
			}
		}
		public void SetAlpha(float e_fAlpha)
		{
			for (this.i = 0; this.i < this.m_NumberList.Count; this.i++)
			{
				this.m_NumberList[this.i].SetAlpha(e_fAlpha);
			}
		}
		public class Number
		{
			private GameObject m_Number;
			private Transform m_Transform;
			private TweenAlpha m_Alpha;
			private Vector2 m_Pos = default(Vector2);
			public Number(GameObject obj)
			{
				this.m_Number = obj;
				this.m_Transform = obj.transform;
				// The tween is optional; without it, SetFadeIn and SetFadeOut do nothing.
				if (obj.GetComponent<TweenAlpha>())
				{
					this.m_Alpha = obj.GetComponent<TweenAlpha>();
				}
				this.m_Number.SetActive(false);
			}
			public void SetPosX(int PosX)
			{
				// Keeps the current y and z and changes only x.
				this.m_Pos = this.m_Transform.localPosition;
				this.m_Pos.x = PosX;
				this.m_Transform.localPosition = this.m_Pos;
			}
			public void SetNumber(string name, string number)
			{
				this.m_Number.SetActive(true);
				this.m_Number.GetComponent<UISprite>().spriteName = name + number;
			}
			public void DestroyNumber()
			{
				this.m_Number.SetActive(false);
				this.m_Number.GetComponent<UISprite>().alpha = 0f;
			}
			public void SetHide()
			{
				this.m_Number.SetActive(false);
			}
			public void SetFadeIn()
			{
				if (this.m_Alpha)
				{
					this.m_Alpha.ResetToBeginning();
					this.m_Alpha.from = 0f;
					this.m_Alpha.to = 1f;
					this.m_Alpha.duration = 0.15f;
					this.m_Alpha.Play(true);
				}
			}
			public void SetFadeOut()
			{
				if (this.m_Alpha)
				{
					this.m_Alpha.ResetToBeginning();
					this.m_Alpha.from = 1f;
					this.m_Alpha.to = 0f;
					this.m_Alpha.duration = 0.15f;
					this.m_Alpha.Play(true);
				}
			}
			public void SetAlpha(float e_Alpha)
			{
				this.m_Number.GetComponent<UISprite>().alpha = e_Alpha;
			}
		}
	}
}
