using System.Collections.Generic;
using Public;
using UnityEngine;
using Utility;
using Game60.FreeGame;
using Game60.BonusGame;

namespace Game60
{
	/// <summary>
	/// Controller of the animal slot: a 3X5 reel machine (icons 0-7, 8 wild, 9 free game, 10 bonus game) with a 3X3
	/// food board (icons 20-24) above it. It sends the bet, reads the spin result, drives both machines, shows the
	/// lines and the win, then hands on to the free game (FreeGameMgr) or the bonus game (BonusManager).
	/// </summary>
	public class Game60Main : MonoBehaviour
	{
		public enum eGameType
		{
			General,
			MainGame,
			FreeGame,
			BonusGame
		}
		public enum eExpectMode
		{
			Mode0,
			Mode1,
			Mode2
		}
		enum eGameStep
		{
			Idle,
			Play,
			Line,
			FreeGame,
			BonusGame,
			End
		}

		private static Game60Main _instance = null;
		public static Game60Main instance
		{
			get
			{
				if (_instance == null)
					_instance = FindObjectOfType<Game60Main>();
				return _instance;
			}
		}

		public eGameType m_eGameType = eGameType.General;
		public eExpectMode m_eExpectMode = eExpectMode.Mode0;
		public CGameControlMgr m_gameControlMgr;
		public CHistoricalInfo m_historicalInfo;
		public Camera m_currentCamera;
		public SlotMachine m_slotMachine3X5;
		public SlotMachine m_slotMachine3X3;
		public Game60DrawLineMgr m_LinesMgr3X5;
		public Game60DrawLineMgr m_LinesMgr3X3;
		public RunScoreManager m_Score;
		public CParticleEffect m_ParticleEffect;
		public FreeGameMgr m_FreeGameMgr;
		public BonusManager m_BonusManager;
		public TestServerMoney m_testServerMoney;
		public bool m_bTestMoney;
		public UIWidget m_slot3X3Frame;
		/// <summary>Expectation animations over reels 2, 3 and 4.</summary>
		public Animation[] m_expectAni = new Animation[3];

		/// <summary>Paylines of the 3X5 reels; cells are numbered reel by reel, three per reel.</summary>
		[HideInInspector]
		public int[][] m_ary3X5Lines = new int[15][]
		{
			new int[5] { 1, 4, 7, 10, 13 },
			new int[5] { 0, 3, 6, 9, 12 },
			new int[5] { 2, 5, 8, 11, 14 },
			new int[5] { 0, 4, 8, 10, 12 },
			new int[5] { 2, 4, 6, 10, 14 },
			new int[5] { 0, 3, 7, 9, 12 },
			new int[5] { 2, 5, 7, 11, 14 },
			new int[5] { 1, 3, 6, 9, 13 },
			new int[5] { 1, 5, 8, 11, 13 },
			new int[5] { 1, 4, 6, 10, 12 },
			new int[5] { 1, 4, 8, 10, 14 },
			new int[5] { 0, 3, 7, 9, 13 },
			new int[5] { 2, 5, 7, 11, 13 },
			new int[5] { 0, 4, 7, 10, 12 },
			new int[5] { 2, 4, 7, 10, 14 }
		};
		/// <summary>Food lines of the 3X3 board: three rows and two diagonals.</summary>
		[HideInInspector]
		public int[][] m_ary3X3Lines = new int[5][]
		{
			new int[3] { 0, 3, 6 },
			new int[3] { 1, 4, 7 },
			new int[3] { 2, 5, 8 },
			new int[3] { 0, 4, 8 },
			new int[3] { 2, 4, 6 }
		};
		/// <summary>Free game icons per reel: reel 0, reels 1-3 (with the wild) and reel 4.</summary>
		[HideInInspector]
		public List<List<int>> m_listIconModeFG = new List<List<int>>
		{
			new List<int> { 0, 1, 2, 3, 4, 5, 13 },
			new List<int> { 0, 1, 2, 3, 4, 5, 8 },
			new List<int> { 0, 1, 2, 3, 4, 5, 14 }
		};

