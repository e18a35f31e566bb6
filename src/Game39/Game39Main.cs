using System.Collections.Generic;
using Public;
using UnityEngine;
using Utility;

namespace Game39
{
	/// <summary>
	/// Controller of the slot: twenty cells on five reels of 3, 4, 5, 5 and 3 (cells 8, 9, 10 and 14 are the special
	/// reels), 68 lines. It sends the bet, reads the spin result, drives SlotMachine and the special features
	/// (SpecialIconManager: bone magician, genius, Indiana, tree house), shows the lines and the win, and runs the
	/// mary game, its mini games and free spins (Game39BonusGame) from the data of the same packet.
	/// </summary>
	public class Game39Main : MonoBehaviour
	{
		/// <summary>MAIN, MAIN_GAME and NORMAL_GAME are the one main game under the names its files use.</summary>
		public enum GameType
		{
			MAIN = 0,
			MAIN_GAME = MAIN,
			NORMAL_GAME = MAIN,
			FREE_GAME = 1
		}
		public enum FreeGameType
		{
			MAIN,
			RESPIN
		}
		enum GameStep
		{
			Idle,
			Spin,
			Special,
			Line,
			Bonus,
			FreeSpin,
			End
		}

		private static Game39Main instance = null;
		public static Game39Main GetInstance
		{
			get
			{
				if (instance == null)
					instance = FindObjectOfType<Game39Main>();
				return instance;
			}
		}

		public CGameControlMgr gameControlMgr;
		public CHistoricalInfo historicalInfo;
		public SlotMachine slotMachine;
		public Game39BonusGame bonusGame;
		public RunScoreManager runScoreManager;
		public ParticleEffect particleEffect;
		public RateAni freeSpinsCount;
		public Animation peter;
		public Animation forecastAni;
		public Animation waterAni;
		public Animation waterStopAni;
		public Animation bonusPageAni;
		public Animation[] bgMoveAni;
		public GameObject indianaPage;
		public GameObject totemIn;
		public GameObject totemOut;
		public GameObject freeSpinsEffect;
		public GameObject respinEffect;
		public GameObject freeGamePageEffect;
		public UIWidget mainGameWidget;
		public UIPanel bottomEffectPanel;

		public GameType currentGameType = GameType.MAIN;
		public FreeGameType currentFreeGameType = FreeGameType.MAIN;
		public ResultsData currentResultsData = new ResultsData();
		public FreeGameData currentFreeGameData = new FreeGameData();
		public MaryGameGameData currentMaryGameData = new MaryGameGameData();
		public MiniGameData currentMiniGameData = new MiniGameData();

		/// <summary>Cells of each reel; 8, 9, 10 and 14 belong to the special reels.</summary>
		[HideInInspector]
		public int[][] rowData = new int[5][]
		{
			new int[] { 0, 1, 2 },
			new int[] { 3, 4, 5, 6 },
			new int[] { 7, 11 },
			new int[] { 12, 13, 15, 16 },
			new int[] { 17, 18, 19 }
		};
		/// <summary>One cell per reel; the first 18 are the plain lines, all 68 count with a multiplying wild.</summary>
		[HideInInspector]
		public int[][] lines = BuildLines();

		private JudgeLines judgeLines = new JudgeLines();
		private SpecialIconManager specialIconMgr;
		private GameStep gameStep = GameStep.Idle;
		private bool isTurbo;
		private bool isOpenStopAll;
		private bool isForecast;
		private bool isNextReSpin;
		private bool isCoverOpen, isCoverClose, isCannon, isCannonOut, isSkulliland;
		private bool isTotemInWait, isTotemOutWait, isIconCloudWait;
		private bool isSpecialSlotFadeIn = true;
		private long currentWinMoneyTotal;
		private long lineWin;
		private int maryIndex, fsIndex, princessIndex, geniusIndex, roundIconIndex, miniIndex, freeSpinIndex;

		void Awake()
		{
			instance = this;
			judgeLines.Init(lines);
			slotMachine.Init(rowData);
			// The special features' manager sits on this object and takes its controller from it.
			specialIconMgr = GetComponent<SpecialIconManager>();
			specialIconMgr.Init();
			bonusGame.Init();
		}

