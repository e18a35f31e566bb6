/*
 * Helpers for a versus catch effect. CVSCatchUnit wraps one unit object: it shakes the unit in
 * place, scales its orb, and pulls it toward the parent origin while spinning. CLoseFuZhou slides
 * two halves of a lose overlay apart while fading it. Both take a progress or power value on each
 * call.
 */
using UnityEngine;

namespace Dalnetia
{
	public class CVSCatchUnit
	{
		private bool m_bAction;
		public UnityEngine.Transform m_tm;
		public UIWidget m_widget;
		public UIWidget m_widgetBall;
		public UISprite m_spriteIcon;
		private CSpriteAni m_aniBoss;
		public CSpriteAni m_aniBurst;
		private UnityEngine.Transform m_tmBall;
		private UnityEngine.Transform m_tmLoseFuZhou;
		public CLoseFuZhou m_loseFuZhou;

		private Vector2 m_v2Base;
		private Vector2 m_v2ActionPos;
		private Vector2 m_v2Scale;

		public CVSCatchUnit(GameObject obj)
		{
			m_tm = obj.transform;
			m_widget = obj.GetComponent<UIWidget>();
			// Child objects are found by name, so a missing child makes the constructor throw.
			m_widgetBall = m_tm.Find("SpriteOrb").GetComponent<UIWidget>();
			m_spriteIcon = m_tm.Find("SpriteIcon").GetComponent<UISprite>();
			m_aniBurst=m_tm.Find("SpriteBurst").GetComponent<CSpriteAni>();
			m_aniBoss = m_spriteIcon.GetComponent<CSpriteAni>();
			m_v2Scale = Vector2.one;
			m_tmBall=m_widgetBall.transform;
			m_tmLoseFuZhou=m_tm.Find("loseFuZhou");
			m_loseFuZhou=new CLoseFuZhou(m_tmLoseFuZhou.gameObject);
			m_loseFuZhou.m_widget.alpha=0;
			// The rest position is captured here; shake and move both work from it.
			m_v2Base=m_tm.localPosition;
		}

		public void playIcon()
		{
			m_aniBoss.setPlay();
		}

		public void setShack()
		{
			m_bAction=true;
			m_loseFuZhou.m_widget.alpha=1.0f;
		}

		public void updateShack(float fPower)
		{
			if(m_bAction)
			{
				// Only a power of exactly 1 ends the shake and snaps the unit back. Otherwise it
				// jitters by up to 5 units scaled by the power, and the orb is scaled to 1.25 ×
				// power.
				if(fPower == 1)
				{
					m_tm.localPosition=m_v2Base;
					m_bAction=false;
				}
				else
				{
					m_v2ActionPos.x=m_v2Base.x+Random.Range(-5,5)*fPower;
					m_v2ActionPos.y=m_v2Base.y+Random.Range(-5,5)*fPower;
					m_tm.localPosition=m_v2ActionPos;
				}

				m_v2Scale.x=fPower;
				m_v2Scale.y=fPower;
				m_tmBall.localScale=m_v2Scale*1.25f;
			}
		}

		public void updateMove(float fTime)
		{
			// Moves linearly from the rest position to the parent origin as fTime goes from 0 to
			// 1, turning 5 degrees per call.
			m_v2ActionPos.x=(1-fTime)*m_v2Base.x;
			m_v2ActionPos.y=(1-fTime)*m_v2Base.y;
			m_tm.localPosition=m_v2ActionPos;
			m_tm.Rotate(Vector3.back*5);
		}
	}

	public class CLoseFuZhou
	{
		public UIWidget m_widget;
		private UnityEngine.Transform m_tmFuZhouUp;
		private UnityEngine.Transform m_tmFuZhouDown;
		private Vector2 m_v2Up;
		private Vector2 m_v2Down;

		public CLoseFuZhou(GameObject obj)
		{
			m_widget = obj.GetComponent<UIWidget>();
			m_tmFuZhouUp=obj.transform.Find("SpriteFuZhouUp").transform;
			m_tmFuZhouDown=obj.transform.Find("SpriteFuZhouDown").transform;
			m_v2Up=m_tmFuZhouUp.localPosition;
			m_v2Down=m_tmFuZhouDown.localPosition;
		}

		public void updateLoseAni(float fTime)
		{
			// Full alpha until halfway, then 2 × (1 - t), so 0.75 gives 0.5 and 1 gives 0.
			if(fTime >= 0.5f)
			{
				m_widget.alpha=2*(1-fTime);
			}

			// The halves move 1 unit further apart per call, starting from positions that are
			// never reset.
			m_v2Up.x--;
			m_v2Down.x++;
			m_tmFuZhouUp.localPosition=m_v2Up;
			m_tmFuZhouDown.localPosition=m_v2Down;
		}
	}


}
