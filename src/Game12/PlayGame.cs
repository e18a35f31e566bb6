using System.Collections.Generic;
using UnityEngine;

namespace Game12
{
	/// <summary>
	/// The table of one round: both hands (playerMa, comMa: 13 tiles and the drawn or claimed tile
	/// in slot 13), the discards (playerOceanMa, comOceanMa, 20 each), kong tops (gunMa: 0-3 the
	/// player's, 4-7 the computer's), bonus tiles (babyMa, 0-5 named), the actions that animate
	/// each server message, and the buttons. actionSate is the step the player's buttons act on:
	/// 0 none, 1 the first change after the deal, 2 the player's turn to discard, 3 a win offered,
	/// 4 a kong offered, 5 the magic draw (shuffle), 7 answering the computer's discard, 8 the last
	/// chance to win on the last discard, 9 a claim animating, 10-14 the listen prompts, 17
	/// listening (the drawn tile goes out by itself), 18 a kong animating, 20 the win shown.
	/// Messages sent: 22 first change (count, tiles), 23 draw, 24 discard (slot, tile, listen flag),
	/// 27 chow (two hand tiles, discard), 28 pong, 29 kong (type 0 concealed, 1 added, 2 on the
	/// discard; tile), 41 switch, 42 the shuffled tile, 49 the last draw, 50 win on the discard,
	/// 51 self-drawn win, 55 the hand and its waits when the wall ends; each after 12.
	/// </summary>
	public class PlayGame : MonoBehaviour
	{
		public Game12Main mother;
		public Analyze analyze = new Analyze();
		public AllMaAction allMaAction;

		public List<Mahjong> playerMa = new List<Mahjong>();
		public List<Mahjong> comMa = new List<Mahjong>();
		public List<Mahjong> gunMa = new List<Mahjong>();
		public List<Mahjong> babyMa = new List<Mahjong>();
		public List<Mahjong> playerOceanMa = new List<Mahjong>();
		public List<Mahjong> comOceanMa = new List<Mahjong>();
		public List<Mahjong> listenMa = new List<Mahjong>();
		public List<Mahjong> lastOceanMa = new List<Mahjong>();
		public Mahjong temp;

		public ActionMaFirstSet actionMaFirstSet;
		public ActionMaSelectChange actionMaSelectChange;
		public ActionMaTake actionMaTake;
		public ActionMaMagic actionMaMagic;
		public ActionMaChange actionMaChange;
		public ActionMaComAction actionMaComAction;
		public ActionMaEat actionMaEat;
		public ActionMaBump actionMaBump;
		public ActionMaGun actionMaGun;
		public ActionMaListen actionMaListen;
		public ActionMaGoal actionMaGoal;
		public ActionMaGoalMyself actionMaGoalMyself;
		public ActionMaScore actionMaScore;
		public ActionMaOcean actionMaOcean;
		public ActionMaNoGoal actionMaNoGoal;
		public ActionMaEndShow actionMaEndShow;
		public TextAni[] actionTextAni = new TextAni[0];
		public PlayGril playGril;
		public PlayBg playBg;
		public TimeControl timeControl;

		public UISprite cover;
		public UISprite textBg;
		public UISprite messageText;
		public UISprite[] messageBase = new UISprite[0];
		public UISprite playerListen;
		public UISprite comListen;
		public UISprite playerListenPic;
		public UISprite comListenPic;
		public UISprite oceanTextBase;
		public UISprite oceanCover;
		public UISprite hand0;
		public UISprite hand;
		public UILabel creditNum;
		public UILabel normalBet;
		public UILabel dondenNum;
		public GameObject ShuffleLight;

		public UIButton okButton;
		public UIButton eatButton;
		public UIButton bumpButton;
		public UIButton gunButton;
		public UIButton goalButton;
		public UIButton listenButton;
		public UIButton changeButton;
		public UIButton startButton;

		public int actionSate;
		public bool changeDone;
		public bool m_bMagicSend;
		public bool m_bListen;
		public int m_iTestCount;
		public List<string> allListenMaType = new List<string>();

		private T Part<T>(T part) where T : Component
		{
			return part != null ? part : gameObject.AddComponent<T>();
		}

