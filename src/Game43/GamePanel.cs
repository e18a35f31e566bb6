using System.Collections.Generic;
using UnityEngine;

namespace Game43
{
	/// <summary>
	/// The table's hub once seated: holds the round state the panels read (step, card records,
	/// bets, earnings) and handles the table's packets, which GameCenter routes here by their first
	/// byte. Layouts (big-endian, amounts in bet units of 500 unless said otherwise; names UTF-16LE
	/// to the end of the packet, as in GameCenter.recvLoginTableFailed):
	///  11 init          [11, playerCode, tableFlag, betLimitFlag, plusTie, plusBankerPair, plusPlayerPair, step]
	///  21 bet status    [21, banker, player, tie, bankerPair, playerPair, name...]   (another player's bet)
	///  22 own bet       [22, status]                        status 0 = accepted
	///  31 bet failed    [31]
	///  80 force update  [80, money(8)]                       the player's balance
	///  81 init bet      [81]                                 a betting round opens
	///  90 player in     [90, level(2), name...]   91 player out [91, name...]
	///  150 step         [150, step, ...]; step 4 (新局开始) carries the six card records
	///                   banker 1-3, player 1-3 (card id = (rank - 1) * 4 + suit, 0 = no card)
	///  160 roads        [160, road bytes...] (whole history)  161 road [161, road byte] (one hand)
	///  200 count down   [200, seconds]
	/// Card records 0-2 are the banker's cards and 3-5 the player's (AnimPeepCard reads them so).
	/// </summary>
	public class GamePanel : MonoBehaviour
	{
		public enum Step
		{
			等待开始 = 0,
			下注 = 1,
			停止下注 = 2,
			新局开始 = 4,
			翻二张牌 = 5,
			闲家加牌 = 6,
			结算 = 7,
			洗牌 = 8,
		}

		public Dealer dealer;
		public BetArea betArea;
		public Controller controller;
		public EarnPanel earnPanel;
		public SumPanel sumPanel;
		public Upshot upshot;
		public RoadPanel roadPanel;
		public BetPanel betPanel;
		public RankPanel rankPanel;
		public PlayerListPanel playerListPanel;
		public OtherPlayerChipMag otherPlayerChipMag;
		public GameObject wordWaitOthers;
		public GameObject wordShuffling;
		public UISprite wordFlow;
		public UILabel lblMoney;
		public UILabel lblTotalBet;
		public UILabel lblTotalWin;

		[HideInInspector] public int stepFlag;
		[HideInInspector] public bool isCutIn;
		[HideInInspector] public bool m_bCanBet;
		[HideInInspector] public bool m_bAutoMode;
		[HideInInspector] public bool isBet;
		[HideInInspector] public bool isTotallyDelay;
		[HideInInspector] public string m_CheckFlow = string.Empty;
		/// <summary>1 = banker wins pay 0.95; 0 = no commission, a banker win on 6 pays half.</summary>
		[HideInInspector] public int tmpTableFlag;
		/// <summary>Extra multiples on tie, banker pair and player pair.</summary>
		[HideInInspector] public int[] tmpPlus = new int[3];
		/// <summary>0-4: every player's bet per area; 5-9: this player's bet per area.</summary>
		[HideInInspector] public int[] betMoney = new int[10];
		/// <summary>Copy of betMoney taken when the hand is dealt, read by the result flow.</summary>
		[HideInInspector] public int[] betMoneyTemp = new int[10];
		[HideInInspector] public int[] clientPlayerBet = new int[5];
		public int flowSpeed = 1;

		private int[] cardRecords = new int[6];
		private int totalBet;
		private List<byte> roads = new List<byte>();
		private Dictionary<int, PlayerContent> players = new Dictionary<int, PlayerContent>();
		private int playerKey;

		public int getCardRecord(int index)
		{
			return cardRecords[index];
		}

