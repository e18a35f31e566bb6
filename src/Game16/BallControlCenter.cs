/*
 * Runs the ball launcher: it holds a count of reserved balls, fires them one at a time from the
 * left or right start point while auto play is on, and tracks how many are in flight, in holes or
 * exited. Balls report back through ballInHole and ballExited; online, each hole hit sends the
 * remaining ball count to the server, and offline it runs the local bet result instead.
 * resetAllBall clears all counters and lights, continueStart or setupCurrentFromServer load balls,
 * and startOrPause or forceStart switch auto shooting on.
 */
using UnityEngine;

namespace Game16
{
    public class BallControlCenter : MonoBehaviour
    {
        public UILabel status;
        /// <summary>
        /// Also the round-robin cursor in shootOneBall, which increments before looking, so a
        /// search begins one past the last index; after Start it equals balls.Length and wraps to
        /// 0.
        /// </summary>
        int tour = 0;
        public Ball[] balls;

        public HoleLights holeLights;							//hole light

        public Vector2 shootPositionLeft = new Vector2(-493f, 115.0f);
        public Vector2 shootPositionRight = new Vector2(297f, 115.0f);

        public GameSamurai mother;

        /// <summary>
        /// The launch impulse is minumaForce + userForce * range, so a userForce of 1 gives 0.009
        /// before the random jitter.
        /// </summary>
        public float minumaForce = 0.003f;
        public float range = 0.006f;

        int ballHitted = 0;
        public int currentReservedBalls = 0;
        int totalBalls = 0;

        int holeBalls = 0;
        public int exitedBalls = 0;
        /// <summary>
        /// Balls launched and not yet reported in a hole or exited; shootOneBall increments it, and
        /// ballInHole and ballExited decrement it.
        /// </summary>
        int activeBalls = 0;

        Ball currentHit;
        Vector2 shootForce = new Vector2(0.005f, 0.005f);
        float decideForce = 0.0f;

        int animateCounter = 0;
        int animateType = 0;

        bool shootRight = false;
        float userForce = 0f;

        long lastCheckTime = 0;      //上次檢查時間
        long currentCheckTime = 0;   //現在檢查時間
        long deltaTime = 0;          //時間差
        public int shootRate = 15;
        int sleepTime = 0;

        /// <summary>
        /// The index is the hole number, so holeNumber must be 0 to 4; checkBlackBall clears all
        /// five once every one is set.
        /// </summary>
        bool[] holeHited = new bool[5] { false, false, false, false, false };       //紀錄球是否進洞 給燈光顯示用

        bool frameToggle1 = false;
        bool frameToggle2 = false;
        bool frameToggle3 = false;

        int usingCount = 0;
        int checkIndex = 0;

        // Use this for initialization
        void Start()
        {
            tour = 0;
            while (tour < balls.Length)
            {
                balls[tour].id = tour;
                balls[tour].mother = this;
                tour++;
            }
        }

        // Update is called once per frame
        void Update()
        {
            //射出一球
            if (mother.mother.CheckAutoForceStart() && animateType == 1)
            {
                if (mother.mother.CheckBetFinish())
                {
                    // animateCounter is checked before it is incremented, so with shootRate 15 a
                    // ball fires when it reaches 16; the reset to 0 and the increment make it 1,
                    // so later shots come every 16 frames.
                    if (animateCounter > shootRate)
                    {
                        shootOneBall(userForce, shootRight);
                        animateCounter = 0;
                    }
                    animateCounter++;

                    // Auto play stops only online, once every reserved ball is shot and none is
                    // still in use; offline it stays on.
                    if (currentReservedBalls == 0)
                    {
                        if (isAllBallSleeped())
                        {
                            if (!mother.mother.controlPanel.offlineMode)
                            {
                                animateCounter = 0;
                                animateType = 0;
                            }
                        }
                    }
                }
            }

            frameToggle1 = !frameToggle1;
            if (frameToggle1)
                return;
            frameToggle2 = !frameToggle2;
            if (frameToggle2)
                return;
        }

        public void resetAllBall()
        {
            tour = 0;
            while (tour < balls.Length)
            {
                balls[tour].reset();
                tour++;
            }

            // tour is left at 0 here, so the next shootOneBall search starts at ball 1.
            tour = 0;
            currentReservedBalls = 0;
            totalBalls = 0;
            holeBalls = 0;
            exitedBalls = 0;
            ballHitted = 0;
            activeBalls = 0;
            mother.setupRemainBall(currentReservedBalls);

            holeHited[0] = false;
            holeHited[1] = false;
            holeHited[2] = false;
            holeHited[3] = false;
            holeHited[4] = false;
            holeLights.reset();
        }

        public void continueStart(int setBall)
        {
            // Both the reserved and lifetime totals grow, but the display shows GetTxtBall plus
            // the new balls rather than currentReservedBalls.
            currentReservedBalls += setBall;
            totalBalls += setBall;

            int n = 0;
            n = mother.mother.GetTxtBall() + setBall;
            mother.setupRemainBall(n);
        }

