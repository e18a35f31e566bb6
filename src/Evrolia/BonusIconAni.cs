using UnityEngine;

namespace Evrolia
{
	/// <summary>
	/// Plays a 30-frame sprite sequence once, advancing one frame every m_iTick updates, then stops
	/// on frame 0.
	/// </summary>
	public class BonusIconAni : MonoBehaviour
	{
		/// <summary>
		/// The m_ sprite.
		/// </summary>
		private UISprite			m_Sprite		= null;
		/// <summary>
		/// The time.
		/// </summary>
		private int					Timer;

		/// <summary>
		/// The i index.
		/// </summary>
		private int					m_iIndex		= 0;

		/// <summary>
		/// The i tick.
		/// </summary>
		private int					m_iTick			= 0;

		/// <summary>
		/// The m_b is play.
		/// </summary>
		private bool				m_bIsPlay		= false;

		/// <summary>
		/// The frames.
		/// </summary>
		private string[]			frames			= new string[30];

		/// <summary>
		/// Start this instance.
		/// </summary>
		private void Start()
		{
			m_Sprite = transform.GetComponent<UISprite>();

			for( int i = 0; i < frames.Length; i++)
			{
				frames[i] = "icon_10_B_00" + (i + 1).ToString("00");
			}
		}

		private void Update()
		{
			if( m_bIsPlay )
			{
				Timer++;

				// A tick of zero or less never equals the counter after the increment, so the
				// animation stays on its first frame.
				if( Timer == m_iTick )
				{
					m_iIndex++;

					// After the last frame the index wraps to 0 and playing stops, so the sequence
					// ends showing its first frame.
					if( m_iIndex > frames.Length - 1 )
					{
						m_iIndex = 0;
						m_bIsPlay = false;
					}

					m_Sprite.spriteName = frames[ m_iIndex ];
					Timer = 0;
				}
			}
		}

		/// <summary>
		/// Plaies the bonus icon ani.
		/// </summary>
		public void PlayBonusIconAni(int tick)
		{
			m_bIsPlay = true;
			m_Sprite.alpha = 1f;
			m_iIndex = 0;
			m_Sprite.spriteName = frames[ m_iIndex ];
			m_iTick = tick;
			Timer = 0;
		}

		/// <summary>
		/// Stops the bonus icon ani.
		/// </summary>
		public void StopBonusIconAni()
		{
			m_bIsPlay = false;
			m_Sprite.alpha = 0f;
			m_iIndex = 0;
			m_Sprite.spriteName = frames[ m_iIndex ];
		}
	}
}
