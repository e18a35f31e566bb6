/*
 * Runs one damage popup: a player name over a background plus a row of digit sprites, animated
 * frame by frame. Play fills in the contents and starts a state machine in Update that zooms in,
 * drifts upward and then fades. Stop hides everything and returns to IDLE so the manager can reuse
 * the unit. InitUnit must run once first, because it caches the transform and widget and builds
 * the digit sprites.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dralano
{
	public class BossHurtUnit : MonoBehaviour
	{
		public enum enuStatus
		{
			IDLE = 0,
			ZOOM,
			MOVE,
			FADE,
		}
		public enuStatus m_Status;

		public UILabel m_PlayerName;
		public UISprite m_NameBg;

		/// <summary>
		/// Wraps one digit sprite, which starts fully transparent.
		/// </summary>
		public class Number
		{
			private GameObject m_Number;
			private Transform m_Transform;
			private UISprite m_Sprite;

			private Vector2 m_Pos = new Vector2();

			public Number(GameObject obj)
			{
				m_Number = obj;
				m_Transform = obj.transform;
				m_Sprite = m_Number.GetComponent <UISprite>();

				m_Sprite.alpha = 0;
			}

			public void SetPos(int PosX, int PosY)
			{
				// Reads the current position first so z is kept while x and y are replaced.
				m_Pos = m_Transform.localPosition;

				m_Pos.x = PosX;
				m_Pos.y = PosY;

				m_Transform.localPosition = m_Pos;
			}

			public void SetNum(string num, Color c)
			{
				m_Sprite.spriteName = num;
				m_Sprite.color = c;
			}

			public void SetDepth(int d)
			{
				m_Sprite.depth = d;
			}

			public void SetAlpha(float a)
			{
				m_Sprite.alpha = a;
			}

		}
		private UIWidget m_Widget;
		private Transform m_Trans;
		private int m_iWidth;
		private List<Number> m_NumberList = new List<Number>();

		private int i;
		private string m_sNum = string.Empty;

		private float m_fMaxScale = 1f;
		private Vector3 m_vScale = Vector3.zero;
		private Vector3 m_vPos = Vector3.zero;
		private float m_fAlpha = 1f;
		private int width;
		private int m_iTimer;
		private int m_iPlayTick;
		private float m_fScale;
		private static int m_iDistance = 50;

		public GameObject m_Hit;

		public Transform m_ShowUnit;

		void Update()
		{
			switch(m_Status)
			{
			case enuStatus.IDLE:
				return;
			case enuStatus.ZOOM:
				m_iTimer++;


				// Scale climbs linearly from 0 to m_fMaxScale over m_iPlayTick frames. The state
				// changes only when the timer equals the tick count exactly.
				m_fScale = Mathf.Lerp(0f, m_fMaxScale, ((float)m_iTimer / (float)m_iPlayTick));
				m_vScale.x = m_fScale;
				m_vScale.y = m_fScale;
				m_vScale.z = m_fScale;
				m_ShowUnit.localScale = m_vScale;
				if(m_iTimer == m_iPlayTick)
				{
					m_iTimer = 0;
					m_Status = enuStatus.MOVE;
				}
				break;
			case enuStatus.MOVE:
				// This is integer division: a tick count of 10 moves 5 units a frame and a count
				// of 5 moves 10, so the rise is roughly 50 either way.
				m_vPos.y += m_iDistance / m_iPlayTick;
				m_Trans.localPosition = m_vPos;
				if(m_iTimer >= m_iPlayTick)
				{
					m_iPlayTick = 0;
					m_Status = enuStatus.FADE;
					return;
				}
				m_iTimer++;
				break;
			case enuStatus.FADE:
				// Alpha drops by 0.1 each frame, so the fade lasts about ten frames before Stop is
				// called.
				m_fAlpha -= 0.1f;
				if(m_fAlpha <= 0f)
				{
					Stop();
				}
				m_Widget.alpha = m_fAlpha;
				break;
			}
		}

		public void InitUnit(int digit, GameObject numberPrefab)
		{
			m_Trans = transform;
			m_Widget = GetComponent<UIWidget>();

			m_iWidth = numberPrefab.GetComponent <UISprite>().width;
			for(i = 0; i < digit; ++i)
			{
				GameObject obj = NGUITools.AddChild(gameObject, numberPrefab);
				obj.transform.parent = m_ShowUnit;
				obj.transform.localScale = Vector3.one;
				m_NumberList.Add(new Number(obj));
				// Centres the row on x = 0: with 3 digits of width 20 the positions are -20, 0 and
				// 20.
				m_NumberList[i].SetPos(i * m_iWidth - (digit - 1) * m_iWidth / 2, 0);
			}

			Stop();
		}

		/// <summary>
		/// The score must have no more digits than InitUnit built. Only the first Length sprites
		/// are repositioned and shown, and each uses its digit character as the sprite name.
		/// </summary>
		private void SetNum(int num, Color c)
		{
			m_sNum = num.ToString();

			for(i = 0; i < m_sNum.Length; ++i)
			{
				m_NumberList[i].SetPos(i * m_iWidth - (m_sNum.Length - 1) * m_iWidth / 2, 0);
				m_NumberList[i].SetNum(m_sNum.Substring(i, 1), c);
				m_NumberList[i].SetAlpha(1f);
			}
		}

		public void Play(string player, int score, Color color, int depth, float maxScale, int playTick, Vector3 pos)
		{
			m_Status = enuStatus.IDLE;

			m_PlayerName.color = color;
			m_PlayerName.text = player;

			m_fMaxScale = maxScale;
			m_iPlayTick = playTick;
			m_iTimer = 0;

			// The background is the name's width plus 10, and never narrower than 80.
			width = m_PlayerName.width + 10;
			if(width < 80) width = 80;
			m_NameBg.width = width;

			for(i = 0; i < m_NumberList.Count; ++i)
			{
				m_NumberList[i].SetDepth(depth);
			}
			m_PlayerName.depth = depth;
			// One below the label so the background draws behind the name.
			m_NameBg.depth = depth - 1;
			SetNum(score, color);

			m_fAlpha = 1f;
			m_Widget.alpha = m_fAlpha;

			// Scale starts at zero so the ZOOM state grows the popup from nothing.
			m_fScale = 0f;
			m_vScale.x = m_fScale;
			m_vScale.y = m_fScale;
			m_vScale.z = m_fScale;
			m_ShowUnit.localScale = m_vScale;

			m_vPos = pos;
			m_Trans.localPosition = m_vPos;

			m_Hit.SetActive(true);

			m_Status = enuStatus.ZOOM;
		}

		public void Stop()
		{
			m_fAlpha = 0f;
			m_Widget.alpha = m_fAlpha;
			m_iTimer = 0;

			m_Hit.SetActive(false);

			for(i = 0; i < m_NumberList.Count; ++i)
			{
				m_NumberList[i].SetAlpha(m_fAlpha);
			}
			m_Status = enuStatus.IDLE;
		}
	}
}
