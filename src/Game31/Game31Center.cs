/*
 * Runs one seat of a card game against a banker where hands count toward 21. It takes chip bets,
 * sends each player action to the server (or to canned data from Game31TestModData in test mode),
 * and plays the returned cards, balances and payouts as animations and sounds. Update advances the
 * GAME_SCENE state machine once per frame, using iGameFlag and iGameStateFlag as sub-steps and
 * m_nTimeCount as a frame counter for delays. Network replies enter through NetworkHandle and the
 * Recv methods, which fill the card arrays and set the next scene. Animation components call back
 * through CardAnimOver_ALL, SeperateAnimOver, ChipAnimOver and AllGroupCoverCards to resume the
 * flow. A hand can be split into up to four groups, selected by the 1-based iNowPokerGroup, and
 * arrays of five keep the banker in slot 4.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Public;

namespace Game31
{
	public class Game31Center : GameInstance
	{
		#region 變數
		/// <summary>
		/// When true, every action feeds data from Game31TestModData straight into the same Recv
		/// handler the network reply would reach. Money checks against Lobby.BasicInfo are skipped
		/// and local balances are adjusted instead.
		/// </summary>
		public bool m_bIsTestMode = false;
		/// <summary>
		/// Gates every Debug.Log call in the class.
		/// </summary>
		public bool DebugMode;

		/// <summary>
		/// Machine number read from bytes 1 and 2 of the initial data, or fixed in test mode, and
		/// shown through m_GameControl.machineNo.
		/// </summary>
		private int m_nMachineNumber;

		/// <summary>
		/// Everything committed this round: normal, pair, insurance, double and split stakes. It is
		/// mirrored to m_GameControl.totalBetValue after each change.
		/// </summary>
		private long m_nTotalBet = 0;
		/// <summary>
		/// Normal stake placed on the PlayBg zone in 1000 steps, capped at 50000 by OnBetClick.
		/// </summary>
		private long m_nTotalNormalBet = 0;
		/// <summary>
		/// Pair stake of the active group only. Stop, RecvToSeparateCard and Reset clear it, so
		/// each group after a split starts its pair bet from zero.
		/// </summary>
		public long m_nTotalPairBet = 0;
		/// <summary>
		/// Payout collected this round. ChipAnimOver uses whether it is nonzero to choose the
		/// flashing or plain score run.
		/// </summary>
		private long m_nTotalWin = 0;
		/// <summary>
		/// Balance as last reported by the server in a reply. runScoreStop compares it with
		/// Lobby.BasicInfo.Money once the score display ends.
		/// </summary>
		private long m_nTotalMoney = 0;
		/// <summary>
		/// Pair stake of the first group as accepted in RecvFirstGetCard. Reset copies it back into
		/// iPokerGroupBet[0,1] so KeepBet can repeat it next round.
		/// </summary>
		private long m_nTempPairBet = 0;

		public CGameControlMgr m_GameControl;
		/// <summary>
		/// Scene read by Update each frame. IDLE and BetState do nothing there, so the flow then
		/// waits for a button or an animation callback to set a new scene.
		/// </summary>
		private GAME_SCENE m_GameScene = GAME_SCENE.BetState;
		/// <summary>
		/// Secondary step. 6 means a bet is ready to send from CheckBet, 9 means cards arrived and
		/// the panel animation must end, and 10 to 14 select which card animation SendCard_State2
		/// starts.
		/// </summary>
		private int iGameStateFlag;
		/// <summary>
		/// Sub-step. In the deal flow 1 is the opening two player cards, 2 banker cards, 3 a hit, 4
		/// a double and 5 a card after a pair bet. In WaitDelayTime it holds the id of a timed
		/// sequence, such as 34, 341 or 342.
		/// </summary>
		private int iGameFlag;

		/// <summary>
		/// Raw card codes for up to four groups of eight cards, with 0 for an empty slot. A rank is
		/// derived as (code - 1) / 4 + 1 and capped at 10 for points, and code % 4 is compared as
		/// the suit. For example, code 25 gives 24 / 4 + 1 = 7.
		/// </summary>
		private int[, ] iPlayerPoker = new int[4, 8]; 
		/// <summary>
		/// Raw banker card codes. Slot 0 is the upcard from RecvFirstGetCard and later slots come
		/// from RecvToStopCard.
		/// </summary>
		private int[] iBankerPoker = new int[8];
		/// <summary>
		/// Number of banker cards already animated, compared against iNowGetPokerSum[4] to know
		/// when the banker is done.
		/// </summary>
		private int iPokerNowCardNum_Banker;
		/// <summary>
		/// Frame counter shared by every timed step in Update. Each step sets it back to 0 when it
		/// moves on, so the delays are counted in frames, not seconds.
		/// </summary>
		private int m_nTimeCount = 0;

		/// <summary>
		/// Number of cards each group holds, with index 4 for the banker. The two-card checks that
		/// decide the 21 specials read it.
		/// </summary>
		private int[] iNowGetPokerSum = new int[5];
		/// <summary>
		/// Point total per group, with index 4 for the banker. Aces count as 1 until one of the
		/// soft-ace rules adds 10.
		/// </summary>
		private int[] iNowGetPokerNumberSum = new int[5];

		/// <summary>
		/// Set once the first deal starts. It makes NowBetTotal return only the pair stake during
		/// split rounds.
		/// </summary>
		private bool isPlaying;  
		/// <summary>
		/// True until the first round completes. While set, KeepBet stays disabled because there is
		/// no previous bet to repeat.
		/// </summary>
		private bool isFirstIntoGame;

		/// <summary>
		/// One view per group. Only index 0 is active until a split turns on the next one in
		/// GroupAnimOver.
		/// </summary>
		public Game31PlayerState[] PlayerState = new Game31PlayerState[4];
		public Game31BankerState BankerState_m;

		/// <summary>
		/// Loop counters kept as fields and reused by many methods. A loop body must not call
		/// another method that loops with them, or the outer counter would be overwritten.
		/// </summary>
		private int SetIndex_i, SetIndex_j;

		/// <summary>
		/// Counts per-group animation callbacks. AllGroupCoverCards, ChipAnimOver and
		/// SeperateAnimOver each act when it reaches iSeparateSum and then reset it to 0, so only
		/// one of these sequences should be counting at a time.
		/// </summary>
		private int AnimOverCount = 0;
		/// <summary>
		/// Point ranks, capped at 10, of the first two player cards from RecvFirstGetCard.
		/// </summary>
		private int Player_Card01, Player_Card02;

		/// <summary>
		/// Capped rank of the banker card animated most recently. Right after the opening deal it
		/// is the upcard, which CheckFirstGetTwoCardsState and FirstcheckCard test for 1 or 10.
		/// </summary>
		private int BankerGetOneCard;

		/// <summary>
		/// Maps each local group position to the index the server knows it by, sent as the second
		/// byte of action messages. It starts as [1], and a split puts the new index right after
		/// the splitting group. Example: [1], then group 1 splits giving [1,2], then group 1 splits
		/// again with Insert(1,3) giving [1,3,2].
		/// </summary>
		private List<int> iServerSeparateIndex = new List<int>();
		/// <summary>
		/// Stakes per group: column 0 is the normal bet and column 1 the pair bet.
		/// </summary>
		private long[, ] iPokerGroupBet = new long[4, 2];

		/// <summary>
		/// Whether chip clicks on PlayBgPair are accepted.
		/// </summary>
		private bool isPairBetting;
		/// <summary>
		/// Whether chip clicks on PlayBg are accepted. It stays false during the pair-bet prompt
		/// after a split, so only pair chips can be added there.
		/// </summary>
		private bool isNormalBetting;

		/// <summary>
		/// True while chip clicks may change stakes. ClearBet turns it off until ClearBetAnimOver
		/// turns it back on.
		/// </summary>
		private bool BetState = true;

		/// <summary>
		/// Shown when three or more groups are in play and hidden while a pair bet is being taken.
		/// </summary>
		public GameObject m_Jackpot;
		/// <summary>
		/// Text filled from the integer in bytes 5 to 8 of message 45 or bytes 7 to 10 of message
		/// 11.
		/// </summary>
		public UILabel StraightFlush;
		/// <summary>
		/// Text filled from the integer in bytes 1 to 4 of message 45 or bytes 3 to 6 of message
		/// 11.
		/// </summary>
		public UILabel ThreeofSeven;
		public Game31RecordView RecordView;
		/// <summary>
		/// Button name to case number lookup for OnButtonClick. It is static and built on first
		/// use, so every instance shares one table.
		/// </summary>
		private static Dictionary<string, int> arp;

		/// <summary>
		/// Set once the active group holds a rank 1 card. Stop and Capitulate use it to count one
		/// ace as 11 when that does not exceed 21.
		/// </summary>
		private bool HasAce_Player = false;
		/// <summary>
		/// Set once a banker card of rank 1 is animated, for the banker's soft-ace and natural
		/// checks in ReturnToIdle.
		/// </summary>
		private bool HasAce_Banker = false;
		/// <summary>
		/// Set when the player answers Yes to the word_3 prompt. CheckWinOrLose then pays two times
		/// the bet for an unsplit two-card 21 instead of two and a half times.
		/// </summary>
		private bool bSameMoney = false;
		/// <summary>
		/// Bust flags per group, with index 4 for the banker. CheckWinOrLose reads them before
		/// comparing totals.
		/// </summary>
		private bool[] bIsOver21 = new bool[5];

		/// <summary>
		/// 1-based index of the group being played or settled. Array accesses subtract 1, and the
		/// banker's slot 4 is never reached through it.
		/// </summary>
		public int iNowPokerGroup;
		/// <summary>
		/// Cards animated for the active group. AskNextstep stops offering a hit at 8, the width of
		/// iPlayerPoker.
		/// </summary>
		private int iNowPokerSum = 0;
		/// <summary>
		/// Number of groups in play, 1 to 4. Split is only offered while it is below 4.
		/// </summary>
		public int iSeparateSum = 1;
		/// <summary>
		/// Result chosen at settlement: 1 when the banker wins, 2 for an equal total, 3 when the
		/// player wins, 4 for the 6-7-8 suited bonus and 5 for the three-sevens bonus. Flags 41 and
		/// 46 pick sounds by it.
		/// </summary>
		private int iGameWinState = 0;

		/// <summary>
		/// Chip denomination sprite chosen last. Reset and COMPLETE restore the cursor and the bet
		/// area from it.
		/// </summary>
		private string m_TempSpriteName = string.Empty;

		/// <summary>
		/// Set by Capitulate. Flag 38 then routes to the half refund of flag 40 instead of the
		/// normal comparison.
		/// </summary>
		private bool bCapitulate = false;
		/// <summary>
		/// Insurance bought per group. Only index 0 is read when the banker's cards are settled.
		/// </summary>
		private bool[] bInsuranceBet = new bool[4];
		/// <summary>
		/// Set by Double. CheckWinOrLose then pays twice the usual multiple of the normal stake.
		/// </summary>
		private bool[] bDoublePoker = new bool[4];
		/// <summary>
		/// Bonus added to m_nTotalWin for three sevens. It comes from message 46, or a fixed test
		/// value, and Reset zeroes it outside test mode.
		/// </summary>
		private int i777BonusMoney;
		/// <summary>
		/// Bonus added for a suited 6, 7, 8 on exactly three cards. It comes from message 46, or a
		/// fixed test value.
		/// </summary>
		private int iStraightFlushBonusMoney;

		/// <summary>
		/// Tells WinShowBet whether the two and a half times payout was given.
		/// </summary>
		private bool BJWin;
		/// <summary>
		/// Capped rank of the active group's first card after a split. Every group produced by the
		/// split starts its total from it.
		/// </summary>
		private int Player_Card_ForS;
		/// <summary>
		/// Normal stake the server accepted: byte 4 of the first-deal reply times 1000.
		/// </summary>
		private int m_iServerBet_N;
		/// <summary>
		/// Pair stake the server accepted: byte 5 of the first-deal reply times 1000.
		/// </summary>
		private int m_iServerBet_P;
		/// <summary>
		/// Capped rank of the latest drawn card. CheckAfterBetPairState subtracts it from the total
		/// to find the group's earlier card.
		/// </summary>
		private int GetNewOne;
		/// <summary>
		/// Byte 1 of the stop reply. It is added to RecordView once every group has covered its
		/// cards.
		/// </summary>
		private int OneRecord;

		/// <summary>
		/// Fallback text for the over-limit message. Start replaces it with system message 131002.
		/// </summary>
		private string OverBet_str = "超過最高押注金額";

		public GameObject m_CursorObject;
		private UISprite m_CursorSprite;
		/// <summary>
		/// Parent of the four chip buttons that Awake looks up by name.
		/// </summary>
		public Game31CoinAnim m_BetArea;

		private UIButton m_Btn1000;
		private UIButton m_Btn5000;
		private UIButton m_Btn10000;
		private UIButton m_Btn50000;

		/// <summary>
		/// Panel animation driver. SetStartMove picks a movement and IsAnimOver gates the next
		/// step.
		/// </summary>
		public Game31PanelMove m_PanelMove;

		/// <summary>
		/// Yes/No prompt. The sprite name on MessageLabel (word_1, word_2 or word_3) is what
		/// OnButtonClick reads to decide what Yes and No mean.
		/// </summary>
		public GameObject MessageBox;
		private UISprite MessageLabel;

		/// <summary>
		/// Container for the surrender, double, hit, stand and split buttons. Hiding it takes all
		/// choices away.
		/// </summary>
		public GameObject NextStepBtn;
		private UIButton btn_Capitulate;
		private UIButton btn_Double;
		private UIButton btn_GetOne;
		private UIButton btn_Stop;
		private UIButton btn_Separate;

		/// <summary>
		/// Container for the clear, start and keep-bet buttons.
		/// </summary>
		public GameObject Bet;
		private UIButton btn_ClearBet;
		private UIButton btn_StartGame;
		private UIButton btn_KeepBet;
		#endregion

		/// <summary>
		/// States that Update dispatches on. The meaning of most of them depends further on
		/// iGameFlag and iGameStateFlag.
		/// </summary>
		public enum GAME_SCENE
		{
			IDLE = 0x0,
			BetState,
			CheckBet,
			SendCard_State1,
			SendCard_State2,
			WaitAnimTime,
			WaitDelayTime,
			ReturnToIdle,
			AskInsurrance,
			AskSameMoney,
			AskBetPair,
			AskNextstep,
			WaitSeperateOver,
			CheckGroupWinState,
			ShowChipsAnim,
			ReCoverCards,
			COMPLETE
		}

		#region 首先初始化所有按鈕與物件
		private static Game31Center m_Instance = null;

		/// <summary>
		/// Returns the first Game31Center found in the scene and caches it. If none exists it
		/// returns null, and it searches again on the next call.
		/// </summary>
		public static Game31Center GetInstance {
			get {
				if (m_Instance == null) {
					Game31Center found = FindObjectOfType (typeof(Game31Center)) as Game31Center;
					if (found != null) {
						m_Instance = found;
					}
				}
				return m_Instance;
			}
		}

		/// <summary>
		/// Resolves child buttons by their names under the assigned parents, so a renamed child
		/// makes its Find return null and the chained GetComponent throws. It then initializes the
		/// banker and all four player views before any round begins. It also registers runScoreStop
		/// to run whenever the score counter finishes.
		/// </summary>
		private void Awake ()
		{
			m_CursorSprite = m_CursorObject.GetComponent<UISprite> ();
			m_Btn1000 = m_BetArea.transform.Find ("btn1000").GetComponent<UIButton> ();
			m_Btn5000 = m_BetArea.transform.Find ("btn5000").GetComponent<UIButton> ();
			m_Btn10000 = m_BetArea.transform.Find ("btn10000").GetComponent<UIButton> ();
			m_Btn50000 = m_BetArea.transform.Find ("btn50000").GetComponent<UIButton> ();


			btn_Capitulate = NextStepBtn.transform.Find ("Capitulate").GetComponent<UIButton> ();
			btn_Double = NextStepBtn.transform.Find ("Double").GetComponent<UIButton> ();
			btn_GetOne = NextStepBtn.transform.Find ("GetOne").GetComponent<UIButton> ();
			btn_Stop = NextStepBtn.transform.Find ("Stop").GetComponent<UIButton> ();
			btn_Separate = NextStepBtn.transform.Find ("Separate").GetComponent<UIButton> ();

			btn_ClearBet = Bet.transform.Find ("ClearBet").GetComponent<UIButton> ();
			btn_StartGame = Bet.transform.Find ("StartGame").GetComponent<UIButton> ();
			btn_KeepBet = Bet.transform.Find ("KeepBet").GetComponent<UIButton> ();
			MessageLabel = MessageBox.transform.Find ("MessageLabel").GetComponent<UISprite> ();
			BankerState_m.Initial ();
			for (SetIndex_i = 0; SetIndex_i < 4; SetIndex_i++) {
				PlayerState [SetIndex_i].Initial ();
			}
			m_GameControl.onRunScoreEnd.Add (new EventDelegate (runScoreStop));
			m_GameControl.m_AutoBet.gameObject.SetActive (false);
		}
		#endregion

		/// <summary>
		/// Outside test mode nothing happens here; setup waits for gameInitialData. In test mode
		/// the fixed machine number, balance and bonus values stand in for that server data.
		/// </summary>
		private void Start ()
		{
			OverBet_str = Utility.RentetiaUtility.GetSystemMsg (131002);

			if (m_bIsTestMode) {
				Initial ();
				m_nMachineNumber = 123; 
				m_GameControl.machineNo = m_nMachineNumber; 
				m_nTotalMoney = 1000000;
				i777BonusMoney = 551528;
				iStraightFlushBonusMoney = 1123730;
				Game31SoundMgr.m_Instance.PlayMusic (0, 0);
				// Record bytes in the same layout as message 11, so the test path exercises the
				// same parser.
				byte[] data = Game31TestModData.m_Instance.GetRecord ();
				RecvToRefreshRecord (ref data);
			}
		}

		
		#region 初始化Game31
		/// <summary>
		/// Puts the table into the betting state. Unlike Reset, it zeroes every stake including
		/// group 0, clears the insurance stake and chips, and starts with KeepBet disabled.
		/// gameInitialData, Start in test mode and RecvBetFail call it.
		/// </summary>
		public void Initial ()
		{
			m_nTotalBet = 0;
			m_nTotalWin = 0;
			m_nTotalNormalBet = 0;
			m_nTotalPairBet = 0;

			iNowPokerGroup = 1;
			iNowPokerSum = 0;
			iSeparateSum = 1;

			iGameWinState = 0;

			iPokerNowCardNum_Banker = 0;
			m_nTimeCount = 0;

			// Starting values 1 and 10 match no branch in Update, so nothing advances until
			// StartGame or KeepBet sets flag 6 and CheckBet.
			iGameStateFlag = 1;
			iGameFlag = 10;

			m_PanelMove.SetStartMove (3);

			BankerState_m.Reset ();
			for (SetIndex_i = 0; SetIndex_i < 4; SetIndex_i++) {
				PlayerState [SetIndex_i].setBetAllCount_Normal (0);
				PlayerState [SetIndex_i].setBetAllCount_Pair (0);
				PlayerState [SetIndex_i].Reset ();
				PlayerState [SetIndex_i].ResetChips ();

				if (SetIndex_i == 0) {
					PlayerState [SetIndex_i].setBetAllCount_Insurrance (0);
					PlayerState [SetIndex_i].SetBtnBetZoneActive_Normal (true);
					PlayerState [SetIndex_i].SetBtnBetZoneActive_Pair (true);
					// Lays out the single-group card zone. GroupAnimOver later passes the real
					// group count once a split happens.
					PlayerState [SetIndex_i].SetCardZonePosition (1, 1, iNowPokerGroup, false); 
					PlayerState [SetIndex_i].SetBtnBetZoneEffectActive_Normal (true);
					PlayerState [SetIndex_i].SetBtnBetZoneEffectActive_Pair (true);
				} else {
					PlayerState [SetIndex_i].SetBtnBetZoneActive_Normal (false);
					PlayerState [SetIndex_i].SetBtnBetZoneActive_Pair (false);
					PlayerState [SetIndex_i].gameObject.SetActive (false);
				}
			}
			m_GameControl.totalBetValue = 0;
			m_GameControl.scoreValue = 0;

			isFirstIntoGame = true;
			isPlaying = false;
			BetState = true;
			isNormalBetting = true;
			isPairBetting = true;

			// The 1k chip is preselected; m_TempSpriteName keeps it for the next round.
			m_BetArea.ShowBetArea ("c_1k");
			m_Btn1000.enabled = true;
			m_Btn5000.enabled = true;
			m_Btn10000.enabled = true;
			m_Btn50000.enabled = true;

			HasAce_Player = false;
			HasAce_Banker = false;
			bCapitulate = false;
			m_CursorSprite.gameObject.SetActive (false);
			m_CursorSprite.spriteName = "c_1k";
			m_TempSpriteName = m_CursorSprite.spriteName;

			MessageBox.SetActive (false);
			NextStepBtn.SetActive (false);
			btn_Capitulate.isEnabled = false;
			btn_GetOne.isEnabled = false;
			btn_Stop.isEnabled = false;
			btn_Separate.isEnabled = false;
			btn_Double.isEnabled = false;
			btn_KeepBet.isEnabled = false;
			btn_ClearBet.isEnabled = false;
			btn_StartGame.isEnabled = false;

			for (SetIndex_i = 0; SetIndex_i < 4; SetIndex_i++) {
				for (SetIndex_j = 0; SetIndex_j < 8; SetIndex_j++) {
					iPlayerPoker [SetIndex_i, SetIndex_j] = 0;
				}
			}
			for (SetIndex_i = 0; SetIndex_i < 8; SetIndex_i++) {
				iBankerPoker [SetIndex_i] = 0;
			}
			for (SetIndex_i = 0; SetIndex_i < 5; SetIndex_i++) {
				iNowGetPokerSum [SetIndex_i] = 0;
				iNowGetPokerNumberSum [SetIndex_i] = 0;
			}
			for (SetIndex_i = 0; SetIndex_i < 4; SetIndex_i++) {
				for (SetIndex_j = 0; SetIndex_j < 2; SetIndex_j++) {
					iPokerGroupBet [SetIndex_i, SetIndex_j] = 0;
				}
			}
			for (SetIndex_i = 0; SetIndex_i < 4; SetIndex_i++) {
				bInsuranceBet [SetIndex_i] = false;
				bDoublePoker [SetIndex_i] = false;
			}
			for (SetIndex_i = 0; SetIndex_i < 5; SetIndex_i++) {
				bIsOver21 [SetIndex_i] = false;
			}
			m_GameScene = GAME_SCENE.BetState;
		}
		#endregion

		#region Update_週期事件
		/// <summary>
		/// Runs one step per frame. Each scene either waits on a counter or flag or does one action
		/// and switches scene. Most action steps switch to IDLE first, so they run only once, and
		/// the next scene is then set by a network reply or an animation callback.
		/// </summary>
		private void Update ()
		{
			switch (m_GameScene) {
			case GAME_SCENE.IDLE:
				break;

			case GAME_SCENE.BetState:
				break;

			// Sends the bet only after flag 6 is set and the panel animation has finished.
			case GAME_SCENE.CheckBet:
				if (iGameStateFlag == 6) { 
					if (m_PanelMove.IsAnimOver ()) { 
						// Switching to IDLE before sending keeps the message from going out again
						// on the next frame.
						m_GameScene = GAME_SCENE.IDLE;
						// A single group sends message 20 with both stakes in thousands. For
						// example, normal 12000 and pair 3000 become {20, 12, 3}. The reply, type
						// 31, reaches RecvFirstGetCard.
						if (iSeparateSum == 1) {
							iGameStateFlag = 7;
							// Group 1 is registered as server index 1 here; Reset clears the list
							// before the next round.
							iServerSeparateIndex.Add (1);
							if (!m_bIsTestMode) {
								byte[] temp = null; 
								temp = new byte[]{20, (byte)(m_nTotalNormalBet / 1000), (byte)(m_nTotalPairBet / 1000)};
								GameNetworkMgr.Current.send (temp);
							} else {
								byte[] data = Game31TestModData.m_Instance.GetFirstStartGame ();
								RecvFirstGetCard (ref data);
							}
						} else if (iSeparateSum > 1) {
							iGameStateFlag = 7;
							if (!m_bIsTestMode) {
								byte[] temp = null; 
								temp = new byte[]{26, (byte)(iServerSeparateIndex [iNowPokerGroup - 1]), (byte)(m_nTotalPairBet / 1000)};
								GameNetworkMgr.Current.send (temp);
							} else {
								byte[] data = Game31TestModData.m_Instance.ToPairForGetNewCardGame ();
								RecvToPairForGetNewCard (ref data);
							}
						}
					}
				}
				break;

			// Waits for the panel to settle after cards arrive, then maps iGameFlag 1 to 5 onto
			// iGameStateFlag 10 to 14 for the animation step.
			case GAME_SCENE.SendCard_State1:
				if (iGameStateFlag == 9) {
					if (m_PanelMove.IsAnimOver ()) {
						if (iGameFlag == 1) {
							iGameStateFlag = 10;
							PlayerState [iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Normal (true);
						} else if (iGameFlag == 2) {
							iGameStateFlag = 11;
						} else if (iGameFlag == 3) {
							iGameStateFlag = 12;
							PlayerState [iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Normal (true);
						} else if (iGameFlag == 4) {
							iGameStateFlag = 13;
							PlayerState [iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Normal (true);
						} else if (iGameFlag == 5) {
							iGameStateFlag = 14;
							PlayerState [iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Normal (true);
						}
						m_GameScene = GAME_SCENE.SendCard_State2;
					}
				}
				break;

			// Starts exactly one card animation and goes IDLE. CardAnimOver_ALL then sets
			// WaitAnimTime, which either loops back here for another card or moves to
			// ReturnToIdle.
			case GAME_SCENE.SendCard_State2:
				if (iGameStateFlag == 10) {
					m_GameScene = GAME_SCENE.IDLE;
					// Counts the player cards shown. The first pass shows card 1 and the second
					// pass card 2, with the ace flag tracked from the capped ranks.
					iNowPokerSum++;
					if (iGameFlag == 1) {
						if (iNowPokerSum == 1) {
							if (Player_Card01 == 1) {
								HasAce_Player = true;
							}
							// The total is built from the capped ranks, so a 10 and a king both
							// add 10.
							iNowGetPokerNumberSum [iNowPokerGroup - 1] = Player_Card01;
							PlayerState [0].SetSendCardAnim (iNowPokerSum,
								iPlayerPoker [iNowPokerGroup - 1, iNowPokerSum - 1], 
								iNowGetPokerNumberSum [iNowPokerGroup - 1], 
								HasAce_Player, 
								false,
								false,
								iSeparateSum,
								iNowPokerGroup);
							Game31SoundMgr.m_Instance.PlaySound (4);
						} else if (iNowPokerSum == 2) {
							if (Player_Card02 == 1 && !HasAce_Player) {
								HasAce_Player = true;
							}
							iNowGetPokerNumberSum [iNowPokerGroup - 1] += Player_Card02;
							PlayerState [0].SetSendCardAnim (iNowPokerSum,
								iPlayerPoker [iNowPokerGroup - 1, iNowPokerSum - 1], 
								iNowGetPokerNumberSum [iNowPokerGroup - 1], 
								HasAce_Player,
								true,
								false,
								iSeparateSum,
								iNowPokerGroup);
							Game31SoundMgr.m_Instance.PlaySound (4);
						}
					}
				} else if (iGameStateFlag == 11) {
					if (iGameFlag == 2) {
						m_GameScene = GAME_SCENE.IDLE;
						iPokerNowCardNum_Banker++;

						// Example: code 41 gives 40 / 4 + 1 = 11, which is capped to 10.
						BankerGetOneCard = (iBankerPoker [iPokerNowCardNum_Banker - 1] - 1) / 4 + 1;
						if (BankerGetOneCard > 10) {
							BankerGetOneCard = 10;
						}
						if (BankerGetOneCard == 1) {
							HasAce_Banker = true;
						}
						iNowGetPokerNumberSum [4] += BankerGetOneCard;
						BankerState_m.SetSendCardAnim (iPokerNowCardNum_Banker, 
							iBankerPoker [iPokerNowCardNum_Banker - 1], 
							iNowGetPokerNumberSum [4], 
							HasAce_Banker, 
							true);
						Game31SoundMgr.m_Instance.PlaySound (3);
					}
				} else if (iGameStateFlag == 12) {
					if (iGameFlag == 3) {
						m_GameScene = GAME_SCENE.IDLE;

						iNowPokerSum++;
						PlayerState [iNowPokerGroup - 1].SetSendCardAnim (
							iNowPokerSum,
							iPlayerPoker [iNowPokerGroup - 1, iNowPokerSum - 1], 
							iNowGetPokerNumberSum [iNowPokerGroup - 1], 
							HasAce_Player,
							true,
							false,
							iSeparateSum,
							iNowPokerGroup);
						Game31SoundMgr.m_Instance.PlaySound (4);
					}
				} else if (iGameStateFlag == 13) {
					if (iGameFlag == 4) {
						m_GameScene = GAME_SCENE.IDLE;

						iNowPokerSum++;
						PlayerState [iNowPokerGroup - 1].SetSendCardAnim (
							iNowPokerSum,
							iPlayerPoker [iNowPokerGroup - 1, iNowPokerSum - 1], 
							iNowGetPokerNumberSum [iNowPokerGroup - 1],
							HasAce_Player, 
							true,
							true,
							iSeparateSum,
							iNowPokerGroup);	
						Game31SoundMgr.m_Instance.PlaySound (4);
					}
				} else if (iGameStateFlag == 14) {
					if (iGameFlag == 5) {
						m_GameScene = GAME_SCENE.IDLE;

						iNowPokerSum++;
						PlayerState [iNowPokerGroup - 1].SetSendCardAnim (
							iNowPokerSum,
							iPlayerPoker [iNowPokerGroup - 1, iNowPokerSum - 1], 
							iNowGetPokerNumberSum [iNowPokerGroup - 1],
							HasAce_Player, 
							true,
							false,
							iSeparateSum,
							iNowPokerGroup);
						Game31SoundMgr.m_Instance.PlaySound (4);
					}
				}
				break;

			// After each card animation it waits 20 frames, then picks the next card. The opening
			// deal runs player card 1, banker upcard, then player card 2.
			case GAME_SCENE.WaitAnimTime:
				m_nTimeCount++;
				// Flag 1 after the first player card hands over to the banker (flag 2). After the
				// second player card it goes to ReturnToIdle for the pair and natural checks.
				if (iGameFlag == 1) {
					if (m_nTimeCount >= 20) {
						m_nTimeCount = 0;
						if (iNowPokerSum == 1) {
							m_GameScene = GAME_SCENE.SendCard_State1;
							iGameFlag = 2;
							iGameStateFlag = 9;
						}
						if (iNowPokerSum == 2) {
							PlayerState [iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Normal (false, 3);
							m_GameScene = GAME_SCENE.ReturnToIdle;
						}
					}
				} else if (iGameFlag == 2) {
					if (m_nTimeCount >= 20) {
						m_nTimeCount = 0;
						if (iPokerNowCardNum_Banker == 1) {
							iGameFlag = 1;
							iGameStateFlag = 9;
							m_GameScene = GAME_SCENE.SendCard_State1;
						} else if (iPokerNowCardNum_Banker > 1 && iPokerNowCardNum_Banker < iNowGetPokerSum [4]) {
							iGameFlag = 2;
							iGameStateFlag = 9;
							m_GameScene = GAME_SCENE.SendCard_State1;
						} else if (iPokerNowCardNum_Banker == iNowGetPokerSum [4]) {
							m_GameScene = GAME_SCENE.ReturnToIdle;
						}
					}
				} else if (iGameFlag == 3 || iGameFlag == 4 || iGameFlag == 5) {
					if (m_nTimeCount >= 20) {
						m_nTimeCount = 0;
						PlayerState [iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Normal (false, 3);
						m_GameScene = GAME_SCENE.ReturnToIdle; 
					}
				}
				break;

			// Timed sequences keyed by iGameFlag. Each one waits the stated number of frames,
			// plays a sound or applies money, and sets the next id.
			case GAME_SCENE.WaitDelayTime:
				m_nTimeCount++;
				// Runs on the first frame after a split reply, rearranging cards so the new group
				// sits right after the splitting one. Later groups shift up one slot, the
				// splitting group's first card moves into the freed slot, and its second card
				// becomes its first. Example with three groups where group 1 splits: group 3 gets
				// group 2's card, group 2 gets group 1's first card, and group 1 keeps its second
				// card.
				if (iGameFlag == 32) {
					iGameFlag = 0;
					m_nTimeCount = 0; 
					m_GameScene = GAME_SCENE.IDLE;

					if (iSeparateSum == 2 && iNowPokerGroup == 1) {
						iServerSeparateIndex.Add (2);
						iPokerGroupBet [iNowPokerGroup, 0] = iPokerGroupBet [iNowPokerGroup - 1, 0];
						iPlayerPoker [iNowPokerGroup, 0] = iPlayerPoker [iNowPokerGroup - 1, 0];

						iPlayerPoker [iNowPokerGroup - 1, 0] = iPlayerPoker [iNowPokerGroup - 1, 1];
						iPlayerPoker [iNowPokerGroup - 1, 1] = 0;
						
						iNowGetPokerSum [iNowPokerGroup] = 1;
						iNowGetPokerSum [iNowPokerGroup - 1] = 1;
						// Each affected group now holds one card. Once SeperateAnimOver has been
						// called iSeparateSum times, the flow moves to WaitSeperateOver.
						PlayerState [0].SetSeperateAnim ();
					} else if (iSeparateSum == 3 && iNowPokerGroup == 1) {
						iServerSeparateIndex.Insert (1, 3);
						iPokerGroupBet [iNowPokerGroup + 1, 0] = iPokerGroupBet [iNowPokerGroup, 0];
						iPlayerPoker [iNowPokerGroup + 1, 0] = iPlayerPoker [iNowPokerGroup, 0];

						iPlayerPoker [iNowPokerGroup, 0] = iPlayerPoker [iNowPokerGroup - 1, 0];
						iPlayerPoker [iNowPokerGroup - 1, 0] = iPlayerPoker [iNowPokerGroup - 1, 1];
						iPlayerPoker [iNowPokerGroup - 1, 1] = 0;

						iNowGetPokerSum [iNowPokerGroup + 1] = 1;
						iNowGetPokerSum [iNowPokerGroup] = 1;
						iNowGetPokerSum [iNowPokerGroup - 1] = 1;
						PlayerState [0].SetSeperateAnim ();
					}
					else if (iSeparateSum == 3 && iNowPokerGroup == 2) {
						iServerSeparateIndex.Add (3);
						iPokerGroupBet [iNowPokerGroup, 0] = iPokerGroupBet [iNowPokerGroup - 1, 0];
						iPlayerPoker [iNowPokerGroup, 0] = iPlayerPoker [iNowPokerGroup - 1, 0];

						iPlayerPoker [iNowPokerGroup - 1, 0] = iPlayerPoker [iNowPokerGroup - 1, 1];
						iPlayerPoker [iNowPokerGroup - 1, 1] = 0;

						iNowGetPokerSum [iNowPokerGroup] = 1;
						iNowGetPokerSum [iNowPokerGroup - 1] = 1;
						PlayerState [1].SetSeperateAnim ();
					}
					else if (iSeparateSum == 4 && iNowPokerGroup == 1) {
						iServerSeparateIndex.Insert (1, 4);
						iPokerGroupBet [iNowPokerGroup + 2, 0] = iPokerGroupBet [iNowPokerGroup + 1, 0];
						iPlayerPoker [iNowPokerGroup + 2, 0] = iPlayerPoker [iNowPokerGroup + 1, 0];

						iPokerGroupBet [iNowPokerGroup + 1, 0] = iPokerGroupBet [iNowPokerGroup, 0];
						iPlayerPoker [iNowPokerGroup + 1, 0] = iPlayerPoker [iNowPokerGroup, 0];

						iPlayerPoker [iNowPokerGroup, 0] = iPlayerPoker [iNowPokerGroup - 1, 0];
						iPlayerPoker [iNowPokerGroup - 1, 0] = iPlayerPoker [iNowPokerGroup - 1, 1];
						iPlayerPoker [iNowPokerGroup - 1, 1] = 0;

						iNowGetPokerSum [iNowPokerGroup + 2] = 1;
						iNowGetPokerSum [iNowPokerGroup + 1] = 1;
						iNowGetPokerSum [iNowPokerGroup] = 1;
						iNowGetPokerSum [iNowPokerGroup - 1] = 1;
						PlayerState [0].SetSeperateAnim ();
					}
					else if (iSeparateSum == 4 && iNowPokerGroup == 2) {
						iServerSeparateIndex.Insert (2, 4);
						iPokerGroupBet [iNowPokerGroup + 1, 0] = iPokerGroupBet [iNowPokerGroup, 0];
						iPlayerPoker [iNowPokerGroup + 1, 0] = iPlayerPoker [iNowPokerGroup, 0];

						iPlayerPoker [iNowPokerGroup, 0] = iPlayerPoker [iNowPokerGroup - 1, 0];
						iPlayerPoker [iNowPokerGroup - 1, 0] = iPlayerPoker [iNowPokerGroup - 1, 1];
						iPlayerPoker [iNowPokerGroup - 1, 1] = 0;

						iNowGetPokerSum [iNowPokerGroup + 1] = 1;
						iNowGetPokerSum [iNowPokerGroup] = 1;
						iNowGetPokerSum [iNowPokerGroup - 1] = 1;
						PlayerState [1].SetSeperateAnim ();
					}
					else if (iSeparateSum == 4 && iNowPokerGroup == 3) {
						iServerSeparateIndex.Add (4);
						iPokerGroupBet [iNowPokerGroup, 0] = iPokerGroupBet [iNowPokerGroup - 1, 0];
						iPlayerPoker [iNowPokerGroup, 0] = iPlayerPoker [iNowPokerGroup - 1, 0];

						iPlayerPoker [iNowPokerGroup - 1, 0] = iPlayerPoker [iNowPokerGroup - 1, 1];
						iPlayerPoker [iNowPokerGroup - 1, 1] = 0;

						iNowGetPokerSum [iNowPokerGroup] = 1;
						iNowGetPokerSum [iNowPokerGroup - 1] = 1;
						PlayerState [2].SetSeperateAnim ();
					}
				} else if (iGameFlag == 34) {
					if (m_nTimeCount >= 2) {
						iGameFlag = 341;
						m_nTimeCount = 0; 
						Game31SoundMgr.m_Instance.PlaySound (48);
					}
				} else if (iGameFlag == 341) {
					if (m_nTimeCount >= 14) {
						iGameFlag = 342;
						m_nTimeCount = 0;
						m_nTotalWin += iPokerGroupBet [iNowPokerGroup - 1, 1] * 12;
						PlayerState [0].WinShowBet_Pair ();
						m_GameControl.scoreValue = m_nTotalWin;
					}
				} else if (iGameFlag == 342) {
					if (m_nTimeCount >= 28) {
						iGameFlag = 1; 
						m_nTimeCount = 0; 
						m_GameScene = GAME_SCENE.IDLE;
						CheckFirstGetTwoCardsState ();
					}
				}

				else if (iGameFlag == 35) {
					if (m_nTimeCount >= 2) {
						iGameFlag = 351;
						m_nTimeCount = 0; 
						Game31SoundMgr.m_Instance.PlaySound (48);
					}
				} else if (iGameFlag == 351) {
					if (m_nTimeCount >= 14) {
						iGameFlag = 352;
						m_nTimeCount = 0;
						m_nTotalWin += m_nTotalPairBet * 12;
						PlayerState [iNowPokerGroup - 1].WinShowBet_Pair ();
						m_GameControl.scoreValue = m_nTotalWin;
					}
				} else if (iGameFlag == 352) {
					if (m_nTimeCount >= 14) {
						iGameFlag = 5; 
						m_nTimeCount = 0; 
						m_GameScene = GAME_SCENE.IDLE;
						CheckAfterBetPairState ();
					}
				}

				else if (iGameFlag == 36) {
					if (m_nTimeCount >= 2) {
						iGameFlag = 361;
						m_nTimeCount = 0; 
						Game31SoundMgr.m_Instance.PlaySound (47);
					}
				} else if (iGameFlag == 361) {
					if (m_nTimeCount >= 30) {
						switch (iNowGetPokerNumberSum [4]) {			
						default:
							Game31SoundMgr.m_Instance.PlaySound (25);
							break;
						case 2:
							Game31SoundMgr.m_Instance.PlaySound (26);
							break;
						case 3:
							Game31SoundMgr.m_Instance.PlaySound (27);
							break;
						case 4:
							Game31SoundMgr.m_Instance.PlaySound (28);
							break;
						case 5:
							Game31SoundMgr.m_Instance.PlaySound (29);
							break;
						case 6:
							Game31SoundMgr.m_Instance.PlaySound (30);
							break;
						case 7:
							Game31SoundMgr.m_Instance.PlaySound (31);
							break;
						case 8:
							Game31SoundMgr.m_Instance.PlaySound (32);
							break;
						case 9:
							Game31SoundMgr.m_Instance.PlaySound (33);
							break;
						case 10:
							Game31SoundMgr.m_Instance.PlaySound (34);
							break;
						case 11:
							Game31SoundMgr.m_Instance.PlaySound (35);
							break;
						case 12:
							Game31SoundMgr.m_Instance.PlaySound (36);
							break;
						case 13:
							Game31SoundMgr.m_Instance.PlaySound (37);
							break;
						case 14:
							Game31SoundMgr.m_Instance.PlaySound (38);
							break;
						case 15:
							Game31SoundMgr.m_Instance.PlaySound (39);
							break;
						case 16:
							Game31SoundMgr.m_Instance.PlaySound (40);
							break;
						case 17:
							Game31SoundMgr.m_Instance.PlaySound (41);
							break;
						case 18:
							Game31SoundMgr.m_Instance.PlaySound (42);
							break;
						case 19:
							Game31SoundMgr.m_Instance.PlaySound (43);
							break;
						case 20:
							Game31SoundMgr.m_Instance.PlaySound (44);
							break;
						case 21:
							if (iNowGetPokerSum [4] == 2) {
								Game31SoundMgr.m_Instance.PlaySound (24);
							} else {
								Game31SoundMgr.m_Instance.PlaySound (45);
							}
							break;
					} 
						iGameFlag = 362;
						m_nTimeCount = 0; 
					}
				} else if (iGameFlag == 362) {
					if (m_nTimeCount >= 6) {
						iGameFlag = 37;
						m_nTimeCount = 0;
					}
				} else if (iGameFlag == 37) {
					if (m_nTimeCount >= 14) {
						iGameFlag = 0;
						m_nTimeCount = 0; 
						m_GameScene = GAME_SCENE.CheckGroupWinState;
					}
				}

				else if (iGameFlag == 371) {
					if (m_nTimeCount >= 15) {
						iGameFlag = 38;
						m_nTimeCount = 0; 
						PlayerState [iNowPokerGroup - 1].ActiveBetMoney_Normal (false);
						PlayerState [iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Normal (true, 1);
						iGameStateFlag = 17;
					}
				} else if (iGameFlag == 38) {
					if (m_nTimeCount >= 5) {
						Game31SoundMgr.m_Instance.PlaySound (46);
						if (!bCapitulate) {
							iGameFlag = 39;
						} else {
							iGameFlag = 40;
						}
						m_nTimeCount = 0;
					}
				} else if (iGameFlag == 39) {
					if (m_nTimeCount >= 30) {
						iGameFlag = 392;
						m_nTimeCount = 0; 
						switch (iNowGetPokerNumberSum [iNowPokerGroup - 1]) {			
						default:
							Game31SoundMgr.m_Instance.PlaySound (25);
							break;
						case 2:
							Game31SoundMgr.m_Instance.PlaySound (26);
							break;
						case 3:
							Game31SoundMgr.m_Instance.PlaySound (27);
							break;
						case 4:
							Game31SoundMgr.m_Instance.PlaySound (28);
							break;
						case 5:
							Game31SoundMgr.m_Instance.PlaySound (29);
							break;
						case 6:
							Game31SoundMgr.m_Instance.PlaySound (30);
							break;
						case 7:
							Game31SoundMgr.m_Instance.PlaySound (31);
							break;
						case 8:
							Game31SoundMgr.m_Instance.PlaySound (32);
							break;
						case 9:
							Game31SoundMgr.m_Instance.PlaySound (33);
							break;
						case 10:
							Game31SoundMgr.m_Instance.PlaySound (34);
							break;
						case 11:
							Game31SoundMgr.m_Instance.PlaySound (35);
							break;
						case 12:
							Game31SoundMgr.m_Instance.PlaySound (36);
							break;
						case 13:
							Game31SoundMgr.m_Instance.PlaySound (37);
							break;
						case 14:
							Game31SoundMgr.m_Instance.PlaySound (38);
							break;
						case 15:
							Game31SoundMgr.m_Instance.PlaySound (39);
							break;
						case 16:
							Game31SoundMgr.m_Instance.PlaySound (40);
							break;
						case 17:
							Game31SoundMgr.m_Instance.PlaySound (41);
							break;
						case 18:
							Game31SoundMgr.m_Instance.PlaySound (42);
							break;
						case 19:
							Game31SoundMgr.m_Instance.PlaySound (43);
							break;
						case 20:
							Game31SoundMgr.m_Instance.PlaySound (44);
							break;
						case 21:
							if (iSeparateSum == 1 && iNowGetPokerSum [iNowPokerGroup - 1] == 2) {
								Game31SoundMgr.m_Instance.PlaySound (24);
							} else {
								Game31SoundMgr.m_Instance.PlaySound (45);
							}
							break;
					}
					}
				} else if (iGameFlag == 392) {
					if (m_nTimeCount >= 30) {
						iGameFlag = 0;
						m_nTimeCount = 0; 
						m_GameScene = GAME_SCENE.IDLE;
						CheckWinOrLose ();
					}
				} else if (iGameFlag == 40) {
					if (m_nTimeCount >= 30) {
						iGameFlag = 402;
						m_nTimeCount = 0; 
						Game31SoundMgr.m_Instance.PlaySound (23);
					}
				} else if (iGameFlag == 402) {
					if (m_nTimeCount >= 30) {
						iGameFlag = 41;
						m_nTimeCount = 0; 
						m_nTotalWin += iPokerGroupBet [iNowPokerGroup - 1, 0] / 2;
						m_GameControl.scoreValue = m_nTotalWin;
						PlayerState [0].Capitulate_Normal ();
						PlayerState [0].SetFinalState (4);
					}
				} else if (iGameFlag == 41) {
					if (m_nTimeCount >= 25) {
						iGameFlag = 42;
						m_nTimeCount = 0; 
						PlayerState [iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Normal (false, 1);
						if (iGameWinState == 1) {
							Game31SoundMgr.m_Instance.PlaySound (20);
						} else if (iGameWinState == 2) {
							Game31SoundMgr.m_Instance.PlaySound (21);
						} else if (iGameWinState == 3) {
							Game31SoundMgr.m_Instance.PlaySound (22);
						}
					}
				} else if (iGameFlag == 42) {
					if (m_nTimeCount >= 2) {
						iGameFlag = 0;
						m_nTimeCount = 0;
						iGameWinState = 0;
						m_GameScene = GAME_SCENE.ShowChipsAnim;
					}
				} else if (iGameFlag == 43) {
					if (m_nTimeCount >= 2) {
						m_nTimeCount = 0; 
						Game31SoundMgr.m_Instance.PlaySound (19);
						iGameFlag = 1;
						m_GameScene = GAME_SCENE.AskInsurrance;
					}
				} else if (iGameFlag == 433) {
					if (m_nTimeCount >= 14) {
						m_nTimeCount = 0;
					}
				} else if (iGameFlag == 44) {
					if (m_nTimeCount >= 2) {
						m_nTimeCount = 0; 
						Game31SoundMgr.m_Instance.PlaySound (18);
						iGameFlag = 0;
						m_GameScene = GAME_SCENE.AskBetPair;
					}
				} else if (iGameFlag == 45) {
					if (m_nTimeCount >= 2) {
						m_nTimeCount = 0; 
						Game31SoundMgr.m_Instance.PlaySound (17);
						iGameFlag = 1;
						m_GameScene = GAME_SCENE.AskSameMoney;
					}
				}  else if (iGameFlag == 46) {
					if (iGameWinState != 0) {
						if (m_nTimeCount >= 120) {
							iGameFlag = 461;
							m_nTimeCount = 0; 
							if (iGameWinState == 4) {
								Game31SoundMgr.m_Instance.PlaySound (15);
							} else if (iGameWinState == 5) {
								Game31SoundMgr.m_Instance.PlaySound (16);
							}
						}
					} else {
						if (m_nTimeCount >= 5) {
							iGameFlag = 0;
							m_nTimeCount = 0; 
							m_GameScene = GAME_SCENE.IDLE;
							Stop ();
						}
					}
				} else if (iGameFlag == 461) {
					if (m_nTimeCount >= 110) {
						iGameFlag = 0;
						m_nTimeCount = 0; 
						iGameWinState = 0;
						m_GameScene = GAME_SCENE.IDLE;
						m_GameControl.scoreValue = m_nTotalWin;
						Stop ();
					}
				} else if (iGameFlag == 47) {
					if (m_nTimeCount >= 15) {
						iGameFlag = 3;
						m_nTimeCount = 0; 
						m_GameScene = GAME_SCENE.IDLE;
						Stop ();
					}
				} else if (iGameFlag == 9999) {
					if (m_nTimeCount >= 900) {
						iGameFlag = 0;
						m_nTimeCount = 0; 
						m_GameScene = GAME_SCENE.IDLE;
						BankerState_m.ShowCardNum (false);
						BankerState_m.SetCoverAllCards ();
						for (SetIndex_i = 0; SetIndex_i <iSeparateSum; SetIndex_i++) {
							PlayerState [SetIndex_i].CoverCards ();
						}
					}
				}
				break;

			// Runs after the last card of a deal sequence. Flag 1 settles the pair bet on the
			// opening two cards. Flag 2 settles the banker's cards and insurance. Flags 3 to 5 go
			// on to the player's next choice.
			case GAME_SCENE.ReturnToIdle:
				if (iGameFlag == 1) {
					if (m_nTotalPairBet != 0) { 
						// Both rank checks must match. The first compares capped ranks and the
						// second raw ranks, so a 10 and a king (codes 37 and 49, raw ranks 10 and
						// 13) do not win the pair bet.
						if (Player_Card01 == Player_Card02) {
							if (((iPlayerPoker [0, 0] - 1) / 4 + 1) == ((iPlayerPoker [0, 1] - 1) / 4 + 1)) {
								iGameFlag = 34;
								Game31SoundMgr.m_Instance.PlaySound (12);
								m_GameScene = GAME_SCENE.WaitDelayTime;
							} else {
								PlayerState [0].BetTotalShow_Pair (0); 
								PlayerState [0].SetPairChipsAnim (false);
								CheckFirstGetTwoCardsState ();
							}
						} else {
							PlayerState [0].BetTotalShow_Pair (0); 
							PlayerState [0].SetPairChipsAnim (false);
							CheckFirstGetTwoCardsState ();
						}
					} else {
						CheckFirstGetTwoCardsState ();
					} 
				} else if (iGameFlag == 2) {
					// Banker natural: an ace and a ten-value card as exactly two cards make 11,
					// which becomes 21. Insurance then pays one and a half times the normal stake,
					// so a 10000 bet adds 15000.
					if (HasAce_Banker && iNowGetPokerNumberSum [4] == 11 && iNowGetPokerSum [4] == 2) {
						iNowGetPokerNumberSum [4] += 10;
						if (bInsuranceBet [0]) {
							m_nTotalWin += iPokerGroupBet [iNowPokerGroup - 1, 0] + iPokerGroupBet [iNowPokerGroup - 1, 0] / 2;
							m_GameControl.scoreValue = m_nTotalWin;
							PlayerState [0].Win_Insurrance ();
							PlayerState [0].SetInsurranceChipsAnim (true);
						}
					} else {
						if (iNowGetPokerNumberSum [4] > 21) {
							bIsOver21 [4] = true;

							if (bInsuranceBet [0]) {
								PlayerState [0].SetInsurranceChipsAnim (false);
							}
						} else {
							// For a banker total of 11 or less with an ace, the ace counts as 11.
							// For example, ace and 6 make 7, which becomes 17.
							if (HasAce_Banker && iNowGetPokerNumberSum [4] <= 11 && iNowGetPokerSum [4] >= 2) {
								iNowGetPokerNumberSum [4] += 10;
							}
							if (bInsuranceBet [0]) {
								PlayerState [0].SetInsurranceChipsAnim (false);
							}
						}
					}
					BankerState_m.SetCardNum (iNowGetPokerNumberSum [4]);

					// Settlement always starts again from group 1, which ShowChipsAnim then steps
					// through.
					if (iSeparateSum > 1) {
						iNowPokerGroup = 1;
					}
					iGameStateFlag = 16;
					iGameFlag = 36;
					m_GameScene = GAME_SCENE.WaitDelayTime;
				} else if (iGameFlag == 3) {
					m_GameScene = GAME_SCENE.AskNextstep;
				} else if (iGameFlag == 4) {
					m_GameScene = GAME_SCENE.AskNextstep;
				} else if (iGameFlag == 5) {
					m_GameScene = GAME_SCENE.AskNextstep;
				}
				break;

			// Decides what the player may do next after each card.
			case GAME_SCENE.AskNextstep:
				if (iGameFlag == 1) {
					m_GameScene = GAME_SCENE.IDLE;
					FirstcheckCard ();
				} else if (iGameFlag == 3) {
					m_GameScene = GAME_SCENE.IDLE;

					// Over 21: the group is flagged busted and its normal chips animate away. No
					// Stop happens here.
					if (iNowGetPokerNumberSum [iNowPokerGroup - 1] > 21) {
						bIsOver21 [iNowPokerGroup - 1] = true;
						Game31SoundMgr.m_Instance.PlaySound (14);
						PlayerState [iNowPokerGroup - 1].ShowWinState (true, 2, " ");
						PlayerState [iNowPokerGroup - 1].SetNormalChipsOver21Anim ();
					} else if (iNowGetPokerNumberSum [iNowPokerGroup - 1] == 21) {
						if (iNowGetPokerSum [iNowPokerGroup - 1] == 3) {
							// Suited 6-7-8 on exactly three cards, in that order, using code % 4
							// as suit. For example, codes 21, 25 and 29 all give % 4 = 1 and ranks
							// 6, 7 and 8, so the bonus is won.
							if (iPlayerPoker [iNowPokerGroup - 1, 0] % 4 == iPlayerPoker [iNowPokerGroup - 1, 1] % 4) {
								if (iPlayerPoker [iNowPokerGroup - 1, 1] % 4 == iPlayerPoker [iNowPokerGroup - 1, 2] % 4) {
									if ((((iPlayerPoker [iNowPokerGroup - 1, 0] - 1) / 4 + 1) == 6) && (((iPlayerPoker [iNowPokerGroup - 1, 1] - 1) / 4 + 1) == 7) && (((iPlayerPoker [iNowPokerGroup - 1, 2] - 1) / 4 + 1) == 8)) {
										m_nTotalWin += iStraightFlushBonusMoney;
										Game31SoundMgr.m_Instance.PlaySound (13);
										iGameWinState = 4;
										PlayerState [iNowPokerGroup - 1].ShowWinState (true, 6, " "); 
									}
								}
							}
						}
						if (iNowGetPokerSum [iNowPokerGroup - 1] == 3) {
							// Three sevens on exactly three cards, of any suit. Uncapped ranks are
							// used, so only real sevens count.
							if ((((iPlayerPoker [iNowPokerGroup - 1, 0] - 1) / 4 + 1) == 7) && (((iPlayerPoker [iNowPokerGroup - 1, 1] - 1) / 4 + 1) == 7) && (((iPlayerPoker [iNowPokerGroup - 1, 2] - 1) / 4 + 1) == 7)) { 
								m_nTotalWin += i777BonusMoney;
								Game31SoundMgr.m_Instance.PlaySound (13);
								iGameWinState = 5;
								PlayerState [iNowPokerGroup - 1].ShowWinState (true, 5, " "); 
							}
						}

						// Any hand that reaches 21 stands on its own after the flag 46 delay.
						iGameFlag = 46;
						m_GameScene = GAME_SCENE.WaitDelayTime;
					} else {
						// The total is under 21 here, so only the card count decides. Hit and
						// stand are offered until the eighth card, and an eighth card forces Stop.
						if (iNowGetPokerNumberSum [iNowPokerGroup - 1] < 21 && iNowPokerSum < 8) {
							NextStepBtn.SetActive (true);
							btn_Capitulate.isEnabled = false;
							btn_GetOne.isEnabled = true;
							btn_Stop.isEnabled = true;
							btn_Separate.isEnabled = false;
							btn_Double.isEnabled = false;
						} else if (iNowGetPokerNumberSum [iNowPokerGroup - 1] < 21 && iNowPokerSum == 8) {
							Stop ();
						}
					}
				} else if (iGameFlag == 4) {
					m_GameScene = GAME_SCENE.IDLE;
					if (iNowGetPokerSum [iNowPokerGroup - 1] == 3) {
						if (iPlayerPoker [iNowPokerGroup - 1, 0] % 4 == iPlayerPoker [iNowPokerGroup - 1, 1] % 4) {
							if (iPlayerPoker [iNowPokerGroup - 1, 1] % 4 == iPlayerPoker [iNowPokerGroup - 1, 2] % 4) {
								if ((((iPlayerPoker [iNowPokerGroup - 1, 0] - 1) / 4 + 1) == 6) && (((iPlayerPoker [iNowPokerGroup - 1, 1] - 1) / 4 + 1) == 7) && (((iPlayerPoker [iNowPokerGroup - 1, 2] - 1) / 4 + 1) == 8)) {
									m_nTotalWin += iStraightFlushBonusMoney;
									Game31SoundMgr.m_Instance.PlaySound (13);
									iGameWinState = 4;
									PlayerState [iNowPokerGroup - 1].ShowWinState (true, 6, " ");
								}
							}
						}
					}
					if (iNowGetPokerSum [iNowPokerGroup - 1] == 3) {
						if ((((iPlayerPoker [iNowPokerGroup - 1, 0] - 1) / 4 + 1) == 7) && (((iPlayerPoker [iNowPokerGroup - 1, 1] - 1) / 4 + 1) == 7) && (((iPlayerPoker [iNowPokerGroup - 1, 2] - 1) / 4 + 1) == 7)) { 
							m_nTotalWin += i777BonusMoney;
							Game31SoundMgr.m_Instance.PlaySound (13);
							iGameWinState = 5;
							PlayerState [iNowPokerGroup - 1].ShowWinState (true, 5, " ");
						}
					}
					iGameFlag = 46;
					m_GameScene = GAME_SCENE.WaitDelayTime;
				} else if (iGameFlag == 5) {
					m_GameScene = GAME_SCENE.IDLE;
					if (m_nTotalPairBet != 0) {
						if (((iPlayerPoker [iNowPokerGroup - 1, iNowPokerSum - 2] - 1) / 4 + 1) == ((iPlayerPoker [iNowPokerGroup - 1, iNowPokerSum - 1] - 1) / 4 + 1)) {
							iGameFlag = 35;
							Game31SoundMgr.m_Instance.PlaySound (12);
							m_GameScene = GAME_SCENE.WaitDelayTime;
						} else {
							PlayerState [iNowPokerGroup - 1].BetTotalShow_Pair (0); 
							PlayerState [iNowPokerGroup - 1].SetPairChipsAnim (false);
							CheckAfterBetPairState ();
						}
					} else {
						CheckAfterBetPairState ();
					} 
				}
				break;

			// The three prompt scenes only show the box. OnButtonClick handles the answer by
			// reading the sprite name set here.
			case GAME_SCENE.AskInsurrance:
				m_GameScene = GAME_SCENE.IDLE;
				MessageBox.SetActive (true);
				MessageLabel.spriteName = "word_1";
				MessageLabel.MakePixelPerfect ();
				break;

			case GAME_SCENE.AskBetPair:
				m_GameScene = GAME_SCENE.IDLE;
				MessageBox.SetActive (true);
				MessageLabel.spriteName = "word_2";
				MessageLabel.MakePixelPerfect ();
				break;

			case GAME_SCENE.AskSameMoney:
				m_GameScene = GAME_SCENE.IDLE;
				MessageBox.SetActive (true);
				MessageLabel.spriteName = "word_3";
				MessageLabel.MakePixelPerfect ();
				break;

			// All split animations finished. The active group is highlighted and the pair-bet
			// prompt is scheduled.
			case GAME_SCENE.WaitSeperateOver: 
				PlayerState [iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Normal (true, 2);
				PlayerState [iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Pair (true);
				iGameFlag = 44;
				m_GameScene = GAME_SCENE.WaitDelayTime;
				break;

			case GAME_SCENE.CheckGroupWinState:
				iGameFlag = 371;
				m_GameScene = GAME_SCENE.WaitDelayTime;
				break;

			// After 20 frames: with one group, start its chip payout animation. With more groups
			// still to settle, advance iNowPokerGroup and settle the next one. After the last
			// group, animate every group.
			case GAME_SCENE.ShowChipsAnim:
				m_nTimeCount++;
				if (m_nTimeCount == 20) {
					m_nTimeCount = 0; 
					iGameStateFlag = 18;
					if (iSeparateSum == 1 && iNowPokerGroup == 1) {
						m_GameScene = GAME_SCENE.IDLE;
						if (!bIsOver21 [0]) {
							PlayerState [0].SetAllChipsAnimStart ();
						} else {
							// A busted group has no chips to move, so ChipAnimOver(1) is called
							// directly and AnimOverCount can still reach iSeparateSum.
							ChipAnimOver (1);
						}
					} else if (iNowPokerGroup < iSeparateSum) {
						iNowPokerGroup++;
						m_GameScene = GAME_SCENE.CheckGroupWinState;
					} else { 
						m_GameScene = GAME_SCENE.IDLE;
						for (SetIndex_i = 0; SetIndex_i < iSeparateSum; SetIndex_i++) {
							if (!bIsOver21 [SetIndex_i]) {
								PlayerState [SetIndex_i].SetAllChipsAnimStart ();
							} else {
								ChipAnimOver (1);
							}
						}
					}
				}
				break;

			// At frame 20 all cards start animating back. The counter keeps running, and at frame
			// 41 the round completes.
			case GAME_SCENE.ReCoverCards:
				m_nTimeCount++;
				if (m_nTimeCount == 20) {
					BankerState_m.ShowCardNum (false);
					BankerState_m.SetRecoverCardAnim();
					Game31SoundMgr.m_Instance.PlaySound (11);
					for (SetIndex_i = 0; SetIndex_i < iSeparateSum; SetIndex_i++) {
						PlayerState [SetIndex_i].SetCardRecoverAnim(iSeparateSum);
					}
					Game31SoundMgr.m_Instance.PlaySound (11);
				}
				else if(m_nTimeCount > 40){
					m_nTimeCount = 0; 
					m_GameScene = GAME_SCENE.COMPLETE;
				}
				break;

			// After 10 frames the table returns to betting: the bet zones and the last chip choice
			// are restored, the exit button is enabled, and Reset clears the round.
			case GAME_SCENE.COMPLETE:
				m_nTimeCount++;
				if (m_nTimeCount >= 10) { 
					PlayerState[0].SetBtnBetZoneActive_Normal (true);
					PlayerState[0].SetBtnBetZoneActive_Pair (true);
					PlayerState[0].SetBtnBetZoneEffectActive_Normal (true);
					PlayerState[0].SetBtnBetZoneEffectActive_Pair (true);
					m_CursorSprite.spriteName = m_TempSpriteName;
					m_GameControl.setBtnExitEnabled (true);
					Reset ();
					m_PanelMove.SetStartMove (4);
					if (isFirstIntoGame) {
						isFirstIntoGame = false;
					}
					m_GameScene = GAME_SCENE.BetState;
				}
				break;
			}
		}
		#endregion

		#region CHECK分數是否正常
		/// <summary>
		/// Runs each time the score counter finishes. Outside test mode, if the local balance
		/// disagrees with the lobby, the lobby is overwritten with the server's value from the last
		/// reply. It then hides the banker total and covers the cards of every group in play.
		/// </summary>
		private void runScoreStop ()
		{
			if (!m_bIsTestMode) {
				if (m_nTotalMoney == Lobby.BasicInfo.Money) {
					if (DebugMode)
						Debug.Log ("金額正確，Very GOOD!!!!!!!!=============================>明顯記號");
				} else {
					if (DebugMode)
						Debug.Log ("金額錯了啦，小廢物!!!!!!!!=============================>嚴重明顯記號");
					if (!m_bIsTestMode) {
						Lobby.BasicInfo.Money = m_nTotalMoney;
					}
				}
			} else {
				if (DebugMode)
					Debug.Log ("測試模式 不做最後確認分數!!!!!!!!=============================>明顯記號");
			}

			BankerState_m.ShowCardNum (false);
			BankerState_m.SetCoverAllCards ();
			for (SetIndex_i = 0; SetIndex_i < iSeparateSum; SetIndex_i++) {
				PlayerState [SetIndex_i].CoverCards ();
			}
		}
		#endregion

		#region 牌桌動畫事件
		/// <summary>
		/// Called once per group when its cards are covered. On the last call it records OneRecord
		/// in the history and starts collecting the cards.
		/// </summary>
		public void AllGroupCoverCards () {
			AnimOverCount++;
			if (AnimOverCount == iSeparateSum) {
				AnimOverCount = 0;
				RecordView.AddRecord (OneRecord);
				m_GameScene = GAME_SCENE.ReCoverCards;
			}
		}

		/// <summary>
		/// Resets the counter so the 20-frame pause before the next card starts fresh.
		/// </summary>
		public void CardAnimOver_ALL () {
			m_GameScene = GAME_SCENE.WaitAnimTime;
			m_nTimeCount = 0;
		}

		/// <summary>
		/// State 1 is called once per group after its chips move. The last call runs the score
		/// display, flashing when anything was won. State 2 schedules a stand via flag 47.
		/// </summary>
		public void ChipAnimOver (int State = 1) {
			if (State == 1) { 
				AnimOverCount++;
				if (AnimOverCount == iSeparateSum) {
					AnimOverCount = 0;
					if (m_nTotalWin != 0) {
						m_GameControl.RunScoreAfterFlash (false);
					} else {
						m_GameControl.RunScore (true);
					}
				}
			} else if (State == 2) {
				iGameFlag = 47;
				m_GameScene = GAME_SCENE.WaitDelayTime;
			}
		}
		#endregion

		#region Game31_State狀態方法 
		/// <summary>
		/// Runs after the opening pair check. With a banker upcard of rank 1, an ace plus ten-value
		/// pair is shown as 21 and the insurance prompt follows either way. With any other upcard,
		/// ace plus ten shows 21 and goes straight to FirstcheckCard; any other hand shows its
		/// total and waits for the player's first choice.
		/// </summary>
		private void CheckFirstGetTwoCardsState () {
			if (BankerGetOneCard == 1) { 
				if (Player_Card01 == 1 && Player_Card02 == 10 || Player_Card01 == 10 && Player_Card02 == 1) {
					// Ranks 1 and 10 total 11, and counting the ace as 11 gives 21.
					iNowGetPokerNumberSum [iNowPokerGroup - 1] += 10;
					PlayerState [0].CardNumShow (iNowGetPokerNumberSum [iNowPokerGroup - 1], false, true);
					PlayerState [0].ShowWinState (true, 4, " ");
					Game31SoundMgr.m_Instance.PlaySound (10);
				} else {
					PlayerState [0].CardNumShow (iNowGetPokerNumberSum [iNowPokerGroup - 1], HasAce_Player, true); 
				}
				iGameFlag = 43;
				m_GameScene = GAME_SCENE.WaitDelayTime;
			} else {
				if (BankerGetOneCard != 1) {
					if (Player_Card01 == 1 && Player_Card02 == 10 || Player_Card01 == 10 && Player_Card02 == 1) {
						iNowGetPokerNumberSum [iNowPokerGroup - 1] += 10;
						PlayerState [0].CardNumShow (iNowGetPokerNumberSum [iNowPokerGroup - 1], false, true);
						PlayerState [0].ShowWinState (true, 4, " ");
						Game31SoundMgr.m_Instance.PlaySound (10);
						m_GameScene = GAME_SCENE.IDLE;
						FirstcheckCard ();
						return;
					}
				}
				PlayerState [0].CardNumShow (iNowGetPokerNumberSum [iNowPokerGroup - 1], HasAce_Player, true);

				iGameFlag = 1;
				m_GameScene = GAME_SCENE.AskNextstep;
			}
		}

		/// <summary>
		/// Runs after a split group gets its second card. Subtracting the new card's rank from the
		/// total gives the earlier card's rank. If that is 1 (a split ace), the ace counts as 11
		/// and the group stands at once. For example, ace then 6: 7 - 6 = 1, so the total becomes
		/// 17 and Stop runs.
		/// </summary>
		private void CheckAfterBetPairState () {
			if (iNowGetPokerNumberSum [iNowPokerGroup - 1] - GetNewOne == 1) {
				iNowGetPokerNumberSum [iNowPokerGroup - 1] += 10;
				Stop ();
			} else {
				bool ifAce11 = false;
				// An earlier ten-value card plus a new ace is also 21 and stands automatically.
				if (iNowGetPokerNumberSum [iNowPokerGroup - 1] - GetNewOne == 1 && GetNewOne == 10 
					||	iNowGetPokerNumberSum [iNowPokerGroup - 1] - GetNewOne == 10 && GetNewOne == 1) {
					iNowGetPokerNumberSum [iNowPokerGroup - 1] += 10;
					Stop ();
					ifAce11 = true;
				}
				if (iNowGetPokerNumberSum [iNowPokerGroup - 1] < 21 && !ifAce11) {
					NextStepBtn.SetActive (true);
					btn_Capitulate.isEnabled = false;
					btn_GetOne.isEnabled = true;
					btn_Stop.isEnabled = true;
					// Split is offered when both cards have the same capped rank and fewer than
					// four groups exist. For example, 4 then 4: 8 - 4 = 4.
					if (iNowGetPokerNumberSum [iNowPokerGroup - 1] - GetNewOne == GetNewOne && iSeparateSum < 4) {
						btn_Separate.isEnabled = true;
					} else {
						btn_Separate.isEnabled = false;
					} 
					btn_Double.isEnabled = false;
					// Double is offered only on totals 9 to 11.
					if (iNowGetPokerNumberSum[iNowPokerGroup - 1] >= 9 && iNowGetPokerNumberSum[iNowPokerGroup - 1] <= 11) {
						btn_Double.isEnabled = true;
					} else {
						btn_Double.isEnabled = false;
					}
				}
			}
		}

		public bool GetBetState () {
			return BetState;
		}

		/// <summary>
		/// Called when the clear-chips animation ends. With one group all stakes reset and KeepBet
		/// returns after the first round. During a split only the pair stake comes off the total,
		/// and StartGame stays usable because the normal stakes remain.
		/// </summary>
		public void ClearBetAnimOver () {
			if (iSeparateSum == 1) {
				m_nTotalNormalBet = 0; 
				m_nTotalPairBet = 0; 
				m_nTotalBet = 0; 
				m_GameControl.totalBetValue = m_nTotalBet;
				if (!isFirstIntoGame) {
					btn_KeepBet.isEnabled = true; 
				}
			} else {
				m_nTotalBet = m_nTotalBet - m_nTotalPairBet;
				m_GameControl.totalBetValue = m_nTotalBet;
				m_nTotalPairBet = 0;
				btn_StartGame.isEnabled = true; 
			}
			BetState = true;
		}

		/// <summary>
		/// Called after the keep-bet chips land. It sets the state that makes CheckBet send the
		/// repeated bet.
		/// </summary>
		public void KeepBetAnimOver () {
			iGameStateFlag = 6;
			m_GameScene = GAME_SCENE.CheckBet;
		} 
		#endregion

		#region 按鈕UI事件
		/// <summary>
		/// Maps the clicked object's name through arp and dispatches it. Unknown names are ignored.
		/// </summary>
		public void OnButtonClick (GameObject obj)
		{
			var buttonName = obj.name;
			if (buttonName != null) {
				if (arp == null) {
					arp = new Dictionary<string, int  > (12) {
						{"BtnHistory",0},
						{"btnCloseHistory",1},
						{"YesBtn",2},
						{"NoBtn",3},
						{"ClearBet",4},
						{"StartGame",5},
						{"KeepBet",6},
						{"Capitulate",7},
						{"Double",8},
						{"GetOne",9},
						{"Stop",10},
						{"Separate",11}
					};
				}
				int i;
				if (arp.TryGetValue (buttonName, out i)) {
					switch (i) {
					case 0:
						RecordView.show();
						Game31SoundMgr.m_Instance.PlaySound (49);
						break;
					case 1:
						RecordView.hide();
						Game31SoundMgr.m_Instance.PlaySound (50);
						break;
					case 2:	
						// Insurance costs half the group's normal stake; for example, 10000 adds
						// 5000 to the total bet. Message 29 carries the group's server index, and
						// reply 40 goes to RecvToInsuranceCard, which then offers the normal
						// choices.
						if (MessageLabel.spriteName == "word_1") {
							Game31SoundMgr.m_Instance.PlaySound (5);

							if (!m_bIsTestMode) {
								if (Lobby.BasicInfo.Money >= iPokerGroupBet [iNowPokerGroup - 1, 0] / 2) {
									MessageBox.SetActive (false);
									long betMoney = iPokerGroupBet [iNowPokerGroup - 1, 0] / 2;
									m_nTotalBet = m_nTotalBet + betMoney ;
									m_GameControl.totalBetValue = m_nTotalBet;
									PlayerState [0].Insurrance (betMoney);

									byte[] temp = null; 
									temp = new byte[]{29, (byte)(iServerSeparateIndex [iNowPokerGroup - 1])};
									bInsuranceBet [iNowPokerGroup - 1] = true;
									GameNetworkMgr.Current.send (temp);
								} else {
									UIMsgBox.Show (Utility.RentetiaUtility.GetSystemMsg (32), null, null, MsgBoxType.MsgBoxType_Ok, 0);
								}
							} else {
								MessageBox.SetActive (false);
								long betMoney = iPokerGroupBet [iNowPokerGroup - 1, 0] / 2;
								m_nTotalBet = m_nTotalBet + betMoney;
								m_GameControl.totalBetValue = m_nTotalBet;
								// In test mode no server reports the balance, so the stake is
								// taken from the local balance here.
								m_nTotalMoney -= betMoney;
								PlayerState [0].Insurrance (betMoney);
								bInsuranceBet [iNowPokerGroup - 1] = true;
								byte[] data = Game31TestModData.m_Instance.ToInsuranceCardGame ();
								RecvToInsuranceCard (ref data);
							}
						} else if (MessageLabel.spriteName == "word_2") {
							Game31SoundMgr.m_Instance.PlaySound (5);

							MessageBox.SetActive (false);
							isPairBetting = true;

							BetState = true;
							m_BetArea.ShowBetArea ("c_1k");
							m_Btn1000.enabled = true;
							m_Btn5000.enabled = true;
							m_Btn10000.enabled = true;
							m_Btn50000.enabled = true;
							m_CursorSprite.spriteName = "c_1k";
							m_PanelMove.SetStartMove (1);
							
							if (iSeparateSum >= 3) { 
								m_Jackpot.SetActive (false);
							}
							m_GameScene = GAME_SCENE.BetState;
							
							PlayerState [iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Normal (false, 1);
							PlayerState [iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Pair (false);
							PlayerState [iNowPokerGroup - 1].SetBtnBetZoneEffectActive_Pair (true);
							PlayerState [iNowPokerGroup - 1].SetBtnBetZoneActive_Pair (true);
							PlayerState [iNowPokerGroup - 1].setBetAllCount_Pair (0);
							
							btn_ClearBet.isEnabled = false;
							btn_StartGame.isEnabled = true;
							btn_KeepBet.isEnabled = false;
						} else if (MessageLabel.spriteName == "word_3") {
							MessageBox.SetActive (false);
							Game31SoundMgr.m_Instance.PlaySound (5);
							if (!m_bIsTestMode) {
								byte[] temp = null; 
								temp = new byte[]{30, (byte)(iServerSeparateIndex [iNowPokerGroup - 1])};
								GameNetworkMgr.Current.send (temp);
							}
							bSameMoney = true;
							Stop ();
						}
						break;
					case 3:
						// Declining insurance: during a split the pair-bet prompt follows,
						// otherwise the normal choices are offered.
						if (MessageLabel.spriteName == "word_1") {
							MessageBox.SetActive (false);
							Game31SoundMgr.m_Instance.PlaySound (5);
							if (iSeparateSum > 1) {
								MessageBox.SetActive (true);
								MessageLabel.spriteName = "word_2";
								MessageLabel.MakePixelPerfect ();
							} else {
								FirstcheckCard ();
							}
						} else if (MessageLabel.spriteName == "word_2") {
							Game31SoundMgr.m_Instance.PlaySound (5);
							PlayerState [iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Normal (false, 1);
							PlayerState [iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Pair (false);
							MessageBox.SetActive (false);
							if (!m_bIsTestMode) {
								byte[] temp = null; 
								temp = new byte[]{26, (byte)(iServerSeparateIndex [iNowPokerGroup - 1]), 0};
								GameNetworkMgr.Current.send (temp);
							} else {
								byte[] data = Game31TestModData.m_Instance.ToPairForGetNewCardGame ();
								RecvToPairForGetNewCard (ref data);
							}
						} else if (MessageLabel.spriteName == "word_3") {
							MessageBox.SetActive (false);
							Game31SoundMgr.m_Instance.PlaySound (5);
							Stop ();
						}
						break;
					case 4:
						Game31SoundMgr.m_Instance.PlaySound (5);
						ClearBet ();
						break;
					case 5:
						Game31SoundMgr.m_Instance.PlaySound (5);
						StartGame ();
						break;
					case 6:
						Game31SoundMgr.m_Instance.PlaySound (5);
						KeepBet ();
						break;
					case 7:
						Game31SoundMgr.m_Instance.PlaySound (6);
						Capitulate ();
						break;
					case 8:
						Game31SoundMgr.m_Instance.PlaySound (6);
						Double ();
						break;
					case 9:
						Game31SoundMgr.m_Instance.PlaySound (6);
						GetOne ();
						break;
					case 10:
						Game31SoundMgr.m_Instance.PlaySound (6);
						Stop();
						break;
					case 11:
						Separate ();
						Game31SoundMgr.m_Instance.PlaySound (6);
						break;
					}
				}
			}
		}
		#endregion

		#region "Bet"按鈕事件區
		/// <summary>
		/// Disables the bet buttons and chip input while the chips clear. BetState stays false
		/// until ClearBetAnimOver turns it back on.
		/// </summary>
		private void ClearBet () {
			btn_ClearBet.isEnabled = false;
			btn_StartGame.isEnabled = false;
			BetState = false;
			if (!isFirstIntoGame) {
				btn_KeepBet.isEnabled = false;
			}
			PlayerState [iNowPokerGroup - 1].ClearBetChips (iSeparateSum, iNowPokerGroup);
		}

		/// <summary>
		/// Needs a normal stake. A single group locks the bet zones and starts the deal. During a
		/// split, NowBetTotal returns the pair stake because isPlaying is set, so a zero pair bet
		/// asks for confirmation through SureNoBetPair and returns. Either way CheckBet sends the
		/// message once the panel animation ends.
		/// </summary>
		private void StartGame () {
			if (m_nTotalNormalBet != 0) {
				if (iSeparateSum == 1) {
					m_PanelMove.SetStartMove (2);
					m_GameControl.setBtnExitEnabled (false);
					iGameStateFlag = 6;

					isNormalBetting = false;
					isPlaying = true; 

					PlayerState [0].SetBtnBetZoneActive_Normal (false);
					PlayerState [0].SetBtnBetZoneEffectActive_Normal (false);
					PlayerState [0].SetBtnBetZoneActive_Pair (false);
					PlayerState [0].SetBtnBetZoneEffectActive_Pair (false);
				} else if (iSeparateSum > 1) {
					if (NowBetTotal () != 0) {
						m_PanelMove.SetStartMove (2);
						iGameStateFlag = 6;

						PlayerState [iNowPokerGroup - 1].SetBtnBetZoneActive_Pair (false);
						PlayerState [iNowPokerGroup - 1].SetBtnBetZoneEffectActive_Pair (false);
						if (iSeparateSum >= 3) {
							m_Jackpot.SetActive (true);
						}
					} else {
						UIMsgBox.Show (Utility.RentetiaUtility.GetSystemMsg (131001), SureNoBetPair, null, MsgBoxType.MsgBoxType_OkCancel, 0);
						return;
					}
				}
				m_nTimeCount = 0;
				BetState = false;

				m_BetArea.HideBetArea ();
				isPairBetting = false;
				m_Btn1000.enabled = false;
				m_Btn5000.enabled = false;
				m_Btn10000.enabled = false;
				m_Btn50000.enabled = false;

				btn_StartGame.isEnabled = false;
				btn_ClearBet.isEnabled = false;
				btn_KeepBet.isEnabled = false;

				m_GameScene = GAME_SCENE.CheckBet;
			} else {
				UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(31), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
			}
		}

		/// <summary>
		/// Confirmation callback for going on without a pair bet. It does the split branch of
		/// StartGame, so CheckBet sends message 26 with a pair stake of 0.
		/// </summary>
		private void SureNoBetPair (GameObject Sender)
		{
			m_PanelMove.SetStartMove (2);
			iGameStateFlag = 6;

			PlayerState [iNowPokerGroup - 1].SetBtnBetZoneActive_Pair (false);
			PlayerState [iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Pair (false);
			PlayerState [iNowPokerGroup - 1].SetBtnBetZoneEffectActive_Pair (false);
			
			if (iSeparateSum >= 3) {
				m_Jackpot.SetActive (true);
			}
			
			m_nTimeCount = 0;
			
			btn_StartGame.isEnabled = false;
			btn_ClearBet.isEnabled = false;
			btn_KeepBet.isEnabled = false;
			
			BetState = false;
			m_BetArea.HideBetArea ();
			isPairBetting = false;
			
			m_Btn1000.enabled = false;
			m_Btn5000.enabled = false;
			m_Btn10000.enabled = false;
			m_Btn50000.enabled = false;
			
			m_GameScene = GAME_SCENE.CheckBet;
		}

		/// <summary>
		/// Only acts once the panel animation has ended. It repeats the first group's stakes that
		/// Reset kept in iPokerGroupBet row 0. For example, 20000 normal and 3000 pair need at
		/// least 23000 in the lobby balance. It does not send anything; KeepBetAnimOver moves to
		/// CheckBet once the chips land.
		/// </summary>
		private void KeepBet () {
			if (m_PanelMove.IsAnimOver ()) {
				if (!m_bIsTestMode) {
					if (Lobby.BasicInfo.Money >= (iPokerGroupBet [0, 0] + iPokerGroupBet [0, 1])) {
						m_PanelMove.SetStartMove (2);
						m_GameControl.setBtnExitEnabled (false);

						if (m_nTotalNormalBet != 0) {
							PlayerState [0].CloseChips_Normal ();
							PlayerState [0].BetTotalShow_Normal (0);
						}
						if (m_nTotalPairBet != 0) {
							PlayerState [0].CloseChips_Pair ();
							PlayerState [0].BetTotalShow_Pair (0);
						}

						m_nTotalBet = iPokerGroupBet [0, 0] + iPokerGroupBet [0, 1];
						m_nTotalNormalBet = iPokerGroupBet [0, 0];
						m_nTotalPairBet = iPokerGroupBet [0, 1];
						m_GameControl.totalBetValue = m_nTotalBet;

						btn_KeepBet.isEnabled = false;
						btn_ClearBet.isEnabled = false;
						btn_StartGame.isEnabled = false;

						m_nTimeCount = 0;

						BetState = false;
						m_BetArea.HideBetArea ();
						isPairBetting = false;
						isNormalBetting = false;

						isPlaying = true; 

						PlayerState [0].SetBtnBetZoneActive_Normal (false);
						PlayerState [0].SetBtnBetZoneActive_Pair (false);
						PlayerState [0].SetBtnBetZoneEffectActive_Normal (false);
						PlayerState [0].SetBtnBetZoneEffectActive_Pair (false);

						m_Btn1000.enabled = false;
						m_Btn5000.enabled = false;
						m_Btn10000.enabled = false;
						m_Btn50000.enabled = false; 
						PlayerState [0].KeepBetChipsAnim (m_nTotalNormalBet, m_nTotalPairBet);
					} else {
						UIMsgBox.Show (Utility.RentetiaUtility.GetSystemMsg (32), null, null, MsgBoxType.MsgBoxType_Ok, 0);
					}
				} else {
					m_PanelMove.SetStartMove (2);
					m_GameControl.setBtnExitEnabled (false);

					if (m_nTotalNormalBet != 0) {
						PlayerState [0].CloseChips_Normal ();
						PlayerState [0].BetTotalShow_Normal (0);
					}
					if (m_nTotalPairBet != 0) {
						PlayerState [0].CloseChips_Pair ();
						PlayerState [0].BetTotalShow_Pair (0);
					}

					m_nTotalBet = iPokerGroupBet [0, 0] + iPokerGroupBet [0, 1];
					m_nTotalNormalBet = iPokerGroupBet [0, 0];
					m_nTotalPairBet = iPokerGroupBet [0, 1];
					m_GameControl.totalBetValue = m_nTotalBet;

					btn_KeepBet.isEnabled = false;
					btn_ClearBet.isEnabled = false;
					btn_StartGame.isEnabled = false;

					m_nTimeCount = 0;

					BetState = false;
					m_BetArea.HideBetArea ();
					isPairBetting = false;
					isNormalBetting = false;

					isPlaying = true; 

					PlayerState [0].SetBtnBetZoneActive_Normal (false);
					PlayerState [0].SetBtnBetZoneActive_Pair (false);
					PlayerState [0].SetBtnBetZoneEffectActive_Normal (false);
					PlayerState [0].SetBtnBetZoneEffectActive_Pair (false);

					m_Btn1000.enabled = false;
					m_Btn5000.enabled = false;
					m_Btn10000.enabled = false;
					m_Btn50000.enabled = false; 
					PlayerState [0].KeepBetChipsAnim (m_nTotalNormalBet, m_nTotalPairBet);
				}
			}
		}
		#endregion

		#region "NextStep"按鈕事件區
		/// <summary>
		/// Surrender. A soft ace counts as 11 when the total is under 11 so the display is final.
		/// Message 23 is sent, and the reply is handled like a stand, so the banker plays out and
		/// flag 38 later chooses the half refund.
		/// </summary>
		private void Capitulate () {
			NextStepBtn.SetActive (false);

			PlayerState [0].SetBetZoneSprite (false);
			bCapitulate = true;
			if (!bIsOver21 [iNowPokerGroup - 1]) {
				if (iNowGetPokerNumberSum [iNowPokerGroup - 1] < 11 && HasAce_Player) {
					iNowGetPokerNumberSum [iNowPokerGroup - 1] += 10;
				}
			}
			PlayerState [0].CardNumShow (iNowGetPokerNumberSum [iNowPokerGroup - 1], false, true);

			if(!m_bIsTestMode){
				byte[] temp = null;
				temp = new byte[]{23, (byte)iServerSeparateIndex[iNowPokerGroup -1]};
				GameNetworkMgr.Current.send(temp);
			} else {
				byte[] data = Game31TestModData.m_Instance.ToStopCardGame ((iBankerPoker [0] - 1) / 4 + 1);
				RecvToStopCard (ref data);
			}
		}

		/// <summary>
		/// Costs one more normal stake for the active group. Message 24 is sent, and reply 24 draws
		/// exactly one card through RecvToDoubleCard with no further choices. bDoublePoker then
		/// doubles the tie and win payouts.
		/// </summary>
		private void Double () {
			if (!m_bIsTestMode) {
				if (Lobby.BasicInfo.Money >= iPokerGroupBet [iNowPokerGroup - 1, 0]) {
					m_nTotalBet = m_nTotalBet + iPokerGroupBet [iNowPokerGroup - 1, 0];
					m_GameControl.totalBetValue = m_nTotalBet;
					PlayerState [iNowPokerGroup - 1].DoubleBet_Normal ();
					NextStepBtn.SetActive (false); 
					byte[] temp = null; 
					temp = new byte[]{24, (byte)(iServerSeparateIndex [iNowPokerGroup - 1])};

					bDoublePoker [iNowPokerGroup - 1] = true;
					GameNetworkMgr.Current.send (temp);
				} else {
					UIMsgBox.Show (Utility.RentetiaUtility.GetSystemMsg (32), null, null, MsgBoxType.MsgBoxType_Ok, 0);
				}
			} else {
				m_nTotalBet = m_nTotalBet + iPokerGroupBet [iNowPokerGroup - 1, 0];
				m_GameControl.totalBetValue = m_nTotalBet;
				PlayerState [iNowPokerGroup - 1].DoubleBet_Normal ();
				NextStepBtn.SetActive (false); 
				bDoublePoker [iNowPokerGroup - 1] = true;
				byte[] data = Game31TestModData.m_Instance.GetDoubleGame ();
				RecvToDoubleCard (ref data);
			}
		}

		/// <summary>
		/// Requests one card with message 21. Reply 33 goes to RecvGetNewOneCard.
		/// </summary>
		private void GetOne () {
			NextStepBtn.SetActive (false);

			if (!m_bIsTestMode) {
				byte[] temp = null; 
				temp = new byte[]{21, (byte)(iServerSeparateIndex [iNowPokerGroup - 1])};
				GameNetworkMgr.Current.send (temp);
			} else {
				byte[] data = Game31TestModData.m_Instance.GetNewOneGame ();
				RecvGetNewOneCard (ref data);
			}
		}

		/// <summary>
		/// Closes the active group. An ace counts as 11 when the total is 11 or less, so ace and 7
		/// make 8, which becomes 18. Message 22 is sent for every group, while the test path only
		/// answers after the last group. If groups remain, the next one becomes active with a fresh
		/// card count, ace flag and pair stake, and the pair-bet prompt is scheduled.
		/// </summary>
		private void Stop () {
			NextStepBtn.SetActive (false);
			if (!bIsOver21 [iNowPokerGroup - 1]) {
				if (iNowGetPokerNumberSum [iNowPokerGroup - 1] <= 11 && HasAce_Player) {
					iNowGetPokerNumberSum [iNowPokerGroup - 1] += 10;
				}
			}

			PlayerState [iNowPokerGroup - 1].CardNumShow (iNowGetPokerNumberSum [iNowPokerGroup - 1], false, true);

			if (!m_bIsTestMode) {
				byte[] temp = null; 
				temp = new byte[]{22, (byte)(iServerSeparateIndex [iNowPokerGroup - 1])};
				GameNetworkMgr.Current.send (temp);
			} else {
				if (iNowPokerGroup == iSeparateSum) {
					byte[] data = Game31TestModData.m_Instance.ToStopCardGame ((iBankerPoker [0] - 1) / 4 + 1);
					RecvToStopCard (ref data);
				}
			}
			if (iNowPokerGroup < iSeparateSum) { //目前組數小於總組數
				iNowPokerGroup++;
				iNowPokerSum = 1;
				HasAce_Player = false;
				m_nTotalPairBet = 0;
				PlayerState [iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Normal (true, 2);
				PlayerState [iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Pair (true);
				if (iNowPokerGroup != 1) {
					PlayerState [iNowPokerGroup - 2].SetBetZoneSprite (false);
				}
				iGameFlag = 44;
				m_GameScene = GAME_SCENE.WaitDelayTime;
			} else {
				PlayerState [iNowPokerGroup - 1].SetBetZoneSprite (false);
			}
		}

		/// <summary>
		/// Costs one more normal stake. Message 25 is sent and reply 34 goes to RecvToSeparateCard.
		/// Nothing changes locally until that reply arrives.
		/// </summary>
		private void Separate () {
			if (!m_bIsTestMode) {
				if (Lobby.BasicInfo.Money >= iPokerGroupBet [iNowPokerGroup - 1, 0]) {
					PlayerState [iNowPokerGroup - 1].SetBetZoneSprite (false);
					NextStepBtn.SetActive (false); 
					byte[] temp = null; 
					temp = new byte[]{25, (byte)(iServerSeparateIndex [iNowPokerGroup - 1])};
					GameNetworkMgr.Current.send (temp);
				} else {
					UIMsgBox.Show (Utility.RentetiaUtility.GetSystemMsg (32), null, null, MsgBoxType.MsgBoxType_Ok, 0);
				}
			} else {
				PlayerState [iNowPokerGroup - 1].SetBetZoneSprite (false);
				NextStepBtn.SetActive (false);
				byte[] data = Game31TestModData.m_Instance.ToSeparateGame ();
				RecvToSeparateCard (ref data);
			}
		} 
		#endregion

		#region 結算牌組輸贏狀態
	 	/// <summary>
	 	/// Compares the active group with the banker and pays into m_nTotalWin, stake included.
	 	/// With a 10000 normal bet: a tie returns 10000 (20000 if doubled); a win returns 20000
	 	/// (40000 if doubled); an unsplit two-card 21 returns 25000, or 20000 with bSameMoney.
	 	/// After a split, a two-card 21 counts as an ordinary 21, so it only ties or loses to a
	 	/// banker natural. When both bust, the banker wins.
	 	/// </summary>
	 	private void CheckWinOrLose () {
			PlayerState [iNowPokerGroup - 1].ActiveBetMoney_Normal (false);
			if (iNowGetPokerNumberSum [4] > iNowGetPokerNumberSum [iNowPokerGroup - 1] && !bIsOver21 [iNowPokerGroup - 1] && !bIsOver21 [4]) {
				Game31SoundMgr.m_Instance.PlaySound (7);
				iGameWinState = 1;
				PlayerState [iNowPokerGroup - 1].ShowWinState (true, 1, "word_5"); 
				PlayerState [iNowPokerGroup - 1].SetFinalState (2);
			} else if (iNowGetPokerNumberSum [4] == iNowGetPokerNumberSum [iNowPokerGroup - 1] && !bIsOver21 [iNowPokerGroup - 1] && !bIsOver21 [4]) {
				if (iNowGetPokerNumberSum [4] < 21) {
					if (bDoublePoker [iNowPokerGroup - 1]) {
						m_nTotalWin += iPokerGroupBet [iNowPokerGroup - 1, 0] * 2;
					} else {
						m_nTotalWin += iPokerGroupBet [iNowPokerGroup - 1, 0];
					}
					
					m_GameControl.scoreValue = m_nTotalWin;
					Game31SoundMgr.m_Instance.PlaySound (9);
					iGameWinState = 2;
					PlayerState [iNowPokerGroup - 1].ShowWinState (true, 1, "word_6");
					PlayerState [iNowPokerGroup - 1].SetFinalState (3);
				} else if (iNowGetPokerNumberSum [4] == 21) {
					// Both sides hold a two-card 21 and there was no split: with bSameMoney the
					// player gets twice the stake; otherwise it is paid as a tie.
					if (iNowGetPokerSum [4] == 2 && iNowGetPokerSum [iNowPokerGroup - 1] == 2 && iSeparateSum == 1) {
						if (bSameMoney) {
							m_nTotalWin += iPokerGroupBet [iNowPokerGroup - 1, 0] * 2;
							m_GameControl.scoreValue = m_nTotalWin;
							Game31SoundMgr.m_Instance.PlaySound (8);
							iGameWinState = 3;
							PlayerState [iNowPokerGroup - 1].ShowWinState (true, 3, " "); 
							PlayerState [iNowPokerGroup - 1].WinShowBet (false);
							PlayerState [iNowPokerGroup - 1].SetFinalState (1);
						} else {
							m_nTotalWin += iPokerGroupBet [iNowPokerGroup - 1, 0];
							m_GameControl.scoreValue = m_nTotalWin;
							Game31SoundMgr.m_Instance.PlaySound (9);
							iGameWinState = 2;
							PlayerState [iNowPokerGroup - 1].ShowWinState (true, 1, "word_6");
							PlayerState [iNowPokerGroup - 1].SetFinalState (3);
						}
					} else if (iNowGetPokerSum [4] == 2 && iNowGetPokerSum [iNowPokerGroup - 1] == 2 && iSeparateSum > 1) {
						Game31SoundMgr.m_Instance.PlaySound (7);
						iGameWinState = 1;
						PlayerState [iNowPokerGroup - 1].ShowWinState (true, 1, "word_5"); 
						PlayerState [iNowPokerGroup - 1].SetFinalState (2);
					} else if (iNowGetPokerSum [4] > 2 && iNowGetPokerSum [iNowPokerGroup - 1] > 2) {
						if (bDoublePoker [iNowPokerGroup - 1]) {
							m_nTotalWin += iPokerGroupBet [iNowPokerGroup - 1, 0] * 2;
						} else {
							m_nTotalWin += iPokerGroupBet [iNowPokerGroup - 1, 0];
						}

						m_GameControl.scoreValue = m_nTotalWin;
						Game31SoundMgr.m_Instance.PlaySound (9); 
						iGameWinState = 2;
						PlayerState [iNowPokerGroup - 1].ShowWinState (true, 1, "word_6");
						PlayerState [iNowPokerGroup - 1].SetFinalState (3);
					} else if (iNowGetPokerSum [4] > 2 && iNowGetPokerSum [iNowPokerGroup - 1] == 2 && iSeparateSum == 1) {
						BJWin = false;
						if (bSameMoney) {
							m_nTotalWin += iPokerGroupBet [iNowPokerGroup - 1, 0] * 2;
							m_GameControl.scoreValue = m_nTotalWin;
						} else {
							BJWin = true;
							m_nTotalWin += iPokerGroupBet [iNowPokerGroup - 1, 0] * 2 + iPokerGroupBet [iNowPokerGroup - 1, 0] / 2;
							m_GameControl.scoreValue = m_nTotalWin;
						}
						Game31SoundMgr.m_Instance.PlaySound (8);
						iGameWinState = 3;
						PlayerState [iNowPokerGroup - 1].ShowWinState (true, 3, " ");
						PlayerState [iNowPokerGroup - 1].WinShowBet (BJWin);
						PlayerState [iNowPokerGroup - 1].SetFinalState (1);
					} else if (iNowGetPokerSum [4] > 2 && iNowGetPokerSum [iNowPokerGroup - 1] == 2 && iSeparateSum > 1) {
						m_nTotalWin += iPokerGroupBet [iNowPokerGroup - 1, 0];
						m_GameControl.scoreValue = m_nTotalWin;
						Game31SoundMgr.m_Instance.PlaySound (9);
						iGameWinState = 2;
						PlayerState [iNowPokerGroup - 1].ShowWinState (true, 1, "word_6");
						PlayerState [iNowPokerGroup - 1].SetFinalState (3);
					} else if (iNowGetPokerSum [4] == 2 && iNowGetPokerSum [iNowPokerGroup - 1] > 2) {
						Game31SoundMgr.m_Instance.PlaySound (7);
						iGameWinState = 1;
						PlayerState [iNowPokerGroup - 1].ShowWinState (true, 1, "word_5");
						PlayerState [iNowPokerGroup - 1].SetFinalState (2);
					}
				}
			} else if (iNowGetPokerNumberSum [4] < iNowGetPokerNumberSum [iNowPokerGroup - 1] && !bIsOver21 [iNowPokerGroup - 1] && !bIsOver21 [4]) {
				if (iNowGetPokerNumberSum [iNowPokerGroup - 1] == 21 && iNowGetPokerSum [iNowPokerGroup - 1] == 2) {
					BJWin = false;
					if (iSeparateSum == 1) {
						if (bSameMoney) {
							m_nTotalWin += iPokerGroupBet [iNowPokerGroup - 1, 0] * 2;
						} else {
							BJWin = true;
							m_nTotalWin += iPokerGroupBet [iNowPokerGroup - 1, 0] * 2 + iPokerGroupBet [iNowPokerGroup - 1, 0] / 2;
						}
					} else {
						m_nTotalWin += iPokerGroupBet [iNowPokerGroup - 1, 0] * 2;
					}
					
					m_GameControl.scoreValue = m_nTotalWin;
					Game31SoundMgr.m_Instance.PlaySound (8);
					iGameWinState = 3;
					PlayerState [iNowPokerGroup - 1].ShowWinState (true, 3, " ");
					PlayerState [iNowPokerGroup - 1].WinShowBet (BJWin);
					PlayerState [iNowPokerGroup - 1].SetFinalState (1);
				} else { 
					if (bDoublePoker [iNowPokerGroup - 1]) {
						m_nTotalWin += iPokerGroupBet [iNowPokerGroup - 1, 0] * 4;
					} else {
						m_nTotalWin += iPokerGroupBet [iNowPokerGroup - 1, 0] * 2;
					}
					
					m_GameControl.scoreValue = m_nTotalWin;
					Game31SoundMgr.m_Instance.PlaySound (8);
					iGameWinState = 3;
					PlayerState [iNowPokerGroup - 1].ShowWinState (true, 3, " ");
					PlayerState [iNowPokerGroup - 1].WinShowBet (false);
					PlayerState [iNowPokerGroup - 1].SetFinalState (1);
				}
			} else if (!bIsOver21 [iNowPokerGroup - 1] && bIsOver21 [4]) {
				BJWin = false;
				if (iNowGetPokerNumberSum [iNowPokerGroup - 1] == 21 && iNowGetPokerSum [iNowPokerGroup - 1] == 2 && iSeparateSum == 1) {
					BJWin = true;
					if (bSameMoney) {
						m_nTotalWin += iPokerGroupBet [iNowPokerGroup - 1, 0] * 2;
					} else {
						m_nTotalWin += iPokerGroupBet [iNowPokerGroup - 1, 0] * 2 + iPokerGroupBet [iNowPokerGroup - 1, 0] / 2;
					}
					m_GameControl.scoreValue = m_nTotalWin;
				} else {
					if (iNowGetPokerNumberSum [iNowPokerGroup - 1] == 21 && iNowGetPokerSum [iNowPokerGroup - 1] == 2 && iSeparateSum > 1) {
						m_nTotalWin += iPokerGroupBet [iNowPokerGroup - 1, 0] * 2;
						m_GameControl.scoreValue = m_nTotalWin;
					} else {
						if (bDoublePoker [iNowPokerGroup - 1]) {
							m_nTotalWin += iPokerGroupBet [iNowPokerGroup - 1, 0] * 4;
						} else {
							m_nTotalWin += iPokerGroupBet [iNowPokerGroup - 1, 0] * 2;
						}
						m_GameControl.scoreValue = m_nTotalWin;
					}
				}
				Game31SoundMgr.m_Instance.PlaySound (8);
				iGameWinState = 3;
				PlayerState [iNowPokerGroup - 1].ShowWinState (true, 3, " ");
				PlayerState [iNowPokerGroup - 1].WinShowBet (BJWin);
				PlayerState [iNowPokerGroup - 1].SetFinalState (1);
			} else if (bIsOver21 [iNowPokerGroup - 1] && !bIsOver21 [4]
			           || bIsOver21 [iNowPokerGroup - 1] && bIsOver21 [4]) {
				Game31SoundMgr.m_Instance.PlaySound (7);
				iGameWinState = 1;
				PlayerState [iNowPokerGroup - 1].ShowWinState (true, 1, "word_5"); 
				PlayerState [iNowPokerGroup - 1].SetFinalState (2);
			}
			// Every branch continues to flag 41 for the result sound.
			iGameFlag = 41;
			m_GameScene = GAME_SCENE.WaitDelayTime;
		}
		#endregion

		#region Reset_遊戲重置
		/// <summary>
		/// Clears the round for the next bet but keeps row 0 of iPokerGroupBet so KeepBet can
		/// repeat it. The pair stake there is restored from m_nTempPairBet. Outside test mode the
		/// bonus amounts are zeroed until message 46 refreshes them.
		/// </summary>
		private void Reset () {
			iServerSeparateIndex.Clear ();
			BankerState_m.Reset ();
			for (SetIndex_i = 0; SetIndex_i < 4; SetIndex_i++) {
				PlayerState [SetIndex_i].Reset();

				if (SetIndex_i == 0) {
					PlayerState [SetIndex_i].SetCardZonePosition (1, 1, iNowPokerGroup, false);
				} else {
					PlayerState [SetIndex_i].gameObject.SetActive (false);
				}
				
				PlayerState [SetIndex_i].SetBtnBetZoneAnimActive_Normal (false, 1);
				PlayerState [SetIndex_i].setBetAllCount_Normal (0);
				PlayerState [SetIndex_i].setBetAllCount_Pair (0);
			}
			m_nTotalWin = 0;
			m_nTotalBet = 0; 
			m_nTotalNormalBet = 0; 
			m_nTotalPairBet = 0;

			iGameStateFlag = 1;
			iGameFlag = 10;
			m_nTimeCount = 0;
			iPokerNowCardNum_Banker = 0;
			iGameWinState = 0;

			if (!m_bIsTestMode) {
				i777BonusMoney = 0;
				iStraightFlushBonusMoney = 0;
			}

			HasAce_Player = false;
			HasAce_Banker = false;
			bSameMoney = false;
			isPlaying = false;
			BetState = true;

			m_BetArea.ShowBetArea (m_TempSpriteName);
			isNormalBetting = true;
			isPairBetting = true; 

			m_Btn1000.enabled = true;
			m_Btn5000.enabled = true;
			m_Btn10000.enabled = true;
			m_Btn50000.enabled = true;

			bCapitulate = false;
			MessageBox.SetActive (false);
			NextStepBtn.SetActive (false);
			btn_Capitulate.isEnabled = false;
			btn_GetOne.isEnabled = false;
			btn_Stop.isEnabled = false;
			btn_Separate.isEnabled = false;
			btn_Double.isEnabled = false;

			iNowPokerGroup = 1;
			iNowPokerSum = 0;
			iSeparateSum = 1;
			m_GameControl.totalBetValue = 0;

			for (SetIndex_i = 0; SetIndex_i < 4; SetIndex_i++) {
				for (SetIndex_j = 0; SetIndex_j < 8; SetIndex_j++) {
					iPlayerPoker [SetIndex_i, SetIndex_j] = 0;
				}
			}
			for (SetIndex_i = 0; SetIndex_i < 8; SetIndex_i++) {
				iBankerPoker [SetIndex_i] = 0;
			}
			for (SetIndex_i = 0; SetIndex_i < 5; SetIndex_i++) {
				iNowGetPokerSum [SetIndex_i] = 0;
				iNowGetPokerNumberSum [SetIndex_i] = 0;
			}
			// Starts at row 1 so group 1's stakes survive for KeepBet.
			for (SetIndex_i = 1; SetIndex_i < 4; SetIndex_i++) {
				for (SetIndex_j = 0; SetIndex_j < 2; SetIndex_j++) {
					iPokerGroupBet [SetIndex_i, SetIndex_j] = 0;
				}
			}
			for (SetIndex_i = 0; SetIndex_i < 4; SetIndex_i++) {
				bInsuranceBet [SetIndex_i] = false;
				bDoublePoker [SetIndex_i] = false;
			}
			for (SetIndex_i = 0; SetIndex_i < 5; SetIndex_i++) {
				bIsOver21 [SetIndex_i] = false;
			}
			iPokerGroupBet [0, 1] = m_nTempPairBet;
		}
		#endregion

		#region 動畫後事件
		/// <summary>
		/// Runs after a split animation. The first card of the splitting group sets the starting
		/// total of every group it affects; for example, splitting 8s gives each group 8. Card
		/// zones are laid out for the new group count, the next view is turned on, and that group's
		/// normal stake is added to the total. Zones before the splitting group are passed false.
		/// </summary>
		public void GroupAnimOver () {
			Player_Card_ForS = 0;
			Player_Card_ForS = (iPlayerPoker [iNowPokerGroup - 1, 0] - 1) / 4 + 1;
			if (Player_Card_ForS > 10) {
				Player_Card_ForS = 10;
			}
			if (Player_Card_ForS == 1) {
				HasAce_Player = true;
			}

			if (iSeparateSum == 2) {
				PlayerState [0].SetCardZonePosition (iSeparateSum, 1, iNowPokerGroup, true);
				PlayerState [1].SetCardZonePosition (iSeparateSum, 2, iNowPokerGroup, true);
				// iNowPokerSum is 1 after RecvToSeparateCard, so this hides the splitting group's
				// second card slot.
				PlayerState [0].CloseCard (iNowPokerSum + 1);
				iNowGetPokerNumberSum [iNowPokerGroup - 1] = Player_Card_ForS;
				iNowGetPokerNumberSum [iNowPokerGroup] = Player_Card_ForS;

				PlayerState [0].ShowCard (iNowPokerSum, iPlayerPoker [iNowPokerGroup - 1, iNowPokerSum - 1], 
					iNowGetPokerNumberSum [iNowPokerGroup - 1], HasAce_Player, true, false, true);
				PlayerState [1].ShowCard (iNowPokerSum, iPlayerPoker [iNowPokerGroup, iNowPokerSum - 1], 
					iNowGetPokerNumberSum [iNowPokerGroup], HasAce_Player, true, false, true);

				PlayerState [1].gameObject.SetActive (true);

				m_nTotalBet += iPokerGroupBet [iNowPokerGroup, 0];
				m_GameControl.totalBetValue = m_nTotalBet;
				
				// The new view is always the last group: index 1, 2 or 3 for two, three or four
				// groups.
				PlayerState [1].CalculateChips_Normal (iPokerGroupBet [1, 0]);
				PlayerState [1].ShowBetChips_Normal (iPokerGroupBet [1, 0], true, 0, false, true);
			} else if (iSeparateSum == 3) {
				if (iNowPokerGroup == 1) {
					PlayerState [0].SetCardZonePosition (iSeparateSum, 1, iNowPokerGroup, true);
					PlayerState [1].SetCardZonePosition (iSeparateSum, 2, iNowPokerGroup, true);
					PlayerState [2].SetCardZonePosition (iSeparateSum, 3, iNowPokerGroup, true);
					PlayerState [2].gameObject.SetActive (true);
					iNowGetPokerNumberSum [iNowPokerGroup - 1] = Player_Card_ForS;
					iNowGetPokerNumberSum [iNowPokerGroup] = Player_Card_ForS;
					iNowGetPokerNumberSum [iNowPokerGroup + 1] = Player_Card_ForS;
					
					PlayerState [0].ShowCard (iNowPokerSum, 
						iPlayerPoker [iNowPokerGroup - 1, iNowPokerSum - 1], 
						iNowGetPokerNumberSum [iNowPokerGroup - 1], 
						HasAce_Player, 
						true, 
						false,
						true);
					PlayerState [1].ShowCard (iNowPokerSum, 
						iPlayerPoker [iNowPokerGroup, iNowPokerSum - 1],
						iNowGetPokerNumberSum [iNowPokerGroup], 
						HasAce_Player, 
						true,
						false,
						true);
					PlayerState [2].ShowCard (iNowPokerSum, 
						iPlayerPoker [iNowPokerGroup + 1, iNowPokerSum - 1], 
						iNowGetPokerNumberSum [iNowPokerGroup + 1],
						HasAce_Player, 
						true,
						false,
						true);
					PlayerState [0].CloseCard (iNowPokerSum + 1);

					m_nTotalBet += iPokerGroupBet [iNowPokerGroup + 1, 0];
				} else if (iNowPokerGroup == 2) {
					PlayerState [0].SetCardZonePosition (iSeparateSum, 1, iNowPokerGroup, false);
					PlayerState [1].SetCardZonePosition (iSeparateSum, 2, iNowPokerGroup, true);
					PlayerState [2].SetCardZonePosition (iSeparateSum, 3, iNowPokerGroup, true);
					PlayerState [2].gameObject.SetActive (true);
					iNowGetPokerNumberSum [iNowPokerGroup - 1] = Player_Card_ForS;
					iNowGetPokerNumberSum [iNowPokerGroup] = Player_Card_ForS;
					
					PlayerState [1].ShowCard (iNowPokerSum, 
						iPlayerPoker [iNowPokerGroup - 1, iNowPokerSum - 1], 
						iNowGetPokerNumberSum [iNowPokerGroup - 1],
						HasAce_Player, 
						true,
						false,
						true);
					PlayerState [2].ShowCard (iNowPokerSum,
						iPlayerPoker [iNowPokerGroup, iNowPokerSum - 1],
						iNowGetPokerNumberSum [iNowPokerGroup], 
						HasAce_Player, 
						true,
						false,
						true);
					PlayerState [1].CloseCard (iNowPokerSum + 1);

					m_nTotalBet += iPokerGroupBet [iNowPokerGroup, 0];
				}
				m_GameControl.totalBetValue = m_nTotalBet;
				
				PlayerState [2].CalculateChips_Normal (iPokerGroupBet [2, 0]);
				PlayerState [2].ShowBetChips_Normal (iPokerGroupBet [2, 0], true, 0, false, true);
			} else if (iSeparateSum == 4) {
				if (iNowPokerGroup == 1) {
					PlayerState [0].SetCardZonePosition (iSeparateSum, 1, iNowPokerGroup, true);
					PlayerState [1].SetCardZonePosition (iSeparateSum, 2, iNowPokerGroup, true);
					PlayerState [2].SetCardZonePosition (iSeparateSum, 3, iNowPokerGroup, true);
					PlayerState [3].SetCardZonePosition (iSeparateSum, 4, iNowPokerGroup, true);
					PlayerState [3].gameObject.SetActive (true);
					iNowGetPokerNumberSum [iNowPokerGroup - 1] = Player_Card_ForS;
					iNowGetPokerNumberSum [iNowPokerGroup] = Player_Card_ForS;
					iNowGetPokerNumberSum [iNowPokerGroup + 1] = Player_Card_ForS;
					iNowGetPokerNumberSum [iNowPokerGroup + 2] = Player_Card_ForS;
					
					PlayerState [0].ShowCard (iNowPokerSum, 
					                          iPlayerPoker [iNowPokerGroup - 1, iNowPokerSum - 1], 
					                          iNowGetPokerNumberSum [iNowPokerGroup - 1], 
					                          HasAce_Player, 
					                          true, 
					                          false,
					                          true);
					PlayerState [1].ShowCard (iNowPokerSum, 
					                          iPlayerPoker [iNowPokerGroup, iNowPokerSum - 1],
					                          iNowGetPokerNumberSum [iNowPokerGroup], 
					                          HasAce_Player, 
					                          true,
					                          false,
					                          true);
					PlayerState [2].ShowCard (iNowPokerSum, 
					                          iPlayerPoker [iNowPokerGroup + 1, iNowPokerSum - 1], 
					                          iNowGetPokerNumberSum [iNowPokerGroup + 1],
					                          HasAce_Player, 
					                          true,
					                          false,
					                          true);
					PlayerState [3].ShowCard (iNowPokerSum, 
					                          iPlayerPoker [iNowPokerGroup + 2, iNowPokerSum - 1], 
					                          iNowGetPokerNumberSum [iNowPokerGroup + 2],
					                          HasAce_Player, 
					                          true,
					                          false,
					                          true);
					PlayerState [0].CloseCard (iNowPokerSum + 1);

					m_nTotalBet += iPokerGroupBet [iNowPokerGroup + 2, 0];
				} else if (iNowPokerGroup == 2) {
					PlayerState [0].SetCardZonePosition (iSeparateSum, 1, iNowPokerGroup, false);
					PlayerState [1].SetCardZonePosition (iSeparateSum, 2, iNowPokerGroup, true);
					PlayerState [2].SetCardZonePosition (iSeparateSum, 3, iNowPokerGroup, true);
					PlayerState [3].SetCardZonePosition (iSeparateSum, 4, iNowPokerGroup, true);
					PlayerState [3].gameObject.SetActive (true);
					iNowGetPokerNumberSum [iNowPokerGroup - 1] = Player_Card_ForS;
					iNowGetPokerNumberSum [iNowPokerGroup] = Player_Card_ForS;
					iNowGetPokerNumberSum [iNowPokerGroup + 1] = Player_Card_ForS;
					
					PlayerState [1].ShowCard (iNowPokerSum, 
						iPlayerPoker [iNowPokerGroup - 1, iNowPokerSum - 1], 
						iNowGetPokerNumberSum [iNowPokerGroup - 1],
						HasAce_Player, 
						true,
						false,
						true);
					PlayerState [2].ShowCard (iNowPokerSum,
						iPlayerPoker [iNowPokerGroup, iNowPokerSum - 1],
						iNowGetPokerNumberSum [iNowPokerGroup], 
						HasAce_Player, 
						true,
						false,
						true);
					PlayerState [3].ShowCard (iNowPokerSum, 
						iPlayerPoker [iNowPokerGroup + 1, iNowPokerSum - 1], 
						iNowGetPokerNumberSum [iNowPokerGroup + 1],
						HasAce_Player, 
						true,
						false,
						true);
					PlayerState [1].CloseCard (iNowPokerSum + 1);

					m_nTotalBet += iPokerGroupBet [iNowPokerGroup + 1, 0];
				} else if (iNowPokerGroup == 3) {
					PlayerState [0].SetCardZonePosition (iSeparateSum, 1, iNowPokerGroup, false);
					PlayerState [1].SetCardZonePosition (iSeparateSum, 2, iNowPokerGroup, false);
					PlayerState [2].SetCardZonePosition (iSeparateSum, 3, iNowPokerGroup, true);
					PlayerState [3].SetCardZonePosition (iSeparateSum, 4, iNowPokerGroup, true);
					PlayerState [3].gameObject.SetActive (true);
					iNowGetPokerNumberSum [iNowPokerGroup - 1] = Player_Card_ForS;
					iNowGetPokerNumberSum [iNowPokerGroup] = Player_Card_ForS;
					
					PlayerState [2].ShowCard (iNowPokerSum, 
						iPlayerPoker [iNowPokerGroup - 1, iNowPokerSum - 1], 
						iNowGetPokerNumberSum [iNowPokerGroup - 1],
						HasAce_Player, 
						true,
						false,
						true);
					PlayerState [3].ShowCard (iNowPokerSum,
						iPlayerPoker [iNowPokerGroup, iNowPokerSum - 1],
						iNowGetPokerNumberSum [iNowPokerGroup], 
						HasAce_Player, 
						true,
						false,
						true);
					PlayerState [2].CloseCard (iNowPokerSum + 1);

					m_nTotalBet += iPokerGroupBet [iNowPokerGroup, 0];
				}
				m_GameControl.totalBetValue = m_nTotalBet;
				
				PlayerState [3].CalculateChips_Normal (iPokerGroupBet [3, 0]);
				PlayerState [3].ShowBetChips_Normal (iPokerGroupBet [3, 0], true, 0, false, true);
			}
		}

		/// <summary>
		/// Counts one callback per group. The last one moves to WaitSeperateOver.
		/// </summary>
		public void SeperateAnimOver () {
			AnimOverCount++;
			if (AnimOverCount == iSeparateSum) {
				AnimOverCount = 0;
				m_GameScene = GAME_SCENE.WaitSeperateOver;
			}
		} 
		#endregion

		#region 遊戲接收值
		/// <summary>
		/// Server setup: bytes 1 and 2 hold the machine number and the balance comes from the
		/// lobby. Initial then puts the table into betting, and the history view starts scrolled to
		/// the top and hidden.
		/// </summary>
		public override void gameInitialData (byte[] data)
		{
			m_nMachineNumber = ByteConverter.Current.ToInt16 (data [1], data [2]);
			m_nTotalMoney = Lobby.BasicInfo.Money;

			m_GameControl.machineNo = m_nMachineNumber;

			Initial ();
			RecordView.m_SpeUIScrollBar.value = 0;
			RecordView.hide();
			Game31SoundMgr.m_Instance.PlayMusic (0, 0);
		}

		public override void backToSelector () {
			Game31SoundMgr.m_Instance.StopMusic (0); 
		}

		/// <summary>
		/// Dispatches by the first byte of the message; unknown types are ignored. Message 46
		/// updates a single bonus amount: byte 1 equal to 0 selects the three-sevens amount, any
		/// other value the straight-flush amount.
		/// </summary>
		public override void NetworkHandle (ref byte[] data) {
			switch (data [0]) {
			case (byte)31:
				RecvFirstGetCard (ref data);
				break; 
			case (byte)33:
				RecvGetNewOneCard (ref data);
				break; 
			case (byte)34:
				RecvToSeparateCard (ref data);
				break; 
			case (byte)35:
				RecvToPairForGetNewCard (ref data);
				break; 
			case (byte)39:
				RecvToStopCard (ref data);
				break; 
			case (byte)40:
				RecvToInsuranceCard (ref data);
				break; 
			case (byte)45:
				ThreeofSeven.text = ByteConverter.Current.ToInt32 (data [1], data [2], data [3], data [4]).ToString();
				StraightFlush.text = ByteConverter.Current.ToInt32 (data [5], data [6], data [7], data [8]).ToString ();
				break; 
			case (byte)11:
				RecvToRefreshRecord (ref data);
				break;
			case (byte)20:
				RecvBetFail (ref data);
				break; 
			case (byte)24:
				RecvToDoubleCard (ref data);
				break; 
			case (byte)46:
				if (data [1] == 0) {
					i777BonusMoney = ByteConverter.Current.ToInt32 (data [2], data [3], data [4], data [5]);
				} else {
					iStraightFlushBonusMoney = ByteConverter.Current.ToInt32 (data [2], data [3], data [4], data [5]);
				}
				break; 
			}
		}
		#endregion 

		#region 遊戲接收事件方法
		#region 下注失敗
		/// <summary>
		/// Server refused the bet. The text from byte 1 is shown, and the table is fully reset and
		/// the views re-initialized so betting starts from zero.
		/// </summary>
		private void RecvBetFail (ref byte[] data) {
			if (DebugMode)
				Debug.Log ("下注失敗");

			string msg = ByteArray.readString (new ByteArray (data) { position = 1 });
			Reset ();

			m_GameControl.setBtnExitEnabled (true);
			
			for (SetIndex_i = 0; SetIndex_i < 4; SetIndex_i++) {
				PlayerState [SetIndex_i].ResetChips ();
			}
			UIMsgBox.Show (msg, null, null, MsgBoxType.MsgBoxType_Ok, 0);
			
			BankerState_m.Initial ();
			for (SetIndex_i = 0; SetIndex_i < 4; SetIndex_i++) {
				PlayerState [SetIndex_i].Initial ();
			}
			Initial ();
			m_BetArea.gameObject.SetActive (true);
			m_GameControl.setBtnExitEnabled (true);
		}
		#endregion

		#region 開始下注後，首次拿到兩張牌(牌組1)
		/// <summary>
		/// Layout: bytes 1 and 2 are the player cards, byte 3 the banker upcard, bytes 4 and 5 the
		/// accepted stakes in thousands, and bytes 6 to 9 the balance. If the server accepted less
		/// than was placed, the local stake and chips drop to its value; for example, 50000 placed
		/// with byte 4 = 40 becomes 40000.
		/// </summary>
		private void RecvFirstGetCard (ref byte[] data) {
			iPlayerPoker [0, 0] = Convert.ToInt32 (data [1]);
			iPlayerPoker [0, 1] = Convert.ToInt32 (data [2]);
			iBankerPoker [0] = Convert.ToInt32 (data [3]);

			m_iServerBet_N = Convert.ToInt32 (data [4]) * 1000;
			m_iServerBet_P = Convert.ToInt32 (data [5]) * 1000;

			m_nTotalMoney = ByteConverter.Current.ToInt32 (data [6], data [7], data [8], data [9]);
			if (m_nTotalNormalBet > m_iServerBet_N && m_nTotalPairBet > m_iServerBet_P) {
				m_nTotalNormalBet = m_iServerBet_N;
				m_nTotalPairBet = m_iServerBet_P;
				PlayerState [0].ShowBetChips_Normal (m_nTotalNormalBet, true, 1, false, true);
				PlayerState [0].ShowBetChips_Pair (m_nTotalPairBet, true, 1, false, false, 1, 1);
			} else if (m_nTotalNormalBet > m_iServerBet_N && m_nTotalPairBet == m_iServerBet_P) {
				m_nTotalNormalBet = m_iServerBet_N; 
				PlayerState [0].ShowBetChips_Normal (m_nTotalNormalBet, true, 1, false, true);
			} else if (m_nTotalNormalBet == m_iServerBet_N && m_nTotalPairBet > m_iServerBet_P) {
				m_nTotalPairBet = m_iServerBet_P;
				PlayerState [0].ShowBetChips_Pair (m_nTotalPairBet, true, 1, false, false, 1, 1);
			}
			if (m_nTotalBet != m_iServerBet_N + m_iServerBet_P) {
				m_nTotalBet = m_iServerBet_N + m_iServerBet_P;
			}
			if (!m_bIsTestMode) {
				Lobby.BasicInfo.Money = m_nTotalMoney;
			}
			// Row 0 and m_nTempPairBet are what KeepBet repeats next round.
			iPokerGroupBet [0, 0] = m_nTotalNormalBet;
			iPokerGroupBet [0, 1] = m_nTotalPairBet;
			m_nTempPairBet = iPokerGroupBet [0, 1];
			m_GameControl.totalBetValue = m_nTotalBet;

			iNowPokerSum = 0;
			iPokerNowCardNum_Banker = 0;
			Player_Card01 = ((iPlayerPoker [0, 0] - 1) / 4 + 1);
			if (Player_Card01 > 10) {
				Player_Card01 = 10;
			}
			Player_Card02 = ((iPlayerPoker [0, 1] - 1) / 4 + 1);
			if (Player_Card02 > 10) {
				Player_Card02 = 10;
			}

			// iNowPokerGroup is 1 at this point, so group 1 holds two cards and the banker one
			// before the deal animation starts.
			iNowGetPokerSum [iNowPokerGroup - 1] = 2;
			iNowGetPokerSum [4] = 1;

			iGameStateFlag = 9;
			iGameFlag = 1;
			m_GameScene = GAME_SCENE.SendCard_State1;
		}
		#region FirstcheckCard
		/// <summary>
		/// Ace plus a ten-value card stands at once, unless the banker upcard is 1 or 10, in which
		/// case the word_3 prompt is shown first. Otherwise, since two capped ranks total at most
		/// 20, the choices are always offered. Surrender is allowed unless insured, double on 9 to
		/// 11, and split on equal capped ranks. For example, 9 and 2 make 11, which allows double.
		/// </summary>
		private void FirstcheckCard () {
			if (Player_Card01 == 1 && Player_Card02 == 10 || Player_Card01 == 10 && Player_Card02 == 1) {
				if (BankerGetOneCard == 1 || BankerGetOneCard == 10) {
					iGameFlag = 45;
					m_GameScene = GAME_SCENE.WaitDelayTime;
				} else {
					Stop ();
				}
			} else {
				if (Player_Card01 + Player_Card02 < 21) {
					NextStepBtn.SetActive (true);
					btn_GetOne.isEnabled = true;
					btn_Stop.isEnabled = true;
					if (!bInsuranceBet [iNowPokerGroup - 1]) {
						btn_Capitulate.isEnabled = true;
					} else {
						btn_Capitulate.isEnabled = false;
					}
					if (Player_Card01 + Player_Card02 >= 9 && Player_Card01 + Player_Card02 <= 11) {
						btn_Double.isEnabled = true; 
					} else {
						btn_Double.isEnabled = false;
					} 
					if (Player_Card01 == Player_Card02) {
						btn_Separate.isEnabled = true;
					} else {
						btn_Separate.isEnabled = false;
					}
				}
			}
		}
		#endregion
		#endregion

		#region 判斷玩家拿牌(牌組1,牌組2,牌組3)
		/// <summary>
		/// Byte 2 is the new card code. Its capped rank is added, and if an ace is held and the
		/// total is exactly 11, it becomes 21; for example, ace, 5 and 5 make 11, which becomes 21.
		/// </summary>
		private void RecvGetNewOneCard (ref byte[] data) {
			iNowGetPokerSum [iNowPokerGroup - 1]++;
			iPlayerPoker [iNowPokerGroup - 1, iNowGetPokerSum [iNowPokerGroup - 1] - 1] = Convert.ToInt32 (data [2]);

			GetNewOne = (iPlayerPoker [iNowPokerGroup - 1, iNowGetPokerSum [iNowPokerGroup - 1] - 1] - 1) / 4 + 1;
			if (GetNewOne > 10) {
				GetNewOne = 10;
			}
			iNowGetPokerNumberSum [iNowPokerGroup - 1] += GetNewOne;
			if (GetNewOne == 1 && !HasAce_Player) {
				HasAce_Player = true;
			}
			if (HasAce_Player && iNowGetPokerNumberSum [iNowPokerGroup - 1] == 11) {
				iNowGetPokerNumberSum [iNowPokerGroup - 1] += 10;
			}
		
			iGameStateFlag = 9;
			iGameFlag = 3;
			m_GameScene = GAME_SCENE.SendCard_State1;
		}
		#endregion

		#region 玩家按下停牌
		/// <summary>
		/// Byte 1 is the record entry and bytes 2 to 5 the balance. Banker cards start at byte 7
		/// and fill slots from 1, since slot 0 already holds the upcard. For example, a 9-byte
		/// message copies bytes 7 and 8, giving the banker 3 cards.
		/// </summary>
		private void RecvToStopCard (ref byte[] data) {
			OneRecord = data [1];
			m_nTotalMoney = ByteConverter.Current.ToInt32 (data [2], data [3], data [4], data [5]);

			for (SetIndex_i = 1; SetIndex_i < (data.Length - 6); SetIndex_i++) {	
				iBankerPoker [SetIndex_i] = Convert.ToInt32 (data [6 + SetIndex_i]);
				iNowGetPokerSum [4]++;
			}

			iGameStateFlag = 9;
			iGameFlag = 2;
			m_GameScene = GAME_SCENE.SendCard_State1;
		}
		#endregion

		#region 玩家按下加倍
		/// <summary>
		/// Byte 2 is the doubled card and bytes 3 to 6 the balance. Unlike a hit, there is no
		/// soft-ace adjustment here.
		/// </summary>
		private void RecvToDoubleCard (ref byte[] data) {
			iNowGetPokerSum [iNowPokerGroup - 1]++;
			iPlayerPoker [iNowPokerGroup - 1, iNowGetPokerSum [iNowPokerGroup - 1] - 1] = Convert.ToInt32 (data [2]);
			m_nTotalMoney = ByteConverter.Current.ToInt32 (data [3], data [4], data [5], data [6]);
			if (!m_bIsTestMode) {
				Lobby.BasicInfo.Money = m_nTotalMoney;
			}
			GetNewOne = (iPlayerPoker [iNowPokerGroup - 1, iNowGetPokerSum [iNowPokerGroup - 1] - 1] - 1) / 4 + 1;
			if (GetNewOne > 10) {
				GetNewOne = 10;
			}
			if (GetNewOne == 1 && !HasAce_Player) {
				HasAce_Player = true;
			}
			iNowGetPokerNumberSum [iNowPokerGroup - 1] += GetNewOne;
			
			iGameStateFlag = 9;
			iGameFlag = 4;
			m_GameScene = GAME_SCENE.SendCard_State1;
		}
		#endregion

		#region 玩家按下保險
		/// <summary>
		/// Bytes 1 to 4 are the balance after the insurance stake. Then the player's normal choices
		/// are offered.
		/// </summary>
		private void RecvToInsuranceCard (ref byte[] data) {
			m_nTotalMoney = ByteConverter.Current.ToInt32 (data [1], data [2], data [3], data [4]);
			if (!m_bIsTestMode) {
				Lobby.BasicInfo.Money = m_nTotalMoney;
			}
			FirstcheckCard ();
		}
		#endregion

		#region 玩家按下分牌
		/// <summary>
		/// Bytes 5 to 8 are the balance after the split stake. The group count grows, per-group
		/// state is cleared, and flag 32 rearranges the cards on the next frame.
		/// </summary>
		private void RecvToSeparateCard (ref byte[] data) {
			m_nTotalMoney = ByteConverter.Current.ToInt32 (data [5], data [6], data [7], data [8]);
			if (!m_bIsTestMode) {
				Lobby.BasicInfo.Money = m_nTotalMoney;
			}
			m_nTotalPairBet = 0;
			iSeparateSum++; 
			iNowPokerSum = 1;
			HasAce_Player = false;
			
			iGameFlag = 32; 
			m_GameScene = GAME_SCENE.WaitDelayTime;
		}
		#endregion

		#region 玩家按下加押對子
		/// <summary>
		/// Byte 2 is the card and bytes 3 to 6 the balance. The real pair stake is taken from the
		/// balance change. For example, a prior balance of 100000, a local pair bet of 5000 and a
		/// new balance of 97000 mean the pair stake becomes 3000.
		/// </summary>
		private void RecvToPairForGetNewCard (ref byte[] data) {
			iNowGetPokerSum [iNowPokerGroup - 1]++;
			iPlayerPoker [iNowPokerGroup - 1, iNowGetPokerSum [iNowPokerGroup - 1] - 1] = Convert.ToInt32 (data [2]);
			
			long temp = m_nTotalMoney;
			m_nTotalMoney = ByteConverter.Current.ToInt32 (data [3], data [4], data [5], data [6]);
			if (!m_bIsTestMode) {
				Lobby.BasicInfo.Money = m_nTotalMoney;
			}
			if (DebugMode)
				Debug.Log ("扣除分牌後 加押對子的金額m_nTotalMoney : " + m_nTotalMoney);
			
			if (temp - m_nTotalPairBet != m_nTotalMoney) {
				m_nTotalPairBet = temp - m_nTotalMoney;
				PlayerState [iNowPokerGroup - 1].ShowBetChips_Pair (m_nTotalPairBet, true, 0, false, false, 1, 1);
			}
			iPokerGroupBet [iNowPokerGroup - 1, 1] = m_nTotalPairBet;
			
			GetNewOne = (iPlayerPoker [iNowPokerGroup - 1, iNowGetPokerSum [iNowPokerGroup - 1] - 1] - 1) / 4 + 1;
			if (GetNewOne > 10) {
				GetNewOne = 10;
			}
			// The ace flag is set if either of the group's last two cards is an ace.
			if (GetNewOne == 1 || (iPlayerPoker [iNowPokerGroup - 1, iNowGetPokerSum [iNowPokerGroup - 1] - 2] - 1) / 4 + 1 == 1) {
				if (!HasAce_Player) {
					HasAce_Player = true;
				}
			}
			iNowGetPokerNumberSum [iNowPokerGroup - 1] += GetNewOne;
			
			iGameStateFlag = 9;
			iGameFlag = 5;
			m_GameScene = GAME_SCENE.SendCard_State1;
		}
		#endregion

		#region 遊戲開始後，查詢收到的資料
		/// <summary>
		/// Bytes 3 to 6 and 7 to 10 fill the two labels, and the 20 bytes starting at 11 are the
		/// history. The message must be at least 31 bytes long.
		/// </summary>
		private void RecvToRefreshRecord (ref byte[] data){

			ThreeofSeven.text = ByteConverter.Current.ToInt32 (data [3], data [4], data [5], data [6]).ToString ();
			StraightFlush.text = ByteConverter.Current.ToInt32 (data [7], data [8], data [9], data [10]).ToString ();

			byte[] _clone = new byte[20];
			for (SetIndex_i = 0; SetIndex_i < 20; SetIndex_i++) {
				_clone [SetIndex_i] = data [11 + SetIndex_i];
			}

			ByteArray _recordData = new ByteArray (_clone);
			RecordView.RefreshRecord (_recordData);   
		}
		#endregion 
		#endregion

		#region 其他方法
		/// <summary>
		/// Amount compared with the lobby balance when placing a pair bet: the whole stake before
		/// play starts, only the pair stake once a round is in progress.
		/// </summary>
		private long NowBetTotal () {
			if (!isPlaying) {
				return m_nTotalBet;
			} else {
				return m_nTotalPairBet;
			}
		}

		/// <summary>
		/// Called when chips finish moving. Once the active group's chips are still, it turns back
		/// on the buttons that chip placement turned off: start needs a normal stake, and keep-bet
		/// needs a previous round and the normal zone to be open.
		/// </summary>
		public void MoveChipAnimOver (bool _isNormal) {
			if (!PlayerState [iNowPokerGroup - 1].ChipsIsMoving ()) {
				if (!btn_StartGame.isEnabled) {
					if (m_nTotalNormalBet != 0) {
						btn_StartGame.isEnabled = true; 
					}
				}

				if (!isFirstIntoGame) {
					if (isNormalBetting) {
						if (!btn_KeepBet.isEnabled) {
							btn_KeepBet.isEnabled = true; 
						}
					}
				}
				if (!btn_ClearBet.isEnabled) {
					btn_ClearBet.isEnabled = true;
				}
			}
		}
		#endregion

		#region 下注按鈕
		/// <summary>
		/// Chip buttons only choose the cursor denomination and re-enable the bet zones. PlayBg and
		/// PlayBgPair add that denomination if the balance covers it.
		/// </summary>
		public void OnBetClick (GameObject obj)
		{
			if (obj.name != null) {
				switch (obj.name) {
			case "btn1000":
				if (BetState) {
					if (isNormalBetting) { 
						if (!PlayerState [0].SendBtnBetZoneActive_Normal ()) {
							PlayerState [0].SetBtnBetZoneActive_Normal (true);
						}
					}
					if (isPairBetting) {
						if (!PlayerState [iNowPokerGroup - 1].SendBtnBetZoneActive_Pair ()) {
							PlayerState [iNowPokerGroup - 1].SetBtnBetZoneActive_Pair (true); 
						}
					}
					Game31SoundMgr.m_Instance.PlaySound (1);
					m_CursorSprite.spriteName = "c_1k";
					m_TempSpriteName = m_CursorSprite.spriteName;
				}
				break;
			case "btn5000":
				if (BetState) {
					if (isNormalBetting) { 
						if (!PlayerState [0].SendBtnBetZoneActive_Normal ()) {
							PlayerState [0].SetBtnBetZoneActive_Normal (true);
						}
					}
					if (isPairBetting) {
						if (!PlayerState [iNowPokerGroup - 1].SendBtnBetZoneActive_Pair ()) {
							PlayerState [iNowPokerGroup - 1].SetBtnBetZoneActive_Pair (true); 
						}
					}
				
					Game31SoundMgr.m_Instance.PlaySound (1);
					m_CursorSprite.spriteName = "c_5k";
					m_TempSpriteName = m_CursorSprite.spriteName;
				}
				break;
			case "btn10000":
				if (BetState) {
					if (isNormalBetting) { 
						if (!PlayerState [0].SendBtnBetZoneActive_Normal ()) {
							PlayerState [0].SetBtnBetZoneActive_Normal (true); 
						}
					}
					if (isPairBetting) {
						if (!PlayerState [iNowPokerGroup - 1].SendBtnBetZoneActive_Pair ()) {
							PlayerState [iNowPokerGroup - 1].SetBtnBetZoneActive_Pair (true); 
						}
					}
				
					Game31SoundMgr.m_Instance.PlaySound (1);
					m_CursorSprite.spriteName = "c_10k";
					m_TempSpriteName = m_CursorSprite.spriteName;
				}
				break;
			case "btn50000":
				if (BetState) {
					if (isNormalBetting) { 
						if (!PlayerState [0].SendBtnBetZoneActive_Normal ()) {
							PlayerState [0].SetBtnBetZoneActive_Normal (true);
						}
					}
					if (isPairBetting) {
						if (!PlayerState [iNowPokerGroup - 1].SendBtnBetZoneActive_Pair ()) {
							PlayerState [iNowPokerGroup - 1].SetBtnBetZoneActive_Pair (true); 
						}
					}
				
					Game31SoundMgr.m_Instance.PlaySound (1);
					m_CursorSprite.spriteName = "c_50k";
					m_TempSpriteName = m_CursorSprite.spriteName;
				} 
				break;
			case "PlayBg":
				if (BetState && isNormalBetting) {
					if (m_CursorSprite.spriteName == "c_1k") {
						if (!m_bIsTestMode) {
							if (Lobby.BasicInfo.Money - m_nTotalBet >= 1000) {
								// Keeps the normal stake at or below 50000. 1000 is allowed up to
								// 49000 already placed, 5000 up to 45000, 10000 up to 40000, and
								// 50000 only on an empty stake. For example, 46000 plus 5000 is
								// refused.
								if (m_nTotalNormalBet <= 49000) {
									Game31SoundMgr.m_Instance.PlaySound (2); 
									m_nTotalNormalBet += 1000;
									m_nTotalBet += 1000; 
									PlayerState [0].ShowBetChips_Normal (m_nTotalNormalBet, true, 1, true, true);
									m_GameControl.totalBetValue = m_nTotalBet;
									if (btn_StartGame.isEnabled) {
										btn_StartGame.isEnabled = false;
									}
									if (btn_ClearBet.isEnabled) {
										btn_ClearBet.isEnabled = false;
									}
									if (btn_KeepBet.isEnabled) {
										btn_KeepBet.isEnabled = false; 
									}
								} else {
									UIMsgBox.Show (OverBet_str, null, null, MsgBoxType.MsgBoxType_Ok, 0);
								}
							} else {
								UIMsgBox.Show (Utility.RentetiaUtility.GetSystemMsg (32), null, null, MsgBoxType.MsgBoxType_Ok, 0);
							}
						} else {
							if (m_nTotalNormalBet <= 49000) {
								Game31SoundMgr.m_Instance.PlaySound (2); 
								m_nTotalNormalBet += 1000;
								m_nTotalBet += 1000; 
								PlayerState [0].ShowBetChips_Normal (m_nTotalNormalBet, true, 1, true, true);
								m_GameControl.totalBetValue = m_nTotalBet;
								if (btn_StartGame.isEnabled) {
									btn_StartGame.isEnabled = false;
								}
								if (btn_ClearBet.isEnabled) {
									btn_ClearBet.isEnabled = false;
								}
								if (btn_KeepBet.isEnabled) {
									btn_KeepBet.isEnabled = false; 
								}
							} else {
								UIMsgBox.Show (OverBet_str, null, null, MsgBoxType.MsgBoxType_Ok, 0);
							}
						}
					} else if (m_CursorSprite.spriteName == "c_5k") {
						if (!m_bIsTestMode) {
							if (Lobby.BasicInfo.Money - m_nTotalBet >= 5000) {
								if (m_nTotalNormalBet <= 45000) {
									Game31SoundMgr.m_Instance.PlaySound (2);                            	
									m_nTotalNormalBet += 5000;
									m_nTotalBet += 5000;
									PlayerState [0].ShowBetChips_Normal (m_nTotalNormalBet, true, 2, true, true);
									m_GameControl.totalBetValue = m_nTotalBet;
									if (btn_StartGame.isEnabled) {
										btn_StartGame.isEnabled = false;
									}
									if (btn_ClearBet.isEnabled) {
										btn_ClearBet.isEnabled = false;
									}
									if (btn_KeepBet.isEnabled) {
										btn_KeepBet.isEnabled = false;
									}
								} else {
									UIMsgBox.Show (OverBet_str, null, null, MsgBoxType.MsgBoxType_Ok, 0);
								}
							} else {
								UIMsgBox.Show (Utility.RentetiaUtility.GetSystemMsg (32), null, null, MsgBoxType.MsgBoxType_Ok, 0);
							}
						} else {
							if (m_nTotalNormalBet <= 45000) {
								Game31SoundMgr.m_Instance.PlaySound (2);                            	
								m_nTotalNormalBet += 5000;
								m_nTotalBet += 5000;
								PlayerState [0].ShowBetChips_Normal (m_nTotalNormalBet, true, 2, true, true);
								m_GameControl.totalBetValue = m_nTotalBet;
								if (btn_StartGame.isEnabled) {
									btn_StartGame.isEnabled = false;
								}
								if (btn_ClearBet.isEnabled) {
									btn_ClearBet.isEnabled = false;
								}
								if (btn_KeepBet.isEnabled) {
									btn_KeepBet.isEnabled = false;
								}
							} else {
								UIMsgBox.Show (OverBet_str, null, null, MsgBoxType.MsgBoxType_Ok, 0);
							}
						}
					} else if (m_CursorSprite.spriteName == "c_10k") {
						if (!m_bIsTestMode) {
							if (Lobby.BasicInfo.Money - m_nTotalBet >= 10000) {
								if (m_nTotalNormalBet <= 40000) {
									Game31SoundMgr.m_Instance.PlaySound (2);                           	
									m_nTotalNormalBet += 10000;
									m_nTotalBet += 10000;
									PlayerState [0].ShowBetChips_Normal (m_nTotalNormalBet, true, 3, true, true);
									m_GameControl.totalBetValue = m_nTotalBet;
									if (btn_StartGame.isEnabled) {
										btn_StartGame.isEnabled = false;
									}
									if (btn_ClearBet.isEnabled) {
										btn_ClearBet.isEnabled = false;
									}
									if (btn_KeepBet.isEnabled) {
										btn_KeepBet.isEnabled = false;
									}
								} else {
									UIMsgBox.Show (OverBet_str, null, null, MsgBoxType.MsgBoxType_Ok, 0);
								}
							} else {
								UIMsgBox.Show (Utility.RentetiaUtility.GetSystemMsg (32), null, null, MsgBoxType.MsgBoxType_Ok, 0);
							}
						} else {
							if (m_nTotalNormalBet <= 40000) {
								Game31SoundMgr.m_Instance.PlaySound (2);                           	
								m_nTotalNormalBet += 10000;
								m_nTotalBet += 10000;
								PlayerState [0].ShowBetChips_Normal (m_nTotalNormalBet, true, 3, true, true);
								m_GameControl.totalBetValue = m_nTotalBet;
								if (btn_StartGame.isEnabled) {
									btn_StartGame.isEnabled = false;
								}
								if (btn_ClearBet.isEnabled) {
									btn_ClearBet.isEnabled = false;
								}
								if (btn_KeepBet.isEnabled) {
									btn_KeepBet.isEnabled = false;
								}
							} else {
								UIMsgBox.Show (OverBet_str, null, null, MsgBoxType.MsgBoxType_Ok, 0);
							}
						}
					} else if (m_CursorSprite.spriteName == "c_50k") {
						if (!m_bIsTestMode)
						{	
							if (Lobby.BasicInfo.Money - m_nTotalBet >= 50000) {
								if (m_nTotalNormalBet == 0) {
									Game31SoundMgr.m_Instance.PlaySound (2);                            	
									m_nTotalNormalBet += 50000;
									m_nTotalBet += 50000;
									PlayerState [0].ShowBetChips_Normal (m_nTotalNormalBet, true, 4, true, true);
									m_GameControl.totalBetValue = m_nTotalBet;
									if (btn_StartGame.isEnabled) {
										btn_StartGame.isEnabled = false;
									}
									if (btn_ClearBet.isEnabled) {
										btn_ClearBet.isEnabled = false;
									}
									if (btn_KeepBet.isEnabled) {
										btn_KeepBet.isEnabled = false;
									}
								} else {
									UIMsgBox.Show (OverBet_str, null, null, MsgBoxType.MsgBoxType_Ok, 0);
								}
							} else {
								UIMsgBox.Show (Utility.RentetiaUtility.GetSystemMsg (32), null, null, MsgBoxType.MsgBoxType_Ok, 0);
							}
						} else {
							if (m_nTotalNormalBet == 0) {
								Game31SoundMgr.m_Instance.PlaySound (2);                            	
								m_nTotalNormalBet += 50000;
								m_nTotalBet += 50000;
								PlayerState [0].ShowBetChips_Normal (m_nTotalNormalBet, true, 4, true, true);
								m_GameControl.totalBetValue = m_nTotalBet;
								if (btn_StartGame.isEnabled) {
									btn_StartGame.isEnabled = false;
								}
								if (btn_ClearBet.isEnabled) {
									btn_ClearBet.isEnabled = false;
								}
								if (btn_KeepBet.isEnabled) {
									btn_KeepBet.isEnabled = false;
								}
							} else {
								UIMsgBox.Show (OverBet_str, null, null, MsgBoxType.MsgBoxType_Ok, 0);
							}
						}
					}
				}
				break;
			case "PlayBgPair":
				if (BetState && isPairBetting) {
					if (m_CursorSprite.spriteName == "c_1k") {
						if (!m_bIsTestMode) {
							// Pair stakes are capped at 10000. 1000 is allowed up to 9000, 5000 up
							// to 5000, 10000 only on an empty stake, and the 50000 chip never.
							if (Lobby.BasicInfo.Money - NowBetTotal () >= 1000) {
								if (m_nTotalPairBet <= 9000) {
									Game31SoundMgr.m_Instance.PlaySound (2);
									m_nTotalPairBet += 1000;
									m_nTotalBet += 1000;
									PlayerState [iNowPokerGroup - 1].
										ShowBetChips_Pair (m_nTotalPairBet, true, 1, true, false, iSeparateSum, iNowPokerGroup);
									m_GameControl.totalBetValue = m_nTotalBet;
									if (btn_StartGame.isEnabled) {
										btn_StartGame.isEnabled = false;
									}
									if (btn_ClearBet.isEnabled) {
										btn_ClearBet.isEnabled = false;
									}
									if (btn_KeepBet.isEnabled) {
										btn_KeepBet.isEnabled = false;
									}
								} else {
									UIMsgBox.Show (OverBet_str, null, null, MsgBoxType.MsgBoxType_Ok, 0);
								}
							} else {
								UIMsgBox.Show (Utility.RentetiaUtility.GetSystemMsg (32), null, null, MsgBoxType.MsgBoxType_Ok, 0);
							}
						} else {
							if (m_nTotalPairBet <= 9000) {
								Game31SoundMgr.m_Instance.PlaySound (2);
								m_nTotalPairBet += 1000;
								m_nTotalBet += 1000;
								PlayerState [iNowPokerGroup - 1].
										ShowBetChips_Pair (m_nTotalPairBet, true, 1, true, false, iSeparateSum, iNowPokerGroup);
								m_GameControl.totalBetValue = m_nTotalBet;
								if (btn_StartGame.isEnabled) {
									btn_StartGame.isEnabled = false;
								}
								if (btn_ClearBet.isEnabled) {
									btn_ClearBet.isEnabled = false;
								}
								if (btn_KeepBet.isEnabled) {
									btn_KeepBet.isEnabled = false;
								}
							} else {
								UIMsgBox.Show (OverBet_str, null, null, MsgBoxType.MsgBoxType_Ok, 0);
							}
						}
					} else if (m_CursorSprite.spriteName == "c_5k") {
						if (!m_bIsTestMode) {
							if (Lobby.BasicInfo.Money - NowBetTotal () >= 5000) {
								if (m_nTotalPairBet <= 5000) {
									Game31SoundMgr.m_Instance.PlaySound (2);
									m_nTotalPairBet += 5000;
									m_nTotalBet += 5000;
									PlayerState [iNowPokerGroup - 1].
										ShowBetChips_Pair (m_nTotalPairBet, true, 2, true, false, iSeparateSum, iNowPokerGroup);
									m_GameControl.totalBetValue = m_nTotalBet;
									if (btn_StartGame.isEnabled) {
										btn_StartGame.isEnabled = false;
									}
									if (btn_ClearBet.isEnabled) {
										btn_ClearBet.isEnabled = false;
									}
									if (btn_KeepBet.isEnabled) {
										btn_KeepBet.isEnabled = false;
									}
								} else {
									UIMsgBox.Show (OverBet_str, null, null, MsgBoxType.MsgBoxType_Ok, 0);
								}
							} else {
								UIMsgBox.Show (Utility.RentetiaUtility.GetSystemMsg (32), null, null, MsgBoxType.MsgBoxType_Ok, 0);
							}
						} else {
							if (m_nTotalPairBet <= 5000) {
								Game31SoundMgr.m_Instance.PlaySound (2);
								m_nTotalPairBet += 5000;
								m_nTotalBet += 5000;
								PlayerState [iNowPokerGroup - 1].
										ShowBetChips_Pair (m_nTotalPairBet, true, 2, true, false, iSeparateSum, iNowPokerGroup);
								m_GameControl.totalBetValue = m_nTotalBet;
								if (btn_StartGame.isEnabled) {
									btn_StartGame.isEnabled = false;
								}
								if (btn_ClearBet.isEnabled) {
									btn_ClearBet.isEnabled = false;
								}
								if (btn_KeepBet.isEnabled) {
									btn_KeepBet.isEnabled = false;
								}
							} else {
								UIMsgBox.Show (OverBet_str, null, null, MsgBoxType.MsgBoxType_Ok, 0);
							}
						}
					} else if (m_CursorSprite.spriteName == "c_10k") {
						if (!m_bIsTestMode) {
							if (Lobby.BasicInfo.Money - NowBetTotal () >= 10000) {
								if (m_nTotalPairBet <= 0) {
									Game31SoundMgr.m_Instance.PlaySound (2);
									m_nTotalPairBet += 10000;
									m_nTotalBet += 10000;
									m_GameControl.totalBetValue = m_nTotalBet;
									PlayerState [iNowPokerGroup - 1].
										ShowBetChips_Pair (m_nTotalPairBet, true, 3, true, false, iSeparateSum, iNowPokerGroup);
									if (btn_StartGame.isEnabled) {
										btn_StartGame.isEnabled = false;
									}
									if (btn_ClearBet.isEnabled) {
										btn_ClearBet.isEnabled = false;
									}
									if (btn_KeepBet.isEnabled) {
										btn_KeepBet.isEnabled = false;
									}
								} else {
									UIMsgBox.Show (OverBet_str, null, null, MsgBoxType.MsgBoxType_Ok, 0);
								}
							} else {
								UIMsgBox.Show (Utility.RentetiaUtility.GetSystemMsg (32), null, null, MsgBoxType.MsgBoxType_Ok, 0);
							}
						} else {
							if (m_nTotalPairBet <= 0) {
								Game31SoundMgr.m_Instance.PlaySound (2);
								m_nTotalPairBet += 10000;
								m_nTotalBet += 10000;
								m_GameControl.totalBetValue = m_nTotalBet;
								PlayerState [iNowPokerGroup - 1].
										ShowBetChips_Pair (m_nTotalPairBet, true, 3, true, false, iSeparateSum, iNowPokerGroup);
								if (btn_StartGame.isEnabled) {
									btn_StartGame.isEnabled = false;
								}
								if (btn_ClearBet.isEnabled) {
									btn_ClearBet.isEnabled = false;
								}
								if (btn_KeepBet.isEnabled) {
									btn_KeepBet.isEnabled = false;
								}
							} else {
								UIMsgBox.Show (OverBet_str, null, null, MsgBoxType.MsgBoxType_Ok, 0);
							}
						}
					} else if (m_CursorSprite.spriteName == "c_50k") {
						UIMsgBox.Show (OverBet_str, null, null, MsgBoxType.MsgBoxType_Ok, 0);
					}
				}
				break;
			default:
				break;
			}
			}
		}
		#endregion
	}
}
