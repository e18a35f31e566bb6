/*
 * Cycles a UISprite through the names in m_sSprName at m_fFPS frames per second while m_bPlay is
 * set, looping to the first name; play shows it and restarts, stop hides it.
 */
using UnityEngine;

namespace Game03 {
	public class HoldTipAni : MonoBehaviour {
		public string[] m_sSprName;
		public bool m_bPlay;

		public float m_fFPS = 20;
		private UISprite m_Sprite;
		private float m_fTime = 0;
		private int m_nNowFrame = 0;

		// Use this for initialization
		void Awake () {
			m_Sprite = GetComponent<UISprite>();
		}
		
		// Update is called once per frame
		void Update () {
			if(m_bPlay){
				m_fTime += Time.deltaTime;

				// The timer resets to 0 instead of subtracting the interval, dropping leftover
				// time.
				if(m_fTime >= 1/m_fFPS){
					m_Sprite.spriteName = m_sSprName[m_nNowFrame];
					m_nNowFrame++;
					m_fTime = 0;

					if(m_nNowFrame >= m_sSprName.Length){
						m_nNowFrame = 0;
					}
				}
			}
		}

		public void play(){
			m_Sprite.alpha = 1;
			m_nNowFrame = 0;
			m_bPlay = true;
		}
		public void stop(){
			if(m_bPlay){
				m_Sprite.alpha = 0;
				m_nNowFrame = 0;
				m_fTime = 0;
				m_bPlay = false;
			}
		}

		public void hide(){
			m_Sprite.alpha = 0;
		}
	}
}
