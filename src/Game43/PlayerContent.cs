/*
 * Holds one player's name, level, earnings, money, bets and win and game counts for a list row.
 * Setting the name or the level updates its label at once. The win and game counts are stored
 * without touching the UI, so the rate label changes only when updateWinRate is called.
 */
using Utility;
using UnityEngine;

namespace Game43
{
	public class PlayerContent : MonoBehaviour
	{
		private string _name;
		private int _level;
		[HideInInspector]
		public int earn;
		[HideInInspector]
		public long money;

		[HideInInspector]
		public int[] betMoneys = new int[5];

		private int _winTimes;
		private int _gameTimes;

		[HideInInspector]
		public bool isDirty = false;

		public UILabel lblName;
		public UILabel lblLevel;
		public UILabel lblWinRate;

		[HideInInspector]
		public string cName
		{
			get { return _name; }
			set
			{
				_name = value;
				lblName.text = _name;
			}
		}

		[HideInInspector]
		public int level
		{
			get { return _level; }
			set
			{
				_level = value;
				lblLevel.text = _level.ToString();
			}
		}

		[HideInInspector]
		public int winTimes
		{
			get { return _winTimes; }
			set { _winTimes = value; }
		}

		[HideInInspector]
		public int gameTimes
		{
			get { return _gameTimes; }
			set { _gameTimes = value; }
		}

		public void updateWinRate()
		{
			float winRate = 0.0f;
			// With zero games the rate stays 0 and there is no division. The 00.0% format shows 3
			// wins in 4 games as "75.0%" and 1 in 20 as "05.0%".
			if(_gameTimes > 0)
			{
				winRate = (float)_winTimes / (float)_gameTimes;
			}
			lblWinRate.text = RentetiaUtility.GetSystemMsg(143004) + string.Format("{0:00.0%}", winRate);
		}
	}
}
