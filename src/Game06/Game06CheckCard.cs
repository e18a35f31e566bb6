/*
 * Picks out which cards of a seven-card hand make up a given award and passes them to
 * Game06FrameShine.FrameOpen, which lights the matching frames. ChooceCardOpenFrame appends each
 * card's slot digit (1 to 7) to the caller's strings. After that, every card value reads as
 * rank*100 + tens digit*10 + slot, and cards of rank 0 act as wild throughout. Each award branch
 * narrows CardList into CardSave, or builds ResultList for the straights. The straight branches
 * also fill the CardsPoint, CardValue and JokerCount fields without clearing them first, so Reset
 * must run before each hand. FrameOpen keeps the list it is given rather than a copy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace Game06
{
	public class Game06CheckCard : MonoBehaviour
	{

		public bool DebugMode; // 用來決定要不要輸出 Debug Log

		//下面是關於牌型摸的陣列.
		private List<int> CardList = new List<int>();
		/// <summary>
		/// Working set of candidate cards for the current award, and the list passed to FrameOpen
		/// by most branches.
		/// </summary>
		private List<int> CardSave = new List<int>();
		private List<int> JokSave = new List<int>();
		/// <summary>
		/// Frame panel found in Awake; it keeps a reference to whichever list is passed to
		/// FrameOpen.
		/// </summary>
		private Game06FrameShine CardFrame;

		//Work Time
		private DateTime Time_start;

		//下面是給順子的
		private List<int> CardsPoint = new List<int>();
		/// <summary>
		/// Start rank of the five-rank window being tested by the straight branches; windows start
		/// at 1 to 10.
		/// </summary>
		private int Pos;
		/// <summary>
		/// The five bits of CardValue covering ranks Pos to Pos+4.
		/// </summary>
		private int Value;
		private int CardPoint;
		/// <summary>
		/// Rank bitmask: bit n is set when rank n is present, and rank 1 also sets bit 14 so it can
		/// end a run after 13.
		/// </summary>
		private int CardValue;
		/// <summary>
		/// Number of rank-0 cards seen by the straight branches.
		/// </summary>
		private int JokerCount;
		private List<int> ResultList = new List<int>();
		void Awake()
		{
			CardFrame = GameObject.Find("Game06/GameRoot/GamePanel/CardsFrame").GetComponent<Game06FrameShine>();
		}

		/// <summary>
		/// Awards 3 and 7 OR into CardValue and append to CardsPoint and ResultList, so stale
		/// entries would throw off CardsPoint's indices. Since FrameOpen holds CardSave or
		/// ResultList itself, clearing them here also empties the frame panel's record, so call its
		/// FrameReset first.
		/// </summary>
		public void Reset()
		{
			CardList.Clear();
			CardSave.Clear();
			JokSave.Clear();
			Pos = 0;
			Value = 0;
			CardPoint = 0;
			CardValue = 0;
			JokerCount = 0;
			CardsPoint.Clear();
			ResultList.Clear();
		}

		/// <summary>
		/// WhichAward picks a branch from 1 to 9, and any other value does nothing. Only entries 1
		/// to 7 of missionCodeArray are read, and each must parse as an int once its slot digit is
		/// appended.
		/// </summary>
		public void ChooceCardOpenFrame(int WhichAward, string[] missionCodeArray)
		{
			if (WhichAward == 1)
			{
				if (DebugMode)
				{
					Time_start = DateTime.Now;
					Debug.Log("同花大順---------------------------");
				}
				CardList.Clear();
				for (int i = 0; i < 7; i++)
				{
					// String append of the slot number: "025" becomes "0255", which parses to 255
					// (rank 2, tens digit 5, slot 5). The caller's array keeps the appended digit.
					missionCodeArray[i + 1] += (i + 1);
					CardList.Add(int.Parse(missionCodeArray[i + 1]));
					// Rank 0 becomes 15 and rank 1 becomes 14, so wild cards sort last and rank 1
					// ranks above 13; for example 25 becomes 1525. The rank-0 test runs first, and
					// 1525/100 is 15, so the second test does not fire on the same card.
					if (CardList[i] / 100 == 0)
						CardList[i] += 1500;
					if (CardList[i] / 100 == 1)
						CardList[i] += 1300;

				}
				CardList.Sort();
				CardSave.Clear();
				int CardPos = 0;
				// Tries tens digit 0, then 1, 2 and so on, each time collecting that group plus
				// every rank-15 card. It stops at the first group reaching five; the loop has no
				// other exit, so the hand must hold such a group.
				while (CardSave.Count < 5)
				{
					CardSave.Clear();
					for (int i = 0; i < 7; i++)
					{
						if (CardList[i] / 10 % 10 == CardPos || CardList[i] / 100 == 15)
							CardSave.Add(CardList[i]);
					}
					CardPos++;
				}
				if (DebugMode)
				{
					for (int i = 0; i < CardSave.Count; i++)
					{
						Debug.Log("CardSave[" + i + "]: " + CardSave[i]);
					}
				}

				//因應最新的即時中獎動畫刪減短的情況.
				if(DebugMode)
                {
					Debug.Log("CardSave.Count: " + CardSave.Count);
                }

				// The list is ascending with wild cards last, so removing from the front keeps the
				// five highest cards; seven candidates lose their first two.
				if (CardSave.Count == 7)
				{
					CardSave.RemoveAt(0);
					CardSave.RemoveAt(0);
				}
				else if (CardSave.Count == 6)
				{
					CardSave.RemoveAt(0);
				}
				CardFrame.FrameOpen(CardSave);
				if (DebugMode)
				{
					for (int i = 0; i < CardSave.Count; i++)
					{
						Debug.Log("CardSave[" + i + "]: " + CardSave[i]);
					}

					DateTime time_end = DateTime.Now;
					string TimeWork = (time_end - Time_start).TotalMilliseconds.ToString();
					Debug.Log("同花大順 Work Time " + TimeWork);
				}
			}
			else if (WhichAward == 2)
			{

				if (DebugMode)
				{
					Time_start = DateTime.Now;
					Debug.Log("五條---------------------------");
				}
				CardList.Clear();
				for (int i = 0; i < 7; i++)
				{
					missionCodeArray[i + 1] += (i + 1);
					CardList.Add(int.Parse(missionCodeArray[i + 1]));
				}
				CardList.Sort();
				CardSave.Clear();
				// Collects every card that shares its rank with another card. A rank held three
				// times yields pairs (0,1), (0,2) and (1,2), six entries, which the HashSet cuts
				// back to three.
				for (int i = 0; i < 7; i++)
				{
					for (int j = i + 1; j < 7; j++)
					{
						if (CardList[i] / 100 - CardList[j] / 100 == 0)
						{
							CardSave.Add(CardList[i]);
							CardSave.Add(CardList[j]);
						}
					}
				}
				//CardSave 移除重複
				HashSet<int> GetOnly = new HashSet<int>(CardSave);
				CardSave.Clear();
				CardSave.AddRange(GetOnly);
				//在 CardSave 剩下7個時  有2個鬼牌一pair
				if (CardSave.Count == 7)
				{
					// Seven matched cards with no wild card first means two rank groups. If
					// indices 0 and 2 share a rank, the leading group is the large one, so the
					// trailing pair goes; otherwise the leading pair goes.
					if (CardSave[0] / 100 != 0)
					{
						if (CardSave[0] / 100 == CardSave[2] / 100)
						{
							CardSave.RemoveAt(CardSave.Count - 1);
							CardSave.RemoveAt(CardSave.Count - 1);
						}
						else
						{
							CardSave.RemoveAt(0);
							CardSave.RemoveAt(0);
						}
					}
					else
					{
						// Exactly two wild cards lead the list, and indices 2 and 4 decide whether
						// the trailing pair or the pair at index 2 is dropped.
						if (CardSave[0] / 100 == 0 && CardSave[2] / 100 != 0)
						{
							if (CardSave[2] / 100 == CardSave[4] / 100)
							{
								CardSave.RemoveAt(CardSave.Count - 1);
								CardSave.RemoveAt(CardSave.Count - 1);
							}
							else
							{
								CardSave.RemoveAt(2);
								CardSave.RemoveAt(2);
							}
						}
						else if (CardSave[0] / 100 == 0 && CardSave[2] / 100 == 0)
						{
							// Index 2 is wild as well, so the list holds a larger wild group, and
							// the ranks at indices 4 and 5 decide which pair is dropped.
							if (CardSave[4] / 100 > CardSave[5] / 100)
							{
								CardSave.RemoveAt(CardSave.Count - 1);
								CardSave.RemoveAt(CardSave.Count - 1);
							}
							else
							{
								CardSave.RemoveAt(3);
								CardSave.RemoveAt(3);
							}
						}
					}
				}
				//在 CardSave 剩下 6 個時  有2個鬼牌一pair
				else if (CardSave.Count == 6)
				{
					// Six matched cards: the same leading-group test as the seven-card case,
					// dropping two cards.
					if (CardSave[0] / 100 == CardSave[2] / 100)
					{
						CardSave.RemoveAt(CardSave.Count - 1);
						CardSave.RemoveAt(CardSave.Count - 1);
					}
					else
					{
						CardSave.RemoveAt(0);
						CardSave.RemoveAt(0);
					}
				}
				//鬼牌不拖累檢查
				for (int i = 0; i < CardList.Count; i++)
				{
					// Adds every wild card back, including any trimmed above; the HashSet that
					// follows drops those already present.
					if (CardList[i] / 100 == 0)
					{
						CardSave.Add(CardList[i]);
					}
				}
				//CardSave 移除重複
				GetOnly = new HashSet<int>(CardSave);
				CardSave.Clear();
				CardSave.AddRange(GetOnly);
				CardFrame.FrameOpen(CardSave);
				if (DebugMode)
				{
					for (int i = 0; i < CardSave.Count; i++)
					{
						Debug.Log("CardSave[" + i + "]: " + CardSave[i]);
					}

					DateTime time_end = DateTime.Now;
					string TimeWork = (time_end - Time_start).TotalMilliseconds.ToString();
					Debug.Log("五條 Work Time " + TimeWork);
				}

			}
			else if (WhichAward == 3)
			{
				if (DebugMode)
				{
					Time_start = DateTime.Now;
					Debug.Log("同花順--------------------------");
				}
				CardList.Clear();
				int JokerAmount = 0;
				for (int i = 0; i < 7; i++)
				{
					missionCodeArray[i + 1] += (i + 1);
					CardList.Add(int.Parse(missionCodeArray[i + 1]));
					if (CardList[i] / 100 == 0)
						JokerAmount++;
				}
				CardList.Sort();
				CardSave.Clear();
				//移除成6/5張...
				int Behind = 0;
				// Same group search as award 1, but wild cards keep rank 0 here, so they sort to
				// the front.
				while (CardSave.Count < 5)
				{
					CardSave.Clear();
					for (int i = 0; i < 7; i++)
					{
						if (CardList[i] / 10 % 10 == Behind || CardList[i] / 100 == 0)
							CardSave.Add(CardList[i]);
					}
					Behind++;
				}
				// From here CardsPoint is built from CardSave in order, so an IndexOf on a rank
				// gives that card's CardSave index.
				CardList.Clear();
				for (int i = 0; i < CardSave.Count; i++)
				{
					CardPoint = CardSave[i] / 100;
					CardsPoint.Add(CardPoint);
					if (CardPoint > 0)
					{
						// Example: ranks 1, 10, 11, 12 and 13 set bits 1, 10, 11, 12, 13 and 14,
						// so the window starting at 10 finds all five.
						CardValue |= 1 << CardPoint;
						if (CardPoint == 1)
						{
							CardValue |= 1 << 14;
						}
					}
					else
					{
						JokerCount++;
					}
				}

				if (JokerCount > 0)
				{
					Pos = 1;
					// After this shift, bit 0 stands for rank 1, so CardValue & 31 covers ranks
					// Pos to Pos+4.
					CardValue = CardValue >> 1;
					while (CardValue > 0)
					{
						if (Pos >= 11)
							break;
						int i_SerialOrder = 0;
						Value = CardValue & 31;
						// Counts the ranks present in the window.
						while (Value > 0)
						{
							if ((Value & 1) == 1)
								i_SerialOrder++;
							Value = Value >> 1;
						}
						int GetPosAge = -1;
						// The wild cards can fill the gaps. Example: ranks 2 to 5 plus one wild
						// card: at Pos 1 the count is 4 and 1 >= 5-4, so rank 1 gets the wild
						// card. The scan runs upward and returns at the first fit, so the lowest
						// qualifying run wins.
						if (JokerCount >= 5 - i_SerialOrder)
						{
							int Get = 0;
							for (int i = Pos; i < Pos + 5; i++)
							{
								// Rank 14 is looked up as 1 because CardsPoint stores rank 1.
								Get = CardsPoint.IndexOf(i == 14 ? 1 : i);
								if (Get == -1)
								{
									// The first gap takes the first card below 100 (rank 0), and
									// later gaps take the last one.
									if (GetPosAge == -1)
									{
										GetPosAge = CardSave.FindIndex(a => a < 100);
									}
									else
									{
										GetPosAge = CardSave.FindLastIndex(a => a < 100);
									}
									ResultList.Add(CardSave[GetPosAge]);
								}
								else
									ResultList.Add(CardSave[Get]);
							}
							// If no window fits, the loop ends without calling FrameOpen.
							CardFrame.FrameOpen(ResultList);

							if (DebugMode)
							{
								DateTime time_end = DateTime.Now;
								string TimeWork = (time_end - Time_start).TotalMilliseconds.ToString();
								Debug.Log("同花順 Work Time " + TimeWork);
							}
							return;
						}
						CardValue = CardValue >> 1;
						Pos++;
					}
				}
				else
				{
					Pos = 1;
					CardValue = CardValue >> 1;
					while (CardValue > 0)
					{
						if (Pos >= 11)
							break;
						Value = CardValue & 31;
						// With no wild cards, a run needs all five bits, i.e. Value 31.
						if (Value == 31)
						{
							int Get = 0;
							for (int i = Pos; i < Pos + 5; i++)
							{
								Get = CardsPoint.IndexOf(i == 14 ? 1 : i);
								// Each rank in a full window came from CardsPoint, so IndexOf
								// finds it.
								ResultList.Add(CardSave[Get]);
							}
							CardFrame.FrameOpen(ResultList);

							if (DebugMode)
							{
								DateTime time_end = DateTime.Now;
								string TimeWork = (time_end - Time_start).TotalMilliseconds.ToString();
								Debug.Log("同花順 Work Time " + TimeWork);
							}
							return;
						}
						CardValue = CardValue >> 1;
						Pos++;
					}
				}
			}
			else if (WhichAward == 4)
			{
				if (DebugMode)
				{
					Time_start = DateTime.Now;
					Debug.Log("鐵支---------------------------");
				}
				CardList.Clear();
				for (int i = 0; i < 7; i++)
				{
					missionCodeArray[i + 1] += (i + 1);
					CardList.Add(int.Parse(missionCodeArray[i + 1]));
				}
				CardList.Sort();
				CardSave.Clear();
				for (int i = 0; i < 7; i++)
				{
					for (int j = i + 1; j < 7; j++)
					{
						// Same pair collection and de-duplication as award 2.
						if ((CardList[i] / 100 - CardList[j] / 100) == 0)
						{
							CardSave.Add(CardList[i]);
							CardSave.Add(CardList[j]);
						}
					}
				}

				//CardSave 移除重複
				HashSet<int> GetOnly = new HashSet<int>(CardSave);
				CardSave.Clear();
				CardSave.AddRange(GetOnly);
				//在 CardSave 剩下7個時
				if (CardSave.Count == 7)
				{
					// Seven matched cards in ascending order form groups of four and three. If
					// indices 0 and 3 match, the four lead, so the last three go; otherwise the
					// first three go.
					if (CardSave[0] / 100 == CardSave[3] / 100)
					{
						CardSave.RemoveAt(CardSave.Count - 1);
						CardSave.RemoveAt(CardSave.Count - 1);
						CardSave.RemoveAt(CardSave.Count - 1);
					}
					else
					{
						CardSave.RemoveAt(0);
						CardSave.RemoveAt(0);
						CardSave.RemoveAt(0);
					}
				}
				//在 CardSave 剩下 6 個時
				//いちばんおおい
				else if (CardSave.Count == 6)
				{
					// If indices 2 and 3 differ, the six cards are two groups of three, and one
					// triple is dropped by comparing their ranks.
					if (CardSave[2] / 100 != CardSave[3] / 100)
					{
						if (CardSave[2] / 100 > CardSave[3] / 100)
						{
							CardSave.RemoveAt(3);
							CardSave.RemoveAt(3);
							CardSave.RemoveAt(3);
						}
						else
						{
							CardSave.RemoveAt(0);
							CardSave.RemoveAt(0);
							CardSave.RemoveAt(0);
						}
					}
					else if (CardSave[0] / 100 == CardSave[2] / 100)
					{
						CardSave.RemoveAt(CardSave.Count - 1);
						CardSave.RemoveAt(CardSave.Count - 1);
					}
					else if (CardSave[0] / 100 != CardSave[2] / 100 && CardSave[0] / 100 != 0)
					{
						CardSave.RemoveAt(0);
						CardSave.RemoveAt(0);
					}
					else if (CardSave[3] / 100 > CardSave[4] / 100)
					{
						CardSave.RemoveAt(CardSave.Count - 1);
						CardSave.RemoveAt(CardSave.Count - 1);
					}
					else
					{
						CardSave.RemoveAt(2);
						CardSave.RemoveAt(2);
					}

				}
				//在 CardSave 剩下 5 個時
				else if (CardSave.Count == 5)
				{
					// Five matched cards make groups of three and two, and the pair is dropped.
					if (CardSave[0] / 100 == CardSave[2] / 100)
					{
						CardSave.RemoveAt(CardSave.Count - 1);
						CardSave.RemoveAt(CardSave.Count - 1);
					}
					else
					{
						CardSave.RemoveAt(0);
						CardSave.RemoveAt(0);
					}
				}
				//在 CardSave 剩下 3 個時
				else if (CardSave.Count == 3)
				{
					// All three matched cards are wild, so the highest card in the hand completes
					// four.
					if (CardSave[0] / 100 == 0)
						CardSave.Add(CardList[CardList.Count - 1]);
				}
				//鬼牌不拖累檢查
				for (int i = 0; i < CardList.Count; i++)
				{
					if (CardList[i] / 100 == 0)
					{
						CardSave.Add(CardList[i]);
					}
				}
				//CardSave 移除重複
				GetOnly = new HashSet<int>(CardSave);
				CardSave.Clear();
				CardSave.AddRange(GetOnly);
				CardFrame.FrameOpen(CardSave);
				if (DebugMode)
				{
					for (int i = 0; i < CardSave.Count; i++)
					{
						Debug.Log("CardSave[" + i + "]: " + CardSave[i]);
					}


					DateTime time_end = DateTime.Now;
					string TimeWork = (time_end - Time_start).TotalMilliseconds.ToString();
					Debug.Log("鐵支 Work Time " + TimeWork);
				}
			}
			else if (WhichAward == 5) // Done..
			{
				if (DebugMode)
				{
					Time_start = DateTime.Now;
					Debug.Log("葫蘆---------------------------");
				}
				CardList.Clear();
				for (int i = 0; i < 7; i++)
				{
					missionCodeArray[i + 1] += (i + 1);
					CardList.Add(int.Parse(missionCodeArray[i + 1]));
				}
				// Unlike the other branches, CardList is not sorted here; the removals below rely
				// on the unsorted deal order.
				CardSave.Clear();
				int ThreeCount = 0;
				for (int i = 0; i < 7; i++)
				{
					for (int j = i + 1; j < 7; j++)
					{
						if ((CardList[i] / 100 - CardList[j] / 100) == 0)
						{
							CardSave.Add(CardList[i]);
							CardSave.Add(CardList[j]);
						}
					}
				}
				//CardSave 移除重複
				HashSet<int> GetOnly = new HashSet<int>(CardSave);
				CardSave.Clear();
				CardSave.AddRange(GetOnly);

				for (int i = 0; i < CardList.Count; i++)
				{
					if (CardList[i] / 100 == 0)
					{
						// Wild cards are appended here without the HashSet pass used in other
						// branches.
						CardSave.Add(CardList[i]);
					}
				}
				if (DebugMode)
				{
					for (int i = 0; i < CardSave.Count; i++)
					{
						Debug.Log("CardSave[" + i + "]: " + CardSave[i]);
					}
				}

				// Reads CardList, not CardSave: it counts rank-1 cards among the first
				// CardSave.Count dealt cards. A count of three selects the fixed removals below.
				for (int i = 0; i < CardSave.Count; i++)
				{
					if (CardList[i] / 100 == 1)
					{
						ThreeCount++;
					}
				}
				//在 CardSave 剩下7個時
				if (CardSave.Count == 7)
				{
					if (ThreeCount == 3)
					{
						CardSave.RemoveAt(3);
						CardSave.RemoveAt(3);
					}
					else
					{
						// Finds the first card whose rank appears exactly twice in CardSave, and
						// Math.Max turns a miss (-1) into 0. Removing at the same index twice
						// drops that card and the one that shifts into its place.
						int PairIndex = Math.Max(0, CardSave.FindIndex(a => CardSave.FindAll(b => b / 100 == a / 100).Count == 2));
						CardSave.RemoveAt(PairIndex);
						CardSave.RemoveAt(PairIndex);
					}
				}
				//在 CardSave 剩下 6 個時
				else if (CardSave.Count == 6)
				{
					if (ThreeCount == 3)
					{
						CardSave.RemoveAt(3);
					}
					else
					{
						CardSave.RemoveAt(0);
					}
				}
				ThreeCount = 0;

				CardFrame.FrameOpen(CardSave);
				if (DebugMode)
				{
					for (int i = 0; i < CardSave.Count; i++)
					{
						Debug.Log("CardSave[" + i + "]: " + CardSave[i]);
					}

					DateTime time_end = DateTime.Now;
					string TimeWork = (time_end - Time_start).TotalMilliseconds.ToString();
					Debug.Log("葫蘆 Work Time " + TimeWork);
				}
			}
			else if (WhichAward == 6)
			{
				if (DebugMode)
				{
					Time_start = DateTime.Now;
					Debug.Log("同花---------------------------");
				}
				CardList.Clear();
				for (int i = 0; i < 7; i++)
				{
					missionCodeArray[i + 1] += (i + 1);
					CardList.Add(int.Parse(missionCodeArray[i + 1]));
					// Same selection as award 1: wild cards become rank 15 and rank 1 becomes 14,
					// then the five highest cards of the first group reaching five are kept.
					if (CardList[i] / 100 == 0)
						CardList[i] += 1500;
					if (CardList[i] / 100 == 1)
						CardList[i] += 1300;

				}
				CardList.Sort();
				CardSave.Clear();
				int CardPos = 0;
				while (CardSave.Count < 5)
				{
					CardSave.Clear();
					for (int i = 0; i < 7; i++)
					{
						if (CardList[i] / 10 % 10 == CardPos || CardList[i] / 100 == 15)
							CardSave.Add(CardList[i]);
					}
					CardPos++;
				}
				if (CardSave.Count == 7)
				{
					CardSave.RemoveAt(0);
					CardSave.RemoveAt(0);
				}
				else if (CardSave.Count == 6)
				{
					CardSave.RemoveAt(0);
				}
				CardFrame.FrameOpen(CardSave);
				if (DebugMode)
				{
					for (int i = 0; i < CardSave.Count; i++)
					{
						Debug.Log("CardSave[" + i + "]: " + CardSave[i]);
					}

					DateTime time_end = DateTime.Now;
					string TimeWork = (time_end - Time_start).TotalMilliseconds.ToString();
					Debug.Log("同花 Work Time " + TimeWork);
				}
			}
			else if (WhichAward == 7)
			{
				if (DebugMode)
				{
					Time_start = DateTime.Now;
					Debug.Log("順子---------------------------");
				}
				CardList.Clear();
				int MyJoker = 0;
				for (int i = 0; i < 7; i++)
				{
					missionCodeArray[i + 1] += (i + 1);
					CardList.Add(int.Parse(missionCodeArray[i + 1]));
					if (CardList[i] / 100 == 0)
						MyJoker++;
				}
				CardList.Sort();
				// Unlike award 3, CardsPoint is built from the whole sorted CardList, so the
				// indices below refer to CardList, where rank-0 cards sort first.
				for (int i = 0; i < CardList.Count; i++)
				{
					CardPoint = CardList[i] / 100;
					CardsPoint.Add(CardPoint);
					if (CardPoint > 0)
					{
						CardValue |= 1 << CardPoint;
						if (CardPoint == 1)
						{
							CardValue |= 1 << 14;
						}
					}
					else
					{
						JokerCount++;
					}
				}

				if (JokerCount > 0)
				{
					Pos = 1;
					CardValue = CardValue >> 1;
					while (CardValue > 0)
					{
						if (Pos >= 11)
							break;
						int i_SerialOrder = 0;
						Value = CardValue & 31;
						while (Value > 0)
						{
							if ((Value & 1) == 1)
								i_SerialOrder++;
							Value = Value >> 1;
						}
						int GetPosAge = -1;
						// Same window test as award 3; the first gap takes CardList's first rank-0
						// card and later gaps take the last one.
						if (JokerCount >= 5 - i_SerialOrder)
						{
							int Get = 0;
							for (int i = Pos; i < Pos + 5; i++)
							{
								Get = CardsPoint.IndexOf(i == 14 ? 1 : i);
								if (Get == -1)
								{
									if (GetPosAge == -1)
									{
										GetPosAge = CardList.FindIndex(a => a < 100);
									}
									else
									{
										GetPosAge = CardList.FindLastIndex(a => a < 100);
									}
									ResultList.Add(CardList[GetPosAge]);
								}
								else
									ResultList.Add(CardList[Get]);
							}
							CardFrame.FrameOpen(ResultList);

							if (DebugMode)
							{
								for (int i = 0; i < ResultList.Count; i++)
								{
									Debug.Log("ResultList[" + i + "]: " + ResultList[i]);
								}
								Debug.Log("JokerCount.Count : " + JokerCount);
								Debug.Log("ResultList.Count : " + ResultList.Count);
								DateTime time_end = DateTime.Now;
								string TimeWork = (time_end - Time_start).TotalMilliseconds.ToString();
								Debug.Log("順子 Work Time " + TimeWork);
								Debug.Log("------------------------------------------------------------------------");
							}
							return;
						}
						CardValue = CardValue >> 1;
						Pos++;
					}
				}
				else
				{
					Pos = 1;
					CardValue = CardValue >> 1;
					while (CardValue > 0)
					{
						if (Pos >= 11)
							break;
						Value = CardValue & 31;
						// Only a window with all five ranks present, Value 31, is accepted when
						// there are no wild cards.
						if (Value == 31)
						{
							int Get = 0;
							for (int i = Pos; i < Pos + 5; i++)
							{
								Get = CardsPoint.IndexOf(i == 14 ? 1 : i);
								ResultList.Add(CardList[Get]);
							}
							CardFrame.FrameOpen(ResultList);

							if (DebugMode)
							{
								for (int i = 0; i < ResultList.Count; i++)
								{
									Debug.Log("ResultList[" + i + "]: " + ResultList[i]);
								}
								Debug.Log("JokerCount.Count : " + JokerCount);
								Debug.Log("ResultList.Count : " + ResultList.Count);
								DateTime time_end = DateTime.Now;
								string TimeWork = (time_end - Time_start).TotalMilliseconds.ToString();
								Debug.Log("順子 Work Time " + TimeWork);
								Debug.Log("------------------------------------------------------------------------");
							}
							return;
						}
						CardValue = CardValue >> 1;
						Pos++;
					}
				}
			}
			else if (WhichAward == 8) // Done..
			{
				if (DebugMode)
				{
					Time_start = DateTime.Now;
					Debug.Log("三條---------------------------");
				}
				CardList.Clear();
				for (int i = 0; i < 7; i++)
				{
					missionCodeArray[i + 1] += (i + 1);
					CardList.Add(int.Parse(missionCodeArray[i + 1]));
				}
				CardList.Sort();
				CardSave.Clear();
				for (int i = 0; i < 7; i++)
				{
					for (int j = i + 1; j < 7; j++)
					{
						if ((CardList[i] / 100 - CardList[j] / 100) == 0)
						{
							CardSave.Add(CardList[i]);
							CardSave.Add(CardList[j]);
						}
					}
				}
				HashSet<int> GetOnly = new HashSet<int>(CardSave);
				CardSave.Clear();
				CardSave.AddRange(GetOnly);

				// A single non-wild pair takes every wild card to reach three.
				if (CardSave.Count == 2 && CardSave[0] / 100 != 0)
				{
					for (int i = 0; i < CardList.Count; i++)
					{
						if (CardList[i] / 100 == 0)
						{
							CardSave.Add(CardList[i]);
						}
					}
				}
				// Tops up from the highest remaining card, removing it from CardList each time;
				// the HashSet discards a card already held, so the loop tries the next. Example: a
				// lone wild pair gets the hand's highest card.
				while (CardSave.Count < 3)
				{
					CardSave.Add(CardList[CardList.Count - 1]);
					CardList.RemoveAt(CardList.Count - 1);
					GetOnly = new HashSet<int>(CardSave);
					CardSave.Clear();
					CardSave.AddRange(GetOnly);
				}


				CardFrame.FrameOpen(CardSave);
				if (DebugMode)
				{
					for (int i = 0; i < CardSave.Count; i++)
					{
						Debug.Log("CardSave[" + i + "]: " + CardSave[i]);
					}
					DateTime time_end = DateTime.Now;
					string TimeWork = (time_end - Time_start).TotalMilliseconds.ToString();
					Debug.Log("三條 Work Time " + TimeWork);
				}
			}
			else if (WhichAward == 9)
			{
				if (DebugMode)
				{
					Time_start = DateTime.Now;
					Debug.Log("兩對---------------------------");
				}
				CardList.Clear();
				for (int i = 0; i < 7; i++)
				{
					missionCodeArray[i + 1] += (i + 1);
					CardList.Add(int.Parse(missionCodeArray[i + 1]));
				}

				CardList.Sort();
				CardSave.Clear();
				for (int i = 0; i < 7; i++)
				{
					for (int j = i + 1; j < 7; j++)
					{
						if ((CardList[i] / 100 - CardList[j] / 100) == 0)
						{
							CardSave.Add(CardList[i]);
							CardSave.Add(CardList[j]);
						}
					}
				}
				HashSet<int> GetOnly = new HashSet<int>(CardSave);
				CardSave.Clear();
				CardSave.AddRange(GetOnly);

				// A single non-wild pair relies on the wild cards to form the second pair.
				if (CardSave.Count == 2)
				{
					if (CardSave[0] / 100 != 0)
					{
						for (int i = 0; i < CardList.Count; i++)
						{
							if (CardList[i] / 100 == 0)
							{
								CardSave.Add(CardList[i]);
							}
						}
					}
				}
				if (CardSave.Count == 6)
				{
					// Three pairs: a rank-1 pair counts as high, so it is kept and the pair at
					// index 2 goes; otherwise the lowest pair goes. Example: 3,3,7,7,9,9 drops the
					// 3s.
					if (CardSave[0] / 100 == 1 && CardSave[1] / 100 == 1)
					{
						CardSave.RemoveAt(2);
						CardSave.RemoveAt(2);
					}
					else
					{
						CardSave.RemoveAt(0);
						CardSave.RemoveAt(0);
					}
				}

				CardFrame.FrameOpen(CardSave);
				if (DebugMode)
				{
					for (int i = 0; i < CardSave.Count; i++)
					{
						Debug.Log("CardSave[" + i + "]: " + CardSave[i]);
					}

					DateTime time_end = DateTime.Now;
					string TimeWork = (time_end - Time_start).TotalMilliseconds.ToString();
					Debug.Log("兩對 Work Time " + TimeWork);

				}
			}
		}

	}
}
