/*
 * Runs one mahjong table against a computer hand: server byte messages become tile names,
 * animations, sounds and labels on the Game12Main in m_game, and short replies go back.
 * gameInitialData reads the opening state and the bet base. After that, NetworkHandle puts a 12 in
 * front of each message and dispatches on its id byte to one Rcv method, which rebuilds the shared
 * bt buffer from it. Tile numbers become two-digit names, so 5 becomes "05". SendMsg strips the
 * leading byte before sending and arms a wait watchdog that Update counts and any incoming message
 * clears.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Game12
{
	public class Game12 : GameInstance
	{
		/// <summary>
		/// The game screen every handler writes to: tile lists, animation actions, labels and
		/// sounds all sit behind it.
		/// </summary>
		public Game12Main m_game;

		/// <summary>
		/// Decimal text of the id byte of the last message SendMsg sent; Update puts it in the
		/// WaitRcv error report.
		/// </summary>
		public string m_SendData = string.Empty;

		/// <summary>
		/// Shared parse buffer. Every Rcv method replaces it with a new ByteArray over its own
		/// message, so it only ever holds the latest message and carries nothing from one handler
		/// to the next.
		/// </summary>
		private ByteArray bt = new ByteArray();

		private string st;
		/// <summary>
		/// Index into comOceanMa from GetComOcean, set by RcvEat and RcvPon just before they read
		/// that tile.
		/// </summary>
		private int iCount;
		/// <summary>
		/// Money read from a game start message; Lobby.BasicInfo.Money is set to the same value.
		/// </summary>
		public int PreMoney;
		/// <summary>
		/// Count of Update calls since the last send while IsWaitRcv is set. It is reset by
		/// SendMsg, by NetworkHandle and when the watchdog fires.
		/// </summary>
		private long Tick;
		/// <summary>
		/// True from a SendMsg call until the next incoming message arrives or the watchdog gives
		/// up.
		/// </summary>
		private bool IsWaitRcv;
		/// <summary>
		/// Indicator moved between the two base buttons: x 35 for base 100 and x 270 for base 1000.
		/// </summary>
		public UISprite m_BaseSelect;
		/// <summary>
		/// Base buttons. The button for the current base is disabled and the other is enabled,
		/// except below level 51, where gameInitialData disables both.
		/// </summary>
		public UIButton m_Base100;
		public UIButton m_Base1000;
		/// <summary>
		/// Static, so one value is shared by every instance; getTestMode only reads it.
		/// </summary>
		public static bool m_bTestMod = false;

		public bool getTestMode
		{
			get
			{
				return Game12.m_bTestMod;
			}
		}

		public Game12()
		{
		}

		private void Awake()
		{
			// Starts with no previous normal bet and places the base indicator where ChangeBase100
			// puts it, matching the base-100 default.
			this.m_game.preNormalBet = 0;
            
            //2023.08.25 調整按鈕中間CS燈號位置
            this.m_BaseSelect.transform.localPosition = new Vector3(35f, -235f, 0f);
			this.m_game.SendLog();
		}

		private void Start()
		{
		}

		/// <summary>
		/// Reads the opening state: a machine number from data[1] and data[2], then a body that is
		/// re-prefixed so its indexes match the Rcv handlers. bt[2] picks the path. A non-zero
		/// value resumes a round: that value is passed to Initial and bt[3] is shown as bigBetTime.
		/// Zero starts fresh and computes the credit. Both paths then read money and three bounty
		/// pools from index 8 on.
		/// </summary>
		public override void gameInitialData(byte[] data)
		{
			string run = string.Empty;
			this.m_game.machineNumber.text = Util.bytesToShort(data[1], data[2]).ToString();
			byte[] message = data;
			// Cuts off the three header bytes and puts 12, 11 in front, so from here bt[2] is the
			// first byte after that header, the same layout NetworkHandle gives incoming messages.
			message = Util.copyOfRange(message, 3, message.Length - 3);
			message = Util.combineTowByteArray(new byte[][]
			{
				new byte[]
				{
					12,
					11
				},
				message
			});
			this.bt = new ByteArray(message);
			// Both base buttons start disabled; only the fresh-start path below enables one of
			// them.
			this.m_Base1000.isEnabled = false;
			this.m_Base100.isEnabled = false;
			if (this.bt[2] != 0)
			{
				this.bt.position = 3;
				this.m_game.bigBetTime.SetNumber(this.bt.readUnsignedByte());
				this.m_game.baseNum.text = this.m_game.baseNum.text;
				run = (string.Empty + this.bt[2]);
				this.m_game.Initial(run);
			}
			else
			{
				this.bt.position = 4;
				long bet = 0L;
				long baseUnit = 0L;
				long.TryParse(this.m_game.normalBet.text, out bet);
				long.TryParse(this.m_game.baseNum.text, out baseUnit);
				// The credit shown is the money left after the current bet, divided by the base.
				// Example: Money 50000, normalBet 3 and baseNum 100 give 50000 - 300 = 49700,
				// shown as 497. This uses the Money held before the value read at index 8 below.
				long credit = Lobby.BasicInfo.Money - bet * baseUnit;
				this.m_game.credit.text = (string.Empty + credit / baseUnit);
				this.m_game.Initial(string.Empty);
				// Enables only the button for the other base, so the player can switch away from
				// the current one.
				if (this.m_game.baseNum.text == "100")
				{
					this.m_Base1000.isEnabled = true;
				}
				else
				{
					this.m_Base100.isEnabled = true;
				}
			}
			// Below level 51 the base is forced to 100 and both buttons stay disabled, overriding
			// either path above.
			if(Lobby.BasicInfo.Level < 51)
			{
				this.m_Base1000.disabledSprite = "odds__btn_1k_4";//51等以前是1k 4倍
				this.m_game.baseNum.text = "100";
				this.m_Base1000.isEnabled = false;
				this.m_Base100.isEnabled = false;
			}
			
			// Fixed layout from index 8: a 4-byte money value, a 4-byte first pool, then 3 bytes
			// each for the second and third pools, read one after another.
			this.bt.position = 3 + 5;
			Lobby.BasicInfo.Money = ByteArray.readInt(this.bt, 4);
			int pool0 = ByteArray.readInt(this.bt, 4);
			int pool1 = ByteArray.readInt(this.bt, 3);
			int pool2 = ByteArray.readInt(this.bt, 3);
			this.m_game.bigBounty[0].SetNumber(pool0);
			this.m_game.bigBounty[1].SetNumber(pool1);
			this.m_game.bigBounty[2].SetNumber(pool2);
			// Clears the big-max flag and the listen tag, so neither carries over from an earlier
			// round.
			this.m_game.m_bBigMax = false;
			this.m_game.playGame.actionMaListen.SetTag(string.Empty);
			this.m_game.DeletLog();
		}

		/// <summary>
		/// Entry point for every message after the opening one. It clears the wait watchdog,
		/// records the prefixed message, then dispatches on message[1]. Ids 21, 25, 26 and 56 to 59
		/// are accepted and do nothing, as is any id with no case. The bool each handler returns is
		/// not used.
		/// </summary>
		public override void NetworkHandle(ref byte[] data)
		{
			byte[] message = data;
			// A leading 12 is put in front of every incoming message, so message[1] is the message
			// id and every handler reads its payload from index 2 on. All offsets below count that
			// extra byte.
			message = Util.combineTowByteArray(new byte[][]
			{
				new byte[]
				{
					12
				},
				message
			});
			// Any incoming message counts as the reply the watchdog in Update is waiting for,
			// whatever its id.
			this.IsWaitRcv = false;
			this.Tick = 0L;
			this.m_game.RecordRcvData(ref message);
			byte messageId = message[1];
			switch (messageId)
			{
			case 20:
				if (this.RcvGameStart(ref message))
				{
				}
				break;
			case 21:
				break;
			case 22:
				if (this.RcvFirstChange(ref message))
				{
				}
				break;
			case 23:
				if (this.RcvDraw(ref message))
				{
				}
				break;
			case 24:
				if (this.RcvDiscard(ref message))
				{
				}
				break;
			case 25:
			case 26:
				break;
			case 27:
				if (this.RcvEat(ref message))
				{
				}
				break;
			case 28:
				if (this.RcvPon(ref message))
				{
				}
				break;
			case 29:
				if (this.RcvGun(ref message))
				{
				}
				break;
			case 30:
				if (this.RcvBigMa(ref message))
				{
				}
				break;
			case 31:
				if (this.RcvComputerEat(ref message))
				{
				}
				break;
			case 32:
				if (this.RcvComputerPon(ref message))
				{
				}
				break;
			case 33:
				if (this.RcvComputerDiscard(ref message))
				{
				}
				break;
			default:
				switch (messageId)
				{
				case 41:
					if (this.RcvChange(ref message))
					{
					}
					break;
				case 42:
					if (this.RcvRub(ref message))
					{
					}
					break;
				default:
					switch (messageId)
					{
					case 49:
						if (this.RcvOceanDraw(ref message))
						{
						}
						break;
					case 50:
						if (this.RcvGoal(ref message))
						{
						}
						break;
					case 51:
						if (this.RcvZiMoGoal(ref message))
						{
						}
						break;
					default:
						switch (messageId)
						{
						case 55:
							if (this.RcvComputerDraw(ref message))
							{
							}
							break;
						case 56:
						case 57:
						case 58:
						case 59:
							break;
						case 60:
							if (this.RcvNotListen(ref message))
							{
							}
							break;
						default:
							switch (messageId)
							{
							case 61:
								if (this.RcvNoGoal(ref message))
								{
								}
								break;
							default:
								if (messageId == 70)
								{
									if (this.RcvGameEnd(ref message))
									{
									}
								}
								break;
							}
							break;
						}
						break;
					}
					break;
				}
				break;
			}
		}

		/// <summary>
		/// Game start. Index 2 is skipped, and a 4-byte money value at index 3 becomes both
		/// PreMoney and the lobby money. The credit label shows it in base units, so Money 12345 at
		/// base 100 shows 123. GameInitial then gets bt with its position already past that money
		/// value, after background 1 and tile color 0 are set.
		/// </summary>
		private bool RcvGameStart(ref byte[] data)
		{
			this.m_game.playGame.playBg.NormalBgType(1);
			this.m_game.playGame.SelectMaColor(0);
			this.bt = new ByteArray(data);
			this.bt.position = 3;
			this.PreMoney = ByteArray.readInt(this.bt, 4);
			Lobby.BasicInfo.Money = this.PreMoney;
			this.m_game.playGame.playGril.WhatGril();
			int baseUnit = 0;
			int.TryParse(this.m_game.baseNum.text, out baseUnit);
			this.m_game.credit.text = (string.Empty + Lobby.BasicInfo.Money / baseUnit);
			this.m_game.GameInitial(this.bt);
			return true;
		}

		/// <summary>
		/// Fills the player's 13 hand slots from indexes 2 to 14 as two-digit names, so 7 becomes
		/// "07" and 23 stays "23". It then sets slot 13 of both the player and the computer hand to
		/// "99" before playing the change-select action.
		/// </summary>
		private bool RcvFirstChange(ref byte[] data)
		{
			this.bt = new ByteArray(data);
			for (int i = 0; i < 13; i++)
			{
				if (this.bt[i + 2] < 10)
				{
					this.m_game.playGame.playerMa[i].mahjongState.SetName(string.Concat(new object[]
					{
						string.Empty,
						0,
						this.bt[i + 2]
					}));
				}
				else
				{
					this.m_game.playGame.playerMa[i].mahjongState.SetName(string.Empty + this.bt[i + 2]);
				}
			}
			this.m_game.playGame.playerMa[13].mahjongState.SetName("99");
			this.m_game.playGame.comMa[13].mahjongState.SetName("99");
			this.m_game.playGame.actionMaSelectChange.Play();
			return true;
		}

		/// <summary>
		/// Draw: bt[2] is the drawn tile. When it is 0, the bytes from index 3 on are read as
		/// UTF-16 text (Encoding.Unicode) into the magic action's tag, m_bMagicSend is cleared, and
		/// the take action gets "00" as its tag. Any other value is shown zero-padded and played by
		/// the take action.
		/// </summary>
		private bool RcvDraw(ref byte[] data)
		{
			string magicText = string.Empty;
			ByteArray byteArray = new ByteArray();
			this.bt = new ByteArray(data);
			if (this.bt[2] == 0)
			{
				byteArray.Clear();
				for (int i = 3; i < this.bt.Count; i++)
				{
					byteArray.writeByte(this.bt[i]);
				}
				magicText = Encoding.Unicode.GetString(data, 3, data.Length - 3);
				this.m_game.playGame.actionMaMagic.SetTag(magicText);
				this.m_game.playGame.m_bMagicSend = false;
			}
			if (this.bt[2] < 10)
			{
				this.m_game.playGame.actionMaTake.SetTag(string.Concat(new object[]
				{
					string.Empty,
					0,
					this.bt[2]
				}));
			}
			else
			{
				this.m_game.playGame.actionMaTake.SetTag(string.Empty + this.bt[2]);
			}
			this.m_game.playGame.actionMaTake.Play();
			return true;
		}

		/// <summary>
		/// Discard: bt[2] is an index into playerMa and bt[3] is the tile number. A mismatch
		/// between the two is reported, and the first state-0 tile with that number takes over the
		/// index. If none matches, a second report is sent and the received index is used anyway.
		/// Bytes after index 3 carry listen text; without them the client answers with id 25.
		/// </summary>
		private bool RcvDiscard(ref byte[] data)
		{
			string text = string.Empty;
			ByteArray byteArray = new ByteArray();
			this.bt = new ByteArray(data);
			this.m_game.playSound(8, false);
			this.m_game.playGame.okButton.isEnabled = false;
			if (this.m_game.playGame.playerMa[this.bt[2]].mahjongState.GetNumnum() != this.bt[3])
			{
				string dump = string.Empty;
				for (int i = 0; i < this.bt.Count; i++)
				{
					dump = dump + this.bt[i] + ",";
				}
				this.m_game.SendErrorReport("Rcv 24 牌不吻合", dump);
				bool found = false;
				for (int j = 0; j < this.m_game.playGame.playerMa.Count; j++)
				{
					// Only tiles in state 0 are candidates, and the loop stops at the first match,
					// so with two equal tiles the lower index wins.
					if (this.m_game.playGame.playerMa[j].mahjongState.GetState() == 0 && this.m_game.playGame.playerMa[j].mahjongState.GetNumnum() == this.bt[3])
					{
						this.bt[2] = (byte)j;
						found = true;
						break;
					}
				}
				if (!found)
				{
					this.m_game.SendErrorReport("Rcv 24 Error", dump);
				}
			}
			text = string.Empty;
			if (this.bt[3] < 10)
			{
				text = string.Concat(new object[]
				{
					string.Empty,
					0,
					this.bt[3]
				});
			}
			else
			{
				text = string.Empty + this.bt[3];
			}
			// The slot is set to "99" before DoSort because bt[2] is an index into the unsorted
			// list; sorting first would make it point at another tile. DoSort returns the list
			// that replaces playerMa.
			this.m_game.playGame.playerMa[this.bt[2]].mahjongState.SetName("99");
			this.m_game.playGame.playerMa = this.m_game.playGame.allMaAction.DoSort(this.m_game.playGame.playerMa, true, false);
			// The discarded tile goes into the slot after the one GetPlayerOcean returns.
			this.m_game.playGame.playerOceanMa[this.m_game.playGame.allMaAction.GetPlayerOcean() + 1].mahjongState.SetName(text);
			this.m_game.playGame.allMaAction.ShowMyself();
			this.m_game.playGame.allMaAction.ShowOceanMa();
			// More than four bytes means text from index 4 on, decoded as UTF-16 into the listen
			// tag and played.
			if (this.bt.Count > 4)
			{
				byteArray.Clear();
				for (int k = 4; k < this.bt.Count; k++)
				{
					byteArray.writeByte(this.bt[k]);
				}
				text = Encoding.Unicode.GetString(byteArray.ToArray());
				this.m_game.playGame.actionMaListen.SetTag(text);
				this.m_game.playGame.actionMaListen.Play();
			}
			else
			{
				// SendMsg drops the leading 12, so only the id 25 goes out.
				byte[] packet = new byte[]
				{
					12,
					25
				};
				this.SendMsg(packet);
				// The listen marker is hidden only while no listen tag is set; a tag set by an
				// earlier discard keeps it visible.
				if (this.m_game.playGame.actionMaListen.m_tag == string.Empty)
				{
					this.m_game.playGame.playerListen.gameObject.SetActive(false);
				}
			}
			return true;
		}

		/// <summary>
		/// Eat: the claimed tile is the computer's ocean tile at GetComOcean(), checked against
		/// bt[4]. A mismatch is only reported; the tile at that index is added to the eat action
		/// either way.
		/// </summary>
		private bool RcvEat(ref byte[] data)
		{
			this.bt = new ByteArray(data);
			this.iCount = this.m_game.playGame.allMaAction.GetComOcean();
			if (this.m_game.playGame.comOceanMa[this.iCount].mahjongState.GetNumnum() != this.bt[4])
			{
				string dump = string.Empty;
				for (int i = 0; i < this.bt.Count; i++)
				{
					dump = dump + this.bt[i] + ",";
				}
				this.m_game.SendErrorReport("Rcv 27 Error", dump);
			}
			this.m_game.playGame.setChange(false);
			this.m_game.playSound(36, false);
			this.m_game.playGame.actionMaEat.co.Add(this.m_game.playGame.comOceanMa[this.iCount]);
			this.m_game.playGame.actionMaEat.Play();
			return true;
		}

		/// <summary>
		/// Pon takes the same steps as RcvEat, but checks the ocean tile against bt[2] and plays
		/// the bump action.
		/// </summary>
		private bool RcvPon(ref byte[] data)
		{
			this.bt = new ByteArray(data);
			this.iCount = this.m_game.playGame.allMaAction.GetComOcean();
			if (this.m_game.playGame.comOceanMa[this.iCount].mahjongState.GetNumnum() != this.bt[2])
			{
				string dump = string.Empty;
				for (int i = 0; i < this.bt.Count; i++)
				{
					dump = dump + this.bt[i] + ",";
				}
				this.m_game.SendErrorReport("Rcv 28 Error", dump);
			}
			this.m_game.playGame.setChange(false);
			this.m_game.playSound(36, false);
			this.m_game.playGame.actionMaBump.co.Add(this.m_game.playGame.comOceanMa[this.iCount]);
			this.m_game.playGame.actionMaBump.Play();
			return true;
		}

		/// <summary>
		/// Gun: bt[2] becomes the gun action's tag as a plain number with no padding. bt[3] is
		/// checked against the action's first item, and a mismatch is only reported. bt[4] sets the
		/// take tag, zero-padded. After the action plays, bt[5] is written into the first of the
		/// six babyMa slots named "00"; if none is, bt[5] is dropped.
		/// </summary>
		private bool RcvGun(ref byte[] data)
		{
			this.m_game.playSound(36, false);
			this.bt = new ByteArray(data);
			this.m_game.playGame.actionMaGun.m_tag = string.Empty + this.bt[2];
			List<Mahjong> item = this.m_game.playGame.actionMaGun.item;
			if (item[0].mahjongState.GetNumnum() != this.bt[3])
			{
				string dump = string.Empty;
				for (int i = 0; i < this.bt.Count; i++)
				{
					dump = dump + this.bt[i] + ",";
				}
				this.m_game.SendErrorReport("Rcv 29 Error", dump);
			}
			if (this.bt[4] < 10)
			{
				this.m_game.playGame.actionMaTake.SetTag(string.Concat(new object[]
				{
					string.Empty,
					0,
					this.bt[4]
				}));
			}
			else
			{
				this.m_game.playGame.actionMaTake.SetTag(string.Empty + this.bt[4]);
			}
			this.m_game.playGame.actionMaGun.Play();
			for (int j = 0; j < 6; j++)
			{
				if (this.m_game.playGame.babyMa[j].mahjongState.GetName() == "00")
				{
					this.m_game.playGame.babyMa[j].mahjongState.SetNumnum(this.bt[5]);
					break;
				}
			}
			return true;
		}

		/// <summary>
		/// Big round: background 0 and tile color 1 replace the start values, and GameInitial gets
		/// the whole message from a fresh buffer. m_bBigMax and the max and bigBetTime displays
		/// stay on until the ocean draw, goal or end handlers hide them.
		/// </summary>
		private bool RcvBigMa(ref byte[] data)
		{
			this.bt = new ByteArray(data);
			this.m_game.playGame.playBg.NormalBgType(0);
			this.m_game.playGame.SelectMaColor(1);
			this.m_game.GameInitial(this.bt);
			this.m_game.max.gameObject.SetActive(true);
			this.m_game.m_bBigMax = true;
			this.m_game.bigBetTime.gameObject.SetActive(true);
			return true;
		}

		/// <summary>
		/// Computer eat: every byte from index 2 on is the computer's new hand data for SetComInf.
		/// The player's ocean tile at GetPlayerOcean() is set to "00" before the ocean is redrawn,
		/// and the computer action plays mode 2. RcvComputerPon does the same with sound 10 and
		/// mode 4.
		/// </summary>
		private bool RcvComputerEat(ref byte[] data)
		{
			ByteArray byteArray = new ByteArray();
			this.bt = new ByteArray(data);
			this.m_game.playSound(9, false);
			byteArray.Clear();
			for (int i = 2; i < this.bt.Count; i++)
			{
				byteArray.writeByte(this.bt[i]);
			}
			this.m_game.playGame.playerOceanMa[this.m_game.playGame.allMaAction.GetPlayerOcean()].mahjongState.SetName("00");
			this.m_game.playGame.allMaAction.SetComInf(byteArray);
			this.m_game.playGame.allMaAction.ShowCom(this.m_game.playGame.playerListen.isVisible);
			this.m_game.playGame.allMaAction.ShowOceanMa();
			this.m_game.playGame.actionMaComAction.Play(2);
			return true;
		}

		private bool RcvComputerPon(ref byte[] data)
		{
			ByteArray byteArray = new ByteArray();
			this.bt = new ByteArray(data);
			this.m_game.playSound(10, false);
			byteArray.Clear();
			for (int i = 2; i < this.bt.Count; i++)
			{
				byteArray.writeByte(this.bt[i]);
			}
			this.m_game.playGame.playerOceanMa[this.m_game.playGame.allMaAction.GetPlayerOcean()].mahjongState.SetName("00");
			this.m_game.playGame.allMaAction.SetComInf(byteArray);
			this.m_game.playGame.allMaAction.ShowCom(this.m_game.playGame.playerListen.isVisible);
			this.m_game.playGame.allMaAction.ShowOceanMa();
			this.m_game.playGame.actionMaComAction.Play(4);
			return true;
		}

		/// <summary>
		/// Computer discard: bt[2] is the tile put in the computer's ocean, zero-padded. Bytes
		/// after index 2 update the computer's hand data only when present, so a three-byte message
		/// changes just the ocean. actionSate is set to 7 before the action plays with mode 1.
		/// </summary>
		private bool RcvComputerDiscard(ref byte[] data)
		{
			string tileName = string.Empty;
			ByteArray byteArray = new ByteArray();
			this.bt = new ByteArray(data);
			if (this.bt.Count > 3)
			{
				byteArray.Clear();
				for (int i = 0; i < this.bt.Count - 3; i++)
				{
					byteArray.writeByte(this.bt[i + 3]);
				}
				this.m_game.playGame.allMaAction.SetComInf(byteArray);
			}
			this.m_game.playGame.actionSate = 7;
			tileName = string.Empty;
			if (this.bt[2] < 10)
			{
				tileName = string.Concat(new object[]
				{
					string.Empty,
					0,
					this.bt[2]
				});
			}
			else
			{
				tileName = string.Empty + this.bt[2];
			}
			this.m_game.playGame.allMaAction.PutComOcean(tileName);
			this.m_game.playGame.actionMaComAction.Play(1);
			return true;
		}

		/// <summary>
		/// Change: decodes the bytes from index 2 on as UTF-16 and splits them on commas. Fewer
		/// than seven fields, or a first field shorter than 26 characters, throws. changeDone is
		/// set only after the change action has started.
		/// </summary>
		private bool RcvChange(ref byte[] data)
		{
			ByteArray byteArray = new ByteArray();
			this.bt = new ByteArray(data);
			byteArray.Clear();
			for (int i = 2; i < this.bt.Count; i++)
			{
				byteArray.writeByte(this.bt[i]);
			}
			string[] fields = Encoding.Unicode.GetString(byteArray.ToArray()).Split(new char[]
			{
				','
			});
			for (int j = 0; j < 13; j++)
			{
				this.m_game.playGame.comMa[j].mahjongState.SetName(this.m_game.playGame.playerMa[j].mahjongState.GetName());
				this.m_game.playGame.comMa[j].mahjongState.SetState(this.m_game.playGame.playerMa[j].mahjongState.GetState());
				// fields[0] holds 13 two-character tile names, 26 characters in all. fields[1] holds
				// one digit per tile, and 0 leaves that tile's state as it is. Fields 2 to 6 go to
				// the change tag and the donden count. The player's old hand is copied to the
				// computer's hand before it is overwritten.
				this.m_game.playGame.playerMa[j].mahjongState.SetName(fields[0].Substring(j * 2, 2));
				this.m_game.playGame.playerMa[j].mahjongState.SetSort(0);
				this.m_game.playGame.playerMa[j].mahjongState.SetState(0);
			}
			// States are applied in a second pass, after all 13 names are set and every state
			// cleared, so SetMaState sees the whole new hand.
			for (int k = 0; k < 13; k++)
			{
				int state = 0;
				int.TryParse(fields[1].Substring(k, 1), out state);
				if (state > 0)
				{
					this.m_game.playGame.allMaAction.SetMaState(this.m_game.playGame.playerMa, this.m_game.playGame.playerMa[k], state);
				}
			}
			// fields[2] and fields[4] are joined with no comma between them: fields 2 to 6 of "A",
			// "x", "1", "2", "3" give "A1,2,3".
			this.m_game.playGame.actionMaChange.SetTag(fields[2] + fields[4] + "," + fields[5] + "," + fields[6]);
			this.m_game.playGame.dondenNum.text = fields[3];
			this.m_game.playGame.actionMaChange.Play();
			this.m_game.playGame.changeDone = true;
			return true;
		}

		/// <summary>
		/// Rub acts only once the magic animation's action count is past 798. Then bt[2] becomes
		/// the number of player slot 13 and the count jumps to 50800. Earlier messages with this id
		/// are dropped.
		/// </summary>
		private bool RcvRub(ref byte[] data)
		{
			this.bt = new ByteArray(data);
			if (this.m_game.playGame.actionMaMagic.m_MaAni._actionCount > 798)
			{
				this.m_game.playGame.playerMa[13].mahjongState.SetNumnum(this.bt[2]);
				this.m_game.playGame.actionMaMagic.m_MaAni._actionCount = 50800;
			}
			return true;
		}

		/// <summary>
		/// Ocean draw: hides the big-round displays and disables OK. Indexes 19 to 28 hold up to
		/// ten tiles; zero bytes are skipped and the rest are joined as two-digit names, so 3, 0,
		/// 15 gives "0315". SetItem gets the whole message. The 4-byte value at 29 to 32 goes to
		/// dealyMoney, so the message needs at least 33 bytes.
		/// </summary>
		private bool RcvOceanDraw(ref byte[] data)
		{
			ByteArray byteArray = new ByteArray();
			this.bt = new ByteArray(data);
			this.m_game.max.gameObject.SetActive(false);
			this.m_game.bigBetTime.gameObject.SetActive(false);
			this.m_game.playGame.okButton.isEnabled = false;
			string tiles = string.Empty;
			byteArray.Clear();
			for (int i = 19; i < 29; i++)
			{
				byteArray.writeByte(this.bt[i]);
			}
			for (int j = 0; j < 10; j++)
			{
				if (byteArray[j] > 0)
				{
					string tileName = string.Empty;
					if (byteArray[j] < 10)
					{
						tileName = string.Concat(new object[]
						{
							string.Empty,
							0,
							byteArray[j]
						});
					}
					else
					{
						tileName = string.Empty + byteArray[j];
					}
					tiles += tileName;
				}
			}
			this.m_game.playGame.actionMaOcean.SetTag(tiles);
			this.m_game.playGame.actionMaOcean.SetItem(this.bt);
			this.bt.position = 29;
			this.m_game.dealyMoney = ByteArray.readInt(this.bt, 4);
			this.m_game.playGame.actionMaOcean.Play();
			return true;
		}

		/// <summary>
		/// Goal layout: bt[2] is passed first to OpenGoal, and 0 also plays sound 12. bt[3] is the
		/// goal tile, then bt[4], then a big-endian 16-bit value from bt[5] and bt[6] (1 and 44
		/// give 300), then bt[7]. A 4-byte dealyMoney sits at 8 to 11, 13 computer tiles at 12 to
		/// 24, and UTF-16 score text from 25 on. The last argument is this message id.
		/// </summary>
		private bool RcvGoal(ref byte[] data)
		{
			ByteArray byteArray = new ByteArray();
			ByteArray comTiles = new ByteArray();
			string score = string.Empty;
			string goalTile = string.Empty;
			this.bt = new ByteArray(data);
			byteArray.Clear();
			for (int i = 25; i < this.bt.Count; i++)
			{
				byteArray.writeByte(this.bt[i]);
			}
			score = Encoding.Unicode.GetString(byteArray.ToArray());
			comTiles.Clear();
			for (int j = 12; j < 25; j++)
			{
				comTiles.writeByte(this.bt[j]);
			}
			if (this.bt[2] == 0)
			{
				this.m_game.playSound(12, false);
			}
			goalTile = string.Empty;
			if (this.bt[3] < 10)
			{
				goalTile = string.Concat(new object[]
				{
					string.Empty,
					0,
					this.bt[3]
				});
			}
			else
			{
				goalTile = string.Empty + this.bt[3];
			}
			this.m_game.max.gameObject.SetActive(false);
			this.m_game.bigBetTime.gameObject.SetActive(false);
			this.m_game.playGame.allMaAction.OpenGoal(this.bt[2], goalTile, false, comTiles, score, this.bt[4], this.bt[5] * 256 + this.bt[6], this.bt[7], 50);
			// dealyMoney is set after OpenGoal returns, so anything OpenGoal reads from it during
			// the call is the previous value.
			this.bt.position = 8;
			this.m_game.dealyMoney = ByteArray.readInt(this.bt, 4);
			return true;
		}

		/// <summary>
		/// Same layout and steps as RcvGoal; only the sound played when bt[2] is 0 (13) and the id
		/// passed to OpenGoal (51) differ.
		/// </summary>
		private bool RcvZiMoGoal(ref byte[] data)
		{
			ByteArray byteArray = new ByteArray();
			ByteArray comTiles = new ByteArray();
			string score = string.Empty;
			string goalTile = string.Empty;
			this.bt = new ByteArray(data);
			byteArray.Clear();
			for (int i = 25; i < this.bt.Count; i++)
			{
				byteArray.writeByte(this.bt[i]);
			}
			score = Encoding.Unicode.GetString(byteArray.ToArray());
			comTiles.Clear();
			for (int j = 12; j < 25; j++)
			{
				comTiles.writeByte(this.bt[j]);
			}
			if (this.bt[2] == 0)
			{
				this.m_game.playSound(13, false);
			}
			goalTile = string.Empty;
			if (this.bt[3] < 10)
			{
				goalTile = string.Concat(new object[]
				{
					string.Empty,
					0,
					this.bt[3]
				});
			}
			else
			{
				goalTile = string.Empty + this.bt[3];
			}
			this.m_game.max.gameObject.SetActive(false);
			this.m_game.bigBetTime.gameObject.SetActive(false);
			this.m_game.playGame.allMaAction.OpenGoal(this.bt[2], goalTile, false, comTiles, score, this.bt[4], this.bt[5] * 256 + this.bt[6], this.bt[7], 51);
			this.bt.position = 8;
			this.m_game.dealyMoney = ByteArray.readInt(this.bt, 4);
			return true;
		}

		/// <summary>
		/// Computer draw: bt[2] becomes the number of the computer's slot 13, which is then shown
		/// through SelectMa from its own kind and number. Bytes after index 2, when present,
		/// refresh the computer's hand data and display before action mode 5 plays.
		/// </summary>
		private bool RcvComputerDraw(ref byte[] data)
		{
			ByteArray byteArray = new ByteArray();
			this.bt = new ByteArray(data);
			this.m_game.playGame.comMa[13].mahjongState.SetNumnum(this.bt[2]);
			if (this.bt.Count > 3)
			{
				byteArray.Clear();
				for (int i = 0; i < this.bt.Count - 3; i++)
				{
					byteArray.writeByte(this.bt[i + 3]);
				}
				this.m_game.playGame.allMaAction.SetComInf(byteArray);
				this.m_game.playGame.allMaAction.ShowCom(this.m_game.playGame.playerListen.isVisible);
			}
			this.m_game.playGame.comMa[13].SelectMa(this.m_game.playGame.comMa[13].mahjongState.GetKind(), this.m_game.playGame.comMa[13].mahjongState.GetNum());
			this.m_game.playGame.actionMaComAction.Play(5);
			return true;
		}

		/// <summary>
		/// Not listen: the 13 bytes at 2 to 14 give the computer's end hand. The big-round displays
		/// are hidden and the end show plays mode 0. RcvNoGoal reads the same bytes but plays the
		/// no-goal action.
		/// </summary>
		private bool RcvNotListen(ref byte[] data)
		{
			ByteArray byteArray = new ByteArray();
			this.bt = new ByteArray(data);
			byteArray.Clear();
			for (int i = 2; i < 15; i++)
			{
				byteArray.writeByte(this.bt[i]);
			}
			this.m_game.max.gameObject.SetActive(false);
			this.m_game.bigBetTime.gameObject.SetActive(false);
			this.m_game.playGame.allMaAction.SetEndComInf(byteArray);
			this.m_game.playGame.actionMaEndShow.Play(0);
			return true;
		}

		private bool RcvNoGoal(ref byte[] data)
		{
			ByteArray byteArray = new ByteArray();
			this.bt = new ByteArray(data);
			byteArray.Clear();
			for (int i = 2; i < 15; i++)
			{
				byteArray.writeByte(this.bt[i]);
			}
			this.m_game.max.gameObject.SetActive(false);
			this.m_game.bigBetTime.gameObject.SetActive(false);
			this.m_game.playGame.allMaAction.SetEndComInf(byteArray);
			this.m_game.playGame.actionMaNoGoal.Play();
			return true;
		}

		/// <summary>
		/// Game end: switches changes off and disables OK, then replies with id 55, since SendMsg
		/// strips the leading 12. The reply carries the bytes from GetMaType followed by the
		/// player's listen string as encoded by ByteArray.writeString.
		/// </summary>
		private bool RcvGameEnd(ref byte[] data)
		{
			ByteArray byteArray = new ByteArray();
			ByteArray reply = new ByteArray();
			string listen = string.Empty;
			this.bt = new ByteArray(data);
			this.m_game.playGame.setChange(false);
			this.m_game.playGame.okButton.isEnabled = false;
			listen = string.Empty;
			ByteArray listenBytes = new ByteArray();
			listen = this.m_game.playGame.analyze.IsListen(this.m_game.playGame.playerMa, 13, false);
			listenBytes = ByteArray.writeString(listen);
			byteArray.Clear();
			byteArray = this.m_game.playGame.allMaAction.GetMaType();
			reply.Clear();
			reply.writeByte(12);
			reply.writeByte(55);
			for (int i = 0; i < byteArray.Count; i++)
			{
				reply.writeByte(byteArray[i]);
			}
			for (int j = 0; j < listenBytes.Count; j++)
			{
				reply.writeByte(listenBytes[j]);
			}
			this.SendMsg(reply.ToArray());
			return true;
		}

		/// <summary>
		/// Leaving the table: stops the magic animation if it is running and stops the music. It
		/// then resets to base 100 through ChangeBase100, which also zeroes every bet display.
		/// </summary>
		public override void backToSelector()
		{
			if (this.m_game.playGame.actionMaMagic.m_MaAni.StartAction)
			{
				this.m_game.playGame.actionMaMagic.m_MaAni.Stop();
			}
			this.m_game.stopBGSound();
			this.m_game.preNormalBet = 0;
			this.ChangeBase100();
		}

		/// <summary>
		/// Wait watchdog: counts one per Update call while a reply is awaited. After more than
		/// 18000 calls with no incoming message, it reports the id in m_SendData, sends the log and
		/// stops waiting; it does not resend.
		/// </summary>
		private void Update()
		{
			if (this.IsWaitRcv)
			{
				this.Tick += 1L;
				if (this.Tick > 18000L)
				{
					this.m_game.SendErrorReport("WaitRcv", "Send:" + this.m_SendData);
					this.m_game.SendLog();
					this.Tick = 0L;
					this.IsWaitRcv = false;
				}
			}
		}

		/// <summary>
		/// Switches the bet base to 100 and resets the bets. The base is written to baseNum and
		/// parsed back, and the credit shows Money divided by it with the remainder dropped, so
		/// 123456 shows 1234. The buttons flip so that only base 1000 can be picked, and the start
		/// button is disabled.
		/// </summary>
		public void ChangeBase100()
		{
			int baseUnit = 0;
			this.m_game.baseNum.text = "100";
			int.TryParse(this.m_game.baseNum.text, out baseUnit);
            
            //2023.08.25 調整按鈕中間CS燈號位置
            this.m_BaseSelect.transform.localPosition = new Vector3(35f, -235f, 0f);
			this.m_game.credit.text = (string.Empty + Lobby.BasicInfo.Money / baseUnit);
			this.m_game.playSound(2, false);
			this.m_game.preNormalBet = 0;
			this.m_game.normalBet.text = "0";
			this.m_game.bigBet.text = "0";
			int bet = 0;
			// normalBet was just set to "0", so bet is 0 and every panel below shows 0. The
			// multipliers 50, 30, 15, 8, 5, 3, 2 and 1 give each row's value per bet unit;
			// aryBetType scales it by the base and aryMoneyType does not.
			int.TryParse(this.m_game.normalBet.text, out bet);
			this.m_game.aryBetType[0].SetNumber(bet * 50 * baseUnit);
			this.m_game.aryBetType[1].SetNumber(bet * 30 * baseUnit);
			this.m_game.aryBetType[2].SetNumber(bet * 15 * baseUnit);
			this.m_game.aryBetType[3].SetNumber(bet * 8 * baseUnit);
			this.m_game.aryBetType[4].SetNumber(bet * 5 * baseUnit);
			this.m_game.aryBetType[5].SetNumber(bet * 3 * baseUnit);
			this.m_game.aryBetType[6].SetNumber(bet * 2 * baseUnit);
			this.m_game.aryBetType[7].SetNumber(bet * baseUnit);
			this.m_game.aryMoneyType[0].SetNumber(bet * 50);
			this.m_game.aryMoneyType[1].SetNumber(bet * 30);
			this.m_game.aryMoneyType[2].SetNumber(bet * 15);
			this.m_game.aryMoneyType[3].SetNumber(bet * 8);
			this.m_game.aryMoneyType[4].SetNumber(bet * 5);
			this.m_game.aryMoneyType[5].SetNumber(bet * 3);
			this.m_game.aryMoneyType[6].SetNumber(bet * 2);
			this.m_game.aryMoneyType[7].SetNumber(bet);
			this.m_Base100.isEnabled = false;
			this.m_Base1000.isEnabled = true;
			this.m_game.startBution.isEnabled = false;
		}

		/// <summary>
		/// Mirror of ChangeBase100 for base 1000: the indicator moves to x 270, a credit of 123456
		/// shows as 123, and only the base 100 button stays enabled.
		/// </summary>
		public void ChangeBase1000()
		{
			int baseUnit = 0;
			this.m_game.baseNum.text = "1000";
			int.TryParse(this.m_game.baseNum.text, out baseUnit);
            
            //2023.08.25 調整按鈕中間CS燈號位置
            this.m_BaseSelect.transform.localPosition = new Vector3(270f, -235f, 0f);
			this.m_game.credit.text = (string.Empty + Lobby.BasicInfo.Money / baseUnit);
			this.m_game.preNormalBet = 0;
			this.m_game.normalBet.text = "0";
			this.m_game.bigBet.text = "0";
			this.m_game.playSound(2, false);
			int bet = 0;
			int.TryParse(this.m_game.normalBet.text, out bet);
			this.m_game.aryBetType[0].SetNumber(bet * 50 * baseUnit);
			this.m_game.aryBetType[1].SetNumber(bet * 30 * baseUnit);
			this.m_game.aryBetType[2].SetNumber(bet * 15 * baseUnit);
			this.m_game.aryBetType[3].SetNumber(bet * 8 * baseUnit);
			this.m_game.aryBetType[4].SetNumber(bet * 5 * baseUnit);
			this.m_game.aryBetType[5].SetNumber(bet * 3 * baseUnit);
			this.m_game.aryBetType[6].SetNumber(bet * 2 * baseUnit);
			this.m_game.aryBetType[7].SetNumber(bet * baseUnit);
			this.m_game.aryMoneyType[0].SetNumber(bet * 50);
			this.m_game.aryMoneyType[1].SetNumber(bet * 30);
			this.m_game.aryMoneyType[2].SetNumber(bet * 15);
			this.m_game.aryMoneyType[3].SetNumber(bet * 8);
			this.m_game.aryMoneyType[4].SetNumber(bet * 5);
			this.m_game.aryMoneyType[5].SetNumber(bet * 3);
			this.m_game.aryMoneyType[6].SetNumber(bet * 2);
			this.m_game.aryMoneyType[7].SetNumber(bet);
			this.m_Base1000.isEnabled = false;
			this.m_Base100.isEnabled = true;
			this.m_game.startBution.isEnabled = false;
		}

		/// <summary>
		/// Sends a message built with the game's leading 12. The first byte is dropped before
		/// sending, so {12, 25} goes out as {25} and m_SendData records "25". A failed send is
		/// reported and waiting still starts, so the watchdog can later fire for a message that
		/// never went out.
		/// </summary>
		public void SendMsg(byte[] _byte)
		{
			try
			{
				byte[] packet = _byte;
				packet = Util.copyOfRange(packet, 1, packet.Length - 1);
				this.m_SendData = packet[0].ToString();
				GameNetworkMgr.Current.send(packet);
			}
			catch (Exception ex)
			{
				this.m_game.SendErrorReport("SendMsg Exception", ex.ToString());
            }
			this.Tick = 0L;
			this.IsWaitRcv = true;
		}
	}
}
