/*
 * Fills seven fixed rank rows from a players dictionary in descending order of earn, and shows
 * dashes in rows that have no player.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game43
{
	public class RankPanel : MonoBehaviour
	{
		public RankPlayer[] rankPlayers;

		public UIScrollView m_ScrollView;

		// Use this for initialization
		public void init()
		{
			// rankPlayers must have at least seven entries; rows are addressed from 0 to 6.
			for (int i = 1; i <= 7; i++)
			{
				rankPlayers[i - 1].pName.text = "------";
				rankPlayers[i - 1].level.text = "----";
				rankPlayers[i - 1].earn.text = "--------";
			}

			m_ScrollView.ResetPosition();
		}

		public void refresh(ref Dictionary<int, PlayerContent> players)
		{
			// An empty dictionary returns early and leaves the rows as they were.
			if (players.Count <= 0)
			{
				return;
			}

			List<KeyValuePair<int, PlayerContent>> tList = players.ToList();
			// The sort is ascending, so the loop reads from the end. With 3 players, row 1 takes
			// index 2, the highest earn, and rows 4 to 7 get tRank of -1 and below, so they show
			// dashes.
			tList.Sort((firstPair, nextPair) => { return firstPair.Value.earn.CompareTo(nextPair.Value.earn); });

			for (int i = 1; i <= 7; i++)
			{
				int tRank = tList.Count - i;
				if (tRank < tList.Count && tRank >= 0)
				{
					PlayerContent tPlayer = tList[tList.Count - i].Value;
					rankPlayers[i - 1].pName.text = tPlayer.cName;
					rankPlayers[i - 1].level.text = tPlayer.level.ToString();
					rankPlayers[i - 1].earn.text = tPlayer.earn.ToString();
				}
				else
				{
					rankPlayers[i - 1].pName.text = "------";
					rankPlayers[i - 1].level.text = "----";
					rankPlayers[i - 1].earn.text = "--------";
				}
			}
		}
	}
}
