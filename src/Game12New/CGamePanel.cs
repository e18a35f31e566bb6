/*
 * Runs one table of a two-side tile game, Player and Com, as a step machine. SetStep enters a step
 * and does its one-time setup: it redraws views from m_Main.m_DataMgr, plays sounds and enables
 * buttons. Update then advances the per-step frame counter m_iTickTime, fires timed actions and
 * either calls SetStep again or sends a Tx request through m_Main, whose reply drives the next
 * step. Button handlers act according to m_eStep and usually disable the buttons before sending
 * anything. Flags such as m_bOnlyDiscard, m_bGun, m_bPressListen, auto-play and m_eSwitchNext
 * carry state from one step to a later one.
 */
using UnityEngine;
using System.Collections.Generic;
using Game12;
using static Game12New.Judger;

namespace Game12New {
	public class CGamePanel:MonoBehaviour {
		/// <summary>
		/// Each value is entered through SetStep. Idle has no case in SetStep or Update, so the
		/// table waits there until something outside calls SetStep.
		/// </summary>
		public enum enuStep {
			Idle,
			BigMax,
			Deal,
			ChangeCard,
			ChangeEnd,
			Player_Draw,
			Player_Action,
			Player_Listen,
			Player_Discard,
			Player_Choose,
			Player_EatSelect,
			Player_Eat,
			Player_Bump,
			Player_GunSelect,
			Player_Gun,
			Player_Rubbing,
			Com_Draw,
			Com_Eat,
			Com_Bump,
			Com_Discard,
			Goal,
			GoalSelf,
			NoGoal,
			LastDraw,
			SwitchCard,
			Reconnect,
		}
		
		public enuStep m_eStep;
		/// <summary>
		/// Step to resume once the SwitchCard step finishes. OnBtnSwitchClick sets it, and Update
		/// reads it at tick 26 of SwitchCard and then resets it to Idle.
		/// </summary>
		private enuStep m_eSwitchNext;
		public GameObject m_PrefabMJ;
		
		public Game12Main m_Main;
		public UILabel m_txtMachineNo;
		public UILabel m_txtCredit;
		public UILabel m_txtBaseBet;
		public UILabel m_txtSwitchTimes;
		public UIButton m_btnSwitch;
		public UIButton m_btnDraw;
		
		public CMJWall m_Wall;
		public CMJSea m_PlayerSea;
		public CMJSea m_ComSea;
		public CMJHandMgr m_PlayerHand;
		public CMJHandMgr_Com m_ComHand;
		public CButtonBar m_ButtonBar;
		public CRubbingMgr m_RubbingMgr;
		public CScorePanel m_ScorePanel;
		public CLastDrawMgr m_LastDrawMgr;
		public CMessage m_Message;
		public CAniMgr m_AniMgr;
		
		public GameObject m_goMaskBG;
		public GameObject m_goListen_Player;
		public GameObject m_goListen_Com;
		public GameObject m_goShowCard;
		public UISprite m_spEndInfo_P;
		public UISprite m_spEndInfo_C;
		
		public List<CWordAni> m_listWordAni = new List<CWordAni>();
		
		/// <summary>
		/// When true, Player_Action skips CheckDraw and does not offer the switch button. It is set
		/// after an eat or bump and for reconnect codes 111 to 114.
		/// </summary>
		public bool m_bOnlyDiscard;
		/// <summary>
		/// Set by the listen button. While it is set, the auto-discard timer in Player_Action is
		/// paused. The next Player_Discard or Player_Listen step clears it.
		/// </summary>
		public bool m_bPressListen;
		
		/// <summary>
		/// Set at tick 30 of Player_Gun. A later Player_Action consumes it only in the
		/// m_bOnlyDiscard branch, where it calls CheckAfterGun once.
		/// </summary>
		private bool m_bGun;
		private bool m_bAutoPlay;
		public int machineNo {
			set {
				m_txtMachineNo.text = value.ToString ();
			}
		}
		/// <summary>
		/// Backed by m_iDrawTimes and mirrored to the label on every set. Init sets it to 5, and a
		/// reconnect restores it from the server data.
		/// </summary>
		public int switchTimes {
			get {
				return m_iDrawTimes;
			}
			set {
				m_iDrawTimes = value;
				m_txtSwitchTimes.text = m_iDrawTimes.ToString ();
			}
		}
		/// <summary>
		/// The setter also shows or hides the player's listen indicator, so the flag and the
		/// indicator stay in step when both are changed through this property.
		/// </summary>
		public bool _bAutoPlay {
			get {
				return m_bAutoPlay;
			}
			set {
				m_bAutoPlay = value;
				m_goListen_Player.SetActive (value);
			}
		}
		