		public Game60Data m_currentGameData = new Game60Data();
		public FreeGameData m_currentFreeGameData = new FreeGameData();
		private Game60JudgeLines m_judgeLines = new Game60JudgeLines();
		private byte[] m_lastPacket;
		private eGameStep m_eGameStep = eGameStep.Idle;
		private int m_iTick;
		private bool m_bIsTurbo;
		private bool m_bIsOpenStopAll;
		private bool m_bExpectAniPlay;
		private bool m_bBonusEnd;
		private long m_lCurrentWinMoneyTotal;

		void Awake()
		{
			_instance = this;
			m_judgeLines.Init(m_ary3X5Lines, m_ary3X3Lines);
			m_slotMachine3X5.Init();
			m_slotMachine3X3.Init();
			m_LinesMgr3X5.Init();
			m_LinesMgr3X3.Init();
			// The free game waits for its lines' reveal to end before it scores the round.
			m_LinesMgr3X5.onAllLineEnd += m_FreeGameMgr.m_FGGameFlow.SetAllLineAniFinish;
		}

		void OnDestroy()
		{
			if (_instance == this)
				_instance = null;
		}

		public void Init()
		{
			m_LinesMgr3X5.InitCamera(XMain.instance != null ? XMain.instance.mainCamera : m_currentCamera);
			m_LinesMgr3X3.InitCamera(XMain.instance != null ? XMain.instance.mainCamera : m_currentCamera);
			m_gameControlMgr.reset();
			m_gameControlMgr.onBtnPlayEvent.Clear();
			EventDelegate.Add(m_gameControlMgr.onBtnPlayEvent, OnBtnPlayClick);
			m_gameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
			m_gameControlMgr.setBtnPlayEnabled(true);
			m_gameControlMgr.setMaxBet(20);
			if (m_historicalInfo != null)
				m_historicalInfo.init();
			m_eGameType = eGameType.General;
		}

		/// <summary>The reels' first layout: 15 icons of the 3X5 reels, then 9 of the 3X3 board.</summary>
		public void SetInitIcon(int[] initIcons)
		{
			int[] icons3X5 = new int[15];
			int[] icons3X3 = new int[9];
			System.Array.Copy(initIcons, 0, icons3X5, 0, 15);
			System.Array.Copy(initIcons, 15, icons3X3, 0, 9);
			m_slotMachine3X5.SetServerInitIcon(icons3X5);
			m_slotMachine3X3.SetServerInitIcon(icons3X3);
		}

		void Update()
		{
			m_slotMachine3X5.SlotMachineUpdate();
			m_slotMachine3X3.SlotMachineUpdate();
			m_ParticleEffect.tick();
			m_FreeGameMgr.OnUpdate();
			switch (m_eGameStep)
			{
				case eGameStep.Line:
					UpdateLine();
					break;
				case eGameStep.BonusGame:
					if (m_bBonusEnd)
						SetGameStep(eGameStep.End);
					break;
				case eGameStep.End:
					GameEnd();
					break;
			}
			m_iTick++;
		}

		void SetGameStep(eGameStep step)
		{
			m_eGameStep = step;
			m_iTick = 0;
		}

		public void OnBtnPlayClick()
		{
			if (m_bIsOpenStopAll)
			{
				m_gameControlMgr.setBtnPlayEnabled(false);
				m_slotMachine3X5.Stop();
				m_slotMachine3X3.Stop();
				return;
			}
			if (m_eGameStep != eGameStep.Idle)
				return;
			long money = MachineSelector.isSilverMode ? Lobby.BasicInfo.Silver : Lobby.BasicInfo.Money;
			if (m_gameControlMgr.totalBetValue <= 0)
				return;
			if (money < m_gameControlMgr.totalBetValue)
			{
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
				return;
			}
			if (MachineSelector.isSilverMode)
				Lobby.BasicInfo.Silver -= m_gameControlMgr.totalBetValue;
			else
				Lobby.BasicInfo.Money -= m_gameControlMgr.totalBetValue;
			SendBet();
		}