		void OnDestroy()
		{
			if (instance == this)
				instance = null;
		}

		/// <summary>
		/// The 68 lines: paths through one cell per reel that move at most one row between neighbouring reels
		/// (reels centred on each other), straightest first.
		/// </summary>
		static int[][] BuildLines()
		{
			int[][] reels = new int[5][]
			{
				new int[] { 0, 1, 2 }, new int[] { 3, 4, 5, 6 }, new int[] { 7, 8, 9, 10, 11 }, new int[] { 12, 13, 14, 15, 16 }, new int[] { 17, 18, 19 }
			};
			List<int[]> paths = new List<int[]>();
			List<float> bends = new List<float>();
			int[] pick = new int[5];
			for (int code = 0; code < 3 * 4 * 5 * 5 * 3; code++)
			{
				int rest = code;
				float bend = 0f;
				bool ok = true;
				for (int r = 4; r >= 0; r--)
				{
					pick[r] = rest % reels[r].Length;
					rest /= reels[r].Length;
				}
				for (int r = 1; r < 5 && ok; r++)
				{
					float dy = (pick[r] - (reels[r].Length - 1) / 2f) - (pick[r - 1] - (reels[r - 1].Length - 1) / 2f);
					ok = Mathf.Abs(dy) <= 1f;
					bend += Mathf.Abs(dy);
				}
				if (!ok)
					continue;
				int[] line = new int[5];
				for (int r = 0; r < 5; r++)
					line[r] = reels[r][pick[r]];
				int at = bends.Count;
				while (at > 0 && bends[at - 1] > bend)
					at--;
				paths.Insert(at, line);
				bends.Insert(at, bend);
			}
			return paths.GetRange(0, 68).ToArray();
		}

		public void Init()
		{
			gameControlMgr.reset();
			gameControlMgr.onBtnPlayEvent.Clear();
			EventDelegate.Add(gameControlMgr.onBtnPlayEvent, OnBtnPlayClick);
			gameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
			gameControlMgr.setBtnPlayEnabled(true);
			gameControlMgr.setMaxBet(20);
			historicalInfo.init();
			currentGameType = GameType.MAIN;
			currentFreeGameType = FreeGameType.MAIN;
			gameStep = GameStep.Idle;
		}

		public bool OfflineMode()
		{
			return gameControlMgr.offlineMode;
		}

		public void SetInitialFrame0(long[] initIcons)
		{
			currentResultsData.mainResult = initIcons;
			slotMachine.SetInitialFrame0(initIcons);
		}

		public void SetInitialFrame1()
		{
			slotMachine.SetInitialFrame1();
		}

		public void SetInitialFrame2()
		{
			slotMachine.SetInitialFrame2();
		}

		/// <summary>
		/// Server icon codes to the client's: the wild (server 20) is the client's 9 and the plain icon 9 moves to 20;
		/// every other code is the same. Returns the array it was given.
		/// </summary>
		public long[] ArrayChageIconIndex(long[] icons)
		{
			for (int i = 0; i < icons.Length; i++)
			{
				if (icons[i] == 20)
					icons[i] = 9;
				else if (icons[i] == 9)
					icons[i] = 20;
			}
			return icons;
		}

		void Update()
		{
			specialIconMgr.SpecialIconUpdate();
			bonusGame.BonusGameUpdate();
			particleEffect.tick();
			switch (gameStep)
			{
				case GameStep.Special:
					if (!specialIconMgr.BoneAniIsWait() && !specialIconMgr.IndianaAniIsWait() && !specialIconMgr.GeniusAniIsWait() && !specialIconMgr.TreeHouseAniIsWait())
						ShowLines();
					break;
				case GameStep.Line:
					if (lineWin == 0 || runScoreManager.IsRunOver_Add())
						LineEnd();
					break;
				case GameStep.End:
					RoundEnd();
					break;
			}
		}

