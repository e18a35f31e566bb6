/*
 * Drives rounds of one slot machine. It loads the machine's starting state from a network packet,
 * takes the player's bet, and either sends the bet to the server or handles it locally in the test
 * modes. The returned result is parsed into a queue of missions, and the 19 icon results of the
 * head mission go to PoseidonMachine and ScoreMachine. Update then steps the head mission's scene
 * once per frame through showing, bonus, payout and settlement, sharing m_listMission,
 * m_NowMission, m_GameState and the bet, win and money totals across calls. A round enters
 * eMissionRun only through setResult, and it leaves eTakeMoney only when the score roll calls
 * runScoreStop.
 */
using System.Collections.Generic;
using Public;
using UnityEngine;

namespace Game33
{
	public class Game33Main : GameInstance
	{
		/// <summary>
		/// eIdle accepts a new bet, and eMissionRun lets Update follow m_NowMission's scene;
		/// setResult is the only place that enters eMissionRun.
		/// </summary>
		public enum eGameState
		{
			eIdle,
			eMissionRun
		}

		public PoseidonMachine m_PoseidonMachine;

		public ScoreMachine m_ScoreMachine;

		/// <summary>
		/// Cleared when a start is accepted, and set once a result has been parsed, either from the
		/// server packet or from the test bytes.
		/// </summary>
		[HideInInspector]
		public bool m_bIsRecvResult;

		/// <summary>
		/// Offline play: money comes from m_nTestMoney, sounds and network calls are skipped, and
		/// Start feeds built-in data through initial.
		/// </summary>
		public bool m_bTestMode;

		/// <summary>
		/// Keeps the usual money checks but replaces the server round trip with decoding testBT
		/// locally.
		/// </summary>
		public bool m_bTestBetMode;

		private static int BET_UNIT = 0;

		private static int MAX_TOTAL_BET = 0;

		/// <summary>
		/// Chooses in startGame between replaying an already parsed mission and sending a new bet;
		/// it is cleared when a round settles.
		/// </summary>
		public bool m_bIsBonus;

		public CGameControlMgr m_GameControl;

		private long m_nTotalBet;

		private long m_nTotalWin;

		private long m_nTotalMoney;

		/// <summary>
		/// Balance reported by the server after the round; outside test mode it is copied into
		/// m_nTotalMoney at settlement, and lastCheck compares it with the lobby balance.
		/// </summary>
		private long m_nServerFinalMoney;

		/// <summary>
		/// Win reported by the server for the round, compared with the client's m_nTotalWin by
		/// checkWin and lastCheck.
		/// </summary>
		private long m_nServerWinMoney;

		public UILabel[] m_txtHistoryBonus = new UILabel[7];

		/// <summary>
		/// Counts shown by m_txtHistoryBonus, in the same index order; slot 0 goes up by one for
		/// each round that settles without a bonus.
		/// </summary>
		private int[] m_nHistoryBonusCount = new int[7];

		/// <summary>
		/// Queue of parsed missions; its head is m_NowMission, and the eShowEnd scene removes the
		/// head to move on to the next mission.
		/// </summary>
		private List<Mission> m_listMission = new List<Mission>();

		/// <summary>
		/// Number of frames spent in the eTakeMoney scene; runScoreStop resets it.
		/// </summary>
		private int m_nMoneyCount;

		public SoundsLoader m_SoundsLoader;

		private AudioSource m_RollSound;

		private AudioSource m_BonusRollSound;

		private AudioSource m_NgBG;

		private AudioSource m_BGPosBuff;

		private int m_nTestMoney = 6000;

		public eGameState m_GameState;

		public Mission m_NowMission;

		/// <summary>
		/// Last result packet, kept so that lastCheck can attach its mission bytes to an error
		/// report.
		/// </summary>
		private byte[] GameLog;

		/// <summary>
		/// Loop index shared by parseMission, parseMissionTest, setHistoryBonus and
		/// resetHistoryBonus.
		/// </summary>
		private int i;

		/// <summary>
		/// Ten bytes, one mission block, that parseMissionTest decodes in test bet mode in place of
		/// a server result.
		/// </summary>
		private byte[] testBT = new byte[10] { 35, 66, 91, 90, 36, 36, 116, 181, 66, 3 };

