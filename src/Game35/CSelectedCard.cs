/*
 * Sets up one picker button. It loads the face sprite for the given card, fixes the size at 100 by
 * 120 at half alpha, and offsets the displayer by half its size, (50, 60).
 */
using UnityEngine;

namespace Game35 {
	public class CSelectedCard : MonoBehaviour {
		public CBaseWidget displayer;

		int fixWidth;
		int fixHeight;

		public int id;
		public CBaseWidget m_base;
		public void initSelectedCard(int iCardNum , int iid) {
			displayer = transform.Find ("displayer").GetComponent<CBaseWidget>();

			displayer.setSprite("poker_" + (iCardNum + 1).ToString("00"));
			displayer.width = 100.0f;
			displayer.height = 120.0f;
			fixWidth = (int)displayer.width;
			fixHeight = (int)displayer.height;
			displayer.width = fixWidth;
			displayer.height = fixHeight;
			displayer._alpha = 0.5f;

			displayer.x = displayer.width / 2;
			displayer.y = displayer.height / 2;
		}
	}
}
