/*
 * Runs the client side of a six-area betting round at one table. It takes stage, result, bet and
 * money messages from the server and drives a frame-counted state machine in Update that plays the
 * shake, countdown, open and payout steps, then hands any win to an optional double-or-nothing
 * game. RecvServerStage starts a once-a-second DoCountDown schedule that moves the round into
 * result display. RecvServerResult scores the local bets, and the payout sequence ends in
 * onRunScoreEnd, which resets the round and waits for the next one. The client keeps its own
 * running balance next to the server's figure and reports any mismatch through SendErrorLog; a
 * stage or result that arrives while an earlier result is still pending makes the player leave the
 * table.
 */
using UnityEngine;
using System.Collections.Generic;
using Public;
using Utility;

namespace Game64
{
	public class Game64Main : MonoBehaviour
	{
		/// <summary>
		/// Local stage, advanced by Update and the DoGameStage methods; it can lag behind the
		/// server, whose stage is kept separately in m_ServerStage.
		/// </summary>
		public enum GameStage
		{
			eInit,
			ePlayShake,
			eWaitCountDown,
			eCountDown,
			eShowResult,
			eWaitNextRound,
		};

		/// <summary>
		/// Server stage as last reported to RecvServerStage: values 0 to 20 map to eCountDown, 254
		/// to eShowResult and 255 to eWaitNextRound.
		/// </summary>
		public enum ServerStage
		{
			eCountDown,
			eShowResult,
			eWaitNextRound,
		};

		public GameStage m_GameStage;
		public ServerStage m_ServerStage = ServerStage.eWaitNextRound;
		public CGameControlMgr m_GameControlMgr;

		public GameData m_GameData;
		public BetAreaMgr m_BetAreaMgr;
		public CountDownMgr m_CountDownMgr;
		public TextMgr m_TextMgr;
		public ResultList m_ResultList;
		public PlayerList m_PlayerList;
		public DiceAnimMgr m_DiceAnimMgr;
		public DoubleGameMgr m_DoubleGameMgr;

		public UIButton m_btnBet;
		public UIButton m_btnCancel;
		public UIButton m_btnAgain;
		public UIButton m_btnAutoPlay;
		public UISprite m_sprBtnAutoPlay;


		/// <summary>
		/// Sent as a single byte in the bet packet, so only its low eight bits reach the server.
		/// </summary>
		private int m_nTableNum;

		public bool m_bIsBet;
		public bool m_bAutoMode;

		/// <summary>
		/// True from Init until the first round completes in onRunScoreEnd; while set, neither
		/// Update nor a live 255 stage starts a shake, so a player who joins mid-round waits for a
		/// countdown instead.
		/// </summary>
		private bool m_bInitGame;

		/// <summary>
		/// Set on entering the countdown stage and cleared by Reset and DoGameStageShowResult;
		/// while set, later stage messages and the end of a shake or double game re-apply
		/// DoSetAreaEnable.
		/// </summary>
		private bool m_bSetBetAreaEnable;

		/// <summary>
		/// Seconds left, taken from the server and then lowered by one on each DoCountDown call;
		/// result display starts when it reaches -1.
		/// </summary>
		private int m_nCountDownTimer;
		/// <summary>
		/// True once this round's result is in; a second result, or a new countdown while it is
		/// set, is treated as the client falling out of sync.
		/// </summary>
		private bool m_bRecvResult;
		private int m_nResult;
		private bool m_bPlaying;
		public bool m_bDoubleGamePlaying;
		private bool m_bRunDoubleGameScore;
		/// <summary>
		/// Keeps a single InvokeRepeating schedule of DoCountDown; cleared when the countdown
		/// passes zero.
		/// </summary>
		private bool m_bCountDownLock;

		/// <summary>
		/// Step inside the current GameStage; m_nTick counts Update calls inside that step, and
		/// both are zeroed on each stage change.
		/// </summary>
		private int m_nStep;
		private int m_nTick;
		/// <summary>
		/// True once the shake has played this round, or on joining during result or wait, so the
		/// next countdown can start without another shake.
		/// </summary>
		private bool m_bPlayShake;
		/// <summary>
		/// Marks out-of-order messages; the next check in Update, onRunScoreEnd or
		/// DoGameStageCountDown then calls DoTotallyDelay, which leaves the table.
		/// </summary>
		private bool m_bTotallyDelay;

		private bool m_bPlayWinChipManySound;
		private bool m_bPlayWinChipLessSound;

		/// <summary>
		/// Balance reported by the server and the balance the client computes itself (lobby balance
		/// minus bets plus wins); the two are compared after each result and after each double
		/// round.
		/// </summary>
		private long m_nServerFinalMoney;
		private long m_nClientFinalMoney; 

		/// <summary>
		/// Win carried into the double game, doubled on each success and zeroed on failure; the
		/// next field holds the balance right after the bet was paid, which this win is added to
		/// for the comparison.
		/// </summary>
		private int tempDoubleGameTotalWin = 0;
		private long tempClientBeforeEnterDoubleGameMoney = 0L;

		/// <summary>
		/// Every received result, oldest first; onRunScoreEnd removes the head, so any entry left
		/// after that belongs to a round the client has not yet shown.
		/// </summary>
		private List<int> m_RecvResult = new List<int>();

		private int m_nNowBetChip; 
		/// <summary>
		/// All per-area arrays here are indexed 0 to 5, one slot per bet area.
		/// </summary>
		private int[] m_nSelfBet = new int[6];
		private int m_nSelfTotalBet;
		private int[] m_nSelfWin = new int[6];
		private int m_nTotalWin;
		/// <summary>
		/// The first array adds every confirmed bet at once; the second only grows as chip-move
		/// animations land, so the chips on screen catch up with the real total.
		/// </summary>
		private int[] m_nTotalPlayerBet = new int[6];
		private int[] m_nTempTotalPlayerBet = new int[6];

		private Game64Help m_helpObj;
		/// <summary>
		/// Player names in the server's seat order; the index passed to RecvOtherPlayerBet and
		/// RemovePlayerDatas(int) is a position in this list.
		/// </summary>
		private List<string> m_PlayerDatas = new List<string>();

		public int GetNowBetChip()
		{
			return m_nNowBetChip;
		}

		public void SetNowBetChip(int betChip)
		{
			m_nNowBetChip = betChip;
		}

		public void SetSelfTotalBet(int value)
		{
			m_nSelfTotalBet = value;
		}

		public int GetSelfBet(int betAreaIndex)
		{
			return m_nSelfBet[betAreaIndex];
		}

		public void SetSelfBet(int betAreaIndex, int money)
		{
			m_nSelfBet[betAreaIndex] = money;
		}
			
		public void SetTotalWin(int value)
		{
			m_nTotalWin = value;
		}

		public int GetSelfWin(int betAreaIndex)
		{
			return m_nSelfWin[betAreaIndex];
		}

		public void SetSelfWin(int betAreaIndex, int money)
		{
			m_nSelfWin[betAreaIndex] = money;
		}

		public void AddSelfWin(int betAreaIndex, int money)
		{
			m_nSelfWin[betAreaIndex] += money;
		}

		public int GetTotalPlayerBet(int betAreaIndex)
		{
			return m_nTotalPlayerBet[betAreaIndex];
		}

		public void SetTotalPlayerBet(int betAreaIndex, int money)
		{
			m_nTotalPlayerBet[betAreaIndex] = money;
		}

