/*
 * Runs a bonus round as a frame-driven state machine in Update. m_iTimer counts frames inside the
 * current status: tick 1 usually starts an action on TableMgr, LEDmonitor or GirlScoreMgr, and
 * later ticks poll that component until it reports it is idle. Play loads the girls and scores;
 * each round spins the LED roulette, drops a girl into a randomly chosen table slot and banks her
 * pass and fail scores on the monitor. From the third round on, the player or an automatic pick
 * chooses between lifting and one more spin through onBonusSelect, and the caller answers with
 * SelectResult. The final total is counted down into onBonusScoreAdd before onBonusEnd fires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Galrimex
{
    public class Bonus2 : MonoBehaviour
    {
        public GameObject m_StartShow;
        public LEDmonitor m_LEDmonitor;
        public TableMgr m_TableMgr;
        public GirlScoreMgr m_GirlScoreMgr;
        public GameObject m_LiftUp;
        public GameObject m_OneMore;
        public GameObject m_Firework;
        /// <summary>
        /// Shared callback signature. onBonusSelect gets 0 when the lift button or a forced lift is
        /// chosen and 1 for one more. onBonusScoreAdd gets the amount just counted off the
        /// displayed score, and onBonusEnd gets -1.
        /// </summary>
        public delegate void VoidDelegate(int selection);
        public VoidDelegate onBonusScoreAdd;
        public VoidDelegate onBonusEnd;
        public VoidDelegate onBonusSelect;
        /// <summary>
        /// The order Update moves through differs from the declaration order. A round runs Start,
        /// Roll, RollResult, Down, Check, SetScore and then Roll, Select or Last. A lift runs
        /// Result, Wait, CheckResult, ShowResult, ShowScore, End and returns to NoAction.
        /// </summary>
        private enum enuBonus2Status
        {
            NoAction = 0,
            Start,
            Roll,
            RollResult,
            Down,
            Check,
            Select,
            SetScore,
            Wait,
            Result,
            Last,
            ShowResult,
            CheckResult,
            ShowScore,
            End
        }
        private enuBonus2Status m_Status = enuBonus2Status.NoAction;
        /// <summary>
        /// Gate for Roll and Wait. Play sets it so the opening spins go ahead at once, SendSelect
        /// clears it, and SelectResult sets it again when the caller's answer arrives.
        /// </summary>
        private bool m_IsGetResult = false;
        /// <summary>
        /// Set when the automatic pick starts cycling the button glow; the glow steps in Select run
        /// only while it is true.
        /// </summary>
        private bool m_bAutoSelect = false;
        private int m_iAutoSelectTick = 0;
        private List<int> m_Girls = new List<int>();
        private List<int> m_PassScores = new List<int>();
        private List<int> m_FailScores = new List<int>();
        /// <summary>
        /// Length of the choice window in frames. The automatic pick begins at frame 90 (150 - 60)
        /// and stops at frame 150 or 155.
        /// </summary>
        private readonly int m_iSelectTick = 150;
        /// <summary>
        /// Random order of the eight table slots 0-7 built in Play, one slot per round.
        /// </summary>
        private List<int> m_IndexList = new List<int>();
        private int i = 0;
        private int m_iRound = 0;
        private int m_iTimer = 0;
        /// <summary>
        /// Outcome passed to SelectResult. Any value above 0 counts as a win for the countdown, the
        /// table animation, the music and the score counter that is paid out.
        /// </summary>
        private int m_iResult = -1;
        /// <summary>
        /// Blocks further clicks and hover effects once a choice is made or the automatic pick has
        /// begun. SelectReset clears it again.
        /// </summary>
        private bool m_bClick = false;
        private float m_fVelocity = 0f;
        private float m_fSmoothTime = 0.15f;
        private float m_fGetScore = 0;
        private int m_iShowScore = 0;
        private int m_iTempScore = 0;
        /// <summary>
        /// Stays -1 while no automatic choice is made; otherwise it holds the 0 or 1 that Select
        /// sends 15 frames later.
        /// </summary>
        private int m_iAutoSelect = -1;
        /// <summary>
        /// Number of frames ShowScore waits before counting down. ShowResult sets it to 120 for a
        /// win and 60 otherwise.
        /// </summary>
        private int m_iEndDelayTick = 30;
        /// <summary>
        /// Keeps the start animation active but paused, so that Start can play it later. Both
        /// buttons share one click handler and one hover handler, and both start hidden.
        /// </summary>
        private void Awake()
        {
            m_StartShow.SetActive(true);
            m_StartShow.GetComponent<BonusAni>().Pause();
            m_GirlScoreMgr.onMoveEnd = ScoreMoveEnd;

            UIEventListener.Get(m_LiftUp).onClick = OnSelectClick;
            UIEventListener.Get(m_LiftUp).onHover = OnSelectHover;

            UIEventListener.Get(m_OneMore).onClick = OnSelectClick;
            UIEventListener.Get(m_OneMore).onHover = OnSelectHover;

            m_LiftUp.SetActive(false);
            m_OneMore.SetActive(false);

            m_fVelocity = 0f;
        }

        private void Update()
        {
            if (m_Status == enuBonus2Status.NoAction)
                return;

            //スタート演出チェック
            if (m_Status == enuBonus2Status.Start)
            {
                m_iTimer++;
                if (m_iTimer == 1)
                {
                    m_StartShow.GetComponent<BonusAni>().Play();
                    SoundMgr.m_Instance.PlaySound(19, 2);
                }
                else if (m_iTimer > 1)
                {
                    // The start animation counts as finished once its object is no longer active.
                    // Bonus2 itself only ever activates it.
                    if (m_StartShow.activeSelf == false)
                    {
                        m_Status = enuBonus2Status.Roll;
                        m_iTimer = 0;
                    }
                }
            }
            //ルーレット回し開始
            else if (m_Status == enuBonus2Status.Roll)
            {
                // In the first three rounds m_IsGetResult is still true from Play, so the spin
                // moves on to RollResult at tick 2. After a one-more choice it waits here until
                // SelectResult supplies the next girl.
                m_iTimer++;
                if (m_iTimer == 1)
                {
                    m_LEDmonitor.Spin();
                }
                else if (m_iTimer > 1)
                {
                    //結果が取得できるかチェック
                    if (m_IsGetResult)
                    {
                        m_Status = enuBonus2Status.RollResult;
                        m_iTimer = 0;
                    }
                }
            }
            //ルーレットの結果チェック
            else if (m_Status == enuBonus2Status.RollResult)
            {
                m_iTimer++;
                // The roulette spins for 30 frames before it is told which girl to stop on, so
                // m_Girls must already hold an entry for this round.
                if(m_iTimer == 30)
                {
                    m_LEDmonitor.Stop(m_Girls[m_iRound]);
                }
                else if(m_iTimer>30)
                {
                    //ルーレットストップしたかチェック
                    if (m_LEDmonitor.m_enuStatus == LEDmonitor.enuStatus.NoAction)
                    {
                        m_Status = enuBonus2Status.Down;
                        m_iTimer = 0;
                    }
                }
            }
            //女の子魔方陣へ降下
            else if (m_Status == enuBonus2Status.Down)
            {
                m_iTimer++;
                if (m_iTimer == 1)
                {
                    // The girl goes into this round's slot from the shuffled m_IndexList, and her
                    // pass score is staged at that same slot.
                    m_TableMgr.Add(m_Girls[m_iRound], m_IndexList[m_iRound]);
                    m_GirlScoreMgr.SetScore(m_PassScores[m_iRound], m_IndexList[m_iRound], m_Girls[m_iRound]);
                }
                else if (m_iTimer > 1)
                {
                    //降下チェック
                    if (m_TableMgr.m_Status == TableMgr.enuStatus.NoAction)
                    {
                        m_Status = enuBonus2Status.Check;
                        m_iTimer = 0;
                    }
                }
            }
            //得点の追加チェック
            else if (m_Status == enuBonus2Status.Check)
            {
                m_iTimer++;
                // Check does nothing after tick 1. The status changes only when GirlScoreMgr
                // finishes its animation and calls ScoreMoveEnd.
                if (m_iTimer == 1)
                {
                    m_GirlScoreMgr.Move();
                    m_TableMgr.Kiss(m_IndexList[m_iRound]);
                }
            }
            else if(m_Status == enuBonus2Status.SetScore)
            {
                m_iTimer++;
                if (m_iTimer == 1)
                {
                    // The shine starts after ScoreMoveEnd has added the round's scores. The round
                    // advances only once the monitor is back to NoAction.
                    m_LEDmonitor.LEDShine(5,2);
                }
                else if (m_iTimer > 1)
                {
                    if (m_LEDmonitor.m_enuStatus == LEDmonitor.enuStatus.NoAction)
                    {
                        // The count of finished rounds decides what comes next: 1 and 2 spin again
                        // without asking, 3 to 7 open the choice, and 8 forces a lift because all
                        // eight slots are filled. Example: after the third girl m_iRound becomes
                        // 3, so the buttons appear.
                        m_iRound++;
                        if (m_iRound < 3)
                        {
                            m_Status = enuBonus2Status.Roll;
                        }
                        else if(m_iRound>=3 && m_iRound < 8)
                        {
                            //選択状態へ
                            m_Status = enuBonus2Status.Select;

                            m_LiftUp.SetActive(true);
                            m_OneMore.SetActive(true);
                        }
                        else if(m_iRound == 8)
                        {
                            m_Status = enuBonus2Status.Last;
                        }

                        // Cleared so that the next Select starts its automatic pick from scratch.
                        m_bAutoSelect = false;
                        m_iTimer = 0;
                    }
                }
            }
            else if(m_Status == enuBonus2Status.Select)
            {
                m_iTimer++;

                //自動選択
                if(m_iAutoSelect < 0)
                {
                    // At frame 90 the automatic pick takes over: the hover glow is reset, clicks
                    // are blocked and the stopping frame is chosen. Random.Range(0, 100) returns
                    // 0-99, so 49 of the 100 values (51-99) stop at 150 and the other 51 stop at
                    // 155.
                    if (m_iTimer == m_iSelectTick - 60)
                    {
                        m_bAutoSelect = true;
                        OnSelectHover(m_LiftUp, false);
                        OnSelectHover(m_OneMore, false);
                        m_bClick = true;
                        m_iAutoSelectTick = (UnityEngine.Random.Range(0, 100) > 50) ? m_iSelectTick : (m_iSelectTick + 5);
                    }
                    else if (m_iTimer > m_iSelectTick - 60 && m_iTimer <= m_iAutoSelectTick && m_bAutoSelect && m_iTimer % 5 == 0)
                    {
                        if (m_iTimer % 2 == 0)
                        {
                            m_LiftUp.GetComponent<UISprite>().spriteName = m_LiftUp.name + "_glow";
                            m_OneMore.GetComponent<UISprite>().spriteName = m_OneMore.name + "_normal";
                            SoundMgr.m_Instance.PlaySound(15, 2);
                            // On the stopping frame, the button just lit is recorded as the choice
                            // and the timer restarts for the 15-frame pause.
                            if (m_iTimer == m_iAutoSelectTick)
                            {
                                m_iAutoSelect = 0;
                                m_iTimer = 0;
                            }
                        }
                        else
                        {
                            m_OneMore.GetComponent<UISprite>().spriteName = m_OneMore.name + "_glow";
                            m_LiftUp.GetComponent<UISprite>().spriteName = m_LiftUp.name + "_normal";
                            SoundMgr.m_Instance.PlaySound(15, 2);
                            if (m_iTimer == m_iAutoSelectTick)
                            {
                                m_iAutoSelect = 1;
                                m_iTimer = 0;
                            }
                        }
                    }
                }
                else
                {
                    // Sends the automatic choice 15 frames after it was made, so the final glow
                    // stays visible in the meantime.
                    if(m_iTimer == 15)
                        SendSelect(m_iAutoSelect);
                }
            }
            else if(m_Status == enuBonus2Status.Last)
            {
                m_iTimer++;
                if(m_iTimer == 1)
                {
                    // After the eighth girl no choice is offered, and a lift is sent as selection
                    // 0.
                    SendSelect(0);
                }
            }
            else if(m_Status == enuBonus2Status.Result)
            {
                m_iTimer++;
                if(m_iTimer == 1)
                {
                    SoundMgr.m_Instance.PlaySound(17, 2);
                    // The lift starts once SendSelect has passed 0. It counts as finished when
                    // TableMgr returns to NoAction.
                    m_TableMgr.Lift();
                }
                else if(m_iTimer>1)
                {
                    //リフト終了まち
                    if (m_TableMgr.m_Status == TableMgr.enuStatus.NoAction)
                    {
                        SoundMgr.m_Instance.PlaySound(18, 2);
                        m_Status = enuBonus2Status.Wait;
                        m_iTimer = 0;
                    }
                }

            }
            else if (m_Status == enuBonus2Status.Wait)
            {
                // Consumes the flag set by SelectResult. The m_iResult value it delivered drives
                // CountDown and ShowResult.
                if (m_IsGetResult)
                {
                    m_Status = enuBonus2Status.CheckResult;
                    m_iTimer = 0;
                    m_IsGetResult = false;
                }
            }
            //ルーレットの結果チェック
            else if (m_Status == enuBonus2Status.CheckResult)
            {
                m_iTimer++;
                if (m_iTimer == 1)
                {
                    // CountDown receives the win flag. The wait ends when the monitor reaches its
                    // Result status.
                    m_LEDmonitor.CountDown( m_iResult > 0);
                    
                }
                else if (m_iTimer > 1)
                {
                    //ルーレットストップしたかチェック
                    if (m_LEDmonitor.m_enuStatus == LEDmonitor.enuStatus.Result)
                    {
                        m_Status = enuBonus2Status.ShowResult;
                        m_iTimer = 0;
                    }
                }
            }
            else if (m_Status == enuBonus2Status.ShowResult)
            {
                m_iTimer++;
                if (m_iTimer == 1)
                {
                    // A win shows the firework and holds the score for 120 frames before counting;
                    // a loss holds it for 60.
                    if (m_iResult > 0)
                    {
                        m_TableMgr.Win();
                        m_Firework.SetActive(true);
                        m_iEndDelayTick = 120;
                    }
                    else
                    {
                        m_TableMgr.Fail();
                        m_iEndDelayTick = 60;
                    }
                    SoundMgr.m_Instance.StopMusic(10);
                    SoundMgr.m_Instance.PlayMusic((m_iResult > 0) ? 21 : 5, 11, 2);
                    // The payout is the total the monitor collected through AddPassScore or
                    // AddFailScore, picked by the result.
                    m_fGetScore = (m_iResult > 0) ? m_LEDmonitor.m_iPassScore : m_LEDmonitor.m_iFailScore;
                    m_iShowScore = (int)m_fGetScore;
                    BonusScore.m_Instance.SetNum(m_iShowScore);

                    m_Status = enuBonus2Status.ShowScore;
                    m_iTimer = 0;
                                
                }
            }
            else if (m_Status == enuBonus2Status.ShowScore)
            {
                m_iTimer++;
                // After the delay the score is eased toward 0 each frame. The rounded-up value is
                // shown on BonusScore and on the matching monitor counter, and only the drop since
                // the previous frame is reported. Example: a shown value of 100 falling to 93
                // reports 7.
                if (m_iTimer > m_iEndDelayTick)
                {
                    m_iTempScore = m_iShowScore;
                    // SmoothDamp reads Time.deltaTime and keeps its speed in m_fVelocity between
                    // frames, so the count falls quickly at first and slows near 0.
                    m_fGetScore = Mathf.SmoothDamp(m_fGetScore, 0, ref m_fVelocity, m_fSmoothTime);
                    m_iShowScore = Mathf.CeilToInt(m_fGetScore);
                    BonusScore.m_Instance.SetNum(m_iShowScore);
                    if (m_iResult > 0)
                    {
                        m_LEDmonitor.m_PassScore.SetNum(m_iShowScore);
                    }
                    else
                    {
                        m_LEDmonitor.m_FailScore.SetNum(m_iShowScore);
                    }
                    if (m_iTempScore > m_iShowScore && onBonusScoreAdd != null)
                    {
                        onBonusScoreAdd(m_iTempScore - m_iShowScore);
                    }
                    // SmoothDamp only approaches 0 gradually, so the countdown stops once the
                    // shown value drops below 5 and End pays out the rest. A score that starts
                    // below 5 goes straight to End on the first frame after the delay.
                    if (m_iShowScore < 5)
                    {
                        BonusScore.m_Instance.Clear();
                        m_Status = enuBonus2Status.End;
                        m_iTimer = 0;
                    }
                }
            }
            else if (m_Status == enuBonus2Status.End)
            {
                m_iTimer++;
                if(m_iTimer == 1)
                {
                    // Reports whatever is left after the countdown and sets both displays to 0. If
                    // the shown value is already 0, nothing is reported.
                    m_iTempScore = m_iShowScore;
                    m_iShowScore = 0;
                    BonusScore.m_Instance.Clear();
                    if (m_iResult > 0)
                    {
                        m_LEDmonitor.m_PassScore.SetNum(m_iShowScore);
                    }
                    else
                    {
                        m_LEDmonitor.m_FailScore.SetNum(m_iShowScore);
                    }
                    if (m_iTempScore > m_iShowScore && onBonusScoreAdd != null)
                    {
                        onBonusScoreAdd(m_iTempScore - m_iShowScore);
                    }
                    if (onBonusEnd != null)
                    {
                        onBonusEnd(-1);
                    }

                    m_Status = enuBonus2Status.NoAction;
                    m_iTimer = 0;
                }
            }
        }
        /// <summary>
        /// Called by GirlScoreMgr when its score animation ends. The score argument is not used;
        /// instead the round's fail and pass values are read from the lists and added to the
        /// monitor totals that ShowResult later pays out.
        /// </summary>
        private void ScoreMoveEnd(int score)
        {
            m_Status = enuBonus2Status.SetScore;
            m_iTimer = 0;
            m_LEDmonitor.AddFailScore(m_FailScores[m_iRound]);
            m_LEDmonitor.AddPassScore(m_PassScores[m_iRound]);

        }

        /// <summary>
        /// Rounds 0-2 spin without a choice, so girl needs at least three entries. pass and fail
        /// need at least as many entries as girl, or the indexing here or in RollResult throws.
        /// </summary>
        public void Play(int[] girl,int[] pass,int[] fail)
        {
            m_Girls.Clear();
            m_PassScores.Clear();
            m_FailScores.Clear();
            m_IndexList.Clear();

            for (i = 0; i < girl.Length; i++)
            {
                m_Girls.Add(girl[i]);
                m_PassScores.Add(pass[i]);
                m_FailScores.Add(fail[i]);
            }

            // Each pass picks a random remaining slot and removes it, which yields a random order
            // of all eight slots. Example: if 5 is picked first, the next pick comes from
            // [0,1,2,3,4,6,7]. When the list is empty, Random.Range(0, 0) returns 0 and the loop
            // ends.
            List<int> temp = new List<int>() { 0, 1, 2, 3, 4, 5, 6, 7 };

            int index = UnityEngine.Random.Range(0, temp.Count);

            while (temp.Count > 0)
            {
                m_IndexList.Add(temp[index]);

                temp.Remove(temp[index]);
                index = UnityEngine.Random.Range(0, temp.Count);
            }

            m_Status = enuBonus2Status.Start;
            m_iTimer = 0;
            m_iRound = 0;
            // Set so that the first spin does not wait for SelectResult.
            m_IsGetResult = true;
        }

        /// <summary>
        /// Only the first click per choice counts. The button named select_onemore sends 1, and any
        /// other button sends 0.
        /// </summary>
        private void OnSelectClick(GameObject obj)
        {
            if (m_bClick)
                return;

            m_bClick = true;

            SendSelect((obj.name == "select_onemore") ? 1 : 0);

        }
        /// <summary>
        /// Ignored once a choice is locked, so the automatic glow cycle and the final pick stay
        /// visible. Otherwise it switches the sprite between its _glow and _normal names.
        /// </summary>
        private void OnSelectHover(GameObject obj, bool hover)
        {

            if (m_bClick)
                return;

            var sprite = obj.GetComponent<UISprite>();

            sprite.spriteName = obj.name + "_" + ((hover) ? "glow" : "normal");
            SoundMgr.m_Instance.PlaySound(15, 2);
        }

        /// <summary>
        /// Clears m_IsGetResult so that Roll and Wait both block until the caller responds with
        /// SelectResult. Selection 0 leads to the lift sequence and any other value to another
        /// spin; the buttons are then hidden and the click lock is lifted.
        /// </summary>
        private void SendSelect(int selection)
        {
            m_iTimer = 0;
            m_IsGetResult = false;
            SoundMgr.m_Instance.PlaySound(20, 2);
            //onSelect
            if (onBonusSelect != null)
            {
                onBonusSelect(selection);
            }
            if (selection == 0)
            {
                SoundMgr.m_Instance.PlaySound(16, 2);
                m_Status = enuBonus2Status.Result;
            }
            else
            {
                m_Status = enuBonus2Status.Roll;

            }

            SelectReset();
        }
        /// <summary>
        /// The caller's answer to onBonusSelect. For one more, a girl value of 0 or above appends
        /// the next round's girl and scores, which RollResult, Down and ScoreMoveEnd read by
        /// m_iRound. The default -1 appends nothing, as for a lift.
        /// </summary>
        public void SelectResult(int result, int girl = -1, int passscore = -1, int failscore = -1)
        {
            m_iResult = result;
            if (girl >= 0)
            {
                m_Girls.Add(girl);
                m_PassScores.Add(passscore);
                m_FailScores.Add(failscore);
            }
            m_IsGetResult = true;
        }
        /// <summary>
        /// Restores both buttons to their normal sprite, hides them, and re-arms clicking and the
        /// automatic pick.
        /// </summary>
        private void SelectReset()
        {
            m_OneMore.GetComponent<UISprite>().spriteName = m_OneMore.name + "_normal";
            m_LiftUp.GetComponent<UISprite>().spriteName = m_LiftUp.name+ "_normal";
            m_LiftUp.SetActive(false);
            m_OneMore.SetActive(false);
            m_bClick = false;
            m_iAutoSelect = -1;
        }
        
        //リセット
        public void Reset()
        {
            // Returns to idle with the start animation active but paused, ready for the next Play,
            // which rebuilds the lists.
            SelectReset();

            m_TableMgr.Reset();
            m_LEDmonitor.Reset();
            BonusScore.m_Instance.Clear();
            m_Firework.SetActive(false);
            m_Status = enuBonus2Status.NoAction;
            m_iTimer = 0;
            m_iRound = 0;
            m_StartShow.SetActive(true);
            m_StartShow.GetComponent<BonusAni>().Pause();
        }
    }
}