		public void OnBtnPlayClick()
		{
			if (isOpenStopAll)
			{
				gameControlMgr.setBtnPlayEnabled(false);
				slotMachine.Stop();
				return;
			}
			if (gameStep != GameStep.Idle || gameControlMgr.totalBetValue <= 0)
				return;
			long money = MachineSelector.isSilverMode ? Lobby.BasicInfo.Silver : Lobby.BasicInfo.Money;
			if (money < gameControlMgr.totalBetValue)
			{
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
				return;
			}
			if (MachineSelector.isSilverMode)
				Lobby.BasicInfo.Silver -= gameControlMgr.totalBetValue;
			else
				Lobby.BasicInfo.Money -= gameControlMgr.totalBetValue;
			isTurbo = gameControlMgr.IsTurbo();
			gameControlMgr.setBtnExitEnabled(false);
			gameControlMgr.setBtnPlayEnabled(false);
			gameControlMgr.setBtnBetEnabled(false);
			currentGameType = GameType.MAIN;
			currentFreeGameType = FreeGameType.MAIN;
			currentWinMoneyTotal = 0;
			gameControlMgr.scoreValue = 0;
			gameStep = GameStep.Spin;
			slotMachine.startSpin();
			byte[] betData = new byte[2] { 20, (byte)(gameControlMgr.totalBetValue / 100) };
			Lobby.ItemPanel.UseDockCard(ref betData);
			GameNetworkMgr.Current.Transmit(betData);
		}

		/// <summary>Reads the spin result and lets the reels stop on it.</summary>
		public void ClientStart(ByteArray buffer)
		{
			ReadResults(buffer);
			slotMachine.SetMainGameResult();
			slotMachine.PrepareStop();
		}

		/// <summary>
		/// Spin result after the type byte: final balance (8) and final win (8); the 20 icons, one byte each (server
		/// codes); the feature byte (0 none, 1 bone magician: three chosen cells and 20 two-byte rates, 2 genius: a
		/// count and that many reels, 3 Indiana: the target icon and 20 change flags, 4 tree house); the mary game
		/// rounds (count, then per round the landing, the energy, the princess stop, the free spins added, the genius
		/// flag and 14 two-byte icon numbers); the mini games (count, then two rates and a sign each); the free spins
		/// (count, then per spin 20 icons and a count of respin icons with their icons). The lines are judged when the
		/// reels and the feature have finished (SlotMachine sets the final board).
		/// </summary>
		public ResultsData ReadResults(ByteArray buffer)
		{
			ResultsData results = new ResultsData();
			results.serverData = buffer.ToString();
			results.finalPlayerMoney = (int)buffer.readLong(8);
			results.finalWinMoney = (int)buffer.readLong(8);
			for (int i = 0; i < 20; i++)
				results.mainResult[i] = buffer.readUnsignedByte();
			ArrayChageIconIndex(results.mainResult);
			switch (buffer.readUnsignedByte())
			{
				case 1:
					results.isBone = true;
					for (int i = 0; i < 3; i++)
						results.selectboneRateIconIndex[i] = buffer.readUnsignedByte();
					for (int i = 0; i < 20; i++)
						results.allBoneRate[i] = buffer.readInt(2);
					break;
				case 2:
					results.isGenius = true;
					int rows = buffer.readUnsignedByte();
					for (int i = 0; i < rows; i++)
						results.changeSlotRow.Add(buffer.readUnsignedByte());
					break;
				case 3:
					results.isIndiana = true;
					results.targetIconIndex = buffer.readUnsignedByte();
					for (int i = 0; i < 20; i++)
						results.changeSlotIndex[i] = buffer.readUnsignedByte() != 0 && i != 8 && i != 9 && i != 10 && i != 14;
					break;
				case 4:
					results.isTreeHouse = true;
					// The plain icons 0, 1 and 2 become wilds, as FreeGameMission marks them.
					for (int i = 0; i < 20; i++)
						results.changeSlotIndex[i] = i != 8 && i != 9 && i != 10 && i != 14 && results.mainResult[i] <= 2;
					break;
			}

			MaryGameGameData maryData = new MaryGameGameData();
			maryData.roundTimesTotal = buffer.readUnsignedByte();
			maryData.isBonusGame = maryData.roundTimesTotal > 0;
			for (int i = 0; i < maryData.roundTimesTotal; i++)
			{
				maryData.maryResult.Add(buffer.readUnsignedByte());
				maryData.addEnergy.Add(buffer.readUnsignedByte());
				maryData.princessStopIndex.Add(buffer.readUnsignedByte());
				maryData.addFS.Add(buffer.readUnsignedByte());
				maryData.isGenius.Add(buffer.readUnsignedByte() != 0);
				long[] iconNum = new long[14];
				for (int j = 0; j < 14; j++)
					iconNum[j] = buffer.readInt(2);
				maryData.roundIconNumData.Add(iconNum);
			}
			MiniGameData miniData = new MiniGameData();
			miniData.miniGameTimes = buffer.readUnsignedByte();
			for (int i = 0; i < miniData.miniGameTimes; i++)
			{
				MiniGameMission mini = new MiniGameMission();
				mini.rateValue1 = buffer.readUnsignedByte();
				mini.rateValue2 = buffer.readUnsignedByte();
				mini.sign = buffer.readUnsignedByte();
				miniData.miniGameMission.Add(mini);
			}
			FreeGameData freeData = new FreeGameData();
			freeData.freeGameTimes = buffer.readUnsignedByte();
			for (int i = 0; i < freeData.freeGameTimes; i++)
			{
				FreeGameMission mission = new FreeGameMission();
				long[] icons = new long[20];
				for (int j = 0; j < 20; j++)
					icons[j] = buffer.readUnsignedByte();
				mission.SetFreeGameMainResultData(ArrayChageIconIndex(icons));
				int[] respin = new int[buffer.readUnsignedByte()];
				for (int j = 0; j < respin.Length; j++)
					respin[j] = buffer.readUnsignedByte();
				mission.SetReSpinData(respin);
				freeData.freeGameMission.Add(mission);
			}

			results.isUnfinishedGame = false;
			currentResultsData = results;
			currentMaryGameData = maryData;
			currentMiniGameData = miniData;
			currentFreeGameData = freeData;
			maryIndex = fsIndex = princessIndex = geniusIndex = roundIconIndex = miniIndex = freeSpinIndex = 0;
			return results;
		}