		/// <summary>Starts both machines and sends the bet: [20, total bet / 100].</summary>
		public void SendBet()
		{
			m_bIsTurbo = m_gameControlMgr.IsTurbo();
			m_gameControlMgr.setBtnExitEnabled(false);
			m_gameControlMgr.setBtnPlayEnabled(false);
			m_gameControlMgr.setBtnBetEnabled(false);
			m_gameControlMgr.scoreValue = 0;
			IconEffectReset();
			m_eGameType = eGameType.MainGame;
			m_slotMachine3X5.Reset();
			m_slotMachine3X3.Reset();
			m_slotMachine3X5.Play();
			m_slotMachine3X3.Play();
			SetGameStep(eGameStep.Play);
			byte[] betData = new byte[2] { 20, (byte)(m_gameControlMgr.totalBetValue / 100) };
			Lobby.ItemPanel.UseDockCard(ref betData);
			GameNetworkMgr.Current.Transmit(betData);
		}

		/// <summary>
		/// Spin result (after the type byte): final balance (8 bytes) and final win (8), the 15 icons of the 3X5
		/// reels as 4-bit values two to a byte, low nibble first (the 15th takes the 8th byte), the 9 icons of the
		/// 3X3 board (one byte each, 20-24), the bonus game win (4) and the number of free game rounds (1). The rounds
		/// follow as FreeGameData reads them; without them a 0 and then a 1 at packet offset 39 open the bonus game
		/// that PacketSolver reads from there.
		/// </summary>
		public void ClientStart(ByteArray bt)
		{
			ReadGameData(bt);
			if (m_bTestMoney)
				m_testServerMoney.TestMoneyPlay(m_currentGameData, m_currentFreeGameData);
			m_slotMachine3X5.SetMainResult();
			m_slotMachine3X3.SetMainResult();
			m_slotMachine3X5.PrepareStop();
			m_slotMachine3X3.PrepareStop();
		}

		/// <summary>Reads the spin result into m_currentGameData and judges the lines of the main game.</summary>
		public Game60Data ReadGameData(ByteArray bt)
		{
			Game60Data gameData = new Game60Data();
			m_lastPacket = bt.ToArray();
			gameData.m_sServerData = string.Join(",", m_lastPacket);
			gameData.m_iDataLength = m_lastPacket.Length;
			// The balance of the coin played (silver or gold, as MachineSelector.isSilverMode says).
			gameData.m_ifinalPlayerGold = gameData.m_ifinalPlayerSilver = bt.readLong(8);
			gameData.m_ifinalWinMoney = bt.readLong(8);
			byte[] packed = new byte[8];
			for (int i = 0; i < 8; i++)
				packed[i] = bt.readUnsignedByte();
			for (int i = 0; i < 7; i++)
			{
				gameData.m_aryMainResult3x5[2 * i] = packed[i] & 0x0f;
				gameData.m_aryMainResult3x5[2 * i + 1] = (packed[i] & 0xf0) >> 4;
			}
			gameData.m_aryMainResult3x5[14] = packed[7];
			for (int i = 0; i < 9; i++)
				gameData.m_aryMainResult3x3[i] = bt.readUnsignedByte();
			gameData.m_iBonusGameWinMoney = bt.readLong(4);
			int rounds = bt.readUnsignedByte();
			FreeGameData freeGameData = new FreeGameData();
			if (rounds > 0)
			{
				gameData.m_bFG = true;
				freeGameData.RecvGameData(bt, GetTotalBetValue(), rounds);
				gameData.m_iFreeGameWinMoney = freeGameData.GetFreeGameTotalMoney();
			}
			else if (m_lastPacket.Length > 40 && m_lastPacket[39] == 0 && m_lastPacket[40] == 1)
			{
				gameData.m_bBG = true;
			}
			for (int i = 0; i < 15; i++)
			{
				if (gameData.m_aryMainResult3x5[i] == 9)
					gameData.m_iFreeIconCount++;
				else if (gameData.m_aryMainResult3x5[i] == 10)
					gameData.m_iBonusIconCount++;
			}

			SingleMission singleMission = new SingleMission();
			m_judgeLines.JudgeLine(ref singleMission, gameData.m_aryMainResult3x5, gameData.m_aryMainResult3x3);
			gameData.m_iMainGameWinMoney = singleMission.m_iWinScore;
			gameData.m_iMainGameAdditionMoney = singleMission.m_iWinAdditionScore;
			gameData.m_iRate = singleMission.m_iRate;
			gameData.m_listMainGame3X5LineData = singleMission.m_listSingleMissionLineData3X5;
			gameData.m_listMainGame3X3LineData = singleMission.m_listSingleMissionLineData3X3;
			gameData.m_bUnfinishedGame = false;
			m_currentGameData = gameData;
			m_currentFreeGameData = freeGameData;
			CheckIsExpect(gameData.m_aryMainResult3x5);
			return gameData;
		}

