/*
 * Moves one icon from a reel cell into a slot of a CMonsGroup. setPlay arms it, and tick, called
 * every frame, raises alpha by 0.05 until it reaches 0.3 (about six calls), then plays the tween
 * once.
 */
using UnityEngine;

namespace Dalnetia
{
	public class CMonsCatchUnit
	{
		public Transform m_tm;
		public UIWidget m_widget;
		public UISprite m_spriteIcon;
		public TweenTransform m_tweenTm;

		private int m_iAniType = 0;

		public CMonsCatchUnit(GameObject obj)
		{
			m_widget = obj.GetComponent<UIWidget> ();
			m_spriteIcon = obj.transform.GetChild (1).GetComponent<UISprite> ();
			m_tweenTm = obj.GetComponent<TweenTransform> ();
			m_tm = obj.transform;
			m_widget.alpha = 0;
		}

		public void setPlay(Transform tmEnd, int iconIndex)
		{
			m_tweenTm.to = tmEnd;
			m_spriteIcon.spriteName = "iconBonus_0" + iconIndex.ToString ();
			m_tweenTm.ResetToBeginning ();
			m_iAniType = 1;
		}

		public void tick()
		{
			if (m_iAniType == 0)
			{
				return;
			}
			if (m_iAniType == 1)
			{
				m_widget.alpha += 0.05f;
				if (m_widget.alpha >= 0.3f)
				{
					m_tweenTm.Play (true);
					m_iAniType = 0;
				}
			}
		}
	}
}
