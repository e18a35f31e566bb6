/*
 * Drives one stage slot: it shakes with a reel animation when hit, shows a one- or two-digit hit
 * count, and fades out before the next round. m_iCount collects hits during a round, and m_bAction
 * marks a per-frame animation that is still running. setShack, setNumShow and reset each arm it,
 * and updateShack, updateNumShow and updateReset each clear it when finished. The bonus game calls
 * them in that order across StagePlay and the next BarPlay or ShowBlack.
 */
using UnityEngine;

namespace Dalnetia
{
	public class CStageUnit
	{
		private Transform m_tm;
		private CSpriteAni m_aniReel;
		private UISprite m_spriteReel;

		private UIWidget m_widgetNum;
		private UISprite[] m_arySpriteNum = new UISprite[2];

		public int m_iCount;

		private Vector2 m_v2Base;
		private Vector2 m_v2Shack;
		private bool m_bAction;

		private float m_fMoveX;
		private float m_fMoveY;

		public CStageUnit(GameObject obj)
		{
			m_tm = obj.transform;
			m_aniReel = m_tm.Find( "SpriteReel").GetComponent<CSpriteAni>();
			m_spriteReel = m_aniReel.GetComponent<UISprite>();

			m_widgetNum = m_tm.Find("StageNum").GetComponent<UIWidget>();

			m_arySpriteNum[0] = m_widgetNum.transform.Find("SpriteNum0").GetComponent<UISprite>();
			m_arySpriteNum[1] = m_widgetNum.transform.Find("SpriteNum1").GetComponent<UISprite>();

			m_v2Base = m_tm.localPosition;
		}

		public void reset()
		{
			// Only a stage used in the round that just ended is armed to fade out.
			if (m_iCount > 0)
			{
				m_bAction = true;
			}
			m_iCount = 0;
		}

		public void setShack(float x,float y)
		{
			m_fMoveX = x;
			m_fMoveY = y;
			m_bAction = true;
			m_aniReel.setPlay ();
			m_spriteReel.alpha = 0;
		}

		public void updateShack(float fPower)
		{
			if (m_bAction)
			{
				// Power 0 is the final frame, which restores the base position and full reel
				// alpha.
				if (fPower == 0)
				{
					m_tm.localPosition = m_v2Base;
					m_spriteReel.alpha = 1;
					m_bAction = false;
				}
				else
				{
					// The offset is random within ±amplitude scaled by power, while reel alpha
					// rises as power falls.
					m_v2Shack.x = m_v2Base.x + Random.Range (-m_fMoveX, m_fMoveX) * fPower;
					m_v2Shack.y = m_v2Base.y + Random.Range (-m_fMoveY, m_fMoveY) * fPower;
					m_spriteReel.alpha = 1 - fPower;
					m_tm.localPosition = m_v2Shack;
				}
			}
		}

		public void setNumShow()
		{
			m_bAction = true;
			m_widgetNum.gameObject.SetActive (true);
			m_widgetNum.alpha = 0;

			// Counts of 10 or more show tens and units, so 12 shows as 1 and 2.
			if (m_iCount < 10)
			{
				m_arySpriteNum [0].spriteName = "fs_num_" + m_iCount.ToString ();
				m_arySpriteNum [1].alpha = 0;
			}
			else
			{
				m_arySpriteNum [0].spriteName = "fs_num_" + (m_iCount/10).ToString ();
				m_arySpriteNum [1].spriteName = "fs_num_" + (m_iCount%10).ToString ();
				m_arySpriteNum [1].alpha = 1;
			}
		}

		public void updateNumShow()
		{
			if (m_bAction)
			{
				m_widgetNum.alpha += 0.1f;
				if (m_widgetNum.alpha == 1)
				{
					m_bAction = false;
				}
			}
		}

		public void updateReset()
		{
			if (!m_bAction)
			{
				return;
			}

			m_spriteReel.alpha -= 0.1f;
			m_widgetNum.alpha -= 0.1f;

			// Once the reel has faded out, both the number and the reel objects are deactivated.
			if (m_spriteReel.alpha <= 0)
			{
				m_bAction = false;
				m_widgetNum.gameObject.SetActive (false);
				m_aniReel.gameObject.SetActive (false);
			}
		}
	}
}
