/*
 * Runs the double-up side game as a frame-driven state machine. InitGame shows the game with the
 * score at stake. RecvServer takes the outcome of a double request, which fixes the result before
 * any colour is picked; the red or white pick only decides which colour is shown as passing.
 * Update then plays the win, big win or game-over animation through DoubleWinMgr and writes the
 * resulting score to GameControlMgr. It either loops back to the double-or-score choice or fades
 * out and calls GameMain.DoubleGameEnd. m_nStep and m_nTick are shared by every stage and cleared
 * on each stage change.
 */
using UnityEngine;

namespace Game64
{
    public class DoubleGameMgr : MonoBehaviour
    {
        /// <summary>
        /// eSelectRedOrWhite and eShowResult are entered only through the public DoStage calls;
        /// Update advances eInitDouble, eShowResult and eDoubleEnd on its own.
        /// </summary>
        public enum Stage
        {
            eIdle,
            eSelectDoubleOrScore,
            eInitDouble,
            eSelectRedOrWhite,
            eShowResult,
            eDoubleEnd
        }

        public SelectDoubleOrScoreMgr m_SelectDoubleOrScoreMgr;

        public SelectRedOrWhiteMgr m_SelectRedOrWhiteMgr;

        public DoubleWinMgr m_DoubleWinMgr;

        public FadeEffect m_fadeGame;      

        private Stage m_Stage = Stage.eSelectDoubleOrScore;
        /// <summary>
        /// True from InitGame until the first usable reply in RecvServer, which then plays the
        /// opening animation instead of the cover.
        /// </summary>
        private bool m_bInitDouble = false;
        private int m_nStep = 0;
        private int m_nTick = 0;

        /// <summary>
        /// Counts usable replies in the current game; a win on round 3 ends the game with the big
        /// win.
        /// </summary>
        private int m_nRound = 0;

        /// <summary>
        /// Outcome of the current round as given to RecvServer: true when doubled, false when lost.
        /// </summary>
        private bool m_bDoubleScore = false;

        private int m_nCurrentScore = 0;
        private int m_nTargetScore = 0;

        void Start()
        {
            // Button callbacks are wired once here; each handler checks the stage, so clicks in
            // other stages do nothing.
            m_SelectDoubleOrScoreMgr.m_OnClickBtnDouble = new EventDelegate(OnBtnDoubleClick);
            m_SelectDoubleOrScoreMgr.m_OnClickBtnScore = new EventDelegate(OnBtnScoreClick);

            m_SelectRedOrWhiteMgr.m_OnClickBtnRed = new EventDelegate(OnBtnRedClick);
            m_SelectRedOrWhiteMgr.m_OnClickBtnWhite = new EventDelegate(OnBtnWhiteClick);           

            Init();
        }

        public void Init()
        {
            Reset();
        }

        public void InitGame(int currentScore)
        {
            m_bInitDouble = true;

            // Shows the game at full alpha at once, while Reset hides it with alpha 0.
            m_fadeGame.reset(1f);

            m_nStep = 0;
            m_nTick = 0;
            m_nRound = 0;

            m_nCurrentScore = currentScore;

            m_SelectRedOrWhiteMgr.InitGame();
            m_SelectDoubleOrScoreMgr.InitGame();
            m_DoubleWinMgr.Reset();

            // Reset leaves m_Stage alone, so InitGame is what sets it; it stays idle until
            // RecvServer acts.
            m_Stage = Stage.eIdle;
        }

        public void Reset()
        {
            m_fadeGame.reset(0f);

            m_SelectRedOrWhiteMgr.InitGame();
            m_SelectDoubleOrScoreMgr.InitGame();
            m_DoubleWinMgr.Reset();

            m_nStep = 0;
            m_nTick = 0;
            m_nRound = 0;

            m_nCurrentScore = 0;
            m_nTargetScore = 0;

            m_bDoubleScore = false;
        }

        //Select result
        public void RecvServer(bool isSuccess, string msg)
        {   
            // Three cases. Success doubles the score, so 500 becomes 1000. Failure with an empty
            // message is a loss with target 0. Failure with a message ends the game without a
            // result round.
            bool bCanOperate = false;

            if (isSuccess)
            {   
                bCanOperate = true;
                m_bDoubleScore = true;
                m_nTargetScore = m_nCurrentScore * 2;
            }                
            else
            {
                m_bDoubleScore = false;
                if (string.IsNullOrEmpty(msg))
                {
                    bCanOperate = true;
                    m_nTargetScore = 0;
                }
                else
                    bCanOperate = false;
            }

            if (bCanOperate)
            {
                m_nRound++;

                m_SelectDoubleOrScoreMgr.SetEnable(false); //hide_bet_btn

                if (m_bInitDouble)
                {
                    // The first round plays the opening animation from Update; later rounds call
                    // PlayCover right away.
                    m_Stage = Stage.eInitDouble;
                    m_bInitDouble = false;
                    m_nStep = 0;
                    m_nTick = 0;
                }
                else
                {
                    m_SelectRedOrWhiteMgr.PlayCover();
                }
            }
            else
            {
                m_SelectDoubleOrScoreMgr.SetEnable(false);
                DoStageDoubleEnd();
            }
        }

