/*
 * Drives the board lights for a game with 20 holes, one icon light per hole, and icon lights 20 to
 * 23 for two bonus pairs. Update runs two per-frame animations. holeAnimateType picks the idle
 * wave or the flashing of holes worth aiming at. animateType picks a bonus shooting run, the
 * settlement after a ball lands, or a wait before the next ball, calling back into grandmom for
 * sounds and the next ball. dontTouch marks held icons and ballExatInHole marks holes with a ball;
 * checkExpectHole reads both, with the hole and rate tables, to pick which holes flash.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game26
{
    public class CercleLightMachina : MonoBehaviour
    {

        public SideLight leftSideLight;
        public SideLight rightSideLight;

        public RateLight rateLight;
        public OutFrameLight outframe;
        public OCLight oclight;
        public LightEffect[] iconLights;

        LightEffect[] lightHoles;
        /// <summary>
        /// One flag per hole (0 to 19), set when a ball lands there or is restored by
        /// setBallInHoleByMap, and cleared by resetLights.
        /// </summary>
        public bool[] ballExatInHole = new bool[20];
        public NormalGameMgr grandmom;


        /// <summary>
        /// One flag per icon light, marking positions that are lit and held, whether by a ball or a
        /// bonus. It is sized from iconLights in Start, and indexes up to 23 are used, so
        /// iconLights needs at least 24 entries.
        /// </summary>
        bool[] dontTouch;
        /// <summary>
        /// Holes that checkExpectHole picked to pulse while holeAnimateType is 2.
        /// </summary>
        bool[] flashSignel = new bool[20];
        /// <summary>
        /// 0 idle, 2 bonus shooting run, 3 settlement after a ball lands, 4 short wait before the
        /// next ball; counter times each state.
        /// </summary>
        int animateType;
        int counter;
        public int holeAnimateType = 0;
        int animateCounter = 0;
        bool quardSpeed = false;
        int[][] ratesToHole;
        int[][] holeToRate;
        int temp;
        public bool octplaied = false;

        bool playTouchSound = false;
        int touchCount = 0;
        bool playTouchSound1 = false;
        int touchCount1 = 0;

        /// <summary>
        /// Targets for the shooting runs: 0 to 19 are holes, 20 holds the pair 20/21 and 21 holds
        /// the pair 22/23; bonusIndex is the run in progress.
        /// </summary>
        int[] bonusLights;
        int bonusIndex = 0;
        bool halfSpeed = false;
        int lightTour;


        void Start()
        {


            //洞孔对应的倍率
            holeToRate = new int[20][];
            // Entries are written as 1-based rate numbers and made 0-based by the loop below, e.g.
            // hole 0's {1, 7} becomes rates {0, 6}.
            holeToRate[0] = new int[] { 1, 7 };
            holeToRate[1] = new int[] { 2, 4 };
            holeToRate[2] = new int[] { 1, 5 };

            holeToRate[3] = new int[] { 3, 4 };
            holeToRate[4] = new int[] { 1, 6 };
            holeToRate[5] = new int[] { 2, 7 };
            holeToRate[6] = new int[] { 2, 8 };

            holeToRate[7] = new int[] { 2, 3, 6 };
            holeToRate[8] = new int[] { 1, 4, 5 };
            holeToRate[9] = new int[] { 3, 4, 6 };

            holeToRate[10] = new int[] { 1, 8 };
            holeToRate[11] = new int[] { 3, 8 };

            holeToRate[12] = new int[] { 1, 2 };
            holeToRate[13] = new int[] { 4, 8 };

            holeToRate[14] = new int[] { 6, 7 };
            holeToRate[15] = new int[] { 5, 7 };

            holeToRate[16] = new int[] { 4, 5 };
            holeToRate[17] = new int[] { 1, 3, 6 };
            holeToRate[18] = new int[] { 1, 2, 3 };
            holeToRate[19] = new int[] { 2, 5 };
            for (int i = 0; i < holeToRate.Length; i++)
            {
                for (int j = 0; j < holeToRate[i].Length; j++)
                {
                    holeToRate[i][j]--;
                }
            }

            //倍率对应的洞孔

            ratesToHole = new int[8][];
            // Entries are 1-based hole numbers made 0-based below, so rate index 7's {7, 11, 12,
            // 14} means holes 6, 10, 11 and 13; hole 6 in turn lists rate 7 in holeToRate after
            // its shift.
            ratesToHole[0] = new int[] { 1, 3, 5, 9, 11, 13, 18, 19 };
            ratesToHole[1] = new int[] { 2, 6, 7, 8, 13, 19, 20 };
            ratesToHole[2] = new int[] { 4, 8, 10, 12, 18, 19 };
            ratesToHole[3] = new int[] { 2, 4, 9, 10, 14, 17 };
            ratesToHole[4] = new int[] { 3, 9, 16, 17, 20 };
            ratesToHole[5] = new int[] { 5, 8, 10, 15, 18 };
            ratesToHole[6] = new int[] { 1, 6, 15, 16 };
            ratesToHole[7] = new int[] { 7, 11, 12, 14 };
            for(int i=0;i<ratesToHole.Length;i++)
            {
                for(int j=0;j<ratesToHole[i].Length;j++)
                {
                    ratesToHole[i][j]--;
                }
            }


            // dontTouch exists only after Start, and lightHoles only after setupHoleLights, so the
            // methods and animations that read them need both to have run first.
            dontTouch = new bool[iconLights.Length];

        }

        public void setupHoleLights(LightEffect[] ilightHoles)
        {
            lightHoles = ilightHoles;
        }

        void Update()
        {
            // The touch sound plays on the first frame after ballTouchHole sets the flag, and
            // ballTouchHole can't restart it until the flag clears 60 frames later, so rapid
            // touches give at most one sound per 60 frames; the gravity sound below works the same
            // way.
            if (playTouchSound)
            {
                touchCount++;
                if (touchCount == 1)
                {
                    grandmom.playSound(10, false);
                }
                else if (touchCount == 60)
                {
                    playTouchSound = false;
                }
            }
            if (playTouchSound1)
            {
                touchCount1++;
                if (touchCount1 == 1)
                {
                    grandmom.playSound(11, false);
                }
                else if (touchCount1 == 60)
                {
                    playTouchSound1 = false;
                }
            }

            //等球入洞时呼吸灯的效果
            if (holeAnimateType == 1)
            {
                // halfSpeed flips every frame and quardSpeed flips on every other frame, so
                // animateCounter steps once per four frames. It runs 1 to 14 (15 wraps to 1), a
                // 56-frame cycle. Steps 1 to 6 pulse shrinking groups from holes 5, 10, 19, 13, 15
                // down to hole 0 alone. Steps 8 to 13 run back from hole 0's group to hole 5
                // alone. Steps 7 and 14 are pauses.
                halfSpeed = !halfSpeed;
                if (halfSpeed)
                {
                    quardSpeed = !quardSpeed;
                    if (quardSpeed)
                    {
                        animateCounter++;
                        if (animateCounter == 15)
                            animateCounter = 1;
                        if (animateCounter == 1)
                        {
                            lightHoles[5].slowTouch3();
                            lightHoles[10].slowTouch3();
                            lightHoles[19].slowTouch3();
                            lightHoles[13].slowTouch3();
                            lightHoles[15].slowTouch3();
                        }
                        else if (animateCounter == 2)
                        {
                            lightHoles[4].slowTouch3();
                            lightHoles[9].slowTouch3();
                            lightHoles[18].slowTouch3();
                            lightHoles[12].slowTouch3();
                            lightHoles[14].slowTouch3();
                        }
                        else if (animateCounter == 3)
                        {
                            lightHoles[3].slowTouch3();
                            lightHoles[8].slowTouch3();
                            lightHoles[17].slowTouch3();
                            lightHoles[11].slowTouch3();
                        }
                        else if (animateCounter == 4)
                        {
                            lightHoles[2].slowTouch3();
                            lightHoles[7].slowTouch3();
                            lightHoles[16].slowTouch3();
                        }
                        else if (animateCounter == 5)
                        {
                            lightHoles[1].slowTouch3();
                            lightHoles[6].slowTouch3();
                        }
                        else if (animateCounter == 6)
                        {
                            lightHoles[0].slowTouch3();
                        }
                        else if (animateCounter == 8)
                        {
                            lightHoles[0].slowTouch3();
                            lightHoles[6].slowTouch3();
                            lightHoles[16].slowTouch3();
                            lightHoles[11].slowTouch3();
                            lightHoles[14].slowTouch3();
                        }
                        else if (animateCounter == 9)
                        {
                            lightHoles[1].slowTouch3();
                            lightHoles[7].slowTouch3();
                            lightHoles[17].slowTouch3();
                            lightHoles[12].slowTouch3();
                            lightHoles[15].slowTouch3();
                        }
                        else if (animateCounter == 10)
                        {
                            lightHoles[2].slowTouch3();
                            lightHoles[8].slowTouch3();
                            lightHoles[18].slowTouch3();
                            lightHoles[13].slowTouch3();
                        }
                        else if (animateCounter == 11)
                        {
                            lightHoles[3].slowTouch3();
                            lightHoles[9].slowTouch3();
                            lightHoles[19].slowTouch3();
                        }
                        else if (animateCounter == 12)
                        {
                            lightHoles[4].slowTouch3();
                            lightHoles[10].slowTouch3();
                        }
                        else if (animateCounter == 13)
                        {
                            lightHoles[5].slowTouch3();
                        }
                    }
                }





            }
            else if (holeAnimateType == 2)
            {
                // animateCounter runs 1 to 20 and resets, so every 20 frames each flagged hole
                // that has no ball yet gets one pulse.
                animateCounter++;
                if (animateCounter == 1)
                {
                    for ( temp = 0; temp < 20; temp++)
                    {
                        if (!ballExatInHole[temp] && flashSignel[temp])
                        {
                            lightHoles[temp].slowTouch();
                        }
                    }
                }
                else if (animateCounter == 20)
                {
                    animateCounter = 0;
                }
            }





            // The hole animations above run regardless; only the state machine below stops when
            // idle.
            if (animateType == 0)
                return;

            if (animateType == 2)
            {
                // First 48 frames of a shooting run: the marker spins over holes 0 to 19 from hole
                // 16, pulsing icon and hole unless already held, with a tick every fourth frame;
                // after 48 steps it sits on hole (16 + 48) mod 20 = 4.
                if (counter < 48)
                {
                    if (!dontTouch[lightTour])
                    {
                        iconLights[lightTour].slowTouch();
                        lightHoles[lightTour].slowTouch();
                    }
                    lightTour++;
                    if (lightTour > 19)
                        lightTour = 0;

                    if (counter % 4 == 0)
                    {
                        grandmom.playSound(14, false);
                    }
                }
                else if (counter < 100)
                {
                    // Frames 48 to 99 keep spinning until the marker reaches the target, while a
                    // target of 20 or 21 is a bonus pair held at once. Either way counter jumps to
                    // 101, so about 50 idle frames pass before counter hits 150 and the next
                    // target starts. For example, target 7 is held at counter 51, three steps
                    // after hole 4.
                    if (bonusLights[bonusIndex] == 20)
                    {
                        iconLights[20].keepLight();
                        dontTouch[20] = true;
                        iconLights[21].keepLight();
                        dontTouch[21] = true;
                        counter = 101;
                        return;
                    }
                    else if (bonusLights[bonusIndex] == 21)
                    {
                        iconLights[22].keepLight();
                        dontTouch[22] = true;
                        iconLights[23].keepLight();
                        dontTouch[23] = true;
                        counter = 101;
                        return;
                    }
                    if (!dontTouch[lightTour])
                    {
                        // The target itself is skipped here so it isn't pulsed on the frame it is
                        // held.
                        if (lightTour != bonusLights[bonusIndex])
                        {
                            iconLights[lightTour].slowTouch();
                            lightHoles[lightTour].slowTouch();
                        }
                    }
                    if (lightTour == bonusLights[bonusIndex])
                    {

                        grandmom.playSound(12, false);
                        iconLights[lightTour].keepLight();
                        lightHoles[lightTour].keepLight();
                        dontTouch[lightTour] = true;
                        counter = 101;
                        return;
                    }
                    else
                    {
                        if (counter % 4 == 0)
                        {
                            grandmom.playSound(14, false);
                        }
                        lightTour++;
                        if (lightTour > 19)
                            lightTour = 0;
                    }
                }
                else if (counter == 150)
                {
                    // shootOne either starts the next target's run or, after the last one, moves
                    // to the wait state.
                    bonusIndex++;
                    shootOne();
                    return;
                }

                counter++;
            }
            else if (animateType == 3)
            {
                // Settlement after a ball lands: for 20 frames only the icons spin, starting from
                // the hit hole, and 20 steps bring lightTour back to that same hole for settling
                // at counter 20.
                if (counter < 20)
                {
                    if (!dontTouch[lightTour])
                    {
                        iconLights[lightTour].slowTouch();
                    }
                    lightTour++;
                    if (lightTour > 19)
                        lightTour = 0;
                }
                else if (counter == 20)
                {
                    grandmom.playSound(12, false);
                    oclight.ballInHole();
                    // Icons 0 to 15 switch to the light_1 sprite when a ball settles, while
                    // bonus-held icons use light_2; icons 16 to 19 keep their sprite.
                    if (lightTour < 16)

                        iconLights[lightTour].mysprite.spriteName = "light_1";

                    iconLights[lightTour].slowKeepLight2s();
                    lightHoles[lightTour].slowKeepLight2s();

                    // With the pair 20/21 held, holes 0 and 13 are linked: a ball in either also
                    // holds the other and re-lights the pair. The pair 22/23 links holes 5 and 11
                    // the same way. A linked icon takes light_2 only if it wasn't already held.
                    if (dontTouch[20])
                    {
                        if (lightTour == 0)
                        {
                            if (!dontTouch[13])

                                iconLights[13].mysprite.spriteName = "light_2";
                            iconLights[13].slowKeepLight2s();
                            lightHoles[13].slowKeepLight2s();
                            dontTouch[13] = true;
                            iconLights[20].slowKeepLight2s();
                            iconLights[21].slowKeepLight2s();
                        }
                        else if (lightTour == 13)
                        {
                            if (!dontTouch[0])

                                iconLights[0].mysprite.spriteName = "light_2";
                            iconLights[0].slowKeepLight2s();
                            lightHoles[0].slowKeepLight2s();
                            dontTouch[0] = true;
                            iconLights[20].slowKeepLight2s();
                            iconLights[21].slowKeepLight2s();
                        }
                    }

                    if (dontTouch[22])
                    {
                        if (lightTour == 5)
                        {
                            if (!dontTouch[11])

                                iconLights[11].mysprite.spriteName = "light_2";
                            iconLights[11].slowKeepLight2s();
                            lightHoles[11].slowKeepLight2s();
                            dontTouch[11] = true;
                            iconLights[22].slowKeepLight2s();
                            iconLights[23].slowKeepLight2s();
                        }
                        else if (lightTour == 11)
                        {
                            if (!dontTouch[5])

                                iconLights[5].mysprite.spriteName = "light_2";
                            iconLights[5].slowKeepLight2s();
                            lightHoles[5].slowKeepLight2s();
                            dontTouch[5] = true;
                            iconLights[22].slowKeepLight2s();
                            iconLights[23].slowKeepLight2s();
                        }
                    }

                    // Marking the hole held before the rate update and checkExpectHole lets both
                    // see it; each rate listed for this hole gains a fruit light.
                    dontTouch[lightTour] = true;                                               //对应的洞孔
                    for (temp = 0; temp < holeToRate[lightTour].Length; temp++)
                    {
                        rateLight.setFruitLight(holeToRate[lightTour][temp]);
                    }

                    checkExpectHole();
                    // Holding all four of 16 to 19 triggers the bonus animation.
                    if (dontTouch[16] && dontTouch[17] && dontTouch[18] && dontTouch[19])
                        bonusAnimation();

                    // Restarts the 20-frame hole flash phase from the moment of settlement.
                    animateCounter = 0;
                }
                else if (counter == 120)//OC灯灭掉
                {
                    oclight.turnOffLight();
                    animateType = 0;
                    grandmom.prepareOneBall(true);
                }
                counter++;
            }
            else if (animateType == 4)
            {
                // Wait state: 40 frames after the last run, the next ball is prepared.
                counter++;
                if (counter == 40)
                {
                    grandmom.prepareOneBall(true);
                    animateType = 0;
                }
            }
        }

        /// <summary>
        /// Returns to idle: clears every light and flag, restarts the idle wave and lets the bonus
        /// sound play again.
        /// </summary>
        public void standby()
        {
            octplaied = false;
            resetLights();
            holeAnimateType = 1;
            oclight.startStandby();
            leftSideLight.startStandby();
            rightSideLight.startStandby();
        }

        public void resetLights()
        {
            animateType = 0;
            oclight.turnOffLight();
            // iconLights is longer than the 20-entry hole arrays, so holes and ball flags are
            // cleared only for the first lightHoles.Length entries.
            for (int i = 0; i < iconLights.Length; i++)
            {
                iconLights[i].turnOff();

                if (i < lightHoles.Length)
                {
                    lightHoles[i].turnOff();
                    ballExatInHole[i] = false;
                }
                dontTouch[i] = false;
            }
            outframe.turnOff();
            rateLight.reset();
            leftSideLight.reset();
            rightSideLight.reset();
        }



        /// <summary>
        /// map is a bit field: bits 1 to 20 are holes 0 to 19, bit 0 the pair 20/21 and bit 21 the
        /// pair 22/23. Targets are queued as holes in ascending order, then 20, then 21. For
        /// example, map 5 (bits 0 and 2) queues hole 1, then 20.
        /// </summary>
        public void shootLight(int map)
        {
            int tmap = map;
            bool[] bonus = new bool[22];
            int temp = 0;
            for (int i = 22; i > 0; i--)
            {
                temp = map >> i;
                bonus[i - 1] = temp > 0;
                map -= temp << i;
            }

            for (int i = 21; i > 0; i--)
            {
                bonus[i] = bonus[i - 1];
            }

            bonus[0] = tmap % 2 == 1;

            List<int> tt = new List<int>();
            for (int i = 1; i <= 20; i++)        //从1~20
            {
                if (bonus[i])
                {
                    tt.Add(i - 1);
                }
            }
            if (bonus[0])
                tt.Add(20);
            if (bonus[21])
                tt.Add(21);
            // Stops the idle wave; resetLights then clears every held light before the runs.
            holeAnimateType = 0;

            oclight.turnOffLight();
            resetLights();

            bonusIndex = 0;
            bonusLights = tt.ToArray();

            // All sixteen row icons show light_2 during the runs; shootOne restores light_1 on
            // those not held when the runs end.
            for (int i = 0; i < 16; i++)
                iconLights[i].mysprite.spriteName = "light_2";
            shootOne();
        }

        public void shootOne()
        {
            if (bonusIndex < bonusLights.Length)
            {
                // Each run starts its spin at hole 16 with counter 0.
                lightTour = 16;
                halfSpeed = false;
                counter = 0;
                animateType = 2;
            }
            else
            {
                // After the last target, state 4 waits 40 frames, and checkExpectHole updates the
                // flashing set for the newly held lights.
                animateType = 0;
                for (int i = 0; i < 16; i++)
                {
                    if (!dontTouch[i])
                        iconLights[i].mysprite.spriteName = "light_1";
                }
                counter = 0;
                animateType = 4;
                checkExpectHole();
            }
        }

        public void ballInHole(int holeNumber)
        {
            // Switches the holes to flashing mode and starts settlement at this hole; the ball
            // flag is set first, so checkExpectHole and the flashing skip this hole.
            holeAnimateType = 2;
            grandmom.ballInHole(holeNumber);
            lightHoles[holeNumber].slowKeepLight2s();
            ballExatInHole[holeNumber] = true;
            leftSideLight.inHole();
            rightSideLight.inHole();

            lightTour = holeNumber;     //球入对应的孔
            counter = 0;
            animateType = 3;
        }

        public void ballTouchHole(int holeNumber)       //球没入对应孔，接触到孔
        {

            // Held positions react with touchKeepLight; others get a plain touch pulse.
            if (!dontTouch[holeNumber])
            {
                lightHoles[holeNumber].touch();
            }
            else
            {

                lightHoles[holeNumber].touchKeepLight();
            }
            if (!playTouchSound)
            {
                touchCount = 0;
                playTouchSound = true;
            }
        }

        public void gravitySound()
        {
            if (!playTouchSound1)
            {
                touchCount1 = 0;
                playTouchSound1 = true;
            }
        }

        public void bonusAnimation()
        {
            iconLights[16].longKeepLight();
            iconLights[17].longKeepLight();
            iconLights[18].longKeepLight();
            iconLights[19].longKeepLight();
            lightHoles[16].longKeepLight();
            lightHoles[17].longKeepLight();
            lightHoles[18].longKeepLight();
            lightHoles[19].longKeepLight();

            outframe.bonus();
            leftSideLight.bonus();
            rightSideLight.bonus();
            // The bonus sound plays only once until standby clears octplaied; flashGotScore also
            // reads it to skip the side lights.
            if (!octplaied)
            {
                grandmom.playSound(1, false);
            }
            octplaied = true;
            oclight.bonus();
        }

        public void checkExpectHole()       //检测下一步中不能碰球的洞孔
        {
            // The flashing set is rebuilt from scratch on each call.
            for (int i = 0; i < flashSignel.Length; i++)
                flashSignel[i] = false;
            //横。下一步的确定处理：在前四排：有三个点亮那就一定下一步一定入洞可以检测到，无则不做检测处理
            byte tcache = 0;
            // Windows of four consecutive positions starting at 0 to 12 cover icons 0 to 15. A
            // window with exactly three held flags its one unheld position. For example, with 4, 5
            // and 6 held, window 4 flags 7 and window 3 flags 3.
            for (int i = 0; i <= 12; i++)
            {
                tcache = 0;
                if (dontTouch[i]) tcache++;
                if (dontTouch[i + 1]) tcache++;
                if (dontTouch[i + 2]) tcache++;
                if (dontTouch[i + 3]) tcache++;
                if (tcache == 3)
                {
                    if (!dontTouch[i])
                        flashSignel[i] = true;
                    if (!dontTouch[i + 1])
                        flashSignel[i + 1] = true;
                    if (!dontTouch[i + 2])
                        flashSignel[i + 2] = true;
                    if (!dontTouch[i + 3])
                        flashSignel[i + 3] = true;
                }
            }

            //Bonus

            if (!dontTouch[16] && dontTouch[17] && dontTouch[18] && dontTouch[19])
                flashSignel[16] = true;
            // Together with the check above it, these flag the single missing position when
            // exactly three of 16 to 19 are held.
            if (dontTouch[16] && !dontTouch[17] && dontTouch[18] && dontTouch[19])
                flashSignel[17] = true;
            if (dontTouch[16] && dontTouch[17] && !dontTouch[18] && dontTouch[19])
                flashSignel[18] = true;
            if (dontTouch[16] && dontTouch[17] && dontTouch[18] && !dontTouch[19])
                flashSignel[19] = true;
            //填倍率
            for (int i = 0; i < 8; i++)
            {
                // A rate with three fruit lights flags every one of its holes that has no ball
                // yet, even holes already held by a bonus.
                if (rateLight.getFruitLightQuantity(i) == 3)
                {
                    for (int j = 0; j < ratesToHole[i].Length; j++)
                    {
                        if (!ballExatInHole[ratesToHole[i][j]])
                        {
                            flashSignel[ratesToHole[i][j]] = true;
                        }
                    }
                }
            }

            //更新连续亮灯之数量
            int result = 0;
            // Finds the longest run of held positions that starts at 0 to 12 and stays below 16,
            // e.g. held 2 to 7 gives 6; runs of four or more go to rateLight.lineAt.
            for (int i = 0; i <= 12; i++)
            {
                tcache = 0;
                for (int j = i; j < 16; j++)
                {
                    if (dontTouch[j])
                        tcache++;
                    else
                        break;
                }
                if (tcache > result)
                {
                    result = tcache;
                }
            }
            if (result >= 4)
                rateLight.lineAt(result);
        }

        /// <summary>
        /// Same bit decoding as shootLight, but the positions are held at once with no run. Bits 1
        /// to 20 hold holes 0 to 19, and icons under 16 take light_2. Bit 0 holds the pair 20/21
        /// and bit 21 the pair 22/23. ballExatInHole is left as it is.
        /// </summary>
        public void setLightByMap(int map)
        {
            int tmap = map;
            bool[] bonus = new bool[22];
            int temp = 0;
            for (int i = 22; i > 0; i--)
            {
                temp = map >> i;
                bonus[i - 1] = temp > 0;
                map -= temp << i;
            }

            for (int i = 21; i > 0; i--)
            {
                bonus[i] = bonus[i - 1];
            }

            bonus[0] = tmap % 2 == 1;


            for (int i = 1; i <= 20; i++)        //从1~20
            {
                if (bonus[i])
                {
                    if (i < 17)
                        iconLights[i - 1].mysprite.spriteName = "light_2";
                    iconLights[i - 1].keepLight();
                    lightHoles[i - 1].keepLight();
                    dontTouch[i - 1] = true;
                }
            }
            if (bonus[0])
            {
                iconLights[20].keepLight();
                dontTouch[20] = true;
                iconLights[21].keepLight();
                dontTouch[21] = true;
            }
            if (bonus[21])
            {
                iconLights[22].keepLight();
                dontTouch[22] = true;
                iconLights[23].keepLight();
                dontTouch[23] = true;
            }
        }

        /// <summary>
        /// Restores a hole where a ball already landed without the settlement animation: holds it
        /// with light_1, sets its ball flag, updates the flashing set and adds its rates through
        /// setFruitLightDirect.
        /// </summary>
        public void setBallInHoleByMap(int hole)
        {
            if (hole < 16)
                iconLights[hole].mysprite.spriteName = "light_1";
            iconLights[hole].keepLight();
            lightHoles[hole].keepLight();
            dontTouch[hole] = true;

            ballExatInHole[hole] = true;
            checkExpectHole();
            for (temp = 0; temp < holeToRate[hole].Length; temp++)
            {
                rateLight.setFruitLightDirect(holeToRate[hole][temp]);
            }

            if (dontTouch[16] && dontTouch[17] && dontTouch[18] && dontTouch[19])
                bonusAnimation();
        }


        public void flashGotScore()
        {
            rateLight.flashGotScore();
            // Side lights react only while the bonus hasn't played.
            if (!octplaied)
            {
                leftSideLight.gotScore();
                rightSideLight.gotScore();
            }
        }



    }
}
