/*
 * Drives a message box that shows either a text sprite with an optional clock or a row of listen
 * tiles inside a stretched frame; SetText hides the listen row and SetListenMJ hides the text.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game12New
{
	public class CMessage : MonoBehaviour
	{
		public Game12Main m_Main;
		public GameObject m_goListen;
		public GameObject m_goText;
		public UISprite m_spMessage;
		public CSpriteNumber m_numClock;
		public Transform m_tmFrameL;
		public Transform m_tmFrameR;
		public UISprite m_spFrameM;
		private List<CMahjong> m_listMJ = new List<CMahjong>();
		private Vector2 m_v2Temp = Vector2.zero;

		public void Close()
		{
			m_goText.SetActive(value: false);
			m_goListen.SetActive(value: false);
		}

		public void SetClockNum(int iClock)
		{
			if (!m_numClock.gameObject.activeSelf)
			{
				m_numClock.gameObject.SetActive(value: true);
			}
			m_numClock.SetNumber(iClock);
		}

		public void SetText(int iType)
		{
			m_goText.SetActive(value: true);
			m_numClock.gameObject.SetActive(value: false);
			m_goListen.SetActive(value: false);
			// Type 3 and any unlisted value leave the previous sprite name in place.
			switch (iType)
			{
			case 0:
				m_spMessage.spriteName = "text0";
				break;
			case 1:
				m_spMessage.spriteName = "text1";
				break;
			case 2:
				m_spMessage.spriteName = "text2";
				break;
			case 4:
				m_spMessage.spriteName = "text4";
				break;
			case 5:
				m_spMessage.spriteName = "text5";
				break;
			case 6:
				m_spMessage.spriteName = "text6";
				break;
			}
		}

		public void SetListenMJ()
		{
			// Each tile uses two characters of m_sListen, and integer division drops a trailing
			// odd character. Each tile adds 40 to the half width, so three tiles give 120.
			int tileCount = m_Main.m_DataMgr.m_sListen.Length / 2;
			int halfWidth = 40 * tileCount;
			// The tile pool only grows; tiles beyond the current count stay in the list and are
			// hidden below.
			while (m_listMJ.Count < tileCount)
			{
				m_listMJ.Add(NGUITools.AddChild(m_goListen, m_Main.m_GamePanel.m_PrefabMJ).GetComponent<CMahjong>());
			}
			for (int i = tileCount; i < m_listMJ.Count; i++)
			{
				m_listMJ[i].gameObject.SetActive(value: false);
			}
			for (int j = 0; j < tileCount; j++)
			{
				m_listMJ[j].SetMahjong(m_Main.m_DataMgr.m_sListen.Substring(j * 2, 2), isLarge: true);
				// Tiles are 80 apart starting at -halfWidth + 12; three tiles sit at -108, -28, 52.
				m_listMJ[j].SetPos(-halfWidth + 80 * j + 12, 46f);
				m_listMJ[j].SetDepth(35);
			}
			// The side frames sit 5 past each edge and the middle sprite stretches to the full 2 *
			// halfWidth width.
			SetFramePos(m_tmFrameL, -halfWidth - 5, 0f);
			SetFramePos(m_tmFrameR, halfWidth + 5, 0f);
			m_spFrameM.width = halfWidth * 2;
			m_goListen.SetActive(value: true);
			m_goText.SetActive(value: false);
		}

		private void SetFramePos(Transform tm, float X, float Y)
		{
			// Fills the shared m_v2Temp field and then assigns it to the transform.
			m_v2Temp.x = X;
			m_v2Temp.y = Y;
			tm.localPosition = m_v2Temp;
		}
	}
}
