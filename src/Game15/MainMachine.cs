/*
 * Drives the sixteen balls of one round on screen. It keeps a local position per ball, pulls
 * positions from the physics world each frame and copies them to the ball sprites. A round runs as
 * resetToInitial, then resetToHitAt for each ball, then hitForce, which shoots the ball at the
 * hole the server set through setupBallDesitination. ballInHole is called as the ball lands, and
 * nextReady sends the next shot request and loads the following ball. After the last ball,
 * ballInHoleEnd starts the bar machine, runs a short payout countdown in Update, or goes straight
 * to processEnd. processEnd checks the client's lit holes against the server's and hands control
 * back to NormalGameMgr.gameEnd.
 */
using UnityEngine;
using Public;

namespace Game15 {
    public class MainMachine : MonoBehaviour {
        public UISprite[] balls;
        /// <summary>
        /// Index of the ball loaded for shooting; only resetToHitAt sets it and hitForce reads it.
        /// </summary>
        private int currentHitAt;
        /// <summary>
        /// Shared loop counter: each method sets it to 0 or a start index before its loop, so its
        /// value between calls means nothing.
        /// </summary>
        private int tour;
        /// <summary>
        /// Screen positions of the sixteen balls by ball number, written by the reset methods and
        /// by world.syncBall, then copied to the sprites by reflashAllPosition.
        /// </summary>
        private Vector2[] ballLocations = new Vector2[16];
        /// <summary>
        /// Screen positions of the sixteen holes along the bottom row, filled once in Start and
        /// used by resetToBallInHole.
        /// </summary>
        private Vector2[] buttonLocations = new Vector2[16];
        public GetPathForce path = new GetPathForce();
        /// <summary>
        /// True only between resetToHitAt and the next hitForce, so a loaded ball can be shot once.
        /// </summary>
        private bool ballReady = false;
        public OrthWorld world;
        /// <summary>
        /// Target hole per ball from the server; 999 means not yet set, and any value above 15
        /// makes hitForce fire a fixed weak shot.
        /// </summary>
        private int[] destinationHoles = new int[16];
        public HoleLightMachinaControler lightMachina;
        public BarMachina barMachina;
        /// <summary>
        /// Number of shot requests sent this round; the next request carries this value plus one.
        /// </summary>
        public int fireSequenceToServer = 0;
        public NormalGameMgr mother;
        void Start() {
            // Set first so the physics world can call back here; resetToInitial also needs
            // lightMachina assigned.
            world.mother = this;
            resetToInitial();
            tour = 0;

            //位置同步用
            while (tour < 16) {
                // Every hole shares y = -276, the same value ballInHole gives a pocketed ball and
                // isAllBallInHole tests for.
                buttonLocations[tour].y = -276;
                ++tour;
            } // while

            //更正x軸
            buttonLocations[0].x = -188;
            // With hole 0 at -188, the x values step by about 31 per hole up to 282.
            buttonLocations[1].x = -157;
            buttonLocations[2].x = -126;
            buttonLocations[3].x = -94;
            buttonLocations[4].x = -63;
            buttonLocations[5].x = -32;
            buttonLocations[6].x = 0;
            buttonLocations[7].x = 31;
            buttonLocations[8].x = 62;
            buttonLocations[9].x = 94;
            buttonLocations[10].x = 125;
            buttonLocations[11].x = 156;
            buttonLocations[12].x = 187;
            buttonLocations[13].x = 219;
            buttonLocations[14].x = 250;
            buttonLocations[15].x = 282;
        }

        /// <summary>
        /// animateType 0 is idle and 1 is the payout countdown started by ballInHoleEnd;
        /// animateCount counts frames since it began.
        /// </summary>
        int animateType;
        int animateCount;
        // Update is called once per frame
        void Update() {
            // Physics positions are pulled first so the sprite update on the next line shows this
            // frame's positions.
            world.syncBall(ballLocations);
            reflashAllPosition();
            if (animateType == 0) {
                return;
            } else if (animateType == 1) {
                // Frame 1 lights the return light, frame 30 pays out, frame 60 ends the round;
                // animateType stays 1 afterwards, so later frames match no step.
                animateCount += 1;
                if (animateCount == 1) {
                    this.lightMachina.returnLight.longKeepLight();
                } else if (animateCount == 30) {  //計數加錢
                    // The payout is the total bet itself, added to both the final score and the
                    // controller; a bet of 0 adds nothing.
                    long temp = this.mother.controler.totalBetValue;
                    if (temp > 0) {
                        this.mother.m_iFinalScore += temp;
                        this.mother.controler.AddScore(temp);
                    }
                } else if (animateCount == 60) {
                    this.processEnd();
                } // if
            } // if
        } // Update()

