/*
 * Plain holder for free-game state: a count, one current mission and a mission list.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Game39
{
	public class FreeGameData 
	{
		public int freeGameTimes;
		public FreeGameMission currentFreeGameMission = new FreeGameMission ();
		public List<FreeGameMission> freeGameMission = new List<FreeGameMission>();
	}
}