		public void initPlayGame(Game12Main main)
		{
			mother = main;
			allMaAction = Part(allMaAction);
			actionMaFirstSet = Part(actionMaFirstSet);
			actionMaSelectChange = Part(actionMaSelectChange);
			actionMaTake = Part(actionMaTake);
			actionMaMagic = Part(actionMaMagic);
			actionMaChange = Part(actionMaChange);
			actionMaComAction = Part(actionMaComAction);
			actionMaEat = Part(actionMaEat);
			actionMaBump = Part(actionMaBump);
			actionMaGun = Part(actionMaGun);
			actionMaListen = Part(actionMaListen);
			actionMaGoal = Part(actionMaGoal);
			actionMaGoalMyself = Part(actionMaGoalMyself);
			actionMaScore = Part(actionMaScore);
			actionMaOcean = Part(actionMaOcean);
			actionMaNoGoal = Part(actionMaNoGoal);
			actionMaEndShow = Part(actionMaEndShow);
			timeControl = Part(timeControl);
			if (temp == null)
			{
				GameObject go = new GameObject("temp");
				go.transform.parent = transform;
				temp = go.AddComponent<Mahjong>();
			}
			allMaAction.initAllMaAction(gameObject);
			actionMaFirstSet.initActionMaFirstSet(gameObject);
			actionMaSelectChange.initActionMaSelectChange(gameObject);
			actionMaTake.initActionMaTake(gameObject);
			actionMaMagic.mother = this;
			actionMaMagic.initActionMaMagic();
			actionMaChange.initActionMaChange(gameObject);
			actionMaComAction.initActionMaComAction(gameObject);
			actionMaEat.initActionMaEat(gameObject);
			actionMaBump.initActionMaBump(gameObject);
			actionMaGun.initActionMaGun(gameObject);
			actionMaListen.initActionMaListen(gameObject);
			actionMaGoal.initActionMaGoal(gameObject);
			actionMaGoalMyself.initActionMaGoalMyself(gameObject);
			actionMaScore.initActionMaScore(gameObject);
			actionMaOcean.initActionMaOcean(gameObject);
			actionMaNoGoal.initActionMaNoGoal(gameObject);
			actionMaEndShow.initActionMaEndShow(gameObject);
			timeControl.mother = this;
		}

		private static void Clear(List<Mahjong> arr, string name)
		{
			for (int i = 0; i < arr.Count; i++)
			{
				arr[i].mahjongState.Initial();
				arr[i].mahjongState.SetName(name);
				arr[i].MaControl(false);
				arr[i].gameObject.SetActive(false);
			}
		}

		/// <summary>Empties the table for the next round.</summary>
		public void Initial()
		{
			Clear(playerMa, "00");
			Clear(comMa, "00");
			Clear(gunMa, "00");
			Clear(babyMa, "00");
			Clear(playerOceanMa, "00");
			Clear(comOceanMa, "00");
			Clear(listenMa, "00");
			Clear(lastOceanMa, "00");
			allListenMaType = new List<string>();
			actionMaListen.SetTag(string.Empty);
			playerListen.gameObject.SetActive(false);
			comListen.gameObject.SetActive(false);
			ButtonControl(false, false, false, false, false, false, false, false);
			timeControl.TimeVisible(false);
			m_bListen = false;
			m_bMagicSend = false;
			actionSate = 0;
		}

		/// <summary>
		/// The deal (message 20 or 30): 13 player tiles from offset 7, 13 computer tiles, then the
		/// count of bonus tiles and the bonus tiles; then the dealing animation runs.
		/// </summary>
		public void GameInitial(ByteArray bt)
		{
			Initial();
			bt.position = 7;
			for (int i = 0; i < 13; i++)
			{
				playerMa[i].mahjongState.SetNumnum(bt.readUnsignedByte());
				playerMa[i].SelectMaType(1);
			}
			for (int i = 0; i < 13; i++)
			{
				comMa[i].mahjongState.SetNumnum(bt.readUnsignedByte());
				comMa[i].SelectMaType(1);
			}
			playerMa[13].mahjongState.SetName("99");
			comMa[13].mahjongState.SetName("99");
			int count = bt.available > 0 ? bt.readUnsignedByte() : 0;
			for (int i = 0; i < count && i < 6 && bt.available > 0; i++)
			{
				babyMa[i].mahjongState.SetNumnum(bt.readUnsignedByte());
			}
			actionMaFirstSet.Play();
		}