        /// <summary>
        /// Stages are tested with separate ifs, so a stage set inside an earlier block runs in the
        /// same frame. DoStageDoubleEnd called from eShowResult therefore starts the fade-out in
        /// that very frame.
        /// </summary>
        void Update()
        {
            if (m_Stage == Stage.eInitDouble)
            {
                if (m_nStep == 0)
                {
                    m_nTick++;
                    // The start animation plays 20 frames after the reply; step 1 then idles until
                    // the next stage is set from outside.
                    if (m_nTick == 20)
                    {
                        m_SelectRedOrWhiteMgr.PlayStartDoubleGame();
                        m_nTick = 0;
                        m_nStep = 1;
                    }
                }
            }
            if (m_Stage == Stage.eShowResult)
            {
                if (m_bDoubleScore)
                {
                    // Third doubled round: the big win plays, then the game ends instead of
                    // offering another round. For example, 500 gives 1000, 2000, then 4000 on
                    // round 3.
                    if (m_nRound == 3)
                    {
                        if (m_nStep == 0)
                        {
                            m_nTick++;
                            if (m_nTick == 20)
                            {
                                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.DoublePrize2);
                                m_DoubleWinMgr.PlayYouWin(m_nCurrentScore, m_nTargetScore);
                                // The current score advances so the next round doubles from the
                                // new value.
                                m_nCurrentScore = m_nTargetScore;
                                m_nTick = 0;
                                m_nStep = 1;
                            }
                        }
                        // Steps use separate ifs too. PlayYouWin has just cleared the end flag, so
                        // this check cannot pass in the same frame as step 0.
                        if (m_nStep == 1)
                        {
                            if (m_DoubleWinMgr.IsYouWinEnd())
                            {
                                m_nTick = 0;
                                m_nStep = 2;
                                // The win is written to the game score only after the animation
                                // has finished.
                                GameRoot.instance.m_GameMain.m_GameControlMgr.scoreValue = m_nTargetScore;
                            }
                        }
                        if (m_nStep == 2)
                        {
                            m_nTick++;
                            // Waits 30 more frames, then resets the buttons and closes the game.
                            if (m_nTick == 30)
                            {
                                m_nTick = 0;
                                m_nStep = 0;
                                m_SelectRedOrWhiteMgr.ResetBtn();
                                DoStageDoubleEnd();
                            }
                        }
                    }
                    else
                    {
                        if (m_nStep == 0)
                        {
                            m_nTick++;
                            if (m_nTick == 20)
                            {
                                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.DoublePrize1);
                                m_DoubleWinMgr.PlayWin(m_nCurrentScore, m_nTargetScore);
                                m_nCurrentScore = m_nTargetScore;
                                m_nTick = 0;
                                m_nStep = 1;
                            }
                        }
                        if (m_nStep == 1)
                        {
                            if (m_DoubleWinMgr.IsWinEnd())
                            {
                                m_nTick = 0;
                                m_nStep = 2;
                                GameRoot.instance.m_GameMain.m_GameControlMgr.scoreValue = m_nTargetScore;
                            }
                        }
                        if (m_nStep == 2)
                        {
                            m_nTick++;
                            if (m_nTick == 30)
                            {
                                // After 30 frames the win display is cleared, the next round is
                                // set up and the player chooses again between double and score.
                                m_nTick = 0;
                                m_nStep = 0;
                                m_DoubleWinMgr.Reset();
                                m_SelectRedOrWhiteMgr.NextRound();
                                SoundMgr.m_Instance.PlayVoice(SoundMgr.m_Instance.doubleNext, false);
                                DoStageSelectDoubleOrScore();
                            }
                        }
                    }
                }
                else
                {
                    if (m_nStep == 0)
                    {
                        m_nTick++;
                        if (m_nTick == 20)
                        {   
                            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.DoubleOut);
                            SoundMgr.m_Instance.PlayVoice(SoundMgr.m_Instance.gameover, false);
                            m_DoubleWinMgr.PlayGameOver();
                            // The target is 0 after a loss, so the game score drops to 0 as the
                            // game-over animation starts.
                            GameRoot.instance.m_GameMain.m_GameControlMgr.scoreValue = m_nTargetScore;
                            m_nTick = 0;
                            m_nStep = 1;
                        }
                    }
                    if (m_nStep == 1)
                    {
                        if (m_DoubleWinMgr.IsGameOverEnd())
                        {
                            m_nTick = 0;
                            m_nStep = 0;
                            DoStageDoubleEnd();
                        }
                    }
                }
            }
            if (m_Stage == Stage.eDoubleEnd)
            {
                if (m_nStep == 0)
                {
                    m_nTick++;
                    // Tick 1 starts the fade; tick 11, ten frames later, hands control back to
                    // GameMain and goes idle.
                    if (m_nTick == 1)
                    {
                        SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.DoubleBoxGone);
                        m_fadeGame.fadeOut(10);
                    }                        
                    if (m_nTick == 11)
                    {
                        GameRoot.instance.m_GameMain.DoubleGameEnd();
                        m_nTick = 0;
                        m_nStep = 0;
                        m_Stage = Stage.eIdle;
                    }
                }
            }
        }

        public void DoStageSelectDoubleOrScore()
        {
            m_Stage = Stage.eSelectDoubleOrScore;
            m_nStep = 0;
            m_nTick = 0;
            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.DoubleBox);
            m_SelectDoubleOrScoreMgr.SetEnable(true);
        }

        public void DoStageSelectRedOrWhite()
        {
            m_Stage = Stage.eSelectRedOrWhite;
            m_nStep = 0;
            m_nTick = 0;
        }

        public void DoStageShowResult()
        {
            m_Stage = Stage.eShowResult;
            m_nStep = 0;
            m_nTick = 0;
        }

        public void DoStageDoubleEnd()
        {
            m_Stage = Stage.eDoubleEnd;
            m_nStep = 0;
            m_nTick = 0;
        }

        /// <summary>
        /// Tells the server the score is taken, using the same two-byte packet as a double request
        /// but with 0 in the second byte instead of 1. Nothing is sent offline.
        /// </summary>
        public void SendNoDouble()
        {
            if (GameRoot.instance.m_bOffline)
                return;

            int isDouble = 0;
            byte[] packet = new byte[] { 9, (byte)isDouble };
            GameNetworkMgr.Current.SendPacket(packet);
        }

        void OnBtnDoubleClick()
        {
            if (m_Stage == Stage.eSelectDoubleOrScore)
            {
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.DoubleBt);
                // Offline, the request goes to the test panel's RecvBetDouble instead of the
                // network.
                if (GameRoot.instance.m_bOffline)
                {
                    GameRoot.instance.m_TestPanel.RecvBetDouble(1);
                }
                else
                {
                    int isDouble = 1;
                    byte[] packet = new byte[] { 9, (byte)isDouble };
                    GameNetworkMgr.Current.SendPacket(packet);
                }
            }
        }

        /// <summary>
        /// Taking the score ends the game at once, without waiting for any reply.
        /// </summary>
        void OnBtnScoreClick()
        {
            if (m_Stage == Stage.eSelectDoubleOrScore)
            {
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.getBt);
                SendNoDouble();

                m_SelectDoubleOrScoreMgr.SetEnable(false);
                DoStageDoubleEnd();
            }
        }

        /// <summary>
        /// The pick decides only which colour is shown as passing; RecvServer has already fixed the
        /// outcome.
        /// </summary>
        void OnBtnRedClick()
        {
            if (m_Stage == Stage.eSelectRedOrWhite)
            {
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.colBt);
                SetSelectBtn(true);
                m_SelectRedOrWhiteMgr.PlayShake();
            }
        }

        void OnBtnWhiteClick()
        {
            if (m_Stage == Stage.eSelectRedOrWhite)
            {
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.colBt);
                SetSelectBtn(false);
                m_SelectRedOrWhiteMgr.PlayShake();
            }
        }
       
        /// <summary>
        /// Going by the comments below, passing true to SetReult marks red as passing. The pick is
        /// therefore shown as passing when m_bDoubleScore is true, and the other colour passes when
        /// it is false.
        /// </summary>
        public void SetSelectBtn(bool isRed)
        {   
            if (m_bDoubleScore)// selected same color
            {
                if (isRed)
                {
                    //Red PASS, White ERROR
                    m_SelectRedOrWhiteMgr.SetReult(true);
                }
                else
                {
                    // Select White PASS, Red ERROR
                    m_SelectRedOrWhiteMgr.SetReult(false);
                }
            }
            else // selected reverse color.
            {
                if (isRed)
                {
                    //Red ERROR, White PASS
                    m_SelectRedOrWhiteMgr.SetReult(false);
                }
                else
                {
                    // Select White ERROR, Red PASS
                    m_SelectRedOrWhiteMgr.SetReult(true);
                }
            }
        }
    }
}
