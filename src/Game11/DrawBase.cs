/*
 * Extends UISprite with a top-left pivot set in Awake, visibility tied to the GameObject's active
 * state, and x/y properties cached in m_vecBallPos. Its y is screen-style: positive values move
 * down and are stored as negated local y.
 */
using UnityEngine;

namespace Game11
{
	public class DrawBase : UISprite
	{
		protected Vector3 m_vecBallPos = Vector3.zero;


		protected override void Awake()
		{
			base.Awake();
			setPovit(UIWidget.Pivot.TopLeft);
		}
			
		public virtual bool visible
		{
			get
			{
				return gameObject.activeSelf;
			}
			set
			{
				gameObject.SetActive(value);
			}
		}

		public void setPovit(UIWidget.Pivot p)
		{
			base.mPivot = p;
		}

		public float x
		{
			get
			{
				return m_vecBallPos.x;
			}
			set
			{
				setLocation(value, m_vecBallPos.y);
			}
		}

		/// <summary>
		/// Example: setting y to 28 stores local y -28, and reading y returns 28 again.
		/// </summary>
		public virtual float y
		{
			get
			{
				return -m_vecBallPos.y;
			}
			set
			{
				setLocation(m_vecBallPos.x, -value);
			}
		}

		public void setLocal(float x, float y)
		{
			setLocation(x, -y);
		}

		protected void setLocation( float x, float y )
		{
			m_vecBallPos.x = x;
			m_vecBallPos.y = y;
			gameObject.transform.localPosition = m_vecBallPos;
		}
	}
}