		/// <summary>
		/// The machines get their back reference before any round, and runScoreStop is hooked to
		/// the control's score roll so that the end of the roll completes the round.
		/// </summary>
		private void Awake()
		{
			m_PoseidonMachine.initial(this);
			m_ScoreMachine.initial(this);
			m_GameControl.offlineMode = m_bTestMode;
			m_GameControl.onRunScoreEnd.Add(new EventDelegate(runScoreStop));
		}

		private void Start()
		{
			// Test mode has no network packet, so fixed history counts and a starting board go
			// through the same initial path.
			if (m_bTestMode)
			{
				int[] historyBonusData = new int[7]
				{
				12,
				333,
				444,
				555,
				666,
				777,
				8888
				};
				int[] scrollIconData = new int[19]
				{
				2, 2, 2, 3, 3, 3, 3, 3, 4, 4,
				4, 4, 5, 5, 5, 5, 6, 6, 6
				};
				initial(1234, historyBonusData, scrollIconData);
				m_PoseidonMachine.setInitScrollIcon(scrollIconData);
			}
		}

		private void OnDestroy()
		{
			stopRollSound();
			stopBonusRollSound();
			stopNgBGSound();
		}

		/// <summary>
		/// Resets the control panel and totals for one machine, shows the given history counts and
		/// starting icons, and takes the balance from test money or the lobby; historyBonusData
		/// needs at least one entry per label.
		/// </summary>
		public void initial(int machineNumber, int[] historyBonusData, int[] scrollIconInitData)
		{
			m_GameControl.reset();
			m_GameControl.machineNo = machineNumber;
			m_GameControl.m_HistoricalInfo.gameObject.SetActive(false);
			m_nTotalBet = 0L;
			m_nTotalWin = 0L;
			setHistoryBonus(historyBonusData);
			m_PoseidonMachine.setInitScrollIcon(scrollIconInitData);
			if (m_bTestMode)
			{
				m_nTotalMoney = m_nTestMoney;
			}
			else
			{
				m_nTotalMoney = Lobby.BasicInfo.Money;
				Lobby.BasicInfo.BackEnabled = true;
			}
			playNgBGSound();
		}

