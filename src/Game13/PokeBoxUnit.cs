using UnityEngine;

namespace Game13
{
	/// <summary>
	/// One pickable box. showResult breaks it open over two front frames, then shows the number
	/// inside; a box the player picked also lights that number on the card and reports the finished
	/// reveal to PokeBox, while a box opened at the end of the round is only shown, dimmed.
	/// </summary>
	public class PokeBoxUnit : MonoBehaviour
	{
		public UISprite m_sprFront;
		public UILabel m_txtNumber;
		public bool m_bIsPoke = false;
		/// <summary>Frames each broken front stays before the next one.</summary>
		public int m_nFrameTime = 5;

		string[] m_sBrokenFront;
		string m_sFrontName;
		int m_nResult;
		bool m_bByPlayer;
		int m_nCount = -1;

		void Awake ()
		{
			m_sFrontName = m_sprFront.spriteName;
		}

		public void setBrokenFrontName (string[] names)
		{
			m_sBrokenFront = names;
		}

		public void reset ()
		{
			m_bIsPoke = false;
			m_nCount = -1;
			m_sprFront.spriteName = m_sFrontName;
			m_sprFront.alpha = 1f;
			m_txtNumber.gameObject.SetActive (false);
		}

		public void showResult (int result, bool byPlayer)
		{
			if (m_bIsPoke)
				return;
			m_bIsPoke = true;
			m_nResult = result;
			m_bByPlayer = byPlayer;
			m_nCount = 0;
			if (byPlayer)
				SoundPlayer.PlaySound (Game13Sound.GetInstance.GetSound (Game13Sound.SOUND_TYPE.POKE), false);
		}

		void Update ()
		{
			if (m_nCount < 0)
				return;

			int frame = m_nCount / m_nFrameTime;
			m_nCount++;
			if (frame < m_sBrokenFront.Length) {
				m_sprFront.spriteName = m_sBrokenFront [frame];
				return;
			}

			m_nCount = -1;
			m_sprFront.alpha = 0f;
			m_txtNumber.text = m_nResult.ToString ();
			m_txtNumber.alpha = m_bByPlayer ? 1f : 0.5f;
			m_txtNumber.gameObject.SetActive (true);
			if (m_bByPlayer) {
				GiftBox.GetInstance.lightenNumber (m_nResult);
				PokeBox.GetInstance.pokeStop ();
			}
		}
	}
}