		public long GetIconResult(int index)
		{
			if (currentGameType == GameType.FREE_GAME)
				return currentFreeGameData.currentFreeGameMission.freeGameMainResult[index];
			return currentResultsData.mainResult[index];
		}

		public void SetNewFinalIconMG(int index, int icon)
		{
			currentResultsData.mainResultNew[index] = icon;
		}

		public void SetNewFinalIconFG(int index, int icon)
		{
			currentFreeGameData.currentFreeGameMission.changeIcon[index] = icon;
		}

		public void ChangeStopButton()
		{
			gameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Stop);
			gameControlMgr.setBtnPlayEnabled(true);
			isOpenStopAll = true;
		}

		public bool GetIsTurbo()
		{
			return isTurbo;
		}

		public long GetTotalBetValue()
		{
			return gameControlMgr.totalBetValue;
		}

		/// <summary>Two bonus icons (10) on the first four reels make the last reel wait.</summary>
		public void CheckiIsForecast()
		{
			int bonus = 0;
			for (int reel = 0; reel < 4; reel++)
				foreach (int cell in rowData[reel])
					if (GetIconResult(cell) == 10)
						bonus++;
			isForecast = currentGameType == GameType.MAIN && bonus >= 2;
		}

		public bool GetIsForecastAniPlay()
		{
			return isForecast;
		}

		public void ForecastAni1IsPlay(bool isPlay)
		{
			forecastAni.gameObject.SetActive(isPlay);
			if (isPlay)
				forecastAni.Play();
			else
				forecastAni.Stop();
		}

		public void ForecastAniEnd()
		{
			ForecastAni1IsPlay(false);
			isForecast = false;
		}

		public void WaterAniIsPlay(bool isPlay)
		{
			waterAni.gameObject.SetActive(isPlay);
			if (isPlay)
				waterAni.Play();
			else
				waterAni.Stop();
		}

		/// <summary>Plays the water's stop; its end event turns the water off (WaterAniIsPlay(false)).</summary>
		public void WaterAniStop()
		{
			waterStopAni.gameObject.SetActive(true);
			waterStopAni.Play();
		}

		public void SetIsNextReSpin(bool isReSpin)
		{
			isNextReSpin = isReSpin;
		}

