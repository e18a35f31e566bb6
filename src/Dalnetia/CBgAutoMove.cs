/*
 * Scrolls a UITexture sideways each frame by changing uvRect.x by m_fMove. The direction is
 * negative when m_bToRight is set. Once x passes -1 or 1, it shifts back by one whole unit so the
 * offset stays bounded.
 */
using UnityEngine;

namespace Dalnetia
{
	public class CBgAutoMove : MonoBehaviour {
		
		public bool m_bToRight = false;
		public float m_fMove = 0.01f;
		private UITexture m_uitex;
		private Rect m_uvRect;
		
		void Start()
		{
			m_uitex = GetComponent<UITexture>();
			m_uvRect = m_uitex.uvRect;
		}
		
		void Update()
		{
			if(m_bToRight == true)
			{
				if(m_uitex.uvRect.x <= -1)
				{
					m_uvRect.x = m_uitex.uvRect.x + 1;
				}else{
					m_uvRect.x -= m_fMove;
				}
			}else{
				if(m_uitex.uvRect.x >= 1)
				{
					m_uvRect.x = m_uitex.uvRect.x -1;
				}else{
					m_uvRect.x += m_fMove;
				}
			}
			m_uitex.uvRect = m_uvRect;
		}
	}
}
