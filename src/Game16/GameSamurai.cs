/*
 * Connects the reel-and-ball game pieces to the parent GameM and turns bet results into reel data.
 * Awake gives the ball center, the bar machine and its bonus machine this object as their mother
 * before barMachina.Init runs. Init clears the won balls, reels and balls for a new game; Start
 * calls it only in offline mode. A bet result is split into MissionControl entries and handed to
 * barMachina, and its first nine characters become the numbers the judge scores. Won balls
 * accumulate in winTotalBalls and are mirrored to bonusBountyTxt on each change.
 */
using UnityEngine;

namespace Game16
{
	public class GameSamurai : MonoBehaviour 
	{
		public GameM mother;
		public int resultType = 15;
		public bool isRandomType = true;
		public BallControlCenter ballControlCenter;
		public BarMachina barMachina;
		public BonusBountyTxtManager bonusBountyTxt;
		[HideInInspector] public EnvirmentLightScenario lightScenario;
		public TabButtonAsmb tabbuttonAsmb;
		public ForceMachina forceMachina;

		private int counter=0;
		private int animateType = 0;
		private int animateCount = 0;
		private int lottIndex = 0;
		private int lottReset = 0;
		public bool isRecvResult = false;

		//结果分析
		private static string KNIFE;
		private static string GOLD;
		private static string LOGO;
		private static int bonusInfoNum;
		private int winTotalBalls = 0;

		void Awake() {
			ballControlCenter.mother = this;
			barMachina.mother = this;
			barMachina.bonusMachina.mother = this;
			barMachina.Init ();

			lightScenario = this.gameObject.GetComponent<EnvirmentLightScenario> ();
		}

		void Start() {
			bonusBountyTxt.Init ();
			if (mother.controlPanel.offlineMode) {
				Init();
			}
		}

		/// <summary>
		/// 结束时移除的一些东西
		/// </summary> 
		void OnDestroy() {
			bool res = XMain.instance.CheckQueueDataCallback (null);
		}

		/// <summary>
		/// 最主要的初始化 
		/// </summary> 
		public void Init() {
			mother.winShow.SetVisible(false);
			winTotalBalls = 0;
			bonusBountyTxt.SetBallNum (winTotalBalls);
			mother.bgMusicPlay (true);
			tabbuttonAsmb.pressed (0);
			ballControlCenter.resetAllBall ();
			barMachina.Reset ();

			forceMachina.Init();
		}

		/// <summary>
		/// 最主要的初始化 
		/// </summary> 
		public void ReceiveFromServerBet(int finalRentetiaMoneyValue, int finalMoneyValue, int resultTimesValue, string missionString, string serverData) {
			Results results = new Results();
			results.finalRentetiaMoney = finalRentetiaMoneyValue;
			results.finalMoney = finalMoneyValue;
			results.serverData = serverData;
			results.missionString = missionString;
			if(results.missionList.Count == 0) {
				ParseMission (missionString, results);	
				// Split always yields at least one piece, so after ParseMission the list has an
				// entry at index 0.
				results.nowMission = results.missionList [0];
				isRecvResult = true;
				barMachina.addResult (results);

				// 结果转码
				for ( int i = 0; i < 9; i ++ ) {
					// barResults are filled after the result has gone to barMachina.addResult, on
					// the same object. Each of the first nine characters maps A to 10, B to 11 and
					// a digit to its value. A segment shorter than nine characters makes Substring
					// throw, and any other character makes int.Parse throw.
					results.barResults [i] = GetTranslate (results.nowMission.runResult.Substring (i, 1));
				}
				// 结果转码为0~11的数字并且判断是否为全部是连线
				if (barMachina.judgeLineAndScore.GetIsJudgeAll (results)) {
					// 结果按照allIconsIndex更改
					results.allIconIndex = barMachina.judgeLineAndScore.GetAllIconIndex ();
					// Whole-board indices 1..10, 111 and 112 add to the bonus total. Index 11 and
					// the 113 pattern do not.
					if ((barMachina.judgeLineAndScore.GetAllIconIndex () >= 1 && barMachina.judgeLineAndScore.GetAllIconIndex () < 11 ) || barMachina.judgeLineAndScore.GetAllIconIndex () == 111 || barMachina.judgeLineAndScore.GetAllIconIndex () == 112) {
						mother.SetTotalBonusTimes ();
					}
				}
			}
		}

		private int GetTranslate(string code ) {
			if (code == "A" ) {
				return 10;
			} else if (code == "B") {
				return 11;
			} else {
				return int.Parse (code);
			}
		}