        //重至所有球至預設位置
        public void resetToInitial() {
            tour = 0;
            // Balls are stacked 20 apart in the queue column at x = 356: ball 0 at y = -275, ball
            // 1 at -255, ball 15 at 25.
            while (tour < 16) {//先初始化　位置
                ballLocations[tour].x = 356;
                ballLocations[tour].y = tour * 20 - 275;
                // 999 marks every target as unknown until the server sends one.
                destinationHoles[tour] = 999;
                ++tour;
            } // while
            reflashAllPosition();
            lightMachina.reset();
            this.fireSequenceToServer = 0;
        }//resetToInitial

        //開始準備射下一顆球
        public void resetToHitAt(int hitAt) {
            currentHitAt = hitAt;
            // The loaded ball goes to the launch spot (317, -275); balls before it are not moved.
            ballLocations[currentHitAt].x = 317;
            ballLocations[currentHitAt].y = -275;
            // The balls after it slide down the queue, e.g. for hitAt 3 ball 4 goes to y = -275
            // and ball 5 to -255; for hitAt 15 nothing follows.
            if (currentHitAt < 15) {//初始化後面的所有球
                tour = currentHitAt + 1;
                while (tour < 16) {
                    ballLocations[tour].x = 356;
                    ballLocations[tour].y = (tour - currentHitAt - 1) * 20 - 275;
                    ++tour;
                } // while
            } // if
            reflashAllPosition();
            ballReady = true;
        } // resetToHitAt()

        //重置將球放進洞中
        public void resetToBallInHole(int[] boles) {
            tour = 0;
            // Ball i goes to hole boles[i], so the array lists holes in ball order; each entry
            // must be 0..15, and balls past its length keep their places.
            while (tour < boles.Length) {
                ballLocations[tour].x = buttonLocations[boles[tour]].x;
                ballLocations[tour].y = buttonLocations[boles[tour]].y;
                ++tour;
            } // while
            reflashAllPosition();
        } // resetToBallInHole()

        //更新所有球的位置
        private void reflashAllPosition() {
            tour = 0;
            while (tour < 16) {
                // balls must hold at least sixteen sprites.
                balls[tour].transform.localPosition = ballLocations[tour];
                ++tour;
            } // while
        } // reflashAllPosition()

        //最後一顆pool球處理完
        private void ballHitEnd() {

        }//ballHitEnd()

        /// <summary>
        /// Compares each hole lit on the client (lightMachina.holeHited) with serverHitHole, which
        /// NormalGameMgr.RcvBallInHole fills from the last full server reply. On any difference,
        /// both hole sets, the hole states and every shot of the round are appended to the shared
        /// game log and sent as a debug report. gameEnd runs either way.
        /// </summary>
        public void processEnd() {
            bool check = true;
            bool[] temp2 = lightMachina.holeHited;
            for (int i = 0; i < 16; ++i) {
                check &= ((serverHitHole[i] == temp2[i]));
            }
            if (!check) {
                string situa = "client Hole:  ";
                for (int i = 0; i < temp2.Length; i++) {
                    situa += (temp2[i] ? " true," : "false,");
                }
                situa += "serverHitHole:";
                for (int i = 0; i < serverHitHole.Length; i++) {
                    situa += (serverHitHole[i] ? " true," : "false,");
                }
                situa += "client HoleState:";
                for (int i = 0; i < lightMachina.m_aryHoleState.Length; i++) {
                    situa += string.Format("{0},", lightMachina.m_aryHoleState[i]);
                }
                situa += "BallShoot Info:";
                CBallShootInfo obj;
                for (int i = 0; i < NormalGameMgr.m_listBallLog.Count; ++i) {
                    obj = NormalGameMgr.m_listBallLog[i];
                    // Each shot reads ball-hole-force with ball and hole counted from 1, e.g. ball
                    // 0 to hole 4 with force 1234 gives "01-05-0001234, ".
                    situa += string.Format("{0}-{1}-{2}, ", (obj.m_iBallNum + 1).ToString("00"), (obj.m_iDestinationHoleNum + 1).ToString("00"), obj.m_iForce.ToString("0000000"));
                }
                NormalGameMgr.m_sGameLog += situa;
                ErrorReport.SendDebugLog("Game15 ", "hitHole not allMatch", NormalGameMgr.m_sGameLog, null);
            }
            mother.gameEnd();
        }

        //預先傳遞給主機球要打的目標洞
        public void setupBallDesitination(int ballIndex, int destination) {
            // Only records the target; it is used when hitForce runs for that ball.
            this.destinationHoles[ballIndex] = destination;
        } // setupBallDesitination()

