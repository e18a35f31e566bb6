/*
 * Runs one clickable food item. Hovering switches between a glowing and a plain cover. The first
 * click locks the item and reports its index through m_FUNClick. SetFood reveals the food with a
 * red ball, which PlayRedBall slides and fades out over 15 Update frames. m_bHover is the lock
 * shared by click and hover, and only setbMove(false) clears it.
 */
using UnityEngine;
using System;

namespace Galrimex
{
	public class Food : MonoBehaviour
	{
		public delegate void FUNDEF_Click( int index );

		public event FUNDEF_Click m_FUNClick;

		public UISprite m_Food;
		public UISprite m_RedBall;
		public Transform m_FoodTrans;
		public Transform m_RedBallTrans;

		private bool m_bIsGlow =false;
		private bool m_bHover = false;
		private int iIndex;

		private Vector2 m_Pos = Vector2.zero;
		private Vector2 m_InitPos = Vector2.zero;
		private Vector2 m_TargetPos = new Vector2 (965, 516);
		private int m_iTimer = 0;
		private float m_fAlpha = 1f;
		public bool m_bIsPlayRedBall = false;

		void Awake()
		{
			m_RedBall.alpha  = 0f;
			// From the starting (965, 516) this gives x = 965 - 720 + 80 = 325 and y = 360 - 516 -
			// 80 = -236, the local point the ball moves to.
			m_TargetPos.x = m_TargetPos.x - 720 + 80;
			m_TargetPos.y = 360 - m_TargetPos.y - 80;
			// The index is the last character of the sprite's name: a name ending in 3 gives 3,
			// and a non-digit leaves 0.
			int.TryParse (m_Food.name.Remove (0, m_Food.name.Length - 1), out iIndex);
			UIEventListener.Get (m_Food.gameObject).onClick = OnFoodClick;
			UIEventListener.Get (m_Food.gameObject).onHover = OnFoodHover;
		}

		void Update()
		{
			if( m_bIsPlayRedBall )
			{
				m_iTimer++;
				m_Pos = Vector2.Lerp (m_InitPos, m_TargetPos, m_iTimer / 15f);
				m_RedBallTrans.localPosition = m_Pos;
				m_fAlpha = Mathf.Lerp (1, 0, m_iTimer / 15f);
				m_RedBall.alpha = m_fAlpha;
				// At frame 15 t reaches 1, so the ball stops exactly on the target, fully
				// transparent.
				if (m_iTimer == 15 ) 
				{
					m_iTimer = 0;
					m_bIsPlayRedBall = false;
				}
			}
		}

		public void SetFood(string food,int redball)
		{
			m_RedBall.alpha = 1f;

			if (m_bIsGlow) 
			{
				m_Food.spriteName = food+"glow";
				m_RedBall.spriteName = "redball_+"+redball.ToString ();
				m_RedBall.depth = 103;

			} 
			else 
			{
				m_Food.spriteName = food;
				m_RedBall.spriteName = "redball_dark_+"+redball.ToString ();
				// Unglowing, the ball is drawn just behind the food.
				m_RedBall.depth = m_Food.depth-1;
			}

			m_Pos.x = m_FoodTrans.localPosition.x;
			m_Pos.y = m_FoodTrans.localPosition.y+39;
			m_RedBallTrans.localPosition = m_Pos;
		}

		public void SetCoverGlow(bool glow)
		{
			m_RedBall.alpha = 0f;
			m_bIsGlow = glow;
			if (m_bIsGlow) 
			{
				m_Food.spriteName = "coverglow";
			} 
			else 
			{
				m_Food.spriteName = "cover";
			}
		}

		void OnFoodClick(GameObject obj)
		{
			if (m_bHover)
				return;

			m_bHover = true;
			if (m_FUNClick != null)
			{
				m_FUNClick (iIndex);
			}
		}

		public void OnFoodHover(GameObject obj, bool isOver)
		{
			if (m_bHover)
				return ;
			SoundMgr.m_Instance.PlaySound (11,1);
			SetCoverGlow (isOver);
		}

		public void PlayRedBall()
		{
			m_bIsPlayRedBall = true;
			m_iTimer = 0;
			m_InitPos = m_RedBallTrans.localPosition;
			m_fAlpha = 1;
		}

		public void setbMove(bool b)
		{
			m_bHover = b;
		}

		public void closeGlow()
		{
			// Only the flag changes; the sprite keeps its look until the next SetFood picks the
			// plain and dark variants.
			m_bIsGlow = false;
		}
	}
}
