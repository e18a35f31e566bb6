/*
 * Runs one game round as a frame-driven state machine. A play request takes the bet and spins the
 * bar, and the board data arrives through RxData or, in test mode, through sendTestGame. Both the
 * data and the bar's start signal must be present before the bar is told where to stop. Update
 * ticks every animation component each frame, then advances the current step by counting frames in
 * m_iTick, which setGameStep zeroes. After the bar stops, the Score, FillEmpty and LuckyWheel
 * steps repeat, with the mission list's Remove calls made between passes, until OverGame shows the
 * total; OnScoreEnd then syncs the balance, records history and reopens the controls.
 */
using System;
using System.Collections.Generic;
using Public;
using UnityEngine;

namespace Selmenex
{
    public class Game80Main : MonoBehaviour
    {
        public UIAtlas m_Game80Atlas;

        public CBarMachine m_Bar = null;

        public CWinShowMgr m_youWon = null;

        /// <summary>
        /// Assigned in Awake from child paths rather than from the inspector.
        /// </summary>
        [HideInInspector]
        public CIconAni m_IconAni = null;

        [HideInInspector]
        public CFreeGame m_FreeGame = null;

        public CDeck m_Deck = null;

        public CComboScore m_ComboScore = null;

        public CParticleEffect m_ParticleEffect = null;

        public LuckyWheel m_LuckyWheel = null;

        [HideInInspector]
        public CMsgMgr m_MsgMgr = null;

        [HideInInspector]
        public CBgAlpha m_BgAlpha = null;
        
        [HideInInspector]
        public CLine m_Line = null;

        public Camera m_3DCamera;

        public RenderTexture m_3DRednerTexture;

        /// <summary>
        /// Set to true when a spin starts and back to false in OnScoreEnd.
        /// </summary>
        public bool bPlay = false;

        private CNg_bar m_ng_bar = null;

        private UIWidget m_SceneLight = null;

        /// <summary>
        /// Holds the win of the current scoring pass during Score. GameEnd replaces it with the
        /// round total, which OnScoreEnd then writes to the history.
        /// </summary>
        private long m_iWinScore = 0;

        /// <summary>
        /// The balance delivered with the board in RxData. OnScoreEnd writes it over the balance
        /// that OnPlayClick deducted locally.
        /// </summary>
        private long m_iServerMoney = 0;

        private int m_iGameWinMoney = 0;

        /// <summary>
        /// Counts frames spent in the current step or sub-step. setGameStep zeroes it, and the step
        /// handlers in Update compare it against fixed frame counts.
        /// </summary>
        private int m_iTick = 0;

        /// <summary>
        /// Sub-phase of the Score step, from 0 to 4, as handled in the Score case of Update.
        /// </summary>
        private int m_iScoreStep = 0;

        /// <summary>
        /// Combo count saved by OnRxFreeGame and restored by OnFGEnd, so the count carries over the
        /// free game; OnScoreEnd clears it.
        /// </summary>
        private int m_iNowCombo = 0;

        /// <summary>
        /// m_bData is set once the board arrives and m_bStart once the bar reports its start.
        /// ReadyStop waits for both, so data and spin may come in either order.
        /// </summary>
        private bool m_bData = false;

        private bool m_bStart = false;

        /// <summary>
        /// Re-read from the mission list each time the LuckyWheel step is entered. It decides
        /// whether the wheel cells are animated and cleared, and whether a pass with no total score
        /// still runs the scoring sub-steps.
        /// </summary>
        private bool m_bLuckyWheel = false;

        /// <summary>
        /// Timestamps in DateTime ticks, used only by RunTest to throttle frames in test mode.
        /// </summary>
        private long lastCheckTime = 0;

        private long currentCheckTime = 0;

        private long deltaTime = 0;

        private int sleepTime = 0;

        private CMissionList m_MissionList;

        /// <summary>
        /// Board of the current spin; the Stop step hands it to the bar as the stop target.
        /// </summary>
        private List<int> m_bt = new List<int>();

        /// <summary>
        /// Second list delivered together with the board. It goes into the mission list with m_bt,
        /// and to the free game in OnRxFreeGame.
        /// </summary>
        private List<int> m_btBomp = new List<int>();

        public int changeIndex = 0;

        public int changeIcon = 0;

        private bool bOpenGUI = false;

        /// <summary>
        /// Scenario chosen in the test GUI; OnPlayClick passes it to m_Deck.CreateData in test
        /// mode.
        /// </summary>
        private int iTest = 0;

        /// <summary>
        /// Labels of the test GUI selection grid; their order fixes the values iTest can take, 0 to
        /// 4.
        /// </summary>
        private string[] toolBarName = new string[] {
            "不中獎","一般","FreeGame","幸運輪","測試"
        };


