/*
 * Game data holds icons, a bonus flag, LineData lists for normal, JP and bonus lines, and a horse
 * flag with a long score; each LineData holds an icon, a count, slots and a score.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game34
{
	public struct GameData
	{
		public List<int> listIcons;
		public bool bBonus;
		public List<LineData> listLineData;
		public List<LineData> listJPLineData;
		public List<LineData> listBonusLineData;
		public bool bSkyHorse;
		public long iHorseScore;
	}

	public struct LineData
	{
		public int iconType;
		public int iconCount;
		public List<int> listSlotLoc;
		public long iScore;
	}
} // namespace Game34
