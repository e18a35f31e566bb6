/*
 * Drives a multi-stage bonus game as a tick-based state machine. BonusGameUpdate advances
 * whichever eBonusStep is current, and SetSceneStep switches steps, zeroes the shared tick counter
 * and runs each step's entry setup. A bonus starts with ChangeBonusGamePage and loops from a round
 * title through the animated main scene into base-running, out or strike pages, following the mode
 * fetched from Game59Main for each play. After the last round's third out, an end scene credits
 * the summed winnings and ChangeMainGamePage hands control back. Runner objects move between an
 * idle pool and an on-field list, and each scoring play adds a rate that is scaled by the current
 * round's game rate and the total bet.
 */
namespace Dalnetro
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Holds all bonus-game state on one component. Progress happens only when BonusGameUpdate is
    /// called, and each such call is one tick for every tick count used below.
    /// </summary>
    public class Game59BonusGame : MonoBehaviour
    {
        /// <summary>
        /// Mode of the current play. It decides which page follows the main scene, and its integer
        /// value also serves as the runner move count and, minus one, as the title animation index.
        /// </summary>
        public eRoundMode m_currentBonusMode;
        /// <summary>
        /// Current stage of the state machine. Change it only through SetSceneStep so that the tick
        /// counter and the stage's entry setup stay in step with it.
        /// </summary>
        public eBonusStep m_bonusStep = eBonusStep.Non;
        public Game59Root m_gameRoot;
        public Game59Main m_gameMain;
        public Animator m_bonusSceneAni;
        /// <summary>
        /// Main-scene animator state names. Each round opens with one of the first two, and later
        /// plays in a round use one of the last two, picked with Random.Range and its exclusive
        /// upper bound.
        /// </summary>
        private string[] m_aryScene1 = new string[] { "BG_Scene_1_1", "BG_Scene_1_2", "BG_Scene_2_1", "BG_Scene_2_2" };
        /// <summary>
        /// Level values in these pools are 1-based. SetMainSceneMode passes each one minus one to
        /// the animator, so a stored 0 becomes -1.
        /// </summary>
        private int[] m_aryScene3 = new int[] { 1, 2, 3 };
        private int[] m_aryScene4Success = new int[] { 1, 2 };
        /// <summary>
        /// Level-5 pool for hits drawn with level-4 value 1.
        /// </summary>
        private int[] m_aryScene5Success1 = new int[] { 1, 5, 3 };
        /// <summary>
        /// Level-5 pool for hits drawn with level-4 value 2. Single, double and triple draw from
        /// indices 3 to 5 (values 10, 12, 14), and a home run draws from indices 0 to 2 (values 7,
        /// 8, 9).
        /// </summary>
        private int[] m_aryScene5Success2 = new int[] { 7, 8, 9, 10, 12, 14 };
        /// <summary>
        /// Level-5 pools for outs, paired with level-4 values 1 and 2 in the same way as the
        /// success pools.
        /// </summary>
        private int[] m_aryScene5Failed1 = new int[] { 2, 6, 4 };
        private int[] m_aryScene5Failed2 = new int[] { 11, 13, 15, 0x10, 0x11, 0x12 };
        /// <summary>
        /// Gates the stage logic in BonusGameUpdate. ChangeBonusGamePage sets it and
        /// ChangeMainGamePage clears it.
        /// </summary>
        private bool m_bBonusPlay;
        /// <summary>
        /// Shared frame counter for every stage's timed actions. SetSceneStep zeroes it, and
        /// several sub-steps zero it again before starting a new timed phase.
        /// </summary>
        private int m_iTick;
        /// <summary>
        /// Rounds left after the current one. It starts as the total from Game59Main minus one and
        /// drops by one on each third out until it reaches zero.
        /// </summary>
        private int m_iAllRountTimes;
        /// <summary>
        /// Bonus winnings total. It is summed from the per-play list only when the end scene
        /// starts.
        /// </summary>
        private int m_iAllWinMoney;
        /// <summary>
        /// Animator level values chosen for the current play. They are 1-based, and 0 stands for no
        /// value at that level.
        /// </summary>
        private int m_iLevel3Index;
        private int m_iLevel4Index;
        private int m_iLevel5Index;
        /// <summary>
        /// Fade controllers for the bonus panels. SetAlpha sets a value at once, FadeInPlay and
        /// FadeOutPlay animate, and the update polls their play flags to know when to move on.
        /// </summary>
        public ObjAlphaManager m_bonusDataAlphaMgr;
        public ObjAlphaManager m_maskAlphaMgr;
        public ObjAlphaManager m_roundSceneAlphaMgr;
        public ObjAlphaManager m_mainSceneAlphaMgr;
        public ObjAlphaManager m_baseRunningSceneAlphaMgr;
        public ObjAlphaManager m_outSceneAlphaMgr;
        public ObjAlphaManager m_outPageAlphaMgr;
        public ObjAlphaManager m_strikePageAlphaMgr;
        public ObjAlphaManager m_endSceneAlphaMgr;
        /// <summary>
        /// 1-based round number. Through SetRoundShow it selects the game-name sprites and the rate
        /// multiplier.
        /// </summary>
        private int m_iRoundTitleNum = 1;
        public NumberPicMgr m_totalNumPicMgr;
        /// <summary>
        /// Running total of all play rates, each multiplied by the game rate of the round it was
        /// scored in. The total display and the end scene both show it.
        /// </summary>
        private float m_fAllTotalRateNum;
        public ParticleSystem m_totalFireAni;
        public YellowFrame m_yellowFrameAni;
        public UISprite m_gameNameB;
        public UISprite m_gameNameS;
        public string m_sGameNameSpriteNameS = "gameName";
        public string m_sGameNameSpriteNameB = "gameNameB";
        /// <summary>
        /// Set when base running finds a runner that is no longer in use. A third out while it is
        /// set plays an extra sound and shows the change text.
        /// </summary>
        private bool m_bhomeBase;
        public UISprite m_homeBaseState;
        public string m_sHomeBaseStateSpriteName = "homeBaseState";
        public UISprite[] m_runnerPic = new UISprite[4];
        /// <summary>
        /// Unscaled rate of each play in the current round. It is cleared at each round start.
        /// </summary>
        private List<float> m_fSingleRoundRate = new List<float>();
        /// <summary>
        /// Win amount of each base-running play across the whole bonus, rounded up to whole units.
        /// </summary>
        private List<int> m_fAllRoundWinMoney = new List<int>();
        /// <summary>
        /// Animator parameter hashes, computed once so that SetInteger avoids string lookups on
        /// every play.
        /// </summary>
        private readonly int m_iSceneLevel3 = Animator.StringToHash("iSceneLevel3");
        private readonly int m_iSceneLevel4 = Animator.StringToHash("iSceneLevel4");
        private readonly int m_iSceneLevel5 = Animator.StringToHash("iSceneLevel5");
        private string m_sLevel1Name = string.Empty;
        public NumberPicMgr m_gameRatePicMgr;
        /// <summary>
        /// Ranges from 0 to 4. It picks the round's game-name sprites, its title animation and its
        /// entry in m_gameMain.m_gameRate.
        /// </summary>
        private int m_iGameNameIndex;
        public Animation[] m_gameNameAni;
        public ObjAlphaManager m_spaceAlphaMgr;
        public GameObject m_runnerPrefab;
        /// <summary>
        /// Idle runner pool. SetNewRunner reuses runners from here before it instantiates new ones.
        /// </summary>
        private List<RunnerAni> m_listAllRunner = new List<RunnerAni>();
        /// <summary>
        /// Runners on the field, in arrival order. During base running the last entry is the runner
        /// just added, and the update waits on its animations.
        /// </summary>
        private List<RunnerAni> m_listRunnerRunning = new List<RunnerAni>();
        /// <summary>
        /// Title animations indexed by the mode value minus one. Index 3 is also used for the
        /// home-run title.
        /// </summary>
        public Animation[] m_bounsModeAni = new Animation[4];
        public BasebagRateAni[] m_basebagRateAni = new BasebagRateAni[4];
        private int m_iBaseRunningSceneStep;
        private float m_fSingleTimeAllRunnerRate;
        /// <summary>
        /// Out and strike indicator lights, three each. SetOutLight and SetStrikeLight light them
        /// one at a time.
        /// </summary>
        public OutLightAni[] m_outDataLight = new OutLightAni[3];
        public OutLightAni[] m_strikeDataLight = new OutLightAni[3];
        public OutLightAni[] m_outLightAni = new OutLightAni[3];
        private int m_iOutSceneStep;
        /// <summary>
        /// Outs in the current round, from 0 to 3. The count goes up when SetMainSceneMode handles
        /// an Out play, or when a third strike turns into an out on OutPage entry.
        /// </summary>
        private int m_iOutTimes;
        public TextAni m_outTxt;
        public TextAni m_changeTxt;
        /// <summary>
        /// Set when a strike sequence ends and the next play is not a strike. The next
        /// ClearStrikeLight call then zeroes the strike count and its lights.
        /// </summary>
        private bool m_bClearStrikePic;
        public string[] m_outTitleSpriteName = new string[3];
        private int m_iStrikePageStep;
        /// <summary>
        /// Strikes counted from consecutive strike plays, from 0 to 3.
        /// </summary>
        private int m_iStrikeTimes;
        public TextAni m_strikeTxt;
        public TextAni m_numTxt;
        public NumberPicMgr m_strikeNumPicMgr;
        public ParticleSystem m_firework;
        public RunScoreManager m_Score;
        public CParticleEffect m_ParticleEffect;
        private int m_iEndSceneStep;
        public TextAni m_gameOverTxt;
        public TextAni m_rataTxt;
        public NumberPicMgr m_totalRataNumPicMgr;
        /// <summary>
        /// Sub-step of the round scene. It is 0 while the game-name animation plays and 1 while the
        /// round scene fades out.
        /// </summary>
        private int m_iRoundSceneStep;
        /// <summary>
        /// Scratch list reused by CheckRunnerGoBackHomeBase, so the on-field list can be rebuilt
        /// while it is being read.
        /// </summary>
        private List<RunnerAni> m_listRunnerRunningTemp = new List<RunnerAni>();
        private int scene4SuccessMode;
        private int scene4FailedMode;
        /// <summary>
        /// Position in the scripted offline sequence of SetTest7. Reset clears it.
        /// </summary>
        private int test7Index;

        /// <summary>
        /// Adds one scored rate to the current play's sum and to the overall total, scaling the
        /// total's share by the round's game rate. For example, a score of 0.5 in a round whose
        /// rate is 3 adds 0.5 to the play sum and 1.5 to the total. The display is not refreshed
        /// here; TotalRunScore does that.
        /// </summary>
        public void AddTotalNumPicMgr(float score)
        {
            this.m_fSingleTimeAllRunnerRate += score;
            this.m_fAllTotalRateNum += score * this.m_gameMain.m_gameRate[this.m_iGameNameIndex];
        }

        /// <summary>
        /// Resets every on-field runner and returns it to the pool. It always takes from the front,
        /// so the pool receives the runners in field order.
        /// </summary>
        public void AllRunnerReset()
        {
            while (this.m_listRunnerRunning.Count > 0)
            {
                this.m_listRunnerRunning[0].Reset();
                this.m_listAllRunner.Add(this.m_listRunnerRunning[0]);
                this.m_listRunnerRunning.RemoveAt(0);
            }
        }

        /// <summary>
        /// Advances each on-field runner by moveCount. It then scans from the newest runner and
        /// clears the disappear flag on the first runner that reports one; any earlier flagged
        /// runners keep their flags.
        /// </summary>
        public void BaseRunning(int moveCount)
        {
            for (int i = 0; i < this.m_listRunnerRunning.Count; i++)
            {
                this.m_listRunnerRunning[i].BaseRunning(moveCount);
            }
            for (int j = this.m_listRunnerRunning.Count - 1; j >= 0; j--)
            {
                if (this.m_listRunnerRunning[j].GetIsDisappear())
                {
                    this.m_listRunnerRunning[j].SetIsDisappear(false);
                    return;
                }
            }
        }

        /// <summary>
        /// Clears the base-bag rate animations through the bonus game that Game59Main.instance
        /// refers to, and hides the total fire effect.
        /// </summary>
        public void BaseRunningSceneReset()
        {
            Game59Main.instance.m_bonusGame.ResetBasebagRateAni();
            this.m_totalFireAni.gameObject.SetActive(false);
        }

        /// <summary>
        /// index must lie within m_basebagRateAni. The flag is passed straight to the animation's
        /// Play.
        /// </summary>
        public void BasebagRateAniPlay(int index, bool isAlphPlay = false)
        {
            this.m_basebagRateAni[index].Play(isAlphPlay);
        }

        /// <summary>
        /// Runs one tick. The particle effect always ticks, but the stages only advance while a
        /// bonus is in play. Each stage polls its animations and fades and moves on when they
        /// finish, so a stage lasts as long as those animations plus the tick counts below.
        /// </summary>
        public void BonusGameUpdate()
        {
            this.m_ParticleEffect.tick();
            if (this.m_bBonusPlay)
            {
                switch (this.m_bonusStep)
                {
                    case eBonusStep.RoundScene:
                        // Sub-step 1 only waits for the round scene's fade-out to end. Sub-step 0,
                        // below it, plays the game-name animation.
                        if (this.m_iRoundSceneStep != 0)
                        {
                            if (this.m_iRoundSceneStep == 1)
                            {
                                if (!this.m_roundSceneAlphaMgr.GetFadeOutIsPlay())
                                {
                                    this.SetSceneStep(eBonusStep.MainScene);
                                }
                            }
                            break;
                        }
                        this.m_iTick++;
                        // Waits five ticks before starting the name animation. Round five and
                        // later use a different sound from the earlier rounds.
                        if (this.m_iTick == 5)
                        {
                            if (this.m_iGameNameIndex >= 4)
                            {
                                AudioSource source = SoundManager.GetInstance.PlayOnce(0x42);
                            }
                            else
                            {
                                AudioSource source2 = SoundManager.GetInstance.PlayOnce(0x41);
                            }
                            this.m_gameNameAni[this.m_iGameNameIndex].gameObject.SetActive(true);
                            this.m_gameNameAni[this.m_iGameNameIndex].Play();
                        }
                        else if ((this.m_iTick > 5) && !this.m_gameNameAni[this.m_iGameNameIndex].isPlaying)
                        {
                            // Once the name animation has finished, hides it and starts the fade
                            // from the round title to the mask.
                            this.m_gameNameAni[this.m_iGameNameIndex].gameObject.SetActive(false);
                            this.RoundSceneAlphaMgrIsShow(false);
                            this.m_iRoundSceneStep = 1;
                            this.m_iTick = 0;
                        }
                        break;

                    case eBonusStep.MainScene:
                        // Stays in the main scene until layer 0 of the animator reaches the BG_End
                        // state, then routes by the mode chosen for this play. Any other mode
                        // leaves the stage unchanged.
                        if (this.m_bonusSceneAni.GetCurrentAnimatorStateInfo(0).IsName("BG_End"))
                        {
                            // Relies on the enum order: every mode from Single through the home
                            // run counts as a base-running play.
                            if ((this.m_currentBonusMode >= eRoundMode.Single) && (this.m_currentBonusMode <= eRoundMode.ＨomeRun))
                            {
                                this.SetSceneStep(eBonusStep.BaseRunningScene);
                            }
                            else if (this.m_currentBonusMode == eRoundMode.Out)
                            {
                                this.SetSceneStep(eBonusStep.OutPage);
                            }
                            else if (this.m_currentBonusMode == eRoundMode.Strike)
                            {
                                this.SetSceneStep(eBonusStep.StrikePage);
                            }
                        }
                        break;

                    case eBonusStep.BaseRunningScene:
                        // Sub-step 0 waits until the space fade-in is done and the newest runner
                        // has finished appearing. It then moves all runners by the mode's integer
                        // value.
                        if (this.m_iBaseRunningSceneStep == 0)
                        {
                            if (!this.m_spaceAlphaMgr.GetFadeInIsPlay())
                            {
                                if ((!this.m_listRunnerRunning[this.m_listRunnerRunning.Count - 1].GetIsPlay()) && ((this.m_currentBonusMode >= eRoundMode.Single) && (this.m_currentBonusMode <= eRoundMode.ＨomeRun)))
                                {
                                    this.BaseRunning((int)this.m_currentBonusMode);
                                    this.m_iBaseRunningSceneStep = 1;
                                }
                            }
                        }
                        else if (this.m_iBaseRunningSceneStep == 1)
                        {
                            // Sub-step 1 waits for the newest runner's move animation to end.
                            if (!this.m_listRunnerRunning[this.m_listRunnerRunning.Count - 1].GetIsMoveAni())
                            {
                                this.m_iTick = 0;
                                this.m_iBaseRunningSceneStep = 2;
                            }
                        }
                        else if (this.m_iBaseRunningSceneStep == 2)
                        {
                            // Sub-step 2 counts ticks only while the newest runner's stop
                            // animation is not playing, so its timeline starts when that animation
                            // ends. Fireballs start at tick 1, the fire effect at 5, the total
                            // update at 10 and the title at 15; from tick 16 on it waits for the
                            // total number roll to finish.
                            if (!this.m_listRunnerRunning[this.m_listRunnerRunning.Count - 1].GetIsStopAni())
                            {
                                this.m_iTick++;
                                if (this.m_iTick == 1)
                                {
                                    for (int i = 0; i < this.m_listRunnerRunning.Count; i++)
                                    {
                                        this.m_listRunnerRunning[i].SetFireballPlay();
                                    }
                                    AudioSource source3 = SoundManager.GetInstance.PlayOnce(0x21);
                                    this.m_yellowFrameAni.Play();
                                }
                                else if (this.m_iTick == 5)
                                {
                                    this.TotalFireAniIsPlay(true);
                                }
                                else if (this.m_iTick == 10)
                                {
                                    this.TotalRunScore();
                                }
                                else if (this.m_iTick == 15)
                                {
                                    if (this.m_currentBonusMode == eRoundMode.ＨomeRun)
                                    {
                                        this.HomerunTitleAniIsPlay(true);
                                    }
                                    else
                                    {
                                        this.BonusModeTitleAniIsPlay(true);
                                    }
                                }
                                else if (this.m_iTick >= 0x10)
                                {
                                    // Runs on every tick from 16 until the number roll ends, so
                                    // the fire effect's Stop is called repeatedly.
                                    this.TotalFireAniIsPlay(false);
                                    if (!this.m_totalNumPicMgr.GetRunNumIsPlay())
                                    {
                                        this.m_yellowFrameAni.Stop();
                                        this.m_iBaseRunningSceneStep = 3;
                                    }
                                }
                            }
                        }
                        else if (this.m_iBaseRunningSceneStep == 3)
                        {
                            // Restarts the counter for the closing timeline of sub-step 4.
                            this.m_iTick = 0;
                            this.m_iBaseRunningSceneStep = 4;
                        }
                        else if (this.m_iBaseRunningSceneStep == 4)
                        {
                            this.m_iTick++;
                            // At tick 30 the base indicators are redrawn from scratch. All runner
                            // pictures go off, one comes back on for each runner still in use, and
                            // the home-base light turns on if any runner is no longer in use.
                            if (this.m_iTick == 30)
                            {
                                this.SetRunnerPicReset();
                                this.ClearStrikeLight();
                                for (int j = 0; j < this.m_listRunnerRunning.Count; j++)
                                {
                                    if (!this.m_listRunnerRunning[j].GetIsUse())
                                    {
                                        this.SetHomeBaseState(true);
                                    }
                                    else
                                    {
                                        // The runner's position is used 1-based; SetRunnerPic
                                        // subtracts one to index m_runnerPic.
                                        this.SetRunnerPic(this.m_listRunnerRunning[j].GetRunnerIndexPos());
                                    }
                                }
                            }
                            else if (((this.m_currentBonusMode != eRoundMode.ＨomeRun) && (this.m_iTick == 0x37)) || ((this.m_currentBonusMode == eRoundMode.ＨomeRun) && (this.m_iTick == 80)))
                            {
                                // The mask fades in at tick 55, or at tick 80 after a home run.
                                // The title is hidden five ticks later, at tick 60 or 85, which
                                // gives the home-run title a longer showing.
                                this.m_maskAlphaMgr.SetAlphaDuration(5f);
                                this.m_maskAlphaMgr.SetDepth(0x63);
                                this.m_maskAlphaMgr.FadeInPlay(null);
                            }
                            else if (((this.m_currentBonusMode != eRoundMode.ＨomeRun) && (this.m_iTick == 60)) || ((this.m_currentBonusMode == eRoundMode.ＨomeRun) && (this.m_iTick == 0x55)))
                            {
                                // Hides the title that BonusModeTitleAniIsPlay picked, using the
                                // same mode-minus-one index.
                                this.m_bounsModeAni[((int)this.m_currentBonusMode) - 1].gameObject.SetActive(false);
                                this.m_iBaseRunningSceneStep = 5;
                            }
                        }
                        else if ((this.m_iBaseRunningSceneStep == 5) && !this.m_maskAlphaMgr.GetFadeInIsPlay())
                        {
                            // Runs once the mask covers the screen. It books this play's winnings,
                            // prunes the runners, then starts the next play in the same round;
                            // Random.Range(2, 4) picks scene name index 2 or 3.
                            this.SetSingleRunWinMoney();
                            // Deactivates and pools runners that are no longer in use, so later
                            // plays do not move or count them.
                            this.CheckRunnerGoBackHomeBase();
                            this.m_baseRunningSceneAlphaMgr.SetAlpha(0f);
                            this.ResetBasebagRateAni();
                            // The next mode is fetched before MainScene entry because
                            // SetMainSceneMode reads m_currentBonusMode.
                            Game59Main.instance.SetCurrentBonusgameMission();
                            this.SetBonusMode(Game59Main.instance.GeteNextBonusMode());
                            this.m_sLevel1Name = this.m_aryScene1[UnityEngine.Random.Range(2, this.m_aryScene1.Length)];
                            this.SetSceneStep(eBonusStep.MainScene);
                        }
                        break;

                    case eBonusStep.OutPage:
                        // Sub-step 0 shows the out-count text, whose sprite name is "out" followed
                        // by the count, e.g. "out2" for the second out.
                        if (this.m_iOutSceneStep == 0)
                        {
                            this.m_outTxt.SetSpriteName("out" + this.m_iOutTimes.ToString());
                            this.m_outTxt.FadeInPlay(false, 15);
                            this.m_iOutSceneStep = 1;
                        }
                        else if (this.m_iOutSceneStep == 1)
                        {
                            if (!this.m_outTxt.GetIsPlay())
                            {
                                // Plays the out light animation only for counts within its array.
                                // The wait in sub-step 2 then indexes the same entry.
                                if (this.m_iOutTimes <= this.m_outLightAni.Length)
                                {
                                    this.m_outLightAni[this.m_iOutTimes - 1].Play();
                                }
                                AudioSource source4 = SoundManager.GetInstance.PlayOnce(0x23);
                                this.m_iOutSceneStep = 2;
                            }
                        }
                        else if (this.m_iOutSceneStep == 2)
                        {
                            // Sub-step 2 counts ticks once the light animation ends. Tick 1 lights
                            // the out indicator and clears the strike lights if they are flagged.
                            // For a third out with the home-base light on, tick 10 plays an extra
                            // sound and tick 15 shows the change text.
                            if (!this.m_outLightAni[this.m_iOutTimes - 1].GetIsPlay())
                            {
                                this.m_iTick++;
                                if (this.m_iTick == 1)
                                {
                                    this.SetOutLight(this.m_iOutTimes);
                                    this.ClearStrikeLight();
                                }
                                else if (this.m_iTick == 10)
                                {
                                    if ((this.m_iOutTimes == 3) && this.m_bhomeBase)
                                    {
                                        AudioSource source5 = SoundManager.GetInstance.PlayOnce(0x40);
                                    }
                                }
                                else if (this.m_iTick == 15)
                                {
                                    if ((this.m_iOutTimes == 3) && this.m_bhomeBase)
                                    {
                                        // Fades in the change text while the out text fades out.
                                        // Sub-step 3 waits for the change text before going on.
                                        this.m_changeTxt.FadeInPlay(false, 15);
                                        this.m_outTxt.FadeOutPlay();
                                        this.m_iOutSceneStep = 3;
                                    }
                                    else
                                    {
                                        // Goes straight to sub-step 4 without zeroing the counter,
                                        // so tick 60 there comes 45 ticks later. After the change
                                        // text, sub-step 3 zeroes the counter and the wait is the
                                        // full 60.
                                        this.m_iOutSceneStep = 4;
                                    }
                                }
                            }
                        }
                        else if (this.m_iOutSceneStep == 3)
                        {
                            if (!this.m_changeTxt.GetIsPlay())
                            {
                                this.m_iTick = 0;
                                this.m_iOutSceneStep = 4;
                            }
                        }
                        else if (this.m_iOutSceneStep == 4)
                        {
                            this.m_iTick++;
                            if (this.m_iTick == 60)
                            {
                                // Only when this out ends the whole bonus does the bonus data
                                // panel fade out along with the mask fade-in.
                                if ((this.m_iOutTimes == 3) && (this.m_iAllRountTimes == 0))
                                {
                                    this.m_bonusDataAlphaMgr.SetAlphaDuration(5f);
                                    this.m_bonusDataAlphaMgr.FadeOutPlay(null);
                                }
                                this.m_maskAlphaMgr.SetAlphaDuration(5f);
                                this.m_maskAlphaMgr.SetDepth(0x63);
                                this.m_maskAlphaMgr.FadeInPlay(null);
                            }
                            else if ((this.m_iTick > 60) && !this.m_maskAlphaMgr.GetFadeInIsPlay())
                            {
                                // Runs once the mask fully covers the screen.
                                this.m_outSceneAlphaMgr.SetAlpha(0f);
                                this.m_outTxt.Reset();
                                // These are the three exits. A third out with no rounds left ends
                                // the game. A third out with rounds left starts the next round and
                                // uses up one round. Anything else continues with another play.
                                if ((this.m_iOutTimes == 3) && (this.m_iAllRountTimes == 0))
                                {
                                    this.m_endSceneAlphaMgr.SetAlpha(1f);
                                    this.OutSceneReset();
                                    this.SetSceneStep(eBonusStep.EndScene);
                                }
                                else if (this.m_iOutTimes == 3)
                                {
                                    this.m_iRoundTitleNum++;
                                    // This stops at zero, where the end branch above takes over.
                                    this.m_iAllRountTimes--;
                                    // Shows the round title again and fades the mask back out.
                                    // RoundScene entry then returns the runners to the pool and
                                    // clears the round's indicators.
                                    this.m_roundSceneAlphaMgr.SetAlpha(1f);
                                    this.m_maskAlphaMgr.FadeOutPlay(null);
                                    this.OutSceneReset();
                                    this.SetSceneStep(eBonusStep.RoundScene);
                                }
                                else
                                {
                                    // Another play in the same round. Out and strike counts carry
                                    // over, the next mode is fetched and one of the two later
                                    // main-scene names is picked.
                                    this.m_mainSceneAlphaMgr.SetAlpha(1f);
                                    this.m_maskAlphaMgr.FadeOutPlay(null);
                                    Game59Main.instance.SetCurrentBonusgameMission();
                                    this.SetBonusMode(Game59Main.instance.GeteNextBonusMode());
                                    this.m_sLevel1Name = this.m_aryScene1[UnityEngine.Random.Range(2, this.m_aryScene1.Length)];
                                    this.SetSceneStep(eBonusStep.MainScene);
                                }
                            }
                        }
                        break;

                    case eBonusStep.StrikePage:
                        // Sub-step 0 shows the strike count and the strike text. Sub-steps 1 and 2
                        // chain the number text and then light the indicator for this strike.
                        if (this.m_iStrikePageStep == 0)
                        {
                            this.m_strikeNumPicMgr.SetNum(this.m_iStrikeTimes, false);
                            this.m_strikeTxt.FadeInPlay(false, 15);
                            AudioSource source6 = SoundManager.GetInstance.PlayOnce(0x35);
                            this.m_iStrikePageStep = 1;
                        }
                        else if (this.m_iStrikePageStep == 1)
                        {
                            if (!this.m_strikeTxt.GetIsPlay())
                            {
                                this.m_numTxt.FadeInPlay(false, 15);
                                this.m_iStrikePageStep = 2;
                            }
                        }
                        else if (this.m_iStrikePageStep == 2)
                        {
                            if (!this.m_numTxt.GetIsPlay())
                            {
                                this.SetStrikeLight(this.m_iStrikeTimes);
                                this.m_iStrikePageStep = 3;
                            }
                        }
                        else if (this.m_iStrikePageStep == 3)
                        {
                            this.m_iTick++;
                            // 45 ticks after the indicator lights up, a third strike hands over to
                            // the out page. Any other strike count returns to the main scene with
                            // the next mode.
                            if (this.m_iTick == 0x2d)
                            {
                                if (this.m_iStrikeTimes == 3)
                                {
                                    // Sub-step 4 waits for this fade-out to finish before OutPage
                                    // entry turns the three strikes into an out.
                                    this.m_strikePageAlphaMgr.FadeOutPlay(null);
                                    this.m_iStrikePageStep = 4;
                                }
                                else
                                {
                                    this.m_mainSceneAlphaMgr.SetAlpha(1f);
                                    this.m_maskAlphaMgr.FadeOutPlay(null);
                                    this.m_strikePageAlphaMgr.SetAlpha(0f);
                                    Game59Main.instance.SetCurrentBonusgameMission();
                                    this.SetBonusMode(Game59Main.instance.GeteNextBonusMode());
                                    // Strike counts only build up across consecutive strike plays.
                                    // When the next play is not a strike, this flag makes the next
                                    // base-running or out page clear them.
                                    if (this.m_currentBonusMode != eRoundMode.Strike)
                                    {
                                        this.m_bClearStrikePic = true;
                                    }
                                    this.m_sLevel1Name = this.m_aryScene1[UnityEngine.Random.Range(2, this.m_aryScene1.Length)];
                                    this.SetSceneStep(eBonusStep.MainScene);
                                }
                            }
                        }
                        else if ((this.m_iStrikePageStep == 4) && !this.m_strikePageAlphaMgr.GetFadeOutIsPlay())
                        {
                            this.SetSceneStep(eBonusStep.OutPage);
                        }
                        break;

                    case eBonusStep.EndScene:
                        // Sub-step 0 starts the game-over text and puts the total rate on its
                        // number display.
                        if (this.m_iEndSceneStep == 0)
                        {
                            AudioSource source7 = SoundManager.GetInstance.PlayOnce(0x24);
                            this.m_gameOverTxt.FadeInPlay(true, 15);
                            this.m_totalRataNumPicMgr.SetFloatNumForTotal(this.m_fAllTotalRateNum, false);
                            this.m_iEndSceneStep = 1;
                        }
                        else if (this.m_iEndSceneStep == 1)
                        {
                            if (!this.m_gameOverTxt.GetIsPlay())
                            {
                                this.m_iTick++;
                                // 15 ticks after the game-over text finishes, the rate text fades
                                // in with a longer duration.
                                if (this.m_iTick == 15)
                                {
                                    this.m_rataTxt.FadeInPlay(true, 0x2d);
                                    this.m_iTick = 0;
                                    this.m_iEndSceneStep = 2;
                                }
                            }
                        }
                        else if (this.m_iEndSceneStep == 2)
                        {
                            if (!this.m_rataTxt.GetIsPlay())
                            {
                                this.m_iTick++;
                                // Tick 1 starts the score count-up and the particles for the
                                // summed winnings. From tick 60 on, it waits for the count-up to
                                // end and then starts moving the score.
                                if (this.m_iTick == 1)
                                {
                                    this.m_Score.SetScore(this.GetBonusAllWinMoney());
                                    this.m_ParticleEffect.PlayParticle(this.GetBonusAllWinMoney());
                                    AudioSource source8 = SoundManager.GetInstance.PlayOnce(0x37);
                                    this.m_Score.StartShow(true);
                                }
                                else if (this.m_iTick >= 60)
                                {
                                    if (this.m_Score.IsRunOver_Add())
                                    {
                                        this.m_Score.SetScoreMove();
                                        this.m_iTick = 0;
                                        this.m_iEndSceneStep = 3;
                                    }
                                }
                            }
                        }
                        else if (this.m_iEndSceneStep == 3)
                        {
                            this.m_iTick++;
                            // Ten ticks into the score move, the particles head to their target
                            // and the fireworks stop.
                            if (this.m_iTick == 10)
                            {
                                this.m_ParticleEffect.MoveToTarget();
                                this.FireworkIsPlay(false);
                                this.m_iTick = 0;
                                this.m_iEndSceneStep = 4;
                            }
                        }
                        else if (this.m_iEndSceneStep == 4)
                        {
                            // Waits for the score move to end before resetting the score and the
                            // particles.
                            if (this.m_Score.IsRunOver_Move())
                            {
                                this.m_ParticleEffect.Reset();
                                this.m_Score.Reset();
                                this.m_iTick = 0;
                                this.m_iEndSceneStep = 5;
                            }
                        }
                        else if (this.m_iEndSceneStep == 5)
                        {
                            this.m_iTick++;
                            if (this.m_iTick == 1)
                            {
                                // Credits the bonus total to the main game once, at tick 1.
                                this.m_gameMain.AddTotalScore(this.GetBonusAllWinMoney());
                            }
                            else if (this.m_iTick == 15)
                            {
                                this.m_endSceneAlphaMgr.FadeOutPlay(null);
                            }
                            // Hands back to the main game as soon as the end-scene fade-out
                            // reports playing, not when it ends. This check runs on every tick of
                            // sub-step 5.
                            if (this.m_endSceneAlphaMgr.GetFadeOutIsPlay())
                            {
                                this.ChangeMainGamePage();
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Shows or hides the title for the current mode, indexed by the mode's integer value minus
        /// one, so that value must be from 1 to the array length. Showing also plays a sound and
        /// starts the animation; hiding stops it.
        /// </summary>
        public void BonusModeTitleAniIsPlay(bool isPlay)
        {
            this.m_bounsModeAni[((int)this.m_currentBonusMode) - 1].gameObject.SetActive(isPlay);
            if (isPlay)
            {
                AudioSource source = SoundManager.GetInstance.PlayOnce(60);
                this.m_bounsModeAni[((int)this.m_currentBonusMode) - 1].Play();
            }
            else
            {
                this.m_bounsModeAni[((int)this.m_currentBonusMode) - 1].Stop();
            }
        }

        /// <summary>
        /// Rebuilds the on-field list, keeping only runners still in use and leaving them in their
        /// original order. All other runners are deactivated and returned to the pool. The list is
        /// copied to the scratch list first so it is not changed while being iterated.
        /// </summary>
        public void CheckRunnerGoBackHomeBase()
        {
            this.m_listRunnerRunningTemp.Clear();
            this.m_listRunnerRunningTemp.AddRange(this.m_listRunnerRunning);
            this.m_listRunnerRunning.Clear();
            for (int i = 0; i < this.m_listRunnerRunningTemp.Count; i++)
            {
                if (!this.m_listRunnerRunningTemp[i].GetIsUse())
                {
                    this.m_listRunnerRunningTemp[i].gameObject.SetActive(false);
                    this.m_listAllRunner.Add(this.m_listRunnerRunningTemp[i]);
                }
                else
                {
                    this.m_listRunnerRunning.Add(this.m_listRunnerRunningTemp[i]);
                }
            }
        }

        /// <summary>
        /// Starts a bonus: zeroes the total display, enables updates and enters the first round
        /// scene. The rounds-left count is set after that entry. For example, a total of 3 rounds
        /// leaves 2, so the bonus ends on the third out of the third round.
        /// </summary>
        public void ChangeBonusGamePage()
        {
            this.SetTotalNumPicMgr(0f);
            this.m_bBonusPlay = true;
            // Round 1 makes SetSceneStep take the first-round branch, which fades in the bonus
            // data panel.
            this.m_iRoundTitleNum = 1;
            this.SetRoundShow(this.m_iRoundTitleNum);
            this.SetSceneStep(eBonusStep.RoundScene);
            this.m_iAllRountTimes = this.m_gameMain.GetRountTimes();
            this.m_iAllRountTimes--;
            this.m_fAllRoundWinMoney.Clear();
        }

        /// <summary>
        /// Returns to the main game. It resets each on-field runner for the next round, stops the
        /// bonus, resets every scene, pools all runners, and then Reset clears the totals.
        /// </summary>
        public void ChangeMainGamePage()
        {
            // Must run before AllRunnerReset, which empties the on-field list.
            for (int i = 0; i < this.m_listRunnerRunning.Count; i++)
            {
                this.m_listRunnerRunning[i].NextRoundResetRunner();
            }
            Game59Main.instance.SetMainGameIsShow(true);
            this.m_bBonusPlay = false;
            this.SetSceneStep(eBonusStep.Non);
            this.BaseRunningSceneReset();
            this.EndSceneReset();
            this.OutSceneReset();
            this.AllRunnerReset();
            this.Reset();
        }

        /// <summary>
        /// Acts only when a strike sequence was flagged as over. It then zeroes the count, turns
        /// off all strike lights and clears the flag.
        /// </summary>
        private void ClearStrikeLight()
        {
            if (this.m_bClearStrikePic)
            {
                this.m_iStrikeTimes = 0;
                this.SetStrikeLight(this.m_iStrikeTimes);
                this.m_bClearStrikePic = false;
            }
        }

        public void EndSceneReset()
        {
            // Hides the firework's parent object, which FireworkIsPlay(true) activates.
            this.m_firework.transform.parent.gameObject.SetActive(false);
        }

        public float GetbasebagRate(int index)
        {
            return Game59Main.instance.GetbasebagRate(index);
        }

        /// <summary>
        /// Sums the per-play win amounts into the bonus total. It runs on EndScene entry, so the
        /// end scene and the main-game credit both see the full sum; for example, plays of 30, 0
        /// and 4 give 34.
        /// </summary>
        private void GameEndScore()
        {
            this.m_iAllWinMoney = 0;
            for (int i = 0; i < this.m_fAllRoundWinMoney.Count; i++)
            {
                this.m_iAllWinMoney += this.m_fAllRoundWinMoney[i];
            }
        }

        /// <summary>
        /// Starting activates the parent object before playing. Stopping leaves it active, and
        /// EndSceneReset hides it.
        /// </summary>
        private void FireworkIsPlay(bool isPlay)
        {
            if (isPlay)
            {
                this.m_firework.transform.parent.gameObject.SetActive(isPlay);
                this.m_firework.Play();
            }
            else
            {
                this.m_firework.Stop();
            }
        }

        public int GetBonusAllWinMoney()
        {
            return this.m_iAllWinMoney;
        }

        public bool GetBonusIsPlay()
        {
            return this.m_bBonusPlay;
        }

        /// <summary>
        /// Shows the fourth title animation with its own sound. Passing false does nothing;
        /// base-running sub-step 4 hides the title.
        /// </summary>
        public void HomerunTitleAniIsPlay(bool isPlay)
        {
            if (isPlay)
            {
                AudioSource source = SoundManager.GetInstance.PlayOnce(0x2a);
                this.m_bounsModeAni[3].gameObject.SetActive(isPlay);
                this.m_bounsModeAni[3].Play();
            }
        }

        /// <summary>
        /// Initialises the number displays and text animations. It has to run before any of them is
        /// used.
        /// </summary>
        public void Init()
        {
            this.m_totalNumPicMgr.Init();
            this.m_strikeNumPicMgr.Init();
            this.m_yellowFrameAni.Init();
            this.m_changeTxt.Init();
            this.m_outTxt.Init();
            this.m_gameOverTxt.Init();
            this.m_rataTxt.Init();
            this.m_totalRataNumPicMgr.Init();
            this.m_strikeTxt.Init();
            this.m_numTxt.Init();
            this.m_gameRatePicMgr.Init();
        }

        /// <summary>
        /// Clears the out and strike counts, the change text and all out lights and their
        /// animations. It does not touch the strike lights.
        /// </summary>
        public void OutSceneReset()
        {
            this.m_iOutTimes = 0;
            this.m_iStrikeTimes = 0;
            this.m_changeTxt.Reset();
            this.SetOutLight(this.m_iOutTimes);
            for (int i = 0; i < this.m_outLightAni.Length; i++)
            {
                this.m_outLightAni[i].Reset();
            }
        }

        /// <summary>
        /// Clears the totals and the scripted offline index, and returns the round display to round
        /// 1 with a zero total.
        /// </summary>
        public void Reset()
        {
            this.m_iAllWinMoney = 0;
            this.test7Index = 0;
            this.m_iRoundTitleNum = 1;
            this.m_fAllTotalRateNum = 0f;
            this.m_fSingleTimeAllRunnerRate = 0f;
            this.SetRoundShow(this.m_iRoundTitleNum);
            this.m_totalNumPicMgr.SetFloatNum(this.m_fAllTotalRateNum, false);
        }

        public void ResetBasebagRateAni()
        {
            for (int i = 0; i < this.m_basebagRateAni.Length; i++)
            {
                this.m_basebagRateAni[i].Reset();
            }
        }

        /// <summary>
        /// Showing makes the round scene fully visible. Hiding first makes the mask fully opaque at
        /// depth 0 with a fade duration of 30, then fades the round scene out over a duration of
        /// 10.
        /// </summary>
        private void RoundSceneAlphaMgrIsShow(bool isShow)
        {
            if (isShow)
            {
                this.m_roundSceneAlphaMgr.SetAlpha(1f);
            }
            else
            {
                this.m_roundSceneAlphaMgr.SetAlphaDuration(10f);
                this.m_maskAlphaMgr.SetAlphaDuration(30f);
                this.m_maskAlphaMgr.SetDepth(0);
                this.m_maskAlphaMgr.SetAlpha(1f);
                this.m_roundSceneAlphaMgr.FadeOutPlay(null);
            }
        }

        public void SetBonusMode(eRoundMode bonusMode)
        {
            this.m_currentBonusMode = bonusMode;
        }

        /// <summary>
        /// Records whether the home-base light is on and switches the sprite to the base name with
        /// "0" or "1" appended.
        /// </summary>
        private void SetHomeBaseState(bool isLight)
        {
            this.m_bhomeBase = isLight;
            if (!isLight)
            {
                this.m_homeBaseState.spriteName = this.m_sHomeBaseStateSpriteName + "0";
            }
            else
            {
                this.m_homeBaseState.spriteName = this.m_sHomeBaseStateSpriteName + "1";
            }
        }

        /// <summary>
        /// Chooses the animator level values for the next main-scene animation and starts it. Level
        /// 3 is random from 1 to 3, and levels 4 and 5 depend on the mode; Out and Strike plays
        /// also raise their counters here. Values are passed minus one, so a level 5 of 0, as
        /// strikes use, gives -1.
        /// </summary>
        private void SetMainSceneMode()
        {
            this.m_iLevel3Index = 0;
            this.m_iLevel4Index = 0;
            this.m_iLevel5Index = 0;
            this.m_iLevel3Index = this.m_aryScene3[UnityEngine.Random.Range(0, this.m_aryScene3.Length)];
            // In offline mode with game type 7, a fixed script replaces the random picks for
            // levels and scene name.
            if ((this.m_gameMain.m_gameControlMgr.offlineMode && (this.m_gameMain.GetGameType() == 7)))
            {
                this.SetTest7();
            }
            else
            {
                switch (this.m_currentBonusMode)
                {
                    case eRoundMode.Single:
                    case eRoundMode.Double:
                    case eRoundMode.Triple:
                        // Hits draw index 0 or 1. Index 0 (value 1) takes level 5 from the first
                        // success pool, and index 1 (value 2) takes it from the upper half of the
                        // second pool.
                        this.scene4SuccessMode = UnityEngine.Random.Range(0, this.m_aryScene4Success.Length);
                        this.m_iLevel4Index = this.m_aryScene4Success[this.scene4SuccessMode];
                        if (this.scene4SuccessMode != 0)
                        {
                            if (this.scene4SuccessMode == 1)
                            {
                                this.m_iLevel5Index = this.m_aryScene5Success2[UnityEngine.Random.Range(3, this.m_aryScene5Success2.Length)];
                            }
                            break;
                        }
                        this.m_iLevel5Index = this.m_aryScene5Success1[UnityEngine.Random.Range(0, this.m_aryScene5Success1.Length)];
                        break;

                    case eRoundMode.ＨomeRun:
                        // A home run always uses level-4 value 2 and the first three entries of
                        // the second success pool.
                        this.scene4SuccessMode = 1;
                        this.m_iLevel4Index = this.m_aryScene4Success[this.scene4SuccessMode];
                        this.m_iLevel5Index = this.m_aryScene5Success2[UnityEngine.Random.Range(0, 3)];
                        break;

                    case eRoundMode.Out:
                        this.m_iOutTimes++;
                        // Out plays draw from the same two-entry range, so level 4 is 1 or 2 and
                        // level 5 comes from the matching failed pool.
                        this.scene4FailedMode = UnityEngine.Random.Range(0, this.m_aryScene4Success.Length);
                        if ((this.scene4FailedMode == 0) || (this.scene4FailedMode == 1))
                        {
                            this.m_iLevel4Index = this.m_aryScene4Success[this.scene4FailedMode];
                        }
                        if (this.scene4FailedMode != 0)
                        {
                            if (this.scene4FailedMode == 1)
                            {
                                this.m_iLevel5Index = this.m_aryScene5Failed2[UnityEngine.Random.Range(0, this.m_aryScene5Failed2.Length)];
                            }
                            break;
                        }
                        this.m_iLevel5Index = this.m_aryScene5Failed1[UnityEngine.Random.Range(0, this.m_aryScene5Failed1.Length)];
                        break;

                    case eRoundMode.Strike:
                        this.m_iStrikeTimes++;
                        // Strikes use level-4 values 3 to 5 directly and no level 5.
                        this.scene4FailedMode = UnityEngine.Random.Range(3, 6);
                        this.m_iLevel4Index = this.scene4FailedMode;
                        this.m_iLevel5Index = 0;
                        break;
                }
            }
            // Starts the chosen main-scene state by name. BonusGameUpdate then waits for BG_End.
            this.m_bonusSceneAni.Play(this.m_sLevel1Name);
            this.m_bonusSceneAni.SetInteger(this.m_iSceneLevel3, this.m_iLevel3Index - 1);
            this.m_bonusSceneAni.SetInteger(this.m_iSceneLevel4, this.m_iLevel4Index - 1);
            this.m_bonusSceneAni.SetInteger(this.m_iSceneLevel5, this.m_iLevel5Index - 1);
        }

        /// <summary>
        /// Puts one more runner on the field. It comes from the pool if there is one; otherwise a
        /// new one is instantiated under the base-running scene and named by the total runner
        /// count, e.g. "runner2" when two already exist. Then all on-field runners are activated,
        /// and only the new last one plays its appear animation.
        /// </summary>
        public void SetNewRunner()
        {
            if (this.m_listAllRunner.Count == 0)
            {
                GameObject runner = NGUITools.AddChild(this.m_baseRunningSceneAlphaMgr.gameObject, this.m_runnerPrefab);
                runner.name = "runner" + (this.m_listRunnerRunning.Count + this.m_listAllRunner.Count);
                this.m_listRunnerRunning.Add(runner.GetComponent<RunnerAni>());
                this.m_listRunnerRunning[this.m_listRunnerRunning.Count - 1].Init(base.gameObject);
            }
            else
            {
                this.m_listRunnerRunning.Add(this.m_listAllRunner[0]);
                this.m_listAllRunner.RemoveAt(0);
            }
            for (int i = 0; i < this.m_listRunnerRunning.Count; i++)
            {
                this.m_listRunnerRunning[i].gameObject.SetActive(true);
                if (i == (this.m_listRunnerRunning.Count - 1))
                {
                    this.m_listRunnerRunning[i].RunnerAppear(true);
                }
                else
                {
                    this.m_listRunnerRunning[i].RunnerAppear(false);
                }
            }
        }

        /// <summary>
        /// A positive count plays only the light at that 1-based position and leaves the earlier
        /// ones as they are. Zero resets all lights.
        /// </summary>
        private void SetOutLight(int lightNum)
        {
            if (lightNum > 0)
            {
                this.m_outDataLight[lightNum - 1].Play();
            }
            else
            {
                for (int i = 0; i < this.m_outDataLight.Length; i++)
                {
                    this.m_outDataLight[i].Reset();
                }
            }
        }

        public void SetRoundNumPicMgr()
        {
        }

        /// <summary>
        /// Maps the round number to a name index: rounds 1 to 4 give 0 to 3, and round 5 and later
        /// give 4. Round 3, for example, uses sprites ending in 2 and m_gameRate[2].
        /// </summary>
        private void SetRoundShow(int roundNum)
        {
            if (roundNum >= 5)
            {
                this.m_iGameNameIndex = 4;
            }
            else
            {
                this.m_iGameNameIndex = roundNum - 1;
            }
            this.m_gameNameB.spriteName = this.m_sGameNameSpriteNameB + this.m_iGameNameIndex;
            this.m_gameNameS.spriteName = this.m_sGameNameSpriteNameS + this.m_iGameNameIndex;
            this.m_gameRatePicMgr.SetNum(this.m_gameMain.m_gameRate[this.m_iGameNameIndex], false);
        }

        /// <summary>
        /// index is 1-based.
        /// </summary>
        private void SetRunnerPic(int index)
        {
            this.m_runnerPic[index - 1].alpha = 1f;
        }

        private void SetRunnerPicReset()
        {
            for (int i = 0; i < this.m_runnerPic.Length; i++)
            {
                this.m_runnerPic[i].alpha = 0f;
            }
        }

        /// <summary>
        /// Switches stage, zeroes m_iTick and runs the entry setup for the new stage. Non needs no
        /// setup.
        /// </summary>
        public void SetSceneStep(eBonusStep step)
        {
            this.m_bonusStep = step;
            this.m_iTick = 0;
            switch (step)
            {
                case eBonusStep.RoundScene:
                    // Each round opens with one of the first two main-scene names.
                    this.m_sLevel1Name = this.m_aryScene1[UnityEngine.Random.Range(0, 2)];
                    // Later rounds return runners to the pool and update the name display. The
                    // first round instead shows the round title and fades in the bonus data panel.
                    if (this.m_iRoundTitleNum != 1)
                    {
                        this.AllRunnerReset();
                        this.SetRoundShow(this.m_iRoundTitleNum);
                        this.m_iRoundSceneStep = 0;
                    }
                    else
                    {
                        this.m_iRoundSceneStep = 0;
                        this.RoundSceneAlphaMgrIsShow(true);
                        this.m_bonusDataAlphaMgr.SetAlphaDuration(20f);
                        this.m_bonusDataAlphaMgr.FadeInPlay(null);
                    }
                    // Every round starts with cleared rates, base pictures, home-base light, outs
                    // and strikes, and with a freshly fetched mode.
                    this.m_fSingleRoundRate.Clear();
                    this.SetRunnerPicReset();
                    this.SetHomeBaseState(false);
                    Game59Main.instance.SetCurrentBonusgameMission();
                    this.SetBonusMode(Game59Main.instance.GeteNextBonusMode());
                    this.m_iOutTimes = 0;
                    this.SetOutLight(this.m_iOutTimes);
                    this.m_iStrikeTimes = 0;
                    this.SetStrikeLight(this.m_iStrikeTimes);
                    break;

                case eBonusStep.MainScene:
                    this.m_mainSceneAlphaMgr.SetAlpha(1f);
                    this.m_maskAlphaMgr.SetAlpha(0f);
                    this.m_bonusSceneAni.gameObject.SetActive(true);
                    // SetMainSceneMode reads the mode and m_sLevel1Name that were set before the
                    // switch to this stage.
                    this.SetMainSceneMode();
                    break;

                case eBonusStep.BaseRunningScene:
                    // Zeroes the per-play rate before the runners start scoring.
                    this.m_fSingleTimeAllRunnerRate = 0f;
                    this.m_iBaseRunningSceneStep = 0;
                    this.m_baseRunningSceneAlphaMgr.SetAlpha(1f);
                    this.m_spaceAlphaMgr.FadeInPlay(null);
                    this.m_mainSceneAlphaMgr.SetAlpha(0f);
                    this.m_bonusSceneAni.gameObject.SetActive(false);
                    // The added runner becomes the last entry, which the base-running sub-steps
                    // wait on.
                    this.SetNewRunner();
                    break;

                case eBonusStep.OutPage:
                    {
                        this.m_iOutSceneStep = 0;
                        AudioSource source = SoundManager.GetInstance.PlayOnce(0x22);
                        // Normally shows the out page over the main scene. After a third strike
                        // the page is entered from the strike page instead: the out is counted
                        // here, the mode becomes Out and the strikes are cleared.
                        if (this.m_iStrikeTimes != 3)
                        {
                            this.m_outSceneAlphaMgr.SetAlpha(1f);
                            this.m_outPageAlphaMgr.SetAlpha(1f);
                            this.m_strikePageAlphaMgr.SetAlpha(0f);
                            this.m_mainSceneAlphaMgr.SetAlpha(0f);
                            this.m_bonusSceneAni.gameObject.SetActive(false);
                        }
                        else
                        {
                            this.m_iOutTimes++;
                            this.SetBonusMode(eRoundMode.Out);
                            this.m_iStrikeTimes = 0;
                            this.SetStrikeLight(this.m_iStrikeTimes);
                            this.m_outPageAlphaMgr.SetAlpha(1f);
                        }
                        break;
                    }
                case eBonusStep.StrikePage:
                    this.m_iStrikePageStep = 0;
                    this.m_strikeTxt.Reset();
                    this.m_numTxt.Reset();
                    this.m_outSceneAlphaMgr.SetAlpha(1f);
                    this.m_outPageAlphaMgr.SetAlpha(0f);
                    this.m_strikePageAlphaMgr.SetAlpha(1f);
                    this.m_mainSceneAlphaMgr.SetAlpha(0f);
                    this.m_bonusSceneAni.gameObject.SetActive(false);
                    break;

                case eBonusStep.EndScene:
                    // Sums the winnings before anything reads GetBonusAllWinMoney.
                    this.GameEndScore();
                    this.m_maskAlphaMgr.SetAlpha(0f);
                    this.FireworkIsPlay(true);
                    this.m_iEndSceneStep = 0;
                    break;
            }
        }

        /// <summary>
        /// Rounds up the play's win: rate times total bet times the round's game rate. For example,
        /// 1.25 × 3 × 1 = 3.75 gives 4, and a play with no score adds 0.
        /// </summary>
        public void SetSingleRunWinMoney()
        {
            this.m_fAllRoundWinMoney.Add((int)Math.Ceiling((this.m_fSingleTimeAllRunnerRate * Game59Main.instance.GetTotalBetValue()) * this.m_gameMain.m_gameRate[this.m_iGameNameIndex]));
        }

        private void SetStrikeLight(int lightNum)
        {
            if (lightNum > 0)
            {
                this.m_strikeDataLight[lightNum - 1].Play();
            }
            else
            {
                for (int i = 0; i < this.m_strikeDataLight.Length; i++)
                {
                    this.m_strikeDataLight[i].Reset();
                }
            }
        }

        /// <summary>
        /// Offline script for game type 7. Each call applies the next of 27 fixed setups, indexes 0
        /// to 26, and advances the index; some setups also count an out or a strike. Past the last
        /// setup no case matches, so level 3 keeps its random value, levels 4 and 5 stay at 0 and
        /// the previous scene name is reused. Reset returns the script to its start.
        /// </summary>
        private void SetTest7()
        {
            switch (this.test7Index)
            {
                case 0:
                    this.m_sLevel1Name = this.m_aryScene1[0];
                    this.m_iLevel3Index = 1;
                    this.m_iLevel4Index = 1;
                    this.m_iLevel5Index = 1;
                    break;

                case 1:
                    this.m_sLevel1Name = this.m_aryScene1[2];
                    this.m_iLevel3Index = 2;
                    this.m_iLevel4Index = 1;
                    this.m_iLevel5Index = 2;
                    this.m_iOutTimes++;
                    break;

                case 2:
                    this.m_sLevel1Name = this.m_aryScene1[3];
                    this.m_iLevel3Index = 3;
                    this.m_iLevel4Index = 1;
                    this.m_iLevel5Index = 3;
                    break;

                case 3:
                    this.m_sLevel1Name = this.m_aryScene1[2];
                    this.m_iLevel3Index = 1;
                    this.m_iLevel4Index = 1;
                    this.m_iLevel5Index = 4;
                    this.m_iOutTimes++;
                    break;

                case 4:
                    this.m_sLevel1Name = this.m_aryScene1[3];
                    this.m_iLevel3Index = 2;
                    this.m_iLevel4Index = 1;
                    this.m_iLevel5Index = 5;
                    break;

                case 5:
                    this.m_sLevel1Name = this.m_aryScene1[2];
                    this.m_iLevel3Index = 3;
                    this.m_iLevel4Index = 1;
                    this.m_iLevel5Index = 6;
                    this.m_iOutTimes++;
                    break;

                case 6:
                    this.m_sLevel1Name = this.m_aryScene1[1];
                    this.m_iLevel3Index = 1;
                    this.m_iLevel4Index = 2;
                    this.m_iLevel5Index = 7;
                    break;

                case 7:
                    this.m_sLevel1Name = this.m_aryScene1[2];
                    this.m_iLevel3Index = 2;
                    this.m_iLevel4Index = 2;
                    this.m_iLevel5Index = 8;
                    break;

                case 8:
                    this.m_sLevel1Name = this.m_aryScene1[3];
                    this.m_iLevel3Index = 3;
                    this.m_iLevel4Index = 2;
                    this.m_iLevel5Index = 9;
                    break;

                case 9:
                    this.m_sLevel1Name = this.m_aryScene1[2];
                    this.m_iLevel3Index = 1;
                    this.m_iLevel4Index = 2;
                    this.m_iLevel5Index = 0x10;
                    this.m_iOutTimes++;
                    break;

                case 10:
                    this.m_sLevel1Name = this.m_aryScene1[3];
                    this.m_iLevel3Index = 2;
                    this.m_iLevel4Index = 2;
                    this.m_iLevel5Index = 0x11;
                    this.m_iOutTimes++;
                    break;

                case 11:
                    this.m_sLevel1Name = this.m_aryScene1[2];
                    this.m_iLevel3Index = 1;
                    this.m_iLevel4Index = 3;
                    this.m_iLevel5Index = 0;
                    this.m_iStrikeTimes++;
                    break;

                case 12:
                    this.m_sLevel1Name = this.m_aryScene1[3];
                    this.m_iLevel3Index = 2;
                    this.m_iLevel4Index = 4;
                    this.m_iLevel5Index = 0;
                    this.m_iStrikeTimes++;
                    break;

                case 13:
                    this.m_sLevel1Name = this.m_aryScene1[2];
                    this.m_iLevel3Index = 3;
                    this.m_iLevel4Index = 5;
                    this.m_iLevel5Index = 0;
                    this.m_iStrikeTimes++;
                    break;

                case 14:
                    this.m_sLevel1Name = this.m_aryScene1[0];
                    this.m_iLevel3Index = 1;
                    this.m_iLevel4Index = 2;
                    this.m_iLevel5Index = 10;
                    break;

                case 15:
                    this.m_sLevel1Name = this.m_aryScene1[2];
                    this.m_iLevel3Index = 2;
                    this.m_iLevel4Index = 2;
                    this.m_iLevel5Index = 11;
                    this.m_iOutTimes++;
                    break;

                case 0x10:
                    this.m_sLevel1Name = this.m_aryScene1[3];
                    this.m_iLevel3Index = 3;
                    this.m_iLevel4Index = 2;
                    this.m_iLevel5Index = 12;
                    break;

                case 0x11:
                    this.m_sLevel1Name = this.m_aryScene1[2];
                    this.m_iLevel3Index = 1;
                    this.m_iLevel4Index = 2;
                    this.m_iLevel5Index = 13;
                    this.m_iOutTimes++;
                    break;

                case 0x12:
                    this.m_sLevel1Name = this.m_aryScene1[3];
                    this.m_iLevel3Index = 2;
                    this.m_iLevel4Index = 2;
                    this.m_iLevel5Index = 14;
                    break;

                case 0x13:
                    this.m_sLevel1Name = this.m_aryScene1[2];
                    this.m_iLevel3Index = 3;
                    this.m_iLevel4Index = 2;
                    this.m_iLevel5Index = 15;
                    this.m_iOutTimes++;
                    break;

                case 20:
                    this.m_sLevel1Name = this.m_aryScene1[1];
                    this.m_iLevel3Index = 1;
                    this.m_iLevel4Index = 2;
                    this.m_iLevel5Index = 0x12;
                    this.m_iOutTimes++;
                    break;

                case 0x15:
                    this.m_sLevel1Name = this.m_aryScene1[2];
                    this.m_iLevel3Index = 1;
                    this.m_iLevel4Index = 3;
                    this.m_iLevel5Index = 0;
                    this.m_iStrikeTimes++;
                    break;

                case 0x16:
                    this.m_sLevel1Name = this.m_aryScene1[3];
                    this.m_iLevel3Index = 2;
                    this.m_iLevel4Index = 4;
                    this.m_iLevel5Index = 0;
                    this.m_iStrikeTimes++;
                    break;

                case 0x17:
                    this.m_sLevel1Name = this.m_aryScene1[2];
                    this.m_iLevel3Index = 3;
                    this.m_iLevel4Index = 5;
                    this.m_iLevel5Index = 0;
                    this.m_iStrikeTimes++;
                    break;

                case 0x18:
                    this.m_sLevel1Name = this.m_aryScene1[3];
                    this.m_iLevel3Index = 1;
                    this.m_iLevel4Index = 3;
                    this.m_iLevel5Index = 0;
                    this.m_iStrikeTimes++;
                    break;

                case 0x19:
                    this.m_sLevel1Name = this.m_aryScene1[2];
                    this.m_iLevel3Index = 2;
                    this.m_iLevel4Index = 4;
                    this.m_iLevel5Index = 0;
                    this.m_iStrikeTimes++;
                    break;

                case 0x1a:
                    this.m_sLevel1Name = this.m_aryScene1[3];
                    this.m_iLevel3Index = 3;
                    this.m_iLevel4Index = 5;
                    this.m_iLevel5Index = 0;
                    this.m_iStrikeTimes++;
                    break;
            }
            this.test7Index++;
        }

        /// <summary>
        /// Sets the total rate to Num and redraws the total display from a reset state.
        /// </summary>
        public void SetTotalNumPicMgr(float Num)
        {
            this.m_totalNumPicMgr.Reset();
            this.m_fAllTotalRateNum = Num;
            this.m_totalNumPicMgr.SetFloatNum(this.m_fAllTotalRateNum, false);
        }

        /// <summary>
        /// Starting activates the effect's object first. Stopping leaves it active, and
        /// BaseRunningSceneReset hides it.
        /// </summary>
        public void TotalFireAniIsPlay(bool isPlay)
        {
            if (isPlay)
            {
                this.m_totalFireAni.gameObject.SetActive(isPlay);
                this.m_totalFireAni.Play();
            }
            else
            {
                this.m_totalFireAni.Stop();
            }
        }

        /// <summary>
        /// Records the play's unscaled rate for the round and shows the updated scaled total. It
        /// runs at base-running tick 10.
        /// </summary>
        public void TotalRunScore()
        {
            this.m_fSingleRoundRate.Add(this.m_fSingleTimeAllRunnerRate);
            this.m_totalNumPicMgr.SetFloatNum(this.m_fAllTotalRateNum, false);
        }

        public void YellowFrameAniStop()
        {
            this.m_yellowFrameAni.Stop();
        }

        /// <summary>
        /// Stages of the bonus. Non is the idle stage set when returning to the main game, and
        /// BonusGameUpdate has no case for it.
        /// </summary>
        public enum eBonusStep
        {
            Non,
            RoundScene,
            MainScene,
            BaseRunningScene,
            OutPage,
            StrikePage,
            EndScene
        }
    }
}