		public void setChange(bool bo)
		{
			changeButton.isEnabled = bo;
		}

		/// <summary>The colour of the tiles' backs: 0 the normal round, 1 the big max round.</summary>
		public void SelectMaColor(int color)
		{
			foreach (List<Mahjong> arr in new List<Mahjong>[] { playerMa, comMa, gunMa, babyMa, playerOceanMa, comOceanMa, listenMa, lastOceanMa })
			{
				for (int i = 0; i < arr.Count; i++)
				{
					arr[i].m_iColor = color;
				}
			}
		}

		public void ButtonControl(bool ok, bool eat, bool bump, bool gun, bool goal, bool listen, bool change, bool start)
		{
			okButton.isEnabled = ok;
			eatButton.isEnabled = eat;
			bumpButton.isEnabled = bump;
			gunButton.isEnabled = gun;
			goalButton.isEnabled = goal;
			listenButton.isEnabled = listen;
			changeButton.isEnabled = change;
			startButton.isEnabled = start;
			cover.gameObject.SetActive(false);
		}

		/// <summary>The child position of the tile at hand position i, kept in hand order by DoSort.</summary>
		public int FindMaIndex(int i)
		{
			return playerMa[i].transform.GetSiblingIndex();
		}

		public void SetMaIndex(int i, int index)
		{
			playerMa[i].transform.SetSiblingIndex(index);
		}

		/// <summary>
		/// A click on a tile: in the first change it marks the tile to change (again: unmarks); in
		/// the player's turn it picks the tile to discard, and a click on the picked tile discards it.
		/// </summary>
		public void SelectMa(Mahjong ma)
		{
			if (actionSate == 1)
			{
				ma.m_bSelect = !ma.m_bSelect;
				ma.transform.localPosition = new Vector3(ma.transform.localPosition.x, ma.m_bSelect ? -503 : -523, 0);
			}
			else if (actionSate == 2)
			{
				if (ma.m_bSelect)
				{
					Discard(playerMa.IndexOf(ma));
					return;
				}
				for (int i = 0; i < playerMa.Count; i++)
				{
					playerMa[i].m_bSelect = false;
				}
				ma.m_bSelect = true;
				allMaAction.ShowMyself();
				ma.transform.localPosition = new Vector3(ma.transform.localPosition.x, -503, 0);
			}
		}

		private void Send(params int[] data)
		{
			ByteArray ba = new ByteArray();
			ba.writeByte(12);
			for (int i = 0; i < data.Length; i++)
			{
				ba.writeByte((byte)data[i]);
			}
			mother.SendMsg(ba.ToArray());
		}

		private void EndTurn()
		{
			ButtonControl(false, false, false, false, false, false, false, false);
			timeControl.TimeVisible(false);
			for (int i = 0; i < playerMa.Count; i++)
			{
				playerMa[i].MaControl(false);
			}
		}

		public void Discard(int slot)
		{
			EndTurn();
			Send(24, slot, playerMa[slot].mahjongState.GetNumnum(), m_bListen ? 1 : 0);
			actionSate = 0;
		}

		/// <summary>The player takes the next tile: from the sea bottom once the discards are full.</summary>
		private void Draw()
		{
			EndTurn();
			Send(allMaAction.GetPlayerOcean() >= 19 ? 49 : 23);
			actionSate = 0;
		}

		/// <summary>The wall has ended: the hand (AllMaAction.GetMaType) and what it waits on.</summary>
		private void SendListen()
		{
			EndTurn();
			ByteArray ba = new ByteArray();
			ba.writeByte(12);
			ba.writeByte(55);
			ba.AddRange(allMaAction.GetMaType());
			ba.AddRange(ByteArray.writeString(analyze.IsListen(playerMa, 13, false)));
			mother.SendMsg(ba.ToArray());
		}

		private Mahjong LastComOcean()
		{
			return comOceanMa[allMaAction.GetComOcean()];
		}