		/// <summary>The reels have stopped: the feature of the result plays first, then the lines.</summary>
		public void FinishedGame()
		{
			isOpenStopAll = false;
			gameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
			gameControlMgr.setBtnPlayEnabled(false);
			if (currentGameType == GameType.FREE_GAME && currentFreeGameType == FreeGameType.MAIN && currentFreeGameData.currentFreeGameMission.isReSpin)
			{
				currentFreeGameType = FreeGameType.RESPIN;
				isNextReSpin = true;
				respinEffect.SetActive(true);
				return;
			}
			if (currentGameType == GameType.MAIN)
			{
				if (currentResultsData.isBone)
					specialIconMgr.BonePageStart();
				else if (currentResultsData.isIndiana)
					specialIconMgr.IndianaPageStart(currentResultsData.targetIconIndex);
				else if (currentResultsData.isGenius)
					specialIconMgr.GeniusPageStart(currentResultsData.changeSlotRow);
				else if (currentResultsData.isTreeHouse)
					specialIconMgr.TreeHouseAniPlay(currentResultsData.changeSlotIndex);
			}
			gameStep = GameStep.Special;
		}

		/// <summary>Shows the lines of the final board and runs up their win.</summary>
		void ShowLines()
		{
			long win;
			if (currentGameType == GameType.FREE_GAME)
			{
				FreeGameMission mission = currentFreeGameData.currentFreeGameMission;
				win = judgeLines.JudgeCommonLine(mission.isReSpin ? mission.reSpinResult : mission.freeGameMainResult, mission.specialSlotRateWild);
			}
			else
			{
				win = judgeLines.JudgeCommonLine(currentResultsData.mainResultNew, currentResultsData.mainSpecialSlotRateWild);
			}
			judgeLines.SetLineEffectPlay();
			if (judgeLines.GetIsRateWildLine())
				judgeLines.RateWildEffectPlay();
			if (win > 0)
			{
				runScoreManager.SetScore(win);
				runScoreManager.StartShow();
				particleEffect.PlayParticle(win);
				AddTotalScore(win);
			}
			lineWin = win;
			gameStep = GameStep.Line;
		}

		void LineEnd()
		{
			runScoreManager.Reset();
			particleEffect.Reset();
			if (currentGameType == GameType.FREE_GAME)
			{
				bonusGame.SetRemainFreeSpinsCount(1);
				slotMachine.Reset();
				if (bonusGame.GetRemainFreeSpinsCount() > 0 && freeSpinIndex < currentFreeGameData.freeGameMission.Count)
				{
					StartFreeSpin();
				}
				else
				{
					bonusGame.FreeGameStop();
					currentGameType = GameType.MAIN;
					gameStep = GameStep.Bonus;
					bonusGame.SetMaryGameContinue(false);
				}
				return;
			}
			if (currentMaryGameData.isBonusGame)
			{
				gameStep = GameStep.Bonus;
				bonusPageAni.gameObject.SetActive(true);
				bonusPageAni.Play();
				return;
			}
			gameStep = GameStep.End;
		}

		/// <summary>The bonus page's transition calls this when it covers the reels: the mary game starts.</summary>
		public void ChangeBonusPage()
		{
			bonusGame.MaryGameStart();
		}

		/// <summary>
		/// Called when the machine or the bonus game is done: after the mary game it ends the round, unless free
		/// spins are waiting (FreeSpinsFinished starts them).
		/// </summary>
		public void GameEndActive()
		{
			if (gameStep == GameStep.Bonus && !bonusGame.GetIsMaryGameContinue())
				gameStep = GameStep.End;
		}

		public void FreeSpinsIsPlay(bool isPlay)
		{
			freeSpinsEffect.SetActive(isPlay);
		}

		/// <summary>The free spins' title has played: the free game begins.</summary>
		public void FreeSpinsFinished()
		{
			FreeSpinsIsPlay(false);
			currentGameType = GameType.FREE_GAME;
			bonusGame.FreeGameStart();
			slotMachine.SetFreeGameInit();
			StartFreeSpin();
		}

