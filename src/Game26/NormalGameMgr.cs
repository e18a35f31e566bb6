/*
 * Runs one five-ball round of a ball-and-hole game on the client. A bet packet goes to the server.
 * Each ball is then hooked to hitler and fired into OrthWorld's physics with a force aimed at the
 * hole the server picked. The server's result triggers a frame-counted ending before the next
 * round. Incoming packets arrive through NetworkHandle, keyed on their first byte, and outgoing
 * packets use ids 20, 21 and 22. Progress lives in shared state: currentGameStatus (0 waiting for
 * a bet, 1 ball ready, 3 all five balls used), currentHitBall, and the ballAsked/ballReceived pair
 * that allows one force request per ball.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Lobby;
using Public;
using UnityObject = UnityEngine.Object;

namespace Game26{
	public class NormalGameMgr : GameInstance{
		public UISprite[] balls;
		public UnityEngine.AudioClip[] sounds;
		public int currentGameStatus = 0;
		public Hitler hitler;
		public OrthWorld world;
		public CGameControlMgr controler = null;
		public UILabel bonusLabel;
		public CHistoricalInfo history = null;
		/// <summary>
		/// Home slot of each ball sprite, stacked 24 units apart at x 305. resetGame copies these
		/// back by index, so balls may hold at most five sprites.
		/// </summary>
		Vector3[] ballLocations = new Vector3[5];
		/// <summary>
		/// Index into balls of the ball in play. It is -1 between rounds, so the first
		/// prepareOneBall(true) selects ball 0.
		/// </summary>
		int currentHitBall = -1;
		/// <summary>
		/// Selects the Update sequence: 0 idle, 1 end-of-round scoring countdown, 2 automatic pull
		/// and release of hitler. animateCount counts frames within the active sequence.
		/// </summary>
		int animateType = 0;
		int animateCount = 0;
		/// <summary>
		/// Balance reported in the result packet. It is applied to BasicInfo.Money only when the
		/// scoring countdown finishes.
		/// </summary>
		int finalyPlayerMoney = 0;
		int pullMax = 0;
		AudioSource bgMusic = null;
		GetPathForce pathForce = new GetPathForce();
		/// <summary>
		/// ballAsked blocks a second force request for the same ball. ballReceived tells
		/// findIfServerResponse whether currentDestinationHole already holds the server's answer.
		/// </summary>
		bool ballAsked = false;
		bool ballReceived = false;
		/// <summary>
		/// Zero-based hole chosen by the server for the current ball; the packet carries it
		/// one-based.
		/// </summary>
		int currentDestinationHole = 0;
		public float suggestForce = 0;
		bool gotMoney = false;
		float currentBallColor = 1;				//当前球颜色 红绿蓝
		Color ballColor = Color.white;				//当前球的颜色
		/// <summary>
		/// Sprite width and height: 26 for a fresh ball, shrinking to a floor of 23 as a hole pulls
		/// it in.
		/// </summary>
		float currentBallSize = 26f;	//当前球的大小
		void Awake(){
			ballLocations [0] = new Vector3 (305f, -111f, 0f);
			ballLocations [1] = new Vector3 (305f, -135f, 0f);
			ballLocations [2] = new Vector3 (305f, -159f, 0f);
			ballLocations [3] = new Vector3 (305f, -183f, 0f);
			ballLocations [4] = new Vector3 (305f, -207f, 0f);

			// OrthWorld calls back through these references for prepareOneBall, playSound,
			// darkenCurrentBall and setBallToDarkest.
			world.cercleLight.grandmom = this;
			hitler.grandmom = this;
			world.grandmom = this;

			controler.offlineMode = false;
		}
		void Update(){
			if (animateType == 0) {
			} else if(animateType == 1){
				animateCount ++;
				if (gotMoney) {
					if (animateCount == 90) {
						world.cercleLight.flashGotScore ();
						playSound (2, false);
					} else if (animateCount == 210) {
						controler.RunScoreAfterFlash (false);
					} else if (animateCount == 330) {
						BasicInfo.Money = finalyPlayerMoney;
						nextStatus ();
					}
				} else {
					if (animateCount == 90) {
						controler.RunScoreAfterFlash (false);
						playSound (3, false);
					} else if (animateCount == 180) {
						BasicInfo.Money = finalyPlayerMoney;
						nextStatus ();
					}
				}
			}else if(animateType == 2){
				animateCount ++;
				if (animateCount == 5) {
					hitler.pull ();
				} else if (animateCount >= pullMax) {
					hitler.release ();
					animateType = 0;
				}
			}
		}
		/// <summary>
		/// Closes a round after the countdown. The table is reset, then auto-bet either starts the
		/// next round at once through buttonAct or the back button is re-enabled.
		/// </summary>
		void nextStatus(){
			resetGame ();
			MissionAchieveNetwork.CheckEventStatus();
			if (controler.IsAutoBet (true)) {
				buttonAct ();
			} else {
				Lobby.BasicInfo.BackEnabled = true;
			}
		}

        #region 登入或斷線重連初始化
        /// <summary>
        /// Restores the table from the login or reconnect packet. A bet above zero in bytes 7–8
        /// means a round was in progress and gets replayed. With no bet, the table stays in status
        /// 0 with only betting allowed.
        /// </summary>
        public void firstServerInitial(byte[] data)
        {
            bgMusic = playSound(0, true);
            resetGame();
            controler.reset();
            controler.setTxtWays("Prizes", "17");
            int machineNo = A.NetUtil.ToInt(data[1], data[2]);
            controler.machineNo = machineNo;
            int jpVal = A.NetUtil.ToInt(data[3], data[4], data[5], data[6]);
            bonusLabel.text = jpVal.ToString();

            int betValue = A.NetUtil.ToInt(data[7], data[8]);
            if(betValue > 0)
            {
                controler.totalBetValue = betValue;
                // Bytes 14–16 carry the light map; in a live round RcvGameStart hands the same
                // value to startGame.
                int map = A.NetUtil.ToInt(data[14], data[15], data[16]);
                world.setCercleLight(map);
                // Hooks ball 0 (currentHitBall goes from -1 to 0) before the finished balls are
                // replayed.
                prepareOneBall(true);
                // Bytes 9–13 hold one entry per ball: 0 if not yet shot, otherwise its hole plus
                // one. Each finished ball is placed, darkened, in its hole, and the next ball is
                // hooked. With entries 3, 7, 0, 0, 0, balls 0 and 1 sit in holes 2 and 6, and ball
                // 2 becomes current.
                for (int i = 9; i < 14; i++)
                {
                    if (data[i] > 0)
                    {
                        world.setBallToHoleLight(balls[currentHitBall], data[i] - 1);
                        prepareOneBall(true);
                    }
                }

                // Byte 21 is the pending hole plus one for the current ball. When it is set, both
                // flags are raised, so hitlerCurrentForce sends no new request and the shot aims
                // at this hole.
                int tempImpDest = data[21];
                if (tempImpDest > 0)
                {
                    ballAsked = true;
                    currentDestinationHole = tempImpDest - 1;
                    ballReceived = true;
                }

                world.cercleLight.holeAnimateType = 0;
                world.cercleLight.oclight.turnOffLight();

                currentGameStatus = 1;
                BasicInfo.BackEnabled = false;
            }

            if (currentGameStatus == 0)
            {
                controler.setBtnBetEnabled(true);
                controler.setBtnPlayPic(BtnPlayType.BtnPlayType_Play);
                controler.setBtnPlayEnabled(false);
            }
            else if (currentGameStatus == 1)
            {
                controler.setBtnBetEnabled(false);
                controler.setBtnPlayPic(BtnPlayType.BtnPlayType_Power);
                controler.setBtnPlayEnabled(true);
            }
        }
        #endregion

        #region 按钮动作
        /// <summary>
        /// Starts a round. It does nothing unless the table is waiting for a bet and the bet is
        /// nonzero, and it shows a message if the balance is too low. The bet is deducted locally
        /// before the start packet goes out; RcvGameStart later replaces the balance with the
        /// server's figure.
        /// </summary>
        public void buttonAct(){
			if (currentGameStatus != 0) {
				return;
			}
			if (controler.totalBetValue == 0 ) {
				return;
			}
			if (BasicInfo.Money < controler.totalBetValue) {
				UIMsgBox.Show (Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
				BasicInfo.BackEnabled = true;
				return;
			}

			currentGameStatus = 2;
			resetGame ();
			controler.setBtnBetEnabled (false);
			controler.setBtnPlayPic (BtnPlayType.BtnPlayType_Power);
			controler.setBtnPlayEnabled (false);
            BasicInfo.Money -= controler.totalBetValue;
            sendStart(controler.totalBetValue);
			playSound (4, false);
			controler.setReBet ();
		}
		public void buttonHit(){
			if (currentGameStatus != 1) {
				return;
			}
			hitler.pull ();
		}
		#endregion

		/// <summary>
		/// Returns every ball sprite to its slot at full brightness and size 26, clears per-ball
		/// progress and reopens betting. currentHitBall -1 makes the next prepareOneBall(true)
		/// start from ball 0.
		/// </summary>
		public void resetGame(){
			world.standby ();
			world.unhookBall ();
			hitler.unhookBall ();
			currentBallColor = 1;				//当前球颜色 红绿蓝
			setBallColor();
			for (int i = 0; i < balls.Length; i++) {
				balls [i].transform.localPosition = ballLocations[i];
				balls [i].color = ballColor;
				currentBallSize = 26f;	//当前球的大小
				setBallSize (balls[i]);
			}
			currentHitBall = -1;
			ballAsked = false;
			ballReceived = false;
			currentGameStatus = 0;
			controler.setBtnBetEnabled (true);
			controler.setBtnPlayPic (BtnPlayType.BtnPlayType_Play);
			controler.setBtnPlayEnabled (true);
		}

		public void startGame(int locations){
			world.cercleLight.shootLight (locations);
		}

		/// <summary>
		/// Hooks a ball to hitler. needNext true advances to the following ball. false re-hooks the
		/// same ball, which OrthWorld.pathEnd uses when a shot drops back or falls out. Past index
		/// 4 all five balls are spent, so the status becomes 3 and nothing is hooked. In auto-bet
		/// mode it also queues the Update pull sequence.
		/// </summary>
		public void prepareOneBall(bool needNext){
			if (needNext) {
				currentHitBall ++;
			}
			if (currentHitBall > 4) {
				//Game End
				currentGameStatus = 3;
				return;
			}
			
			currentBallColor = 1;				//当前球颜色 红绿蓝
			setBallColor();
			currentBallSize = 26;	//当前球的大小
			hitler.hookBall (balls [currentHitBall]);
			currentGameStatus = 1;
			controler.setBtnPlayEnabled (true);
			if (controler.IsAutoBet (false)) {
				animateCount = 0;
				pullMax = 21 + pathForce.random.Next (30);
				animateType = 2;
			}
		}

		/// <summary>
		/// Sends at most one force request per ball; ballAsked stays set until ballInHole clears
		/// it. The force is 56 plus pathForce.random.Next(19), kept small enough for the single
		/// byte sendHitForce packs it into. The server answers with a hole through RcvBallInHole.
		/// </summary>
		public void hitlerCurrentForce(){
			if (ballAsked) {
				return;
			}
			ballAsked = true;
			ballReceived = false;
			int force = pathForce.random.Next (19) + 56;
            sendHitForce(currentHitBall, force);
		}

        /// <summary>
        /// The hole arrives one-based: 5 becomes currentDestinationHole 4.
        /// </summary>
        public void receiveHole(int hole)
        {
            currentDestinationHole = hole - 1;
            ballReceived = true;
        }

		/// <summary>
		/// Picks the launch force and fires the hooked ball. If the server's hole has arrived,
		/// pathForce is asked for a force toward it. Otherwise, and also whenever the Next(100)
		/// draw is below 10, index 20 is used instead. That is the bucket PureCounter fills with
		/// forces whose path ends without a hole. The 15000 default is always replaced.
		/// </summary>
		public void findIfServerResponse(){
			controler.setBtnPlayEnabled (false);
			int force = 15000;
			if (ballReceived) {
				force = pathForce.getForce (suggestForce, currentDestinationHole);
			} else {
				force = pathForce.getForce (suggestForce, 20);
			}
			if (pathForce.random.Next (100) < 10) {
				force = pathForce.getForce (suggestForce, 20);
			}
			world.hookBall (balls [currentHitBall], force);

		}
		/// <summary>
		/// Marks the ball as settled: darkest shade and size 23. It reports the ball and hole to
		/// the server and clears ballAsked so the next ball may request a force. After the fifth
		/// ball (index 4) the hole animation type is reset to 0.
		/// </summary>
		public void ballInHole(int hole){
			currentBallColor = 0.8f;				//当前球颜色 红绿蓝
			setBallColor();
			balls [currentHitBall].color = ballColor;
			currentBallSize = 23;	//当前球的大小
			setBallSize (balls [currentHitBall]);
            sendBallInHole(currentHitBall, hole);


            if (currentHitBall == 4) {
				world.cercleLight.holeAnimateType = 0;
			}

			ballAsked = false;
		}

		/// <summary>
		/// Takes the server result: shows the jackpot, keeps the new balance for the end of the
		/// countdown, and records the round in history. The history flag is true only for a win
		/// while cercleLight.octplaied is set. It then starts the Update countdown, whose length
		/// depends on gotMoney.
		/// </summary>
		public void gameEnd(int finalWin, int finalBonus, int ifinalPlayerMoney, int kind){
			bonusLabel.text = finalBonus.ToString();
			finalyPlayerMoney = ifinalPlayerMoney;
			controler.scoreValue = finalWin;
			gotMoney = (finalWin > 0);
			if (gotMoney) {
				if (world.cercleLight.octplaied) {
					//將此局資訊存入歷史資訊中
					history.updateHistoricalData (true, controler.totalBetValue, finalWin, 1);
				} else {
					//將此局資訊存入歷史資訊中
					history.updateHistoricalData (false, controler.totalBetValue, finalWin, 1);
				}
			} else {
				//將此局資訊存入歷史資訊中
				history.updateHistoricalData (false, controler.totalBetValue, 0, 1);
			}

			animateCount = 0;
			animateType = 1;
		}

		public AudioSource playSound(int index, bool loop){
			return SoundPlayer.PlaySound(sounds[index],
				loop,
				SoundPlayer.FadeType.None,
				SoundPlayer.SoundType.Sound);
		}

		/// <summary>
		/// Called on each hole-gravity tick. Brightness drops 0.01 and size 0.5 per call, clamped
		/// at 0.8 and 23. From a fresh ball (1.0, 26), size bottoms out after 6 calls and
		/// brightness after 20.
		/// </summary>
		public void darkenCurrentBall(){
			currentBallColor -= 0.01f;				//当前球颜色 红绿蓝
			if (currentBallColor < 0.8) {
				currentBallColor = 0.8f;
			}
			setBallColor();
			balls [currentHitBall].color = ballColor;
			currentBallSize -= 0.5f;	//当前球的大小
			if (currentBallSize <= 23) {
				currentBallSize = 23;
			}
			setBallSize (balls [currentHitBall]);
		}
		public void setBallToDarkest(){
			currentBallColor = 0.8f;				//当前球颜色 红绿蓝
			setBallColor();
			balls [currentHitBall].color = ballColor;
			currentBallSize = 23.0f;	//当前球的大小
			setBallSize (balls [currentHitBall]);
		}
		/// <summary>
		/// Alpha gets the same value as RGB, so darker balls are also more transparent.
		/// </summary>
		void setBallColor(){
			ballColor.r = currentBallColor;				//当前球颜色 红绿蓝
			ballColor.g = currentBallColor;				//当前球颜色 红绿蓝
			ballColor.b = currentBallColor;				//当前球颜色 红绿蓝
			ballColor.a = currentBallColor;				//当前球颜色 红绿蓝
		}

		/// <summary>
		/// The cast truncates, so a size of 25.5 draws as 25.
		/// </summary>
		void setBallSize(UISprite currentBall){
			currentBall.width = (int)currentBallSize;	//当前球的大小
			currentBall.height = (int)currentBallSize;	//当前球的大小
		}

		public override void gameInitialData(byte[] data)
        {
            firstServerInitial(data);
        }

        /// <summary>
        /// Stops the looping background track started in firstServerInitial; OnDestroy does the
        /// same.
        /// </summary>
        public override void backToSelector()
        {
            if (bgMusic != null)
            {
                bgMusic.Stop();
            }
            bgMusic = null;
        }

        #region NetworkHandle
        /// <summary>
        /// Dispatches on byte 0. Unknown ids change nothing, and so does 24, whose handler is
        /// empty.
        /// </summary>
        public override void NetworkHandle(ref byte[] Data)
        {
            #region
            byte idCode = Data[0];
            switch(idCode)
            {
                case 20:
                    {
                        RcvGameStart(ref Data);
                        break;
                    }
                case 21:
                    {
                        RcvBallInHole(ref Data);
                        break;
                    }
                case 22:
                    {
                        RcvResult(ref Data);
                        break;
                    }
                case 23:
                    {
                        RcvUpdateBonus(ref Data);
                        break;
                    }
                case 24:
                    {
                        RcvKick(ref Data);
                        break;
                    }
                case 183:
                    {
                        handleOnInitHistoryData(ref Data);
                        break;
                    }
                case 184:
                    {
                        handleOnUpdateHistoryData(ref Data);
                        break;
                    }
                default:
                    break;
            }
            #endregion
        }

        /// <summary>
        /// Byte 1 zero means the start was refused: a message is shown and the table is reset.
        /// Otherwise, bytes 2–3 return the bet in hundreds (times 100, reversing sendStart's
        /// division), the light map starts the shot lights, and the server balance replaces the
        /// locally deducted one.
        /// </summary>
        private void RcvGameStart(ref byte[] Data)
        {
            if (Data[1] == 0x00)
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(126001), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                resetGame();
            }
            else
            {
                int bet = A.NetUtil.ToInt(Data[2], Data[3]) * 100;
                int iMap = A.NetUtil.ToInt(Data[4], Data[5], Data[6]);
                int iJV = A.NetUtil.ToInt(Data[7], Data[8], Data[9], Data[10]);
                int playerGold = A.NetUtil.ToInt(Data[11], Data[12], Data[13], Data[14]);
                bonusLabel.text = iJV.ToString();
                controler.totalBetValue = bet;
                startGame(iMap);
                BasicInfo.Money = playerGold;
            }
        }

        private void RcvBallInHole(ref byte[] Data)
        {
            receiveHole(Data[1]);
        }

        /// <summary>
        /// Byte 1 is the result kind, followed by win, jackpot and new balance as four-byte fields.
        /// </summary>
        private void RcvResult(ref byte[] Data)
        {
            int winGold = A.NetUtil.ToInt(Data[2], Data[3], Data[4], Data[5]);
            int iJV = A.NetUtil.ToInt(Data[6], Data[7], Data[8], Data[9]);
            int playerGold = A.NetUtil.ToInt(Data[10], Data[11], Data[12], Data[13]);

            int iType = Data[1];
            gameEnd(winGold, iJV, playerGold, iType);
        }

        private void RcvUpdateBonus(ref byte[] Data)
        {
            int iJV = A.NetUtil.ToInt(Data[1], Data[2], Data[3], Data[4]);
           bonusLabel.text = iJV.ToString();
        }

        private void RcvKick(ref byte[] Data)
        {

        }

        private void handleOnInitHistoryData(ref byte[] Data)
        {
            history.setHistoricalData(ref Data, 1);
        }

        private void handleOnUpdateHistoryData(ref byte[] Data)
        {
            history.recvHistoricalData(ref Data);
        }

        /// <summary>
        /// Sends the bet in hundreds as a short, truncating: 550 goes out as 5, and RcvGameStart
        /// turns that back into 500. Back stays disabled until nextStatus re-enables it.
        /// </summary>
        private void sendStart(long money)
        {
            byte[] sendBuf = { 20 };
            byte[] betMoney = A.NetUtil.ToShortBytes((int)(money / 100));
            GameNetworkMgr.Current.Transmit(A.NetUtil.Concat(sendBuf, betMoney));
            BasicInfo.BackEnabled = false;
        }

        /// <summary>
        /// Ball index and force are each cast to a single byte.
        /// </summary>
        private void sendHitForce(int ball, int force)
        {
            byte[] sendBuf = { 21, (byte)ball, (byte)force };
            GameNetworkMgr.Current.Transmit(sendBuf);
        }

        /// <summary>
        /// The hole goes out one-based, matching receiveHole's minus one.
        /// </summary>
        private void sendBallInHole(int ball, int hole)
        {
            byte[] sendBuf = { 22, (byte)ball, (byte)(hole + 1) };
            GameNetworkMgr.Current.Transmit(sendBuf);
        }
        #endregion NetworkHandle

        void OnDestroy()
        {
            if (bgMusic != null)
            {
                bgMusic.Stop();
            }
            bgMusic = null;
        }
    }
}