		/// <summary>
		/// Two bonus icons on the first reels make the later reels wait: on reels 0-1 from reel 2 (Mode0), within
		/// reels 0-2 from reel 3 (Mode1), within reels 0-3 from reel 4 (Mode2).
		/// </summary>
		void CheckIsExpect(int[] result3X5)
		{
			int[] reelsWithBonus = new int[5];
			for (int i = 0; i < 15; i++)
			{
				if (result3X5[i] == 10)
					reelsWithBonus[i / 3] = 1;
			}
			m_bExpectAniPlay = true;
			if (reelsWithBonus[0] + reelsWithBonus[1] == 2)
				m_eExpectMode = eExpectMode.Mode0;
			else if (reelsWithBonus[0] + reelsWithBonus[1] + reelsWithBonus[2] == 2)
				m_eExpectMode = eExpectMode.Mode1;
			else if (reelsWithBonus[0] + reelsWithBonus[1] + reelsWithBonus[2] + reelsWithBonus[3] == 2)
				m_eExpectMode = eExpectMode.Mode2;
			else
				m_bExpectAniPlay = false;
		}

		public bool GetIsExpectAniPlay()
		{
			return m_bExpectAniPlay;
		}

		/// <summary>true starts the waiting reels' animations; false with an index 0-2 stops the one over reel index+2.</summary>
		public void ExpectAni1IsPlay(bool isPlay, int index)
		{
			if (isPlay)
			{
				for (int i = (int)m_eExpectMode; i < m_expectAni.Length; i++)
				{
					m_expectAni[i].gameObject.SetActive(true);
					m_expectAni[i].Play();
				}
				return;
			}
			if (index < 0 || index >= m_expectAni.Length)
				return;
			m_expectAni[index].Stop();
			m_expectAni[index].gameObject.SetActive(false);
			if (index == m_expectAni.Length - 1)
				m_bExpectAniPlay = false;
		}

		/// <summary>Plays or stops the waiting animation on every bonus icon of the 3X5 result.</summary>
		public void BonusIconExpectAni(bool isPlay)
		{
			for (int i = 0; i < 15; i++)
			{
				if (m_currentGameData.m_aryMainResult3x5[i] == 10)
					m_slotMachine3X5.BonusIconExpectAni(isPlay, i);
			}
		}

		public void ChangeStopButton()
		{
			m_gameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Stop);
			m_gameControlMgr.setBtnPlayEnabled(true);
			m_bIsOpenStopAll = true;
		}

		/// <summary>The 3X5 reels have stopped: in the main game the lines are shown next.</summary>
		public void SlotFinished()
		{
			m_bIsOpenStopAll = false;
			m_gameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
			m_gameControlMgr.setBtnPlayEnabled(false);
			if (m_eGameType == eGameType.MainGame)
				SetGameStep(eGameStep.Line);
		}