		/// <summary>
		/// Resets m_iTickTime so that every Update timeline starts from 0 for the new step. Some
		/// cases re-enter SetStep or call OnBtnDrawClick during this same call.
		/// </summary>
		public void SetStep (enuStep eStep) {
			m_eStep = eStep;
			m_iTickTime = 0;
			switch (m_eStep) {
			case enuStep.BigMax:
				Init ();
				m_Wall.gameObject.SetActive (false);
				m_PlayerHand.gameObject.SetActive (false);
				m_ComHand.gameObject.SetActive (false);
				m_Main.PlaySound (14);
				m_AniMgr.SetBig (true);
				break;
			case enuStep.Deal:
				// Init runs only when m_bGreen is set. Otherwise the wall and both hands, which
				// BigMax hid, are just shown again.
				if (Game12Main.m_bGreen) {
					Init ();
				} else {
					m_Wall.gameObject.SetActive (true);
					m_PlayerHand.gameObject.SetActive (true);
					m_ComHand.gameObject.SetActive (true);
				}
				m_Main.PlaySound (6);
				m_PlayerHand.PlayDeal ();
				m_ComHand.PlayDeal ();
				break;
			case enuStep.ChangeCard:
				m_Message.SetText (0);
				m_btnDraw.isEnabled = true;
				m_PlayerHand.PlayChangeCard ();
				break;
			case enuStep.ChangeEnd:
				m_PlayerHand.PlayChangeEnd ();
				break;
			case enuStep.Player_Draw:
				// Chooses one of three requests. If neither sea holds a tile it calls DrawStart.
				// If the player sea holds 20 or more it calls LastDraw, otherwise Draw. For
				// example, player 20 and Com 19 gives TxPlayer_LastDraw. There is no Update case
				// for this step, so the reply decides what comes next.
				if (m_Main.m_DataMgr.m_PlayerData.GetSeaCount () + m_Main.m_DataMgr.m_ComData.GetSeaCount () > 0) {
					if (m_Main.m_DataMgr.m_PlayerData.GetSeaCount () >= 20) {
						m_Main.TxPlayer_LastDraw ();
					} else {
						m_Main.TxPlayer_Draw ();
					}
				} else {
					m_Main.TxPlayer_DrawStart ();
				}
				break;
			case enuStep.Player_Action:
				ChangeBtnDraw (BTN_DEAL);
				// Preselects hand index 13. If the draw button or the auto-discard fires before
				// the player picks another tile, OnBtnDrawClick sends this index to
				// TxPlayer_Discard.
				m_PlayerHand.m_iSelect = 13;
				if (!m_bOnlyDiscard) {
					m_ButtonBar.CheckDraw ();
					// Switching is offered only while switches remain and the Com sea holds fewer
					// than 20 tiles.
					if (switchTimes > 0) {
						if (m_Main.m_DataMgr.m_ComData.GetSeaCount () < 20) {
							m_btnSwitch.isEnabled = true;
						}
					}
				} else if (m_bGun) {
					m_ButtonBar.CheckAfterGun ();
					m_bGun = false;
				}
				// In auto-play the draw button is enabled only when the button bar is showing, so
				// the player must answer the offered action. Otherwise Update discards on its own
				// at tick 30.
				if (!_bAutoPlay) {
					m_btnDraw.isEnabled = true;
					m_PlayerHand.OpenDiscard ();
				} else {
					if (m_ButtonBar.IsShow) {
						m_btnDraw.isEnabled = true;
						m_Message.SetText (2);
					}
				}
				break;
			case enuStep.Player_Discard:
				// A pending listen press that ends in an ordinary discard also turns auto-play
				// off. Player_Listen below clears the press but keeps auto-play on.
				if (m_bPressListen) {
					m_bPressListen = false;
					_bAutoPlay = false;
				}
				m_PlayerHand.PlayDiscard ();
				m_PlayerSea.SetSea (m_Main.m_DataMgr.m_PlayerData.m_listSea);
				break;
			case enuStep.Player_Listen:
				if (m_bPressListen) {
					m_bPressListen = false;
				}
				m_PlayerHand.PlayDiscard ();
				m_PlayerSea.SetSea (m_Main.m_DataMgr.m_PlayerData.m_listSea);
				m_listWordAni [3].setPlay ();
				m_Main.PlaySound (36);
				break;
			case enuStep.Player_Choose:
				// Checks which actions apply to the Com's last discard. If none apply, it goes
				// straight on to Player_Draw inside this same call.
				m_ButtonBar.CheckComDiscard (m_Main.m_DataMgr.m_ComData.GetLastSea ());
				if (!m_ButtonBar.IsShow) {
					SetStep (enuStep.Player_Draw);
				} else {
					ChangeBtnDraw (BTN_DISCARD);
					m_btnDraw.isEnabled = true;
					if (switchTimes > 0) {
						if (m_Main.m_DataMgr.m_ComData.GetSeaCount () < 20) {
							m_btnSwitch.isEnabled = true;
						}
					}
					if (_bAutoPlay) {
						m_Message.SetText (2);
					}
				}
				break;
			case enuStep.Player_EatSelect:
				// Index 0 is the default choice when the selection UI is skipped.
				m_PlayerHand.m_iSelect = 0;
				ChangeBtnDraw (BTN_CONFIRM);
				m_btnDraw.isEnabled = true;
				// The button is enabled first because OnBtnDrawClick returns early while it is
				// disabled and auto-play is off. With exactly one eat option, entry 0 is confirmed
				// at once.
				if (m_Main.m_DataMgr.m_listEat.Count == 1) {
					OnBtnDrawClick ();
				} else {
					m_PlayerHand.PlayEatSelect ();
				}
				break;
			case enuStep.Player_Eat:
				m_Main.PlaySound (36);
				m_listWordAni [0].setPlay ();
				break;
			case enuStep.Player_GunSelect:
				m_PlayerHand.m_iSelect = 0;
				ChangeBtnDraw (BTN_CONFIRM);
				m_btnDraw.isEnabled = true;
				// Same shortcut as eat selection: a single gun option is confirmed immediately
				// using index 0.
				if (m_Main.m_DataMgr.m_listGun.Count == 1) {
					OnBtnDrawClick ();
				} else {
					m_PlayerHand.PlayGunSelect ();
				}
				break;
			case enuStep.Player_Gun:
				m_Main.PlaySound (36);
				m_listWordAni [2].setPlay ();
				break;
			case enuStep.Player_Bump:
				m_Main.PlaySound (36);
				m_listWordAni [1].setPlay ();
				break;
			case enuStep.Player_Rubbing:
				m_AniMgr.SetRubbingAni (true);
				// Raises the player hand to depth 36 for the rubbing view. PlayRubbingEnd puts it
				// back to 4.
				m_PlayerHand.SetDepth (36);
				m_Main.PlaySound (20);
				break;
			case enuStep.Com_Draw:
				m_ComHand.PlayDraw ();
				break;
			case enuStep.Com_Eat:
				m_ComHand.SetHandMJ (m_Main.m_DataMgr.m_ComData.m_listHand, true);
				m_PlayerSea.SetSea (m_Main.m_DataMgr.m_PlayerData.m_listSea);
				m_Main.PlaySound (9);
				break;
			case enuStep.Com_Bump:
				m_ComHand.SetHandMJ (m_Main.m_DataMgr.m_ComData.m_listHand, true);
				m_PlayerSea.SetSea (m_Main.m_DataMgr.m_PlayerData.m_listSea);
				m_Main.PlaySound (10);
				break;
			case enuStep.Com_Discard:
				m_ComHand.PlayDiscard ();
				m_ComSea.SetSea (m_Main.m_DataMgr.m_ComData.m_listSea);
				break;
			case enuStep.Goal:
				m_listWordAni [4].setPlay ();
				m_Main.PlaySound (36);
				m_PlayerHand.SetHandMJ (m_Main.m_DataMgr.m_PlayerData.m_listHand, false);
				m_PlayerSea.SetSea (m_Main.m_DataMgr.m_PlayerData.m_listSea);
				m_ComHand.SetHandMJ (m_Main.m_DataMgr.m_ComData.m_listHand, false);
				m_ComSea.SetSea (m_Main.m_DataMgr.m_ComData.m_listSea);
				m_Wall.SetBaby (m_Main.m_DataMgr.m_listBaby);
				// The show-card overlay appears only when m_ScorePanel.m_bSelf is set. Update
				// hides it again at tick 120.
				if (m_ScorePanel.m_bSelf) {
					m_goShowCard.SetActive (true);
					m_Main.PlaySound (37);
				}
				break;
			case enuStep.GoalSelf:
				m_Main.PlaySound (35);
				if (m_ScorePanel.m_bSelf) {
					m_AniMgr.SetGoalSelf (true);
				} else {
					m_AniMgr.SetGoal_Com (true);
				}
				break;
			case enuStep.NoGoal:
				m_PlayerHand.SetHandMJ (m_Main.m_DataMgr.m_PlayerData.m_listHand, false);
				m_PlayerSea.SetSea (m_Main.m_DataMgr.m_PlayerData.m_listSea);
				m_ComHand.SetHandMJ (m_Main.m_DataMgr.m_ComData.m_listHand, false);
				m_ComSea.SetSea (m_Main.m_DataMgr.m_ComData.m_listSea);
				CheckEndInfo ();
				m_Main.PlaySound (6);
				break;
			case enuStep.LastDraw:
				break;
			case enuStep.SwitchCard:
				m_PlayerHand.PlaySwitch ();
				m_ComHand.PlaySwitch ();
				m_Main.PlaySound (15);
				break;
			case enuStep.Reconnect:
				// Clears the table first, then restores the switch count and both listen states
				// before redrawing hands, seas and the wall from the data manager.
				// SetReconnectStep then picks the step to resume.
				Init ();
				switchTimes = m_Main.m_sReconnectData.iSwitchTime;
				_bAutoPlay = m_Main.m_sReconnectData.bListen_Player;
				m_goListen_Com.SetActive (m_Main.m_sReconnectData.bListen_Com);
				m_PlayerHand.SetDepth (4);
				m_ComHand.SetDepth (3);
				m_PlayerHand.SetHandMJ (m_Main.m_DataMgr.m_PlayerData.m_listHand, true);
				m_PlayerSea.SetSea (m_Main.m_DataMgr.m_PlayerData.m_listSea);
				m_ComHand.SetHandMJ (m_Main.m_DataMgr.m_ComData.m_listHand, true);
				m_ComSea.SetSea (m_Main.m_DataMgr.m_ComData.m_listSea);
				m_Wall.SetBaby (m_Main.m_DataMgr.m_listBaby);
				SetReconnectStep ();
				break;
			}
		}
		
