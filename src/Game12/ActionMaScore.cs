using System.Collections.Generic;
using UnityEngine;

namespace Game12
{
	/// <summary>
	/// The score board after a win. The tag is "score,allScore,winPoint,baby" (AllMaAction.OpenGoal):
	/// score holds the winning patterns, four characters each, one per ScoreItem; allScore the
	/// points, winPoint the win's value, baby the count of bonus tiles. SetItem names the winner
	/// (0 the computer, 1 the player). After m_iShowTime frames the payout the win message carried
	/// (Game12Main.dealyMoney) is added to the money and the credit, and the server is told the
	/// round is over (12, 21); the next bet starts the next round.
	/// </summary>
	public class ActionMaScore : MonoBehaviour
	{
		public string m_tag = string.Empty;
		public PlayGame mother;
		public GameObject scoreBoard;
		public List<ScoreItem> scoreItems = new List<ScoreItem>();
		public UILabel allScoreLabel;
		public UILabel winPointLabel;
		public UILabel babyLabel;
		public int m_iItem;
		public int m_iShowTime = 240;
		public int dTime;
		public bool accepTick;

		public void initActionMaScore(GameObject mom)
		{
			mother = mom.GetComponentInChildren<PlayGame>();
			for (int i = 0; i < scoreItems.Count; i++)
			{
				scoreItems[i].initScoreItem(mom);
			}
		}

		public void SetTag(string str)
		{
			m_tag = str;
		}

		public void SetItem(int val)
		{
			m_iItem = val;
		}

		public void Play()
		{
			string[] strs = m_tag.Split(',');
			string score = strs[0];
			for (int i = 0; i < scoreItems.Count; i++)
			{
				bool show = (i + 1) * 4 <= score.Length;
				scoreItems[i].gameObject.SetActive(show);
				if (show)
				{
					scoreItems[i].SelectScore(score.Substring(i * 4, 4));
				}
			}
			if (allScoreLabel != null && strs.Length > 1)
			{
				allScoreLabel.text = strs[1];
			}
			if (winPointLabel != null && strs.Length > 2)
			{
				winPointLabel.text = strs[2];
			}
			if (babyLabel != null && strs.Length > 3)
			{
				babyLabel.text = strs[3];
			}
			if (scoreBoard != null)
			{
				scoreBoard.SetActive(true);
			}
			dTime = 0;
			accepTick = true;
		}

		public void Stop()
		{
			accepTick = false;
			if (scoreBoard != null)
			{
				scoreBoard.SetActive(false);
			}
			Lobby.BasicInfo.Money += mother.mother.dealyMoney;
			mother.mother.dealyMoney = 0;
			if (!mother.mother.GetTestMode())
			{
				ByteArray ba = new ByteArray();
				ba.writeByte(12);
				ba.writeByte(21);
				mother.mother.SendMsg(ba.ToArray());
			}
			mother.mother.ShowCredit();
		}

		private void Update()
		{
			if (!accepTick)
			{
				return;
			}
			dTime++;
			if (dTime >= m_iShowTime)
			{
				Stop();
			}
		}
	}
}