		public void AddTotalPlayerBet(int betAreaIndex, int money)
		{
			m_nTotalPlayerBet[betAreaIndex] += money;
		}
			
		public int GetTempTotalPlayerBet(int betAreaIndex)
		{
			return m_nTempTotalPlayerBet[betAreaIndex];
		}

		public void SetTempTotalPlayerBet(int betAreaIndex, int money)
		{
			m_nTempTotalPlayerBet[betAreaIndex] = money;
		}

		public void AddTempTotalPlayerBet(int betAreaIndex, int money)
		{
			m_nTempTotalPlayerBet[betAreaIndex] += money;
		}
			
		/// <summary>
		/// A name already present is ignored, both in this list and in the on-screen PlayerList.
		/// </summary>
		public void AddPlayerDatas(string playerName)
		{
			if (!m_PlayerDatas.Contains(playerName))
			{
				m_PlayerDatas.Add(playerName);
				m_PlayerList.add(playerName);
			}
		}

		/// <summary>
		/// Removes by position but never the local player; out-of-range indices do nothing. Later
		/// entries shift down by one afterwards, so an index always refers to the list as it stands
		/// now.
		/// </summary>
		public void RemovePlayerDatas(int index)
		{
			if (index >= 0)
			{
				if (index < m_PlayerDatas.Count)
				{
					string playerName = m_PlayerDatas[index];
					if (!playerName.Equals (Lobby.BasicInfo.playerName))
					{
						RemovePlayerDatas (playerName);
					}
				}
			}
		}

		public void RemovePlayerDatas(string playerName)
		{
			if (m_PlayerDatas.Contains(playerName))
			{
				bool bISRemove = m_PlayerDatas.Remove(playerName);
				m_PlayerList.remove(playerName);
			}
		}

		/// <summary>
		/// Subscribing onRunScoreEnd to the score-run finish event is how the payout started in
		/// Update hands control back to this class.
		/// </summary>
		void Awake ()
		{
			m_GameData = new GameData ();
			m_GameControlMgr.onRunScoreEnd.Add(new EventDelegate(onRunScoreEnd));
			m_ResultList.SetGameName(GameRoot.instance.m_nGameID);
		}

		public void SetBtnExitEnable(bool isEnable)
		{
            Lobby.BasicInfo.BackEnabled = isEnable;
		}

		public void Init(int tableNum)
		{
			// Both balances start from the lobby balance, so later mismatch checks measure from
			// this point.
			m_nClientFinalMoney = Lobby.BasicInfo.Money;
			m_nServerFinalMoney = Lobby.BasicInfo.Money;
			m_nTableNum = tableNum;
			m_GameControlMgr.reset();
			m_GameControlMgr.setMachineNo(tableNum.ToString());
			m_BetAreaMgr.Init ();
			m_bTotallyDelay = false;
			m_bCountDownLock = false;
			m_bIsBet = false;
			m_bPlaying = false;
			m_bInitGame = true;
			m_bRunDoubleGameScore = false;
			m_bDoubleGamePlaying = false;
			m_RecvResult.Clear();
			m_GameStage = Game64Main.GameStage.eInit;
			m_PlayerDatas.Clear ();
			Reset ();
			m_ResultList.hide();
			m_DiceAnimMgr.Stop();
			m_DoubleGameMgr.Reset();
			m_PlayerList.init();
			m_CountDownMgr.SetVisible (false);
			setInfoBg (false);
			m_bAutoMode = false;
			m_btnAutoPlay.normalSprite = "btn_au1";
			m_btnAutoPlay.hoverSprite = "btn_au1";
			m_btnAutoPlay.pressedSprite = "btn_au2";
			m_btnAutoPlay.disabledSprite = "btn_au3";
			m_btnAutoPlay.isEnabled = false;
			m_btnBet.isEnabled = false;
			m_btnAgain.isEnabled = false;
			m_btnCancel.isEnabled = false;
			SetBtnExitEnable (true);

			// Both background tracks are started and the double-game track is muted; DoubleGameEnd
			// restores this same mute pairing.
			SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.ngBgm, 0, false, true);
			SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.DoubleBgm, 1, false, true);