		/// <summary>
		/// Stops the sound on channel 0, which Update started with PlaySound(40, 0) at tick 35 of
		/// rubbing. It also resets the hand depth that Player_Rubbing raised, then plays the draw.
		/// </summary>
		public void PlayRubbingEnd () {
			m_Main.StopSound_Channel (0);
			m_Main.PlaySound (39);
			m_AniMgr.SetRubbingAni (false);
			m_RubbingMgr.End ();
			m_PlayerHand.SetDepth (4);
			m_PlayerHand.PlayDraw (false);
		}
		
		/// <summary>
		/// Sends the game-over request and then idles, so Update stops driving this table.
		/// </summary>
		public void SetGameOver () {
			m_Main.TxGameOver ();
			SetStep (enuStep.Idle);
		}
		
		
		public void OnBtnDrawClick () {
			// Ignores clicks while the button is disabled, except in auto-play. This lets the
			// timed calls from Update through in auto-play and blocks a second submit after the
			// first click.
			if (!m_btnDraw.isEnabled && !_bAutoPlay) {
				return;
			}
			// Disabling both buttons before sending makes each confirmation fire only once.
			m_btnDraw.isEnabled = false;
			m_btnSwitch.isEnabled = false;
			switch (m_eStep) {
			case enuStep.ChangeCard:
				m_Message.Close ();
				m_PlayerHand.CloseBtn ();
				m_Main.TxChangeCard (m_PlayerHand.GetChangeCard ());
				break;
			case enuStep.Player_Action:
				m_ButtonBar.IsShow = false;
				m_PlayerHand.CloseBtn ();
				m_Message.Close ();
				m_Main.TxPlayer_Discard (m_PlayerHand.m_iSelect);
				break;
			case enuStep.Player_Choose:
				m_Message.Close ();
				m_ButtonBar.IsShow = false;
				SetStep (enuStep.Player_Draw);
				break;
			case enuStep.Player_GunSelect:
				m_PlayerHand.CloseSelect ();
				// m_iSelect indexes m_listGun. The selection UI sets it, or SetStep leaves it at
				// 0.
				SGunData oGun = m_Main.m_DataMgr.m_listGun [m_PlayerHand.m_iSelect];
				m_Main.TxPlayer_Gun (oGun.iType, oGun.iNum);
				break;
			case enuStep.Player_EatSelect:
				m_PlayerHand.CloseSelect ();
				SEatData oEat = m_Main.m_DataMgr.m_listEat [m_PlayerHand.m_iSelect];
				m_Main.TxPlayer_Eat (oEat.iEatA, oEat.iEatB, m_Main.m_DataMgr.m_ComData.GetLastSea ());
				break;
			case enuStep.Player_Rubbing:
				m_Main.PlaySound (0);
				// Acts on the rubbing manager's own step: at 1 it advances, at 3 it stops and
				// sends the result. Any other value only plays the click sound.
				if (m_RubbingMgr._iStep == 1) {
					m_RubbingMgr.PlayNext ();
				} else if (m_RubbingMgr._iStep == 3) {
					m_RubbingMgr.Stop ();
					m_Main.TxPlayer_Rubbing (m_RubbingMgr.GetRubbing ());
				}
				break;
			case enuStep.LastDraw:
				// During the last draw, clicks are passed on to the last-draw manager.
				m_LastDrawMgr.OnBtnDrawClick ();
				break;
			}
		}
		
