/*
 * Plain data holders for the Mary game: one mission record, plus a game-data class that keeps
 * per-round values in separate lists beside its own mission list.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Game39 
{
	public class MaryGameMission 
	{
		public int maryResult;
		public int addEnergy;
		public int princessStopIndex ;
	}

	public class MaryGameGameData
	{
		public bool isBonusGame = false;
		public int roundTimesTotal = 0;
		public long[] currentRoundIconNum = new long[14];//目前earth128池子可获得的图标数量
		/// <summary>
		/// Holds arrays of the same type as currentRoundIconNum, but nothing here enforces their
		/// length.
		/// </summary>
		public List<long[]> roundIconNumData = new List<long[]>();
		public List<int> maryResult = new List<int>();//结算自己的赢得倍数
		public List<int> addEnergy = new List<int>();//加能量
		public List<int> princessStopIndex = new List<int>();//公主停止位置
		public List<int> addFS = new List<int>();//额外玩法加免费游戏
		public List<bool> isGenius = new List<bool>();
		/// <summary>
		/// Starts as an empty mission, so it is non-null until something reassigns it.
		/// </summary>
		public MaryGameMission currentMaryGameMission = new MaryGameMission ();
		public List<MaryGameMission> maryGameMission = new List<MaryGameMission>();
	}
}