		/// <summary>Baccarat point of one side's records (0-2 banker, 3-5 player).</summary>
		public static int getPoint(int[] records, int first, int count)
		{
			int sum = 0;
			for (int i = first; i < first + count; i++)
			{
				int rank = 1 + (records[i] - 1) / 4;
				sum += records[i] <= 0 || rank > 9 ? 0 : rank;
			}
			return sum % 10;
		}

		/// <summary>
		/// Net win per area (banker, player, tie, banker pair, player pair) in money, for bets in
		/// units of 500: a push returns the stake (0), a lost area loses its stake.
		/// </summary>
		public static int[] calcNetWin(int[] records, int[] bets, int tableFlag, int[] plus)
		{
			int banker = getPoint(records, 0, 3);
			int player = getPoint(records, 3, 3);
			bool bankerPair = records[0] > 0 && (records[0] - 1) / 4 == (records[1] - 1) / 4;
			bool playerPair = records[3] > 0 && (records[3] - 1) / 4 == (records[4] - 1) / 4;
			int[] net = new int[5];
			for (int i = 0; i < 5; i++)
			{
				int stake = bets[i] * 500;
				double mul;
				switch (i)
				{
					case 0:
						mul = banker == player ? 0 : banker < player ? -1 : tableFlag == 1 ? 0.95 : banker == 6 ? 0.5 : 1;
						break;
					case 1:
						mul = banker == player ? 0 : player > banker ? 1 : -1;
						break;
					case 2:
						mul = banker == player ? 8 + plus[0] : -1;
						break;
					case 3:
						mul = bankerPair ? 11 + plus[1] : -1;
						break;
					default:
						mul = playerPair ? 11 + plus[2] : -1;
						break;
				}
				net[i] = (int)(stake * mul);
			}
			return net;
		}

		public void init(ref byte[] data)
		{
			GameCenter.instance.playerCode = data[1];
			tmpTableFlag = data[2];
			betArea.betLimitFlag = data[3];
			for (int i = 0; i < 3; i++)
				tmpPlus[i] = data[4 + i];
			stepFlag = data.Length > 7 ? data[7] : (int)Step.等待开始;
			isCutIn = stepFlag != (int)Step.等待开始 && stepFlag != (int)Step.下注;

			for (int i = 0; i < betMoney.Length; i++)
				betMoney[i] = 0;
			m_bCanBet = false;
			isBet = false;
			dealer.init();
			dealer.reset();
			betArea.init();
			betArea.reset();
			earnPanel.init();
			sumPanel.init();
			upshot.Hide();
			controller.init();
			controller.setEnable(false);
			otherPlayerChipMag.init();
			if (roadPanel != null) roadPanel.init();
			if (betPanel != null) betPanel.init();
			if (playerListPanel != null) playerListPanel.init();
			players.Clear();
			hideWords();
			setTotalBet(0);
			setCurrentMoneyData();
			GameCenter.instance.playBGSound();
		}

		public bool recvBetStatus(ref byte[] data)
		{
			int[] bets = new int[5];
			for (int i = 0; i < 5; i++)
			{
				bets[i] = data[1 + i];
				betMoney[i] += bets[i];
				betArea.betChipsOthers[i].bet = betMoney[i];
			}
			string name = Public.TextTool.safeGetUTF16String(data, 6, data.Length - 6);
			otherPlayerChipMag.addData(name, bets, null, null);
			if (betPanel != null) betPanel.updateOther(name, bets[0], bets[1], bets[2], bets[3], bets[4]);
			return true;
		}

		public bool recvBetStatusSelf(ref byte[] data)
		{
			if (data[1] != 0)
				return recvBetFailed(ref data);
			for (int i = 0; i < 5; i++)
			{
				betMoney[5 + i] = clientPlayerBet[i];
				betMoney[i] += clientPlayerBet[i];
			}
			isBet = true;
			betArea.recvPlayerSelfBet();
			betArea.checkBet();
			return true;
		}