		/// <summary>
		/// Builds a result locally from fixed reel strings. With isRandomType set, resultType is
		/// drawn from 1..14 because the upper bound is exclusive. Values 7..14 all fall to the
		/// default case, which picks one of five strings and sets finalMoney to 0. barResults are
		/// not filled here.
		/// </summary>
		public void ReceiveFromServerBetTest() {
			Results results = new Results();
			results.finalRentetiaMoney = 0;
			results.finalMoney = 0;
			if(results.missionList.Count == 0) {
				if (this.isRandomType) {
					resultType = Random.Range (1, 15);
				}

				switch (resultType) {
				case 1:
					results.finalMoney = 20;
					ParseMission ("456143284", results);
					break;
				case 2:
					results.finalMoney = 95;
					ParseMission ("456143AA4", results);
					break;
				case 3:
					results.finalMoney = 3500;
					ParseMission ("2A9AAAA99", results);
					break;
				case 4:
					results.finalMoney = 389;
					ParseMission ("341314124", results);
					break;

				case 5:
					results.finalMoney = 1000;
					ParseMission ("777767888", results);
					break;
				case 6:
					results.finalMoney = 5000;
					ParseMission ("9A9A9A9A9", results);
					break;

				default:
					// 随机打断 且没有中奖信息
					int t = Random.Range (0, 5);
					results.finalMoney = 0;
					switch (t) {
					case 0:
						ParseMission ("236451789", results);
						break;
					case 1:
						ParseMission ("987654321", results);
						break;
					case 2:
						ParseMission ("283911456", results);
						break;
					case 3:
						ParseMission ("243452719", results);
						break;
					case 4:
						ParseMission ("45632178A", results);
						break;
					}
					break;
				}

				results.nowMission = results.missionList [0];
				isRecvResult = true;
				barMachina.addResult (results);
			}
		}

		/// <summary>
		/// 分析结果码 和 滚筒已经滚到的位置 并放进队列 
		/// </summary> 
		public void ParseMission(string code, Results result) {
			// Each '-'-separated segment becomes one MissionControl with run type "N", kept in
			// order. A code without '-' gives a single entry.
			string[] values = code.Split ('-');
			string runTypeStr = "N";
			MissionControl missionControl = new MissionControl();

			for ( int i = 0; i < values.Length; i ++ ) {
				if(values.Length > i) {
					missionControl = new MissionControl();
					missionControl.runResult = values[i];
					missionControl.SetRunType(runTypeStr);
					result.missionList.Add(missionControl);
				} else {
					break;
				}
			}
		}

		/// <summary>
		/// 开启结束火焰条 
		/// </summary> 
		public void BackFireLPlay(bool isShow) {
			if (isShow) {
				mother.samuriaEffect.BonusEffectPlay ();
			} else {
				mother.samuriaEffect.BonusEffectStop ();
			}
		}

		public void setupRemainBall(int remainBall) {
			mother.SetBallAmount (remainBall);
		}

		/// <summary>
		/// Returns true only when the bars are still, every ball is asleep, and mother's shown ball
		/// count is zero or less.
		/// </summary>
		public bool detactNoBallsToRun() {
			if (!barMachina.detactNoMotion()) {
				return false;
			}
			if (!ballControlCenter.isAllBallSleeped ()) {
				return false;
			}
			if (mother.GetTxtBall () > 0) {
				return false;
			}

			return true;
		}

		public bool IsAllBallSleeped() {
			if (!ballControlCenter.isAllBallSleeped ()) {
				return false;
			}
			return true;
		}

		//********** 赢的球数增加 **********
		public void Reset() {
			winTotalBalls = 0;
			this.SetBallNum (winTotalBalls);
		}

		public void lastBallHit() {
			mother.lastBallHit ();
		}

		public void SetBallsChangeMoney() {
			mother.SetBallsChangeMoney ();
		}

		/// <summary>
		/// mother.winOver50000 runs on every call that leaves the total at 50000 or more, not only
		/// on the first crossing.
		/// </summary>
		public void AddBallNum(int score) {
			winTotalBalls += score;
			if (winTotalBalls >= 50000) {
				mother.winOver50000 ();
			}
			bonusBountyTxt.SetBallNum (winTotalBalls);
		}

		public void SetBallNum(int score) {
			winTotalBalls = score;
			bonusBountyTxt.SetBallNum (winTotalBalls);
		}

		public int GetBallNum() {
			return winTotalBalls;
		}
		//********** 赢的球数增加 **********
	}
}