		/// <summary>Lines and icons, then the win runs up; then the free or bonus game, or the end.</summary>
		void UpdateLine()
		{
			if (m_iTick == 0)
			{
				List<int> lines3X5 = m_currentGameData.Set3X5AllLineIndex();
				List<int> lines3X3 = m_currentGameData.Set3X3AllLineIndex();
				m_LinesMgr3X5.SetLineActive(lines3X5, true);
				m_LinesMgr3X3.SetLineActive(lines3X3, true);
				for (int i = 0; i < m_currentGameData.m_listMainGame3X5LineData.Count; i++)
					IconEffectPlay3X5(m_currentGameData.GetMainGame3X5SingleLineIndex(i), m_currentGameData.GetMainGame3X5SingleLineIconCount(i), true);
				for (int i = 0; i < m_currentGameData.m_listMainGame3X3LineData.Count; i++)
					m_slotMachine3X3.Set3X3Icon(m_currentGameData.GetMainGame3X3SingleLineIndex(i), m_currentGameData.GetMainGame3X3SingleLineIconCount(i), true);
				if (m_currentGameData.m_bFG)
					m_slotMachine3X5.FreeIconAniIsPlay(true);
				if (m_currentGameData.m_bBG)
					m_slotMachine3X5.BonusIconAniIsPlay(true);
				long win = GetMainGameWin();
				if (win > 0)
				{
					m_Score.SetScore(win, 0);
					m_ParticleEffect.PlayParticle(win);
					m_Score.StartShow(false);
				}
			}
			else if (m_iTick > 60 && (GetMainGameWin() == 0 || m_Score.IsRunOver_Add()))
			{
				long win = GetMainGameWin();
				if (win > 0)
				{
					AddTotalScore((int)win);
					m_ParticleEffect.Reset();
					m_Score.Reset();
				}
				if (m_currentGameData.m_bFG)
				{
					m_eGameType = eGameType.FreeGame;
					m_FreeGameMgr.m_FGGameFlow.SetData(m_currentFreeGameData.m_Animals, m_currentFreeGameData.m_allFreeGameMission);
					m_FreeGameMgr.m_FGGameFlow.SetFGState(FGGameFlow.enumFGState.IntoFG);
					SetGameStep(eGameStep.FreeGame);
				}
				else if (m_currentGameData.m_bBG)
				{
					m_eGameType = eGameType.BonusGame;
					m_bBonusEnd = false;
					m_BonusManager.StartBonusGame(m_lastPacket, (int)GetTotalBetValue(), OnBonusEnd, OnBonusWinScore);
					m_BonusManager.PlayBonus();
					SetGameStep(eGameStep.BonusGame);
				}
				else
				{
					SetGameStep(eGameStep.End);
				}
			}
		}

		long GetMainGameWin()
		{
			return m_currentGameData.m_iRate > 0 ? m_currentGameData.m_iMainGameAdditionMoney : m_currentGameData.m_iMainGameWinMoney;
		}

		void OnBonusEnd()
		{
			m_bBonusEnd = true;
		}

		void OnBonusWinScore(long score)
		{
			AddTotalScore((int)score);
		}

		/// <summary>Called by the free game when it has left; the round ends.</summary>
		public void FreeGameEnd()
		{
			SetGameStep(eGameStep.End);
		}

		/// <summary>Puts the main game's icons back on the 3X5 reels when the free game leaves.</summary>
		public void FGChangeNormalSetIcon()
		{
			m_eGameType = eGameType.MainGame;
			m_slotMachine3X5.SetServerInitIcon(m_currentGameData.m_aryMainResult3x5);
		}

		public void Slot3X3FrameAlphaAniClose(bool isClose)
		{
			m_slot3X3Frame.alpha = isClose ? 0f : 1f;
		}

		/// <summary>Applies the server's balance, acknowledges the round with [23] and gives the buttons back.</summary>
		void GameEnd()
		{
			if (MachineSelector.isSilverMode)
				Lobby.BasicInfo.Silver = m_currentGameData.m_ifinalPlayerSilver;
			else
				Lobby.BasicInfo.Money = m_currentGameData.m_ifinalPlayerGold;
			if (m_historicalInfo != null)
				m_historicalInfo.updateHistoricalData(m_currentGameData.m_bBG, m_gameControlMgr.totalBetValue, m_currentGameData.m_ifinalWinMoney, 1);
			GameNetworkMgr.Current.Transmit(new byte[1] { 23 });
			m_lCurrentWinMoneyTotal = 0;
			m_eGameType = eGameType.MainGame;
			SetGameStep(eGameStep.Idle);
			m_gameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
			m_gameControlMgr.setBtnPlayEnabled(true);
			m_gameControlMgr.setBtnBetEnabled(true);
			m_gameControlMgr.setBtnExitEnabled(true);
			if (m_gameControlMgr.IsAutoBet())
				OnBtnPlayClick();
		}