		public void OnBtnListenClick () {
			// Hides the bar and the switch button. Both flags are set so the auto-discard timer
			// waits until the next discard step clears m_bPressListen.
			m_ButtonBar.IsShow = false;
			m_btnSwitch.isEnabled = false;
			m_bPressListen = true;
			_bAutoPlay = true;
		}
		
		public void OnBtnGunClick () {
			m_ButtonBar.IsShow = false;
			m_btnDraw.isEnabled = false;
			m_btnSwitch.isEnabled = false;
			m_PlayerHand.CloseBtn ();
			
			// From Player_Choose it sends gun type 2 with the Com's last sea tile directly. From
			// Player_Action the player first picks an option in Player_GunSelect. In any other
			// step only the UI is closed.
			if (m_eStep == enuStep.Player_Choose) {
				m_Main.TxPlayer_Gun (2, m_Main.m_DataMgr.m_ComData.GetLastSea ());
			} else if (m_eStep == enuStep.Player_Action) {
				SetStep (enuStep.Player_GunSelect);
			}
		}
		
		public void OnBtnBumpClick () {
			m_ButtonBar.IsShow = false;
			m_btnDraw.isEnabled = false;
			m_btnSwitch.isEnabled = false;
			
			// A bump always claims the Com's last discarded tile.
			m_Main.TxPlayer_Bump (m_Main.m_DataMgr.m_ComData.GetLastSea ());
		}
		