        public void startOrPause()
        {
            // With no reserved balls the call does nothing, so play can neither start nor pause.
            if (currentReservedBalls > 0)
            {
				animateCounter = 0;
                if (animateType == 1)
                {
                    animateType = 0;
                    mother.mother.controlPanel.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Play);
                }
                else
                {
                    animateType = 1;
                    mother.mother.controlPanel.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Stop);
                }
            }
        }

		public void forceStart(){
			animateCounter = 0;
			animateType = 1;
			mother.mother.controlPanel.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Stop);
		}

        public void setupCurrentFromServer(int unshoot)
        {
            currentReservedBalls = unshoot;
        }

        /// <summary>
        /// 射出球 可帶入球速 和 射出位置
        /// </summary>
        /// <param name="force"></param>
        /// <param name="right"></param>
        private void shootOneBall(float force, bool right)
        {
            if (currentReservedBalls == 0)
                return;

            // Without this check the round-robin loop below would never end when every ball is in
            // use.
            if (System.Array.TrueForAll(balls, b => b.isUsing))
                return;

            currentReservedBalls--;
            activeBalls++;
            ballHitted++;
            mother.setupRemainBall(currentReservedBalls);
            BallStateLog(ballHitted, holeBalls, exitedBalls);

            //如果球數到底部,撞牆判斷是否Bonus
            if (currentReservedBalls == 0)
            {
                mother.lastBallHit();
            }

            // Example: force 0.5 gives 0.003 + 0.5 * 0.006 = 0.006, plus a random 0 to 0.001 from
            // a new System.Random.
            decideForce = minumaForce + (force * range);
            decideForce += (float)(new System.Random().NextDouble() * 0.001f);

            // Round-robin search for a free ball; one is known to exist from the check above.
            while (true)
            {
                tour++;
                if (tour >= balls.Length)
                {
                    tour = 0;
                }
                if (balls[tour].isUsing == false)
                {
                    currentHit = balls[tour];
                    break;
                }
            }
            currentHit.isUsing = true;
            currentHit.gameObject.SetActive(true);
            // Right launches push up and to the left with negative x, and left launches push up
            // and to the right; both components have the same size.
            if (right)
            {
                currentHit.transform.localPosition = shootPositionRight;
                shootForce.x = -decideForce;
                shootForce.y = decideForce;
            }
            else
            {
                currentHit.transform.localPosition = shootPositionLeft;
                shootForce.x = decideForce;
                shootForce.y = decideForce;
            }
            // The ball must be non-kinematic for AddForce to move it.
            currentHit.GetComponent<Rigidbody2D>().isKinematic = false;
            currentHit.GetComponent<Rigidbody2D>().AddForce(shootForce);
        }

        /// <summary>
        /// 球進洞,給Hole, Ball呼叫用
        /// </summary>
        /// <param name="holeNumber"></param>
        public void ballInHole(int holeNumber)
        {
            mother.mother.CheckTimeReset();
            checkBlackBall(holeNumber);
            holeBalls++;
            activeBalls--;
            if (!mother.mother.controlPanel.offlineMode)
            {
                // n is the number of balls still in play: reserved plus in flight, counted after
                // this ball was removed from activeBalls.
                int n = currentReservedBalls + GetActiveBalls();

                // The count is sent big-endian in the two bytes after the command byte; for
                // example, n = 300 gives 0x01, 0x2C.
                byte[] send = new byte[3] { 0x15, (byte)(n / 0x100), (byte)(n % 0x100) };

                bool sendFlag = GameNetworkMgr.Current.Transmit(send);

                mother.barMachina.prerolatate();
            }
            else
            {
                // Offline, ReceiveFromServerBetTest is called directly instead of sending
                // anything.
                if (!mother.mother.isRunSlot)
                    mother.mother.isRunSlot = true;
                mother.ReceiveFromServerBetTest();
            }

            BallStateLog(ballHitted, holeBalls, exitedBalls);
        }

        public void ballInHole2(int holeNumber)
        {
            // Only lights and sound run here; no counters change and nothing is sent.
            checkBlackBall(holeNumber);
        }

        public int GetActiveBalls()
        {
            return activeBalls;
        }

        /// <summary>
        /// 球出軌,給Ball呼叫用
        /// </summary>
        public void ballExited()
        {
            exitedBalls++;
            activeBalls--;
            BallStateLog(ballHitted, holeBalls, exitedBalls);
        }

        private void BallStateLog(int ballHitted, int holeBalls, int exitedBalls)
        {
            // Shows the launched, holed and exited counts on three lines; totalBalls and
            // activeBalls are not shown.
            status.text = " 已打出: " + ballHitted + "\n 已入洞: " + holeBalls + "\n 未入洞: " + exitedBalls + "\n";
        }

        //對應按鈕
        public void setLeft()
        {
            shootRight = false;
        }

        public void setRight()
        {
            shootRight = true;
        }

        public void setForce(float iuserforce)
        {
            userForce = iuserforce;
        }

        //檢查是否有球未睡著
        public bool isAllBallSleeped()
        {
            // Returns true when no ball has isUsing set, which includes an empty balls array;
            // usingCount and checkIndex are fields used only as loop state.
            usingCount = 0;
            checkIndex = 0;
            while (checkIndex < balls.Length)
            {
                if (balls[checkIndex].isUsing == true)
                {
                    usingCount++;
                }
                checkIndex++;
            }
            if (usingCount == 0)
            {
                return true;
            }
            return false;
        }

        //檢查是否五個入洞孔洞都進去
        private void checkBlackBall(int holeNumber)
        {
            // A holeNumber outside 0 to 4 would throw here; Hole passes only 0 to 4.
            holeHited[holeNumber] = true;
            SoundManager.GetInstance.PlayOnce(11);
            holeLights.ballInHole(holeNumber);

            // Once all five holes have been hit, the flags clear and the lights flash together, so
            // the set starts over.
            if (holeHited[0] && holeHited[1] && holeHited[2] && holeHited[3] && holeHited[4])
            {
                holeHited[0] = false;
                holeHited[1] = false;
                holeHited[2] = false;
                holeHited[3] = false;
                holeHited[4] = false;
                holeLights.allShine();
            }
        }

    }
}