		/// <summary>
		/// Runs every frame, but only eMissionRun does work, dispatching on the current mission's
		/// scene; eRun, eShow and eEndBonus do nothing here and move on only when another caller
		/// changes the scene.
		/// </summary>
		private void Update()
		{
			switch (m_GameState)
			{
				case eGameState.eIdle:
					break;
				case eGameState.eMissionRun:
					switch (m_NowMission.m_Scene)
					{
						case Mission.eScene.eRun:
							break;
						case Mission.eScene.eShow:
							break;
						case Mission.eScene.eShowEnd:
							// The finished mission is at the head of the queue, so removing it
							// exposes the next one.
							if (m_listMission.Count > 0)
							{
								m_listMission.RemoveAt(0);
							}
							// Another queued mission is started at once; the state is still
							// eMissionRun, so actionStartGame skips the balance check and goes
							// straight to startGame.
							if (m_listMission.Count > 0)
							{
								m_ScoreMachine.m_State = ScoreMachine.eState.eIdle;
								m_NowMission = m_listMission[0];
								actionStartGame();
							}
							// With the queue empty, a bonus round ends through the score machine's
							// eEndBonus state, and any other round goes straight to paying out.
							if (m_listMission.Count <= 0)
							{
								if (m_ScoreMachine.m_bIsBonus)
								{
									m_ScoreMachine.m_State = ScoreMachine.eState.eEndBonus;
									m_NowMission.m_Scene = Mission.eScene.eEndBonus;
								}
								else
								{
									m_ScoreMachine.m_bShow = false;
									m_ScoreMachine.m_State = ScoreMachine.eState.eIdle;
									m_NowMission.m_Scene = Mission.eScene.eTakeMoney;
								}
							}
							break;
						case Mission.eScene.eEndBonus:
							break;
						case Mission.eScene.eTakeMoney:
							// Counts frames in this scene: on the first frame the server win is
							// compared with the client total, on the tenth the score roll starts,
							// and runScoreStop later moves the mission to eComplete.
							m_nMoneyCount++;
							if (m_nMoneyCount == 1)
							{
								if (!m_bTestMode && !m_bTestBetMode)
								{
									checkWin(m_nTotalWin);
								}
							}
							else if (m_nMoneyCount == 10)
							{
								m_GameControl.RunScoreAfterFlash(false);
							}
							break;
						case Mission.eScene.eComplete:
							// Settles the round and resets history, bonus counters, buttons and
							// flags. The state returns to eIdle before any auto start, so
							// actionStartGame takes its idle branch and checks the balance again.
							if (!m_bTestMode && !m_bTestBetMode)
							{
								Lobby.BasicInfo.BackEnabled = true;
								MissionAchieveNetwork.CheckEventStatus();
								lastCheck();
							}
							m_GameControl.m_HistoricalInfo.updateHistoricalData(m_ScoreMachine.m_bIsBonus, m_nTotalBet, m_nTotalWin, 1);
							if (m_ScoreMachine.m_bIsBonus)
							{
								if (!m_bTestMode && !m_bTestBetMode)
								{
									byte[] data = new byte[1] { 22 };
									GameNetworkMgr.Current.Transmit(data);
									showAward();
								}
							}
							else
							{
								m_nHistoryBonusCount[0]++;
							}
							resetHistoryBonus();
							m_nTotalWin = 0L;
							m_GameControl.setBtnPlayEnabled(true);
							m_GameControl.setBtnBetEnabled(true);
							m_bIsBonus = false;
							m_ScoreMachine.m_bIsBonus = false;
							m_GameState = eGameState.eIdle;
							if (!m_bTestMode)
							{
								// Outside test mode the balance is replaced by the server's figure
								// instead of the client's running total.
								m_nTotalMoney = m_nServerFinalMoney;
							}
							// Auto play decrements the remaining count before starting: with 3
							// left, 2 is stored and a new round starts; with 0 left, -1 is clamped
							// to 0 and no round starts.
							int betValue = m_GameControl.m_AutoBet.GetBetValue();
							betValue--;
							if (betValue >= 0)
							{
								actionStartGame();
							}
							else
							{
								betValue = 0;
								m_GameControl.m_AutoBet.SetBetValue(betValue, true);
							}
							m_GameControl.m_AutoBet.SetBetValue(betValue, false);
							m_NowMission = null;
							break;
					}
					break;
			}
		}

		public void recvBetLost()
		{
			// The bet sendToServerBet took from the money is given back.
			m_nTotalMoney += m_nTotalBet;
			Lobby.BasicInfo.Money = m_nTotalMoney;
			m_GameControl.setBtnPlayEnabled(false);
			m_GameControl.setBtnBetEnabled(false);
			Lobby.BasicInfo.BackEnabled = true;
		}

		/// <summary>
		/// Packet layout: byte 0 is the command, then a 4-byte final balance, a 4-byte win and
		/// 10-byte mission blocks. A packet with one block is 19 bytes; a shorter one is logged but
		/// still parsed.
		/// </summary>
		public void recvFromServerStartGame(ref byte[] data)
		{
			GameLog = data;
			ByteArray byteArray = new ByteArray(data);
			byteArray.position = 1;
			m_bIsRecvResult = true;
			m_nServerFinalMoney = ByteArray.readInt(byteArray, 4);
			m_nServerWinMoney = ByteArray.readInt(byteArray, 4);
			if (byteArray.Count < 19)
			{
				UnityEngine.Debug.LogError("盤面結果封包長度有誤!");
			}
			parseMission(byteArray);
			if (m_listMission.Count > 0)
			{
				m_NowMission = m_listMission[0];
			}
			setResult();
		}