        /// <summary>
        /// Caches child components by path, so these children must exist under this object. In test
        /// mode it also sets up a standalone session: one camera, initialized history, muted music
        /// player, rxInitGame and background sound.
        /// </summary>
        private void Awake()
        {
            m_IconAni = transform.Find("AniPanel").GetComponent<CIconAni>();
            m_MsgMgr = transform.Find("leftBarPanel/MsgMgr").GetComponent<CMsgMgr>();
            m_FreeGame = transform.Find("FreeGame").GetComponent<CFreeGame>();
            m_BgAlpha = gameObject.GetComponent<CBgAlpha>();
            m_SceneLight = transform.Find("NormalGame/SceneWidget").GetComponent<UIWidget>();
            m_Line = transform.Find("AniPanel/3DTool/ng_line_effect").GetComponent<CLine>();
            m_ng_bar = transform.Find("leftBarPanel/ng_star_bar").GetComponent<CNg_bar>();
            m_MissionList = new CMissionList();

            if (GameRoot.instance._bTestMode)
            {
                XMain.instance.keepOneCamera();
                GameRoot.instance.m_HistoricalInfo.init();
                MusicPlayer.Mute();
                rxInitGame();
                CSoundManager.GetInstance.PlaySound_BG(0, false);
            }
        }

        private void Start()
        {
            Reset();
        }

        /// <summary>
        /// Turns the 3D camera on. Only when the camera has no target texture yet does it route the
        /// camera into m_3DRednerTexture and make that the active render texture; a texture that is
        /// already assigned is left in place. Called from RxInGame.
        /// </summary>
        private void init3DCamera()
        {
            m_3DCamera.enabled = true;
            m_3DCamera.gameObject.SetActive(true);
            if (m_3DCamera.targetTexture == null)
            {
                m_3DCamera.targetTexture = m_3DRednerTexture;
                RenderTexture.active = m_3DRednerTexture;
            }
        }

        /// <summary>
        /// Steps of a round. setGameStep does the one-time entry work and Update does the per-frame
        /// work; steps handled in neither switch do nothing here.
        /// </summary>
        private enum enumIGameStep
        {
            Idle,

            NewGameAndReset, // 下注結束,開啟新的一把並重置

            SetData,  // 拉桿旋轉,同時收到資料 設計資料

            Play,

            ReadyStop,

            Stop, // 轉盤停止

            Score,

            FillEmpty,

            LinePlay,

            AniPlay,

            Bomp,

            LuckyWheel,

            LuckyWheelSceneAni,

            LuckyWheelEnd,

            FreeAni,

            FreeFadeOut,

            WaitStep,

            OverGame,
        }

        private enumIGameStep m_eGameStep = enumIGameStep.Idle;
        
        /// <summary>
        /// Switches the step, zeroes m_iTick and runs that step's entry work. Some entries switch
        /// again at once (Score, LuckyWheel, LuckyWheelEnd), so a single call can pass through
        /// several steps.
        /// </summary>
        private void setGameStep(enumIGameStep eGameStep)
        {
            m_eGameStep = eGameStep;
            m_iTick = 0;
            switch (m_eGameStep)
            {
                case enumIGameStep.NewGameAndReset:
                    GameRoot.instance.m_GameControl.setBtnPlayEnabled(true);
                    GameRoot.instance.m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
                    GameRoot.instance.m_GameControl.setBtnBetEnabled(true);
                    GameRoot.instance.m_GameControl.setBtnExitEnabled(true);

                    // With auto bet on, the next spin is started from inside this call. If
                    // OnPlayClick does start it, the step is Play on return; if it returns early,
                    // the step stays NewGameAndReset.
                    if (GameRoot.instance.m_GameControl.IsAutoBet(true))
                        OnPlayClick();
                    break;
                case enumIGameStep.Play:

                    // Cleared before the bar starts, so only a start signal from this spin counts
                    // toward ReadyStop.
                    m_bStart = false;
                    CSoundManager.GetInstance.PlayMusic(CSoundManager.GetInstance.GetSound(0), 1);
                    //轉盤開始轉動開始其他動畫
                    if (GameRoot.instance.m_GameControl.IsTurbo())
                        m_Bar.TurboPlay();
                    else
                        m_Bar.Play();
                    break;

                case enumIGameStep.ReadyStop:
                    break;

                case enumIGameStep.Stop:

                    //轉盤結束,開始下一步的動畫                 
                    setData(m_bt);
                    // Stop is entered only from ReadyStop once both the board and the start signal
                    // are present, so m_bt holds this spin's board here.
                    m_Bar.SetAutoStopTick(20, GameRoot.instance.m_GameControl.IsTurbo());

                    break;

                case enumIGameStep.Score:

                    m_iScoreStep = 0;

                    // If nothing was won in the whole game and no lucky wheel is due, scoring is
                    // skipped: the board is dimmed and animated once and the round goes straight
                    // to OverGame. Otherwise the timed sub-steps in Update run.
                    if (m_MissionList.m_iTotalGetScore <= 0 && !m_bLuckyWheel)
                    {
                        //沒的分數顯示動畫
                        m_Bar.setIconAlpha(m_MissionList.getAryGrid(), m_MissionList.getbAryAni()[0]);
                        m_IconAni.setIconList(m_MissionList.getAryGrid(), m_MissionList.getbAryAni()[0]);
                        m_IconAni.setFramePicAniPlay(m_MissionList.getAryGrid(), m_MissionList.getbAryAni()[0]);
                        setGameStep(enumIGameStep.OverGame);
                    }
                    break;

                case enumIGameStep.FillEmpty:

                    //移動或隱藏格子
                    m_MissionList.RemoveGrid();
                    // The grid is updated first, then every cell flagged in the first animation
                    // list is redrawn with its new icon. Update starts the fade and scale on those
                    // cells five frames later.
                    List<int> iGrid = m_MissionList.getAryGrid();
                    List<bool> bAni = m_MissionList.getbAryAni()[0];
                    for (int i = 0; i < 20; i++)
                    {
                        if (bAni[i])
                            m_Bar.setSpriteIconName(i, iGrid[i]);
                    }
                    //有幸運輪的也要改變
                    if (m_bLuckyWheel)
                    {
                        List<bool> bLwAni = m_MissionList.getAryIsPlayAniLuckyWheel();
                        for (int i = 0; i < 20; i++)
                        {
                            if (bLwAni[i])
                                m_Bar.setSpriteIconName(i, iGrid[i]);
                        }
                    }
                    break;

                case enumIGameStep.LuckyWheel:
                    // Entering this step re-reads whether a lucky wheel is due. Without one it
                    // falls straight through to Score; with one, Update runs the wheel intro.
                    m_bLuckyWheel = m_MissionList.getIsLuckyWheel();
                    if (!m_bLuckyWheel)
                        setGameStep(enumIGameStep.Score);
                    break;

                case enumIGameStep.LuckyWheelEnd:
                    // Only forwards to Score.
                    setGameStep(enumIGameStep.Score);
                    break;

                case enumIGameStep.OverGame:
                    break;
            }
        }

