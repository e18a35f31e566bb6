/*
 * Runs a nine-reel slot round by round. Results are queued by addResult and taken one at a time by
 * findNext. Each result's missionList is then spun one mission at a time. For each mission,
 * ServerConfirmed decodes runResult into barResults, startSpin hands those icons to the bars, and
 * the frame-counted state machine in Update spins the reels, stops them and scores the lines. A
 * win or no-win coroutine then plays the payout before moving on to the next mission or, once the
 * list is empty, the next queued result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Game16
{
    public class BarMachina : MonoBehaviour
    {
        public GameSamurai mother;

        public static int Max_bar_Num;
        public BarFrame[] bars;
        public UISprite[] lines = new UISprite[8];
        public GSpriteAniCtrl[] barFrameEffect;
        public JudgeLineAndScore judgeLineAndScore = new JudgeLineAndScore();
        public BonusMachina bonusMachina;
        /// <summary>
        /// animateType selects the Update phase: 0 idle, 1 spin and stop, 2 win payout, 3 pre-spin
        /// before a result arrives, 4 no-win payout. animateCount counts frames within the phase.
        /// </summary>
        private int animateType = 0, animateCount;
        public BigBonusMoney bigBonusMoney;
        public GetBallsAni getBallsAni;
        private int winBalls;
        public AudioSource sneerSound, slotOnSound;
        /// <summary>
        /// Result being played. It is null when nothing is queued; findNext and Reset set it to
        /// null, and addResult and startSpin test for that.
        /// </summary>
        private Results currentResult = new Results();
        /// <summary>
        /// Results waiting behind currentResult; its count is the number the bonus counter shows.
        /// </summary>
        private Queue<Results> resultBuffer = new Queue<Results>();
        public void Init()
        {
            // This loop and the ones below assume bars holds exactly nine reels.
            judgeLineAndScore.Init(this, 9);
            for (int i = 0; i < 9; i++)
            {
                bars[i].Init();
            }
        }
        void Update()
        {
            if (bars.Length == 0)
                return;
            for (int i = 0; i < bars.Length; i++)
            {
                bars[i].SlotUpdate();
                bars[i].flickerBG.flickerBGUpdate();
            }

            // Phase 1 counts frames: all reels spin at 0, one reel stops every three frames from
            // bar 0 at 35 to bar 8 at 59, and the lines are scored at 64.
            if (animateType == 1)
            {
                // After a pre-spin, startSpin leaves animateCount at 1, so this branch is skipped
                // and the reels already spinning are not restarted.
                if (animateCount == 0)
                {
                    for (int i = 0; i < 9; i++)
                    {
                        bars[i].Spin();
                    }
                }
                else if (animateCount == 35)
                {
                    //if 通天靈獸 prevision
                    if (currentResult.nowMission.m_BonusType == MissionControl.BONUS_SHOW_TYPE.X_Ghost_BONUS ||
                        currentResult.nowMission.m_BonusType == MissionControl.BONUS_SHOW_TYPE.W_Banner_BONUS ||
                        currentResult.nowMission.m_BonusType == MissionControl.BONUS_SHOW_TYPE.LOGO_BONUS ||
                        judgeLineAndScore.GetIsJudgeAll(currentResult))
                    {

                        // The bonus preview lights are held back during random ghost and random
                        // banner runs.
                        if (currentResult.nowMission.m_RunType != MissionControl.RUN_TYPE.X_RandomGhost &&
                            currentResult.nowMission.m_RunType != MissionControl.RUN_TYPE.W_RandomBanner)
                        {
                            mother.lightScenario.PrevisionBonus();
                        }
                        
                    }

                    bars[0].Stop();
                }
                else if (animateCount == 38)
                {
                    bars[1].Stop();
                }
                else if (animateCount == 41)
                {
                    bars[2].Stop();
                }
                else if (animateCount == 44)
                {
                    bars[3].Stop();
                }
                else if (animateCount == 47)
                {
                    bars[4].Stop();
                }
                else if (animateCount == 50)
                {
                    bars[5].Stop();
                }
                else if (animateCount == 53)
                {
                    bars[6].Stop();
                }
                else if (animateCount == 56)
                {
                    bars[7].Stop();
                }
                else if (animateCount == 59)
                {
                    bars[8].Stop();
                    // The looping reel sound ends when the last reel stops.
                    SlotOnSoundPlay(false);
                }

                else if (animateCount == 64)
                {
                    // getWinBall keeps the win as a string, which BonusClick parses back. The same
                    // amount is also added to the session total and to this result's total.
                    winBalls = judgeLineAndScore.JudgeLine(currentResult);
                    currentResult.nowMission.getWinBall = winBalls.ToString();
                    mother.mother.currentWin += winBalls;
                    currentResult.totalWinBall += winBalls;
                    // A ghost bonus takes the win path even with zero balls. BonusClick then skips
                    // the payout and goes straight to JudgeNextMission.
                    if (winBalls > 0 || currentResult.nowMission.m_BonusType == MissionControl.BONUS_SHOW_TYPE.X_Ghost_BONUS)
                    {
                        animateCount = 0;
                        animateType = 2;

                    }
                    else {
                        animateCount = 0;
                        animateType = 4;
                    }
                    // Returning here skips the increment, so the new phase starts counting from 0.
                    return;
                }
                animateCount++;
            }
            else if (animateType == 2)
            {
                // Incrementing first makes the payout start exactly once, on the first frame of
                // the phase. The phase then idles until its coroutine sets animateType back to 0.
                animateCount++;
                if (animateCount == 1)
                {
                    mother.barMachina.BarLineEndWin();
                }

            }
            else if (animateType == 3)
            {
                // The pre-spin starts the reels once, then stays at count 1 until startSpin
                // switches to phase 1.
                if (animateCount == 0)
                {
                    for (int i = 0; i < 9; i++)
                    {
                        bars[i].Spin();
                    }
                    animateCount++;
                }
            }
            else if (animateType == 4)
            {
                animateCount++;
                if (animateCount == 1)
                {
                    // The coroutine runs on CoroutineMgr's instance rather than on this component.
                    Coroutine aa = CoroutineMgr.GetInstance.StartCoroutine(BarLineEndNoWin());
                }
            }
        }
        public void SneerPlay(bool isPlay)
        {
            if (isPlay)
            {
                // The looping source is kept so that a later SneerPlay(false) can stop it.
                sneerSound = SoundManager.GetInstance.PlayLoop(3);
            }
            else
            {
                if (sneerSound != null)
                    sneerSound.Stop();
                sneerSound = null;
            }
        }
        /// <summary>
        /// Drops every queued and current result and returns the reels and the scoring to their
        /// start state. The counter is set straight to 0 without the light change SetTimes would
        /// make.
        /// </summary>
        public void Reset()
        {
            bonusMachina.resetAllBall();
            resultBuffer.Clear();
            mother.bonusBountyTxt.SetTimes(resultBuffer.Count);
            currentResult = null;
            judgeLineAndScore.Reset();
            for (int i = 0; i < 9; i++)
            {
                bars[i].Reset();
            }
        }
        public void SlotOnSoundPlay(bool isPlay)
        {
            if (isPlay)
            {
                // The guard keeps repeated calls from stacking a second loop.
                if (slotOnSound == null)
                {
                    slotOnSound = SoundManager.GetInstance.PlayLoop(9);
                }
            }
            else
            {
                if (slotOnSound != null)
                {
                    slotOnSound.Stop();
                }
                slotOnSound = null;
            }
        }
        /// <summary>
        /// Starts the reels ahead of a result, but only when nothing is queued, the machine is idle
        /// and every bar reports GridStatus 0.
        /// </summary>
        public void prerolatate()
        {
            if (resultBuffer.Count > 0)
                return;
            if (animateType != 0)
                return;
            for (int i = 0; i < 9; i++)
            {
                if (bars[i].GridStatus != 0)
                    return;
            }
            animateCount = 0;
            animateType = 3;
            SlotOnSoundPlay(true);
        }
        /// <summary>
        /// ServerConfirmed must have filled currentResult.barResults first, as findNext and both
        /// mission handlers do.
        /// </summary>
        public void startSpin()
        {
            if (currentResult == null)
                return;
            SetTimes();
            // Coming from the pre-spin, animateCount is kept at 1 so phase 1 does not spin the
            // reels again; otherwise the count restarts from 0.
            if (animateType == 3)
            {
            }
            else {
                animateCount = 0;
            }
            
            for (int i = 0; i < 9; i++)
            {
                bars[i].finalIcon = currentResult.barResults[i];
            }

            animateType = 1;
            SlotOnSoundPlay(true);
        }
        /// <summary>
        /// A result that arrives while another is playing waits in the queue; only an idle machine
        /// starts it at once.
        /// </summary>
        public void addResult(Results result)
        {
            resultBuffer.Enqueue(result);
            SetTimes();
            if (currentResult == null)
                findNext();
        }
        //讚
        public void BarLineEndWin()
        {
            AudioSource testSound = SoundManager.GetInstance.PlayOnce(0);
    
            // The finished mission is removed before the payout. BonusClick still reads it through
            // nowMission, which keeps pointing at it.
            currentResult.missionList.RemoveAt(0);

            Coroutine aa = CoroutineMgr.GetInstance.StartCoroutine(BonusClick());

        }
        IEnumerator BonusClick()
        {
            // A zero win, such as a ghost bonus with no balls, skips every payout step.
            if (int.Parse(currentResult.nowMission.getWinBall) > 0)
            {

                if(judgeLineAndScore.GetJudgeAllWinBall() > 0)
                {
                    mother.lightScenario.BigBonus(true);
                }
                else
                {
                    mother.mother.samuriaEffect.LineAniPlay();
                }
                yield return new WaitForSeconds(0.5f);
                mother.bonusBountyTxt.SetGetBallsNum(int.Parse(currentResult.nowMission.getWinBall));
                getBallsAni.Ani1Play();
                yield return new WaitForSeconds(3.0f);
                mother.AddBallNum(int.Parse(currentResult.nowMission.getWinBall));

                // The score grows by balls times GetCurrentRentetiaMoney; for example, 5 balls at
                // 2 add 10.
                mother.mother.controlPanel.scoreValue += int.Parse(currentResult.nowMission.getWinBall) * mother.mother.GetCurrentRentetiaMoney();

                getBallsAni.Ani2Play();
                // Polls every 0.1 s until the ball animation ends.
                while (true)
                {
                    if (!getBallsAni.isAnimationPlay)
                        break;
                    yield return new WaitForSeconds(0.1f);
                }
                // A judge-all win plays the big bonus sequence with icon 113 and adds that amount
                // to the result total.
                if (judgeLineAndScore.GetJudgeAllWinBall() > 0)
                {
                    mother.lightScenario.SingleLineWin();

                    bigBonusMoney.Ani1Play(judgeLineAndScore.GetJudgeAllWinBall(), 113);

                    currentResult.totalWinBall += judgeLineAndScore.GetJudgeAllWinBall();

                    // Waits in 0.5 s steps for the score count-up to finish, then holds 4 s, stops
                    // the particles, waits 1 s and plays the shrink animation to its end.
                    while (true)
                    {
                        if (bigBonusMoney.GetIsRunScoreSuccess())
                        {
                            yield return new WaitForSeconds(4.0f);
                            bigBonusMoney.EffectStop();
                            yield return new WaitForSeconds(1f);
                            bigBonusMoney.Ani2Play();

                            while (true)
                            {
                                if (bigBonusMoney.isAnimationPlay)
                                {
                                    yield return new WaitForSeconds(0.1f);
                                    continue;
                                }
                                break;
                            }
                            break;
                        }
                        yield return new WaitForSeconds(0.5f);
                    }
                    judgeLineAndScore.JudgeAllWinBallReset();
                }

                if (currentResult.nowMission.m_RunType != MissionControl.RUN_TYPE.X_RandomGhost &&
                currentResult.nowMission.m_RunType != MissionControl.RUN_TYPE.W_RandomBanner)
                {
                    mother.mother.samuriaEffect.IdleState();
                }
                SlotEffectStop();
                yield return new WaitForSeconds(0.5f);

            }
            // Both the zero-win and the paid path end here.
            JudgeNextMission();

        }
        /// <summary>
        /// Clears the frame effects and returns to idle. It then either spins the next mission of
        /// this result or, when none is left, settles the score and takes the next queued result.
        /// </summary>
        private void JudgeNextMission()
        {
            mother.lightScenario.Playing();
            for (int i = 0; i < 9; i++)
            {
                FrameEffectPlay(i, false);
            }
            animateType = 0;
            mother.mother.GetAchievement(mother.mother.CheckAchievementID(100));
            if (currentResult.missionList.Count > 0)
            {
                // ServerConfirmed runs before startSpin so that the bars receive this mission's
                // icons.
                currentResult.nowMission = currentResult.missionList[0];
                ServerConfirmed(currentResult);
                mother.isRecvResult = true;
                startSpin();
            }
            else
            {
                CheckScore();
                mother.lightScenario.BigBonus(false);
                findNext();
            }
        }
        //無
        IEnumerator BarLineEndNoWin()
        {

            // Same big bonus sequence as BonusClick, but with the result's allIconIndex as the
            // icon. It then sends an announcement when online and grants an achievement for that
            // icon.
            if (judgeLineAndScore.GetJudgeAllWinBall() > 0)
            {
                AudioSource testSound = SoundManager.GetInstance.PlayOnce(7);
                mother.lightScenario.BigBonus(true);
                yield return new WaitForSeconds(3f);
                mother.lightScenario.SingleLineWin();

                bigBonusMoney.Ani1Play(judgeLineAndScore.GetJudgeAllWinBall(), currentResult.allIconIndex);

                currentResult.totalWinBall += judgeLineAndScore.GetJudgeAllWinBall();
                while (true)
                {
                    if (bigBonusMoney.GetIsRunScoreSuccess())
                    {
                        yield return new WaitForSeconds(4.0f);
                        bigBonusMoney.EffectStop();
                        yield return new WaitForSeconds(1f);
                        bigBonusMoney.Ani2Play();

                        while (true)
                        {
                            if (bigBonusMoney.isAnimationPlay)
                            {
                                yield return new WaitForSeconds(0.1f);
                                continue;
                            }
                            break;
                        }
                        SlotEffectStop();
                        judgeLineAndScore.JudgeAllWinBallReset();

                        mother.lightScenario.BigBonus(false);
                        mother.lightScenario.NoWin();

                        yield return new WaitForSeconds(0.5f);
                        if (!mother.mother.controlPanel.offlineMode)
                        {
                            Send22Announcement(currentResult.allIconIndex, currentResult.finalMoney);
                        }
                        mother.mother.GetAchievement(mother.mother.CheckAchievementID(currentResult.allIconIndex));
                        break;

                    }
                    yield return new WaitForSeconds(0.5f);
                }

            }
            else
            {
                mother.lightScenario.NoWin();
                yield return new WaitForSeconds(0.8f);
                SlotEffectStop();
                mother.mother.GetAchievement(mother.mother.CheckAchievementID(100));
            }

            if (currentResult.nowMission.m_RunType != MissionControl.RUN_TYPE.X_RandomGhost &&
                currentResult.nowMission.m_RunType != MissionControl.RUN_TYPE.W_RandomBanner)
            {
                mother.mother.samuriaEffect.IdleState();
            }
            animateType = 0;
            for (int i = 0; i < 9; i++)
            {
                FrameEffectPlay(i, false);
            }
            judgeLineAndScore.Reset();
            mother.lightScenario.Playing();
            // Unlike the win path, the finished mission is removed only here, after nowMission has
            // been used.
            currentResult.missionList.RemoveAt(0);
            if (currentResult.missionList.Count > 0)
            {
                currentResult.nowMission = currentResult.missionList[0];
                ServerConfirmed(currentResult);
                mother.isRecvResult = true;
                startSpin();
            }
            else
            {
                CheckScore();
                findNext();
            }
            yield return 0;
        }
        /// <summary>
        /// Only icons 1 to 10, 111 and 112 are announced, and 111 and 112 are sent as 11 and 12.
        /// </summary>
        private void Send22Announcement(int iconIndex, int money)
        {
            switch (iconIndex)
            {
                case 111:
                case 112:
                    break;

                default:
                    if (iconIndex < 1 || iconIndex >= 11)
                        return;
                    break;

            }
            if (iconIndex == 111 || iconIndex == 112)
                iconIndex = iconIndex - 100;
            // BitConverter uses the platform's byte order. Copying indices 3 down to 0 sends the
            // amount most significant byte first on a little-endian platform; for example, 258 is
            // sent as 0, 0, 1, 2.
            byte[] moneyBytes = BitConverter.GetBytes(money);

            byte[] data = new byte[6];
            data[0] = 0x16;
            data[1] = (byte)iconIndex;
            data[2] = moneyBytes[3];
            data[3] = moneyBytes[2];
            data[4] = moneyBytes[1];
            data[5] = moneyBytes[0];
            bool rs = GameNetworkMgr.Current.SendToCommunicationServer(data);
            judgeLineAndScore.SetAllIconIndex();
        }
        /// <summary>
        /// Offline only, finalMoney is scaled by GetCurrentRentetiaMoney; for example, 50 at 2
        /// becomes 100. The callers run it when a result's last mission ends.
        /// </summary>
        public void CheckScore()
        {
            int scoreotherInt = 0;
            scoreotherInt = currentResult.totalWinBall * mother.mother.GetCurrentRentetiaMoney();

            if (mother.mother.controlPanel.offlineMode)
            {
                currentResult.finalMoney *= mother.mother.GetCurrentRentetiaMoney();
            }
        }
        /// <summary>
        /// Online, returns true only when the panel score equals finalMoney; offline, it returns
        /// false.
        /// </summary>
        private bool checkWinScore()
        {
            if (!mother.mother.controlPanel.offlineMode)
            {
                if (mother.mother.controlPanel.scoreValue != currentResult.finalMoney)
                    return false;
                return true;
            }
            return false;
        }
        /// <summary>
        /// SetTimes runs after the dequeue, so the counter shows the results still waiting. With
        /// none left, the controls are locked and the end of slot times is signalled.
        /// </summary>
        public void findNext()
        {
            if (resultBuffer.Count > 0)
            {
                currentResult = resultBuffer.Dequeue();
                SetTimes();
                currentResult.nowMission = currentResult.missionList[0];
                mother.isRecvResult = true;
                ServerConfirmed(currentResult);
                startSpin();
            }
            else
            {
                currentResult = null;
                mother.mother.SetLockAll(true);
                mother.lightScenario.SlotTimesNoEnd(true);
            }
        }
        /// <summary>
        /// True only when nothing is queued, Update is idle, and the current result, if there is
        /// one, has no missions left.
        /// </summary>
        public bool detactNoMotion()
        {
            if (resultBuffer.Count > 0)
                return false;
            if (animateType != 0)
                return false;
            if (currentResult != null)
            {
                if (currentResult.missionList.Count > 0)
                    return false;
            }
            return true;
        }
        private void SetTimes()
        {
            mother.bonusBountyTxt.SetTimes(resultBuffer.Count);
            // Once exactly one result is waiting, the end-of-times signal is turned off.
            if (resultBuffer.Count == 1)
            {
                mother.lightScenario.SlotTimesNoEnd(false);
            }
        }
        public int GetTimes()
        {
            return resultBuffer.Count;
        }
        /// <summary>
        /// Chooses how the reels start by run type. All three modes decode runResult the same way.
        /// </summary>
        public void ServerConfirmed(Results result)
        {
            switch (result.nowMission.m_RunType)
            {
                case MissionControl.RUN_TYPE.X_RandomGhost:
                    {
                        SetSlotGhostStart(result.nowMission.runResult, result);
                        
                        break;
                    }
                case MissionControl.RUN_TYPE.W_RandomBanner:
                    {
                        SetSlotBannerStart(result.nowMission.runResult, result);
                        break;
                    }
                default:
                    {
                        SetSlotCommonResult(result.nowMission.runResult, result);
                        break;
                    }
            }
        }
        /// <summary>
        /// runResult needs at least nine characters, one per bar; otherwise Substring throws.
        /// </summary>
        public void SetSlotCommonResult(string parse, Results result)
        {
            for (int i = 0; i < 9; i++)
            {
                bars[i].StartCommonRun(result);
                result.barResults[i] = GetTranslate(parse.Substring((i), 1));
            }
        }
        public void SetSlotGhostStart(string parse, Results result)
        {
            for (int i = 0; i < 9; i++)
            {
                bars[i].StartRandomGhost(result);
                result.barResults[i] = GetTranslate(parse.Substring((i), 1));
            }
        }
        public void SetSlotBannerStart(string parse, Results result)
        {
            for (int i = 0; i < 9; i++)
            {
                bars[i].StartRandomBanner(result);
                result.barResults[i] = GetTranslate(parse.Substring((i), 1));
            }
        }
        /// <summary>
        /// Maps one character to an icon number: A is 10, B is 11, and a digit parses as itself, so
        /// 7 gives 7. Any other character makes int.Parse throw.
        /// </summary>
        private int GetTranslate(string code)
        {
            if ("A" == code)
                return 10;
            else if ("B" == code)
                return 11;
            else
                return int.Parse(code);
        }
        public void LinesShow(int index, bool isShow)
        {
            // Shows or hides a payline by setting its alpha to 1 or 0.
            lines[index].alpha = (isShow) ? 1 : 0;
        }
        public void FrameEffectPlay(int index, bool isShow)
        {
            barFrameEffect[index].gameObject.SetActive(isShow);
            barFrameEffect[index].bPlayOnce = isShow;
        }
        /// <summary>
        /// Turns off the circle light and every frame and ghost effect, and clears the line
        /// judgement.
        /// </summary>
        public void SlotEffectStop()
        {
            bonusMachina.cercleLight.turnOff();
            judgeLineAndScore.Reset();
            for (int i = 0; i < 9; i++)
            {
                FrameEffectPlay(i, false);
                bars[i].GhostAniPlay(false);
            }
        }

    }
}