		public void AddTotalScore(int score)
		{
			m_lCurrentWinMoneyTotal += score;
			m_gameControlMgr.scoreValue = m_lCurrentWinMoneyTotal;
		}

		public void IconEffectPlay3X5(int lineIndex, int iconCount, bool isPlay)
		{
			m_slotMachine3X5.Set3X5Icon(lineIndex, iconCount, isPlay);
		}

		public void IconEffectReset()
		{
			for (int i = 0; i < 15; i++)
				m_slotMachine3X5.IconAndFramePlay(false, i);
			for (int i = 0; i < 9; i++)
				m_slotMachine3X3.IconAndFramePlay(false, i);
			m_slotMachine3X5.IconFrameAniClose();
			m_slotMachine3X3.IconFrameAniClose();
			m_LinesMgr3X5.Reset();
			m_LinesMgr3X3.Reset();
		}

		public long GetTotalBetValue()
		{
			return m_gameControlMgr.totalBetValue;
		}

		public bool GetIsTurbo()
		{
			return m_bIsTurbo;
		}

		public bool GetTurboState()
		{
			return m_bIsTurbo;
		}

		public bool GetIsBG()
		{
			return m_currentGameData.m_bBG;
		}

		/// <summary>The food board doubles the reel win (m_iRate) only when both have lines.</summary>
		public bool GetIsAddRate()
		{
			return m_currentGameData.m_iRate > 0;
		}

		/// <summary>A food line is linked when the 3X3 board has a winning line.</summary>
		public bool CheckLinkedLine()
		{
			return m_currentGameData.m_listMainGame3X3LineData.Count > 0;
		}

		public int GetBonusIconCount()
		{
			return m_currentGameData.m_iBonusIconCount;
		}

		public int GetFreeIconCount()
		{
			return m_currentGameData.m_iFreeIconCount;
		}

		public int GetMainGameSlot3X5Result(int index)
		{
			return m_currentGameData.m_aryMainResult3x5[index];
		}

		public int GetMainGameSlot3X3Result(int index)
		{
			return m_currentGameData.m_aryMainResult3x3[index];
		}

		public int GetFreeGameBeforeResult(int index)
		{
			return m_FreeGameMgr.m_FGGameFlow.GetCurrentFreeGameMission().GetFGResultBeforeValue(index);
		}

		public int GetFreeGameAfterResult(int index)
		{
			return m_FreeGameMgr.m_FGGameFlow.GetCurrentFreeGameMission().GetFGResultAfterValue(index);
		}

		public void SetNewHistoricalInfo(int no, int type, ref ByteArray historyData)
		{
			m_historicalInfo.setNewHistoricalData(no, type, historyData);
		}

		public void SetNextDayHistoryData(ref byte[] historyData)
		{
			m_historicalInfo.recvHistoricalData(ref historyData);
		}

		public void PrintLog(string log)
		{
			Debug.Log(log);
		}

		public void PrintPacket(string title)
		{
			Debug.Log(title + m_currentGameData.m_sServerData);
		}

		/// <summary>Stops whatever runs when the player leaves the machine.</summary>
		public void Reset()
		{
			IconEffectReset();
			m_slotMachine3X5.Reset();
			m_slotMachine3X3.Reset();
			m_FreeGameMgr.m_FGGameFlow.SetFGState(FGGameFlow.enumFGState.Idle);
			m_bIsOpenStopAll = false;
			m_lCurrentWinMoneyTotal = 0;
			m_eGameType = eGameType.General;
			SetGameStep(eGameStep.Idle);
		}
	}
}