        /// <summary>
        /// Every animation component is ticked first, in every step including Idle, and then the
        /// step logic runs. In test mode RunTest throttles the frame before all of this.
        /// </summary>
        private void Update()
        {
            if (GameRoot.instance._bTestMode)            
                RunTest();            

            m_Bar.tick();
            m_IconAni.tick();
            m_ComboScore.m_Score.tick();
            m_LuckyWheel.tick();
            m_BgAlpha.tick();
            m_MsgMgr.tick();
            m_FreeGame.tick();

            switch (m_eGameStep)
            {

                #region //Idle...
                case enumIGameStep.Idle:
                    break;
                #endregion

                #region //Play...
                case enumIGameStep.Play:
                    m_iTick++;

                    break;
                #endregion

                #region //ReadyStop....
                case enumIGameStep.ReadyStop:
                    // The step moves to Stop on the first frame where both flags are true.
                    if (m_bStart)
                        if (m_bData)
                            setGameStep(enumIGameStep.Stop);
                    break;
                #endregion

                case enumIGameStep.Score:

                    m_iTick++;

                    // Sub-step 0 is timed in frames from entering Score. At 15 it shows wins and
                    // lines, at 45 it switches the frame animation, and at 75 it stops it. At 90
                    // it fades the frames and removes the line data, and at 105 it moves to
                    // sub-step 1 with the counter reset.
                    if (m_iScoreStep == 0)
                    {
                        if (m_iTick == 15)
                        {
                            //有分數了
                            m_Bar.setIconAlpha(m_MissionList.getAryGrid(), m_MissionList.getbAryAni()[0]);
                            m_IconAni.setIconList(m_MissionList.getAryGrid(), m_MissionList.getbAryAni()[0]);
                            m_IconAni.setFramePicAniPlay(m_MissionList.getAryGrid(), m_MissionList.getbAryAni()[0]);
                            m_Line.PlayLine(m_MissionList.getLinePlay());

                            //幸運輪
                            if (m_bLuckyWheel)
                            {
                                CSoundManager.GetInstance.PlayFxSound(12);
                                m_Bar.setLuckyWheelAlpha(m_MissionList.getAryGrid(), m_MissionList.getAryIsPlayAniLuckyWheel());
                                m_IconAni.setLuckyWheelList(m_MissionList.getAryGrid(), m_MissionList.getAryIsPlayAniLuckyWheel());
                                m_IconAni.setLuckyWheel(m_MissionList.getAryIsPlayAniLuckyWheel(), false);
                            }
                        }
                        else if (m_iTick == 45)
                        {
                            m_IconAni.setFramePicAniPlay(m_MissionList.getAryGrid(), m_MissionList.getbAryAni()[0]);
                            m_IconAni.setFrameAniPlay(m_MissionList.getAryGrid(), m_MissionList.getbAryAni()[0]);
                            if (m_bLuckyWheel)
                            {                               
                                m_IconAni.setLuckyWheel(m_MissionList.getAryIsPlayAniLuckyWheel(), true);
                            }                            
                        }
                        else if (m_iTick == 75)
                        {
                            //icon動畫停止同		
                            m_IconAni.setFramePicAniPlay(m_MissionList.getAryGrid(), m_MissionList.getbAryAni()[0]);
                            if (m_bLuckyWheel)
                            {
                                m_IconAni.setLuckyWheel(m_MissionList.getAryIsPlayAniLuckyWheel(), false);
                            }
                        }
                        else if (m_iTick == 90)
                        {
                            //去掉閃框
                            m_IconAni.playIconSpriteAlpha(1f, 0f, 15);
                            m_Line.CloseLine();

                            m_MissionList.RemoveLine();                            
                        }
                        else if (m_iTick == 105)
                        {
                            m_iTick = 0;
                            m_iScoreStep = 1;
                        }
                    }
                    else if (m_iScoreStep == 1)
                    {

                        // Sub-step 1 starts the combo display and raises the star bar, then at
                        // frame 5 takes this pass's win.
                        if (m_iTick == 1)
                        {
                            m_ComboScore.playCombo();
                            m_ng_bar.playUp();
                        }

                        else if (m_iTick == 5)
                        {
                            // The win is read before RemoveMoney. FillEmpty later calls getiMoney
                            // again to decide whether another pass follows.
                            m_iWinScore = m_MissionList.getiMoney();
                            m_MissionList.RemoveMoney();
                            showScore((int)m_iWinScore);

                            if (m_bLuckyWheel)
                            {
                                if (m_iWinScore == 0)
                                {
                                	m_ComboScore.setScore(false);
                                    // For a zero win during a lucky wheel, the counter jumps to
                                    // 40. This cuts the minimum wait before sub-step 2 from 70
                                    // frames (5 to 75) to 35.
                                    m_iTick = 40;
                                }else
                                    m_ComboScore.setScore(true);
                            }
                            else
                                m_ComboScore.setScore(true);
                        }
                        else if (m_iTick >= 75 && m_ComboScore.m_Score.IsRunOver_Add())
                        {
                            
                            // Sub-step 1 ends only after at least 75 frames, and only once the
                            // score counter reports it has finished adding.
                            m_iTick = 0;
                            m_iScoreStep = 2;
                        }
                    }
                    else if (m_iScoreStep == 2)
                    {
                        if (m_iTick == 10)
                        {
                            m_ParticleEffect.MoveToTarget();
                            m_ComboScore.stopCombo();
                            m_iTick = 0;
                            
                            // A zero-win lucky wheel pass goes to sub-step 4, which waits a fixed
                            // 10 frames instead of waiting on the combo display.
                            if(m_bLuckyWheel&&m_iWinScore == 0)
                            {
                               m_iScoreStep = 4;                              
                            }else
                                m_iScoreStep = 3;
                            }
                        }
                    else if (m_iScoreStep == 3)
                    {
                        // Waits with no frame limit until getComboSmall returns false, then adds
                        // this pass's win to the game total.
                        if (!m_ComboScore.getComboSmall())
                        {
                            m_ParticleEffect.Reset();

                            // scoreValue accumulates the wins of all passes; GameEnd reads the
                            // total and OnScoreEnd sets it back to 0.
                            GameRoot.instance.m_GameControl.scoreValue += (int) m_iWinScore;
                            setGameStep(enumIGameStep.FillEmpty);
                        }
                    }

                    else if (m_iScoreStep ==4)
                    {
                        if (m_iTick == 10)
                        {
                            m_ParticleEffect.Reset();
                            // On this path m_iWinScore is zero, so the addition leaves the total
                            // unchanged.
                            m_ComboScore.setScore(true);
                            GameRoot.instance.m_GameControl.scoreValue += (int) m_iWinScore;

                            setGameStep(enumIGameStep.FillEmpty);
                        }
                    }


                    break;

                            case enumIGameStep.FillEmpty:

                            m_iTick++;

                            // Uses the same flags as the entry work in setGameStep, so the fade
                            // and scale run on exactly the cells that received new icons.
                            if (m_iTick == 5)
                            {
                                //再播消除動畫
                                List<bool> bAni = m_MissionList.getbAryAni()[0];
                                for (int i = 0; i < bAni.Count; i++)
                                {
                                    if (bAni[i])
                                        {
                                            m_Bar.playIconAlpha1(i);
                                            m_Bar.playIconScale1(i);
                                        }
                                    }

                                    //有幸運輪的也要改變
                                    if (m_bLuckyWheel)
                                    {
                                        List<bool> bLwAni = m_MissionList.getAryIsPlayAniLuckyWheel();
                                        for (int i = 0; i < bLwAni.Count; i++)
                                        {
                                            if (bLwAni[i])
                                            {
                                                m_Bar.playIconAlpha1(i);
                                                m_Bar.playIconScale1(i);
                                            }
                                        }
                                    }
                                }
                                else if (m_iTick == 20)
                                {
                                    //刪除資料
                                    m_MissionList.RemoveAni();
                                    m_MissionList.RemoveIsLuckyWheel();
                                    m_MissionList.RemoveAryIsPlayAniLuckyWheel();
                                    // Once the per-pass data has been removed, a remaining win or
                                    // a pending lucky wheel sends the game through LuckyWheel,
                                    // which falls through to Score when no wheel is due. Otherwise
                                    // the game is over.
                                    if (m_MissionList.getiMoney() == 0 && !m_MissionList.getIsLuckyWheel())
                                        setGameStep(enumIGameStep.OverGame);
                                    else
                                        setGameStep(enumIGameStep.LuckyWheel);
                                }

                                break;

                                case enumIGameStep.LuckyWheel:
                                m_iTick++;
                                // The wheel intro is timed from entry. At 5 it plays the effect,
                                // and at 35 it repeats it and switches the background sound. At 65
                                // it shows a message, at 150 it switches to the wheel scene, and
                                // at 195 and 205 it finishes the scene. The step then idles until
                                // OnLWEnd moves to Score.
                                if (m_iTick == 5)
                                {
                                CSoundManager.GetInstance.PlayFxSound(12);
                                    m_IconAni.setLuckyWheelList(m_MissionList.getAryGrid(), m_MissionList.getAryIsPlayAniLuckyWheel());
                                    m_IconAni.setLuckyWheel(m_MissionList.getAryIsPlayAniLuckyWheel(), false);
                                }
                                else if (m_iTick == 35)
                                {
                                    m_IconAni.setLuckyWheelList(m_MissionList.getAryGrid(), m_MissionList.getAryIsPlayAniLuckyWheel());
                                    m_IconAni.setLuckyWheel(m_MissionList.getAryIsPlayAniLuckyWheel(), false);
                                    CSoundManager.GetInstance.PlaySound_BG(1, true);
                                }
                                else if (m_iTick == 65)
                                {
                                    m_MsgMgr.PlayNgToLw();
                                }
                                else if (m_iTick == 150)
                                {
                                    //幸運輪場景
                                    m_ComboScore.setComboAni(false);
                                    m_BgAlpha.Ani1Play();
                                    m_SceneLight.gameObject.SetActive(false);
                                    // The wheel index is read before RemoveLuckyWheelIndex, so
                                    // OnSetNum receives this pass's value.
                                    m_LuckyWheel.OnSetNum(m_MissionList.getLuckyWheelIndex());
                                    m_LuckyWheel.OnScenehalf();
                                    m_MissionList.RemoveLuckyWheelIndex();
                                }
                                else if (m_iTick == 195)
                                {
                                    m_MsgMgr.stopScene_effect();
                                }
                                else if (m_iTick == 205)
                                {
                                    m_LuckyWheel.OnSceneFinish();
                                }
                                break;


                                case enumIGameStep.OverGame:
                            m_iTick++;
                            // At frame 10 the board returns to its idle animation if anything was
                            // won, and GameEnd shows the result. The step stays in OverGame until
                            // OnScoreEnd is called.
                            if (m_iTick == 10)
                            {
                                if (GameRoot.instance.m_GameControl.scoreValue > 0)
                                {
                                    m_Bar.setIconAlpha(m_MissionList.getAryGrid(), m_MissionList.getbAryAni()[0]);
                                    m_IconAni.setIconList(m_MissionList.getAryGrid(), m_MissionList.getbAryAni()[0]);
                                    m_IconAni.setAniIdle(m_MissionList.getAryGrid(), m_MissionList.getbAryAni()[0]);
                                }

                                //告訴連線端 遊戲結束結束
                                GameEnd();
                            }
                            break;
            }
        }