		void StartFreeSpin()
		{
			currentFreeGameType = FreeGameType.MAIN;
			currentFreeGameData.currentFreeGameMission = currentFreeGameData.freeGameMission[freeSpinIndex++];
			currentFreeGameData.currentFreeGameMission.SetIconFinish(rowData, lines);
			gameStep = GameStep.FreeSpin;
			slotMachine.startSpin();
			slotMachine.PrepareStop();
		}

		/// <summary>The respin title has played: the cells that did not finish spin again.</summary>
		public void RespinFinished()
		{
			respinEffect.SetActive(false);
			slotMachine.startReSpin();
			slotMachine.PrepareStop();
		}

		/// <summary>Applies the server's balance, records the round, acknowledges it with [23] and gives the buttons back.</summary>
		void RoundEnd()
		{
			if (MachineSelector.isSilverMode)
				Lobby.BasicInfo.Silver = currentResultsData.finalPlayerMoney;
			else
				Lobby.BasicInfo.Money = currentResultsData.finalPlayerMoney;
			historicalInfo.updateHistoricalData(currentMaryGameData.isBonusGame, gameControlMgr.totalBetValue, currentResultsData.finalWinMoney, 1);
			GameNetworkMgr.Current.Transmit(new byte[1] { 23 });
			currentGameType = GameType.MAIN;
			currentFreeGameType = FreeGameType.MAIN;
			gameStep = GameStep.Idle;
			slotMachine.Reset();
			gameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
			gameControlMgr.setBtnPlayEnabled(true);
			gameControlMgr.setBtnBetEnabled(true);
			gameControlMgr.setBtnExitEnabled(true);
			if (gameControlMgr.IsAutoBet())
				OnBtnPlayClick();
		}

		public void AddTotalScore(long score)
		{
			currentWinMoneyTotal += score;
			gameControlMgr.scoreValue = currentWinMoneyTotal;
		}

		public void RunScoreReset()
		{
			gameControlMgr.scoreValue = currentWinMoneyTotal;
		}

		public void GrayMaskShow(bool isShow)
		{
			slotMachine.GrayMaskShow(isShow);
		}

		public void SetLineEffectPlay(List<int> index)
		{
			slotMachine.SetLineEffectPlay(index);
		}

		public void SetRateWildEffectPlay(List<int> index)
		{
			slotMachine.SetRateWildEffectPlay(index);
		}

		public void SetBottomEffectDepth(bool isBehind)
		{
			bottomEffectPanel.depth = isBehind ? 0 : 20;
		}

		public void SetMainGameWidgetShow(bool isShow)
		{
			mainGameWidget.alpha = isShow ? 1f : 0f;
		}

		public void FreeGamePageEffectIsPlay(bool isPlay)
		{
			freeGamePageEffect.SetActive(isPlay);
		}

		public void BgMoveAniIsPlay(bool isPlay, int type)
		{
			if (isPlay)
				bgMoveAni[type].Play();
			else
				bgMoveAni[type].Stop();
		}

		ObjAlphaManager SpecialSlotAlpha()
		{
			return currentGameType == GameType.FREE_GAME ? slotMachine.specialIconAlphaMgrFG : slotMachine.specialIconAlphaMgrMG;
		}

		public void SpecialSlotFadeOutPlay()
		{
			SpecialSlotAlpha().FadeOutPlay(null);
		}

		public void SpecialSlotFadeInPlay()
		{
			isSpecialSlotFadeIn = false;
			SpecialSlotAlpha().FadeInPlay(delegate { isSpecialSlotFadeIn = true; });
		}

		public bool GetSpecialSlotFadeInFinish()
		{
			return isSpecialSlotFadeIn;
		}

		#region bone magician

		long[] BoneRates()
		{
			return currentGameType == GameType.FREE_GAME ? currentFreeGameData.currentFreeGameMission.allBoneRate : currentResultsData.allBoneRate;
		}

		public int GetBoneSelectIconIndex(int index)
		{
			if (currentGameType == GameType.FREE_GAME)
				return currentFreeGameData.currentFreeGameMission.selectboneRateIconIndex[index];
			return currentResultsData.selectboneRateIconIndex[index];
		}

