/*
 * Plays a sprite frame sequence. Awake builds the frame names m_sPrefix + "00" up to m_iCount - 1.
 * Update advances one frame every m_iSpeed calls and, at the end, either loops or fires OnAniEnd
 * and deactivates itself. Disabling resets the sprite to frame 0.
 */
using UnityEngine;

namespace Nordatec
{
	public class SpriteAni : MonoBehaviour
	{
		private void Awake()
		{
			if (this.m_Sprite == null)
			{
				this.m_Sprite = base.gameObject.GetComponent<UISprite>();
			}
			this.m_Frames = new string[this.m_iCount];
			for (int i = 0; i < this.m_Frames.Length; i++)
			{
				this.m_Frames[i] = this.m_sPrefix + i.ToString("00");
			}
		}

		private void OnDisable()
		{
			this.m_iTimer = 0;
			this.m_iIndex = 0;
			this.m_Sprite.spriteName = this.m_Frames[this.m_iIndex];
		}

		private void Update()
		{
			this.m_iTimer++;
			// With m_iSpeed 2, each frame stays up for two Updates.
			if (this.m_iTimer == this.m_iSpeed)
			{
				this.m_iIndex++;
				// Frame 11 is tested before the end check, so it fires OnReSpin each time it is
				// reached, looping or not.
				if (this.m_iIndex == 11)
				{
					if (this.OnReSpin != null)
					{
						this.OnReSpin();
					}
				}
				else if (this.m_iIndex > this.m_iCount - 1)
				{
					if (this.m_bIsLoop)
					{
						this.m_iIndex = 0;
					}
					else
					{
						if (this.OnAniEnd != null)
						{
							this.OnAniEnd();
						}
						// Deactivating triggers OnDisable, which resets to frame 0 for the next
						// activation.
						base.gameObject.SetActive(false);
						return;
					}
				}
				this.m_Sprite.spriteName = this.m_Frames[this.m_iIndex];
				this.m_iTimer = 0;
			}
		}

		public UISprite m_Sprite;

		public bool m_bIsLoop;

		public int m_iCount;

		public string m_sPrefix;

		public SpriteAni.VoidDelegate OnAniEnd;

		public SpriteAni.VoidDelegate OnReSpin;

		private string[] m_Frames;

		private int m_iIndex;

		private int m_iTimer;

		private readonly int m_iSpeed = 2;

		public delegate void VoidDelegate();
	}
}