        /// <summary>
        /// Sets the start flag that ReadyStop waits on together with m_bData.
        /// </summary>
        public void OnBarStart()
        {
            m_bStart = true;
        }

        /// <summary>
        /// Result handling starts at LuckyWheel, which falls through to Score when no wheel is due.
        /// </summary>
        public void OnBarStop()
        {
            setGameStep(enumIGameStep.LuckyWheel);
        }

        /// <summary>
        /// Closes the round. In live mode, the local balance deducted in OnPlayClick is replaced by
        /// the server balance from RxData when the two differ, and then GameRoot is notified. The
        /// history gets the round total held in m_iWinScore. Per-round state is cleared and a fresh
        /// CMissionList is created before NewGameAndReset reopens the controls, which may start an
        /// auto-bet spin at once.
        /// </summary>
        public void OnScoreEnd()
        {
            if (!GameRoot.instance._bTestMode)
            {
                //更新連線端
                long curMoney;
                if (MachineSelector.isSilverMode)
                    curMoney = Lobby.BasicInfo.Silver;
                else
                    curMoney = Lobby.BasicInfo.Money;

                if (curMoney != m_iServerMoney)
                {
                    if (MachineSelector.isSilverMode)
                        Lobby.BasicInfo.Silver = m_iServerMoney;
                    else
                        Lobby.BasicInfo.Money = m_iServerMoney;

                }

                GameRoot.instance.rxGameEnd();
            }

            GameRoot.instance.m_GameControl.m_HistoricalInfo.updateHistoricalData(m_MissionList.m_bLuckyWheel, GameRoot.instance.m_GameControl.totalBetValue, m_iWinScore, 1);

            //不再播放背景音樂
            bPlay = false;
            m_bStart = false;
            m_bData = false;
            m_iNowCombo = 0;
            m_ComboScore.ComboReset();
            m_ng_bar.Bg_bar_Reset();
            GameRoot.instance.m_GameControl.scoreValue = 0;
            m_MissionList = new CMissionList();
            setGameStep(enumIGameStep.NewGameAndReset);
        }