		public void OnDownOk()
		{
			switch (actionSate)
			{
			case 1:
				List<int> change = new List<int>();
				for (int i = 0; i < 13; i++)
				{
					if (playerMa[i].m_bSelect)
					{
						change.Add(playerMa[i].mahjongState.GetNumnum());
					}
				}
				change.Insert(0, change.Count);
				change.Insert(0, 22);
				EndTurn();
				allMaAction.ShowText(false, 1);
				Send(change.ToArray());
				break;
			case 2:
				int slot = playerMa.FindIndex(ma => ma.m_bSelect);
				Discard(slot >= 0 ? slot : 13);
				break;
			case 3:
			case 4:
			case 7:
				if (playerMa[13].gameObject.activeSelf && playerMa[13].mahjongState.GetName() != "99")
				{
					Discard(13);
				}
				else
				{
					Draw();
				}
				break;
			case 5:
				// The first OK ends the shuffle's opening; the next sends the tile shown and
				// moves the shuffle on to wait for the server's tile (RcvRub).
				CAni ani = actionMaMagic.m_MaAni;
				if (ani.flag == 9 && ani.flag1 > 0)
				{
					ani.flag1 = 0;
				}
				else if (!m_bMagicSend)
				{
					m_bMagicSend = true;
					okButton.isEnabled = false;
					ani._actionCount = 799;
					Send(42, ani.flag * 10 + ani.flag1);
				}
				break;
			case 8:
				SendListen();
				break;
			}
		}

		public void OnDownEat()
		{
			List<Mahjong> eatTiles = analyze.IsEat(playerMa, LastComOcean());
			if (eatTiles.Count < 2)
			{
				return;
			}
			EndTurn();
			actionMaEat.SetCo(new List<Mahjong> { eatTiles[0], eatTiles[1] });
			Send(27, eatTiles[0].mahjongState.GetNumnum(), eatTiles[1].mahjongState.GetNumnum(), LastComOcean().mahjongState.GetNumnum());
		}

		public void OnDownBump()
		{
			List<Mahjong> bumpTiles = analyze.IsBump(playerMa, LastComOcean());
			if (bumpTiles.Count < 2)
			{
				return;
			}
			EndTurn();
			actionMaBump.SetCo(bumpTiles);
			Send(28, LastComOcean().mahjongState.GetNumnum());
		}

		public void OnDownGun()
		{
			List<Mahjong> gunTiles;
			int type;
			if (actionSate == 2 || actionSate == 4 && playerMa[13].gameObject.activeSelf)
			{
				gunTiles = analyze.IsGunMyself(playerMa);
				type = gunTiles.Exists(ma => ma.mahjongState.GetState() == 2) ? 1 : 0;
			}
			else
			{
				gunTiles = analyze.IsGun(playerMa, LastComOcean());
				type = 2;
			}
			if (gunTiles.Count == 0)
			{
				return;
			}
			EndTurn();
			actionMaGun.SetItem(gunTiles);
			Send(29, type, gunTiles[0].mahjongState.GetNumnum());
		}

		public void OnDownGoal()
		{
			EndTurn();
			if (actionSate == 2 || playerMa[13].gameObject.activeSelf && playerMa[13].mahjongState.GetName() != "99")
			{
				Send(51, playerMa[13].mahjongState.GetNumnum());
			}
			else
			{
				Send(50, LastComOcean().mahjongState.GetNumnum());
			}
		}

		/// <summary>The player declares listening; the next discard carries the flag.</summary>
		public void OnDownListen()
		{
			m_bListen = true;
			listenButton.isEnabled = false;
		}

		public void OnDownChange()
		{
			setChange(false);
			Send(41);
		}

		/// <summary>Test mode: no server answers the computer's step, so the player draws next.</summary>
		public void recvMachineSend()
		{
			actionSate = 7;
			okButton.isEnabled = true;
		}

		/// <summary>Test mode: the listen declared needs no answer; the table waits for the next step.</summary>
		public void recvMAA()
		{
			actionSate = 17;
		}

		/// <summary>Test mode: the round is over without the server; the table goes back to betting.</summary>
		public void recGameEndBack()
		{
			mother.Initial(string.Empty);
		}
	}
}