		/// <summary>
		/// The bet is deducted locally before any reply comes; recvBetLost adds it back if the
		/// server refuses it.
		/// </summary>
		public void sendToServerBet()
		{
			if (m_bTestBetMode)
			{
				parseMissionTest(testBT);
				m_nTotalMoney -= m_nTotalBet;
			}
			else
			{
				// The second byte is the bet in units of 50, so a bet of 500 goes out as 10; the
				// byte cast keeps only the low eight bits.
				byte[] buffer = new byte[2]
				{
					21,
					(byte)(m_nTotalBet / 50)
				};
				Lobby.ItemPanel.UseDockCard(ref buffer);
				GameNetworkMgr.Current.Transmit(buffer);
				m_nTotalMoney -= m_nTotalBet;
				Lobby.BasicInfo.Money = m_nTotalMoney;
				// The reels start spinning now; their results arrive later through
				// recvFromServerStartGame and setResult.
				startRun();
			}
		}

		/// <summary>
		/// Used for queued bonus missions that are already parsed, so spinning and setting results
		/// happen together with no network step.
		/// </summary>
		public void directStartGame()
		{
			startRun();
			setResult();
		}

		/// <summary>
		/// Adds to the round's win and mirrors the total on the control's score display.
		/// </summary>
		public void addWin(long score)
		{
			m_nTotalWin += score;
			m_GameControl.scoreValue = m_nTotalWin;
		}

		/// <summary>
		/// Moves the mission to eShow and asks the score machine to count the result.
		/// </summary>
		public void showLine()
		{
			m_NowMission.m_Scene = Mission.eScene.eShow;
			m_ScoreMachine.countScore();
		}

		public void setInitHistoryData(byte[] historyData)
		{
			ByteArray data = new ByteArray(historyData);
			m_GameControl.m_HistoricalInfo.setHistoricalData(data);
		}

		public void setNextDayHistoryData(byte[] historyData)
		{
			ByteArray revData = new ByteArray(historyData);
			m_GameControl.m_HistoricalInfo.recvHistoricalData(revData, 0);
		}

		private void startRun()
		{
			m_PoseidonMachine.setBarStart();
		}

		/// <summary>
		/// Hands the current mission's 19 icons and the bet to both machines, then enters
		/// eMissionRun; without a current mission nothing changes and Update stays idle.
		/// </summary>
		private void setResult()
		{
			if (m_listMission != null && m_NowMission != null)
			{
				m_PoseidonMachine.setBarResult(m_NowMission.m_nScrollIconResult);
				m_ScoreMachine.setBet(m_nTotalBet);
				m_ScoreMachine.setData(m_NowMission.m_nScrollIconResult);
				m_GameControl.m_HistoricalInfo._bPlaying = true;
				m_GameState = eGameState.eMissionRun;
			}
		}

		/// <summary>
		/// Reads the rest of the packet in 10-byte blocks, one mission per block. Each of the first
		/// nine bytes holds two icons, high nibble then low, each minus 1: byte 0x47 gives icons 3
		/// and 6, and 0x00 gives -1. Icon 18 comes from the low nibble of the tenth byte. Trailing
		/// bytes that do not fill a whole block are read but form no mission.
		/// </summary>
		private void parseMission(ByteArray bt)
		{
			Mission item = new Mission();
			int readCount = 0;
			int cursor = 0;
			// The command byte and the two 4-byte ints, nine bytes in all, have already been
			// consumed.
			int missionByteCount = bt.Count - 9;
			byte[] missionBytes = new byte[missionByteCount];
			while (readCount < missionByteCount)
			{
				missionBytes[readCount] = bt.readUnsignedByte();
				readCount++;
				if (readCount % 10 == 0 && readCount != 0)
				{
					int packed = 0;
					for (i = 0; i < 9; i++)
					{
						packed = missionBytes[cursor];
						item.m_nScrollIconResult[i * 2] = packed / 16 - 1;
						item.m_nScrollIconResult[i * 2 + 1] = packed % 16 - 1;
						cursor++;
					}
					item.m_nScrollIconResult[18] = missionBytes[cursor] % 16 - 1;
					// Only a mission added to a non-empty queue can be a bonus: red when icon 1 is
					// 10, gold when icon 8 is 11, and otherwise its run type is left as
					// constructed. The first mission added to an empty queue is eCommon.
					if (m_listMission.Count > 0)
					{
						if (item.m_nScrollIconResult[1] == 10)
						{
							item.m_RunType = Mission.eRunType.eBonusRed;
						}
						else if (item.m_nScrollIconResult[8] == 11)
						{
							item.m_RunType = Mission.eRunType.eBonusGold;
						}
					}
					else
					{
						item.m_RunType = Mission.eRunType.eCommon;
					}
					m_listMission.Add(item);
					// A new Mission is created only when more bytes follow, so each queue entry is
					// a separate object.
					if (readCount < missionByteCount)
					{
						item = new Mission();
					}
					// Skips the tenth byte so cursor lines up with the next block.
					cursor++;
				}
			}
		}