        public void OnClick()
        {
            OnPlayClick();
        }

        /// <summary>
        /// Starts a spin. The integer division rejects totals below 100: a total of 99 gives 0, and
        /// the method returns. In live mode the balance of the active currency, silver or money,
        /// must also cover the full total.
        /// </summary>
        public void OnPlayClick(int index = 0)
        {
            //連線扣押金
            Int64 betValue = GameRoot.instance.m_GameControl.totalBetValue / 100;
            if (betValue <= 0) return;
            if (GameRoot.instance._bTestMode == false)
            {
                if (GameRoot.instance.m_GameControl.totalBetValue <= 0)
                {
                    return;
                }
                long curMoney;
                if (MachineSelector.isSilverMode)
                    curMoney = Lobby.BasicInfo.Silver;
                else
                    curMoney = Lobby.BasicInfo.Money;

                if (curMoney < GameRoot.instance.m_GameControl.totalBetValue)
                {
                    string msg = Utility.RentetiaUtility.GetSystemMsg(32);
                    // In silver mode the currency word in the message is swapped for the silver
                    // one.
                    if (MachineSelector.isSilverMode)
                        msg = msg.Replace("星幣", "銀幣");
                    UIMsgBox.Show(msg, null, null, MsgBoxType.MsgBoxType_Ok, 0);
                    return;
                }

                byte[] byteArray = A.NetUtil.Add(new[] { new byte[] { 0x14 }, A.NetUtil.I2B((Int32)GameRoot.instance.m_GameControl.totalBetValue) });
                Lobby.ItemPanel.UseDockCard(ref byteArray);
                bool result = GameNetworkMgr.Current.SendPacket(byteArray);

                // The bet leaves the local balance right away; OnScoreEnd later puts the server
                // balance in its place if the two differ.
                if (MachineSelector.isSilverMode)
                    Lobby.BasicInfo.Silver -= GameRoot.instance.m_GameControl.totalBetValue;
                else
                    Lobby.BasicInfo.Money -= GameRoot.instance.m_GameControl.totalBetValue;

                bPlay = true;
                setGameStep(enumIGameStep.Play);
                m_youWon.FadeOut(5);
                GameRoot.instance.m_GameControl.setBtnPlayEnabled(false);
                GameRoot.instance.m_GameControl.setBtnBetEnabled(false);
                GameRoot.instance.m_GameControl.setBtnExitEnabled(false);
                GameRoot.instance.m_GameControl.m_HistoricalInfo._bPlaying = true;
            }
            else
            {
                if (GameRoot.instance.m_GameControl.totalBetValue <= 0)
                {
                    return;
                }
                // In test mode the deck builds a board for the scenario chosen in the GUI.
                // sendTestGame then delivers it at once through RxStartGame, after the step has
                // already become Play.
                CloseMaskLineAni();
                m_Deck.CreateData(iTest);
                bPlay = true;
                setGameStep(enumIGameStep.Play);
                m_youWon.FadeOut(5);
                GameRoot.instance.m_GameControl.setBtnPlayEnabled(false);
                GameRoot.instance.m_GameControl.setBtnBetEnabled(false);
                GameRoot.instance.m_GameControl.setBtnExitEnabled(false);
                sendTestGame();
            }
        }

