/*
 * Drives a reel-based slot board one frame at a time and overlays its win effects.
 * SlotMachineUpdate is called once per frame by its owner: it ticks every RunSlotUnit, then
 * advances a step machine (Idle, Play, CheckIsTurbo, AllStop or SingleLineStop, Finished) whose
 * timings are counted in calls on m_iTimer. Play starts reels one after another. PrepareStop arms
 * the stop, and reels then halt together in turbo mode or one by one, with later reels held back
 * while the expect animation plays. Finished waits until each spinning reel has raised its Finish
 * event, then hands control back through Game59Main.SlotFinished. Board cells are numbered reel *
 * 3 + row, and the line, icon, frame, free, bonus and fire wall effects all use that numbering.
 * Reset must run between spins because Play does not clear the counters.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dalnetro
{
    public class SlotMachine : MonoBehaviour
    {
        /// <summary>
        /// The steps normally run in this order: Play, then CheckIsTurbo, then AllStop or
        /// SingleLineStop, then Finished, then back to Idle.
        /// </summary>
        private enum enumISlotStep
        {
            Idle = 0,
            Play = 1,
            CheckIsTurbo = 2,
            AllStop = 3,
            SingleLineStop = 4,
            Finished = 5,
        };

        const int ithreeRow = 3;
        const int ifiveRow = 5;

        static int m_iRowCount = ifiveRow;        //轉軸數
        static int m_iIconCount = 9;               //盤面總數

        private enumISlotStep m_eSlotStep = enumISlotStep.Idle;    //老虎機執行步驟

        public Game59Main m_game59Main;

        private int m_iRunRowCount = ifiveRow;                                    //轉動行數
        /// <summary>
        /// Reel indices that spin in a free game: only the middle three of the five reels. In a
        /// free game the k-th reel in start or stop order is m_aryFreeGameRunRow[k].
        /// </summary>
        private int[] m_aryFreeGameRunRow = new int[] { 1, 2, 3 };          //FreeGame轉動行數

        /// <summary>
        /// During Play, reel k starts when m_iTimer equals k * 4, so five reels start at frames 0,
        /// 4, 8, 12 and 16, and the start window ends at 20.
        /// </summary>
        private int m_iRunBufferTime = 4;                        //下一行轉動緩衝時間
        private int m_iWaitStopTime = 20;                       //等待停止轉動時間

        /// <summary>
        /// In a normal single-line stop, reel k stops at frame 1 + 4k. Five reels therefore stop at
        /// 1, 5, 9, 13 and 17.
        /// </summary>
        private int m_iSingleLineStopInitialTime = 1;             //單行停止轉動初始時間(為了讓停止轉動時間可以改變)
        private int m_iSingleLineStopBufferTime = 4;            //單行停止轉動緩衝時間(為了讓停止轉動間隔時間可以隨意改變)

        /// <summary>
        /// Added to the stop frame of each reel that is held back while the expect animation plays.
        /// </summary>
        private int m_iExpectTime = 40;                          //高倍賠率延遲時間

        private bool m_bIsAutoStop = false;                                              //是否為自動停止
        private bool m_bIsPrepareEnd = false;                                            //停輪首行最後一圖爆掉 使用動畫結束時間來算 因為一定會爆掉

        /// <summary>
        /// Incremented by BarStopFinish once for each reel Finish event. The Finished step compares
        /// it with m_iRunRowCount.
        /// </summary>
        private int m_iIconStopCount = 0;                              //計算Slot圖案停止的個數
        /// <summary>
        /// Counts SlotMachineUpdate calls within the current step. It is set back to 0 when the
        /// step moves from CheckIsTurbo into a stop step, and by SetStop and Reset.
        /// </summary>
        private int m_iTimer = 0;                                  //計時器
        /// <summary>
        /// Position in the start or stop order of the next reel to act. It is reused for stopping
        /// after CheckIsTurbo sets it back to 0.
        /// </summary>
        private int m_iCurrentRunRowCount = 0;                     //當前轉動到的行數

        public GameObject m_iconAniPrefab = null;                           //生成結果圖用prefab(動畫)
        /// <summary>
        /// Overlay icons for the 15 cells. Entry i sits on reel i / 3 at row i % 3, so cell 7 is
        /// reel 2, row 1.
        /// </summary>
        private GSpriteAniCtrl[] m_slotUnitEffect = new GSpriteAniCtrl[ifiveRow * ithreeRow];//結果圖刻生成出來_Icon(動畫)

        public GameObject m_iconFramePrefab = null;                         //生成結果圖外的框框用prefab(動畫)
        public Transform m_tmIconFrame;
        private GSpriteAniCtrl[] m_iconFrameAni = new GSpriteAniCtrl[ifiveRow * ithreeRow];//結果圖刻生成出來_外框(動畫)
        /// <summary>
        /// One-based line numbers whose magnification effect starts in SetLine. Together with
        /// m_listLineNumFrameR it covers each number from 1 to 20 exactly once.
        /// </summary>
        private List<int> m_listLineNumFrameL = new List<int>() { 2, 6, 14, 1, 9, 16, 10, 3, 7, 13 };//left

        public RunSlotUnit[] m_aryRunSlotUnit = null;                       //5個RunSlotUnit 控制個旋轉軸

        public Transform m_tmMagnificationEffect;                               //倍率特效(重要)的底版

        /// <summary>
        /// One-based line numbers whose magnification effect starts only when LineFinish runs.
        /// </summary>
        private List<int> m_listLineNumFrameR = new List<int>() { 4, 15, 20, 8, 12, 18, 19, 5, 11, 17 };//right

        private GSpriteAniCtrl[] m_magnificationAni = new GSpriteAniCtrl[20];   //倍率特效(重要)的動畫方式，但是有四條線是往左開始跑，所以有不同的PrefIcon

        /// <summary>
        /// Zero-based indices of the lines shown so far. SetLine appends to it and only
        /// ResetLineAndIconEffect clears it.
        /// </summary>
        private List<int> m_LineList = new List<int>();                      //線號()
        public Transform[] m_fgSlot = new Transform[3];                         //FG物件群底版

        /// <summary>
        /// Fire walls for cells 3 to 11 (the middle three reels), stored at index cell - 3.
        /// </summary>
        private ParticleSystem[] m_fireWalAni = new ParticleSystem[9];          //火牆特效
        private Vector3 m_fireWallSize = new Vector3(1.15f, 1.1f, 1f);           //火牆特效大小

        /// <summary>
        /// Set by LineFinish and cleared again whenever IconAndFramePlay runs.
        /// </summary>
        private bool m_bIsLineAniFinish = false;

        public GameObject m_fireWalPrefab;

        /// <summary>
        /// Icon number most recently looked up by IconAndFramePlay, used to build the sprite names.
        /// </summary>
        private int iconReslut;                     //每個圖騰刻的圖
        /// <summary>
        /// Reaches m_iBonusIconCount as SlotUnitEffectFinish sees icon09 animations end.
        /// </summary>
        private int m_iBonusIconAniFinishedCount = 0;   //紀錄9號圖的跑玩動畫的數量
        private int m_iFreeIconAniFinishedCount = 0;    //紀錄10號圖跑完動畫的數量
        /// <summary>
        /// Number of free icons started by the last FreeIconAniIsPlay(true). It is the target for
        /// m_iFreeIconAniFinishedCount.
        /// </summary>
        private int m_iFreeIconCount = 0;

        private bool m_bFreeIconAniFinished = false;    //10號圖的動畫有沒有跑完

        /// <summary>
        /// Cells that SetIcon has lit, each recorded once. Reset clears the list.
        /// </summary>
        private List<int> m_lineIconNum = new List<int>();              //有特殊效果的圖騰塊

        private int m_iBonusIconCount = 0;               
        private bool m_bBonusIconAniFinished = false; 

        //初始化
        public void Init()
        {
            Transform[] m_tmIconFrameBar = new Transform[5];              //外框的底版
            Vector2 v2SlotUnitEffectSetPos = new Vector2(0, 0);             //圖和框的座標
            int m_iTemp = 0;                                                            //0~4，目前所在的轉軸
            // Example: a prefab sprite height of 100 gives a spacing of 99.
            int m_iIconHeight = (m_iconAniPrefab.GetComponent<UISprite>().height)-1;  //圖的高(減一是為了要修正 不然圖片間會有間格)

            for (int i = 0; i < m_aryRunSlotUnit.Length; i++)             //初始化五行的RunSlotUnit
            {
                m_aryRunSlotUnit[i].Init();
                // Each call to Init adds another Finish handler to every reel. Each handler call
                // raises m_iIconStopCount by one.
                m_aryRunSlotUnit[i].Finish += BarStopFinish;
            }

            for (int i = 0; i < m_tmIconFrameBar.Length; i++)             //結果圖外的框框用prefab的底版
            {
                // The frame parents are found by name, one for each of the five reels.
                m_tmIconFrameBar[i] = m_tmIconFrame.Find("IconFameBar" + i.ToString());
            }

            for (int i = 0; i < m_slotUnitEffect.Length; i++)           //刻15個圖和15個圖外的框框(prefab)
            {
                // Gives the reel of cell i: cells 0 to 2 belong to reel 0, cells 3 to 5 to reel 1,
                // and so on.
                m_iTemp = i / ithreeRow;

                GameObject iconAni = NGUITools.AddChild(this.gameObject, m_iconAniPrefab);     //刻好的圖(prefab)
                GameObject iconFrame = NGUITools.AddChild(this.gameObject, m_iconFramePrefab); //刻好的外框(prefab)

                iconAni.name = "iconAni" + i;
                iconFrame.name = "iconFrame" + i;

                iconAni.transform.parent = m_aryRunSlotUnit[m_iTemp].transform;                    //要克隆的prefab的物件群(設定父子關係裡面的值)
                iconFrame.transform.parent = m_tmIconFrameBar[m_iTemp];                            //要克隆的prefab無頭圖的外框

                // With a spacing of 99, rows 0, 1 and 2 are placed at y = 99, 0 and -99, so row 0
                // is the top row.
                v2SlotUnitEffectSetPos.y = m_iIconHeight * 2 - m_iIconHeight * ((i % ithreeRow) + 1);//所有的圖和框的座標(setLocalPosition)

                iconAni.transform.localPosition = v2SlotUnitEffectSetPos;                          //座標設定
                iconFrame.transform.localPosition = v2SlotUnitEffectSetPos;

                m_slotUnitEffect[i] = iconAni.GetComponent<GSpriteAniCtrl>();         //拉出GSpriteAniCtrl來操作(圖)(如果沒有刻prefab 則找不到GSpriteAniCtrl會一直報錯)
                m_iconFrameAni[i] = iconFrame.GetComponent<GSpriteAniCtrl>();         //(外框)

                //設定每個圖透明度為0
                m_slotUnitEffect[i].SetAlpha(0.0f);
                // Overlays start fully transparent and frames start switched off. They are shown
                // only through IconAndFramePlay.
                m_iconFrameAni[i].gameObject.SetActive(false);

                // The finish events of the overlays feed the bonus and free icon counters in
                // SlotUnitEffectFinish.
                m_slotUnitEffect[i].Finish += SlotUnitEffectFinish;                  //當動畫跑完就會呼叫

                // Cells 3 to 11 lie on reels 1 to 3. The wall is parented to m_fgSlot[reel - 1],
                // so reel 1 maps to m_fgSlot[0].
                if(i >= 3 && i <= 11){
                    //FG物件群的火牆
                    ParticleSystem fireWallAni = NGUITools.AddChild(this.gameObject, m_fireWalPrefab).GetComponent<ParticleSystem>();
                    fireWallAni.name = "iconFireWall" + i;
                    fireWallAni.transform.parent = m_fgSlot[m_iTemp - 1].transform;
                    fireWallAni.transform.localPosition = v2SlotUnitEffectSetPos;
                    fireWallAni.transform.localScale = m_fireWallSize;
                    m_fireWalAni[i - 3] = fireWallAni;
                    m_fireWalAni[i - 3].gameObject.SetActive(false);
                }
            }

            //倍率特效(重要)
            for (int i = 0; i < m_magnificationAni.Length; ++i)
            {
                // Children are named magnification1 to magnification20, so array slot i holds the
                // effect for line i + 1.
                m_magnificationAni[i] = m_tmMagnificationEffect.Find("magnification" + (i + 1)).GetComponent<GSpriteAniCtrl>();
            }
        }
        //初始化


        public void SetIconRandomServer(int[] initIcons)
        {
            // m_aryRowData[i][j] gives the board cell shown at reel i, row j. That cell selects
            // the entry of initIcons placed there.
            for (int i = 0; i < m_game59Main.m_aryRowData.Length; i++)
            {
                for (int j = 0; j < m_game59Main.m_aryRowData[i].Length; ++j)
                {
                    m_aryRunSlotUnit[i].SetInitIconServer(j, initIcons[m_game59Main.m_aryRowData[i][j]]);
                }
            }
        }

        /// <summary>
        /// The reels are ticked before the step logic, so a Stop or Play issued below takes effect
        /// on the next call.
        /// </summary>
        public void SlotMachineUpdate()                     //需要用到 UPDATE 的機器用 SlotMachineUpdate() 取代
        {
            for (int i = 0; i < m_aryRunSlotUnit.Length; i++)
            {
                m_aryRunSlotUnit[i].RunSlotUnitUpdate();
            }

            switch (m_eSlotStep)
            {
                case enumISlotStep.Idle:                    //靜態
                    //靜態
                    break;

                case enumISlotStep.Play:                    //單行轉動
                    // Inside the start window, a reel starts only on the exact frame k * 4 of the
                    // next reel in order. Each reel therefore starts once.
                    if (m_iTimer >= 0 && m_iTimer <= m_iRunRowCount * m_iRunBufferTime)    //控制Bar的時間差
                    {
                        if (m_iRunRowCount > m_iCurrentRunRowCount && m_iTimer == m_iCurrentRunRowCount * m_iRunBufferTime)
                        {
                            if (m_game59Main.m_eGameType == Game59Main.eGameType.MainGame)
                            {
                                m_aryRunSlotUnit[m_iCurrentRunRowCount].Play();
                            }
                            else if (m_game59Main.m_eGameType == Game59Main.eGameType.FreeGame)
                            {
                                m_aryRunSlotUnit[m_aryFreeGameRunRow[m_iCurrentRunRowCount]].Play();
                            }
                            m_iCurrentRunRowCount++;
                        }
                    }
                    else if (m_iTimer == m_iRunRowCount * m_iRunBufferTime + 1 && m_bIsAutoStop)            //當轉盤轉完的當幀就直接停正
                    {
                        SetStop();
                    }

                    m_iTimer++;
                    break;
                case enumISlotStep.CheckIsTurbo:
                    // Waits until m_iTimer reaches m_iWaitStopTime, which is 10 in turbo and 20
                    // otherwise. Stop can jump straight to that frame.
                    if (m_iTimer == m_iWaitStopTime)                    //在指定的輪子面前停下
                    {
                        //首行最後一圖爆掉
                        if (m_bIsAutoStop && !m_bIsPrepareEnd)
                        {
                            // From this point Stop() returns without acting, so the wait cannot be
                            // skipped again.
                            m_bIsPrepareEnd = true;
                        }

                        if (m_bIsAutoStop)
                        {
                            // The play button is disabled and the counters restart from 0 for the
                            // stop step that follows.
                            m_game59Main.m_gameControlMgr.setBtnPlayEnabled(false);
                            m_iTimer = 0;
                            m_iCurrentRunRowCount = 0;
                            if (m_game59Main.GetIsTurbo())
                            {
                                m_eSlotStep = enumISlotStep.AllStop;
                            }
                            else
                            {
                                m_eSlotStep = enumISlotStep.SingleLineStop;
                            }
                        }
                    }
                    m_iTimer++;
                    break;

                case enumISlotStep.AllStop:                 //極速模式
                    // The step is entered with m_iTimer at 0, so every spinning reel is stopped on
                    // the second call. The step moves to Finished four calls after that.
                    if (m_iTimer == 1)
                    {
                        for (int i = 0; i < m_iRunRowCount; i++)
                        {
                            if (m_game59Main.m_eGameType == Game59Main.eGameType.MainGame)
                            {
                                m_aryRunSlotUnit[i].Stop();
                            }
                            else if (m_game59Main.m_eGameType == Game59Main.eGameType.FreeGame)
                            {
                                m_aryRunSlotUnit[m_aryFreeGameRunRow[i]].Stop();
                            }
                        }
                    }
                    else if (m_iTimer == 6)             //當停止轉動時下動畫Finish
                    {
                        m_eSlotStep = enumISlotStep.Finished;
                    }

                    m_iTimer++;
                    break;

                case enumISlotStep.SingleLineStop:          //單行極速
                    // Reels stop at regular intervals in a free game, or in a main game while the
                    // expect animation is not playing.
                    if (
                            (m_game59Main.m_eGameType == Game59Main.eGameType.MainGame && m_game59Main.GetIsExpectAniPlay() == false) ||
                            (m_game59Main.m_eGameType == Game59Main.eGameType.FreeGame)
                       )        //轉完5列倍率出來
                    {
                        // Example with five reels: the window runs from frame 1 to 21, and reel k
                        // stops on frame 1 + 4k.
                        if (m_iTimer >= m_iSingleLineStopInitialTime && m_iTimer <= m_iSingleLineStopInitialTime + m_iRunRowCount * m_iSingleLineStopBufferTime)
                        {
                            if (m_iRunRowCount > m_iCurrentRunRowCount && m_iTimer == m_iSingleLineStopInitialTime + m_iCurrentRunRowCount * m_iSingleLineStopBufferTime)
                            {
                                if (m_game59Main.m_eGameType == Game59Main.eGameType.MainGame)
                                {
                                    m_aryRunSlotUnit[m_iCurrentRunRowCount].Stop();
                                }
                                else if (m_game59Main.m_eGameType == Game59Main.eGameType.FreeGame)
                                {
                                    m_aryRunSlotUnit[m_aryFreeGameRunRow[m_iCurrentRunRowCount]].Stop();
                                }
                                m_iCurrentRunRowCount++;
                            }
                        }
                        else if (m_iTimer == m_iRunRowCount * m_iSingleLineStopBufferTime + m_iSingleLineStopInitialTime + 10)
                        {
                            if (m_game59Main.m_eGameType == Game59Main.eGameType.FreeGame || (m_game59Main.GetIsExpectAniPlay() == false))
                            {
                                m_eSlotStep = enumISlotStep.Finished;
                            }
                        }
                    }
                    else                   //高倍率 執行
                    {
                        // Expect handling, used in a main game while the expect animation plays.
                        // Reels are indexed directly, with no free game mapping.
                        if (m_iRunRowCount > m_iCurrentRunRowCount)
                        {
                            // In mode 0, reels 0 and 1 stop on the normal schedule (frames 1 and
                            // 5). In mode 1, reels 0 to 3 do (frames 1, 5, 9 and 13).
                            if( (m_game59Main.GetExpectMode() == 0 && (m_iCurrentRunRowCount == 0 || m_iCurrentRunRowCount == 1)) ||
                                (m_game59Main.GetExpectMode() == 1 && (m_iCurrentRunRowCount >= 0 && m_iCurrentRunRowCount<=3))
                              )//前兩個或第一個停止時
                            {
                                if (m_iTimer == m_iSingleLineStopInitialTime + m_iCurrentRunRowCount * m_iSingleLineStopBufferTime)
                                {
                                    m_aryRunSlotUnit[m_iCurrentRunRowCount].Stop();
                                    m_iCurrentRunRowCount++;
                                }
                            }
                            else if (
                                (m_game59Main.GetExpectMode() == 0 && (m_iCurrentRunRowCount >= 2 && m_iCurrentRunRowCount <= 4)) ||
                                (m_game59Main.GetExpectMode() == 1 && m_iCurrentRunRowCount == 4)
                                    ) //第三個輪軸快轉停
                            {
                                // Speed-up starts once, on the frame of the first held-back reel:
                                // frame 9 in mode 0 and frame 17 in mode 1.
                                if ( m_game59Main.GetExpectMode() == 0 && (m_iTimer == m_iSingleLineStopInitialTime + 2 * m_iSingleLineStopBufferTime) ||
                                   m_game59Main.GetExpectMode() == 1 && (m_iTimer == m_iSingleLineStopInitialTime + 4 * m_iSingleLineStopBufferTime) 
                                   )//第三個輪軸
                                {
                                    SetSpeedUp(true);//快轉開始，之後不必再強制停輪
                                }
                                // A held-back reel k stops 40 frames late. In mode 0, reels 2 to 4
                                // stop at 49, 53 and 57. In mode 1, reel 4 stops at 57.
                                if (m_iTimer == m_iSingleLineStopInitialTime + m_iCurrentRunRowCount * m_iSingleLineStopBufferTime + m_iExpectTime)
                                {
                                    m_aryRunSlotUnit[m_iCurrentRunRowCount].Stop();
                                    m_iCurrentRunRowCount++;
                                }
                            }
                        }
                        else if (m_iRunRowCount == m_iCurrentRunRowCount)
                        {
                            // With five reels, the looping sound stops at frame 71. Speed-up ends
                            // and the step moves to Finished at frame 81.
                            if (m_iTimer == m_iSingleLineStopInitialTime + m_iCurrentRunRowCount * m_iSingleLineStopBufferTime + m_iExpectTime + 10)
                            {
                                SoundManager.GetInstance.StopLoop((int)LocalSoundId.SE006);
                            }
                            else if (m_iTimer == m_iSingleLineStopInitialTime + m_iCurrentRunRowCount * m_iSingleLineStopBufferTime + m_iExpectTime + 20)
                            {
                                SetSpeedUp(false);
                                m_eSlotStep = enumISlotStep.Finished;
                            }
                        }
                    }
                    m_iTimer++;
                    break;

                case enumISlotStep.Finished:                //動畫結束
                    // Stays in this step until every reel that was spinning has reported its stop.
                    // Only then is the result handed back and the machine set to Idle.
                    if (m_iIconStopCount == m_iRunRowCount)
                    {
                        SoundManager.GetInstance.StopLoop((int)LocalSoundId.SE006);

                        m_game59Main.SlotFinished();

                        m_eSlotStep = enumISlotStep.Idle;
                    }
                    break;
            }
        }

        /// <summary>
        /// The timer and the reel-order counter are not cleared here, so the staggered start
        /// depends on Reset having set both to 0.
        /// </summary>
        public void Play()
        {
            if (m_game59Main.m_eGameType == Game59Main.eGameType.MainGame)
            {
                m_iRunRowCount = m_aryRunSlotUnit.Length;
            }
            else if (m_game59Main.m_eGameType == Game59Main.eGameType.FreeGame)
            {
                m_iRunRowCount = m_aryFreeGameRunRow.Length;
            }
            m_eSlotStep = enumISlotStep.Play;
        }

        /// <summary>
        /// Sets the target icons for every reel from the main game result, including reels that
        /// will not spin.
        /// </summary>
        public void SetMainGameResult()
        {
            for (int i = 0; i < m_game59Main.m_aryRowData.Length; i++)
            {
                for (int j = 0; j < m_game59Main.m_aryRowData[i].Length; ++j)
                {
                    m_aryRunSlotUnit[i].SetAryiTarget(j, m_game59Main.GetMainGameIconReslut(m_game59Main.m_aryRowData[i][j]));
                }
            }
        }

        /// <summary>
        /// Free game targets come from the result before the wild change. IconAndFramePlay and
        /// FreeGameChangeWild read the result after it.
        /// </summary>
        public void SetFreeGameResult()
        {
            for (int i = 0; i < m_game59Main.m_aryRowData.Length; i++)
            {
                for (int j = 0; j < m_game59Main.m_aryRowData[i].Length; ++j)
                {
                    m_aryRunSlotUnit[i].SetAryiTarget(j, m_game59Main.GetFreeGameResultBefore(m_game59Main.m_aryRowData[i][j]));
                }
            }
        }

        /// <summary>
        /// Arms the stop. During Play, it starts the stop sequence at once only after the single
        /// frame at window end + 1 has passed. Before that frame, SlotMachineUpdate starts it.
        /// </summary>
        public void PrepareStop()
        {
            m_bIsAutoStop = true;

            if (m_eSlotStep == enumISlotStep.Play)
            {
                if (m_iTimer > m_iRunRowCount * m_iRunBufferTime + 1)
                {
                    SetStop();
                }
            }
        }

        /// <summary>
        /// Switches the stop button and picks the wait length from the turbo setting before
        /// restarting the timer in CheckIsTurbo.
        /// </summary>
        private void SetStop()
        {
            m_game59Main.ChangeStopButton();
            if (m_game59Main.GetIsTurbo()) //PC端強制判定極速模式
            {
                m_iWaitStopTime = 10;
            }
            else
            {
                m_iWaitStopTime = 20;
            }
            m_iTimer = 0;
            m_eSlotStep = enumISlotStep.CheckIsTurbo; //在指定的輪子面前停下
        }

        /// <summary>
        /// Moves the CheckIsTurbo wait to its last frame, so the next update starts stopping the
        /// reels.
        /// </summary>
        public void Stop()
        {
            if (m_bIsPrepareEnd)            //表示第一盤結束的例子說，第二盤不需要return還是建議判斷一下
            {
                return;
            }
            m_iTimer = m_iWaitStopTime;     //快轉於停輪面前就停下
        }

        /// <summary>
        /// Also tells Game59Main whether the expect animation is playing. That decides which branch
        /// SingleLineStop takes while reels still need to stop.
        /// </summary>
        public void SetSpeedUp(bool isPlay)
        {
            if (isPlay)
            {
                m_game59Main.ExpectAni1IsPlay(true);
            }
            else
            {
                m_game59Main.ExpectAni1IsPlay(false);
            }
            
            // Mode 0 speeds up reels 2 to 4 and mode 1 speeds up only reel 4. These are the reels
            // the expect branch holds back.
            if (m_game59Main.GetExpectMode() == 0)
            {
                m_aryRunSlotUnit[2].IsSpeedUp(isPlay);
                m_aryRunSlotUnit[3].IsSpeedUp(isPlay);
                m_aryRunSlotUnit[4].IsSpeedUp(isPlay);
            }
            else if (m_game59Main.GetExpectMode() == 1)
            {
                m_aryRunSlotUnit[4].IsSpeedUp(isPlay);
            }
        }

        //delegate
        private void BarStopFinish()
        {
            // Each reel stop counts toward the Finished check and plays the reel stop sound.
            m_iIconStopCount++;

            SoundManager.GetInstance.PlayOnce((int)LocalSoundId.SE014);//Secstop
        }

        /// <summary>
        /// Adds the lines to the accumulated list and redraws every line in that list. Only lines
        /// whose one-based number is in the left list start their magnification effect here.
        /// </summary>
        public void SetLine(int[] lineIndex)
        {
            for (int i = 0; i < lineIndex.Length; i++)
            {
                m_LineList.Add(lineIndex[i]);
                if (m_listLineNumFrameL.Contains(lineIndex[i] + 1))
                {
                    m_magnificationAni[lineIndex[i]].gameObject.SetActive(true);
                    m_magnificationAni[lineIndex[i]].bPlayOnce = true;
                }
            }

            SoundManager.GetInstance.PlayOnce((int)LocalSoundId.SE030);//LINE(1)加音

            m_game59Main.m_linePanel.alpha = 1.0f;
            m_game59Main.m_drawLineMgr.RunLine(m_LineList);
        }

        /// <summary>
        /// Walks the first iconCount cells of the line given by m_aryLines. For each cell it shows
        /// the overlay and frame and makes the reel's own icon at that cell transparent. With
        /// isPlay false, it hides the overlay and makes the reel icon opaque again.
        /// </summary>
        public void SetIcon(int lineIndex, int iconCount, bool isPlay)
        {
            for (int i = 0; i < iconCount; i++)
            {
                if (m_game59Main.m_eGameType == Game59Main.eGameType.FreeGame)
                {
                    // A free game only lights cells 3 to 11. Game types other than main or free
                    // light none.
                    if (m_game59Main.m_aryLines[lineIndex][i] < 3 || m_game59Main.m_aryLines[lineIndex][i] > 11)   //FreeGame只處理中間三軸
                    {
                        continue;
                    }
                }
                else if (m_game59Main.m_eGameType != Game59Main.eGameType.MainGame)
                {
                    continue;
                }

                if (isPlay)//開啟對應的圖和框
                {
                    if (!m_lineIconNum.Contains(m_game59Main.m_aryLines[lineIndex][i]))
                    {
                        m_lineIconNum.Add(m_game59Main.m_aryLines[lineIndex][i]);
                    }
                }
                IconAndFramePlay(isPlay, m_game59Main.m_aryLines[lineIndex][i], true);
                // Example: cell 7 gives reel 7 / 3 = 2 and row 7 % 3 = 1.
                RunSlotUnit reelUnit = m_aryRunSlotUnit[m_game59Main.m_aryLines[lineIndex][i] / ithreeRow];
                int row = m_game59Main.m_aryLines[lineIndex][i] % ithreeRow;
                reelUnit.SetAlpha(row, isPlay==true?0:1);                                
            }
        }

        /// <summary>
        /// Prepares one overlay and, if asked, its frame. When shown, the sprite is named from the
        /// cell's icon number, so icon 9 gives icon09_0000 and the prefix icon09_.
        /// SlotUnitEffectFinish later matches that prefix.
        /// </summary>
        public void IconAndFramePlay(bool isPlay, int iconIndex, bool isFrame=false)
        {
            if (isFrame)
            {
                m_iconFrameAni[iconIndex].Reset();
                m_iconFrameAni[iconIndex].gameObject.SetActive(isPlay);
                m_iconFrameAni[iconIndex].bPlayOnce = isPlay;
            }
            // Any new overlay marks the line animation as unfinished until LineFinish runs again.
            m_bIsLineAniFinish = false;

            m_slotUnitEffect[iconIndex].Reset();

            if (m_game59Main.m_eGameType == Game59Main.eGameType.FreeGame)
            {
                // A free game shows the icon after the wild change. A main game shows the main
                // result.
                iconReslut = m_game59Main.GetFreeGameResultAfter(iconIndex);
            }
            else
            {
                iconReslut = m_game59Main.GetMainGameIconReslut(iconIndex);    //根據索引找回該圖的圖號
            }

            if (isPlay)
            {
                m_slotUnitEffect[iconIndex].SetSpriteName("icon" + iconReslut.ToString("00") + "_0000");
                m_slotUnitEffect[iconIndex].mPrefix = "icon" + iconReslut.ToString("00") + "_";
            }
            m_slotUnitEffect[iconIndex].SetAlpha(isPlay==true?1:0);
            m_slotUnitEffect[iconIndex].bPlayOnce = isPlay;
            m_slotUnitEffect[iconIndex].enabled = isPlay;
            m_slotUnitEffect[iconIndex].bStopAtOnce = true;
            m_slotUnitEffect[iconIndex].nStopAt = 30;
        }

        /// <summary>
        /// Only the part of the prefix before the first underscore is compared. Each flag is set
        /// when the finished count equals the number started. If none were started, the flag stays
        /// false.
        /// </summary>
        private void SlotUnitEffectFinish(string iconPrefix)
        {
            string[] splitIconPrefix = iconPrefix.Split('_');

            if (splitIconPrefix[0] == "icon09")//BONUSSTATE
            {
                m_iBonusIconAniFinishedCount++;
                if (m_iBonusIconCount == m_iBonusIconAniFinishedCount)
                {
                    m_bBonusIconAniFinished = true; 
                }
            }
            else if (splitIconPrefix[0] == "icon10")//FREESTATE
            {
                m_iFreeIconAniFinishedCount++;
                if (m_iFreeIconCount == m_iFreeIconAniFinishedCount)
                {
                    m_bFreeIconAniFinished = true;
                }
            }
        }

        public void SetIconMask(bool isShow)
        {
            for (int i = 0; i < m_aryRunSlotUnit.Length; i++)
            {
                m_aryRunSlotUnit[i].SetMask(isShow);
            }
        }

        //倍率特效(重要)
        public void LineFinish()
        {
            // Starts the right-list magnification effects for all accumulated lines, then marks
            // the line animation finished.
            for (int i = 0; i < m_LineList.Count; ++i )
            {
                if (m_listLineNumFrameR.Contains(m_LineList[i] + 1))
                {
                    m_magnificationAni[m_LineList[i]].gameObject.SetActive(true);
                    m_magnificationAni[m_LineList[i]].bPlayOnce = true;

                }
            }
            m_bIsLineAniFinish = true;
        }

        public bool GeIstLineAniFinish()
        {
            return m_bIsLineAniFinish;
        }

        /// <summary>
        /// Hides the line panel and all 20 magnification effects, and empties the accumulated line
        /// list. SetLine can then start from scratch.
        /// </summary>
        public void ResetLineAndIconEffect()
        {
            m_game59Main.m_linePanel.alpha = 0;
            m_game59Main.m_drawLineMgr.StopLine();

            m_LineList.Clear();

            for (int i = 0; i < m_magnificationAni.Length; i++)
            {
                m_magnificationAni[i].gameObject.SetActive(false);
                m_magnificationAni[i].bPlayOnce = false;
            }
        }

        /// <summary>
        /// Cells that hold the free icon in the post-change result keep their icon. Every other
        /// listed cell is turned wild on its reel.
        /// </summary>
        public void FreeGameChangeWild(List<int> wildIndex)
        {
            for (int i = 0; i < wildIndex.Count; i++)
            {
                if (m_game59Main.GetFreeGameResultAfter(wildIndex[i]) != (int)Game59Main.enumIconIndex.tenFree)
                {
                    m_aryRunSlotUnit[wildIndex[i] / ithreeRow].FreeGameChangeWild(wildIndex[i] % ithreeRow);
                }
            }
        }

        public void FreeIconAniIsPlay(bool isPlay, bool isFG=false)
        {
            // Only a start resets the counters. A stop call hides the icons without touching the
            // counts.
            if (isPlay)
            {
                m_iFreeIconCount = 0;
                m_iFreeIconAniFinishedCount = 0;
                m_bFreeIconAniFinished = false;
            }
            // In a main game every reel is scanned in the main result. In a free game only the
            // inner reels are scanned, in the post-change result; with five reels that is reels 1
            // to 3.
            if (!isFG)
            {
                for (int i = 0; i < m_game59Main.m_aryRowData.Length; i++)
                {
                    for (int j = 0; j < m_game59Main.m_aryRowData[i].Length; j++)
                    {
                        if (m_game59Main.GetMainGameIconReslut(m_game59Main.m_aryRowData[i][j]) == (int)Game59Main.enumIconIndex.tenFree)
                        {
                            IconAndFramePlay(isPlay, m_game59Main.m_aryRowData[i][j]);
                            if (isPlay)
                            {
                                m_iFreeIconCount++;
                            }
                        }
                    }
                }
            }
            else
            {
                for (int i = 1; i < m_game59Main.m_aryRowData.Length-1; i++)
                {
                    for (int j = 0; j < m_game59Main.m_aryRowData[i].Length; j++)
                    {
                        if (m_game59Main.GetFreeGameResultAfter(m_game59Main.m_aryRowData[i][j]) == (int)Game59Main.enumIconIndex.tenFree)
                        {
                            IconAndFramePlay(isPlay, m_game59Main.m_aryRowData[i][j]);
                            if (isPlay)
                            {
                                m_iFreeIconCount++;
                            }
                        } 
                    }                    
                }
            }
        }

        public bool GetFreeIconAniFinished()
        {
            return m_bFreeIconAniFinished;
        }

        /// <summary>
        /// Each listed cell must lie between 3 and 11, because the cell maps to fire wall cell - 3.
        /// </summary>
        public void FireWallAniIsPlay(List<int> wildIndex, bool isPlay)
        {
            for (int i = 0; i < wildIndex.Count; i++)
            {
                m_fireWalAni[wildIndex[i] - 3].gameObject.SetActive(isPlay);
                if (isPlay)
                {
                    m_fireWalAni[wildIndex[i] - 3].Play();
                }
                else
                {
                    m_fireWalAni[wildIndex[i] - 3].Stop();
                }
            }
        }

        /// <summary>
        /// Switches off all nine walls, whatever FireWallAniIsPlay turned on.
        /// </summary>
        public void FireWallAniReset()
        {
            for (int i = 0; i < m_fireWalAni.Length; i++)
            {
                m_fireWalAni[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Lights every cell holding the bonus icon in the main result, and on start counts them as
        /// the target for m_bBonusIconAniFinished.
        /// </summary>
        public void BonusIconAniIsPlay(bool isPlay)
        {
            if (isPlay)
            {
                m_iBonusIconCount = 0;
                m_iBonusIconAniFinishedCount = 0;
                m_bBonusIconAniFinished = false;
            }
            for (int i = 0; i < m_game59Main.m_aryRowData.Length; i++)
            {
                for (int j = 0; j < m_game59Main.m_aryRowData[i].Length; j++)
                {
                    if (m_game59Main.GetMainGameIconReslut(m_game59Main.m_aryRowData[i][j]) == (int)Game59Main.enumIconIndex.nineBonus)
                    {
                        IconAndFramePlay(isPlay, m_game59Main.m_aryRowData[i][j]);
                        if (isPlay)
                        {
                            m_iBonusIconCount++;
                        }
                    }
                }
            }
        }

        public bool GetBonusIconAniFinished()
        {
            return m_bBonusIconAniFinished;
        }

        /// <summary>
        /// Clears both stop flags, so the next spin waits for PrepareStop and Stop works again.
        /// </summary>
        public void SetAdvanceRun()
        {
            m_bIsPrepareEnd = false;
            m_bIsAutoStop = false;
        }

        public void Reset()
        {
            // A free game keeps both flags. The next free spin therefore calls SetStop itself at
            // the end of its start window.
            if (m_game59Main.m_eGameType == Game59Main.eGameType.MainGame || m_game59Main.m_eGameType == Game59Main.eGameType.BonusGame)
            {
                SetAdvanceRun();
            }            
            m_eSlotStep = enumISlotStep.Idle; //不是FG는都該為靜態而不是Finshed
            m_iTimer = 0;
            m_iRunRowCount = ifiveRow;              //FG不能設定為3
            m_iIconStopCount = 0;
            m_iCurrentRunRowCount = 0;
            m_lineIconNum.Clear();                  //少一個動作
        }
    }
}