		/// <summary>
		/// Callback for the control's onRunScoreEnd: it clears the payout frame count and the score
		/// display, and marks the mission complete for the next Update.
		/// </summary>
		private void runScoreStop()
		{
			m_nMoneyCount = 0;
			m_GameControl.scoreValue = 0L;
			m_NowMission.m_Scene = Mission.eScene.eComplete;
		}

		/// <summary>
		/// Copies one count per label and shows it; entries beyond the label count are ignored, so
		/// the ten values from the network fill only the first labels.
		/// </summary>
		public void setHistoryBonus(int[] historyBonusData)
		{
			for (i = 0; i < m_txtHistoryBonus.Length; i++)
			{
				m_nHistoryBonusCount[i] = historyBonusData[i];
				m_txtHistoryBonus[i].text = m_nHistoryBonusCount[i].ToString();
			}
		}

		/// <summary>
		/// Redraws the labels from the stored counts after settlement changes them.
		/// </summary>
		private void resetHistoryBonus()
		{
			for (i = 0; i < m_txtHistoryBonus.Length; i++)
			{
				m_txtHistoryBonus[i].text = m_nHistoryBonusCount[i].ToString();
			}
		}

		public void onPlayClick()
		{
			actionStartGame();
		}

		/// <summary>
		/// A bonus replays the next parsed mission locally; otherwise a new bet goes to the server,
		/// or to the test parser in test bet mode.
		/// </summary>
		private void startGame()
		{
			if (m_bIsBonus)
			{
				directStartGame();
			}
			else
			{
				sendToServerBet();
			}
		}

