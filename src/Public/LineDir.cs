/*
 * Plays a fade-out on a line's direction marker. Awake spawns m_iTrailCount trail sprites from
 * m_TrailPrefab as children of the marker. SetRunEnd starts an animation lasting m_DirUpdateTick
 * frames, in which each trail slides back to x 0 while fading and the marker's own sprite fades
 * from 1 to 0. Reset restores the starting positions and alphas.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Public
{
	public class LineDir : MonoBehaviour {
		public class TrailUnit{

			 UISprite m_Sprite;
			Transform m_Trans;
			Vector2 m_Pos = Vector2.zero;
			int m_iInitX;
			float m_fInitAlpha;
			private bool m_bIsEnd;
			private int m_iTimer;

			public TrailUnit(UISprite e_Sprite, int x , float a, int depth)
			{
				m_Sprite = e_Sprite;
				m_Sprite.depth = depth;
				m_Trans = m_Sprite.transform;
				m_iInitX = x;

				m_fInitAlpha =a;
				m_Sprite.alpha = m_fInitAlpha;
				m_Pos.x = m_iInitX;
				
				m_Trans.localPosition = m_Pos;

			}
			
			public void EndUpdate(){
				if(m_bIsEnd){		
					// With the default tick of 6, a trail starting at x -20 moves through -20 at
					// timer 0 and -10 at timer 3, reaching 0 at timer 6, when the flag clears.
					m_Pos.x = Mathf.Lerp( m_iInitX, 0, (float)m_iTimer / (float)m_DirUpdateTick);
					m_Sprite.alpha = Mathf.Lerp(m_fInitAlpha, 0, (float)m_iTimer / (float)m_DirUpdateTick);
					m_Trans.localPosition = m_Pos;
					
					if(m_iTimer == m_DirUpdateTick){
						m_bIsEnd = false;
					}
					m_iTimer++;
				}
			}
			public void EndPlay(){
				m_bIsEnd = true;
				m_iTimer = 0;
			}

			public void Reset(){
				m_bIsEnd = false;
				m_iTimer = 0;
				m_Sprite.alpha = m_fInitAlpha;
				m_Pos.x = m_iInitX;
				m_Trans.localPosition = m_Pos;
			}
		}

		[SerializeField] int m_iTrailCount;
		[SerializeField] GameObject m_TrailPrefab;

		/// <summary>
		/// Static, so one value times every LineDir and also DrawLineMgr's reset delay.
		/// </summary>
		public static int m_DirUpdateTick = 6;

		private int i;
		List<TrailUnit> m_Trails = new List<TrailUnit>();

		UISprite m_Dir;

		private bool m_bIsRunEnd;
		private int m_iTimer;
		void Awake()
		{
			m_Dir = GetComponent<UISprite> ();

			for(i = 0; i < m_iTrailCount; ++i)
			{
				GameObject tmpData = NGUITools.AddChild(this.gameObject, m_TrailPrefab);

				// If a trail cannot be created, every trail is dropped and the count is zeroed, so
				// the loops in Update, SetRunEnd and Reset do nothing.
				if(tmpData == null)
				{
					m_iTrailCount = 0;
					m_Trails.Clear();
					return;
				}

				// Trail i starts at x -(i+1)*10, with alpha (count-i)*0.2 and depth i; three
				// trails start at x -10, -20, -30 with alpha 0.6, 0.4, 0.2.
				m_Trails.Add(new TrailUnit(tmpData.GetComponent<UISprite>(), (i+1)*-10, ((float)m_iTrailCount - (float)i) * 0.2f, i));
			}
		}

		void Update()
		{
			if(m_bIsRunEnd){

				for(i = 0; i < m_iTrailCount; ++i){
					m_Trails[i].EndUpdate();
				}
				m_Dir.alpha = Mathf.Lerp( 1, 0, (float)m_iTimer / (float)m_DirUpdateTick);
				m_iTimer++;
			}
		}

		public void SetRunEnd()
		{
			m_bIsRunEnd = true;
			for(i = 0; i < m_iTrailCount; ++i){
				m_Trails[i].EndPlay();
			}
			m_iTimer = 0;
		}
		public void Reset()
		{
			m_bIsRunEnd = false;

			m_iTimer = 0;
			for(i = 0; i < m_iTrailCount; ++i){
				m_Trails[i].Reset();
			}
			
			m_Dir.alpha = 1;
		}
	}
}
