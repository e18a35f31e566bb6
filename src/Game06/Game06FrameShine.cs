/*
 * Lights and clears the seven card frames under this object, using each card value's last digit as
 * a slot from 1 to 7.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game06
{
	public class Game06FrameShine : MonoBehaviour
	{
		private GameObject FrameParent;
		private Game06FrameUnit[] Frames = new Game06FrameUnit[7];
		private List<int> CardsNumber = new List<int>();

		void Awake()
		{
			FrameParent = gameObject;
			//Total 7 個藍色外框
			for (int i = 0; i < 7; i++)
			{
				Frames[i] = FrameParent.transform.Find(string.Format("Frame0{0}", i + 1)).GetComponent<Game06FrameUnit>();
				Frames[i].SetActive(false);
			}
		}

		/// <summary>
		/// 結算時打開外框外框
		/// @param1 CardPos 要的打開編號[默認值為1~7]
		/// </summary>
		public void FrameOpen(List<int> CardPos)
		{
			// Stores the caller's list itself, not a copy, so if the caller clears it first,
			// FrameReset turns nothing off.
			CardsNumber = CardPos;
			for (int i = 0; i < CardPos.Count; i++)
			{
				Frames[CardPos[i] % 10 - 1].FrameShine();
			}
		}

		/// <summary>
		/// 關閉開啟中的Frame
		/// </summary>
		public void FrameReset()
		{
			for (int i = 0; i < CardsNumber.Count; i++)
			{
				Frames[CardsNumber[i] % 10 - 1].FrameReset();
			}
		}

	}
}
