/*
 * Counts down seconds and shows them as up to two digit sprites, switching to the m_TimeGo sprite
 * when time runs out. SetMaxTime loads and draws the start time, and SetStart begins the
 * countdown. Update then subtracts frame time, redraws and plays a sound whenever the whole second
 * changes. Once the remaining time drops to six seconds or less, Update starts the blink on both
 * digits. Reaching zero calls SetStop(true), which shows m_TimeGo, hides the digits and stops the
 * count; IsStop lets callers poll this.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game41
{
	public class AutoTimer : MonoBehaviour
	{
		public string NumberName;
		public GameObject NumberPrefab;
		public int m_iNumberPosX;
		public UISprite m_TimeGo;
		public UISprite m_TimeText;
		private int m_iBlingTime;
		private float m_fBlingTimer;
		private bool m_bIsBling;
		private float m_fTime;
		private int m_Width;
		private int i;
		private int m_iNum;
		private List<AutoTimer.Number> m_NumberList = new List<AutoTimer.Number>();
		private string m_sNumberName = string.Empty;
		private bool m_bIsStop = true;

		private void Awake()
		{
			this.m_Width = this.NumberPrefab.GetComponent<UISprite>().width;
			this.m_TimeGo.alpha = 0f;
			this.i = 0;
			// Only two digit slots exist, so times must stay at 99 seconds or less.
			while (this.i < 2)
			{
				this.m_NumberList.Add(new AutoTimer.Number(NGUITools.AddChild(base.gameObject, this.NumberPrefab)));
				this.i++;
			}
		}

		private void Update()
		{
			if (!this.m_bIsStop)
			{
				this.m_fTime -= Time.deltaTime;
				if (this.m_fTime <= 0f)
				{
					this.SetStop(true);
				}
				// The cast truncates, so 4.7 seconds left shows as 4.
				this.NumberUpdate((int)this.m_fTime);
				if (!this.m_bIsBling)
				{
					this.m_fBlingTimer = this.m_fTime;
					// The check is m_iBlingTime + 1, which is 6 after SetMaxTime. The blink starts
					// at 6.0 seconds left, just as the display turns to 5, and happens once per
					// SetMaxTime.
					if (this.m_fBlingTimer <= this.m_iBlingTime + 1)
					{
						this.SetNumberBling();
						this.m_bIsBling = true;
					}
				}
			}
		}

		private void SetNumber(int seconds)
		{
			this.m_sNumberName = seconds.ToString();
			this.i = 0;
			while (this.i < 2)
			{
				// Both digits are hidden first so a one-digit value does not leave the old second
				// digit showing.
				this.m_NumberList[this.i].DestroyNumber();
				this.i++;
			}
			this.i = 0;
			while (this.i < this.m_sNumberName.Length)
			{
				// Centres the digits on m_iNumberPosX. With width 30 and two digits the offsets
				// are -15 and 15.
				this.m_NumberList[this.i].SetPosX(this.i * this.m_Width - (this.m_sNumberName.Length - 1) * this.m_Width / 2 + this.m_iNumberPosX);
				this.m_NumberList[this.i].SetNumber(this.NumberName, this.m_sNumberName.Substring(this.i, 1));
				this.i++;
			}
		}

		public void SetMaxTime(int e_iMaxTime)
		{
			this.m_fTime = e_iMaxTime;
			this.m_iBlingTime = 5;
			this.m_bIsBling = false;
			this.SetNumber(e_iMaxTime);
			this.m_TimeText.alpha = 1f;
			this.m_TimeGo.alpha = 0f;
		}

		public void Init()
		{
			this.m_TimeText.alpha = 1f;
			this.m_TimeGo.alpha = 0f;
		}

		public void SetStart()
		{
			this.m_bIsStop = false;
			// Clearing the last shown second makes the first Update redraw and play a sound.
			this.m_iNum = 0;
		}

		public void SetStop(bool go = false)
		{
			this.m_bIsStop = true;
			if (go)
			{
				this.m_TimeGo.alpha = 1f;
				this.m_TimeText.alpha = 0f;
			}
			else
			{
				this.m_TimeGo.alpha = 0f;
				this.m_TimeText.alpha = 1f;
			}
			this.ReSetNumber();
		}

		private void NumberUpdate(int seconds)
		{
			if (this.m_iNum != seconds)
			{
				// Seconds at or below the blink threshold play a different sound from the earlier
				// ticks.
				if (seconds <= this.m_iBlingTime)
				{
					SoundMgr.m_Instance.PlaySound(16);
				}
				else
				{
					SoundMgr.m_Instance.PlaySound(15);
				}
				this.m_iNum = seconds;
				this.SetNumber(seconds);
			}
		}

		private void SetNumberBling()
		{
			this.i = 0;
			while (this.i < this.m_NumberList.Count)
			{
				this.m_NumberList[this.i].SetBling();
				this.i++;
			}
		}

		private void ReSetNumber()
		{
			if (this.m_NumberList != null)
			{
				this.i = 0;
				while (this.i < this.m_NumberList.Count)
				{
					this.m_NumberList[this.i].ReSet();
					this.i++;
				}
			}
		}

		public bool IsStop()
		{
			return this.m_bIsStop;
		}

		/// <summary>
		/// Wraps one digit object, which stays inactive until SetNumber. The alpha tween used for
		/// blinking is optional.
		/// </summary>
		public class Number
		{
			private GameObject m_Number;

			private Transform m_Transform;

			private Vector2 m_Pos = default(Vector2);

			private TweenAlpha m_TweenAlpha;

			public Number(GameObject obj)
			{
				this.m_Number = obj;
				this.m_Transform = obj.transform;
				this.m_Number.SetActive(false);
				if (obj.GetComponent<TweenAlpha>())
				{
					this.m_TweenAlpha = obj.GetComponent<TweenAlpha>();
					this.m_TweenAlpha.enabled = false;
					this.m_TweenAlpha.Play(false);
				}
			}

			public void SetPosX(int PosX)
			{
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
			}

			/// <summary>
			/// Loops alpha from 1 to 0 every 0.3 seconds until ReSet stops it.
			/// </summary>
			public void SetBling()
			{
				if (this.m_TweenAlpha)
				{
					this.m_TweenAlpha.enabled = true;
					this.m_TweenAlpha.ResetToBeginning();
					this.m_TweenAlpha.style = UITweener.Style.Loop;
					this.m_TweenAlpha.from = 1f;
					this.m_TweenAlpha.to = 0f;
					this.m_TweenAlpha.duration = 0.3f;
					this.m_TweenAlpha.Play(true);
				}
			}

			public void ReSet()
			{
				this.m_Number.SetActive(false);
				if (this.m_TweenAlpha)
				{
					this.m_TweenAlpha.enabled = false;
					this.m_TweenAlpha.Play(false);
				}
			}
		}
	}
}
