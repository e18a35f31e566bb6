using System.Collections.Generic;

namespace Game12
{
	/// <summary>
	/// The mahjong rules the table checks on a hand (playerMa or comMa: slots 0 to 12 and the drawn
	/// or claimed tile in slot 13, "99" when there is none). Only loose tiles (state 0) take part;
	/// melds (states 1 to 4) count as finished sets. A hand wins with its loose tiles made of sets
	/// (three alike, or three in a row of one suit) and one pair, or as seven pairs or thirteen
	/// orphans when it holds no meld. Chow is on the suits (kinds 0 to 2) only.
	/// </summary>
	public class Analyze
	{
		private static bool IsTile(Mahjong ma)
		{
			int kind = ma.mahjongState.GetKind();
			int num = ma.mahjongState.GetNum();
			if (kind < 3)
			{
				return num >= 1 && num <= 9;
			}
			return kind <= 9 && num == 0;
		}

		private static bool IsFree(Mahjong ma)
		{
			return ma.mahjongState.GetState() == 0 && IsTile(ma);
		}

		/// <summary>Loose tiles of the hand, skipping slot skip (-1: none), counted by tile value.</summary>
		private static int[] Count(List<Mahjong> arr, int skip)
		{
			int[] count = new int[100];
			for (int i = 0; i < arr.Count; i++)
			{
				if (i != skip && IsFree(arr[i]))
				{
					count[arr[i].mahjongState.GetNumnum()]++;
				}
			}
			return count;
		}

