/*
 * Plays a short pulse on one bet chip. play picks the chip sprite, places the chip at the target
 * and makes it visible. Update then steps the scale once per frame. finished hides the chip, fires
 * the callback with the bet index and hands the object back to the ChipBetAniMag pool.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Game27
{
	public class ChipBetAni : MonoBehaviour 
	{
		public ChipBetAniMag m_Mother;
		public UISprite m_sprChip;
		public Transform m_transChip;
		private float m_fScaleXY;
		private bool m_bPlay;
		private int m_nTime;
		private ChipBetAniMag.voidFinished m_voidFinished;
		private int m_nBetIndex;
		public void init(ChipBetAniMag mother)
		{
			m_Mother = mother;
			stop();
		}
		private void Update()
		{
			if(m_bPlay)
			{
				// The animation counts frames, not time. The scale goes 0.9, 0.95, 1.1, 0.98,
				// 0.92, 0.9 over frames 1 to 6, and frame 7 ends it, so it always lasts seven
				// Update calls whatever the frame rate.
				m_nTime ++;
				if(m_nTime == 1)
				{
					m_fScaleXY = 0.9f;
				}
				if(m_nTime == 2)
				{
					m_fScaleXY = 0.95f;
				}
				else if(m_nTime == 3)
				{
					m_fScaleXY = 1.1f;
				}
				else if(m_nTime == 4)
				{
					m_fScaleXY = 0.98f;
				}
				else if(m_nTime == 5)
				{
					m_fScaleXY = 0.92f;
				}
				else if(m_nTime == 6)
				{
					m_fScaleXY = 0.9f;
				}
				else if(m_nTime == 7)
				{
					finished();
				}
				m_transChip.localScale = new Vector2(m_fScaleXY,m_fScaleXY);
			}
		}
		public void play(int betIndex,int chipValue,Vector3 target,ChipBetAniMag.voidFinished voidFished = null)
		{
			m_voidFinished = voidFished;
			m_nTime = 0;
			m_bPlay = true;
			m_fScaleXY = 0.9f;
			m_nBetIndex = betIndex;
			// The sprite c1 to c6 follows which of the six configured chip values matches. If none
			// match, the sprite left from the chip's previous use stays.
			if(chipValue == m_Mother.m_Mother.m_Mother.m_Mother.m_nChipValue[0])
			{
				m_sprChip.spriteName = "c1";
			}
			else if(chipValue == m_Mother.m_Mother.m_Mother.m_Mother.m_nChipValue[1])
			{
				m_sprChip.spriteName = "c2";
			}
			else if(chipValue == m_Mother.m_Mother.m_Mother.m_Mother.m_nChipValue[2])
			{
				m_sprChip.spriteName = "c3";
			}
			else if(chipValue == m_Mother.m_Mother.m_Mother.m_Mother.m_nChipValue[3])
			{
				m_sprChip.spriteName = "c4";
			}
			else if(chipValue == m_Mother.m_Mother.m_Mother.m_Mother.m_nChipValue[4])
			{
				m_sprChip.spriteName = "c5";
			}
			else if(chipValue == m_Mother.m_Mother.m_Mother.m_Mother.m_nChipValue[5])
			{
				m_sprChip.spriteName = "c6";
			}
			m_transChip.localScale = new Vector2(m_fScaleXY,m_fScaleXY);
			m_transChip.position = target;
			m_sprChip.alpha = ((float)1);
		}
		public void stop()
		{
			m_nTime = 0;
			m_bPlay = false;
			m_sprChip.alpha = ((float)0);
		}
		public void finished()
		{
			// Because of this guard a second call does nothing, so a chip is enqueued only once
			// per play, even when stopAll also reaches it.
			if(m_bPlay)
			{
				stop();
				if(m_voidFinished != null)
				{
					m_voidFinished(m_nBetIndex);
					m_voidFinished = null;
				}
				m_Mother.recovery(this.gameObject);
			}
		}
	}
}