		public void OnBtnEatClick () {
			m_ButtonBar.IsShow = false;
			m_btnSwitch.isEnabled = false;
			
			// The draw button stays as it is here because Player_EatSelect enables it itself.
			SetStep (enuStep.Player_EatSelect);
		}
		
		public void OnBtnGoalClick () {
			m_btnDraw.isEnabled = false;
			m_ButtonBar.IsShow = false;
			m_btnSwitch.isEnabled = false;
			m_Message.Close ();
			
			if (m_eStep == enuStep.Player_Choose) {
				m_Main.TxPlayer_Goal (m_Main.m_DataMgr.m_ComData.GetLastSea ());
			} else if (m_eStep == enuStep.Player_Action) {
				m_PlayerHand.CloseBtn ();
				// A self goal reports the tile at hand index 13, the slot Player_Action
				// preselects.
				m_Main.TxPlayer_GoalSelf (m_Main.m_DataMgr.m_PlayerData.GetNumByIndex (13));
			}
		}
		
		public void OnBtnSwitchClick () {
			// This guard blocks repeat clicks, since the button is disabled straight after.
			if (m_btnSwitch.isEnabled == false) {
				return;
			}
			
			m_ButtonBar.IsShow = false;
			m_btnSwitch.isEnabled = false;
			m_btnDraw.isEnabled = false;
			m_PlayerHand.CloseBtn ();
			m_Message.Close ();
			// Resuming from Player_Choose goes to Player_Draw instead, so the offer on the Com
			// discard is not shown again after the switch.
			if (m_eStep == enuStep.Player_Choose) {
				m_eSwitchNext = enuStep.Player_Draw;
			} else {
				m_eSwitchNext = m_eStep;
			}
			// Idle freezes Update until the reply to TxSwitchTime starts the next step.
			SetStep (enuStep.Idle);
			m_Main.TxSwitchTime ();
		}
		
		/// <summary>
		/// Both values count Update calls, which means frames, not seconds.
		/// </summary>
		const int TIME_START = 60;
		const int TIME_AUTO_DISCARD = 30;
		int m_iTickTime;
		int m_iDrawTimes;
		