		public bool recvBetFailed(ref byte[] data)
		{
			isBet = false;
			betArea.recvBetFailed();
			Lobby.BasicInfo.BackEnabled = true;
			return true;
		}

		public bool recvForceUpdate(ref byte[] data)
		{
			ByteArray ba = new ByteArray(data);
			ba.position = 1;
			Lobby.BasicInfo.Money = ByteArray.readLong(ba, 8);
			setCurrentMoneyData();
			return true;
		}

		public bool recvInitBet(ref byte[] data)
		{
			isCutIn = false;
			stepFlag = (int)Step.下注;
			for (int i = 0; i < betMoney.Length; i++)
				betMoney[i] = 0;
			for (int i = 0; i < 6; i++)
				cardRecords[i] = 0;
			isBet = false;
			m_bCanBet = true;
			dealer.reset();
			betArea.reset();
			betArea.init();
			earnPanel.initGameFlow();
			sumPanel.init();
			upshot.Hide();
			hideWords();
			setTotalBet(0);
			controller.setEnable(true);
			betArea.isEnabled = true;
			betArea.setSelectChipEnable(true);
			betArea.onEnableFinished();
			return true;
		}

		public bool recvPlayerIn(ref byte[] data)
		{
			int level = data[1] * 256 + data[2];
			string name = Public.TextTool.safeGetUTF16String(data, 3, data.Length - 3);
			if (playerListPanel == null) return true;
			PlayerContent player = playerListPanel.AddPlayer(name);
			player.level = level;
			if (!players.ContainsValue(player))
				players.Add(++playerKey, player);
			if (rankPanel != null) rankPanel.refresh(ref players);
			return true;
		}

		public bool recvPlayerOut(ref byte[] data)
		{
			string name = Public.TextTool.safeGetUTF16String(data, 1, data.Length - 1);
			foreach (KeyValuePair<int, PlayerContent> kv in players)
			{
				if (kv.Value.cName != name) continue;
				players.Remove(kv.Key);
				kv.Value.transform.parent = null;
				Object.Destroy(kv.Value.gameObject);
				break;
			}
			if (betPanel != null) betPanel.remove(name);
			if (playerListPanel != null) playerListPanel.updatePosition();
			if (rankPanel != null) rankPanel.refresh(ref players);
			return true;
		}

		public bool recvNormalStep(ref byte[] data)
		{
			int step = data[1];
			if (step == (int)Step.新局开始)
			{
				for (int i = 0; i < 6; i++)
					cardRecords[i] = data[2 + i];
				startHand();
				return true;
			}
			stepFlag = step;
			if (step == (int)Step.停止下注)
			{
				m_bCanBet = false;
				controller.setEnable(false);
				betArea.isEnabled = false;
				betArea.checkBet();
			}
			else if (step == (int)Step.洗牌)
			{
				roads.Clear();
				if (roadPanel != null) roadPanel.resetAllRoadData();
				wordShuffling.SetActive(true);
				GameCenter.instance.flowControl.Play(5);
			}
			return true;
		}

		public bool recvRoadsEnterGame(ref byte[] data)
		{
			roads.Clear();
			for (int i = 1; i < data.Length; i++)
				roads.Add(data[i]);
			if (roadPanel != null) roadPanel.parseAllRoadData(roads.ToArray());
			return true;
		}

		public bool recvRoadsInGame(ref byte[] data)
		{
			roads.Add(data[1]);
			if (roadPanel != null) roadPanel.parseAllRoadData(roads.ToArray());
			return true;
		}

		public bool recvCountDown(ref byte[] data)
		{
			controller.countDown = data[1];
			controller.setCountView(data[1] > 0);
			return true;
		}

		/// <summary>Offline: the cards TestPeepCard picked (player 1-3, banker 1-3).</summary>
		public void setResultTest(int[] cardIndexs)
		{
			for (int i = 0; i < 3; i++)
			{
				cardRecords[3 + i] = cardIndexs[i];
				cardRecords[i] = cardIndexs[3 + i];
			}
		}