		/// <summary>The rates under the three chosen cells, times the total bet.</summary>
		public long GetBoneWinScore()
		{
			long rate = 0;
			for (int i = 0; i < 3; i++)
				rate += BoneRates()[GetBoneSelectIconIndex(i)];
			return rate * GetTotalBetValue();
		}

		public void BoneFadeInPlay() { slotMachine.BoneFadeInPlay(); }
		public bool BoneFinishedFadeIn() { return slotMachine.CheckBoneFadeInFinished(); }
		public void BoneFadeOutPlay(int[] playerSelectIndex) { slotMachine.BoneFadeOutPlay(BoneRates(), playerSelectIndex); }
		public bool BoneFinishedFadeOut() { return slotMachine.CheckBoneFadeOutFinished(); }
		public void IconRootFadeOutPlay() { slotMachine.IconRootFadeOutPlay(); }
		public bool IconRootFinishedFadeOut() { return slotMachine.CheckIconRootFadeOutFinished(); }
		public void IconRootFadeInPlay() { slotMachine.IconRootFadeInPlay(); }
		public bool IconRootFinishedFadeIn() { return slotMachine.CheckIconRootFadeInFinished(); }
		public void BoneEffectFadeOutPlay() { slotMachine.BoneEffectFadeOutPlay(); }
		public bool BoneEffectFadeOutFinished() { return slotMachine.CheckBoneEffectFadeOutFinished(); }
		public void BoneRateFadeOutPlay() { slotMachine.BoneRateFadeOutPlay(); }
		public bool BoneRateFadeOutFinished() { return slotMachine.CheckBoneRateFadeOutFinished(); }
		public void BoneEyeIconClose() { slotMachine.BoneEyeIconClose(); }
		public void BoneEffectIsActive(bool isActive) { slotMachine.BoneEffectIsActive(isActive); }
		public void BoneFrameEffectClose() { slotMachine.BoneFrameEffectClose(); }
		public void ShowBoneFrame(int iconIndex) { slotMachine.ShowBoneFrame(iconIndex); }
		public void BoneSkullilandClose(int iconIndex) { slotMachine.BoneSkullilandClose(iconIndex, false); }
		public GameObject GetSelectSlotUnit(int slotIndex) { return slotMachine.GetSelectSlotUnit(slotIndex); }
		public void SetBoneIconRate(int iconIndex) { slotMachine.SetBoneIconRate(iconIndex, BoneRates()[iconIndex]); }

		/// <summary>Clears the cover, cannon and skull states before the next bone magician.</summary>
		public void BonePageReaet()
		{
			slotMachine.BonePageReaet();
			isCoverOpen = isCoverClose = isCannon = isCannonOut = isSkulliland = false;
		}

		public void CoverOpenFinished() { isCoverOpen = true; }
		public bool GetCoverOpenAniState() { return isCoverOpen; }
		public void CoverCloseFinished() { isCoverClose = true; }
		public bool GetCoverCloseAniState() { return isCoverClose; }
		public void CannonFinished() { isCannon = true; }
		public bool GetCannonAniState() { return isCannon; }
		public void CannonOutFinished() { isCannonOut = true; }
		public void BoneSkullilandEffectFinished() { isSkulliland = true; }

		#endregion

		#region Indiana

		bool[] ChangeSlotIndex()
		{
			return currentGameType == GameType.FREE_GAME ? currentFreeGameData.currentFreeGameMission.changeSlotIndex : currentResultsData.changeSlotIndex;
		}

		int TargetIconIndex()
		{
			return currentGameType == GameType.FREE_GAME ? currentFreeGameData.currentFreeGameMission.targetIconIndex : currentResultsData.targetIconIndex;
		}

		public void IndianaPageActive(bool isActive) { indianaPage.SetActive(isActive); }

		public void TotemInIsPaly(bool isPlay)
		{
			totemIn.SetActive(isPlay);
			isTotemInWait = isPlay;
		}

		public void TotemInFinished() { isTotemInWait = false; }
		public bool totemInIsWait() { return isTotemInWait; }

		public void TotemOutIsPaly(bool isPlay)
		{
			totemOut.SetActive(isPlay);
			isTotemOutWait = isPlay;
		}

		public void SetTotemOutState() { isTotemOutWait = false; }
		public bool totemOutIsWait() { return isTotemOutWait; }

