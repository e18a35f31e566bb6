/*
 * Plain serializable data holder with only public fields, an int array included, and no behaviour.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

namespace Elmetra
{
	[Serializable]
	public class CardTypeData
	{
		public int clientTypeNum;
		public int serverTypeNum;
		public string cardName;
		public int[] smallGame;
		public int cardCost;
		public int firstPrize;
	}
}