		/// <summary>Offline: plays the hand as if the server had sent step 4.</summary>
		public void recvNormalStep4Test()
		{
			startHand();
		}

		/// <summary>Deals the hand in cardRecords and settles this player's bets on it.</summary>
		void startHand()
		{
			stepFlag = (int)Step.新局开始;
			m_bCanBet = false;
			controller.setEnable(false);
			betArea.isEnabled = false;
			for (int i = 0; i < betMoney.Length; i++)
				betMoneyTemp[i] = betMoney[i];

			int[] own = new int[5];
			for (int i = 0; i < 5; i++)
				own[i] = betMoney[5 + i];
			int[] net = calcNetWin(cardRecords, own, tmpTableFlag, tmpPlus);
			earnPanel.updateEarn(earnPanel.prevEarn[0] + net[0], earnPanel.prevEarn[1] + net[1], earnPanel.prevEarn[2] + net[2], earnPanel.prevEarn[3] + net[3], earnPanel.prevEarn[4] + net[4]);

			dealer.reset();
			for (int i = 0; i < 3; i++)
			{
				dealer.banker.Cards[i].result = cardRecords[i];
				dealer.player.Cards[i].result = cardRecords[3 + i];
			}
			dealer.winkCount = 100 + Random.Range(0, 100);
			dealer.deal();
			GameCenter.instance.voices.Play(10);
		}

		public void PlayPeepCard(int who)
		{
			GameCenter.instance.animPeepCard.flag1 = who;
			GameCenter.instance.animPeepCard.init();
			GameCenter.instance.animPeepCard.Play();
		}

		public void PlayPeepThirdCard(int who)
		{
			GameCenter.instance.animPeepThirdCard.flag1 = who;
			GameCenter.instance.animPeepThirdCard.init();
			GameCenter.instance.animPeepThirdCard.Play();
		}

		/// <summary>Ends a squeeze: hides the flow words; a squeezed third card now counts.</summary>
		public void hideWords()
		{
			if (stepFlag == (int)Step.翻二张牌) dealer.player.stepToThirdCard = true;
			else if (stepFlag == (int)Step.闲家加牌) dealer.banker.stepToThirdCard = true;
			if (wordFlow != null) wordFlow.gameObject.SetActive(false);
			if (wordWaitOthers != null) wordWaitOthers.SetActive(false);
			if (wordShuffling != null) wordShuffling.SetActive(false);
		}

		/// <summary>1 = betting is open, 2 = this player's bet is sent and the table waits for others.</summary>
		public void doFlowHintEffect(int type)
		{
			if (type == 1)
			{
				wordFlow.spriteName = "w01";
				wordFlow.gameObject.SetActive(true);
			}
			else if (type == 2)
			{
				wordFlow.gameObject.SetActive(false);
				wordWaitOthers.SetActive(true);
			}
		}

		public void setTotalBet(int money)
		{
			totalBet = money;
			if (lblTotalBet != null) lblTotalBet.text = money.ToString();
			controller.btnBet.isEnabled = controller.btnBetCancel.isEnabled = money > 0;
		}

		public int getTotalBet()
		{
			return totalBet;
		}

		public void showTotalWin()
		{
			dealer.player.stepToThirdCard = cardRecords[5] > 0;
			dealer.banker.stepToThirdCard = cardRecords[2] > 0;
			if (lblTotalWin != null) lblTotalWin.text = earnPanel.singleEarn[5].ToString();
		}

		public void startRunScore()
		{
			earnPanel.updatePanel();
			setCurrentMoneyData();
		}

		public void setCurrentMoneyData()
		{
			if (lblMoney != null) lblMoney.text = Lobby.BasicInfo.Money.ToString();
		}
	}
}
