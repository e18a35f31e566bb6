using System.Collections.Generic;
using UnityEngine;

namespace Game12
{
	/// <summary>
	/// The mahjong scene's hub that the root (Game12) and the table (PlayGame) work through: the
	/// bet panel (base 100 or 1000, the bet, the prize rows 50/30/15/8/5/3/2/1 times the bet, credit
	/// = money / base, the three pools), sounds (m_Sounds by id; 0 the background music, 50 + tile
	/// value the tile's call), the log of received messages that goes with an error report (to the
	/// console), and sending, which goes through the root's SendMsg (12 then the id). A round starts
	/// with OnDownStart: 12, 20, bet, base (0: 100, 1: 1000); the server deals it with message 20, or
	/// 30 for a big max round. After a round the player bets again (OnDownBet) to start the next.
	/// </summary>
	public class Game12Main : MonoBehaviour
	{
		public static readonly int[] BET_TIMES = new int[] { 50, 30, 15, 8, 5, 3, 2, 1 };
		public const int MAX_BET = 10;

		public Game12 m_root;
		public PlayGame playGame;
		public CMaAnimator m_Animator;
		public AudioClip[] m_Sounds = new AudioClip[0];

		public UILabel machineNumber;
		public UILabel baseNum;
		public UILabel normalBet;
		public UILabel bigBet;
		public UILabel credit;
		public SettlementNumber bigBetTime;
		public SettlementNumber[] bigBounty = new SettlementNumber[0];
		public SettlementNumber[] aryBetType = new SettlementNumber[0];
		public SettlementNumber[] aryMoneyType = new SettlementNumber[0];
		public UISprite max;
		public UIButton startBution;
		public UISprite okBtnText;

		public bool m_bBigMax;
		public int dealyMoney;
		public int preNormalBet;
		public bool m_bTestAniBtn;
		public int m_iStatu;

		private AudioSource m_BGSound;
		private List<string> m_Log = new List<string>();

		private void Awake()
		{
			if (m_root == null)
			{
				m_root = GetComponentInParent<Game12>() ?? FindObjectOfType<Game12>();
			}
			playGame.initPlayGame(this);
		}

		private void Start()
		{
			m_BGSound = SoundPlayer.PlaySound(GetSound(0), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Music, 0f, 1f, false);
		}

		public bool GetTestMode()
		{
			return Game12.m_bTestMod;
		}

		public void SendMsg(byte[] data)
		{
			if (!GetTestMode())
			{
				m_root.SendMsg(data);
			}
		}

		private int GetBase()
		{
			int baseValue = 100;
			int.TryParse(baseNum.text, out baseValue);
			return baseValue > 0 ? baseValue : 100;
		}

		/// <summary>
		/// The table waits for a bet. sRun not empty: a big max series is still running on the
		/// server (its count shown in bigBetTime), so start may go on with it at once.
		/// </summary>
		public void Initial(string sRun)
		{
			playGame.Initial();
			if (sRun != string.Empty)
			{
				m_bBigMax = true;
				max.gameObject.SetActive(true);
			}
			ShowCredit();
			normalBet.text = string.Empty + preNormalBet;
			startBution.isEnabled = sRun != string.Empty || preNormalBet > 0;
		}

		/// <summary>Credit is the money in whole base units.</summary>
		public void ShowCredit()
		{
			credit.text = string.Empty + Lobby.BasicInfo.Money / GetBase();
		}

		/// <summary>The deal arrived (message 20 or 30): betting closes and the table deals.</summary>
		public void GameInitial(ByteArray bt)
		{
			startBution.isEnabled = false;
			playGame.GameInitial(bt);
		}

		/// <summary>One more on the bet, from MAX_BET back to 1, as far as the money covers it.</summary>
		public void OnDownBet()
		{
			int bet = 0;
			int.TryParse(normalBet.text, out bet);
			bet = bet >= MAX_BET ? 1 : bet + 1;
			if (bet * (long)GetBase() > Lobby.BasicInfo.Money)
			{
				return;
			}
			preNormalBet = bet;
			normalBet.text = string.Empty + bet;
			for (int i = 0; i < BET_TIMES.Length && i < aryBetType.Length; i++)
			{
				aryBetType[i].SetNumber(bet * BET_TIMES[i] * GetBase());
				aryMoneyType[i].SetNumber(bet * BET_TIMES[i]);
			}
			startBution.isEnabled = true;
			playSound(2, false);
		}

		public void OnDownStart()
		{
			startBution.isEnabled = false;
			ByteArray ba = new ByteArray();
			ba.writeByte(12);
			ba.writeByte(20);
			ba.writeByte((byte)preNormalBet);
			ba.writeByte((byte)(GetBase() == 1000 ? 1 : 0));
			SendMsg(ba.ToArray());
		}

		/// <summary>The OK button's face: 1 "discard" while the player holds 14 tiles, 0 "pass".</summary>
		public void SetOkBtn(int mode)
		{
			if (okBtnText != null)
			{
				okBtnText.spriteName = "ok" + mode;
			}
		}

		/// <summary>
		/// Test mode's auto play: presses the first enabled claim among those named (胡 win, 槓
		/// kong, 碰 pong, 吃 chow), else OK.
		/// </summary>
		public void autoOcean(string kinds)
		{
			if (kinds.Contains("胡") && playGame.goalButton.isEnabled)
			{
				playGame.OnDownGoal();
			}
			else if (kinds.Contains("槓") && playGame.gunButton.isEnabled)
			{
				playGame.OnDownGun();
			}
			else if (kinds.Contains("碰") && playGame.bumpButton.isEnabled)
			{
				playGame.OnDownBump();
			}
			else if (kinds.Contains("吃") && playGame.eatButton.isEnabled)
			{
				playGame.OnDownEat();
			}
			else
			{
				playGame.OnDownOk();
			}
			playGame.m_iTestCount++;
		}

		public AudioClip GetSound(int id)
		{
			return id >= 0 && id < m_Sounds.Length ? m_Sounds[id] : null;
		}

		public void playSound(int id, bool loop)
		{
			SoundPlayer.PlaySound(GetSound(id), loop, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, !loop);
		}

		public void playMaSound(int kind, int num)
		{
			playSound(50 + kind * 10 + num, false);
		}

		public void muteBGSound(bool bo)
		{
			if (m_BGSound != null)
			{
				m_BGSound.mute = bo;
			}
		}

		public void stopBGSound()
		{
			if (m_BGSound != null)
			{
				m_BGSound.Stop();
			}
		}

		public void RecordRcvData(ref byte[] data)
		{
			m_Log.Add("Rcv:" + string.Join(",", data));
			if (m_Log.Count > 100)
			{
				m_Log.RemoveAt(0);
			}
		}

		public void SendLog()
		{
			if (m_Log.Count > 0)
			{
				Debug.Log("Game12 log\n" + string.Join("\n", m_Log));
			}
		}

		public void DeletLog()
		{
			m_Log.Clear();
		}

		public void SendErrorReport(string title, string message)
		{
			Debug.LogError("Game12 " + title + ": " + message);
		}
	}
}
