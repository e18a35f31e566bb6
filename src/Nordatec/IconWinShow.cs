/*
 * Shows three winning icons with glows and plays a win animation while lowering the music. In
 * bonus mode the middle slot shows a wild image and a numbered wild font instead of an icon.
 * Otherwise, a code 7 in the middle slot is replaced by an icon chosen from the wild base. Play
 * sets music to half volume and Stop restores it, choosing the channel from the stored bonus flag.
 */
using UnityEngine;

namespace Nordatec
{
	public class IconWinShow : MonoBehaviour
	{
		public void Play(int[] e_Data, bool e_bHugeWin, int e_iWildBase, bool e_bBonus)
		{
			m_bBonus = e_bBonus;
			if (m_bBonus)
			{
				for (int i = 0; i < 3; i++)
				{
					this.m_iTemp = e_Data[i];
					if (i == 1)
					{
						this.m_Wild[i].alpha = 1f;
						// The font number is the base minus one, for example base 5 gives
						// "wild_font_04".
						this.m_Font[i].spriteName = "wild_font_" + (e_iWildBase - 1).ToString("00");
						this.m_Font[i].alpha = 1f;
					}
					else
					{
						this.m_Icon[i].alpha = 1f;
						this.m_Icon[i].spriteName = "icon" + this.m_iTemp.ToString();
					}
					// In bonus mode the glow uses the raw code, even for the middle wild slot.
					this.m_IconFx[i].spriteName = "glow" + this.m_iTemp.ToString();
				}
			}
			else
			{
				for (int j = 0; j < 3; j++)
				{
					// Wild bases 1, 5, 7 and 10 map to icon codes 7, 8, 9 and 10.
					if (j == 1 && e_Data[j] == 7)
					{
						if (e_iWildBase == 1)
						{
							this.m_iTemp = 7;
						}
						else if (e_iWildBase == 5)
						{
							this.m_iTemp = 8;
						}
						else if (e_iWildBase == 7)
						{
							this.m_iTemp = 9;
						}
						else if (e_iWildBase == 10)
						{
							this.m_iTemp = 10;
						}
					}
					else
					{
						this.m_iTemp = e_Data[j];
					}
					this.m_Icon[j].spriteName = "icon" + this.m_iTemp.ToString();
					this.m_IconFx[j].spriteName = "glow" + this.m_iTemp.ToString();
					this.m_Icon[j].alpha = 1f;
				}
			}
			this.m_Ani.gameObject.SetActive(true);
			Animator ani = this.m_Ani;
			string trigger;
			if (e_bHugeWin)
			{
				trigger = "HugeWin";
			}
			else
			{
				trigger = "NomalWin";
			}
			ani.SetTrigger(trigger);
			// Bonus play lowers channel 1 and normal play lowers channel 0.
			SoundMgr.m_Instance.SetMusicVolume((!this.m_bBonus) ? 0 : 1, 0.5f);
			SoundMgr instance = SoundMgr.m_Instance;
			int e_iIndex;
			if (e_bHugeWin)
			{
				// 11 and 12 are indices into SoundMgr's clip array.
				e_iIndex = 11;
			}
			else
			{
				e_iIndex = 12;
			}
			instance.PlaySound(e_iIndex);
		}

		public void Stop()
		{
			// Glow sprites are not cleared here; they disappear when the animator object is
			// deactivated.
			for (int i = 0; i < 3; i++)
			{
				this.m_Icon[i].alpha = 0f;
				if (i == 1)
				{
					this.m_Wild[i].alpha = 0f;
					this.m_Font[i].alpha = 0f;
				}
			}
			this.m_Ani.gameObject.SetActive(false);
			SoundMgr.m_Instance.SetMusicVolume((!this.m_bBonus) ? 0 : 1, 1f);
		}

		public UISprite[] m_Icon;

		public UISprite[] m_IconFx;

		public UISprite[] m_Wild;

		public UISprite[] m_Font;

		public Animator m_Ani;

		private int i;

		private int m_iTemp;

		private bool m_bBonus;
	}
}
