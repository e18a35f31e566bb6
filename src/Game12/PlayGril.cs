using UnityEngine;

namespace Game12
{
	/// <summary>
	/// The dealer girl: WhatGril picks one of the girls for the round, GrilAction shows her pose
	/// (0 idle, 1 dealing, 2 thinking, 3 pleased; sprite "girl" + girl + "_" + pose), playWin and
	/// closeWin show and hide her win picture.
	/// </summary>
	public class PlayGril : MonoBehaviour
	{
		public UISprite[] girls;
		public GameObject winPic;

		private int m_iGirl;

		public void WhatGril()
		{
			if (girls != null && girls.Length > 0)
			{
				m_iGirl = Random.Range(0, girls.Length);
			}
			setGirlVisible(m_iGirl);
			GrilAction(0);
		}

		public int getGirl()
		{
			return m_iGirl;
		}

		public void setGirlVisible(int index)
		{
			if (girls == null)
			{
				return;
			}
			for (int i = 0; i < girls.Length; i++)
			{
				girls[i].gameObject.SetActive(i == index);
			}
		}

		public void setVisible(bool bo)
		{
			gameObject.SetActive(bo);
		}

		public void GrilAction(int act)
		{
			if (girls != null && m_iGirl < girls.Length)
			{
				girls[m_iGirl].spriteName = "girl" + m_iGirl + "_" + act;
			}
		}

		public void playWin()
		{
			if (winPic != null)
			{
				winPic.SetActive(true);
			}
		}

		public void closeWin()
		{
			if (winPic != null)
			{
				winPic.SetActive(false);
			}
		}
	}
}