        //射出球
        public void hitForce(float force) {
            // Clearing the flag first means a second press before the next resetToHitAt does
            // nothing.
            if (!ballReady) {
                return;
            } // if

            ballReady = false;
            if (destinationHoles[currentHitAt] > 15) {
                // With no valid target the ball gets the fixed force from path.getForce(0.2f, 0),
                // and the shot is not logged.
                world.hitBall(path.getForce(0.2f, 0), currentHitAt);//無效球
            } else {
                try { //回報有當機
                    // The force comes from path.getForce for the player's force and the target
                    // hole; the shot is added to the ball log that processEnd reports on a
                    // mismatch.
                    int i = path.getForce(force, destinationHoles[currentHitAt]);
                    world.hitBall(i, currentHitAt);
                    NormalGameMgr.m_listBallLog.Add(new CBallShootInfo(currentHitAt, destinationHoles[currentHitAt], i));
                } catch (System.Exception e) {
                    // On any exception, the URL-escaped player name, the force, the shot index and
                    // all targets are reported, then XMain's error-packet handler runs.
                    string situation = string.Empty;
                    if (!string.IsNullOrEmpty(Lobby.BasicInfo.playerName)) {
                        situation += System.Environment.NewLine;
                        situation += "Player Name:";
                        situation += System.Uri.EscapeDataString(Lobby.BasicInfo.playerName);
                    }
                    string log = string.Format("force:{0} destinationHolesLength:{1}  currentHitAt:{2}", force, destinationHoles.Length, currentHitAt);
                    log += "; destinationHoles value:";
                    for (int i = 0; i < destinationHoles.Length; ++i) {
                        log += destinationHoles[i].ToString() + ",";
                    }
                    log += ";";
                    ErrorReport.SendDebugLog("Game15 ", string.Format("{0} Log{1}:", situation, log), e.Message + "," + e.StackTrace, null);
                    XMain.instance.onErrorPacket();
                } //try
            } // if
        } // hitForce()

        //準備好進行下一個球
        public void nextReady(int sequence) {
            // sequence is the ball just finished; for 0..14 a shot request goes out and ball
            // sequence+1 is loaded. For example, with the counter at 3 the message carries 4 and
            // the counter becomes 4.
            if (sequence < 15) {
                bool sent = GameNetworkMgr.Current.Transmit(new byte[] { 0x15, (byte)(fireSequenceToServer + 1), selectArea() });
                fireSequenceToServer += 1;
                resetToHitAt(sequence + 1);
                this.mother.readyToHit();
            } else {
                ballHitEnd();
            } // if
        } // nextReady()

        //某顆球入洞
        public void ballInHole(int sequence, int hole) {
            // Only y changes; -276 marks the ball as pocketed for isAllBallInHole.
            ballLocations[sequence].y = -276;
            balls[sequence].transform.localPosition = ballLocations[sequence];
            this.lightMachina.ballInHole(sequence, hole);
        } // ballInHole()

        //是否所有的球都在洞裡?
        public bool isAllBallInHole() {
            // True only when all sixteen balls sit at the hole row's y, including balls placed
            // there by resetToBallInHole.
            for (int i = 0; i < ballLocations.Length; ++i) {
                if (ballLocations[i].y != -276) {
                    return false;
                } // if
            } // for
            return true;
        } // isAllBallInHole()

        //出球失敗的處置
        public void fireFail(int sequence) {
            // Reloads the same ball so it can be shot again.
            resetToHitAt(sequence);
            mother.readyToHit();
        }//fireFail

        public void ballInHoleEnd(bool needBar, bool needReturn) {
            // needReturn is ignored when needBar is true; the countdown case is carried out in
            // Update.
            if (needBar) {
                //先拉霸
                this.barMachina.startSpin();
                barMachina.setupResult();
            } else {
                if (needReturn) {
                    this.animateCount = 0;
                    this.animateType = 1;
                } else {
                    this.processEnd();
                } // if
            } // if
        } // ballInHoleEnd()

        public bool[] serverHitHole;

        /// <summary>
        /// Maps the first suggested hole to an area code from 1 to 11. Holes 0-1, 2-3, 10-11, 12-13
        /// and 14-15 share a code, and holes 4 to 9 get one each; e.g. a first suggestion at hole 7
        /// gives 6. With no suggestion, 6 is returned.
        /// </summary>
        public byte selectArea() {
            for (int j = 0; j < lightMachina.suggestHole.Length; ++j) {
                if (lightMachina.suggestHole[j]) {
                    if ((j == 0) || (j == 1)) {
                        return 1;
                    }

                    if ((j == 2) || (j == 3)) {
                        return 2;
                    }

                    if (j == 4) {
                        return 3;
                    }

                    if (j == 5) {
                        return 4;
                    }

                    if (j == 6) {
                        return 5;
                    }

                    if (j == 7) {
                        return 6;
                    }

                    if (j == 8) {
                        return 7;
                    }

                    if (j == 9) {
                        return 8;
                    }

                    if ((j == 10) || (j == 11)) {
                        return 9;
                    }

                    if ((j == 12) || (j == 13)) {
                        return 10;
                    }

                    if ((j == 14) || (j == 15)) {
                        return 11;
                    }
                }
            }

            return 6;
        }
    }
} // namespace Game15