		private static bool HasMeld(List<Mahjong> arr)
		{
			for (int i = 0; i < arr.Count; i++)
			{
				if (arr[i].mahjongState.GetState() != 0 && IsTile(arr[i]))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>All 34 tile values: suits 1 to 9 of kinds 0 to 2, then the honours 30 to 90.</summary>
		private static IEnumerable<int> AllTiles()
		{
			for (int kind = 0; kind < 3; kind++)
			{
				for (int num = 1; num <= 9; num++)
				{
					yield return kind * 10 + num;
				}
			}
			for (int kind = 3; kind <= 9; kind++)
			{
				yield return kind * 10;
			}
		}

		/// <summary>Sets only, taken from the lowest tile value up.</summary>
		private static bool IsSets(int[] count)
		{
			int i = 0;
			while (i < count.Length && count[i] == 0)
			{
				i++;
			}
			if (i == count.Length)
			{
				return true;
			}
			if (count[i] >= 3)
			{
				count[i] -= 3;
				bool ok = IsSets(count);
				count[i] += 3;
				if (ok)
				{
					return true;
				}
			}
			// A run needs a suit tile with two higher numbers of the same kind.
			if (i < 30 && i % 10 <= 7 && count[i + 1] > 0 && count[i + 2] > 0)
			{
				count[i]--;
				count[i + 1]--;
				count[i + 2]--;
				bool ok = IsSets(count);
				count[i]++;
				count[i + 1]++;
				count[i + 2]++;
				return ok;
			}
			return false;
		}

		private static bool IsWin(int[] count, bool closed)
		{
			int total = 0;
			for (int i = 0; i < count.Length; i++)
			{
				total += count[i];
			}
			if (total % 3 != 2)
			{
				return false;
			}
			for (int i = 0; i < count.Length; i++)
			{
				if (count[i] >= 2)
				{
					count[i] -= 2;
					bool ok = IsSets(count);
					count[i] += 2;
					if (ok)
					{
						return true;
					}
				}
			}
			if (closed && total == 14)
			{
				int pairs = 0;
				int orphans = 0;
				bool orphanPair = false;
				foreach (int tile in AllTiles())
				{
					if (count[tile] == 2)
					{
						pairs++;
					}
					bool orphan = tile >= 30 || tile % 10 == 1 || tile % 10 == 9;
					if (orphan && count[tile] > 0)
					{
						orphans++;
						orphanPair |= count[tile] == 2;
					}
				}
				if (pairs == 7 || (orphans == 13 && orphanPair))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>The hand with every tile in it, slot 13 included, is a winning hand.</summary>
		public bool IsGoal(List<Mahjong> arr)
		{
			return IsWin(Count(arr, -1), !HasMeld(arr));
		}

		/// <summary>
		/// The tiles the hand waits on, leaving out slot index, as two-character names joined in
		/// tile order ("" when it waits on none). With needClosed a hand holding an open meld (chow,
		/// pong or open kong) waits on none. A tile all four of which the hand holds is not waited on.
		/// </summary>
		public string IsListen(List<Mahjong> arr, int index, bool needClosed)
		{
			for (int i = 0; i < arr.Count; i++)
			{
				int state = arr[i].mahjongState.GetState();
				if (needClosed && state >= 1 && state <= 3 && IsTile(arr[i]))
				{
					return string.Empty;
				}
			}
			int[] count = Count(arr, index);
			int[] held = new int[100];
			for (int i = 0; i < arr.Count; i++)
			{
				if (i != index && IsTile(arr[i]))
				{
					held[arr[i].mahjongState.GetNumnum()]++;
				}
			}
			bool closed = !HasMeld(arr);
			string waits = string.Empty;
			foreach (int tile in AllTiles())
			{
				if (held[tile] >= 4)
				{
					continue;
				}
				count[tile]++;
				if (IsWin(count, closed))
				{
					waits += tile.ToString("D2");
				}
				count[tile]--;
			}
			return waits;
		}

		private static Mahjong Find(List<Mahjong> arr, int value)
		{
			for (int i = 0; i < arr.Count; i++)
			{
				if (IsFree(arr[i]) && arr[i].mahjongState.GetNumnum() == value)
				{
					return arr[i];
				}
			}
			return null;
		}

		/// <summary>
		/// The hand tiles a chow on ma takes, two for each way it can be made (ma the lowest, the
		/// middle, the highest tile of the run, in that order); empty when none.
		/// </summary>
		public List<Mahjong> IsEat(List<Mahjong> arr, Mahjong ma)
		{
			List<Mahjong> list = new List<Mahjong>();
			if (!IsTile(ma) || ma.mahjongState.GetKind() > 2)
			{
				return list;
			}
			int value = ma.mahjongState.GetNumnum();
			int num = ma.mahjongState.GetNum();
			int[][] ways = new int[][] { new int[] { 1, 2 }, new int[] { -1, 1 }, new int[] { -2, -1 } };
			foreach (int[] way in ways)
			{
				if (num + way[0] < 1 || num + way[1] > 9)
				{
					continue;
				}
				Mahjong a = Find(arr, value + way[0]);
				Mahjong b = Find(arr, value + way[1]);
				if (a != null && b != null)
				{
					list.Add(a);
					list.Add(b);
				}
			}
			return list;
		}

		/// <summary>The two hand tiles a pong on ma takes; empty when the hand holds fewer than two.</summary>
		public List<Mahjong> IsBump(List<Mahjong> arr, Mahjong ma)
		{
			return Same(arr, ma, 2);
		}

		/// <summary>The three hand tiles an open kong on the discard ma takes; empty when fewer.</summary>
		public List<Mahjong> IsGun(List<Mahjong> arr, Mahjong ma)
		{
			return Same(arr, ma, 3);
		}

		private static List<Mahjong> Same(List<Mahjong> arr, Mahjong ma, int need)
		{
			List<Mahjong> list = new List<Mahjong>();
			if (!IsTile(ma))
			{
				return list;
			}
			for (int i = 0; i < arr.Count && list.Count < need; i++)
			{
				if (IsFree(arr[i]) && arr[i] != ma && arr[i].mahjongState.GetNumnum() == ma.mahjongState.GetNumnum())
				{
					list.Add(arr[i]);
				}
			}
			if (list.Count < need)
			{
				list.Clear();
			}
			return list;
		}

		/// <summary>
		/// On the player's own turn: the tiles of a kong the hand can make, the first found: four
		/// loose alike (a concealed kong, all four returned), or a loose tile matching a pong (that
		/// tile, then the pong's three). Empty when none.
		/// </summary>
		public List<Mahjong> IsGunMyself(List<Mahjong> arr)
		{
			List<Mahjong> list = new List<Mahjong>();
			for (int i = 0; i < arr.Count; i++)
			{
				if (!IsFree(arr[i]))
				{
					continue;
				}
				list.Clear();
				list.Add(arr[i]);
				for (int j = 0; j < arr.Count; j++)
				{
					if (j != i && IsTile(arr[j]) && arr[j].mahjongState.GetNumnum() == arr[i].mahjongState.GetNumnum())
					{
						int state = arr[j].mahjongState.GetState();
						if (state == 0 || state == 2)
						{
							list.Add(arr[j]);
						}
					}
				}
				if (list.Count == 4)
				{
					return list;
				}
			}
			list.Clear();
			return list;
		}
	}
}