		/// <summary>
		/// In eIdle a bet from the control panel is accepted only if it is positive and no larger
		/// than the balance: with 100 and a bet of 150, a system message is shown instead. In
		/// eMissionRun no balance check is made and startGame runs directly, which is how eShowEnd
		/// starts queued missions.
		/// </summary>
		private void actionStartGame()
		{
			if (m_GameState == eGameState.eIdle)
			{
				m_nTotalBet = m_GameControl.totalBetValue;
				if (m_bTestMode)
				{
					if (m_nTotalMoney - m_nTotalBet >= 0 && m_nTotalBet > 0)
					{
						m_bIsRecvResult = false;
						m_GameControl.setBtnPlayEnabled(false);
						m_GameControl.setBtnBetEnabled(false);
						startGame();
					}
					else
					{
                        UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32));
                    }
                }
				else
				{
					// Live play checks the lobby balance rather than m_nTotalMoney and blocks the
					// back button while a round may start; the button is enabled again if the bet
					// is refused.
					long money = 0L;
					money = Lobby.BasicInfo.Money;
					Lobby.BasicInfo.BackEnabled = false;
					if (money - m_nTotalBet >= 0 && m_nTotalBet > 0)
					{
						m_bIsRecvResult = false;
						m_GameControl.setBtnPlayEnabled(false);
						m_GameControl.setBtnBetEnabled(false);
						startGame();
					}
					else
					{
                        UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32));
                        m_GameControl.setBtnPlayEnabled(true);
						m_GameControl.setBtnBetEnabled(true);
						Lobby.BasicInfo.BackEnabled = true;
					}
				}
			}
			else if (m_GameState == eGameState.eMissionRun)
			{
				m_GameControl.setBtnPlayEnabled(false);
				m_GameControl.setBtnBetEnabled(false);
				if (!m_bTestMode)
				{
					Lobby.BasicInfo.BackEnabled = false;
				}
				startGame();
			}
		}

		/// <summary>
		/// True when the server's win equals the given client total.
		/// </summary>
		private bool checkWin(long checkWin)
		{
			if (m_nServerWinMoney != checkWin)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// If the lobby balance differs from the server's and the wins also differ, the mission
		/// bytes of the last packet from index 9 are reported with an implied client score: a final
		/// balance of 1200, lobby balance of 1000 and win of 300 give 500. Whenever the balances
		/// differ, the lobby then takes the server's balance.
		/// </summary>
		private void lastCheck()
		{
			if (m_nServerFinalMoney != Lobby.BasicInfo.Money)
			{
				if (m_nServerWinMoney != m_nTotalWin)
				{
					string log = string.Empty;
					long clientScore = m_nServerFinalMoney - Lobby.BasicInfo.Money + m_nServerWinMoney;
					for (int k = 9; k < GameLog.Length; k++)
					{
						log = log + GameLog[k] + ",";
					}
					ErrorReport.SendDebugLog("Error Money", "Game33:Game33Main", "Server Score : " + m_nServerWinMoney + " , Client Score : " + clientScore + " , bet : " + m_nTotalBet + " , Log :" + log, null);
				}
				Lobby.BasicInfo.Money = m_nServerFinalMoney;
			}
		}

		/// <summary>
		/// Sends its one-byte message only when the round was a bonus.
		/// </summary>
		private void showAward()
		{
			if (m_ScoreMachine.m_bIsBonus)
			{
				byte[] data = new byte[1] { 45 };
				GameNetworkMgr.Current.Transmit(data);
			}
		}

		/// <summary>
		/// Test mode plays nothing.
		/// </summary>
		public void playSound(string str, bool avoidRepeat = false)
		{
			if (!m_bTestMode)
			{
				m_SoundsLoader.Play(str, avoidRepeat);
			}
		}

		/// <summary>
		/// Finds a clip by name through the loader's name-to-index map; test mode returns null.
		/// </summary>
		public AudioClip getAudioClip(string str)
		{
			if (m_bTestMode)
			{
				return null;
			}
			return m_SoundsLoader.AllSounds[m_SoundsLoader.Name2Index[str]];
		}

		/// <summary>
		/// Looping sources are kept so the matching stop method can end them; each stop clears the
		/// reference, and a missing or destroyed source makes stop do nothing.
		/// </summary>
		public void playBonusRollSound()
		{
			if (!m_bTestMode)
			{
				m_BonusRollSound = SoundPlayer.PlaySound(getAudioClip("17"), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
			}
		}

		public void stopBonusRollSound()
		{
			if (!m_bTestMode && (bool)m_BonusRollSound)
			{
				m_BonusRollSound.Stop();
				m_BonusRollSound = null;
			}
		}

		public void playRollSound()
		{
			if (!m_bTestMode)
			{
				m_RollSound = SoundPlayer.PlaySound(getAudioClip("08"), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
			}
		}

		public void stopRollSound()
		{
			if (!m_bTestMode && (bool)m_RollSound)
			{
				m_RollSound.Stop();
				m_RollSound = null;
			}
		}

		public void playNgBGSound()
		{
			if (!m_bTestMode)
			{
				m_NgBG = SoundPlayer.PlaySound(getAudioClip("ngBackSound_0430"), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
			}
		}

		public void stopNgBGSound()
		{
			if (!m_bTestMode && (bool)m_NgBG)
			{
				m_NgBG.Stop();
				m_NgBG = null;
			}
		}

		public void playBGPosBuffSound()
		{
			if (!m_bTestMode)
			{
				m_BGPosBuff = SoundPlayer.PlaySound(getAudioClip("posBuff_Loop"), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
			}
		}

		public void stopBGPosBuffSound()
		{
			if (!m_bTestMode && (bool)m_BGPosBuff)
			{
				m_BGPosBuff.Stop();
				m_BGPosBuff = null;
			}
		}

		/// <summary>
		/// Initial packet: command byte, 2-byte machine number, ten 2-byte history counts and 19
		/// one-byte starting icons.
		/// </summary>
		public override void gameInitialData(byte[] data)
		{
			ByteArray byteArray = new ByteArray(data);
			byteArray.position = 1;
			int machineNumber = ByteArray.readInt(byteArray, 2);
			int[] historyBonusData = new int[10];
			for (int i = 0; i < 10; i++)
			{
				historyBonusData[i] = ByteArray.readInt(byteArray, 2);
			}
			int[] scrollIconData = new int[19];
			for (int j = 0; j < 19; j++)
			{
				scrollIconData[j] = ByteArray.readInt(byteArray, 1);
			}
			initial(machineNumber, historyBonusData, scrollIconData);
		}

		public override void backToSelector()
		{
			stopNgBGSound();
		}

		/// <summary>
		/// Dispatches on the command byte; other values are ignored.
		/// </summary>
		public override void NetworkHandle(ref byte[] data)
		{
			switch (data[0])
			{
				case 20:
					handleOnBetFail(ref data);
					break;
				case 21:
					handleOnGameRun(ref data);
					break;
				case 22:
					handleOnUpdateHistory(ref data);
					break;
				case 184:
					handleOnUpdateHistoryData(ref data);
					break;
				case 183:
					handleOnInitHistoryData(ref data);
					break;
			}
		}

		private void handleOnBetFail(ref byte[] data)
		{
			recvBetLost();
		}

		private void handleOnGameRun(ref byte[] data)
		{
			recvFromServerStartGame(ref data);
		}

		/// <summary>
		/// The same ten 2-byte counts as in the initial packet, read after the command byte.
		/// </summary>
		private void handleOnUpdateHistory(ref byte[] data)
		{
			ByteArray byteArray = new ByteArray(data);
			byteArray.position = 1;
			int[] historyBonusData = new int[10];
			for (int i = 0; i < 10; i++)
			{
				historyBonusData[i] = ByteArray.readInt(byteArray, 2);
			}
			setHistoryBonus(historyBonusData);
		}

		private void handleOnInitHistoryData(ref byte[] data)
		{
			m_GameControl.m_HistoricalInfo.setHistoricalData(ref data, 1);
		}

		private void handleOnUpdateHistoryData(ref byte[] data)
		{
			m_GameControl.m_HistoricalInfo.recvHistoricalData(ref data);
		}

		/// <summary>
		/// Same block decoding as parseMission, but over a whole local array from index 0 instead
		/// of a packet after its header; it then makes the head mission current and starts the
		/// reels and results together.
		/// </summary>
		private void parseMissionTest(byte[] bt)
		{
			Mission item = new Mission();
			int readCount = 0;
			int cursor = 0;
			byte[] missionBytes = new byte[bt.Length];
			while (readCount < bt.Length)
			{
				missionBytes[readCount] = bt[readCount];
				readCount++;
				if (readCount % 10 == 0 && readCount != 0)
				{
					int packed = 0;
					for (i = 0; i < 9; i++)
					{
						packed = missionBytes[cursor];
						item.m_nScrollIconResult[i * 2] = packed / 16 - 1;
						item.m_nScrollIconResult[i * 2 + 1] = packed % 16 - 1;
						cursor++;
					}
					item.m_nScrollIconResult[18] = missionBytes[cursor] % 16 - 1;
					if (m_listMission.Count > 0)
					{
						if (item.m_nScrollIconResult[1] == 10)
						{
							item.m_RunType = Mission.eRunType.eBonusRed;
						}
						else if (item.m_nScrollIconResult[8] == 11)
						{
							item.m_RunType = Mission.eRunType.eBonusGold;
						}
					}
					else
					{
						item.m_RunType = Mission.eRunType.eCommon;
					}
					m_listMission.Add(item);
					if (readCount < bt.Length)
					{
						item = new Mission();
					}
					cursor++;
				}
			}
			if (m_listMission.Count > 0)
			{
				m_NowMission = m_listMission[0];
			}
			m_bIsRecvResult = true;
			startRun();
			setResult();
		}

		private void parseMissionTest2(int[] bt)
		{
			Mission mission = new Mission();
			for (int i = 0; i < 19; i++)
			{
				mission.m_nScrollIconResult[i] = bt[i];
			}
			m_bIsRecvResult = true;
			m_NowMission = mission;
			m_PoseidonMachine.setBarStart();
			m_PoseidonMachine.setBarResult(bt);
			m_ScoreMachine.setBet(m_nTotalBet);
			m_ScoreMachine.setData(bt);
		}
	}
}