        /// <summary>
        /// Ends the wheel scene: it clears the masks, turns the combo animation back on (LuckyWheel
        /// turned it off at frame 150) and scores the wheel result.
        /// </summary>
        public void OnLWEnd()
        {
            
            CloseMaskLineAni();
			m_ComboScore.setComboAni(true);
            setGameStep(enumIGameStep.Score);
        }

        /// <summary>
        /// Saves the combo count before handing the free game its data, the bomp list and the free
        /// items.
        /// </summary>
        public void OnRxFreeGame()
        {
            m_iNowCombo = m_ComboScore.getComboNo();
            m_FreeGame.rxDate(m_MissionList.freeDate, m_btBomp, m_MissionList.m_FreeItem);
        }

        /// <summary>
        /// Restores the combo count saved in OnRxFreeGame to both the combo display and the star
        /// bar, then returns to Score.
        /// </summary>
        public void OnFGEnd()
        {
           
            m_ComboScore.setComboAni(true);
            m_ComboScore.setComboNum(m_iNowCombo);
            m_ng_bar.setCombo(m_iNowCombo);
            setGameStep(enumIGameStep.Score);
        }

        #region 遊戲功能

        /// <summary>
        /// Clears the score display, the round flags, the win banner and the wheel. It leaves the
        /// step, m_MissionList and scoreValue unchanged.
        /// </summary>
        public void Reset()
        {
            m_ComboScore.m_Score.Reset();
             m_iWinScore = 0;
             m_iScoreStep = 0;
            m_bData = false;
             m_bStart = false;

             m_iWinScore = 0;
             m_iScoreStep = 0;          
             m_iTick = 0;

            m_youWon.SetVisible(false);
            m_LuckyWheel.reset();

        }