			SoundMgr.m_Instance.MuteMusic (SoundMgr.m_Instance.ngBgm, 0, false);
			SoundMgr.m_Instance.MuteMusic (SoundMgr.m_Instance.DoubleBgm, 1, true);
		}

		/// <summary>
		/// init is true for the first stage message after joining, which lets the client jump
		/// straight into whatever the server is doing instead of waiting for its own shake.
		/// </summary>
		public void RecvServerStage(bool init, int stage)
		{
			if (stage >= 0 && stage <= 20)
			{
				m_ServerStage = ServerStage.eCountDown;

				if (!m_bDoubleGamePlaying)
				{
					// A new countdown while a result is still pending means the client is a round
					// behind; the desync is flagged and the timer is left as it was.
					if (m_GameStage == GameStage.eCountDown && m_bRecvResult)
					{
						m_bTotallyDelay = true;
						return;
					}
				}

				m_nCountDownTimer = stage;
				m_CountDownMgr.SetNumber (m_nCountDownTimer);
				// Later stage messages only correct the timer value. Example: stage 20 arrives,
				// and one second later DoCountDown shows 19.
				if (!m_bCountDownLock)
				{
					m_bCountDownLock = true;	
					InvokeRepeating ("DoCountDown", 1.0f, 1.0f);	
				}

				// After joining, the countdown starts at once; otherwise only after the shake has
				// finished (eWaitCountDown). A countdown that arrives mid-shake is picked up by
				// Update when the shake ends.
				if (init)
				{
					DoGameStageCountDown ();
				}
				else
				{
					if (m_GameStage == GameStage.eWaitCountDown)
					{
						DoGameStageCountDown ();
					}
				}

				if (m_bSetBetAreaEnable)
				{
					DoSetAreaEnable ();
				}
			}
			else if (stage == 254) //show result
			{
				m_ServerStage = ServerStage.eShowResult;

				// Joining during result display sets m_bPlayShake, so the next countdown skips the
				// shake.
				if (init)
				{
					m_bPlayShake = true;
					DoGameStageWaitNextRound();
					m_TextMgr.Show (TextMgr.TextType.eWaitNext, true);

					if (!GameRoot.instance.m_GameMain.m_bDoubleGamePlaying) 
					{
						SoundMgr.m_Instance.PlayVoice(SoundMgr.m_Instance.waitNext, true);
					}
				}
			}
			else if (stage == 255)
			{
				m_ServerStage = ServerStage.eWaitNextRound;
				if (init)
				{
					m_bPlayShake = true;
					DoGameStageWaitNextRound ();
					m_TextMgr.Show (TextMgr.TextType.eWaitNext, true);
					if (!GameRoot.instance.m_GameMain.m_bDoubleGamePlaying) 
					{
						SoundMgr.m_Instance.PlayVoice(SoundMgr.m_Instance.waitNext, true);
					}
				}
				else
				{
					// A live 255 ends the wait and starts the next round's shake, but not before
					// the first full round after Init.
					if (!m_bInitGame)
					{
						if (m_GameStage == GameStage.eWaitNextRound)
						{
							m_nStep = 0;
							m_nTick = 0;
							m_TextMgr.Show (TextMgr.TextType.eWaitNew, true);
							if (!GameRoot.instance.m_GameMain.m_bDoubleGamePlaying) 
							{
								SoundMgr.m_Instance.PlayVoice(SoundMgr.m_Instance.waitNew, true);
							}
							DoGameStagePlayShake ();
						}
					}
				}
			}
		}

		/// <summary>
		/// The first result of a round is scored and checked against the server's money; a second
		/// one before onRunScoreEnd marks desync and is not scored. Example: a 1000 balance minus a
		/// 100 bet leaves 900, a win of 195 makes the client expect 1095, and any other finalMoney
		/// is logged.
		/// </summary>
		public void RecvServerResult(int result,int finalMoney)
		{
			m_RecvResult.Add (result);

			if (m_bRecvResult)
			{
				m_bTotallyDelay = true;

                return;
			}


			m_bRecvResult = true;
			m_nResult = result;
			m_DiceAnimMgr.SetDiceResult (result);

			// During a double game, scoring and the money check are skipped; RecvFinalMoney
			// compares money for that game.
			if (!m_bDoubleGamePlaying) 
			{
				CountScore ();

                long tempClientAfterBetMoney = m_nClientFinalMoney;

                m_nServerFinalMoney = finalMoney;
				m_nClientFinalMoney += m_nTotalWin;

				if (m_nServerFinalMoney != m_nClientFinalMoney) 
				{
                    string strLog = string.Empty;
                    strLog = "[Erroe Money]_";

                    strLog += "RecvServerResult : " + result + ";";

                    strLog += "ServerFinalMoney : " + m_nServerFinalMoney + ", ClientFinalMoney : " + m_nClientFinalMoney + ";";

                    strLog += "tempClientAfterBetMoney : " + tempClientAfterBetMoney + ";";
                    strLog += "Bet : ";
                    // The log carries the result, both balances, the post-bet balance, all six
                    // bets and the computed win, so the gap can be traced.
                    for (int i = 0; i < 6; ++i) 
                    {
                        strLog += GetSelfBet(i) + ",";
                    }
                    strLog += ";";

                    strLog += "TotalWin : " + m_nTotalWin + ";"; 
                    
                    SendErrorLog(strLog);
				}
			}
		}

		/// <summary>
		/// Disables every betting button; restoring the bet areas is left to
		/// BetAreaMgr.RecvBetFailed.
		/// </summary>
		public void RecvServerBetFailed()
		{
			m_BetAreaMgr.RecvBetFailed ();
			m_btnBet.isEnabled = false;
			m_btnAgain.isEnabled = false;
			m_btnCancel.isEnabled = false;
			m_btnAutoPlay.isEnabled = false;
		}

		/// <summary>
		/// bets must hold at least six values. The confirmed amounts replace the on-screen own
		/// chips and are added to both table totals. Their sum is taken from the lobby balance at
		/// once and becomes the base for both money checks.
		/// </summary>
		public void RecvServerBetSuccess(int[] bets)
		{
			m_bIsBet = true;

			int number_all_bet = 0;
			for (int i = 0; i < 6; ++i)
			{
				m_BetAreaMgr.m_SelfBetChips [i].bet = 0;
				m_BetAreaMgr.m_SelfBetChips [i].setLabel (0, (int)Game64BetAreaUnit.eType.eNone);
				m_BetAreaMgr.SetCurBet (i, bets [i]);
				SetSelfBet (i, bets [i]);

				number_all_bet += bets [i];

				// Only positive amounts go into the table totals and get an own-chip label; the
				// other areas keep the cleared label.
				if (bets[i] > 0)
				{
					AddTotalPlayerBet (i, bets [i]);

					AddTempTotalPlayerBet (i, bets [i]);
					m_BetAreaMgr.m_OtherBetChips [i].bet = GetTempTotalPlayerBet (i);
					m_BetAreaMgr.m_SelfBetChips [i].setLabel (bets [i], (int)Game64BetAreaUnit.eType.eOwn);
				}
			}

			SetSelfTotalBet (number_all_bet);
			m_GameControlMgr.totalBetValue = number_all_bet;

			Lobby.BasicInfo.Money -= m_nSelfTotalBet;

                m_nClientFinalMoney = Lobby.BasicInfo.Money;

                tempClientBeforeEnterDoubleGameMoney = m_nClientFinalMoney;

			m_BetAreaMgr.RecvBetSuccess ();

			m_TextMgr.Show (TextMgr.TextType.eWaitOpening, true);

			if (!GameRoot.instance.m_GameMain.m_bDoubleGamePlaying) 
			{
				SoundMgr.m_Instance.PlayVoice (SoundMgr.m_Instance.wait, true);
			}
		}

		/// <summary>
		/// Stops the countdown schedule so DoCountDown no longer fires after leaving.
		/// </summary>
		public void RecvExitGame()
		{
			CancelInvoke ("DoCountDown");
			m_PlayerList.resetScroll();
		}

        /// <summary>
        /// Last double outcome (0 lost, 1 won, -1 none); RecvFinalMoney reads and clears it, so it
        /// has to arrive after RecvBetDouble.
        /// </summary>
        private int recvBetDoubleStage = -1;
		/// <summary>
		/// Any stage other than 1 is shown as a loss.
		/// </summary>
		public void RecvBetDouble(int stage, string msg)
		{
			bool bWin = false;

			recvBetDoubleStage = stage;

			if (stage == 0)
			{
				bWin = false;
			}
			else if (stage == 1)
			{
				bWin = true;
			}
				
			m_DoubleGameMgr.RecvServer (bWin, msg);
		}

        /// <summary>
        /// Acts only while a double game runs, and a negative finalMoney is ignored. Example: a
        /// post-bet balance of 900 and a carried win of 250; a success doubles the win to 500 and
        /// the client expects 1400, while a failure zeroes it and the client expects 900. With no
        /// recorded outcome, the expected balance is left unchanged.
        /// </summary>
        public void RecvFinalMoney(long finalMoney)
        {
			if (m_bDoubleGamePlaying) 
			{
				string msg = string.Empty;

				if (finalMoney < 0L)
				{
				}
				else
				{
					long tempClientBeforeBeDoubletMoney = m_nClientFinalMoney;

					m_nServerFinalMoney = finalMoney;

					if (recvBetDoubleStage == 1)
					{
						msg = "Double Success";

						tempDoubleGameTotalWin = tempDoubleGameTotalWin * 2;
						m_nClientFinalMoney = tempClientBeforeEnterDoubleGameMoney + tempDoubleGameTotalWin;
					}
					else if (recvBetDoubleStage == 0)
					{
						msg = "Double Failed";

						tempDoubleGameTotalWin = 0;
						m_nClientFinalMoney = tempClientBeforeEnterDoubleGameMoney;
					}

					// Cleared so a repeated final-money message is compared without applying the
					// outcome twice.
					recvBetDoubleStage = -1;

					if (m_nServerFinalMoney != m_nClientFinalMoney) 
					{
                        string strLog = string.Empty;
                        strLog = "[Erroe Money]_";

                        strLog += "tempClientBeforeEnterDoubleGameMoney : " + tempClientBeforeEnterDoubleGameMoney + ";";

						strLog += "RecvBetDouble : " + msg + ";";

                        strLog += "ServerFinalMoney : " + m_nServerFinalMoney + ", ClientFinalMoney : " + m_nClientFinalMoney + ";";

                        strLog += "tempClientBeforeBeDoubletMoney : " + tempClientBeforeBeDoubletMoney + ";";

                        strLog += "DoubleGameTotalWin : " + tempDoubleGameTotalWin + ";";

                        SendErrorLog(strLog);
					}
				}
			}
        }

		/// <summary>
		/// Another player's bets count toward the table total at once, but the visible pile grows
		/// only through onOtherPlayerChipMoveEnd as each animated chip lands. The local player's
		/// own bets are skipped because RecvServerBetSuccess already counted them.
		/// </summary>
		public void RecvOtherPlayerBet(int index, int[] bets)
		{
			if (index >= 0)
			{
				if (index < m_PlayerDatas.Count)
				{
					string playerName = m_PlayerDatas [index];

					if (playerName.Equals (Lobby.BasicInfo.playerName))
					{
						return;
					}

					for (int i = 0; i < 6; ++i)
					{
                        if (bets[i] > 0)
                        {
                            AddTotalPlayerBet(i, bets[i]);
                        }
					}

					m_BetAreaMgr.m_OtherPlayerChipMoveAnimMgr.addData (playerName, bets, onOtherPlayerChipMoveEnd, null);
				}
			}
		}

		/// <summary>
		/// The packet is command byte 20, a table-number byte and the count of non-empty areas,
		/// then each such area's index byte followed by ByteUtility.ToBytes of its amount. Example:
		/// bets only on areas 1 and 4 give the header 20, table, 2 and then two index-plus-amount
		/// groups. Offline, the six raw amounts go to the test panel instead.
		/// </summary>
		public void SendBet()
		{
			int betBtnCount = 0;
			int lastButIndex = 0;

			byte[] betByteSet;
			byte[] data = new byte[0];

			for (int i = 0; i < 6; ++i) 
			{
				int number_bet = m_BetAreaMgr.GetCurBet (i);

				if (number_bet > 0)
				{
					betBtnCount++;
					lastButIndex = i;
					betByteSet = ByteUtility.Concat(new byte[][]{ new byte[]{(byte)lastButIndex}, ByteUtility.ToBytes(number_bet) });
					data = ByteUtility.Concat(new byte[][]{ data, betByteSet });
				}
			}

			if (GameRoot.instance.m_bOffline)
			{
				int[] bets = new int[6];

				for (int i = 0; i < bets.Length; ++i)
				{
					bets [i] = m_BetAreaMgr.GetCurBet (i);
				}

				GameRoot.instance.m_TestPanel.RecvBet (bets);
			}
			else
			{
				byte[] jData = ByteUtility.Concat(new byte[][]{ new byte[] { 20, (byte)(m_nTableNum), (byte)betBtnCount }, data });
				GameNetworkMgr.Current.Send (jData);
			}

			// Chip selection and exit stay off until the server confirms or rejects the bet; auto
			// play is enabled now that a bet exists.
			m_BetAreaMgr.SetSelectChipEnable (false);
			m_btnBet.isEnabled = false;
			m_btnAgain.isEnabled = false;
			m_btnCancel.isEnabled = false;
			m_btnAutoPlay.isEnabled = true;

			SetBtnExitEnable (false);
		}

		/// <summary>
		/// Negative areas and amounts of zero or less are ignored.
		/// </summary>
		void onOtherPlayerChipMoveEnd(int betAreaIndex, int betMoney)
		{
			if (betAreaIndex < 0)
				return;
			if (betMoney <= 0)
				return;

			AddTempTotalPlayerBet (betAreaIndex, betMoney);

			m_BetAreaMgr.m_OtherBetChips [betAreaIndex].bet = GetTempTotalPlayerBet (betAreaIndex);
		}

		/// <summary>
		/// Timers here count Update calls, not seconds, so every delay (50 frames before a shake,
		/// 120 frames of payout) depends on the frame rate.
		/// </summary>
		void Update ()
		{
			if (m_GameStage == GameStage.ePlayShake)
			{
				if (m_nStep == 0)
				{
					m_nTick++;

					// Frame 1 shows the shake text and frame 51 starts the dice shake; step 1 then
					// waits for the animation to finish.
					if (m_nTick == 1)
					{
						m_TextMgr.Show (TextMgr.TextType.eShake, false);
						if(!GameRoot.instance.m_GameMain.m_bDoubleGamePlaying)
						{
							SoundMgr.m_Instance.PlaySound (SoundMgr.m_Instance.ready);
						}
					}
					if (m_nTick == 51)
					{
						if(!GameRoot.instance.m_GameMain.m_bDoubleGamePlaying)
						{
							SoundMgr.m_Instance.PlayVoice(SoundMgr.m_Instance.shake, true);
						}
						m_TextMgr.Hide (TextMgr.TextType.eShake);
						m_DiceAnimMgr.PlayShake ();
						m_nTick = 0;
						m_nStep = 1;
					}
				}
				if (m_nStep == 1)
				{
					if (m_DiceAnimMgr.IsShakeEnd ())
					{
						m_nTick = 0;
						m_nStep = 0;
						// If the server is already counting down, betting opens now; otherwise the
						// round waits in eWaitCountDown for RecvServerStage.
						if (m_ServerStage == ServerStage.eCountDown)
						{
							DoGameStageCountDown ();

							if (m_bSetBetAreaEnable)
							{
								DoSetAreaEnable ();
							}
						}
						else
						{
							m_GameStage = GameStage.eWaitCountDown;
						}
					}
				}
			}
			else if (m_GameStage == GameStage.eWaitCountDown)
			{

			}
			else if (m_GameStage == GameStage.eCountDown)
			{
				
			}
			else if (m_GameStage == GameStage.eShowResult)
			{
				// The open step waits for a result, since the dice values are set in
				// RecvServerResult.
				if (!m_bRecvResult)
				{
					return;
				}

				if (m_nStep == 0)
				{
					m_nTick++;
					if (m_nTick == 1)
					{
						m_TextMgr.Show (TextMgr.TextType.eOpen , true);
						if(!GameRoot.instance.m_GameMain.m_bDoubleGamePlaying)
						{
							SoundMgr.m_Instance.PlaySound (SoundMgr.m_Instance.ready);
						}
					}
					if (m_nTick == 51)
					{
						m_TextMgr.HideAll ();
						m_DiceAnimMgr.PlayOpen ();
						m_nTick = 0;
						m_nStep = 1;
					}
				}
				if (m_nStep == 1)
				{
					if (m_DiceAnimMgr.IsOpenEnd ())
					{
						m_nTick = 0;
						m_nStep = 2;
					}
				}
				if (m_nStep == 2)
				{
					m_nTick++;

					// Results 0, 1 and 2 show eWinEven and all others eWinOdd. The area lights and
					// chip effects start together, and the larger chip sound plays if any area
					// paid more than 10000.
					if (m_nTick == 10)
					{
						if (!GameRoot.instance.m_GameMain.m_bDoubleGamePlaying) 
						{
							SoundMgr.m_Instance.PlaySound (SoundMgr.m_Instance.win);
							SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.betLight);
						}
						if (m_nResult == 0 || m_nResult == 1 || m_nResult == 2)
						{
							m_TextMgr.Show (TextMgr.TextType.eWinEven , true);
							if(!GameRoot.instance.m_GameMain.m_bDoubleGamePlaying)
							{
								SoundMgr.m_Instance.PlayVoice(SoundMgr.m_Instance.win_double, true);
							}
						}
						else
						{
							m_TextMgr.Show (TextMgr.TextType.eWinOdd , true);
							if(!GameRoot.instance.m_GameMain.m_bDoubleGamePlaying)
							{
								SoundMgr.m_Instance.PlayVoice(SoundMgr.m_Instance.win_single, true);
							}
						}

						ShowBetAreaAni ();
						ShowBetAreaWinChipAni ();
                        if (m_bPlayWinChipManySound)
                        {
                            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.chipEruLot); 
                        }
                        else if (m_bPlayWinChipLessSound)
                        {
                            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.chipEruLes);
                        }
					}
					// Win chips fly out from each area with a positive win, and the sound plays
					// once if there was any.
					if (m_nTick == 40)
					{
						int num_win = 0;
						bool bPlaySound = false;
						for (int i = 0; i < 6; ++i)
						{
							num_win = GetSelfWin (i);
							if (num_win > 0)
							{
								bPlaySound = true;
								m_BetAreaMgr.m_SelfChipMoveAnimMgr.Show (i, num_win, SelfChipMoveAnimMgr.ChipAnimType.eWin_Dispersion, 0.6f, null);
							}
						}

						if (bPlaySound)
						{
							SoundMgr.m_Instance.PlaySound (SoundMgr.m_Instance.ngNum);
						}
					}
					if (m_nTick == 60)
					{
						StopBetAreaWinChipAni ();
					}

					if (m_nTick == 80)
					{

                        if (!m_bDoubleGamePlaying)
                        {
                            m_GameControlMgr.scoreValue = m_nTotalWin;
                        }
					}

					// In auto mode, or with no win, the round goes straight to the score run; the
					// double game is declined only when a bet was placed, and the run's end event
					// calls onRunScoreEnd. Otherwise the double game starts with the total win,
					// and onRunScoreEnd is called directly so the round resets underneath it.
					if (m_nTick == 120)
					{
						CloseBetAreaWinChipAni ();

						if (!m_bDoubleGamePlaying)
						{
							if (m_bAutoMode || m_nTotalWin <= 0)
							{
								if (m_nSelfTotalBet > 0)
								{
									m_DoubleGameMgr.SendNoDouble ();
								}
								m_GameControlMgr.RunScoreAfterFlash (false);
							}
							else
							{
								// A desync found here leaves the table instead of starting a
								// double game.
								if (m_bTotallyDelay)
								{
									DoTotallyDelay ();
									return;
								}

									SoundMgr.m_Instance.PlayVoice(SoundMgr.m_Instance.askEnterDouble, true);
								m_bDoubleGamePlaying = true;
                                tempDoubleGameTotalWin = m_nTotalWin;
								m_DoubleGameMgr.InitGame (m_nTotalWin);
								m_DoubleGameMgr.DoStageSelectDoubleOrScore ();

								onRunScoreEnd ();
							}
						}
						else
						{
							onRunScoreEnd ();
						}
					}
				}
			}
			else if (m_GameStage == GameStage.eWaitNextRound)
			{
				// Checks each frame whether to shake or go straight to the countdown: the shake is
				// skipped only if it already played this round, and nothing starts before the
				// first full round after Init.
				if (m_ServerStage == ServerStage.eWaitNextRound || m_ServerStage == ServerStage.eShowResult)
				{
					if (!m_bInitGame)
					{
						DoGameStagePlayShake ();
					}
				}
				else if (m_ServerStage == ServerStage.eCountDown)
				{
					if (m_bPlayShake)
					{
						DoGameStageCountDown ();

						if (m_bSetBetAreaEnable)
						{
							DoSetAreaEnable ();
						}
					}
					else
					{
						if (!m_bInitGame)
						{
							DoGameStagePlayShake ();
						}
					}
				}
			}
		}

		/// <summary>
		/// Called both by the score-run event and directly from Update. After a double game it only
		/// ends that game and adopts the server balance. Otherwise it drops the shown result from
		/// the queue, and if another result is still queued the client is behind and leaves.
		/// </summary>
		void onRunScoreEnd()
		{
			if (m_bRunDoubleGameScore)
			{
				m_bRunDoubleGameScore = false;
				m_GameControlMgr.scoreValue = 0;
				CheckDoubleEndFlow ();

				Lobby.BasicInfo.Money = m_nServerFinalMoney;

                m_nClientFinalMoney = Lobby.BasicInfo.Money;

                tempClientBeforeEnterDoubleGameMoney = m_nClientFinalMoney;
				return;
			}

			if (m_RecvResult.Count > 0)
			{
				m_RecvResult.RemoveAt (0);
			}

			if (m_RecvResult.Count > 0)
			{
				m_bTotallyDelay = true;
			}

			if (m_bTotallyDelay)
			{
				DoTotallyDelay ();
				return;
			}

			StopBetAreaAni ();

			m_nTick = 0;
			m_nStep = 0;
			m_TextMgr.Show (TextMgr.TextType.eWaitNew , true);
			m_bInitGame = false;

			// The result enters the history only here, after the payout, so a round that ends in
			// an exit is not recorded.
			m_ResultList.add (m_nResult);


			Reset ();

			DoGameStageWaitNextRound ();

			// The server balance is adopted now, except during a double game, where the early
			// branch above does it once that game's score run ends.
			if (!m_bDoubleGamePlaying) 
			{
				m_GameControlMgr.scoreValue = 0;
				m_GameControlMgr.totalBetValue = 0;

				Lobby.BasicInfo.Money = m_nServerFinalMoney;
            
                m_nClientFinalMoney = Lobby.BasicInfo.Money;

                tempClientBeforeEnterDoubleGameMoney = m_nClientFinalMoney;
			}
		}

		/// <summary>
		/// Marks the next score-run end as the double game's, so onRunScoreEnd takes its early
		/// branch, and restores the base music.
		/// </summary>
		public void DoubleGameEnd()
		{
			m_bRunDoubleGameScore = true;
			m_GameControlMgr.totalBetValue = 0;
			m_GameControlMgr.RunScoreAfterFlash (false);

			SoundMgr.m_Instance.MuteMusic (SoundMgr.m_Instance.ngBgm, 0, false);
			SoundMgr.m_Instance.MuteMusic (SoundMgr.m_Instance.DoubleBgm, 1, true);
		}

		/// <summary>
		/// If the server's countdown started during the double game and at least two seconds
		/// remain, betting opens now; with less time left it stays closed.
		/// </summary>
		void CheckDoubleEndFlow()
		{
			m_bDoubleGamePlaying = false;

			if (m_ServerStage == ServerStage.eCountDown)
			{
				if (m_GameStage == GameStage.eCountDown)
				{
					if (m_nCountDownTimer >= 2)
					{
						if (m_bSetBetAreaEnable)
						{
							DoSetAreaEnable ();
						}
					}
				}
			}
		}

		/// <summary>
		/// Uses the same result-to-area mapping as CountScore: 0 lights area 0, 1 lights 0 and 2, 2
		/// lights 0 and 5, 3 lights 1 and 3, and 4 lights 1 and 4. An area the player bet on plays
		/// the own-win animation and the others the other-win one; any other result lights nothing.
		/// </summary>
		void ShowBetAreaAni ()
		{
			if (m_nResult == 0)
			{
				int index = 0;
				if (GetSelfBet (index) > 0)
				{
					m_BetAreaMgr.m_BetAreaUnits [index].PlayWinOwn (); 
				}
				else
				{
					m_BetAreaMgr.m_BetAreaUnits [index].PlayWinOther (); 
				}
			}
			else if (m_nResult == 1)
			{
				int index = 0;
				if (GetSelfBet (index) > 0)
				{
					m_BetAreaMgr.m_BetAreaUnits [index].PlayWinOwn (); 
				}
				else
				{
					m_BetAreaMgr.m_BetAreaUnits [index].PlayWinOther (); 
				}
				index = 2;
				if (GetSelfBet (index) > 0)
				{
					m_BetAreaMgr.m_BetAreaUnits [index].PlayWinOwn (); 
				}
				else
				{
					m_BetAreaMgr.m_BetAreaUnits [index].PlayWinOther (); 
				}
			}
			else if (m_nResult == 2)
			{
				int index = 0;
				if (GetSelfBet (index) > 0)
				{
					m_BetAreaMgr.m_BetAreaUnits [index].PlayWinOwn (); 
				}
				else
				{
					m_BetAreaMgr.m_BetAreaUnits [index].PlayWinOther (); 
				}
				index = 5;
				if (GetSelfBet (index) > 0)
				{
					m_BetAreaMgr.m_BetAreaUnits [index].PlayWinOwn (); 
				}
				else
				{
					m_BetAreaMgr.m_BetAreaUnits [index].PlayWinOther (); 
				}
			}
			else if (m_nResult == 3)
			{
				int index = 1;
				if (GetSelfBet (index) > 0)
				{
					m_BetAreaMgr.m_BetAreaUnits [index].PlayWinOwn (); 
				}
				else
				{
					m_BetAreaMgr.m_BetAreaUnits [index].PlayWinOther (); 
				}
				index = 3;
				if (GetSelfBet (index) > 0)
				{
					m_BetAreaMgr.m_BetAreaUnits [index].PlayWinOwn (); 
				}
				else
				{
					m_BetAreaMgr.m_BetAreaUnits [index].PlayWinOther (); 
				}
			}
			else if (m_nResult == 4)
			{
				int index = 1;
				if (GetSelfBet (index) > 0)
				{
					m_BetAreaMgr.m_BetAreaUnits [index].PlayWinOwn (); 
				}
				else
				{
					m_BetAreaMgr.m_BetAreaUnits [index].PlayWinOther (); 
				}
				index = 4;
				if (GetSelfBet (index) > 0)
				{
					m_BetAreaMgr.m_BetAreaUnits [index].PlayWinOwn (); 
				}
				else
				{
					m_BetAreaMgr.m_BetAreaUnits [index].PlayWinOther (); 
				}
			}
		}

		void StopBetAreaAni ()
		{
			for (int i = 0; i < m_BetAreaMgr.m_BetAreaUnits.Length; ++i)
			{
				m_BetAreaMgr.m_BetAreaUnits[i].StopAll ();
			}
		}

        /// <summary>
        /// A win above 10000 gets the large chip effect and anything else the small one; the flag
        /// set here tells Update which sound to play.
        /// </summary>
        void playWinChip(int betAreaIndex)
        {
            if (GetSelfWin(betAreaIndex) > 10000)
            {
                m_bPlayWinChipManySound = true;
                m_BetAreaMgr.m_BetAreaUnits [betAreaIndex].PlayWinChipMany ();
            }
            else
            {
                m_bPlayWinChipLessSound = true;
                m_BetAreaMgr.m_BetAreaUnits [betAreaIndex].PlayWinChipLess ();
            }
        }

		void ShowBetAreaWinChipAni ()
		{
            // The flags are cleared first so the sound choice reflects only this round; only areas
            // the player bet on get chip effects.
            m_bPlayWinChipManySound = false;
            m_bPlayWinChipLessSound = false;
			if (m_nResult == 0)
			{
				int index = 0;
				if (GetSelfBet (index) > 0)
				{
                    playWinChip(index);
				}
			}
			else if (m_nResult == 1)
			{
				int index = 0;
				if (GetSelfBet (index) > 0)
				{
                    playWinChip(index);
				}
				index = 2;
				if (GetSelfBet (index) > 0)
				{
                    playWinChip(index);
				}
			}
			else if (m_nResult == 2)
			{
				int index = 0;
				if (GetSelfBet (index) > 0)
				{
                    playWinChip(index);
				}
				index = 5;
				if (GetSelfBet (index) > 0)
				{
                    playWinChip(index);
				}
			}
			else if (m_nResult == 3)
			{
				int index = 1;
				if (GetSelfBet (index) > 0)
				{
                    playWinChip(index);
				}
				index = 3;
				if (GetSelfBet (index) > 0)
				{
                    playWinChip(index);
				}
			}
			else if (m_nResult == 4)
			{
				int index = 1;
				if (GetSelfBet (index) > 0)
				{
                    playWinChip(index);
				}
				index = 4;
				if (GetSelfBet (index) > 0)
				{
                    playWinChip(index);
				}
			}
		}

		/// <summary>
		/// Particles stop at frame 60, but the effects stay open until CloseBetAreaWinChipAni at
		/// frame 120.
		/// </summary>
		void StopBetAreaWinChipAni ()
		{
			for (int i = 0; i < m_BetAreaMgr.m_BetAreaUnits.Length; ++i)
			{
				m_BetAreaMgr.m_BetAreaUnits[i].StopWinChipManyParticle ();
				m_BetAreaMgr.m_BetAreaUnits[i].StopWinChipLessParticle ();
			}
		}

		void CloseBetAreaWinChipAni ()
		{
			for (int i = 0; i < m_BetAreaMgr.m_BetAreaUnits.Length; ++i)
			{
				m_BetAreaMgr.m_BetAreaUnits[i].CloseWinChipLess ();
				m_BetAreaMgr.m_BetAreaUnits[i].CloseWinChipMany ();
			}
		}

		/// <summary>
		/// Outside a double game this enables the bet areas. During one it only shows the countdown
		/// and plays the queued other-player chip moves, leaving betting to CheckDoubleEndFlow.
		/// </summary>
		void DoSetAreaEnable()
		{
			if (!m_bDoubleGamePlaying) 
			{
				m_BetAreaMgr.SetEnable (true);
			} 
			else 
			{
				m_CountDownMgr.SetVisible (true);
				m_BetAreaMgr.m_OtherPlayerChipMoveAnimMgr.play ();
			}
		}

		void DoGameStageWaitNextRound ()
		{
			m_GameStage = GameStage.eWaitNextRound;
			m_nTick = 0;
			m_nStep = 0;
		}

		/// <summary>
		/// Re-entering the current stage is ignored, so the calls Update makes every frame do not
		/// restart its counters.
		/// </summary>
		void DoGameStagePlayShake()
		{
			if (m_GameStage == GameStage.ePlayShake)
			{
				return;
			}

			m_GameStage = GameStage.ePlayShake;
			m_nTick = 0;
			m_nStep = 0;
			m_bPlayShake = true;
		}

		void DoGameStageCountDown()
		{
			if (m_GameStage == GameStage.eCountDown)
			{
				return;
			}

			// A result already received means this countdown belongs to a later round than the one
			// shown, so the client leaves.
			if (m_bRecvResult)
			{
				DoTotallyDelay ();
				return;
			}

			m_GameStage = GameStage.eCountDown;
			m_nTick = 0;
			m_nStep = 0;
			m_bSetBetAreaEnable = true;
			m_TextMgr.HideAll ();
		}

		/// <summary>
		/// Freezes betting and shows the full table totals, skipping any chip animations still in
		/// flight. Chips still on the table without server confirmation are withdrawn, and message
		/// 164002 is shown.
		/// </summary>
		void DoGameStageShowResult()
		{
			if (m_GameStage == GameStage.eShowResult)
			{
				return;
			}

			m_GameStage = GameStage.eShowResult;
			m_bSetBetAreaEnable = false;
			m_BetAreaMgr.SetEnable (false);
			m_BetAreaMgr.SetSelectChipEnable (false);
			m_nStep = 0;
			m_nTick = 0;
			m_bPlaying = true;

			for (int i = 0; i < 6; ++i)
			{
				m_BetAreaMgr.m_OtherBetChips [i].bet = GetTotalPlayerBet(i);
			}

			m_TextMgr.HideAll ();
			if (!m_bIsBet)
			{
				bool hasBet = false;
				for (int i = 0; i < 6; ++i)
				{
					if (m_BetAreaMgr.GetCurBet (i) != 0)
					{
						hasBet = true;
					}
				}

				m_btnBet.isEnabled = false;
				m_btnAgain.isEnabled = false;
				m_btnCancel.isEnabled = false;

				if (hasBet)
				{
					m_BetAreaMgr.RecvBetFailed ();

					UIMsgBox.Show (RentetiaUtility.GetSystemMsg (164002), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
				}
			}
		}
			
		public void OnButtonClick(GameObject go)
		{
			switch (go.name)
			{
				case "btnBet":
				{
					onBetClick ();
					break;
				}
				case "btnAgain":
				{
					onAgainClick ();
					break;
				}
				case "btnCancel":
				{
					onCancelClick ();
					break;
				}
				case "btnAutoPlay":
				{
					onAutoPlayClick ();
					break;
				}
				case "BtnInfo":
				{
					onInfoClick ();
					break;
				}
				case "BtnHistory":
				{
					onHistoryClick ();
					break;
				}
			}
		}

		/// <summary>
		/// Runs once a second. Example from 20: it shows 19 after one second, plays tick sounds
		/// from 5 down to 1 and the stop-bet sounds at 0, and on reaching -1 after 21 seconds moves
		/// to result display and stops itself.
		/// </summary>
		void DoCountDown ()
		{
			m_nCountDownTimer--;
			m_CountDownMgr.SetNumber (m_nCountDownTimer);

			if (m_BetAreaMgr.GetCanSelectChip())
            {
				// The no-more-bets text appears only while chips can still be picked and only if
				// text slot 1 is not already showing.
				if (m_nCountDownTimer <= 5)
				{
					if (!m_TextMgr.m_goText [1].gameObject.activeSelf)
					{
                        m_TextMgr.Show(TextMgr.TextType.eNoMoreBet , true);
					}
				}
                if (m_nCountDownTimer == 5)
                {
                    if(!GameRoot.instance.m_GameMain.m_bDoubleGamePlaying)
                    {
                        SoundMgr.m_Instance.PlayVoice(SoundMgr.m_Instance.count, true);
                    }
                }
        	}
			if (m_nCountDownTimer >= 1 && m_nCountDownTimer <= 5)
			{
				if(!GameRoot.instance.m_GameMain.m_bDoubleGamePlaying)
				{
					SoundMgr.m_Instance.PlaySound (SoundMgr.m_Instance.reciprocal);
				}
			}
			if (m_nCountDownTimer == 0)
			{
				if(!GameRoot.instance.m_GameMain.m_bDoubleGamePlaying)
				{
					SoundMgr.m_Instance.PlayVoice(SoundMgr.m_Instance.stopBet, true);
					SoundMgr.m_Instance.PlaySound (SoundMgr.m_Instance.reciprocal0);
				}
			}
			else if (m_nCountDownTimer < 0)
			{
				DoGameStageShowResult ();
				m_CountDownMgr.SetVisible (false); 
				CancelInvoke ("DoCountDown");
				m_bCountDownLock = false;
			}
		}

		void onBetClick ()
		{
			SoundMgr.m_Instance.PlaySound (SoundMgr.m_Instance.ngBt);
			m_BetAreaMgr.onBetClick ();
		}

		void onAgainClick ()
		{
			SoundMgr.m_Instance.PlaySound (SoundMgr.m_Instance.ngBt);
			m_BetAreaMgr.onAgainClick ();
		}

		/// <summary>
		/// Drops the unconfirmed chips; the repeat button returns only if an earlier round's total
		/// bet exists.
		/// </summary>
		void onCancelClick ()
		{
			SoundMgr.m_Instance.PlaySound (SoundMgr.m_Instance.ngBt);
			m_btnBet.isEnabled = false;
			m_btnCancel.isEnabled = false;
			if (m_BetAreaMgr.GetPreTotalBet () > 0)
			{
				m_btnAgain.isEnabled = true;
			}
			m_btnAutoPlay.isEnabled = false;
			m_BetAreaMgr.m_SelfChipMoveAnimMgr.stopAllNormalMove ();
			m_BetAreaMgr.ClearSelfBetChip ();
		}

		void onAutoPlayClick ()
		{
			SoundMgr.m_Instance.PlaySound (SoundMgr.m_Instance.ngBt);
			// The button's current normal sprite holds the auto-mode state: btn_au1 means off, so
			// a click turns auto on and swaps the sprites.
			if (m_btnAutoPlay.normalSprite == "btn_au1")
			{
				m_bAutoMode = true;
				m_sprBtnAutoPlay.spriteName = "btn_stopauto";
				m_btnAutoPlay.normalSprite = "btn_stopauto";
				m_btnAutoPlay.hoverSprite = "btn_stopauto";
				m_btnAutoPlay.pressedSprite = "btn_stopauto2";
				m_btnAutoPlay.disabledSprite = "btn_stopauto";
			}
			else
			{
				m_bAutoMode = false;
				m_sprBtnAutoPlay.spriteName = "btn_au1";
				m_btnAutoPlay.normalSprite = "btn_au1";
				m_btnAutoPlay.hoverSprite = "btn_au1";
				m_btnAutoPlay.pressedSprite = "btn_au2";
				m_btnAutoPlay.disabledSprite = "btn_au3";
			}
		}

		void onHistoryClick ()
		{
			SoundMgr.m_Instance.PlaySound (m_GameControlMgr.m_soundBtnOpenInfo);
			m_ResultList.show();
		}

		/// <summary>
		/// Opens the help panel when none is held and closes it otherwise.
		/// </summary>
		public void onInfoClick()
		{
			SoundMgr.m_Instance.PlaySound (m_GameControlMgr.m_soundBtnOpenInfo);
			setInfoBg (m_helpObj == null);
		}

		/// <summary>
		/// The panel loads from a bundle and m_helpObj stays null until onHelpLoaded runs.
		/// </summary>
		public void setInfoBg(bool b)
		{
			if (b)
			{
				if (m_helpObj == null)
				{
					BundleLoader.Create ("Game" + 64 + "Help", onHelpLoaded, true, true);
				}
			}
			else
			{
				if (m_helpObj != null)
				{
					m_helpObj.clickClose (m_helpObj.gameObject);
					m_helpObj = null;
				}
			}
		}

		/// <summary>
		/// Places the loaded panel under this object at unit scale and the origin, and routes its
		/// three buttons to OnInfoBtnClick; if any step throws, the object is destroyed.
		/// </summary>
		void onHelpLoaded(GameObject go)
		{
			if (go == null)
			{
				return;
			}

			try
			{
				go.transform.parent = gameObject.transform;
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = Vector3.zero;

				m_helpObj = go.GetComponent<Game64Help> ();
				if (m_helpObj == null)
				{
					return;
				}

				m_helpObj.onClickLeft = OnInfoBtnClick;
				m_helpObj.onClickRight = OnInfoBtnClick;
				m_helpObj.onClickClose = OnInfoBtnClick;
			}
			catch
			{
				GameObject.Destroy (go);
			}
		}

		/// <summary>
		/// Closing through the panel's own button clears the reference, so the next info click
		/// loads a new panel.
		/// </summary>
		private void OnInfoBtnClick(GameObject button)
		{
			switch(button.name)
			{
			case "BtnClose":
				SoundMgr.m_Instance.PlaySound (m_GameControlMgr.m_soundBtnCloseInfo);
				m_helpObj = null;
				break;
			case "BtnLeft":
			case "BtnRight":
				SoundMgr.m_Instance.PlaySound (m_GameControlMgr.m_soundBtnOpenInfo);
				break;
			}
		}
			
		/// <summary>
		/// Each winning area pays bet * Pays[area] / 100 plus the stake, in integer arithmetic.
		/// Example: a bet of 100 with Pays 95 gives 9500 / 100 + 100 = 195, and a bet of 10 gives
		/// 950 / 100 = 9, so 19. The total sums all six areas and relies on Reset having zeroed the
		/// losing ones.
		/// </summary>
		void CountScore()
		{
			string msg = string.Empty;
			if (m_nResult == 0)
			{
				int index = 0;
				int myBet = GetSelfBet (index);
				if (myBet > 0)
				{
					int score = myBet * GameRoot.instance.m_GameMain.m_GameData.Pays [index] / 100 + myBet;
					SetSelfWin (index, score);
					msg = msg + "押注區 【" + index + "(" + GameRoot.instance.m_GameMain.m_GameData.GetBetAreaName (index) + ")】得分【" + score + "】,";
				}
			}
			else if (m_nResult == 1)
			{
				int index = 0;
				int myBet = GetSelfBet (index);
				if (myBet > 0)
				{
					int score = myBet * GameRoot.instance.m_GameMain.m_GameData.Pays [index] / 100 + myBet;
					SetSelfWin (index, score);
					msg = msg + "押注區 【" + index + "(" + GameRoot.instance.m_GameMain.m_GameData.GetBetAreaName (index) + ")】得分【" + score + "】,";
				}
				index = 2;
				myBet = GetSelfBet (index);
				if (myBet > 0)
				{
					int score = myBet * GameRoot.instance.m_GameMain.m_GameData.Pays [index] / 100 + myBet;
					SetSelfWin (index, score);
					msg = msg + "押注區 【" + index + "(" + GameRoot.instance.m_GameMain.m_GameData.GetBetAreaName (index) + ")】得分【" + score + "】,";
				}
			}
			else if (m_nResult == 2)
			{
				int index = 0;
				int myBet = GetSelfBet (index);
				if (myBet > 0)
				{
					int score = myBet * GameRoot.instance.m_GameMain.m_GameData.Pays [index] / 100 + myBet;
					SetSelfWin (index, score);
					msg = msg + "押注區 【" + index + "(" + GameRoot.instance.m_GameMain.m_GameData.GetBetAreaName (index) + ")】得分【" + score + "】,";
				}
				index = 5;
				myBet = GetSelfBet (index);
				if (myBet > 0)
				{
					int score = myBet * GameRoot.instance.m_GameMain.m_GameData.Pays [index] / 100 + myBet;
					SetSelfWin (index, score);
					msg = msg + "押注區 【" + index + "(" + GameRoot.instance.m_GameMain.m_GameData.GetBetAreaName (index) + ")】得分【" + score + "】,";
				}
			}
			else if (m_nResult == 3)
			{
				int index = 1;
				int myBet = GetSelfBet (index);
				if (myBet > 0)
				{
					int score = myBet * GameRoot.instance.m_GameMain.m_GameData.Pays [index] / 100 + myBet;
					SetSelfWin (index, score);
					msg = msg + "押注區 【" + index + "(" + GameRoot.instance.m_GameMain.m_GameData.GetBetAreaName (index) + ")】得分【" + score + "】,";
				}
				index = 3;
				myBet = GetSelfBet (index);
				if (myBet > 0)
				{
					int score = myBet * GameRoot.instance.m_GameMain.m_GameData.Pays [index] / 100 + myBet;
					SetSelfWin (index, score);
					msg = msg + "押注區 【" + index + "(" + GameRoot.instance.m_GameMain.m_GameData.GetBetAreaName (index) + ")】得分【" + score + "】,";
				}
			}
			else if (m_nResult == 4)
			{
				int index = 1;
				int myBet = GetSelfBet (index);
				if (myBet > 0)
				{
					int score = myBet * GameRoot.instance.m_GameMain.m_GameData.Pays [index] / 100 + myBet;
					SetSelfWin (index, score);
					msg = msg + "押注區 【" + index + "(" + GameRoot.instance.m_GameMain.m_GameData.GetBetAreaName (index) + ")】得分【" + score + "】,";
				}
				index = 4;
				myBet = GetSelfBet (index);
				if (myBet > 0)
				{
					int score = myBet * GameRoot.instance.m_GameMain.m_GameData.Pays [index] / 100 + myBet;
					SetSelfWin (index, score);
					msg = msg + "押注區 【" + index + "(" + GameRoot.instance.m_GameMain.m_GameData.GetBetAreaName (index) + ")】得分【" + score + "】,";
				}
			}

			m_nTotalWin = 0;
			for (int i = 0; i < 6; ++i)
			{
				m_nTotalWin += GetSelfWin (i);
			}
		}

		/// <summary>
		/// Clears per-round bets, wins and flags, but not the result queue, the balances or the
		/// double-game values, which span rounds.
		/// </summary>
		void Reset()
		{
			for (int i = 0; i < 6; ++i)
			{
				SetSelfBet (i, 0);
				SetTotalPlayerBet (i, 0);
				SetTempTotalPlayerBet (i, 0);
				SetSelfWin (i, 0);
				m_BetAreaMgr.m_SelfBetChips [i].bet = 0;
				m_BetAreaMgr.m_OtherBetChips [i].bet = 0;
			}

			m_BetAreaMgr.Reset ();

			SetSelfTotalBet (0);
			m_nTotalWin = 0;
			m_bPlaying = false;
			m_bRecvResult = false;
			m_bPlayShake = false;
			m_bIsBet = false;
			m_bSetBetAreaEnable = false;
		}

		/// <summary>
		/// Declines a running double game first, then leaves.
		/// </summary>
		void DoTotallyDelay ()
		{
			if (m_bDoubleGamePlaying)
			{
				m_DoubleGameMgr.SendNoDouble ();
			}

			ExitGame ();
		}

		/// <summary>
		/// Exit is re-enabled before leaving, and message 164010 is shown.
		/// </summary>
		void ExitGame()
		{
			SetBtnExitEnable (true);
			GameRoot.instance.m_GameFramework.onClickLeaveGame (null);
			UIMsgBox.Show (RentetiaUtility.GetSystemMsg (164010), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
		}

        /// <summary>
        /// The player name is URL-escaped before it goes into the report title.
        /// </summary>
        void SendErrorLog(string msg)
        {
            ErrorReport.SendDebugLog("Error Money , Player Name: " + System.Uri.EscapeDataString(Lobby.BasicInfo.playerName), "Game64Main", msg, null);
        }
	}
}
