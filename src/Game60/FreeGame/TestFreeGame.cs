/*
 * Simulates a whole free-game sequence of 3×5 boards, and can also read boards packed into a byte
 * buffer. Spin resets the counters and lists and sets all three escaping animals to waiting.
 * CreateIcons then builds one 15-cell board per call and calls itself again until three animals
 * have entered and each is locked or has escaped. Every board goes into m_RoundDatas, which
 * GetRoundDatas, PrintDatas and DrawIcons read afterwards. Start must have run first, because it
 * creates the Animal objects that the other methods update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game60.FreeGame
{
	public class TestFreeGame : MonoBehaviour
	{
		/// <summary>
		/// One escaping animal: its state, its type and its current reel. Reel 5 lies outside the
		/// board reels 0–4, and the row is fixed by the creation index.
		/// </summary>
		public class Animal
		{
			public AnimalState m_AnimalState;
			public AnimalType m_AnimalType;
			public int m_nReel = 5;
			private int row;

			public int m_nRow
			{
				get
				{
					return row;
				}
			}
            
			/// <summary>
			/// Index 0 takes row 2, index 1 takes row 1 and index 2 takes row 0, so the three
			/// animals never share a cell. Any other index leaves row at 0.
			/// </summary>
			public Animal(int createIndex)
			{
				if (createIndex == 0)
					row = 2;
				else if (createIndex == 1)
					row = 1;
				else if (createIndex == 2)
					row = 0;
			}

		}

		/// <summary>
		/// One board: m_Datas holds 15 icon codes at reel*3+row, together with whether a male or
		/// female farmer was placed on it.
		/// </summary>
		public class RoundData
		{
			public bool m_bIsMale;
			public bool m_bIsFemale;
			public int m_nScore;
			public int[] m_Datas = new int[15];
		}

		public enum AnimalState
		{
			eWait,
			eRunning,
			eLock,
			eRunAwaySuccess
		}

		public enum AnimalType
		{
			eCow,
			ePig,
			eSheep,
			eChicken
		}

		/// <summary>
		/// Icon codes stored in RoundData.m_Datas, with values 0–13 in declaration order. DrawIcons
		/// casts them back to pick a sprite.
		/// </summary>
		public enum FG盤圖示
		{
			跩奶牛,       //0
			厭世豬,       //1
			白痴羊,       //2
			神經雞,       //3
			A,            //4
			K,            //5
			草人WILD,     //6
			跩奶牛WILD,   //7
			厭世豬WILD,   //8
			白痴羊WILD,   //9
			神經雞WILD,   //10
			女農夫,       //11
			男農夫,       //12
			空            //13
		}

		/// <summary>
		/// Type of each escaping animal as an int, one entry per animal in array order.
		/// </summary>
		[SerializeField] private List<int> m_Animals = new List<int>();
		[SerializeField] private List<RoundData> m_RoundDatas = new List<RoundData>();
		/// <summary>
		/// Start replaces these with three new Animal objects, so anything assigned in the
		/// inspector is overwritten.
		/// </summary>
		[SerializeField] private Animal[] m_nAnimal = new Animal[3];
		[SerializeField] public UISprite[] m_Icons;
		[SerializeField] public UILabel m_txtRound;

		/// <summary>
		/// Number of animals that have entered the board in this sequence; a new one may enter only
		/// while this is below 3.
		/// </summary>
		[SerializeField] private int m_nAppearAnimalCount;
		/// <summary>
		/// Index of the next animal to enter. It rises together with m_nAppearAnimalCount, so it
		/// stays inside the three-element array.
		/// </summary>
		[SerializeField] private int m_nNewAppearAnimalIndex;
		/// <summary>
		/// One-based number of the board being built; boards 1 to 3 get a male farmer.
		/// </summary>
		[SerializeField] private int createIconIndex;

		/// <summary>
		/// Rows of reel 0 and of reel 4 still free after the animals are drawn. They are rebuilt
		/// for each board so a farmer cell can be picked.
		/// </summary>
		private List<int> m_FirstReelEmpty = new List<int>();
		private List<int> m_FifthReelEmpty = new List<int>();

		/// <summary>
		/// Codes 0 to 6 used to fill every cell not taken by an animal or a farmer.
		/// </summary>
		private List<int> m_RandomIcons = new List<int>() { 0, 1, 2, 3, 4, 5, 6 };
		// 方便算資料用的
		string[] m_logAnimal = new string[] { "牛", "豬", "羊", "雞" };
		/// <summary>
		/// Keeps its last value between calls to getSpriteName.
		/// </summary>
		string spriteName = string.Empty;

		// 開始模擬一整局
		public void Spin()
		{
			// 以池
			init();
			// 產生逃跑動物
			CreateRunAwayAnimal();
			// 直接產生盤面
			CreateIcons();
		}

		public List<RoundData> GetRoundDatas()
		{
			return m_RoundDatas;
		}

		public List<int> GetAnimal()
		{
			return m_Animals;
		}

		/// <summary>
		/// Maps an animal type to its wild icon code; a value with no case returns 0.
		/// </summary>
		int ChangeAnimalToAnimalWild(AnimalType animalType)
		{
			int result = 0;
			switch (animalType)
			{
				case AnimalType.eCow:
					result = (int)FG盤圖示.跩奶牛WILD;
					break;
				case AnimalType.ePig:
					result = (int)FG盤圖示.厭世豬WILD;
					break;
				case AnimalType.eSheep:
					result = (int)FG盤圖示.白痴羊WILD;
					break;
				case AnimalType.eChicken:
					result = (int)FG盤圖示.神經雞WILD;
					break;
                
			}
			return result;
		}

		/// <summary>
		/// Example: reel 4, row 2 gives 4*3+2 = 14, the last cell; reel 0 with rows 0–2 gives cells
		/// 0–2.
		/// </summary>
		public int ChangeDataIndex(int reel ,int row)
		{
			// 3列，每一列都是3個，所以reel * 3 然後依照對應的列數來加值
			return reel * 3 + row;
		}

		/// <summary>
		/// Creates the three animals; Spin and RecvData dereference them, so this must run first.
		/// </summary>
		void Start()
		{
			for (int i = 0; i < m_nAnimal.Length; i++)
			{
				// 0我 1牧 2獵
				m_nAnimal[i] = new Animal(i);
			}
		}

		#region 下面是初始化模擬的
		void init()
		{
			// 產生盤面的局數
			createIconIndex = 0;
			// 計算出現動物個數，最多3個
			m_nAppearAnimalCount = 0;
			// 計算所有出現動物的索引個數，最多2個(因為會剛好跑到畫面最左時隨機產生)
			m_nNewAppearAnimalIndex = 0;
			// 方便去判斷是否為最後一局
			m_Animals.Clear();
			// 要下放到Server資料中
			m_RoundDatas.Clear();
		}

		/// <summary>
		/// 產生逃跑動物(全部為公雞)
		/// </summary>
		void CreateRunAwayAnimal()
		{
			// Each animal starts waiting on reel 5, outside the board, and m_Animals receives its
			// type in the same order.
			for (int i = 0; i < m_nAnimal.Length; i++)
			{
				var animalType = AnimalType.eChicken;

				m_nAnimal[i].m_AnimalType = animalType;
				// 逃跑動物初始狀態為等待，因為沒人抓他他會自己被牧羊人陷阱抓
				m_nAnimal[i].m_AnimalState = AnimalState.eWait;
				m_nAnimal[i].m_nReel = 5;
				m_Animals.Add((int)animalType);

				Game60Main.instance.PrintLog("逃跑動物 [" + i + "] = " + m_nAnimal[i].m_AnimalType + "(" + m_logAnimal[(int)animalType] + ")");
			}
		}

		/// <summary>
		/// Builds one board per call and recurses until the sequence ends, so call depth equals the
		/// board count. Running animals at reel 0 escape and the other running ones move down one
		/// reel. A new animal enters if none is running, and running and locked animals are drawn
		/// as wilds. A farmer may be placed, the remaining cells are randomised, and the farmer
		/// then locks or frees animals. Example: boards 1–3 each bring in one animal at reel 4
		/// which the male farmer locks, so the run ends after three boards.
		/// </summary>
		void CreateIcons()
		{
			// 產生盤面的局數
			createIconIndex++;
			Game60Main.instance.PrintLog("產生第 " + createIconIndex + "盤的盤面");
			// 本局的盤面
			var roundData = new RoundData();
			m_FirstReelEmpty.Clear();
			m_FifthReelEmpty.Clear();
			// 給初始值為-1，方便判斷
			for (int i = 0; i < roundData.m_Datas.Length; i++)
			{
				// -1 marks a free cell. Later steps fill only cells still at -1, so animals and
				// farmers placed first are not overwritten.
				roundData.m_Datas[i] = -1;
			}
			// 判斷要離開的時候該不該離開
			for (int i = 0; i < m_nAnimal.Length; i++)
			{
				// An animal that reached reel 0 on the previous board leaves now; reel -1 keeps it
				// off the board.
				if (m_nAnimal[i].m_AnimalState == AnimalState.eRunning && m_nAnimal[i].m_nReel == 0)
				{
					m_nAnimal[i].m_AnimalState = AnimalState.eRunAwaySuccess;
					m_nAnimal[i].m_nReel = -1;
				}
			}
			// 是否有跑步中的動物
			bool isAnyRunning = false;
			for (int i = 0; i < m_nAnimal.Length; i++)
			{
				if (m_nAnimal[i].m_AnimalState == AnimalState.eRunning)
				{
					// Only running animals advance, and locked ones stay put. A running animal at
					// reel 1 is drawn at reel 0 and escapes on the next board.
					m_nAnimal[i].m_nReel--;
					isAnyRunning = true;
				}
			}

			// 沒有跑步中的動物直接放新的
			if (!isAnyRunning && m_nAppearAnimalCount < 3)
			{
				// A newcomer enters only when no animal is running. It starts at reel 4 and is not
				// moved on this board, because the decrement has already run.
				Game60Main.instance.PrintLog("第 " + createIconIndex + "盤的盤面 沒有跑步中的動物，m_nAppearAnimalCount : " + m_nAppearAnimalCount);
				// 一次只能設定一個動物
				m_nAnimal[m_nNewAppearAnimalIndex].m_AnimalState = AnimalState.eRunning;
				m_nAnimal[m_nNewAppearAnimalIndex].m_nReel = 4;
				m_nAppearAnimalCount++;
				m_nNewAppearAnimalIndex++;
			}

			int currentIndex = 0;
			// 判斷動物狀態及新的動物進來
			for (int i = 0; i < m_nAnimal.Length; i++)
			{
				// 正在跑或鎖住的動物要上轉盤
				if (m_nAnimal[i].m_AnimalState == AnimalState.eRunning ||
					m_nAnimal[i].m_AnimalState == AnimalState.eLock)
				{
					// Example: animal 0 (row 2) at reel 4 lands on cell 14 and shows its wild
					// icon.
					currentIndex = ChangeDataIndex(m_nAnimal[i].m_nReel, m_nAnimal[i].m_nRow);
					roundData.m_Datas[currentIndex] = ChangeAnimalToAnimalWild(m_nAnimal[i].m_AnimalType);
				}
			}

			// 男農夫、女農夫的部分
			bool bIsFemale = false;
			bool bIsMale = false;
			// After board 3 this stays -1, so those boards place no farmer. A value of 0 selects
			// the male farmer and 1 the female.
			int tmpRandom = -1;

			// 前三盤固定產生男農夫
			if (createIconIndex == 1 || createIconIndex == 2 || createIconIndex == 3)
				tmpRandom = 0;

			int random = 0;
			if (tmpRandom == 0)
			{
				bIsMale = true;
			}
			else if (tmpRandom == 1)
			{
				bIsFemale = true;
			}
			if (bIsMale)
			{
				// 第一輪是否有空位放男農夫
				for (int i = 0; i < 3; i++)
				{
					// Collects the rows of reel 0 (cells 0–2) that no animal occupies.
					currentIndex = ChangeDataIndex(0, i);
					if (roundData.m_Datas[currentIndex] == -1)
					{
						m_FirstReelEmpty.Add(i);
					}
				}
				// 有就隨機抽一個放男農夫
				if (m_FirstReelEmpty.Count > 0)
				{
					// Random.Range with int bounds excludes the upper bound, so this always picks
					// a valid list index.
					tmpRandom = UnityEngine.Random.Range(0, m_FirstReelEmpty.Count);
					random = m_FirstReelEmpty[tmpRandom];
					currentIndex = ChangeDataIndex(0, random);
					roundData.m_Datas[currentIndex] = (int)FG盤圖示.男農夫;
				}
				else
				{
					// Reel 0 is full of animals, so no farmer is recorded and no animal gets
					// locked.
					bIsMale = false;
				}
			}
			if (bIsFemale)
			{
				// 第五輪是否有空位放女農夫
				for (int i = 0; i < 3; i++)
				{
					// Checks cells 12–14 of reel 4.
					currentIndex = ChangeDataIndex(4, i);
					if (roundData.m_Datas[currentIndex] == -1)
					{
						m_FifthReelEmpty.Add(i);
					}
				}
				// 有就隨機抽一個放女農夫
				if (m_FifthReelEmpty.Count > 0)
				{
					tmpRandom = UnityEngine.Random.Range(0, m_FifthReelEmpty.Count);
					random = m_FifthReelEmpty[tmpRandom];
					currentIndex = ChangeDataIndex(4, random);
					roundData.m_Datas[currentIndex] = (int)FG盤圖示.女農夫;
				}
				else
				{
					bIsFemale = false;
				}
			}

			// 隨機產生其他
			int tmpR;
			for (int i = 0; i < roundData.m_Datas.Length; i++)
			{
				if (roundData.m_Datas[i] == -1)
				{
					// Each free cell gets one of the seven codes in m_RandomIcons, chosen
					// uniformly.
					tmpRandom = UnityEngine.Random.Range(0, m_RandomIcons.Count);
					tmpR = m_RandomIcons[tmpRandom];
					roundData.m_Datas[i] = tmpR;
				}
			}

			// Farmer effects are applied after the board's cells are set, so they change the
			// animals only from the next board on. The male locks every running animal.
			if (bIsMale)
			{
				for (int i = 0; i < m_nAnimal.Length; i++)
				{
					if (m_nAnimal[i].m_AnimalState == AnimalState.eRunning)
					{
						m_nAnimal[i].m_AnimalState = AnimalState.eLock;
					}
				}
			}
			if (bIsFemale)
			{
				// Running animals go back to reel 5 before locked ones are freed. Because each
				// animal is tested for Running first, an animal unlocked here keeps its reel
				// instead of being sent back.
				for (int i = 0; i < m_nAnimal.Length; i++)
				{
					if (m_nAnimal[i].m_AnimalState == AnimalState.eRunning)
					{
						m_nAnimal[i].m_nReel = 5;
						Game60Main.instance.PrintLog("第" + i+ "隻動物回到初始位置");
					}
					if (m_nAnimal[i].m_AnimalState == AnimalState.eLock)
					{
						m_nAnimal[i].m_AnimalState = AnimalState.eRunning;
					}
				}
			}

			// 再判斷是否有鎖住或逃走的，因為要結束整圈要剛好3個鎖住或3個逃走
			int nCheckRunawayorLockAnimal = 0;
			// The sequence ends only when all three animals have entered and each is locked or
			// escaped, giving a count of 3.
			if (m_nAppearAnimalCount >= 3)
			{
				for (int i = 0; i < m_nAnimal.Length; i++)
				{
					if (m_nAnimal[i].m_AnimalState == AnimalState.eLock ||
						m_nAnimal[i].m_AnimalState == AnimalState.eRunAwaySuccess)
					{
						nCheckRunawayorLockAnimal++;
					}
				}
			}
			roundData.m_bIsMale = bIsMale;
			roundData.m_bIsFemale = bIsFemale;
			// The board is stored before the end check, so the final board is included in
			// m_RoundDatas.
			m_RoundDatas.Add(roundData);
			if (nCheckRunawayorLockAnimal == 3)
			{
				return;
			}
			CreateIcons();
		}

		/// <summary>
		/// Logs the board count, then each board's 15 codes as one comma-separated line.
		/// </summary>
		public void PrintDatas()
		{
			Game60Main.instance.PrintLog("------------------------------------------------------------------------------------------------");
			Game60Main.instance.PrintLog("FG 共 " + m_RoundDatas.Count + " 局---------------------------------------------------------");
			for (int i = 0; i < m_RoundDatas.Count; i++)
			{
				Game60Main.instance.PrintLog("第 " + (i + 1) + " 局");
				string tmp = string.Empty;
				for (int j = 0; j < m_RoundDatas[i].m_Datas.Length; j++)
				{
					tmp = tmp + m_RoundDatas[i].m_Datas[j] + " , ";
				}
				Game60Main.instance.PrintLog(tmp);
			}
		}
		#endregion

		#region 取得顯示全盤面的局數上的圖示
		/// <summary>
		/// An index outside m_RoundDatas only sets an error text. Otherwise the label marks the
		/// last board and sprite m_Icons[i] shows cell i, so m_Icons needs at least 15 entries.
		/// </summary>
		private void DrawIcons(int roundIndex)
		{
			// 顯示對應圖
			if (roundIndex < 0 || roundIndex >= m_RoundDatas.Count)
			{
				m_txtRound.text = "錯誤的局數索引 : " + roundIndex;
				return;
			}
			var tmp = string.Empty;
			tmp = "第 " + (roundIndex + 1) + " 局";
			if (roundIndex == m_RoundDatas.Count - 1)
			{
				tmp += " 最後一局";
			}
			m_txtRound.text = tmp;
			int tmpData;
			for (int i = 0; i < m_RoundDatas[roundIndex].m_Datas.Length; i++)
			{
				tmpData = m_RoundDatas[roundIndex].m_Datas[i];
				m_Icons[i].spriteName = getSpriteName((FG盤圖示)tmpData);

                
				m_Icons[i].MakePixelPerfect();
			}
		}


		/// <summary>
		/// 圖示轉換表
		/// </summary>
		private string getSpriteName(FG盤圖示 iconData)
		{
			switch (iconData)
			{
				case FG盤圖示.跩奶牛:
					spriteName = "Icon_01";
					break;
				case FG盤圖示.跩奶牛WILD:
					spriteName = "Icon_01_Run";
					break;
				case FG盤圖示.厭世豬:
					spriteName = "Icon_02";
					break;
				case FG盤圖示.厭世豬WILD:
					spriteName = "Icon_02_Run";
					break;
				case FG盤圖示.白痴羊:
					spriteName = "Icon_03";
					break;
				case FG盤圖示.白痴羊WILD:
					spriteName = "Icon_03_Run";
					break;
				case FG盤圖示.神經雞:
					spriteName = "Icon_04";
					break;
				case FG盤圖示.神經雞WILD:
					spriteName = "Icon_04_Run";
					break;
				case FG盤圖示.A:
					spriteName = "Icon_A";
					break;
				case FG盤圖示.K:
					spriteName = "Icon_K";
					break;
				case FG盤圖示.草人WILD:
					spriteName = "Icon_08";
					break;
				case FG盤圖示.男農夫:
					spriteName = "Icon_Male";
					break;
				case FG盤圖示.女農夫:
					spriteName = "Icon_Female";
					break;
			}
			return spriteName;
		}
		#endregion

		#region 接收資料

		/// <summary>
		/// 接收Server端回傳的資料
		/// </summary>
		private void RecvData()
		{
			byte[] data = new byte[] { 0x78, 0xD7, 0x60, 0xB4, 0x01, 0x00, 0x00, 0x00, 0x00, 0x86, 0x05, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00, 0x86, 0x29, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x31, 0x09, 0x28, 0x59, 0x94, 0x16, 0x47, 0x0A, 0x0A, 0x14, 0x42, 0x32, 0x03, 0x04, 0x08, 0x0A, 0x07, 0x1C, 0x30, 0x30, 0x06, 0x36, 0x11, 0x31, 0x08, 0x24, 0x04, 0x62, 0x20, 0x46, 0x32, 0xA4, 0x08, 0xC4, 0x43, 0x13, 0x31, 0x46, 0x4A, 0x13, 0x08, 0xC3, 0x36, 0x34, 0x43, 0x26, 0x3A, 0x47, 0x08, 0x00, };
            
			// Reads from index 1 in this order: three longs, an int, 12 bytes, a round count,
			// three animal types, then eight bytes per round.
			var by = new ByteArray(data);
			// 跳過長度部分
			by.position = 1;
			// 沒用的
			var unknow1 = ByteArray.readLong(by);
			var unknow2 = ByteArray.readLong(by);
			var unknow3 = ByteArray.readLong(by);
			var frstAward = ByteArray.readInt(by, 2);
			int[] result = new int[12];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = by.readUnsignedByte();
			}
			int nRound = by.readUnsignedByte();

			int[] nAnimals = new int[3];
			for (var i = 0; i < 3; i++)
				nAnimals[i] = by.readUnsignedByte();

			//0係 1牧 2獵
			for (int i = 0; i < m_nAnimal.Length; i++)
			{
				// Each type byte is cast to AnimalType, and the animal is reset to waiting on reel
				// 5 as in CreateRunAwayAnimal.
				var animalType = (AnimalType)nAnimals[i];
				m_nAnimal[i].m_AnimalType = animalType;
				m_nAnimal[i].m_AnimalState = AnimalState.eWait;
				m_nAnimal[i].m_nReel = 5;
				m_Animals.Add((int)animalType);
			}

			for (int i = 0; i < nRound; i++)
			{
				var roundData = new RoundData();
				byte[] tmp = new byte[8];
				for (int j = 0; j < 8; j++)
				{
					tmp[j] = by.readUnsignedByte();
				}
				int[] datas = new int[15];
				int tmpIndex = 0;
				// The first seven bytes give 14 cells, low nibble first. For example, a byte 0x5A
				// yields 10 then 5, so these cells are limited to 0–15.
				for (int j = 0; j < 7; j++)
				{
					// 每個byte拆成兩個圖示，共14個
					datas[tmpIndex] = (tmp[j] & 0x0f);
					tmpIndex++;
					datas[tmpIndex] = (tmp[j] & 0xf0) >> 4;
					tmpIndex++;
				}
				// 有15個所以手動處理第15個
				datas[tmpIndex] = tmp[7];
				// Cell 14 comes from the whole eighth byte, so unlike cells 0–13 it is not limited
				// to 0–15.
				for (int j = 0; j < 15; j++)
				{
					roundData.m_Datas[j] = datas[j];
				}

				m_RoundDatas.Add(roundData);
			}
		}
		#endregion
	}
}
