/*
 * Decodes a free-game result packet into one FreeGameMission per round and keeps the sum of their
 * winnings. RecvGameData reads three animal bytes and then eight bytes per round from the
 * ByteArray, in that order. It hands each round's fifteen icon values to FreeGameMission for
 * scoring and then recomputes the total. m_currentFreeGameMission is only read here, so it must be
 * set before GetFreeGameWinMoney is called.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Game60
{
	public class FreeGameData
	{
		public List<FreeGameMission> m_allFreeGameMission = new List<FreeGameMission>();
		public List<int> m_Animals = new List<int> ();
		private long m_lFreeGameTotalMoney;
		public FreeGameMission m_currentFreeGameMission;

		public long m_lTotalBet;
		private bool ScoreError = false;

		public bool isScoreError()
		{
			return ScoreError;
		}


		private string GetIconTypeName(int icon)
		{
			string icontypename = string.Empty;
			switch( icon )
			{
			case 0:	icontypename = "牛";      break;
			case 1:	icontypename = "豬";      break;
			case 2:	icontypename = "羊";      break;
			case 3:	icontypename = "雞";      break;
			case 4:	icontypename = "A";      break;
			case 5:	icontypename = "K";      break;
			case 6:	icontypename = "稻草人"; break;
			case 7:	icontypename = "牛WILD";   break;
			case 8:	icontypename = "豬WILD";   break;
			case 9:	icontypename = "羊WILD";   break;
			case 10: icontypename = "雞WILD";   break;
			}
			return icontypename;
		}

		/// <summary>
		/// Maps a server animal code to a client index: 7 to 10 become 0 to 3, and any other code
		/// falls back to 0.
		/// </summary>
		int ChengeServerAnimalToClient(int serverAnimal)
		{
			int setAnimal = 0;
			switch(serverAnimal)
			{
			case 7: setAnimal = 0; break;
			case 8: setAnimal = 1;  break;
			case 9: setAnimal = 2;  break;
			case 10: setAnimal = 3;  break;
			}
			return setAnimal;
		}

		public void RecvGameData(ByteArray bt, long totalBet, int rounds)
		{
			m_Animals.Clear();

			m_allFreeGameMission.Clear ();

			ScoreError = false;

			int Animal = 0;
			m_lTotalBet = totalBet;

			// Exactly three animal bytes come first; they must be consumed before the round data
			// or every later byte is read out of place.
			for (int i = 0; i < 3; i++)
			{
				Animal = ChengeServerAnimalToClient (bt.readUnsignedByte ());
				m_Animals.Add (Animal);
			}

			for (int i = 0; i < rounds; i++)
			{
				FreeGameMission freeGameMission = new FreeGameMission ();
				Byte[] data = new Byte[8];
				for (int s = 0; s < 8; s++)
					data [s] = bt.readUnsignedByte (); 

				Int32[] iconType = new Int32[15];
				Int32 index = 0;
				// Each of the first seven bytes holds two 4-bit icons, low nibble first, giving
				// icons 0 to 13; e.g. 0x3A yields 10 then 3. The eighth byte is copied whole as
				// icon 14.
				for (int j = 0; j < 7; j++)
				{
					iconType [index] = data [j] & 0x0f;
					index++;

					iconType [index] = (data [j] & 0xf0) >> 4;
					index++;
				}
				iconType [index] = data [7];

				freeGameMission.SetFreeGameResultData (iconType, Game60Main.instance.m_listIconModeFG, totalBet);  // 設定該輪的ICON, Score, ScoreTotl

				freeGameMission.SetLineScore ();
				m_allFreeGameMission.Add (freeGameMission);

			}

			SetFreeGameTotalMoney();
		}

		public void SetFreeGameTotalMoney()
		{
			m_lFreeGameTotalMoney = 0;
			for(int i=0;i<m_allFreeGameMission.Count;i++) 
			{
				m_lFreeGameTotalMoney += m_allFreeGameMission[i].m_lFGWinMoney;
			}
		}

		public long GetFreeGameTotalMoney()
		{
			return m_lFreeGameTotalMoney;
		}

		public long GetFreeGameWinMoney()
		{
			// Throws NullReferenceException if m_currentFreeGameMission has not been assigned.
			return m_currentFreeGameMission.m_lFGWinMoney;
		}
	}
}