        public void CloseMaskLineAni()
        {
            m_Bar.setAllIconAlpha();
            m_IconAni.stopAllAni();
        }

        /// <summary>
        /// Logs the board and gives it to the bar as its stop target.
        /// </summary>
        public void setData(List<int> ary1)
        {
            GameRoot.instance.printLog(ary1, "本局盤面: ");
            m_Bar.SetTarget(ary1);
        }

        /// <summary>
        /// A zero score is still set and shown, but plays no particles.
        /// </summary>
        public void showScore(int iScore)
        {
            m_ComboScore.m_Score.SetScore(iScore);
            m_ComboScore.m_Score.StartShowNoDelay();
            if (iScore == 0) return;
            m_ParticleEffect.PlayParticle(iScore, true);
        }

        /// <summary>
        /// Fills the mission list from both boards and the current total bet.
        /// </summary>
        private void StartGame(List<int> temp, List<int> tempBomp)
        {
            m_MissionList.setGrid(temp, tempBomp, GameRoot.instance.m_GameControl.totalBetValue, true);
        }

        /// <summary>
        /// m_iWinScore becomes the whole game's total, replacing the last pass's win. The win
        /// banner shows only when the total is positive, and the sound plays only when no big-win
        /// type is set.
        /// </summary>
        public void GameEnd()
        {
            m_iWinScore = GameRoot.instance.m_GameControl.scoreValue;
            GameRoot.instance.m_GameControl.RunScoreAfterFlash(false);

            if (GameRoot.instance.m_GameControl.scoreValue > 0)
            {
                if (GameRoot.instance.m_GameControl.m_eBigWinType == BigWinType.None)
                    CSoundManager.GetInstance.PlayFxSound(13);
                m_ng_bar.playDown();
                m_youWon.FadeIn(5, m_iWinScore, GameRoot.instance.m_GameControl.m_eBigWinType);
            }
        }

        /// <summary>
        /// Builds the mission state from the received bytes and the total bet. It keeps the
        /// reported balance for OnScoreEnd (gold when coin mode is 1, silver otherwise), then
        /// passes the normal and bomp boards to RxStartGame.
        /// </summary>
        public void RxData(byte[] data)
        {
            m_bt = new List<int>();
            m_MissionList.setGameData(data, GameRoot.instance.m_GameControl.totalBetValue);
            // The balance is kept as a 64-bit value, so a balance above Int32.MaxValue stays
            // intact.
            if (GameRoot.instance.m_coinMode == 1)
                m_iServerMoney = (long)m_MissionList.m_lPlayerGold;
            else
                m_iServerMoney = (long)m_MissionList.m_lPlayerSilver;
            m_iGameWinMoney = (int)m_MissionList.m_lGameWinScore;

            RxStartGame(m_MissionList.norDate, m_MissionList.boomDate);
        }

        /// <summary>
        /// Prepares the machine on entry: reset, 3D camera on, and a max bet set by currency mode
        /// (50 in silver mode, 20 otherwise). It then sets up a fresh machine when the size read is
        /// 0, or restores the received board otherwise.
        /// </summary>
        public void RxInGame(ByteArray bt)
        {
            Reset();
            init3DCamera();
            if (MachineSelector.isSilverMode)
            {
                GameRoot.instance.m_GameControl.setMaxBet(50);
            }
            else
            {
                GameRoot.instance.m_GameControl.setMaxBet(20);
            }

            m_MissionList = new CMissionList();
            int size = ByteArray.readInt(bt, 2);
            if (size == 0)
            {
                m_Bar.setNewMachine();
            }
            else
            {
                List<int> tempG = new List<int>();
                List<int> tempS = new List<int>();

                for (int i = 0; i < size; i++)
                {
                    int item = bt.readUnsignedByte();
                    tempG.Add(item);
                }
                // Reorders the received cells as tempS[i] = tempG[aryI[i]]. So tempS[0..4] come
                // from tempG 0, 4, 8, 12 and 16, and tempS[5] comes from tempG 1. The received
                // list must hold at least 20 entries.
                List<int> aryI = new List<int>()
                {
                    0,4,8,12,16,
                    1,5,9,13,17,
                    2,6,10,14,18,
                    3,7,11,15,19
                };

                for (int i = 0; i < 20; i++)
                {
                    tempS.Add(tempG[aryI[i]]);
                }
                m_Bar.setIninIcon(tempS);
            }
        }
        #endregion