		void Update () {
			switch (m_eStep) {
			case enuStep.BigMax:
				// Counts to 60 and calls TxBigMax once at 60. The counter then stops at 61, so the
				// call never repeats.
				if (m_iTickTime <= TIME_START) {
					if (m_iTickTime == TIME_START) {
						m_Main.TxBigMax ();
					}
					m_iTickTime++;
				}
				break;
			case enuStep.Deal:
				// At 25 the sorted hand is shown and ChangeCard begins. The break skips the
				// increment because SetStep has just reset the counter.
				if (m_iTickTime == 15) {
					m_AniMgr.PlayFace ();
				} else if (m_iTickTime == 25) {
					m_Main.m_DataMgr.m_PlayerData.Sort ();
					m_PlayerHand.SetHandMJ (m_Main.m_DataMgr.m_PlayerData.m_listHand, true);
					m_Wall.SetBaby (m_Main.m_DataMgr.m_listBaby);
					SetStep (enuStep.ChangeCard);
					break;
				}
				m_iTickTime++;
				break;
			case enuStep.ChangeCard:
				// Counts down from 5 to 0 every 30 frames, starting at 150, then confirms the
				// change by itself at 330. The counter stays at 330, so later frames call
				// OnBtnDrawClick again, and its disabled-button guard absorbs those calls.
				if (m_iTickTime == 150) {
					m_Message.SetClockNum (5);
				} else if (m_iTickTime == 180) {
					m_Message.SetClockNum (4);
				} else if (m_iTickTime == 210) {
					m_Message.SetClockNum (3);
				} else if (m_iTickTime == 240) {
					m_Message.SetClockNum (2);
				} else if (m_iTickTime == 270) {
					m_Message.SetClockNum (1);
				} else if (m_iTickTime == 300) {
					m_Message.SetClockNum (0);
				} else if (m_iTickTime == 330) {
					OnBtnDrawClick ();
					break;
				}
				m_iTickTime++;
				break;
			case enuStep.ChangeEnd:
				// After 20 frames the hand is re-sorted after the card change, and play moves on
				// to the player's draw.
				if (m_iTickTime == 20) {
					m_Main.m_DataMgr.m_PlayerData.Sort ();
					m_PlayerHand.SetHandMJ (m_Main.m_DataMgr.m_PlayerData.m_listHand, true);
					SetStep (enuStep.Player_Draw);
					break;
				}
				m_iTickTime++;
				break;
			case enuStep.Player_Action:
				// Auto-discard runs only in auto-play, with no pending listen press and no action
				// bar showing. The counter stops at 31, so the discard fires once each time the
				// step is entered.
				if (_bAutoPlay && !m_bPressListen && !m_ButtonBar.IsShow) {
					if (m_iTickTime == TIME_AUTO_DISCARD) {
						OnBtnDrawClick ();
					}
					if (m_iTickTime <= TIME_AUTO_DISCARD) {
						m_iTickTime++;
					}
				}
				break;
			case enuStep.Player_Rubbing:
				// At 20 a sound plays. At 35 the confirm button is enabled and rubbing starts with
				// a sound on channel 0, and the counter then stops at 36.
				if (m_iTickTime <= 35) {
					if (m_iTickTime == 20) {
						m_Main.PlaySound (41);
					} else if (m_iTickTime == 35) {
						ChangeBtnDraw (BTN_CONFIRM);
						m_btnDraw.isEnabled = true;
						m_RubbingMgr.Play ();
						m_Main.PlaySound (40, 0);
					}
					m_iTickTime++;
				}
				break;
			case enuStep.Player_Discard:
				// Firing at equality and incrementing while the counter is at or below the limit
				// makes the request go out once. The counter then rests at 11 until the reply
				// changes the step.
				if (m_iTickTime == 10) {
					m_Main.TxPlayer_DiscardEnd ();
				}
				if (m_iTickTime <= 10) {
					m_iTickTime++;
				}
				break;
			case enuStep.Player_Listen:
				// Listen timeline: sound at 20, word animation stopped and message at 30, listen
				// tiles at 60, second message at 100, then close and report at 120.
				if (m_iTickTime == 20) {
					m_Main.PlaySound (18);
				} else if (m_iTickTime == 30) {
					m_listWordAni [3].Stop ();
					m_Message.SetText (4);
				} else if (m_iTickTime == 60) {
					m_Message.SetListenMJ ();
				} else if (m_iTickTime == 100) {
					m_Message.SetText (5);
				} else if (m_iTickTime == 120) {
					m_Message.Close ();
					m_Main.TxPlayer_DiscardEnd ();
				}
				if (m_iTickTime <= 120) {
					m_iTickTime++;
				}
				break;
			case enuStep.Player_Gun:
				// After 30 frames the hand and the Com sea are refreshed and the drawn tile is
				// taken from m_iTempDraw. m_bGun marks that a later Player_Action should call
				// CheckAfterGun.
				if (m_iTickTime == 30) {
					m_listWordAni [2].Stop ();
					m_PlayerHand.SetHandMJ (m_Main.m_DataMgr.m_PlayerData.m_listHand, true);
					m_ComSea.SetSea (m_Main.m_DataMgr.m_ComData.m_listSea);
					m_Main.m_DataMgr.m_PlayerData.SetDrawMJ (m_Main.m_DataMgr.m_iTempDraw);
					m_Wall.SetBaby (m_Main.m_DataMgr.m_listBaby);
					m_bGun = true;
					
					m_PlayerHand.PlayDraw (true);
				}
				if (m_iTickTime <= 30) {
					m_iTickTime++;
				}
				break;
			case enuStep.Player_Bump:
				// After the bump animation the player may only discard, so Player_Action is
				// entered with m_bOnlyDiscard set.
				if (m_iTickTime == 30) {
					m_listWordAni [1].Stop ();
					m_PlayerHand.SetHandMJ (m_Main.m_DataMgr.m_PlayerData.m_listHand, true);
					m_ComSea.SetSea (m_Main.m_DataMgr.m_ComData.m_listSea);
					m_bOnlyDiscard = true;
					SetStep (enuStep.Player_Action);
					break;
				}
				if (m_iTickTime <= 30) {
					m_iTickTime++;
				}
				break;
			case enuStep.Player_Eat:
				// After the eat animation the player may only discard, just as after a bump.
				if (m_iTickTime == 30) {
					m_listWordAni [0].Stop ();
					m_PlayerHand.SetHandMJ (m_Main.m_DataMgr.m_PlayerData.m_listHand, true);
					m_ComSea.SetSea (m_Main.m_DataMgr.m_ComData.m_listSea);
					m_bOnlyDiscard = true;
					SetStep (enuStep.Player_Action);
					break;
				}
				if (m_iTickTime <= 30) {
					m_iTickTime++;
				}
				break;
			case enuStep.Com_Draw:
				// The Com draw animation gets 10 frames before its end is reported. The Com eat
				// and bump steps below use the same pattern.
				if (m_iTickTime == 10) {
					m_Main.TxCom_DrawEnd ();
				}
				if (m_iTickTime <= 10) {
					m_iTickTime++;
				}
				break;
			case enuStep.Com_Eat:
				if (m_iTickTime == 10) {
					m_Main.TxCom_EatEnd ();
				}
				if (m_iTickTime <= 10) {
					m_iTickTime++;
				}
				break;
			case enuStep.Com_Bump:
				if (m_iTickTime == 10) {
					m_Main.TxCom_BumpEnd ();
				}
				if (m_iTickTime <= 10) {
					m_iTickTime++;
				}
				break;
			case enuStep.Com_Discard:
				// After 10 frames the player is asked whether to act on the Com's discard.
				if (m_iTickTime == 10) {
					SetStep (enuStep.Player_Choose);
					break;
				}
				m_iTickTime++;
				break;
			case enuStep.Goal:
				// Goal timeline. At 30 the word animation stops. At 80 the mask shows, the
				// background sound stops, and the winner's hand and the wall are raised to depth
				// 36. At 120 the show card is hidden, the wall returns to depth 3 and the score
				// panel plays.
				if (m_iTickTime == 30) {
					m_listWordAni [4].Stop ();
				} else if (m_iTickTime == 80) {
					m_goMaskBG.SetActive (true);
					m_Main.StopSound_BG ();
					m_Main.PlaySound (34);
					if (m_ScorePanel.m_bSelf) {
						m_PlayerHand.SetDepth (36);
						m_AniMgr.SetFace (3);
					} else {
						m_ComHand.SetDepth (36);
						m_AniMgr.SetFace (2);
					}
					m_Wall.SetDepth (36);
				} else if (m_iTickTime == 120) {
					m_goShowCard.SetActive (false);
					m_Wall.SetDepth (3);
					m_ScorePanel.Play ();
				}
				if (m_iTickTime <= 120) {
					m_iTickTime++;
				}
				break;
			case enuStep.GoalSelf:
				// After 60 frames it turns off whichever goal animation SetStep started and
				// continues to the common Goal sequence.
				if (m_iTickTime == 60) {
					if (m_ScorePanel.m_bSelf) {
						m_AniMgr.SetGoalSelf (false);
					} else {
						m_AniMgr.SetGoal_Com (false);
					}
					SetStep (enuStep.Goal);
					break;
				}
				m_iTickTime++;
				break;
			case enuStep.NoGoal:
				// The drawn-game result stays up for 90 frames before the game-over request is
				// sent.
				if (m_iTickTime == 90) {
					SetGameOver ();
					break;
				}
				m_iTickTime++;
				break;
			case enuStep.SwitchCard:
				// Seas are cleared at 10 and redrawn at 15. Hands are redrawn at 26, and then the
				// remembered step resumes.
				if (m_iTickTime == 10) {
					m_PlayerSea.Init ();
					m_ComSea.Init ();
				} else if (m_iTickTime == 15) {
					m_PlayerSea.SetSea (m_Main.m_DataMgr.m_PlayerData.m_listSea);
					m_ComSea.SetSea (m_Main.m_DataMgr.m_ComData.m_listSea);
				} else if (m_iTickTime == 26) {
					m_PlayerHand.SetHandMJ (m_Main.m_DataMgr.m_PlayerData.m_listHand, true);
					m_ComHand.SetHandMJ (m_Main.m_DataMgr.m_ComData.m_listHand, true);
					SetStep (m_eSwitchNext);
					m_eSwitchNext = enuStep.Idle;
					break;
				}
				m_iTickTime++;
				break;
			case enuStep.LastDraw:
				// At 20 the confirm button is enabled and the last-draw manager starts. Clicks
				// after that reach it through OnBtnDrawClick.
				if (m_iTickTime == 20) {
					ChangeBtnDraw (BTN_CONFIRM);
					m_btnDraw.isEnabled = true;
					m_LastDrawMgr.Play ();
				}
				if (m_iTickTime <= 20) {
					m_iTickTime++;
				}
				break;
			}
		}
		
		
		/// <summary>
		/// Resets the labels, buttons, managers and overlays for a new round. It also resets the
		/// switch count to 5 and turns auto-play off.
		/// </summary>
		void Init () {
			switchTimes = 5;
			if (Game12Main.m_bGreen) {
				m_txtBaseBet.text = m_Main.m_iBaseBet.ToString ();
			} else {
				// Order matters: 10 is tested before the range check. So 10 gives "4", 8 or 12
				// gives "2", and 5 gives "1".
				if (m_Main.m_iBaseBet == 10) {
					m_txtBaseBet.text = "4";
				} else if (m_Main.m_iBaseBet >= 6) {
					m_txtBaseBet.text = "2";
				} else {
					m_txtBaseBet.text = "1";
				}
			}
			m_txtCredit.text = m_Main.m_BetPanel.Credit.ToString ();
			
			ChangeBtnDraw (BTN_CONFIRM);
			m_btnDraw.isEnabled = false;
			m_btnSwitch.isEnabled = false;
			
			m_ButtonBar.IsShow = false;
			
			m_Wall.Init ();
			m_ComSea.Init ();
			m_PlayerSea.Init ();
			m_RubbingMgr.Init ();
			m_Message.Close ();
			m_ScorePanel.gameObject.SetActive (false);
			m_LastDrawMgr.gameObject.SetActive (false);
			m_goMaskBG.SetActive (false);
			m_goListen_Com.SetActive (false);
			// Set through the property so the listen indicator is hidden as well.
			_bAutoPlay = false;
			m_spEndInfo_P.gameObject.SetActive (false);
			m_spEndInfo_C.gameObject.SetActive (false);
			int iTree = 0;
			int iWordAni = m_listWordAni.Count;
			for (; iTree < iWordAni; iTree++) {
				m_listWordAni [iTree].Stop ();
			}
			m_goShowCard.SetActive (false);
			m_AniMgr.Init ();
		}

