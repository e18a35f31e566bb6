using UnityEngine;

namespace Game09
{
	/// <summary>
	/// The three reels. They spin from RunBeforeResult; StartGame gives the symbols they stop on.
	/// A reel stops on its button or by itself after its turn of frames; one that stops by itself
	/// reports its index through StopButton, and STOPALL follows once all three stand.
	/// </summary>
	public class IconScroll : MonoBehaviour
	{
		public UISprite[] reels = new UISprite[3];
		public string iconPreName = "icon";
		public int symbolCount = 7;
		/// <summary>
		/// Frames after the result before reel 1 stops by itself; each next reel waits as long again.
		/// </summary>
		public int autoStopFrames = 60;
		public System.Action<int> StopButton;

		int[] m_Result = new int[3];
		int[] m_Shown = { 1, 1, 1 };
		bool[] m_Running = new bool[3];
		bool[] m_StopAsked = new bool[3];
		bool m_HasResult;
		int m_Frame;

		public void Reset()
		{
			for (int i = 0; i < 3; i++)
			{
				m_Running[i] = false;
				m_StopAsked[i] = false;
			}
			m_HasResult = false;
		}

		public void Initial()
		{
			m_Frame = 0;
		}

		public void RunBeforeResult()
		{
			for (int i = 0; i < 3; i++)
			{
				m_Running[i] = true;
				m_StopAsked[i] = false;
			}
			m_HasResult = false;
			m_Frame = 0;
		}

		public void StartGame(int i1, int i2, int i3)
		{
			m_Result[0] = i1;
			m_Result[1] = i2;
			m_Result[2] = i3;
			m_HasResult = true;
			m_Frame = 0;
		}

		/// <summary>
		/// True from the result until all three reels stand.
		/// </summary>
		public bool bShowingResult { get { return m_HasResult; } }

		public void StopScroll1() { m_StopAsked[0] = true; }
		public void StopScroll2() { m_StopAsked[1] = true; }
		public void StopScroll3() { m_StopAsked[2] = true; }

		public void StopAll()
		{
			for (int i = 0; i < 3; i++)
				m_StopAsked[i] = true;
		}

		/// <summary>
		/// The symbol reel index shows now (1-based).
		/// </summary>
		public int GetShown(int index)
		{
			return m_Shown[index];
		}

		public void tick()
		{
			bool anyRunning = false;
			m_Frame++;
			for (int i = 0; i < 3; i++)
			{
				if (!m_Running[i])
					continue;
				if (m_HasResult && (m_StopAsked[i] || m_Frame >= autoStopFrames * (i + 1)))
				{
					m_Running[i] = false;
					m_Shown[i] = m_Result[i];
					if (!m_StopAsked[i] && StopButton != null)
						StopButton(i);
				}
				else
				{
					m_Shown[i] = m_Shown[i] % symbolCount + 1;
					anyRunning = true;
				}
				if (reels[i] != null)
					reels[i].spriteName = iconPreName + m_Shown[i];
			}
			if (m_HasResult && !anyRunning && !m_Running[0] && !m_Running[1] && !m_Running[2])
			{
				m_HasResult = false;
				if (StopButton != null)
					StopButton((int)GridAction.STBUTTON.STOPALL);
			}
		}
	}
}
