/*
 * Tracks which of nine puzzle pieces are collected, set from a bit mask and counted on request.
 */
using System;
using UnityEngine;

namespace Lobby
{
	public class PuzzleData
	{
		public bool[] collected = new bool[9];
		
		public PuzzleData()
		{
			for (int i = 0; i < 9; ++i)
				collected[i] = false;
		}

		public void SetStatus(int a_status)
		{
			for (int i = 8; i >= 0; i--)
				collected[i] = ((a_status & (int)Math.Pow(2, Math.Abs(i-8))) > 0);
		}
		
		public int GetCollectNumber()
		{
			int collectNumber = 0;
			foreach (bool puzzle in collected)
			{
				if (puzzle == true)
					collectNumber++;
			}			
			return collectNumber;
		}
	}
}