		const int BTN_DEAL = 0;
		const int BTN_DISCARD = 1;
		const int BTN_CONFIRM = 2;
		/// <summary>
		/// Swaps all four sprites of the draw button to the set for iState. Any other value leaves
		/// them unchanged. SetState with the current state redraws the button at once.
		/// </summary>
		void ChangeBtnDraw (int iState) {
			if (iState == BTN_DEAL) {
				m_btnDraw.normalSprite = "btn_game12_deal";
				m_btnDraw.hoverSprite = "btn_game12_deal";
				m_btnDraw.pressedSprite = "btn_game12_deal2";
				m_btnDraw.disabledSprite = "btn_game12_deal3";
			} else if (iState == BTN_DISCARD) {
				m_btnDraw.normalSprite = "btn_game12_mopai";
				m_btnDraw.hoverSprite = "btn_game12_mopai";
				m_btnDraw.pressedSprite = "btn_game12_mopai2";
				m_btnDraw.disabledSprite = "btn_game12_mopai3";
			} else if (iState == BTN_CONFIRM) {
				m_btnDraw.normalSprite = "btn_game12_confirm";
				m_btnDraw.hoverSprite = "btn_game12_confirm";
				m_btnDraw.pressedSprite = "btn_game12_confirm2";
				m_btnDraw.disabledSprite = "btn_game12_confirm3";
			}
			m_btnDraw.SetState (m_btnDraw.state, true);
		}
		