        /// <summary>
        /// Widens the deck's byte arrays to int lists and feeds them through RxStartGame, the same
        /// path that live data takes after RxData.
        /// </summary>
        public void sendTestGame()
        {
            byte[] bt = m_Deck.getData();
            byte[] btBomp = m_Deck.getBompData();

            List<int> bt2 = new List<int>();
            for (int i = 0; i < bt.Length; i++)
            {
                bt2.Add((int)bt[i]);
            }

            List<int> btBomp2 = new List<int>();
            for (int i = 0; i < btBomp.Length; i++)
            {
                btBomp2.Add((int)btBomp[i]);
            }
            RxStartGame(bt2, btBomp2);
        }

        /// <summary>
        /// Enters SetData, stores both lists and fills the mission list from them, then sets
        /// m_bData and moves to ReadyStop, which still waits for the bar's start flag. Test mode
        /// also logs both lists.
        /// </summary>
        public void RxStartGame(List<int> bt, List<int> btBomp)
        {
            setGameStep(enumIGameStep.SetData);

            if (GameRoot.instance._bTestMode)
            {
                if (m_eGameStep == enumIGameStep.SetData)
                {
                    m_bt = new List<int>();
                    m_btBomp = new List<int>();
                    m_bt = bt;
                    m_btBomp = btBomp;
                    GameRoot.instance.printLog(m_bt, "一般封包: ");
                    GameRoot.instance.printLog(m_btBomp, "補盤封包: ");
                    StartGame(m_bt, m_btBomp);
                }
            }
            else
            {
                if (m_eGameStep == enumIGameStep.SetData)
                {
                    m_bt = new List<int>();
                    m_btBomp = new List<int>();
                    m_bt = bt;
                    m_btBomp = btBomp;

                    StartGame(m_bt, m_btBomp);
                }
            }

            m_iTick = 0;

            m_bData = true;

            setGameStep(enumIGameStep.ReadyStop);
        }

        /// <summary>
        /// Resets the game control and turns the scene light back on; LuckyWheel turns it off at
        /// frame 150.
        /// </summary>
        public void rxInitGame()
        {
            GameRoot.instance.m_GameControl.reset();
            m_SceneLight.gameObject.SetActive(true);

        }

        /// <summary>
        /// Replaces the mission state wholesale; the next Score and FillEmpty steps read from it.
        /// </summary>
        public void TestData(CMissionList miss)
        {
            m_MissionList = miss;
        }

        /// <summary>
        /// Limits test-mode frames to one per 30 ms by sleeping the main thread for the remainder.
        /// For example, if 12 ms have passed since the last frame, it sleeps 18 ms. lastCheckTime
        /// starts at 0, so the first call never sleeps.
        /// </summary>
        private void RunTest()
        {          

            currentCheckTime = DateTime.UtcNow.Ticks;
            deltaTime = currentCheckTime - lastCheckTime;
            if (deltaTime < TimeSpan.TicksPerMillisecond * 30)
            {
                sleepTime = (int)((TimeSpan.TicksPerMillisecond * 30 - deltaTime) / TimeSpan.TicksPerMillisecond);
                System.Threading.Thread.Sleep(sleepTime);
            }

            lastCheckTime = DateTime.UtcNow.Ticks;
        }

        /// <summary>
        /// Draws the test-mode panel only. A button opens it, a selection grid sets iTest from
        /// toolBarName, and the chosen label is shown under Play.
        /// </summary>
        private void OnGUI()
        {
            if (!GameRoot.instance._bTestMode)
                return;

            if (bOpenGUI == false)
            {
                GUILayout.BeginArea(new Rect(0f, 0f, 100f, 30f));
                if (GUILayout.Button("Open UI"))
                {
                    bOpenGUI = true;
                }
                GUILayout.EndArea();
            }
            else
            {
                GUI.Box(new Rect(0, 0, 110, 300), "單機");

                GUILayout.BeginArea(new Rect(0, 0, 100, 640));

                GUILayout.Space(25);
                iTest = GUILayout.SelectionGrid(iTest, toolBarName, 1);

                GUILayout.Label("Play:");
                GUILayout.Label(toolBarName[iTest]);

                if (GUILayout.Button("Close UI"))
                {
                    bOpenGUI = false;
                }

                GUILayout.EndArea();
            }
        }

    }
}
