/*
 * Runs one slot machine's play loop as a frame-driven state machine. setGameStep switches the
 * current step, zeroes m_iTick and does any entry work, sometimes passing straight on to another
 * step; Update ticks the reel, icon, particle, score, bonus and effect components each frame and
 * fires step actions at fixed tick counts. A spin starts in onPlayClick, which sends the bet or,
 * in test mode, builds local data. rxData or the test path then hands 17 board values to
 * RxStartGame, which scores them through CMissionList and moves to ReadyStop until the reels are
 * told where to stop. Public callbacks (OnBarStart, OnBarStop, OnExpect, and the bonus and window
 * events subscribed in Start) carry the flow through the expectation, bonus and score steps, where
 * the spin either ends or plays another free round from the queued m_SpecialData boards. GameEnd
 * shows the total win, and OnScoreEnd clears the per-spin fields and returns to NewGameAndReset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Torvarex
{
    /// <summary>
    /// m_youWon, m_Score, m_ParticleEffect, both cameras, the render texture and FreeTool are
    /// public and never assigned in this class, so they have to be set on the component before
    /// Reset, Update or RxInGame use them.
    /// </summary>
    public class Game56Main : MonoBehaviour
    {
        /// <summary>
        /// Only some steps do work. setGameStep has entry actions for NewGameAndReset, Play,
        /// Expect, BonusGame, SpecialModeAni, SpecialMode, Score, FreeAni, BonusEnd, FreeFadeOut
        /// and OverGame. Update runs timelines for Play, ReadyStop, Expect, BonusGame, FreeAni,
        /// SpecialModeAni, NoSpecialModeAni, SpecialMode, Score and FreeFadeOut. The remaining
        /// values only park the machine.
        /// </summary>
        enum enumIGameStep
        {
            Idle, //等待
            NewGameAndReset, //開新局 and 遊戲重置
            SetData, //收指令
            Play, //轉輪的狀態
            ReadyStop, //等girdIndex,準備轉停輪
            Expect, //期待中
            Score, //顯示分數
            LinePlay,
            AniPlay,
            BonusGame, //bonus game的狀態
            BonusSceneAni, //進入bonus遊戲前的場景變化
            BonusEnd, //bonus遊戲結束 回normalgame
            SpecialMode, //free game特殊遊戲ing
            SpecialModeAni, //進入freegame前的過場(還有剩)
            NoSpecialModeAni, //進入freegame前的過場(剩下最後一局)
            FreeAni, //跳出"轉大獲獎項"+8星星
            FreeFadeOut, //最後淡出,退出freegame
            WaitStep, //等待
            OverGame //game結束
        }

        CInBonusAni m_InBonusAni;
        BonusGame m_BonusGame;
        CSceneAlpha m_SceneAlpha;
        CIconAni m_IconAni;
        CBarMachine m_BarMachine;
        public CDeck m_Deck;
        CMissionList m_MissionList;
        public CData m_Data;
        public CNormalAni m_NormalAni;
        public CWinShowMgr m_youWon;
        public CRunScore m_Score;
        public CParticleEffect m_ParticleEffect;
        CFreeNum m_FreeNum;
        CFreeAlpha m_FreeAlpha;
        CFreeGameOver m_FreeOverAni;
        CDragonHead m_DragonHead;

        //---------------------------------
        enumIGameStep m_eGameStep;
        /// <summary>
        /// Tick at which a four-seat fire round starts fading its seats. getRoundFireTime sets it
        /// from the fire round, and each SpecialMode entry clears it to 0.
        /// </summary>
        int m_iStopTime = 0;
        /// <summary>
        /// Free-round level. SpecialMode entry sets it to 2 for special mode 0 and to 1 for mode 1,
        /// and a winning round raises it by one, capped at 2. Below 2 it is one less than the
        /// number of seats turned wild; at 2 the four-seat fire path runs instead.
        /// </summary>
        int m_SpecialTime = 0;
        /// <summary>
        /// Free rounds left, taken from CData.getiFreeRound. SpecialMode entry takes one off. Score
        /// routing ends the free game at 0 and starts the FreeAni intro when the count is exactly
        /// 5.
        /// </summary>
        int m_iSpecialRound = 0;
        int m_iScoreStep = 0; //分數等待顯示步驟
        int m_iTick;
        /// <summary>
        /// Sub-step of the level-2 SpecialMode path: 0 opens the windows, 1 waits for them and 2
        /// runs the fire timeline. It is set back to 0 when that round ends.
        /// </summary>
        int m_iSpecialType = 0;
        /// <summary>
        /// Queued 17-value boards for the free rounds. getFreeArray reads the head, and each caller
        /// removes the head right after using it.
        /// </summary>
        List<List<int>> m_SpecialData = new List<List<int>>();
        /// <summary>
        /// Seats to turn wild this round, from CData.getSpecialSeat. The code uses either the first
        /// m_SpecialTime + 1 entries or the first four.
        /// </summary>
        List<int> Tempfire = new List<int>();
        long m_iWinScore = 0L; //贏分
        /// <summary>
        /// Tick within the Expect step at which the slowdown and bonus frame start. OnExpect sets
        /// it from the reel index, and entering Expect zeroes it.
        /// </summary>
        int m_iExpectTick = 0;
        int m_iStopTick = 0;
        /// <summary>
        /// Ticks spent in ReadyStop before the reels are stopped automatically: 20 in turbo and 30
        /// otherwise. It is chosen when the Play step starts.
        /// </summary>
        int m_iTurboTime = 30;
        /// <summary>
        /// True while free rounds run. It sends reel stops and the end of Expect to SpecialMode
        /// instead of BonusGame, and it keeps OnBarStart from turning the play button into a stop
        /// button.
        /// </summary>
        bool m_bSpecialMode = false;

        //---------------------------------
        //軸的部份
        bool m_bStart = false;
        /// <summary>
        /// Set when the player presses play during Play, SetData or ReadyStop, which asks for an
        /// early stop. It also blocks new spins until OnScoreEnd clears it.
        /// </summary>
        bool m_bStop = false;
        /// <summary>
        /// Ensures ReadyStop sends the stop targets to the reels only once per spin. Entering Play
        /// clears it.
        /// </summary>
        bool m_bClick = false;
        /// <summary>
        /// Set once RxStartGame has the board; ReadyStop waits for both this flag and m_bStart.
        /// </summary>
        bool m_bData = false;
        /// <summary>
        /// Balance reported in rxData. OnScoreEnd writes it over the local balance whenever the two
        /// differ.
        /// </summary>
        long m_iServerMoney = 0L;
        /// <summary>
        /// Win amount read from the second 4-byte field in rxData.
        /// </summary>
        int m_iGameWinMoney = 0;
        /// <summary>
        /// The 17 board values of the current spin, which setData sends to the reels as stop
        /// targets.
        /// </summary>
        List<int> m_bt = new List<int>();
        public Camera m_3DCamera;
        /// <summary>
        /// Shared target for m_3DCamera and m_FreeCamera. It is assigned only to a camera that has
        /// no target yet.
        /// </summary>
        public RenderTexture m_3DRednerTexture;
        public Camera m_FreeCamera;
        public UIWidget FreeTool;

        // The parts the seat answer (RxInGame) resets are found when the scene loads: it comes
        // while the game may still wait behind the machine selector, before its Start.
        void Awake()
        {
            m_IconAni = gameObject.transform.Find("AniPanel/FrameAni").GetComponent<CIconAni>();
            m_NormalAni = gameObject.transform.Find("MainEffect").GetComponent<CNormalAni>();
            m_BarMachine = gameObject.transform.Find("Game/NormalGame").GetComponent<CBarMachine>();
            m_SceneAlpha = this.gameObject.GetComponent<CSceneAlpha>();
        }

        /// <summary>
        /// Wires the expectation, bonus and window callbacks, finds the remaining child components
        /// and creates the deck, mission list and data holders. In test mode it calls RxInGame with
        /// a fixed board, mutes music and starts background sound 4.
        /// </summary>
        void Start()
        {
            m_BarMachine.m_funExpect += new CBarMachine.FUNDEF_Expect(OnExpect);
            m_BonusGame = gameObject.transform.Find("BonusGame").GetComponent<BonusGame>();
            m_InBonusAni = gameObject.transform.Find("ScorePanel/InBonusGame").GetComponent<CInBonusAni>();
            m_InBonusAni.m_FUNOVER += new CInBonusAni.FUNDEF_InBonus(OnBonusInGameOver);
            m_FreeNum = gameObject.transform.Find("ScorePanel/free_spins_ani").GetComponent<CFreeNum>();
            m_FreeNum.initFreeNum();
            m_FreeAlpha = gameObject.transform.Find("AniPanel/Windows_Frame").GetComponent<CFreeAlpha>();
            m_FreeOverAni = gameObject.transform.Find("AniPanel/Windows_Frame/Free_Over").GetComponent<CFreeGameOver>();
            m_NormalAni.m_FUNFinish += new CNormalAni.FUNDEF_Finish(OnCloseWindows);
            m_BonusGame.m_FUNOVER += new BonusGame.FUNDEF_BonusOver(OnBonusOver);
            m_DragonHead = gameObject.transform.Find("AniPanel/IconAni/Body/SpriteHead").GetComponent<CDragonHead>();
            m_DragonHead.initDragonHead();
            m_Deck = new CDeck();
            m_MissionList = new CMissionList();
            m_Data = new CData();

            if (GameRoot.instance.m_bTestMode)
            {
                XMain.instance.keepOneCamera();
                GameRoot.instance.m_HistoricalInfo.init();
                // Seventeen icon values, one per board cell, the same count that the spin data
                // carries.
                List<int> iList = new List<int> { 2, 1, 0, 4, 5, 3, 6, 7, 8, 9, 2, 4, 6, 5, 1, 3, 5 };
                RxInGame(iList);
                MusicPlayer.Mute();
                SoundManager.GetInstance.PlaySound_BG(4, false);
            }
        }

        /// <summary>
        /// Turns on both cameras. Each camera is pointed at m_3DRednerTexture only if it has no
        /// target, so a target already set in the scene is kept, and RenderTexture.active changes
        /// only in that case.
        /// </summary>
        void init3DCamera(){
            // init our camera
            m_3DCamera.enabled = true;
            m_3DCamera.gameObject.SetActive(true);

            // make sure nothing is rendering to our render target already
            if (m_3DCamera.targetTexture == null) {
                // set our target texture
                m_3DCamera.targetTexture = m_3DRednerTexture;

                // set our RenderTexture as the active one
                RenderTexture.active = m_3DRednerTexture;
            }

            m_FreeCamera.enabled = true;
            m_FreeCamera.gameObject.SetActive(true);
            if ( m_FreeCamera.targetTexture == null) {
                // set our target texture
                m_FreeCamera.targetTexture = m_3DRednerTexture;

                // set our RenderTexture as the active one
                RenderTexture.active = m_3DRednerTexture;
            }
        }

        /// <summary>
        /// Shows or hides only the 3D camera; m_FreeCamera stays as init3DCamera left it. RxInGame
        /// turns the 3D camera off, bonus tick 15 turns it on, and WaitAlpha turns it off again.
        /// </summary>
        void setBonus3DCamera(bool b){
            // init our camera
            m_3DCamera.enabled = b;
            m_3DCamera.gameObject.SetActive(b);

            // make sure nothing is rendering to our render target already
            if (m_3DCamera.targetTexture == null) {
                // set our target texture
                m_3DCamera.targetTexture = m_3DRednerTexture;

                // set our RenderTexture as the active one
                RenderTexture.active = m_3DRednerTexture;
            }
        }

        /// <summary>
        /// Clears per-spin flags, counters and visuals, and drops the queued free boards. It leaves
        /// m_iSpecialRound, m_SpecialTime, m_bSpecialMode's free-round counters and bPlay for
        /// OnScoreEnd to clear.
        /// </summary>
        public void Reset()
        {
            m_Score.Reset();
            m_iWinScore = 0L;
            m_iScoreStep = 0;
            m_iSpecialType = 0;
            m_bData = false;
            m_bStart = false;
            m_bClick = false;
            m_bStop = false;
            m_iWinScore = 0L;
            m_iScoreStep = 0;
            m_iStopTick = 0;
            m_iExpectTick = 0;
            m_iTick = 0;
            m_IconAni.ResetIconAni();
            m_SpecialData.Clear();
            m_bSpecialMode = false;
            m_BarMachine.setSpecialIcon(false);
            m_youWon.SetVisible(false);
            m_SceneAlpha.setSmoke(false);
            this.CloseMaskLineAni();
        }

        /// <summary>
        /// Parses a spin result starting after the packet's first byte. The fields come in order:
        /// two 4-byte amounts, a 17-value board, any number of random replacement boards, then the
        /// win entries. It hands these to CData, then re-packs the board and passes it through
        /// RxStartGame. Every read advances the buffer, so a count byte that disagrees with the
        /// data shifts every later field.
        /// </summary>
        public void rxData(ByteArray bt)
        {
            // Sets the read position to 1 absolutely, so the parse does not depend on anything
            // read from the buffer before.
            bt.position = 1;
            int i = 0;
            int j = 0;
            m_bt = new List<int>();
            m_iServerMoney = bt.readInt(4);
            m_iGameWinMoney = bt.readInt(4);
            byte temp;
            List<List<int>> allRandomIcon = new List<List<int>>();
            List<int> tempIconIndex = new List<int>();
            //基本盤面資料-----------------------------------------------------
            int length1 = 17;
            // Eight bytes carry two 4-bit values each, low nibble first; for example, byte 0x53
            // adds 3 and then 5. The 17th value has its own full byte below, so the board always
            // ends up with 17 entries.
            for (i = 0; i < length1 - 1; i += 2)
            {
                temp = bt.readUnsignedByte();
                tempIconIndex.Add(temp & 0x0F);
                tempIconIndex.Add((temp & 0xF0) >> 4);
            }
            if (length1 % 2 != 0)
            {
                tempIconIndex.Add(bt.readUnsignedByte());
            }
            for (i = 0; i < tempIconIndex.Count; i++)
            {
                m_bt.Add(tempIconIndex[i]);
            }
            //隨機替換icon----------------------------------------------------------
            int randomLine = bt.readUnsignedByte();
            List<int> randomIconIndex = new List<int>();
            List<int> randomBigChange = new List<int>();
            // Each replacement board is 17 values packed the same way, followed by a count byte
            // and that many nibble indices. Only counts of 1, 2 and 4 read index bytes; any other
            // count reads none.
            if (randomLine > 0)
            {
                List<int> randomTemp = new List<int>();
                List<int> randomChangeIndex = new List<int>();
                for (int k = 0; k < randomLine; k++)
                {
                    randomChangeIndex = new List<int>();
                    randomTemp = new List<int>();
                    for (i = 0; i < 16; i += 2)
                    {
                        temp = bt.readUnsignedByte();
                        randomTemp.Add(temp & 0x0F);
                        randomTemp.Add((temp & 0xF0) >> 4);
                    }
                    randomTemp.Add(bt.readUnsignedByte());
                    allRandomIcon.Add(randomTemp);
                    int randomLength = bt.readUnsignedByte();
                    if (randomLength == 1)
                    {
                        temp = bt.readUnsignedByte();
                        randomChangeIndex.Add(temp & 0x0F);
                    } else if (randomLength == 2)
                    {
                        temp = bt.readUnsignedByte();
                        randomChangeIndex.Add(temp & 0x0F);
                        randomChangeIndex.Add((temp & 0xF0) >> 4);
                    } else if (randomLength == 4){
                        for (i = 0; i < 2; i++)
                        {
                            temp = bt.readUnsignedByte();
                            randomChangeIndex.Add(temp & 0x0F);
                            randomChangeIndex.Add((temp & 0xF0) >> 4);
                        }
                        // With four indices, the first one picks a group of four cells: 0-3 gives
                        // 0, 4-7 gives 1, 8-11 gives 2 and 12-15 gives 3. For example, a first
                        // index of 9 adds 2 to randomBigChange. A nibble is at most 15, so one
                        // branch always matches.
                        if (randomChangeIndex[0] >= 0 && randomChangeIndex[0] <= 3) { 
                            randomBigChange.Add(0);
                        }else if (randomChangeIndex[0] >= 4 && randomChangeIndex[0] <= 7) {
                            randomBigChange.Add(1);
                        } else if (randomChangeIndex[0] >= 8 && randomChangeIndex[0] <= 11) {
                            randomBigChange.Add(2);
                        } else if (randomChangeIndex[0] >= 12 && randomChangeIndex[0] <= 15) {
                            randomBigChange.Add(3);
                        }
                    }
                    List<int> randomTemp1 = allRandomIcon[allRandomIcon.Count - 1];
                    // randomTemp1 is the newest board itself, so each listed cell gets a random
                    // icon from 0 to 7 in place. Range's integer upper bound is exclusive. The
                    // index is also collected in randomIconIndex across all boards.
                    for (j = 0; j < randomChangeIndex.Count; j++)
                    {
                        randomTemp1[randomChangeIndex[j]] = UnityEngine.Random.Range(0, 8);
                        randomIconIndex.Add(randomChangeIndex[j]);
                    }
                    allRandomIcon[allRandomIcon.Count - 1] = randomTemp1;
                }
            }
            //收繞盤----------------------------------------------------------
            int winLine = bt.readUnsignedByte();
            List<List<int>> mainChange = new List<List<int>>();
            List<int> winLength = new List<int>();
            List<int> WaterEffect = new List<int>();
            int _length = 0;
            // The win section starts with an entry count (mode) and a split index. With index 0
            // every entry is 3 bytes; otherwise entries before index - 1 take 3 bytes and the rest
            // take 6. For mode 3 and index 2, entry 0 reads 3 bytes and entries 1 and 2 read 6.
            // Short entries are padded with six 10s so every entry holds 12 values, and each entry
            // is followed by a length byte.
            if (winLine > 0)
            {
                int mode = bt.readUnsignedByte();
                int index = bt.readUnsignedByte();
                for (i = 0; i < mode; i++)
                {
                    List<int> mainChangeTemp = new List<int>();
                    if (index == 0)
                    {
                        _length = 3;
                    }
                    else if (i >= index - 1 && index != 0)
                    {
                        _length = 6;
                    }
                    else if (i <= index - 1 && index != 0)
                    {
                        _length = 3;
                    }
                    for (j = 0; j < _length; j++)
                    {
                        temp = bt.readUnsignedByte();
                        mainChangeTemp.Add(temp & 0x0F);
                        mainChangeTemp.Add((temp & 0xF0) >> 4);
                    }
                    if (_length == 3)
                    {
                        for (j = 0; j < 6; j++)
                        {
                            mainChangeTemp.Add(10);
                        }
                    }
                    mainChange.Add(mainChangeTemp);
                    winLength.Add(bt.readUnsignedByte());
                }
                // Next comes a value count with the values packed two per byte. An odd count ends
                // with one full byte, so 5 values take three bytes, 1 value takes one byte and 0
                // takes none.
                int winLength1 = bt.readUnsignedByte();
                for (i = 0; i < winLength1 - 1; i += 2)
                {
                    temp = bt.readUnsignedByte();
                    WaterEffect.Add(temp & 0x0F);
                    WaterEffect.Add((temp & 0xF0) >> 4);
                }
                if (winLength1 % 2 != 0)
                {
                    WaterEffect.Add(bt.readUnsignedByte());
                }
            }
            // The 8-argument setTestData stores the parsed result. The free-round count is read
            // back right away, and TestStartGame reads the special boards later.
            m_Data.setTestData(allRandomIcon, mainChange, winLength, randomIconIndex, tempIconIndex, randomBigChange, randomLine, WaterEffect);

            m_iSpecialRound = m_Data.getiFreeRound();

            // Re-packs the 17 board values one per byte, so RxStartGame reads them the same way it
            // reads the test path's bytes.
            byte[] testdata1 = new byte[17];
            for (i = 0; i < 17; i++)
            {
                testdata1[i] = (byte)m_bt[i];
            }
            ByteArray testBt = new ByteArray(testdata1);
            RxStartGame(testBt);
        }

        /// <summary>
        /// Recreates the mission list and data so nothing from an earlier spin carries over, and
        /// shows the given board on the reels. The max bet is 50 in silver mode and 20 otherwise.
        /// The components Reset touches must already be found, which Awake does.
        /// </summary>
        public void RxInGame(List<int> bt)
        {
            //開了連線後進遊戲會發送的訊息,此時畫面應進入遊戲
            Reset();

            init3DCamera();
            setBonus3DCamera(false);

            FreeTool.gameObject.SetActive(false);

            GameRoot.instance.m_GameControl.reset();
            m_NormalAni.GoNorGame();

            m_MissionList = new CMissionList();
            m_Data = new CData();

            List<int> tempIcon = bt;
            m_BarMachine.setIninIcon(tempIcon);

			if (MachineSelector.isSilverMode)
            	GameRoot.instance.m_GameControl.setMaxBet (50);
            else
                GameRoot.instance.m_GameControl.setMaxBet (20);
            
        }

        //接收已開始遊戲的資訊
        public void RxStartGame(ByteArray bt)
        {
            // SetData has no entry work in setGameStep, so the step stays SetData while 17 single
            // bytes are read from the buffer's current position and scored.
            setGameStep(enumIGameStep.SetData);
            if (m_eGameStep == enumIGameStep.SetData)
            {
                m_bt = new List<int>();
                for (int i = 0; i < 17; i++)
                {
                    m_bt.Add(bt.readUnsignedByte());
                }
                TestStartGame(m_bt);
            }

            // Zeroes the tick and marks the data as ready, after which ReadyStop waits only for
            // m_bStart. Free rounds call this right after setGameStep(Play) in the same frame, so
            // the reels start and the step is already ReadyStop.
            m_iTick = 0;
            m_bData = true;
            setGameStep(enumIGameStep.ReadyStop);
        }

        /// <summary>
        /// Scores the board against the total bet in CMissionList. When CMissionList reports any
        /// special mode other than -1, the free-round boards are taken from m_Data for the rounds
        /// that follow.
        /// </summary>
        public void TestStartGame(List<int> temp)
        {
            m_MissionList.setGridIndex(temp, GameRoot.instance.m_GameControl.totalBetValue);
            if (m_MissionList.m_iSpecialMode != -1) {
                m_SpecialData = m_Data.getSpecialData();
            }
        }

        /// <summary>
        /// Gives the reels their stop targets; every caller passes m_bt.
        /// </summary>
        public void setData(List<int> ary1)
        {
            m_BarMachine.SetTarget(ary1);
        }

        /// <summary>
        /// Every call zeroes m_iTick, so each step's timeline counts from its own start. Some
        /// entries call setGameStep again, so one call can pass through several steps in one frame.
        /// For example, BonusGame without a bonus goes on to Score; with a zero win and 0 rounds
        /// left that goes to FreeFadeOut, and with the windows closed on to OverGame and GameEnd.
        /// </summary>
        void setGameStep(enumIGameStep eGameStep)
        {
            m_eGameStep = eGameStep;
            m_iTick = 0;
            switch (m_eGameStep)
            {
                case enumIGameStep.NewGameAndReset:
                    GameRoot.instance.m_GameControl.setBtnPlayEnabled(true);
                    GameRoot.instance.m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);
                    GameRoot.instance.m_GameControl.setBtnBetEnabled(true);
                    GameRoot.instance.m_GameControl.setBtnExitEnabled(true);

                    // With auto bet on, the next spin starts from here at once, so OnScoreEnd can
                    // lead straight into onPlayClick.
                    if (GameRoot.instance.m_GameControl.IsAutoBet(true))
                        onPlayClick();
                    break;
                case enumIGameStep.Idle:
                    break;
                case enumIGameStep.Play:
                    {
                        SoundManager.GetInstance.PlayMusic(SoundManager.GetInstance.GetSound(0),1);
                        m_bStart = false;
                        m_bClick = false;

                        // The auto-stop delay is chosen here, before the reels start, and
                        // ReadyStop reads it.
                        if (GameRoot.instance.m_GameControl.IsTurbo ())
                            m_iTurboTime = 20;
                        else
                            m_iTurboTime = 30;

                        if (GameRoot.instance.m_GameControl.IsTurbo ())
                            m_BarMachine.TurboPlay ();
                        else
                            m_BarMachine.Play ();
                    }
                    break;
                case enumIGameStep.Expect:
                    m_iExpectTick = 0;
                    GameRoot.instance.m_GameControl.setBtnPlayEnabled(false);
                    break;
                case enumIGameStep.BonusGame:
                    // Only a spin with a bonus stays in this step for the Update timeline; any
                    // other spin goes to scoring at once.
                    if (!m_MissionList.m_bBonus)
                    {
                        setGameStep(enumIGameStep.Score);
                    }
                    break;
                case enumIGameStep.SpecialModeAni:
                    if (m_MissionList.m_iSpecialMode == 0)
                    {
                        setGameStep(enumIGameStep.NoSpecialModeAni);
                    }
                    break;
                case enumIGameStep.SpecialMode:
                    m_iStopTime=0;
                    m_IconAni._BigframePlaying = false;
                    // Special mode -1 goes straight to scoring. Otherwise one free round is used
                    // up and the level is set from the mode: 2 for mode 0 and 1 for mode 1. Any
                    // other mode keeps the current level.
                    if (m_MissionList.m_iSpecialMode == -1) {
                        setGameStep(enumIGameStep.Score);
                    } else {
                        m_iSpecialRound--;
                        if (m_MissionList.m_iSpecialMode == 0) {
                            m_SpecialTime = 2;
                        } else if(m_MissionList.m_iSpecialMode == 1) {
                            m_SpecialTime = 1;
                        }
                    }
                    break;
                case enumIGameStep.Score:
                    m_iScoreStep = 0;
                    // A round count of exactly 5 plays free animation 1 when scoring starts.
                    if (m_iSpecialRound == 5)
                    {
                        m_NormalAni.playFreeAni(1);
                    }
                    // With nothing to count up, the Update timeline is skipped. A zero win with 0
                    // rounds left ends the spin. A zero win with rounds left routes as the end of
                    // the count-up would; for example, 3 rounds left in mode 1 goes to
                    // NoSpecialModeAni. A positive win stays in Score for Update to show.
                    if (m_MissionList.m_NormalWinMoney <= 0L && m_iSpecialRound ==0)
                    {
                        setGameStep(enumIGameStep.FreeFadeOut); 
                    }
                    else if(m_MissionList.m_NormalWinMoney == 0L && m_iSpecialRound >=0)
                    {
                        if (m_MissionList.m_NormalWinMoney > 0L)
                            GameRoot.instance.m_GameControl.scoreValue += m_iWinScore; 
                        if (m_MissionList.m_iSpecialMode == -1 || m_iSpecialRound == 0)
                        {
                            setGameStep(enumIGameStep.FreeFadeOut);
                        }
                        else if(m_iSpecialRound == 5 ){
                            setGameStep(enumIGameStep.FreeAni);
                        }
                        else if(m_MissionList.m_NormalWinMoney <=0L || m_MissionList.m_iSpecialMode==0){
                            setGameStep(enumIGameStep.NoSpecialModeAni);
                        }
                        else
                        {
                            setGameStep (enumIGameStep.SpecialModeAni);
                        }
                    }
                    break;
                case enumIGameStep.FreeAni:
                    FreeTool.gameObject.SetActive(true);
                    break;
                case enumIGameStep.BonusEnd:
                    setGameStep(enumIGameStep.Score);
                    break;
                // The fade-out timeline in Update runs only while the free-game windows are open;
                // otherwise the spin ends now.
                case enumIGameStep.FreeFadeOut:
                    if (!m_NormalAni.m_bWindows)
                    {
                        setGameStep(enumIGameStep.OverGame);
                    }
                    break;
                case enumIGameStep.OverGame:
                    GameEnd();
                    break;
            }
        }

        /// <summary>
        /// Ticks the shared components every frame before the step logic runs. Each timeline
        /// increments m_iTick and acts only on exact matches, so a tick value passed over never
        /// fires, and any step change restarts the count at 0.
        /// </summary>
        private void Update()
        {
            // In test mode, RunTest first holds the frame rate down.
            if (GameRoot.instance.m_bTestMode) {
                RunTest ();
            }

			m_BarMachine.tick ();
            m_IconAni.tick();
            m_ParticleEffect.tick();
            m_Score.tick();
            m_BonusGame.tick();
            m_NormalAni.tick();
			
            switch (m_eGameStep)
            {
                case enumIGameStep.NewGameAndReset:
                    break;
                case enumIGameStep.Play:
                    m_iTick++;
                    break;
                case enumIGameStep.ReadyStop:
                    // Counting starts only once the reels have reported starting (OnBarStart) and
                    // the board has arrived (RxStartGame), so the 20- or 30-tick delay runs from
                    // whichever came last.
                    if (m_bStart && m_bData)
                    {
                        m_iTick++;
                        // Auto stop at m_iTurboTime if the player has not pressed stop. Without an
                        // expectation index, or in turbo, the targets go out with an 8-tick stop,
                        // and free rounds do the same. Otherwise the Expect step takes over the
                        // stop. Setting m_bClick keeps this from repeating.
                        if (m_iTick == m_iTurboTime && !m_bStop && !m_bClick)
                        {
                            if(m_MissionList.m_iExpectIndex == -1 && !GameRoot.instance.m_GameControl.IsTurbo())
                            {
                                m_bClick = true;
                                GameRoot.instance.m_GameControl.setBtnPlayEnabled(false);
                                setData(m_bt); 
                                m_BarMachine.SetAutoStopTick(8, false); 
                            }else if(m_MissionList.m_iExpectIndex == -1 && GameRoot.instance.m_GameControl.IsTurbo() || 
                                     m_MissionList.m_iExpectIndex != -1 && GameRoot.instance.m_GameControl.IsTurbo() )
                            {
                                m_bClick = true;
                                GameRoot.instance.m_GameControl.setBtnPlayEnabled(false);
                                setData(m_bt); 
                                m_BarMachine.SetAutoStopTick(8, GameRoot.instance.m_GameControl.IsTurbo()); 
                            }else if(m_bSpecialMode)
                            {
                                m_bClick = true;
                                GameRoot.instance.m_GameControl.setBtnPlayEnabled(false);
                                setData(m_bt);
                                m_BarMachine.SetAutoStopTick(8, GameRoot.instance.m_GameControl.IsTurbo() );
                            }else
                                setGameStep(enumIGameStep.Expect);
                        }
                        
                        // A player stop makes the same choice as the auto stop, but on the first
                        // counted tick after the press instead of at m_iTurboTime.
                        if (m_bStop && !m_bClick) 
                        {
                            if(m_MissionList.m_iExpectIndex == -1 && !GameRoot.instance.m_GameControl.IsTurbo() )
                            {
                                m_bClick = true;
                                m_iStopTick = 5; 
                                setData(m_bt); 
                                m_BarMachine.SetAutoStopTick(8, false );
                            }else if(m_MissionList.m_iExpectIndex == -1 && GameRoot.instance.m_GameControl.IsTurbo() || 
                                     m_MissionList.m_iExpectIndex != -1 && GameRoot.instance.m_GameControl.IsTurbo() )
                            {
                                m_bClick = true;
                                m_iStopTick = 8;
                                setData(m_bt); 
                                m_BarMachine.SetAutoStopTick(m_iStopTick, GameRoot.instance.m_GameControl.IsTurbo() );
                            }else if(m_bSpecialMode)
                            {
                                m_bClick = true;
                                GameRoot.instance.m_GameControl.setBtnPlayEnabled(false);
                                setData(m_bt); 
                                m_BarMachine.SetAutoStopTick(8, GameRoot.instance.m_GameControl.IsTurbo() );
                            }
                            else 
                                setGameStep(enumIGameStep.Expect); 
                        }
                    }
                    break;
                // Both branches below run the same timeline. m_iExpectTick comes from OnExpect:
                // with OnExpect(40) and no stop pressed it is 60. The sound then plays at 55, the
                // slowdown and bonus frame start at 60, the animation stops at 118, the frame
                // stops at 120, and the step leaves at 128. It goes to SpecialMode in free rounds
                // and to BonusGame otherwise.
                case enumIGameStep.Expect:
                    m_iTick++;
                    if (m_bStop)
                    {
                        // Tick 1 sends the targets and asks the reels for the expectation stop.
                        // m_iExpectTick stays 0 until OnExpect fires.
                        if (m_iTick == 1)
                        {
                            setData(m_bt);
                            m_BarMachine.SetExpectStopTick(10, 62, m_MissionList.m_iExpectIndex, m_MissionList.m_iExpectIndexBonus);
                        } else if (m_iTick == m_iExpectTick-5) {
                            SoundManager.GetInstance.PlayFxSound(6);
                        }else if (m_iTick == m_iExpectTick)
                        {
                            m_BarMachine.SetExpectSpeed();
                            m_IconAni.PlayBonusFrame();

                            if (m_MissionList.m_bExpectBonus)
                            {
                                m_IconAni.setBonusMode(true);
                                m_BarMachine.setIconAlpha(m_MissionList.getGridExpectAni());
                                m_IconAni.setIconListB(m_MissionList.getGrid());
                                m_IconAni.setAniPlay(m_MissionList.getGridExpectAni());
                            }
                        }else if (m_iTick == m_iExpectTick + 58)
                        {
                            m_IconAni.stopAni();
                            m_IconAni.setBonusMode(false);
                            m_BarMachine.setAllIconAlpha();
                        }
                        else if (m_iTick == m_iExpectTick + 60)
                        {
                            m_IconAni.StopBonusFrame();
                        }
                        else if (m_iTick == (m_iExpectTick + 68))
                        {
                            if (m_bSpecialMode)
                            {
                                setGameStep(enumIGameStep.SpecialMode);
                            }else setGameStep(enumIGameStep.BonusGame);
                        }
                    }
                    else
                    {
                        if (m_iTick == 1)
                        {
                            setData(m_bt);
                            m_BarMachine.SetExpectStopTick(10, 62, m_MissionList.m_iExpectIndex, m_MissionList.m_iExpectIndexBonus);
                        }else if (m_iTick == m_iExpectTick-5) {
                            SoundManager.GetInstance.PlayFxSound(6);
                        }
                        else if (m_iTick == m_iExpectTick)
                        {
                            m_BarMachine.SetExpectSpeed();
                            m_IconAni.PlayBonusFrame();

                            if (m_MissionList.m_bExpectBonus)
                            {
                                m_IconAni.setBonusMode(true);
                                m_BarMachine.setIconAlpha(m_MissionList.getGridExpectAni());
                                m_IconAni.setIconListB(m_MissionList.getGrid());
                                m_IconAni.setAniPlay(m_MissionList.getGridExpectAni());
                            }
                        }
                        else if (m_iTick == m_iExpectTick + 58)
                        {
                            m_IconAni.stopAni();
                            m_IconAni.setBonusMode(false);
                            m_BarMachine.setAllIconAlpha();
                        }
                        else if (m_iTick == m_iExpectTick + 60)
                        {
                            m_IconAni.StopBonusFrame();
                        }
                        else if (m_iTick == (m_iExpectTick + 68))
                        {
                            if (m_bSpecialMode)
                            {
                                setGameStep(enumIGameStep.SpecialMode);
                            }else setGameStep(enumIGameStep.BonusGame);
                        }

                    }
                    break;
                // Reached only by spins with a bonus, since the entry action passes other spins on
                // to Score. Ticks 15 to 330 stage the change into the bonus scene. The step has no
                // timed exit: it leaves when WaitAlpha, started from OnBonusOver, sets BonusEnd.
                case enumIGameStep.BonusGame:
                    m_iTick++;
                    if (m_iTick == 15)
                    {
                        // The 3D camera is turned on here for the bonus scene, and WaitAlpha turns
                        // it off again.
                        setBonus3DCamera(true);

                        SoundManager.GetInstance.StopSound_BG();
                        SoundManager.GetInstance.PlayFxSound(13);
                        m_BarMachine.setIconAlpha(m_MissionList.getGridBonusAni());
                        m_BarMachine.setIconGray(m_MissionList.getGridBonusAni());
                        m_IconAni.setBonusMode(true);
                        m_IconAni.setIconListB(m_MissionList.getGrid());
                        m_IconAni.setAniPlay(m_MissionList.getGridBonusAni());
                    }
                    else if (m_iTick == 72)
                    {
                        CloseMaskLineAni();
                        OnNorGameEnd();
                    }
                    else if (m_iTick == 100)
                    {
                        m_NormalAni.inBonusAni(true);
                        m_InBonusAni.playRockAni();
                    }
                    else if (m_iTick == 130)
                    {
                        m_NormalAni.onBoxDrop();
                        m_InBonusAni.stopShake();
                        SoundManager.GetInstance.PlayFxSound(15);
                    }
                    else if (m_iTick == 182)
                    {
                        m_InBonusAni.stopRock();
                        m_InBonusAni.PlayDragonBig();
                    }
                    else if (m_iTick == 192)
                    {
                        m_SceneAlpha.PlayBonusScene();
                        m_InBonusAni.PlayFadeOutBg();
                    }
                    else if (m_iTick == 210)
                    {
                        m_BonusGame.PlaySpine();
                    }
                    else if (m_iTick == 211)
                    {
                        m_BonusGame.SpineAlpha();
                    }
                    else if (m_iTick == 240)
                    {
                        m_BonusGame.OnDragonLower();
                    }
                    else if (m_iTick == 250)
                    {
                        SoundManager.GetInstance.PlaySound_BG(14, false);
                    }
                    else if (m_iTick == 278)
                    {
                        SoundManager.GetInstance.PlayFxSound(7);
                        SoundManager.GetInstance.PlayFxSound(9);
                    }
                    else if (m_iTick == 300)
                    {
                        m_BonusGame.OnDragonShake();
                    }
                    else if (m_iTick == 330)
                    {
                        m_BonusGame.StopShake();
                        m_BonusGame.BoxNumAlpha();
                        m_InBonusAni.Finish();
                    }
                    break;
                // Intro to the free game, entered from scoring when the round count is 5. It shows
                // the message and big icon, fades in the free frame and smoke, and shows the
                // counter at one below the round count. At tick 168 it starts the first free spin.
                case enumIGameStep.FreeAni:
                    m_iTick++;
                    if (m_iTick == 20)
                    {
                        CloseMaskLineAni();
                        m_NormalAni.PlayMsgFreeGame();
                    }
                    else if (m_iTick == 21)
                    {
                        m_IconAni.openBigIcon(m_MissionList.m_iSpecialMode);
                    }
                    else if (m_iTick == 65)
                    {
                        m_NormalAni.playFreeAni(2);
                    }
                    else if (m_iTick == 85)
                    {
                        m_FreeAlpha.PlayFadeIn();
                    }
                    else if (m_iTick == 90) {
                        m_SceneAlpha.setSmoke(true);
                    }
                    else if (m_iTick == 128)
                    {
                        m_FreeNum.PlayFreeSpin(m_iSpecialRound - 1);
                        m_FreeNum.reset();
                    }
                    else if (m_iTick == 168)
                    {
                        // Starts a free spin. Cell 16 is locked, the reels start, and the head of
                        // m_SpecialData is played through RxStartGame and then dropped so the next
                        // round takes the next board. RxStartGame leaves the step in ReadyStop
                        // within this frame. From here on, m_bSpecialMode sends reel stops to
                        // SpecialMode.
                        m_BarMachine.setLock(16, true);
                        setGameStep(enumIGameStep.Play);
                        ByteArray m_btFreeData = getFreeArray(m_SpecialTime);
                        m_SpecialData.RemoveAt(0);
                        RxStartGame(m_btFreeData);
                        m_BarMachine.setNoRunStop(1);
                        m_MissionList.setGridIndex(m_MissionList.getGrid(), GameRoot.instance.m_GameControl.totalBetValue);
                        m_IconAni.StopTransform();
                        m_bSpecialMode = true;
                        FreeTool.gameObject.SetActive(false);
                    }
                    else if (m_iTick == 198)
                    {
                        setGameStep(enumIGameStep.SpecialMode);
                    }
                    break;
                // Runs between free rounds after a win in any special mode except 0, which the
                // entry action sends to NoSpecialModeAni. It swaps the big icon by mode and sets
                // cell 16 by level: level 1 gives icon 1 and level 2 gives icon 0. It then updates
                // the counter and at tick 88 starts the next free spin as FreeAni does.
                case enumIGameStep.SpecialModeAni:
                    m_iTick++;
                    if(m_iTick == 11)
                    {
                        CloseMaskLineAni();
                        m_IconAni.closeDragonLoop();
                    }
                    else if (m_iTick == 12)
                    {
                        m_IconAni.closeBigIcon();
                        if (m_MissionList.m_iSpecialMode == 2)
                        {
                            m_IconAni.PlayTransform(0);
                        }else if (m_MissionList.m_iSpecialMode == 1)
                        {
                            m_IconAni.PlayTransform(1);
                        }
                    }
                    else if (m_iTick == 23)
                    {
                        // This call passes the mode minus one, while the other openBigIcon calls
                        // pass the mode itself.
                        m_IconAni.openBigIcon(m_MissionList.m_iSpecialMode-1);
                    }
                    else if (m_iTick == 38)
                    {
                        if (m_SpecialTime == 1)
                        {
                            m_BarMachine.setSpriteIconName(16, 1);
                            m_MissionList.setGrid(16,1);

                        }else if (m_SpecialTime == 2)
                        {
                            m_BarMachine.setSpriteIconName(16, 0);
                            m_MissionList.setGrid(16,0);
                        }

                        m_BarMachine.playIconAlpha1(16);
                    }
                    else if (m_iTick == 48)
                    {
                        m_FreeNum.PlayFreeSpin(m_iSpecialRound-1);
                    }

                    else if (m_iTick == 88)
                    {
                        if (m_SpecialTime <= 2)
                        {
                            m_BarMachine.setLock(16, true);
                            setGameStep(enumIGameStep.Play);
                            ByteArray m_btFreeData = getFreeArray(m_SpecialTime);
                            m_SpecialData.RemoveAt(0);
                            RxStartGame(m_btFreeData);
                            m_BarMachine.setNoRunStop(1);
                        }
                        m_MissionList.setGridIndex(m_MissionList.getGrid(), GameRoot.instance.m_GameControl.totalBetValue);
                       
                    }
                    else if(m_iTick == 100)
                    {
                        m_IconAni.StopTransform();
                        setGameStep(enumIGameStep.SpecialMode);
                    }
                    break;
                // Runs between free rounds after a round with no win, or in mode 0. It starts the
                // next free spin the same way, on a shorter timeline when nothing was won (ticks
                // 1, 3, 40) than after a win (ticks 11, 12, 51).
                case enumIGameStep.NoSpecialModeAni:
                    m_iTick++;
                    if (m_MissionList.m_NormalWinMoney > 0L) {
                        if(m_iTick == 11)
                        {
                            CloseMaskLineAni();
                            m_IconAni.openBigIcon(m_MissionList.m_iSpecialMode);
                        }else if(m_iTick == 12)
                        {
                            
                            m_BarMachine.playIconAlpha1(16);
                            m_FreeNum.PlayFreeSpin(m_iSpecialRound-1);
                        }else if(m_iTick ==51)
                        {
                            m_BarMachine.setLock(16, true);
                            setGameStep(enumIGameStep.Play);
                            ByteArray m_btFreeData = getFreeArray(m_SpecialTime);
                            m_SpecialData.RemoveAt(0);
                            RxStartGame(m_btFreeData);
                            m_BarMachine.setNoRunStop(1);
                            m_MissionList.setGridIndex(m_MissionList.getGrid(), GameRoot.instance.m_GameControl.totalBetValue);

                        }else if(m_iTick ==81)
                        {
                            m_IconAni.StopTransform();
                            setGameStep(enumIGameStep.SpecialMode);
                        }
                    }
                    else
                    {
                        if(m_iTick == 1)
                        {
                            CloseMaskLineAni();
                            m_IconAni.openBigIcon(m_MissionList.m_iSpecialMode);
                        }else if(m_iTick == 3)
                        {
                            m_BarMachine.playIconAlpha1(16);
                            m_FreeNum.PlayFreeSpin(m_iSpecialRound-1);
                        }else if(m_iTick ==40)
                        {
                            m_BarMachine.setLock(16, true);
                            setGameStep(enumIGameStep.Play);
                            ByteArray m_btFreeData = getFreeArray(m_SpecialTime);
                            m_SpecialData.RemoveAt(0);
                            RxStartGame(m_btFreeData);
                            m_BarMachine.setNoRunStop(1);
                            m_MissionList.setGridIndex(m_MissionList.getGrid(), GameRoot.instance.m_GameControl.totalBetValue);

                        }else if(m_iTick ==70)
                        {
                            m_IconAni.StopTransform();
                            setGameStep(enumIGameStep.SpecialMode);
                        }
                    }
                    break;
                // Runs once a free round's reels stop. Below level 2, the first m_SpecialTime + 1
                // seats from CData burn and become wild, written as 8 into the grid and rescored
                // at tick 32. At level 2, m_iSpecialType opens the windows and runs the four-seat
                // fire dragon. Both paths remove the used seats from CData, raise the level after
                // a winning round and go on to Score.
                case enumIGameStep.SpecialMode:
                    m_iTick++;
                    if (m_SpecialTime < 2)
                    {
                        if (m_iTick == 1)
                        {
                            m_IconAni.openBigIcon(m_MissionList.m_iSpecialMode);
                            if (!m_NormalAni.m_bWindows)
                            {
                                m_NormalAni.OpenWindows();
                            }
                        }
                        if (m_iTick == 2)
                        {
                            m_IconAni.closeBigIcon();
                            m_bSpecialMode = true;

                            m_BarMachine.setSpecialIcon(true);
                            m_BarMachine.setBonusIconAlpha0();
                            m_IconAni.setIconListB(16, m_MissionList.getGrid()[16]);
                            m_IconAni.setAniPlay(16);
                        }else if (m_iTick == 17)
                        {
                            // The seats are read when the burn starts. At level 1 seats 0 and 1
                            // burn; at level 0 only seat 0 burns.
                            Tempfire = m_Data.getSpecialSeat();
                            for (int i = 0; i < m_SpecialTime + 1; i++)
                            {
                                m_BarMachine.playIconAlpha0(Tempfire[i]);
                            }
                            for (int i = 0; i < m_SpecialTime + 1; i++)
                            {
                                m_NormalAni.setIconFire(Tempfire[i], true);
                            }
                            SoundManager.GetInstance.PlayFxSound(12);
                        }
                        else if (m_iTick == 32)
                        {
                            for(int i = 0; i <m_SpecialTime + 1; i++)
                            {
                                m_BarMachine.setWildIcon(Tempfire[i]);
                                m_IconAni.setIconList(Tempfire[i], 8,false);
                                m_IconAni.setAniPlay(Tempfire[i]);
                                m_MissionList.setGrid(Tempfire[i],8);
                            }
                            m_MissionList.setGridIndex(m_MissionList.getGrid(), GameRoot.instance.m_GameControl.totalBetValue);
                         }else if(m_iTick == 61)
                         {
                            m_IconAni.stopAni(16);
                            m_IconAni.openBigIcon(m_MissionList.m_iSpecialMode);
                            
                         }else if (m_iTick == 91)
                         {
                            m_IconAni.stopAni();
                            m_IconAni.openBigIcon(m_MissionList.m_iSpecialMode);
                            m_BarMachine.setAllIconAlpha();
                            m_NormalAni.closeIconFire();

                            // Removes from CData as many seats as burned this round.
                            for(int i = 0; i <m_SpecialTime + 1; i++)
                            {
                                m_Data.reMoveSeat();
                            }
                         }
                         else if (m_iTick == 92)
                         {
                             // After a win the level rises by one, capped at 2: 1 becomes 2, and 2
                             // stays 2.
                             if (m_iSpecialRound >= 0)
                             {
                                 if (m_MissionList.m_NormalWinMoney > 0L)
                                     m_SpecialTime = m_SpecialTime >= 2 ? 2 : m_SpecialTime + 1;
                                 setGameStep(enumIGameStep.Score);
                                 break;
                             }
                         }
                         else if(m_iTick == 107)
                         {
                             if (m_iSpecialRound >= 0)
                             {
                                 if (m_MissionList.m_NormalWinMoney > 0L)
                                     m_SpecialTime = m_SpecialTime >= 2 ? 2 : m_SpecialTime + 1;
                                 setGameStep(enumIGameStep.Score);
                                 break;
                             }
                         }
                    }
                    else if (m_iSpecialType ==0)
                    {
                        // Level 2, sub-step 0. If the windows are closed it opens them and moves
                        // on at tick 31; if they are already open it moves on at once. Each move
                        // resets m_iTick.
                        if (!m_NormalAni.m_bWindows)
                        {
                            if (m_iTick == 1)
                            {
                                m_IconAni.openBigIcon(m_MissionList.m_iSpecialMode);
                                if (!m_NormalAni.m_bWindows)
                                {
                                    m_NormalAni.OpenWindows();
                                }
                            }else if(m_iTick == 31)
                            {
                                m_iSpecialType = 1;
                                m_iTick = 0;
                            }
                        }
                        else
                        {
                            m_iSpecialType = 1;
                            m_iTick = 0;
                        }
                    }else if (m_iSpecialType == 1)
                    {
                        // Sub-step 1 checks the windows only on tick 5.
                        if (m_iTick == 5 && m_NormalAni.m_bWindows)
                        {
                            m_iSpecialType = 2;
                            m_iTick = 0;
                        }
                    }
                    else if(m_iSpecialType == 2)
                    {
                        if (m_iTick == 1)
                        {
                            // Sub-step 2, tick 1. It reads the seats, starts the fire dragon for
                            // CData's fire round and sets m_iStopTime from that round, which the
                            // later ticks depend on.
                            Tempfire = m_Data.getSpecialSeat();
                            m_bSpecialMode = true;

                            m_BarMachine.setSpecialIcon(true);
                            m_BarMachine.setBonusIconAlpha0();
                            m_IconAni.setIconListB(16, m_MissionList.getGrid()[16]);
                            m_IconAni.PlayFireDragon();
                            m_DragonHead.Play(m_Data.getFireRound());
                            m_NormalAni.setRoundFire(m_Data.getFireRound());

                            getRoundFireTime(m_Data.getFireRound());
                        }else if (m_iTick == 5)
                        {
                            SoundManager.GetInstance.PlayFxSound(11);
                        }
                        else if (m_iTick == 15)
                        {
                            m_NormalAni.setDragonFire(true, m_Data.getFireRound());
                        }
                        else if (m_iTick == 59)
                        {
                            m_IconAni.OpenBigIcon();
                        }
                        else if (m_iTick == 60)
                        {
                            m_IconAni.StopFireDragon();
                            m_IconAni.playDragonLoop();
                        }
                        else if (m_iTick == m_iStopTime)
                        {
                            // Counted from the round's stop time: the four seats fade at
                            // m_iStopTime, get their fire one tick later and turn wild 44 ticks
                            // later. For fire round 0 (stop time 35) that is ticks 35, 36 and 79.
                            for (int i = 0; i < 4; i++)
                            {
                                m_BarMachine.playIconAlpha0(Tempfire[i]);
                            }
                        }
                        else if (m_iTick == m_iStopTime + 1)
                        {
                            m_IconAni.setFireIndex(Tempfire);
                        }
                        else if (m_iTick == m_iStopTime + 44)
                        {
                            for (int i = 0; i < 4; i++)
                            {
                                m_BarMachine.setWildIcon(Tempfire[i]);
                                m_MissionList.setGrid(Tempfire[i],8);
                            }
                            m_MissionList.setGridIndex(m_MissionList.getGrid(), GameRoot.instance.m_GameControl.totalBetValue);
                        }
                        else if (m_iTick == 89 && m_Data.getFireRound() == 3 || m_iTick == 96 && m_Data.getFireRound() == 2 ||
                            m_iTick == 99 && m_Data.getFireRound() == 0 || m_iTick == 105 && m_Data.getFireRound() == 1)
                        {
                            // Each fire round has its own end. Effects stop at tick 89, 96, 99 or
                            // 105 for rounds 3, 2, 0 and 1. One tick later the level rises on a
                            // win, the fire round and four seats are removed from CData, and
                            // scoring starts.
                            StopDrange();

                        }
                        else if (m_iTick == 90 && m_Data.getFireRound() == 3 || m_iTick == 97 && m_Data.getFireRound() == 2 ||
                            m_iTick == 100 && m_Data.getFireRound() == 0 || m_iTick == 106 && m_Data.getFireRound() == 1)
                        {
                            if (m_MissionList.m_NormalWinMoney > 0L)
                                m_SpecialTime = m_SpecialTime >= 2 ? 2 : m_SpecialTime + 1;
                            
                            m_iSpecialType = 0;
                            m_Data.reMoveFireRound();
                            for (int i = 0; i < 4; i++)
                            {
                                m_Data.reMoveSeat();
                            }
                            setGameStep(enumIGameStep.Score);
                        }
                    }
                    break;
                case enumIGameStep.Score:
                    m_iTick++;
                    // Sub-step 0. At tick 10 it highlights the winning icons and takes the win.
                    // The count-up starts at 30, and at 33 the scene shakes when CMissionList
                    // flags it. From tick 95 it waits for the count-up to finish.
                    if (m_iScoreStep == 0)
                    {
                        if (m_iTick == 10)
                        {
                            m_BarMachine.setIconAlpha(m_MissionList.getGridAni());
                            m_BarMachine.setIconGray(m_MissionList.getGridAni());
                            m_IconAni.setIconListB(m_MissionList.getGrid());
                            m_IconAni.setIconSound(m_MissionList.getGridAni(), m_MissionList.getGrid());
                            if (!m_bSpecialMode)
                            {
                                m_IconAni.setFramePicAniPlay(m_MissionList.getGridAni(), m_bSpecialMode);
                            }
                            else
                            {
                                m_IconAni.setSpecialFramePicAniPlay(m_MissionList.getGridAni(), m_bSpecialMode);
                            }
                            m_iWinScore = m_MissionList.m_NormalWinMoney;
                        }
                        else if (m_iTick == 30)
                        {
                            showScore((int)m_iWinScore);
                        }
                        else if (m_iTick == 33)
                        {
                            if (m_MissionList.m_bIconSpecial)
                            {
                                if (m_bSpecialMode)
                                {
                                    m_NormalAni.setFreeShakeScen(true);
                                }
                                else
                                {
                                    m_NormalAni.setShakeScen(true);
                                }
                            }
                        }
                        else if (m_iTick >= 95)
                        {
                            // This is checked every tick from tick 95 on, until the count-up has
                            // finished.
                            if (m_Score.IsRunOver_Add())
                            {
                                // Resetting m_iTick gives sub-step 1 its own 10-tick wait.
                                m_Score.SetScoreMove();
                                m_iTick = 0;
                                m_iScoreStep = 1;
                            }
                        }
                    }
                    else if (m_iScoreStep == 1)
                    {
                        // Sub-step 1 waits 10 ticks and then sends the particles to their target.
                        if (m_iTick == 10)
                        {
                            m_ParticleEffect.MoveToTarget();
                            m_iTick = 0;
                            m_iScoreStep = 2;
                        }
                    }
                    else if (m_iScoreStep == 2)
                    {
                        // Sub-step 2. Once the score has moved, the win is added to GameControl's
                        // scoreValue, which GameEnd reads as the spin total, and the next step is
                        // chosen. Mode -1 or 0 rounds left goes to FreeFadeOut. Exactly 5 rounds
                        // starts the intro. No win, or mode 0, goes to NoSpecialModeAni; anything
                        // else goes to SpecialModeAni.
                        if (m_Score.IsRunOver_Move())
                        {
                            m_ParticleEffect.Reset();
                            m_Score.Reset();
                            GameRoot.instance.m_GameControl.scoreValue += (int)m_iWinScore;
                            if (m_MissionList.m_iSpecialMode == -1 || m_iSpecialRound == 0)
                            {
                                setGameStep(enumIGameStep.FreeFadeOut);
                            }
                            else if (m_iSpecialRound == 5)
                            {
                                setGameStep(enumIGameStep.FreeAni);
                            }
                            else if (m_MissionList.m_NormalWinMoney <= 0L || m_MissionList.m_iSpecialMode == 0)
                            {
                                setGameStep(enumIGameStep.NoSpecialModeAni);
                            }
                            else
                            {
                                setGameStep(enumIGameStep.SpecialModeAni);
                            }
                        }
                    }
                    break;
                // Runs only with the windows open. The else-if chain tests 61 before 37, but no
                // two tests match the same tick. The big-frame transforms run only when 0 rounds
                // are left and the frame is playing, and at tick 104 the spin ends.
                case enumIGameStep.FreeFadeOut:
                    m_iTick++;
                    if (m_iTick == 1)
                    {
                        m_FreeOverAni.PlayFadeIn();
                        m_SceneAlpha.PlaySmokeAni();
                    }
                    else if (m_iTick == 61)
                    {
                        m_FreeOverAni.PlayFadeOut();
                        m_SceneAlpha.setSmoke(false);
                    }
                    else if (m_iTick == 37)
                    {
                        if (m_MissionList.m_iSpecialMode != -1 &&
                            m_iSpecialRound == 0)
                        {
                            if (m_IconAni._BigframePlaying)
                                m_IconAni.PlayFrameTransform(2);
                        }
                    }
                    else if (m_iTick == 60)
                    {
                        // The windows close at tick 60 only if they are still open.
                        if (m_NormalAni.m_bWindows)
                        {
                            m_FreeAlpha.PlayFadeOut();
                            m_IconAni.Stop16FrameTransform();
                            m_IconAni.closeDragonLoop();
                            m_NormalAni.CloseWindows();
                        }
                    }
                    else if (m_iTick == 84)
                    {
                        if (m_iSpecialRound == 0) {
                            if (m_IconAni._BigframePlaying)
                                m_IconAni.Play16Frame();
                        }
                    }
                    else if (m_iTick == 94)
                    {
                        m_IconAni.StopFrameTransform();
                    }
                    else if (m_iTick == 104)
                    {
                        setGameStep(enumIGameStep.OverGame);
                    }
                    break;
            }
        }

        /// <summary>
        /// Button entry point. It passes index 0, which the test GUI selection replaces in test
        /// mode.
        /// </summary>
        public void onBtnPlayClick()
        {
            onPlayClick ();
        }

        /// <summary>
        /// Test scenario for the current spin; OnBonusMsgEnd also passes it to the bonus game.
        /// </summary>
        int iTestIndex = 0;
        /// <summary>
        /// True from the start of a spin until OnScoreEnd. Only test mode checks it, to block a
        /// second start.
        /// </summary>
        public bool bPlay;
        /// <summary>
        /// One button both starts and stops a spin: during Play, SetData or ReadyStop a press only
        /// requests a stop. Otherwise it checks the bet, and in live play the balance, then sends
        /// the bet, takes the money off locally and waits in Play for the result. In test mode it
        /// builds the result from CDeck and feeds it to RxStartGame at once.
        /// </summary>
        public void onPlayClick(int index = 0){
            iTestIndex = index;
            // With the test GUI open, or in test mode, the GUI selection replaces the index unless
            // the index is 10.
            if (bOpenGUI || GameRoot.instance.m_bTestMode) {
                if (index != 10)
                    iTestIndex = iTest;
            }

            if (iTestIndex == 9) {
                SoundManager.GetInstance.PlaySound_BG(4, false);
            }
            //進行中,按下事件
            if (m_eGameStep == enumIGameStep.Play || m_eGameStep == enumIGameStep.SetData ||
                m_eGameStep == enumIGameStep.ReadyStop)
            {
                GameRoot.instance.m_GameControl.setBtnPlayEnabled(false);
                m_bStop = true;
                return;
            }

            if (GameRoot.instance.m_bTestMode && bPlay)
                return;

            // Bets count in hundreds: a total bet of 99 gives 0 and no spin starts, while 100
            // gives 1.
            long iMinBetValue = GameRoot.instance.m_GameControl.totalBetValue / 100L;
            //防呆,押住注為0之前，不開始
            if (iMinBetValue <= 0L)
            {
                return;
            }

            // m_bStop stays set until OnScoreEnd, so no new spin can start before the last one has
            // closed.
            if (m_bStop)
            {
                return;
            }
            
            if (!GameRoot.instance.m_bTestMode) {
                //防呆,押注值為0之前，不開始--------------------
                if (GameRoot.instance.m_GameControl.totalBetValue <= 0L)
                {
                    return;
                }

                //算出可押注個條總數值
                long iMoney;
                if(MachineSelector.isSilverMode)
                    iMoney = Lobby.BasicInfo.Silver;
                else
                    iMoney = Lobby.BasicInfo.Money;

                // The balance checked is silver in silver mode and money otherwise. System message
                // 32 is shown, with its currency word swapped in silver mode.
                if (iMoney < GameRoot.instance.m_GameControl.totalBetValue)
                {
                    string msg = Utility.RentetiaUtility.GetSystemMsg(32);
                    if(MachineSelector.isSilverMode)
                        msg = msg.Replace("星幣","銀幣");
                    
                    UIMsgBox.Show(msg, null,null);
                    return;
                }
                //送封包 ---------------------------
                byte[] btBet = new byte[] { 20, (byte)(GameRoot.instance.m_GameControl.totalBetValue/100) };

				// The packet is passed by ref, so whatever array UseDockCard leaves in btBet is
				// the one sent.
				Lobby.ItemPanel.UseDockCard(ref btBet);

                //送封包
                bool bOK = GameNetworkMgr.Current.SendRequest(btBet);
                // If sending fails, nothing has changed yet: no money has been taken and the step
                // stays as it was.
                if (!bOK)
                {
                    return;
                }

                //把錢扣掉
                if(MachineSelector.isSilverMode)
                    Lobby.BasicInfo.Silver -= GameRoot.instance.m_GameControl.totalBetValue;
                else
                    Lobby.BasicInfo.Money -= GameRoot.instance.m_GameControl.totalBetValue;
            
                //---------------------------
                bPlay = true;
                // Play starts the reels, and the spin waits there until RxStartGame moves the step
                // to ReadyStop. The balance just taken off is replaced by the server's figure in
                // OnScoreEnd if the two differ.
                setGameStep(enumIGameStep.Play);
                m_youWon.FadeOut(5);
                CloseMaskLineAni();
                m_IconAni.ResetAniLoop();
                GameRoot.instance.m_GameControl.setBtnPlayEnabled(false);
                GameRoot.instance.m_GameControl.setBtnBetEnabled(false);
                GameRoot.instance.m_GameControl.setBtnExitEnabled(false);
				GameRoot.instance.m_GameControl.m_HistoricalInfo._bPlaying=true;
            }else {
                //直押正常值測試用
                if (GameRoot.instance.m_GameControl.totalBetValue <= 0L)
                {
                    return;
                }
                bPlay = true;
                setGameStep(enumIGameStep.Play);
                // Test path: CDeck builds the chosen scenario, the 7-argument setTestData loads it
                // and getData returns the board bytes. RxStartGame then reads them without any
                // wait in Play.
                m_Deck.CreateData(iTestIndex);
                m_Data.setTestData(m_Deck.getSpecialData(), m_Deck.getBonusData(), m_Deck.getAryBonusType(),
                m_Deck.getSpecialSeat(), m_Deck.getLongData(),m_Deck.getFireRound(),m_Deck.iFreeRound);
                m_iSpecialRound = m_Data.getiFreeRound();

                byte[] testdata = m_Data.getData();
                ByteArray testbt = new ByteArray(testdata);
                m_youWon.FadeOut(5);
                CloseMaskLineAni();
                m_IconAni.ResetAniLoop ();

                GameRoot.instance.m_GameControl.setBtnPlayEnabled(false);
                GameRoot.instance.m_GameControl.setBtnBetEnabled(false);
                GameRoot.instance.m_GameControl.setBtnExitEnabled(false);

                RxStartGame(testbt);
            }
        }

        public void onIconAniFinish(int index)
        {
            m_BarMachine.setWildIcon(index);
        }

        /// <summary>
        /// Restores the alpha of every icon and stops icon animations; the flag is passed on to
        /// stopAni.
        /// </summary>
        public void CloseMaskLineAni(bool b=false)
        {
            m_BarMachine.setAllIconAlpha();
            m_IconAni.stopAni(b);
        }

        //把結果停止格號送求出來,使bar機器進行中可以停格
        public void OnBarStart()
        {
            // Sets m_bStart, which ReadyStop needs. Outside free rounds it also turns the play
            // button into an enabled stop button, so a press can set m_bStop.
            if (!m_bSpecialMode)
            {
                GameRoot.instance.m_GameControl.setBtnPlayEnabled(true);
                GameRoot.instance.m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Stop);
            }
            m_bStart = true;
        }

        /// <summary>
        /// Moves on when the reels stop. It does nothing when a bonus expectation is running
        /// without turbo outside free rounds and the step is no longer ReadyStop; in that case the
        /// Expect timeline moves on by itself at m_iExpectTick + 68.
        /// </summary>
        public void OnBarStop()
        {
            if (m_MissionList.m_bExpectBonus == false ||
                GameRoot.instance.m_GameControl.IsTurbo() == true || m_bSpecialMode ||
                (m_MissionList.m_bExpectBonus == true && GameRoot.instance.m_GameControl.IsTurbo() == false && m_eGameStep == enumIGameStep.ReadyStop))
            {
                m_IconAni.StopBonusFrame();
                m_BarMachine.setAllIconAlpha();
                m_IconAni.stopAni();
                if (m_bSpecialMode)
                {
                    setGameStep(enumIGameStep.SpecialMode);
                }else setGameStep(enumIGameStep.BonusGame);
            }
        }
        /// <summary>
        /// Clears every fire effect and icon animation at the end of a four-seat fire round.
        /// </summary>
        public void StopDrange()
        {
            m_BarMachine.setAllIconAlpha();
            m_IconAni.stopAni();
            m_IconAni.ResetFire();
            m_NormalAni.ResetFire();
            m_NormalAni.closeIconFire();
        }

        /// <summary>
        /// Subscribed to CNormalAni's finish event in Start. It fades the big sprite from alpha 1
        /// to 0.
        /// </summary>
        private void OnCloseWindows()
        {
            m_IconAni.playBigSpriteAlpha(1f, 0f, 5);
        }

        /// <summary>
        /// Starts the fade into the bonus; the bonus timeline calls this at tick 72.
        /// </summary>
        public void OnNorGameEnd()
        {
            m_InBonusAni.PlayInBonusAlpha();
        }

        /// <summary>
        /// Switches the scene to the bonus and starts the bonus game with the current test index.
        /// </summary>
        public void OnBonusMsgEnd()
        {
            m_SceneAlpha.PlayNorToBonusGame();
            m_InBonusAni.PlayFadeInBg();
            m_BonusGame.initBonusGame(iTestIndex);
        }

        /// <summary>
        /// Gives the scene change 1.5 seconds before the bonus becomes playable.
        /// </summary>
        public IEnumerator WaitBonus()
        {
            yield return new WaitForSeconds(1.5f);
            m_BonusGame.OnSceneOverToPlay();
        }

        /// <summary>
        /// Returns from the bonus by switching the scene and restoring the normal game. After 2
        /// seconds it resets the bonus frame, turns off the 3D camera and sets BonusEnd, which
        /// passes on to Score.
        /// </summary>
        public IEnumerator WaitAlpha()
        {
            m_SceneAlpha.PlayBonusToNorGame();
            m_InBonusAni.Reset();
            m_NormalAni.GoNorGame();
            m_BarMachine.setAllIconAlpha();
            yield return new WaitForSeconds(2f);
            m_BonusGame.ResetFrame();
            setBonus3DCamera(false);
            setGameStep(enumIGameStep.BonusEnd);
        }

        /// <summary>
        /// Subscribed to CInBonusAni's finish event in Start. It hands over to the bonus game and
        /// starts WaitBonus.
        /// </summary>
        private void OnBonusInGameOver()
        {
            m_NormalAni.GoBonusGame();
            m_InBonusAni.Reset();
            m_NormalAni.BonusShine();
            Coroutine CO_Wait = StartCoroutine(WaitBonus());
        }

        /// <summary>
        /// Subscribed to the bonus game's end event in Start. StartCoroutine runs WaitAlpha up to
        /// its first yield at once, so the scene switch happens before bonus mode is turned off and
        /// background sound 4 starts.
        /// </summary>
        private void OnBonusOver()
        {
            Coroutine Wait = StartCoroutine(WaitAlpha());
            m_IconAni.setBonusMode(false);
            SoundManager.GetInstance.PlaySound_BG(4, true);
        }

        /// <summary>
        /// Subscribed to the reels' expectation event. It sets when the Expect slowdown begins, two
        /// ticks sooner if stop was pressed: index 40 gives 58 with a stop and 60 without.
        /// </summary>
        private void OnExpect(int index)
        {
            if (m_bStop)
            {
                m_iExpectTick = index+18;
            }
            else
            {
                m_iExpectTick = (index + 20);
            }
        }

        /// <summary>
        /// Starts the count-up and particles for the win; Score sub-step 0 then waits on
        /// IsRunOver_Add.
        /// </summary>
        public void showScore(int iScore)
        {
            m_Score.SetScore(iScore);
            m_Score.StartShow();
            m_ParticleEffect.PlayParticle(iScore);
        }

        /// <summary>
        /// Loads GameControl's scoreValue, the sum added at the end of each scoring in this spin,
        /// into m_iWinScore. Sound 3 plays only for a win without a big-win type, and the win panel
        /// fades in for any positive total.
        /// </summary>
        public void GameEnd()
        {
			//游戏结束
            m_iWinScore = GameRoot.instance.m_GameControl.scoreValue;
			
			GameRoot.instance.m_GameControl.RunScoreAfterFlash (false);
            if (m_iWinScore > 0L)
            {
                if (GameRoot.instance.m_GameControl.m_eBigWinType == Public.BigWinType.None)
                {
                    SoundManager.GetInstance.PlayFxSound(3);
                }
                m_youWon.FadeIn(5, GameRoot.instance.m_GameControl.scoreValue, GameRoot.instance.m_GameControl.m_eBigWinType);
            }
        }

        /// <summary>
        /// Closes the spin. Outside test mode it syncs the balance to the figure from rxData and
        /// logs the game. It then records history, clears every per-spin field, builds a new
        /// CMissionList and CData, and goes to NewGameAndReset, which starts the next spin when
        /// auto bet is on.
        /// </summary>
        public void OnScoreEnd()
        {
            if (!GameRoot.instance.m_bTestMode)
            {
                //改游戏结束收到的资讯----------
                long iMoney = 0L;
                if(MachineSelector.isSilverMode)
                    iMoney = Lobby.BasicInfo.Silver;
                else
                    iMoney = Lobby.BasicInfo.Money;

                if (iMoney != m_iServerMoney)
                {
                    if(MachineSelector.isSilverMode)
                        Lobby.BasicInfo.Silver = m_iServerMoney;
                    else
                        Lobby.BasicInfo.Money = m_iServerMoney;
                }
				//history的log
				GameRoot.instance.rxGameEnd();
            }

            GameRoot.instance.m_GameControl.m_HistoricalInfo.updateHistoricalData(m_MissionList.m_bBonus, GameRoot.instance.m_GameControl.totalBetValue, m_iWinScore,1);

            bPlay = false;
            m_iWinScore = 0L;
            m_iSpecialRound = 0;
            m_SpecialTime = 0;
            m_iExpectTick = 0;
            m_bData = false;
            m_bStop = false;
            m_bSpecialMode = false;
            m_MissionList  = new CMissionList();
            m_Data = new CData(); 
            m_SpecialData.Clear();
            m_FreeNum.reset(); 
            m_BarMachine.setSpecialIcon(false);
            m_BarMachine.setLock(16, false);
            m_IconAni.onGameEnd();
            m_IconAni.OnEndReset ();
            FreeTool.gameObject.SetActive(false);
            GameRoot.instance.m_GameControl.scoreValue = 0L;
            setGameStep(enumIGameStep.NewGameAndReset); 
        }

        /// <summary>
        /// Tick at which a fire round's seats start to fade: round 0 at 35, round 1 at 36, rounds 2
        /// and 3 at 28. Any other value keeps the current m_iStopTime.
        /// </summary>
        public void getRoundFireTime(int index)
        {
            switch (index)
            {
                case 0:
                    m_iStopTime = 35;
                    break;
                case 1:
                    m_iStopTime = 36;
                    break;
                case 2:
                    m_iStopTime = 28;
                    break;
                case 3:
                    m_iStopTime = 28;
                    break;
            }
        }

        /// <summary>
        /// Copies the head of m_SpecialData into a 17-byte buffer. A board with fewer values leaves
        /// the trailing bytes at 0, and callers remove the head afterwards.
        /// </summary>
        public ByteArray getFreeArray(int index){
            byte[] TempSpecialIndex = new byte[17];
            List<int> tempFreeData = m_SpecialData[0];
            for (int i = 0; i < tempFreeData.Count; i++)
            {
                TempSpecialIndex[i] = (byte)tempFreeData[i];
            }
            ByteArray freeData = new ByteArray(TempSpecialIndex);
            return freeData;
        }

        /// <summary>
        /// Puts the game back at NewGameAndReset, which enables the buttons and may start an auto
        /// spin.
        /// </summary>
        public void setNewGame()
        {
            setGameStep(enumIGameStep.NewGameAndReset);
        }
        
        #region POST_CLOUD_LOG

        public void PostCloudLog(string sTitile, string sMsg)
        {
            
        }

        #endregion

        void OnDestroy()
        {

        }

        /// <summary>
        /// Frame timing for RunTest, in DateTime ticks of 100 nanoseconds each.
        /// </summary>
        long lastCheckTime;

        long currentCheckTime;

        long deltaTime;

        int sleepTime;

        /// <summary>
        /// Scenario chosen in the test GUI; onPlayClick uses it as the test index.
        /// </summary>
        int iTest = 0;
        /// <summary>
        /// Whether the test panel is shown. While it is true, onPlayClick also takes the GUI
        /// selection.
        /// </summary>
        bool bOpenGUI = false;
        /// <summary>
        /// One label per test scenario; the selected position becomes the index given to
        /// CDeck.CreateData, and position 9 also restarts background sound 4 in onPlayClick.
        /// </summary>
        string[] toolBarName = new string[] { "一般", "不中獎", "特殊機制", "Bonus1局", "Bonus開寶箱", "Bonus隨機", "假吼+2局", "含火噴火燒框", "不解第二層", "Mute" };

        /// <summary>
        /// Keeps test-mode frames at least 30 ms apart by sleeping the main thread. 300000 ticks is
        /// 30 ms and dividing by 10000 gives milliseconds, so a 10 ms frame sleeps 20 ms. The first
        /// call, with lastCheckTime at 0, never sleeps.
        /// </summary>
        void RunTest () {
            currentCheckTime = System.DateTime.UtcNow.Ticks;
            deltaTime = currentCheckTime - lastCheckTime;

            if (deltaTime < 300000) {
                sleepTime = (int)((300000L - deltaTime) / 10000);
                System.Threading.Thread.Sleep(sleepTime);
            }

            lastCheckTime = System.DateTime.UtcNow.Ticks;
        }

        /// <summary>
        /// Test-mode panel: a button opens a list of scenarios, and the chosen one is shown under
        /// "Play:". Nothing is drawn outside test mode.
        /// </summary>
        void OnGUI() {
            if (!GameRoot.instance.m_bTestMode) {
                return;
            }

            if (!bOpenGUI) {
                GUILayout.BeginArea(new Rect(0,0,100,30));
                if (GUILayout.Button("Open UI")) {
                    bOpenGUI = true;
                }
                GUILayout.EndArea();
            } else {
                GUI.Box(new Rect(0,0,110, 300), "巨龍單機");
                GUILayout.BeginArea (new Rect (0, 0, 100, 640));
                GUILayout.Space (25);

                iTest = GUILayout.SelectionGrid (iTest, toolBarName, 1);
                GUILayout.Label ("Play:");
                GUILayout.Label (toolBarName[iTest]);

                if (GUILayout.Button("Close UI")) {
                    bOpenGUI = false;
                }

                GUILayout.EndArea ();
            }
        }
    }
}