		/// <summary>The clouds rise over the cells that change; IconCloudFinish (SetIconCloudState) ends the wait.</summary>
		public void IconCloudOutPlay(bool isPlay)
		{
			bool[] change = ChangeSlotIndex();
			for (int i = 0; i < change.Length; i++)
				if (change[i])
					slotMachine.IconCloudOutIsPaly(isPlay, i);
			isIconCloudWait = isPlay;
		}

		public void SetIconCloudState() { isIconCloudWait = false; }
		public bool IconCloudIsWait() { return isIconCloudWait; }

		public void IconCloudIsPaly(bool isPlay)
		{
			bool[] change = ChangeSlotIndex();
			for (int i = 0; i < change.Length; i++)
				if (change[i])
					slotMachine.IconCloudIsPaly(isPlay, i);
		}

		public void IndianaModeIconChange()
		{
			bool[] change = ChangeSlotIndex();
			for (int i = 0; i < change.Length; i++)
				if (change[i])
					slotMachine.SetIndianaMode(i, TargetIconIndex());
		}

		public void HorizontalSlotSpinStart() { slotMachine.HorizontalSlotSpin(TargetIconIndex()); }

		public void IndianaPageReaet()
		{
			slotMachine.IndianaPageReset();
			isTotemInWait = isTotemOutWait = isIconCloudWait = false;
		}

		#endregion

		#region mary game data, taken round by round

		public int GetMaryGameDataTimes()
		{
			return currentMaryGameData.maryResult.Count - maryIndex;
		}

		public MaryGameMission GetMaryGameData()
		{
			MaryGameMission mission = new MaryGameMission();
			mission.maryResult = currentMaryGameData.maryResult[maryIndex];
			mission.addEnergy = currentMaryGameData.addEnergy[maryIndex];
			mission.princessStopIndex = currentMaryGameData.princessStopIndex[maryIndex];
			currentMaryGameData.currentMaryGameMission = mission;
			maryIndex++;
			return mission;
		}

		public long[] GetRoundIconNumData()
		{
			return currentMaryGameData.roundIconNumData[Mathf.Min(roundIconIndex++, currentMaryGameData.roundIconNumData.Count - 1)];
		}

		public int GetFSValue()
		{
			return currentMaryGameData.addFS[Mathf.Min(fsIndex++, currentMaryGameData.addFS.Count - 1)];
		}

		public int GetPrincessStopIndex()
		{
			return currentMaryGameData.princessStopIndex[Mathf.Min(princessIndex++, currentMaryGameData.princessStopIndex.Count - 1)];
		}

		public bool GetIsGenius()
		{
			return currentMaryGameData.isGenius[Mathf.Min(geniusIndex++, currentMaryGameData.isGenius.Count - 1)];
		}

		public MiniGameMission GetMiniGameData()
		{
			currentMiniGameData.currentMiniGameMission = currentMiniGameData.miniGameMission[Mathf.Min(miniIndex++, currentMiniGameData.miniGameMission.Count - 1)];
			return currentMiniGameData.currentMiniGameMission;
		}

		#endregion

		public void SetInitHistoryData(ref byte[] data)
		{
			historicalInfo.setNoBonusRounds(ref data, 2, 1);
			historicalInfo.setHistoricalData(ref data, 15);
		}

		public void SetNewHistoricalInfo(int no, int type, ref ByteArray data)
		{
			historicalInfo.setNewHistoricalData(no, type, data);
		}

		public void SetNextDayHistoryData(ref byte[] data)
		{
			historicalInfo.recvHistoricalData(ref data);
		}

		/// <summary>Stops the round when the player leaves the machine.</summary>
		public void Reset()
		{
			specialIconMgr.BoneAniIsStop();
			specialIconMgr.IndianaAniIsStop();
			bonusGame.BonusMaryGameReset();
			runScoreManager.Reset();
			particleEffect.Reset();
			currentGameType = GameType.MAIN;
			currentFreeGameType = FreeGameType.MAIN;
			gameStep = GameStep.Idle;
			isOpenStopAll = false;
			currentWinMoneyTotal = 0;
		}
	}
}
