/*
 * Drives one bubble's look by indexing into its Animation's clips. initBubble records the clip
 * names in enumeration order, and from then on the integer iState is the index of the clip to
 * play, so every state number here is a position in that list. The public calls move the bubble
 * between grow, stay and burst clips and play sounds through SoundPlayer. The private handlers
 * change state, play clips and raise the three delegates that CBubbleCtrl subscribes to.
 * initBubble must run before any other method, because every Play reads m_AniName and
 * SetSpriteName uses m_Icon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Valravik;

namespace Valravik
{
	public  class CBubble : MonoBehaviour
	{
		public delegate void VoidDelegate(int id);
		public delegate void VoidInEnd();

		public VoidDelegate onFunBoomEnd;

		public VoidDelegate onFunBoomStayEnd;
		public VoidInEnd onFunInEnd;

		public UISprite m_shinee;
		public Animation m_Ani;
		/// <summary>
		/// Clip names in the order the Animation enumerates its states; an index into this list is
		/// what iState holds.
		/// </summary>
		List<string> m_AniName = new List<string>();

		int iState;
		public int iId;

		UISprite m_Icon;
		/// <summary>
		/// Calling it again appends the names a second time, which leaves existing indexes pointing
		/// at the same clips. The icon comes from a child named candy and gets the sprite name icon
		/// followed by the id.
		/// </summary>
		public void initBubble(int id)
		{
			foreach (AnimationState state in m_Ani)
			{
				m_AniName.Add(state.name);
			}
			iState = 0;
			bool bState = m_Ani.Play(m_AniName[iState]);

			m_Icon = gameObject.transform.Find("candy").GetComponent<UISprite>();
			m_Icon.spriteName = "icon" + id;
		}
		/// <summary>
		/// Steps to the next clip and wraps to 0 past the last; with 26 clips, state 25 goes back
		/// to 0.
		/// </summary>
		public void BubbleGrowUp()
		{
			iState++;
			if (iState >= m_AniName.Count)
			{
				iState = 0;
			}
			bool bState = m_Ani.Play(m_AniName[iState]);
		}
		public void setShineBubble()
		{
			m_shinee.gameObject.SetActive(false);
			BubbleGrowUp(5);
		}
		/// <summary>
		/// Maps a slot index to a grow clip: 0 to 2, 1 to 3, 2 to 4, 3 and 4 to 5, and 6 to 23. Any
		/// other index, 5 included, only hides the shine sprite and keeps the current state.
		/// </summary>
		public void setBubble(int index)
		{
			m_shinee.gameObject.SetActive(false);
			if (index == 0)
			{
				BubbleGrowUp(2);
			}
			else if (index == 1)
			{
				BubbleGrowUp(3);
			}
			else if (index == 2)
			{
				BubbleGrowUp(4);
			}
			else if (index == 3)
			{
				BubbleGrowUp(5);
			}
			else if (index == 4)
			{
				BubbleGrowUp(5);
			}
			else if (index ==6)
			{
				BubbleGrowUp(23);
			}
		}
		public void bubble1_4Sound()
		{
			SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(28), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1.0f, false);

		}
		/// <summary>
		/// Unlike the overload without an argument, this jumps straight to the given clip, shows
		/// the shine sprite and plays sound 31; the index must be below the clip count.
		/// </summary>
		public void BubbleGrowUp(int index)
		{
			m_shinee.gameObject.SetActive(true);

			AudioSource source = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(31), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1.0f, false);
			iState = index;
			bool bState = m_Ani.Play(m_AniName[iState]);
		}
		/// <summary>
		/// Turns a stay state into its burst: 11 becomes 6, and 12 through 16 become 17 through 21.
		/// From any other state the current clip is played again.
		/// </summary>
		public void setBubbleBoom()
		{
			if (iState == 11)
			{
				iState = 6;
			}
			else if (iState == 12)
			{
				iState = 17;
			}
			else if (iState == 13)
			{
				iState = 18;
			}
			else if (iState == 14)
			{
				iState = 19;
			}
			else if (iState == 15)
			{
				iState = 20;
			}
			else if (iState == 16)
			{
				iState = 21;
			}

			bool bState = m_Ani.Play(m_AniName[iState]);
		}
		public void setLastBubbleBoom()
		{
			iState = 21;
			bool bState = m_Ani.Play(m_AniName[iState]);
		}
		/// <summary>
		/// Index 0 to 5 selects stay state 11 to 16. Another index keeps the current state but
		/// still plays sound 29 and replays its clip.
		/// </summary>
		public void setBubbleBoomStay(int index)
		{
			if (index == 0)
			{
				iState = 11;
			}
			else if (index == 1)
			{
				iState = 12;
			}
			else if (index == 2)
			{
				iState = 13;
			}
			else if (index == 3)
			{
				iState = 14;
			}
			else if (index == 4)
			{
				iState = 15;
			}
			else if (index == 5)
			{
				iState = 16;
			}
			SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(29), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1.0f, false);
			bool bState = m_Ani.Play(m_AniName[iState]);
		}
		public int getState { get { return iState; } }

		/// <summary>
		/// Moves to state 1 and plays its clip before raising onFunInEnd.
		/// </summary>
		void onBubbleInEnd()
		{
			iState = 1;
			bool bState = m_Ani.Play(m_AniName[iState]);
			if (onFunInEnd != null)
			{
				onFunInEnd();
			}
		}
		void onBubbleRevert()
		{
			iState = 0;
			bool bState = m_Ani.Play(m_AniName[iState]);
		}
		void onBubble1_4End()
		{
			iState = 25;
			bool bState = m_Ani.Play(m_AniName[iState]);
		}
		void onBubble_0Sound()
		{
			AudioSource source = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(40), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1.0f, false);

		}
		/// <summary>
		/// Id 5 raises nothing; every other id is passed to onFunBoomEnd.
		/// </summary>
		void onBoomEnd()//噗噗声不在这
		{

			if (iId == 5)
			{
				
			}
			else
			{
				if (onFunBoomEnd != null)
				{
					onFunBoomEnd(iId);
				}
			}
		}
		/// <summary>
		/// Only index 2, 3 and 4 play a sound, each with its own sound id.
		/// </summary>
		void onShine(int index)
		{
			if (index == 2)
			{
				AudioSource source = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(32), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1.0f, false);

			}
			else if (index == 3)
			{
				AudioSource source = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(33), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1.0f, false);
			}
			else if (index == 4)
			{
				AudioSource source = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(34), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1.0f, false);
			}
		}
		void onBoomStayEnd(int index)
		{
			if (onFunBoomStayEnd != null)
			{
				onFunBoomStayEnd(index);
			}
		}
		/// <summary>
		/// Plays clip 0 directly, without the return clip that beReset would choose; b adds sound
		/// 39.
		/// </summary>
		public void Reset(bool b = false)
		{
			iState = 0;
			m_shinee.gameObject.SetActive(false);
			bool bState = m_Ani.Play(m_AniName[0]);
			if (b)
			{
				AudioSource source = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(39), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1.0f, false);
			}
		}
		/// <summary>
		/// Plays the return clip for the current state: 1 to 22, 2 through 5 to 7 through 10, and
		/// 25 to 24. State 6 and any state not listed play nothing. Sound 28 plays only for states
		/// 2 to 5. iState always ends at 0, but clip 0 is not started here.
		/// </summary>
		public void beReset()
		{
			if (iState != 6)
			{
				switch (iState)
				{
					case 1:
					{
						bool bState = m_Ani.Play(m_AniName[22]);
					}
					break;
					case 2:
					{
						bool bState = m_Ani.Play(m_AniName[7]);
					}
					break;
					case 3:
					{
						bool bState = m_Ani.Play(m_AniName[8]);
					}
					break;
					case 4:
					{
						bool bState = m_Ani.Play(m_AniName[9]);
					}
					break;
					case 5:
					{
						bool bState = m_Ani.Play(m_AniName[10]);
					}
					break;
					case 25:
					{
						bool bState = m_Ani.Play(m_AniName[24]);
					}
					break;
				}
				if (iState >= 2 && iState <= 5)
				{
					AudioSource source = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(28), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1.0f, false);
				}
			
			}

			iState = 0;
		}
		/// <summary>
		/// Sets the state without playing a clip; the next call that reads iState acts on it.
		/// </summary>
		public void setState(int index)
		{
			iState = index;
		}
		public void SetSpriteName(int index)
		{
			m_Icon.spriteName = "icon" + index;
		}
	} 
}
