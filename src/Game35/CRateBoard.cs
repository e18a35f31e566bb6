/*
 * Slides a rate board up from below and back out of view, easing its motion with a per-frame force
 * value. As the board moves, the shield widget's alpha follows the board's height.
 * onClickTryToShow chooses whether to show or hide, and tick, run from Update, steps that
 * animation until it settles. Start switches the object off, so the animation only runs once
 * something activates the object again.
 */
using UnityEngine;

namespace Game35
{
	public class CRateBoard : MonoBehaviour {

		private CBaseWidget		pageInfo;
		private float shieldLocationStandard;

		public CBaseWidget m_base;
		public CBaseWidget shield;
		private int animateType;
		private float force;
		private float degree;

		private CGame35Main m_game35Main;
		private int m_iFallHight;
		void Awake()
		{
			m_game35Main = transform.root.Find ("Game35Main").GetComponent<CGame35Main> ();
			m_base = transform.GetComponent<CBaseWidget> ();
			shield = transform.root.Find ("Game35Main/gameScriptContainer").GetComponent<CBaseWidget> ();
			m_base.y = -660.0f;
		}
		void Start () {
			m_base._Visible = false;
			gameObject.SetActive (false);
		}
		
		/// <summary>
		/// A visible board starts hiding with force 30. A hidden board starts showing from its
		/// parked height of -660 with force 50 and plays sound 0.
		/// </summary>
		public void onClickTryToShow()
		{
			
			if (m_base._Visible) {
					force = 30.0f;
					animateType = 1;
			} else {
				force = 50.0f;
				animateType = 2;
				degree = 0.0f;
				m_base._Visible = true;
				m_game35Main.effectSound (0);
			}
		}

		// Update is called once per frame
		void			Update () 
		{					
			tick ();

		}

		public void tick() {
			if (animateType == 1) { // hide animation
				// Force drops by 10 each frame. From 30, the board first rises by 20, 10 and 0,
				// then falls faster each frame until it passes -660.
				force -= 10.0f;
				m_base.y += force;
				shieldLocationStandard = -1.0f * m_base.y;
				shield._alpha = shieldLocationStandard / 660.0f;
				if (m_base.y <= -660.0f) {
					m_base.y = -660.0f;
					m_base._Visible = false;
					shield._alpha = 1.0f;
					gameObject.SetActive (false);
					animateType = 0;
				}
			} else if (animateType == 2) { // show animation
				// Once the board is at or above the rest height m_iFallHight, it bounces: force
				// shrinks by 0.8 each frame, so from 50 it falls below 0.1 after 28 frames. If the
				// cosine term drops the board below rest, the next frame takes the climb branch
				// and restarts degree at 0.
				if (m_base.y >= m_iFallHight) {
					force *= 0.8f;
					m_base.y = m_iFallHight + force * Mathf.Cos (degree);
					degree += 0.4f;
					if (force < 0.1f) {
						m_base.y = m_iFallHight;
						animateType = 0;
					}
				} else {
					degree = 0.0f;
					m_base.y += force;
				}
				// Alpha is 0 at the rest height and reaches 1 when the board is 660 below it.
				shieldLocationStandard = -1.0f * (m_base.y - m_iFallHight);
				shield._alpha = shieldLocationStandard / 660.0f;
			}
		}
	}
}
