/*
 * Shows an odds table for six icons, with one icon selected at a time by m_OddsIconState. The
 * selected icon's button is disabled, its sprite uses the ICONA name, and the two label images
 * switch to that icon's pair. The other five buttons are enabled and use the ICONC name, and each
 * sprite number is the index plus one. Start applies selection 0 at once, while icon clicks only
 * set the index and clear CheckIconState so that the next Update redraws. The close button resets
 * the selection to 0 and redraws immediately.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game22
{
	public class Game22HelpOddsTable : MonoBehaviour
	{
		public UISprite[] m_OddsIcon = new UISprite[6];

		public UISprite[] m_OddsLabel_Img = new UISprite[2];

		/// <summary>
		/// This is filled in Start from each icon's UIButton, and a missing icon leaves its slot
		/// null.
		/// </summary>
		private UIButton[] m_OddsIcon_Btn = new UIButton[6];

		/// <summary>
		/// False means the icons need a redraw on the next Update.
		/// </summary>
		private bool CheckIconState;

		private int m_OddsIconState;

		private int Index;

		public AudioClip Sound;

		/// <summary>
		/// This map is built on the first click and shared by every instance; it maps a clicked
		/// object's name to a case in the switch below.
		/// </summary>
		private static Dictionary<string, int> buttonNameMap;

		private void Start()
		{
			this.Index = 0;
			while (this.Index < this.m_OddsIcon.Length)
			{
				if (this.m_OddsIcon[this.Index] != null)
				{
					this.m_OddsIcon_Btn[this.Index] = this.m_OddsIcon[this.Index].GetComponent<UIButton>();
				}
				this.Index++;
			}
			this.m_OddsIconState = 0;
			this.CheckIconState = true;
			this.Index = 0;
			while (this.Index < this.m_OddsIcon_Btn.Length)
			{
				if (this.Index == this.m_OddsIconState)
				{
					if (this.m_OddsIcon_Btn[this.Index] != null)
					{
						this.m_OddsIcon_Btn[this.Index].isEnabled = false;
					}
					if (this.Index < this.m_OddsIcon.Length)
					{
						if (this.m_OddsIcon[this.Index] != null)
						{
							// For example, index 2 gives ICONA3 and the labels R3-1 and R3-2.
							this.m_OddsIcon[this.Index].spriteName = "ICONA" + (this.Index + 1);
							this.m_OddsIcon[this.Index].MakePixelPerfect();
						}
					}
					if (this.m_OddsLabel_Img[0] != null)
					{
						this.m_OddsLabel_Img[0].spriteName = "R" + (this.Index + 1) + "-1";
					}
					if (this.m_OddsLabel_Img[1] != null)
					{
						this.m_OddsLabel_Img[1].spriteName = "R" + (this.Index + 1) + "-2";
					}
				}
				else
				{
					if (this.m_OddsIcon_Btn[this.Index] != null)
					{
						this.m_OddsIcon_Btn[this.Index].isEnabled = true;
					}
					if (this.Index < this.m_OddsIcon.Length)
					{
						if (this.m_OddsIcon[this.Index] != null)
						{
							this.m_OddsIcon[this.Index].spriteName = "ICONC" + (this.Index + 1);
							this.m_OddsIcon[this.Index].MakePixelPerfect();
						}
					}
				}
				this.Index++;
			}
		}

		private void Update()
		{
			// Unlike Start, this loop checks nothing for null and always runs six times, so all
			// six buttons and icons and both label images must be assigned.
			if (!this.CheckIconState)
			{
				this.CheckIconState = true;
				this.Index = 0;
				while (this.Index < 6)
				{
					if (this.Index == this.m_OddsIconState)
					{
						this.m_OddsIcon_Btn[this.Index].isEnabled = false;
						this.m_OddsIcon[this.Index].spriteName = "ICONA" + (this.Index + 1);
						this.m_OddsIcon[this.Index].MakePixelPerfect();
						this.m_OddsLabel_Img[0].spriteName = "R" + (this.Index + 1) + "-1";
						this.m_OddsLabel_Img[1].spriteName = "R" + (this.Index + 1) + "-2";
					}
					else
					{
						this.m_OddsIcon_Btn[this.Index].isEnabled = true;
						this.m_OddsIcon[this.Index].spriteName = "ICONC" + (this.Index + 1);
						this.m_OddsIcon[this.Index].MakePixelPerfect();
					}
					this.Index++;
				}
			}
		}

		public void OnButtonClick(GameObject obj)
		{
			string buttonName = obj.name;
			if (buttonName != null)
			{
				if (buttonNameMap == null)
				{
					buttonNameMap = new Dictionary<string, int>(8)
					{
						{ "Sun", 0 },
						{ "Moon", 1 },
						{ "Wind", 2 },
						{ "Fire", 3 },
						{ "Water", 4 },
						{ "Earth", 5 },
						{ "btnClose", 6 },
						{ "btnInfo", 7 }
					};
				}
				int buttonIndex;
				// Names that are not in the map, and btnInfo, have no effect.
				if (buttonNameMap.TryGetValue(buttonName, out buttonIndex))
				{
					switch (buttonIndex)
					{
					case 0:
						// An icon click only records the index and plays Sound if it is set; the
						// redraw waits for Update.
						this.m_OddsIconState = 0;
						if (this.Sound != null)
						{
							AudioSource audioSource = SoundPlayer.PlaySound(this.Sound, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
						}
						this.CheckIconState = false;
						return;
					case 1:
						this.m_OddsIconState = 1;
						if (this.Sound != null)
						{
							SoundPlayer.PlaySound(this.Sound, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
						}
						this.CheckIconState = false;
						return;
					case 2:
						this.m_OddsIconState = 2;
						if (this.Sound != null)
						{
							AudioSource audioSource2 = SoundPlayer.PlaySound(this.Sound, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
						}
						this.CheckIconState = false;
						return;
					case 3:
						this.m_OddsIconState = 3;
						if (this.Sound != null)
						{
							AudioSource audioSource3 = SoundPlayer.PlaySound(this.Sound, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
						}
						this.CheckIconState = false;
						return;
					case 4:
						this.m_OddsIconState = 4;
						if (this.Sound != null)
						{
							SoundPlayer.PlaySound(this.Sound, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
						}
						this.CheckIconState = false;
						return;
					case 5:
						this.m_OddsIconState = 5;
						if (this.Sound != null)
						{
							AudioSource audioSource4 = SoundPlayer.PlaySound(this.Sound, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
						}
						this.CheckIconState = false;
						return;
					case 6:
						// Close resets the selection to icon 0 and redraws immediately, leaving
						// CheckIconState true so that Update does not redraw again.
						this.m_OddsIconState = 0;
						this.CheckIconState = true;
						this.Index = 0;
						while (this.Index < 6)
						{
							if (this.Index == this.m_OddsIconState)
							{
								this.m_OddsIcon_Btn[this.Index].isEnabled = false;
								this.m_OddsIcon[this.Index].spriteName = "ICONA" + (this.Index + 1);
								this.m_OddsIcon[this.Index].MakePixelPerfect();
								this.m_OddsLabel_Img[0].spriteName = "R" + (this.Index + 1) + "-1";
								this.m_OddsLabel_Img[1].spriteName = "R" + (this.Index + 1) + "-2";
							}
							else
							{
								this.m_OddsIcon_Btn[this.Index].isEnabled = true;
								this.m_OddsIcon[this.Index].spriteName = "ICONC" + (this.Index + 1);
								this.m_OddsIcon[this.Index].MakePixelPerfect();
							}
							this.Index++;
						}
						return;
					case 7:
						return;
					default:
						return;
					}
				}
			}
		}
	}
}