		void CheckEndInfo () {
			// Shows the listen or not-listen marker for each side's final hand, judged by
			// IsListen.
			if (m_ButtonBar.IsListen (m_Main.m_DataMgr.m_PlayerData.m_listHand)) {
				m_spEndInfo_P.spriteName = "listen1";
			} else {
				m_spEndInfo_P.spriteName = "listen0";
			}
			if (m_ButtonBar.IsListen (m_Main.m_DataMgr.m_ComData.m_listHand)) {
				m_spEndInfo_C.spriteName = "listen1";
			} else {
				m_spEndInfo_C.spriteName = "listen0";
			}
			m_spEndInfo_P.gameObject.SetActive (true);
			m_spEndInfo_C.gameObject.SetActive (true);
		}

		/// <summary>
		/// Maps the server's step code to a local step. Codes 111 to 114 all resume as a
		/// discard-only action. Code 115 resumes rubbing through the hand animation instead of
		/// SetStep, and unknown codes are reported with TxErrorReconnect.
		/// </summary>
		void SetReconnectStep () {
			switch (m_Main.m_sReconnectData.iStep) {
			case 1:
				SetStep (enuStep.ChangeCard);
				break;
			case 2:
				SetStep (enuStep.ChangeEnd);
				break;
			case 109:
				SetStep (enuStep.Player_Choose);
				break;
			case 110:
				SetStep (enuStep.Player_Action);
				break;
			case 111:
			case 112:
			case 113:
			case 114:
				m_bOnlyDiscard = true;
				SetStep (enuStep.Player_Action);
				break;
			case 115:
				m_RubbingMgr.SetPassRubbing (m_Main.m_sReconnectData.sPassCard);
				m_PlayerHand.PlayRubbing ();
				break;
			case 119:
				SetStep (enuStep.Player_Discard);
				break;
			case 120:
				// Code 120 branches on the Com sea: with 20 or more tiles it requests the last
				// draw, otherwise it reports TxCom_EatEnd.
				if (m_Main.m_DataMgr.m_ComData.GetSeaCount () >= 20) {
					m_Main.TxPlayer_LastDraw ();
				} else {
					m_Main.TxCom_EatEnd ();
				}
				break;
			case 100:
				SetStep (enuStep.Com_Draw);
				break;
			default:
				m_Main.TxErrorReconnect ();
				break;
			}
		}
		
		
		void Update_LogTimer () {
		}
		
		public void StartLogTimer (int iTimer) {
		}
		
		public void StopLogTimer () {
		}
	}
}
