using UnityEngine;

namespace Game12
{
	/// <summary>
	/// One word animation of the table (PlayGame.actionTextAni: 0 chow, 1 pong, 2 kong, 3 listen, 4
	/// win, 5 drawn game): setPlay runs its frames, sprite names m_sName + frame number, one frame
	/// every m_iFrameTime updates, holding the last one until Stop.
	/// </summary>
	public class TextAni : MonoBehaviour
	{
		public UISprite sprite;
		public string m_sName = "word";
		public int m_iFrames = 8;
		public int m_iFrameTime = 3;

		private bool m_bPlay;
		private int m_iTime;

		public void setPlay()
		{
			m_bPlay = true;
			m_iTime = 0;
			ShowFrame(0);
		}

		public void Stop()
		{
			m_bPlay = false;
			m_iTime = 0;
		}

		private void ShowFrame(int frame)
		{
			if (sprite == null)
			{
				sprite = GetComponent<UISprite>();
			}
			if (sprite != null)
			{
				sprite.spriteName = m_sName + frame;
			}
		}

		private void Update()
		{
			if (!m_bPlay)
			{
				return;
			}
			m_iTime++;
			int frame = m_iTime / m_iFrameTime;
			if (frame < m_iFrames && m_iTime % m_iFrameTime == 0)
			{
				ShowFrame(frame);
			}
		}
	}
}
