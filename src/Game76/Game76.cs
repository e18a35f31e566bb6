/*
 * Runs a quiz-betting screen. It keeps the question list (listMainItem) and the player's bet
 * records (listRecordItem), fills both from server packets, and passes them to the quiz page and
 * the record page after each change. Start registers a GameNetwork service whose receive calls
 * NetworkManager, which routes each packet by its command byte to an rx method; sendBet writes the
 * outgoing bet packet. Questions stay sorted with DateComparer and records with
 * RecordDateComparer. Lobby time events drive UpdateTime to refresh countdown texts, and leaving
 * removes the service, unsubscribes and loads the lobby scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Game76
{
	public class Game76 : MonoBehaviour
	{
		/// <summary>
		/// One question: answer texts, answer ids and odds are parallel arrays that share the same
		/// position, and m_iType is the state that setUpdatTime and DateComparer act on.
		/// </summary>
		public class ItemData
		{
			public long m_iID;

			public int m_iType;

			public int m_iAward;

			public DateTime m_deadline;

			public DateTime m_StartTime;

			public string m_sQuestion;

			public string m_sMessage;

			public string[] m_aryAns;

			public int[] m_aryAnsId;

			public int[] m_aryOdds;

			public string m_sRemainimgTime;

			public long m_lBetLimit;

			/// <summary>
			/// Rebuilds m_sRemainimgTime from m_iType. Type 1 shows a countdown measured from
			/// DateTime.Now, not from the time argument. With 30 hours left, Days is 1 and a day
			/// count is shown; with 5 h 30 min left, Days is 0 and Hours is 5, so an hour count is
			/// shown; 40 minutes left, or any time past the deadline, gives the final fixed text.
			/// Types 2 and 3 each set a fixed text, and any other type leaves the string unchanged.
			/// </summary>
			public void setUpdatTime(DateTime time)
			{
				TimeSpan timeSpan = this.m_deadline - System.DateTime.Now;
				int iType = this.m_iType;
				if (iType != 1)
				{
					if (iType != 2)
					{
						if (iType == 3)
						{
							this.m_sRemainimgTime = "已結束";
						}
					}
					else
					{
						this.m_sRemainimgTime = "已截止";
					}
				}
				else if (timeSpan.Days >= 1)
				{
					this.m_sRemainimgTime = "倒數" + timeSpan.Days + "DAYS";
				}
				else if (timeSpan.Days <= 0 && timeSpan.Hours >= 1)
				{
					this.m_sRemainimgTime = "倒數" + timeSpan.Hours + "HR";
				}
				else
				{
					this.m_sRemainimgTime = "倒數1HR內";
				}
			}

			public ItemData()
			{
			}
		}

		/// <summary>
		/// One bet by the player: m_iNo is the 1-based answer number, and m_sAns is that answer's
		/// text copied from the matching question.
		/// </summary>
		public class RecordItemData
		{
			public long m_iID;

			public DateTime m_time;

			public string m_sQuestion;

			public string m_sAns;

			public int m_iNo;

			public int m_iBetMoney;

			public int m_iOdds;

			public int m_iType;

			public RecordItemData()
			{
			}
		}

		/// <summary>
		/// Sorts by m_iType ascending, then newest m_StartTime first, then lower id. A type-1
		/// question therefore always sorts above a type-2 one, whatever their start times.
		/// </summary>
		public class DateComparer : IComparer<Game76.ItemData>
		{
			public int Compare(Game76.ItemData x, Game76.ItemData y)
			{
				int order = x.m_iType.CompareTo(y.m_iType);
				if (order != 0)
				{
					return order;
				}
				order = y.m_StartTime.CompareTo(x.m_StartTime);
				if (order != 0)
				{
					return order;
				}
				return x.m_iID.CompareTo(y.m_iID);
			}
		}

		/// <summary>
		/// Newest record first, by m_time.
		/// </summary>
		public class RecordDateComparer : IComparer<Game76.RecordItemData>
		{
			public int Compare(Game76.RecordItemData x, Game76.RecordItemData y)
			{
				return y.m_time.CompareTo(x.m_time);
			}
		}

		private GameNetwork m_Network;

		public Font myFont;

		public GameObject m_MainPageObj;

		public GameObject m_BetPageObj;

		private CQuizPage m_QuizPage;

		private CRecordBetPage m_RecordBetPage;

		public CBetPage m_BetPage;

		private QuizLog m_QuizLog;

		private UIRecordBet m_UIRecordBet;

		private UIButton betPageClose;

		/// <summary>
		/// Id of the question whose bet page was last opened; close, award and odds packets for
		/// that id also refresh the open bet page.
		/// </summary>
		private long m_ClickID;

		private List<Game76.ItemData> listMainItem = new List<Game76.ItemData>();

		private List<Game76.RecordItemData> listRecordItem = new List<Game76.RecordItemData>();

		/// <summary>
		/// When true, Awake fills both lists with sample data instead of waiting for the server.
		/// </summary>
		public static bool bGameTest = false;

		/// <summary>
		/// Reader shared by the rx methods; each one replaces it with a new ByteArray over its own
		/// packet.
		/// </summary>
		private ByteArray bt = new ByteArray();

		/// <summary>
		/// Finds the child pages by fixed hierarchy paths and wires their callbacks, then gives
		/// both pages empty lists so they start with no rows.
		/// </summary>
		private void Awake()
		{
			this.m_QuizPage = this.m_MainPageObj.gameObject.transform.Find("QuizPage").GetComponent<CQuizPage>();
			this.m_QuizPage.setFont(this.myFont);
			this.m_QuizPage.OnClickIndex = new CQuizPage.Delegate(this.OnQuizClick);
			this.m_RecordBetPage = this.m_MainPageObj.gameObject.transform.Find("RecordBetPage").GetComponent<CRecordBetPage>();
			this.m_RecordBetPage.OnClickIndex = new CRecordBetPage.Delegate(this.OnRecordClick);
			this.m_QuizLog = this.m_BetPageObj.gameObject.transform.Find("Info/infoBg").GetComponent<QuizLog>();
			this.m_QuizLog.init();
			this.m_BetPage.m_FUNCLICK += new CBetPage.FUNDEF_State(this.sendBet);
			this.m_UIRecordBet = this.m_MainPageObj.gameObject.transform.Find("UIRecordBet").GetComponent<UIRecordBet>();
			this.m_UIRecordBet.init();
			this.m_UIRecordBet.gameObject.SetActive(false);
			this.betPageClose = this.m_BetPageObj.transform.Find("Info/closeBtn").GetComponent<UIButton>();
			UIEventListener.Get(this.betPageClose.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnCloseBetPage);
			this.listRecordItem.Clear();
			this.m_RecordBetPage.setRecordBetData(this.listRecordItem);
			this.listMainItem.Clear();
			this.m_QuizPage.setMainData(this.listMainItem, false);
			if (Game76.bGameTest)
			{
				IFormatProvider provider = new CultureInfo("zh-TW", true);
				int[] types = new int[]
				{
					1,
					1,
					1,
					1,
					2,
					2,
					3,
					3
				};
				string[] deadlines = new string[]
				{
					"2018/10/02 17:50:00",
					"2018/10/09 17:50:00",
					"2018/10/02 19:10:00",
					"2018/10/01 17:50:00",
					"2018/09/25 17:50:00",
					"2018/09/15 17:50:10",
					"2018/09/10 04:50:00",
					"2018/09/01 17:50:00"
				};
				List<string[]> answers = new List<string[]>
				{
					new string[]
					{
						"馬刺",
						"小牛",
						"勇士",
						"黃蜂",
						"黃蜂"
					},
					new string[]
					{
						"籃網",
						"活塞",
						"公鹿",
						"76人"
					},
					new string[]
					{
						"暴龍",
						"賽爾蒂克",
						"老鷹",
						"尼克"
					},
					new string[]
					{
						"巫師",
						"魔術",
						"熱火",
						"騎士"
					},
					new string[]
					{
						"金塊",
						"灰熊",
						"快艇",
						"拓荒者"
					}
				};
				List<int[]> ansIds = new List<int[]>
				{
					new int[]
					{
						1,
						2,
						3,
						4,
						5
					},
					new int[]
					{
						1,
						2,
						3,
						4
					},
					new int[]
					{
						1,
						2,
						3,
						4
					},
					new int[]
					{
						1,
						2,
						3,
						4
					},
					new int[]
					{
						1,
						2,
						3,
						4
					}
				};
				List<int[]> odds = new List<int[]>
				{
					new int[]
					{
						1000,
						50000,
						26512222,
						100,
						20
					},
					new int[]
					{
						500,
						585757,
						5455186,
						10
					},
					new int[]
					{
						0,
						800,
						1111,
						878678676
					},
					new int[]
					{
						80,
						1242,
						78,
						8767
					},
					new int[]
					{
						77867676,
						1278783,
						78,
						8244
					}
				};
				string sMessage = "2018年NBA季後賽是在2017-18NBA賽季例行賽完畢後，舉行的七戰四勝制淘汰賽。2018年NBA季後賽是在2017-18NBA賽季例行賽完畢後，舉行的七戰四勝制淘汰賽。2018年NBA季後賽是在2017-18NBA賽季例行賽完畢後，舉行的七戰四勝制淘汰賽。2018年NBA季後賽是在2017-18NBA賽季例行賽完畢後，舉行的七戰四勝制淘汰賽。2018年NBA季後賽是在2017-18NBA賽季例行賽完畢後，舉行的七戰四勝制淘汰賽。2018年NBA季後賽是在2017-18NBA賽季例行賽完畢後，舉行的七戰四勝制淘汰賽。2018年NBA季後賽是在2017-18NBA賽季例行賽完畢後，舉行的七戰四勝制淘汰賽。";
				// Cycles through the five sample answer sets: questions 0 to 4 use sets 0 to 4,
				// and questions 5 to 7 wrap back to sets 0 to 2.
				int sampleSet = 0;
				for (int i = 0; i < deadlines.Length; i++)
				{
					Game76.ItemData itemData = new Game76.ItemData();
					itemData.m_iID = 100 + i;
					itemData.m_sQuestion = "201" + i + "年 NBA季後賽總冠軍是？季後賽總冠軍是季後賽總冠軍是季後賽總冠軍是";
					itemData.m_deadline = DateTime.ParseExact(deadlines[i], "yyyy/MM/dd HH:mm:ss", provider);
					itemData.m_iType = types[i];
					itemData.m_aryAnsId = ansIds[sampleSet];
					itemData.m_aryAns = answers[sampleSet];
					itemData.m_aryOdds = odds[sampleSet];
					itemData.m_sMessage = sMessage;
					itemData.setUpdatTime(System.DateTime.Now);
					this.listMainItem.Add(itemData);
					sampleSet++;
					if (sampleSet >= odds.Count)
					{
						sampleSet = 0;
					}
				}
				this.listMainItem.Sort(0, this.listMainItem.Count, new Game76.DateComparer());
				this.m_QuizPage.setMainData(this.listMainItem, false);
				string[] recordTimes = new string[]
				{
					"2018/10/02 17:50:10",
					"2018/10/02 17:50:20",
					"2018/10/02 17:50:30",
					"2018/10/02 17:50:40",
					"2018/10/02 17:50:50"
				};
				for (int j = 0; j < 5; j++)
				{
					Game76.RecordItemData recordItemData = new Game76.RecordItemData();
					recordItemData.m_iID = 100 + j;
					recordItemData.m_sQuestion = "201" + j + "年 NBA季後賽總冠軍是？NBA季後賽總冠軍是？NBA季後賽總冠軍是？";
					recordItemData.m_time = DateTime.ParseExact(recordTimes[j], "yyyy/MM/dd HH:mm:ss", provider);
					// The integer Random.Range excludes its upper bound, so m_iNo is 1 to 4 and
					// m_iNo - 1 stays inside the first answer set.
					recordItemData.m_iNo = UnityEngine.Random.Range(1, 5);
					recordItemData.m_sAns = answers[0][recordItemData.m_iNo - 1] + "法國東南部阿爾卑斯山中第一個滑雪場的阿爾杜維茲賽道";
					recordItemData.m_iBetMoney = UnityEngine.Random.Range(100, 500);
					this.listRecordItem.Add(recordItemData);
				}
				this.m_RecordBetPage.setRecordBetData(this.listRecordItem);
				this.m_BetPageObj.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// If addService refuses the handler, the scene goes back to the lobby before the back
		/// button and the time event are hooked up.
		/// </summary>
		private void Start()
		{
			this.m_Network = new GameNetwork();
			// Set before registration so that receive has a target for the first packet.
			this.m_Network.m_Game76 = this;
			if (!XMain.instance.addService(this.m_Network, A.Link.MainServiceCode + 76))
			{
				XMain.instance.LoadSceneWithLoading("Lobby");
				return;
			}
			XMain.instance.lobby.basicInfo.addBackEvent(base.gameObject, new Lobby.BasicInfo.backDelegate(this.onClickBack));
			XMain.instance.lobby.m_FUNDataTime += new Action<DateTime>(this.UpdateTime);
			this.m_BetPageObj.gameObject.SetActive(false);
		}

		/// <summary>
		/// index is used as a position in listMainItem, so it must follow the order last given to
		/// the quiz page. The id is kept in m_ClickID for later packets.
		/// </summary>
		private void OnQuizClick(int index)
		{
			this.m_ClickID = this.listMainItem[index].m_iID;
			this.m_BetPage.setMainData(this.listMainItem[index]);
			this.LoadBetPage(index);
		}

		private void OnRecordClick(CRecordBetItem tempItem)
		{
			this.m_UIRecordBet.setRecordBet(tempItem);
			this.m_UIRecordBet.gameObject.SetActive(true);
		}

		private void OnCloseBetPage(GameObject obj)
		{
			SoundManager.GetInstance.PlayFxSound(3);
			this.m_BetPageObj.gameObject.SetActive(false);
		}

		private void LoadBetPage(int index)
		{
			SoundManager.GetInstance.PlayFxSound(2);
			this.m_BetPageObj.gameObject.SetActive(true);
			this.m_QuizLog.setQuizLog(this.listMainItem[index].m_deadline, this.listMainItem[index].m_sMessage);
			this.m_QuizLog.MoveToBotPos();
		}

		/// <summary>
		/// setUpdatTime rebuilds each countdown text, and then the quiz page is refreshed with the
		/// same list.
		/// </summary>
		private void UpdateTime(DateTime time)
		{
			for (int i = 0; i < this.listMainItem.Count; i++)
			{
				this.listMainItem[i].setUpdatTime(time);
			}
			this.m_QuizPage.updateTime(this.listMainItem);
		}

		private void OnOverClick()
		{
			base.gameObject.SetActive(false);
			this.m_MainPageObj.gameObject.SetActive(false);
			this.m_BetPageObj.gameObject.SetActive(false);
		}

		private void OnBackToLobbyClick()
		{
			SoundManager.GetInstance.StopSound_BG();
			this.onClickBack();
			MusicPlayer.Unmute();
		}

		/// <summary>
		/// Removing a newly created Action unsubscribes, because delegate equality compares target
		/// and method; UpdateTime stops firing after leaving.
		/// </summary>
		public void onClickBack()
		{
			XMain.instance.removeService(A.Link.MainServiceCode + 76);
			XMain.instance.LoadSceneWithLoading("Lobby");
			XMain.instance.lobby.m_FUNDataTime -= new Action<DateTime>(this.UpdateTime);
			JSNewsShowFast.instance.SetDisplayPosition(JSNewsShowFast.DisplayPosition.Default);
		}

		private void OnDestroy()
		{
			MusicPlayer.Unmute();
		}

		/// <summary>
		/// Writes command 20, the question id, the answer number as one byte, then the odds and the
		/// bet amount through writeI with width 4. The reply also carries command 20 and is handled
		/// by rxBet.
		/// </summary>
		public void sendBet(long id, int AnsNo, int adds, int betMoney)
		{
			ByteArray byteArray = new ByteArray();
			byteArray.writeByte(20);
			byteArray.writeL(id);
			byteArray.writeByte(AnsNo);
			byteArray.writeI(adds, 4);
			byteArray.writeI(betMoney, 4);
			this.m_Network.Transmit(byteArray.ToArray());
		}

		/// <summary>
		/// A zero byte is put in front of the packet, so the command (the packet's first byte) is
		/// at b[1] and the subcommand at b[2]. This is why rx methods start reading at position 2,
		/// or at 3 for command-3 subcommands. Command 1 replaces the question list, 2 the bet
		/// history, 3 updates one question, 20 is a bet reply and 100 forces a return to the lobby;
		/// other values are ignored.
		/// </summary>
		public void NetworkManager(ref byte[] Package)
		{
			byte[] b = A.NetUtil.Concat(new byte[][]
			{
				new byte[1],
				Package
			});
			byte command = b[1];
			if (command != 1)
			{
				if (command != 2)
				{
					if (command != 3)
					{
						if (command != 20)
						{
							// Same exit as onClickBack, except that the news display position is
							// not reset.
							if (command == 100)
							{
								XMain.instance.removeService(A.Link.MainServiceCode + 76);
								XMain.instance.lobby.m_FUNDataTime -= new Action<DateTime>(this.UpdateTime);
								XMain.instance.LoadSceneWithLoading("Lobby");
							}
						}
						else
						{
							this.rxBet(b);
						}
					}
					else
					{
						switch (b[2])
						{
						case 1:
							this.rxAdd(b);
							break;
						case 2:
							this.rxClose(b);
							break;
						case 3:
							this.rxAward(b);
							break;
						case 4:
							this.rxRemove(b);
							break;
						case 5:
							this.rxUpdateOdds(b);
							break;
						}
					}
				}
				else
				{
					this.rxHisBet(b);
				}
			}
			else
			{
				this.rxInGame(b);
			}
		}

		/// <summary>
		/// Full question list on entering; it replaces listMainItem entirely. Fields must be read
		/// in this exact order, and 8-byte values are read through A.NetUtil.ReadLong, so the reader position
		/// is moved by hand afterward.
		/// </summary>
		private void rxInGame(byte[] data)
		{
			MusicPlayer.Mute();
			this.listMainItem.Clear();
			SoundManager.GetInstance.PlaySound_BG(0, true);
			if (!Game76.bGameTest)
			{
				JSNewsShowFast.instance.SetDisplayPosition(JSNewsShowFast.DisplayPosition.LeftBottom);
			}
			this.m_BetPageObj.gameObject.SetActive(false);
			this.bt = new ByteArray(data);
			// Skips the added zero byte and the command byte.
			this.bt.position = 2;
			int questionCount = this.bt.readUnsignedByte();
			for (int i = 0; i < questionCount; i++)
			{
				Game76.ItemData itemData = new Game76.ItemData();
				itemData.m_iType = this.bt.readUnsignedByte();
				itemData.m_iID = A.NetUtil.ReadLong(data, this.bt.position);
				this.bt.position += 8;
				int len = this.bt.readInt(2);
				itemData.m_sQuestion = this.bt.readString(len);
				int len2 = this.bt.readInt(2);
				itemData.m_sMessage = this.bt.readString(len2);
				itemData.m_StartTime = System.DateTime.FromFileTime(A.NetUtil.ReadLong(data, this.bt.position));
				this.bt.position += 8;
				itemData.m_deadline = DateTime.FromFileTime(A.NetUtil.ReadLong(data, this.bt.position));
				this.bt.position += 8;
				// Unlike in rxAdd, this layout has an award byte before the bet limit.
				itemData.m_iAward = this.bt.readUnsignedByte();
				itemData.m_lBetLimit = A.NetUtil.ReadLong(data, this.bt.position);
				this.bt.position += 8;
				// Each answer is an id byte, a 2-wide length followed by its string, and a 4-wide
				// odds value, read in that order.
				int ansCount = this.bt.readUnsignedByte();
				string[] answers = new string[ansCount];
				int[] ansIds = new int[ansCount];
				int[] odds = new int[ansCount];
				for (int j = 0; j < ansCount; j++)
				{
					ansIds[j] = this.bt.readUnsignedByte();
					int len3 = this.bt.readInt(2);
					answers[j] = this.bt.readString(len3);
					odds[j] = this.bt.readInt(4);
				}
				itemData.setUpdatTime(XMain.instance.lobby.ServerDateTime);
				itemData.m_aryAnsId = ansIds;
				itemData.m_aryAns = answers;
				itemData.m_aryOdds = odds;
				this.listMainItem.Add(itemData);
			}
			// Sorted before the quiz page gets it, so page indexes follow DateComparer order.
			this.listMainItem.Sort(0, this.listMainItem.Count, new Game76.DateComparer());
			this.m_QuizPage.setMainData(this.listMainItem, false);
		}

		/// <summary>
		/// Replaces all bet records. Each record's question text, answer text and type are copied
		/// from listMainItem, so the matching question must already be in the list. m_iNo is
		/// treated as 1-based: answer number 2 takes m_aryAns[1].
		/// </summary>
		private void rxHisBet(byte[] data)
		{
			if (this.m_BetPageObj.activeSelf)
			{
				this.m_BetPageObj.gameObject.SetActive(false);
			}
			this.bt = new ByteArray(data);
			this.listRecordItem.Clear();
			this.bt.position = 2;
			int recordCount = this.bt.readInt(2);
			for (int i = 0; i < recordCount; i++)
			{
				Game76.RecordItemData record = new Game76.RecordItemData();
				record.m_iID = A.NetUtil.ReadLong(data, this.bt.position);
				this.bt.position += 8;
				int index = this.listMainItem.FindIndex((Game76.ItemData x) => x.m_iID == record.m_iID);
				record.m_sQuestion = this.listMainItem[index].m_sQuestion;
				record.m_iNo = this.bt.readUnsignedByte();
				record.m_iOdds = this.bt.readInt(4);
				record.m_sAns = this.listMainItem[index].m_aryAns[record.m_iNo - 1];
				record.m_iType = this.listMainItem[index].m_iType;
				record.m_iBetMoney = this.bt.readInt(4);
				record.m_time = DateTime.FromFileTime(A.NetUtil.ReadLong(data, this.bt.position));
				this.bt.position += 8;
				this.listRecordItem.Add(record);
			}
			this.listRecordItem.Sort(0, this.listRecordItem.Count, new Game76.RecordDateComparer());
			this.m_RecordBetPage.setRecordBetData(this.listRecordItem);
		}

		/// <summary>
		/// Adds one question. The layout matches one entry of rxInGame but has no award byte, so
		/// m_iAward stays 0. The new question is placed by sorting on state and start time.
		/// </summary>
		private void rxAdd(byte[] data)
		{
			this.bt = new ByteArray(data);
			this.bt.position = 3;
			Game76.ItemData itemData = new Game76.ItemData();
			itemData.m_iType = this.bt.readUnsignedByte();
			itemData.m_iID = A.NetUtil.ReadLong(data, this.bt.position);
			this.bt.position += 8;
			int len = this.bt.readInt(2);
			itemData.m_sQuestion = this.bt.readString(len);
			int len2 = this.bt.readInt(2);
			itemData.m_sMessage = this.bt.readString(len2);
			itemData.m_StartTime = DateTime.FromFileTime(A.NetUtil.ReadLong(data, this.bt.position));
			this.bt.position += 8;
			itemData.m_deadline = DateTime.FromFileTime(A.NetUtil.ReadLong(data, this.bt.position));
			this.bt.position += 8;
			itemData.m_lBetLimit = A.NetUtil.ReadLong(data, this.bt.position);
			this.bt.position += 8;
			int ansCount = this.bt.readUnsignedByte();
			string[] answers = new string[ansCount];
			int[] ansIds = new int[ansCount];
			int[] odds = new int[ansCount];
			for (int i = 0; i < ansCount; i++)
			{
				ansIds[i] = this.bt.readUnsignedByte();
				int len3 = this.bt.readInt(2);
				answers[i] = this.bt.readString(len3);
				odds[i] = this.bt.readInt(4);
			}
			itemData.setUpdatTime(XMain.instance.lobby.ServerDateTime);
			itemData.m_aryAnsId = ansIds;
			itemData.m_aryAns = answers;
			itemData.m_aryOdds = odds;
			this.listMainItem.Add(itemData);
			this.listMainItem.Sort(0, this.listMainItem.Count, new Game76.DateComparer());
			this.m_QuizPage.setMainData(this.listMainItem, false);
		}

		/// <summary>
		/// Marks a question as type 2 and re-sorts it, which moves it below all questions still of
		/// type 1.
		/// </summary>
		private void rxClose(byte[] data)
		{
			this.bt = new ByteArray(data);
			this.bt.position = 3;
			long id = A.NetUtil.ReadLong(data, this.bt.position);
			this.bt.position += 8;
			int index = this.listMainItem.FindIndex((Game76.ItemData x) => x.m_iID == id);
			if (index != -1)
			{
				this.listMainItem[index].m_iType = 2;
				this.listMainItem[index].setUpdatTime(XMain.instance.lobby.ServerDateTime);
				this.listMainItem.Sort(0, this.listMainItem.Count, new Game76.DateComparer());
				this.m_QuizPage.setMainData(this.listMainItem, false);
			}
			if (id == this.m_ClickID)
			{
				// Looked up again because the sort above may have moved the question to another
				// index.
				index = this.listMainItem.FindIndex((Game76.ItemData x) => x.m_iID == id);
				if (index != -1)
				{
					this.m_BetPage.setMainData(this.listMainItem[index]);
					this.m_BetPage.setTimeOut(id);
					this.m_QuizLog.setQuizLog(this.listMainItem[index].m_deadline, this.listMainItem[index].m_sMessage);
					this.m_QuizLog.MoveToBotPos();
				}
			}
		}

		/// <summary>
		/// Sets type 3 and the award value on the question and marks every record with that id as
		/// type 3. The record page is refreshed even when no record matched.
		/// </summary>
		private void rxAward(byte[] data)
		{
			this.bt = new ByteArray(data);
			this.bt.position = 3;
			long id = A.NetUtil.ReadLong(data, this.bt.position);
			this.bt.position += 8;
			int award = this.bt.readUnsignedByte();
			int index = this.listMainItem.FindIndex((Game76.ItemData x) => x.m_iID == id);
			if (index != -1)
			{
				this.listMainItem[index].m_iType = 3;
				this.listMainItem[index].m_iAward = award;
				this.listMainItem[index].setUpdatTime(XMain.instance.lobby.ServerDateTime);
				this.listMainItem.Sort(0, this.listMainItem.Count, new Game76.DateComparer());
				this.m_QuizPage.setMainData(this.listMainItem, false);
			}
			for (int i = 0; i < this.listRecordItem.Count; i++)
			{
				if (this.listRecordItem[i].m_iID == id)
				{
					this.listRecordItem[i].m_iType = 3;
				}
			}
			this.m_RecordBetPage.setRecordBetData(this.listRecordItem);
			if (id == this.m_ClickID)
			{
				index = this.listMainItem.FindIndex((Game76.ItemData x) => x.m_iID == id);
				if (index != -1)
				{
					this.m_BetPage.setMainData(this.listMainItem[index]);
					this.m_QuizLog.setQuizLog(this.listMainItem[index].m_deadline, this.listMainItem[index].m_sMessage);
					this.m_QuizLog.MoveToBotPos();
				}
			}
		}

		/// <summary>
		/// Drops the question, then removes every record with the same id, one at a time. Record
		/// removal runs only when the question was found, because the loop starts from the index of
		/// that first search.
		/// </summary>
		private void rxRemove(byte[] data)
		{
			this.bt = new ByteArray(data);
			this.bt.position = 3;
			long id = A.NetUtil.ReadLong(data, this.bt.position);
			this.bt.position += 8;
			int index = this.listMainItem.FindIndex((Game76.ItemData x) => x.m_iID == id);
			if (index != -1)
			{
				this.listMainItem.RemoveAt(index);
				this.listMainItem.Sort(0, this.listMainItem.Count, new Game76.DateComparer());
				this.m_QuizPage.setMainData(this.listMainItem, false);
			}
			while (index != -1)
			{
				// The loop ends once no record with this id remains, because FindIndex then
				// returns -1.
				index = this.listRecordItem.FindIndex((Game76.RecordItemData x) => x.m_iID == id);
				if (index != -1)
				{
					this.listRecordItem.RemoveAt(index);
					this.listRecordItem.Sort(0, this.listRecordItem.Count, new Game76.RecordDateComparer());
					this.m_RecordBetPage.setRecordBetData(this.listRecordItem);
				}
			}
		}

		/// <summary>
		/// Replaces one question's bet limit and its whole odds array. No re-sort is needed because
		/// neither type nor start time changes. The bet page is refreshed only when it shows this
		/// question.
		/// </summary>
		private void rxUpdateOdds(byte[] data)
		{
			this.bt = new ByteArray(data);
			this.bt.position = 3;
			long id = A.NetUtil.ReadLong(data, this.bt.position);
			this.bt.position += 8;
			long betLimit = A.NetUtil.ReadLong(data, this.bt.position);
			this.bt.position += 8;
			int oddsCount = this.bt.readUnsignedByte();
			int[] odds = new int[oddsCount];
			for (int i = 0; i < oddsCount; i++)
			{
				odds[i] = this.bt.readInt(4);
			}
			int index = this.listMainItem.FindIndex((Game76.ItemData x) => x.m_iID == id);
			if (index != -1)
			{
				this.listMainItem[index].m_lBetLimit = betLimit;
				this.listMainItem[index].m_aryOdds = odds;
			}
			if (id == this.m_ClickID && index != -1)
			{
				this.m_BetPage.setMainData(this.listMainItem[index]);
				this.m_BetPage.rxbetOK(this.listMainItem[index].m_aryOdds);
				this.m_BetPage.setAddLimit(this.listMainItem[index]);
			}
		}

		/// <summary>
		/// A result byte of 1 means the bet was accepted: the record that follows uses the history
		/// layout and is added and sorted in. Any other value is followed by a 2-wide length and an
		/// error text, which is shown in an error box.
		/// </summary>
		private void rxBet(byte[] data)
		{
			this.bt = new ByteArray(data);
			this.bt.position = 2;
			int result = this.bt.readUnsignedByte();
			if (result == 1)
			{
				Game76.RecordItemData record = new Game76.RecordItemData();
				record.m_iID = A.NetUtil.ReadLong(data, this.bt.position);
				this.bt.position += 8;
				int index = this.listMainItem.FindIndex((Game76.ItemData x) => x.m_iID == record.m_iID);
				record.m_sQuestion = this.listMainItem[index].m_sQuestion;
				record.m_iNo = this.bt.readUnsignedByte();
				record.m_sAns = this.listMainItem[index].m_aryAns[record.m_iNo - 1];
				record.m_iType = this.listMainItem[index].m_iType;
				record.m_iOdds = this.bt.readInt(4);
				record.m_iBetMoney = this.bt.readInt(4);
				record.m_time = DateTime.FromFileTime(A.NetUtil.ReadLong(data, this.bt.position));
				this.bt.position += 8;
				this.listRecordItem.Add(record);
				this.listRecordItem.Sort(0, this.listRecordItem.Count, new Game76.RecordDateComparer());
				this.m_RecordBetPage.setRecordBetData(this.listRecordItem);
				UIBetMsgBox.Show("操作成功", "本次花費：" + record.m_iBetMoney + "星幣", base.gameObject, this.m_BetPage.BetMsgBoxPrefab, null, 50);
			}
			else
			{
				int len = this.bt.readInt(2);
				string msg = this.bt.readString(len);
				UIBetErrorMsgBox.Show("操作失敗", msg, base.gameObject, this.m_BetPage.BetMsgBoxErrorPrefab, null, 50);
			}
		}

		/// <summary>
		/// Logs the packet as comma-separated decimal byte values after the optional title.
		/// </summary>
		private void printLog(byte[] data, string title = "")
		{
			string dump = string.Empty;
			for (int i = 0; i < data.Length; i++)
			{
				dump = dump + data[i] + ",";
			}
			Debug.Log(title + dump);
		}
	}
}
