using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game70;

/**** 用來測試 Function 的 Game Main*/
namespace Game70
{
    /// <summary>
    /// Plays ten scripted replies, picked either by on-screen buttons or in turn by onSpinStart.
    /// Each reply reaches the listener half a second later, as if it came from the network.
    /// </summary>
    public class DemoGameMain : MonoBehaviour
    {
        private DemoListener Listener;
        /// <summary>
        /// Holds the last scripted reply; only its first byte and its last two bytes are copied
        /// into the packet that is sent.
        /// </summary>
        private byte[] testBT;
        /// <summary>
        /// Handle of the pending delayed reply, kept so that a newer request can cancel it before
        /// it fires.
        /// </summary>
        private Coroutine Mission;
        private bool isAutoSpin;
        /// <summary>
        /// Position in the scripted sequence; it wraps to 0 after MissionCount steps, so with 10
        /// the scenarios run 0,1,...,9,0,1 and so on.
        /// </summary>
        private int MissionIndex;
        private int MissionCount = 10;

        public void setDemoListener(DemoListener Listener)
        {
            this.Listener = Listener;
        }

        /// <summary>
        /// Called from GameMain.onClickSpin in combo mode: plays the scenario at MissionIndex, then
        /// moves the index on for the next spin.
        /// </summary>
        public void onSpinStart()
        {
            switch (MissionIndex)
            {
                case 0: onWinningStatus_0(); break;
                case 1: onWinningStatus_1(); break;
                case 2: onWinningStatus_2(); break;
                case 3: onWinningStatus_3(); break;
                case 4: onWinningStatus_4(); break;
                case 5: onWinningStatus_5(); break;
                case 6: onWinningStatus_6(); break;
                case 7: onWinningStatus_7(); break;
                case 8: onWinningStatus_8(); break;
                case 9: onWinningStatus_9(); break;
                default: break;
            }

            MissionIndex++;
            if (MissionIndex >= MissionCount)
            {
                MissionIndex = 0;
            }
        }

        /// <summary>
        /// isAutoSpin does two things: it shows the OnGUI buttons, and it makes sendPlayMission
        /// start the spin itself. GameMain sets it to the opposite of combo mode, so a spin that
        /// already called onSpinStart is not started a second time.
        /// </summary>
        public void setAutoSpin(bool isAuto)
        {
            isAutoSpin = isAuto;
        }

        /// <summary>
        /// Redrawn every frame. A click plays one fixed scenario, and because the buttons only show
        /// while isAutoSpin is true, the click also starts a spin.
        /// </summary>
        private void OnGUI()
        {
            if (!isAutoSpin)
                return;

            if (GUI.Button(new Rect(0, 0, 100, 40), "無win"))
            { onWinningStatus_0(); }
            if (GUI.Button(new Rect(100, 0, 100, 40), "狗"))
            { onWinningStatus_1(); }
            if (GUI.Button(new Rect(100, 40, 100, 40), "牛"))
            { onWinningStatus_2(); }
            if (GUI.Button(new Rect(0, 40, 100, 40), "斑馬"))
            { onWinningStatus_3(); }
            if (GUI.Button(new Rect(0, 80, 100, 40), "鱷魚"))
            { onWinningStatus_4(); }
            if (GUI.Button(new Rect(0, 120, 100, 40), "獅子"))
            { onWinningStatus_5(); }
            if (GUI.Button(new Rect(0, 160, 100, 40), "禿鷹"))
            { onWinningStatus_6(); }
            if (GUI.Button(new Rect(100, 160, 100, 40), "長頸鹿"))
            { onWinningStatus_7(); }
            if (GUI.Button(new Rect(0, 200, 100, 40), "狗+牛+斑馬"))
            { onWinningStatus_8(); }
            if (GUI.Button(new Rect(0, 240, 100, 40), "鱷魚+禿鷹+長頸鹿"))
            { onWinningStatus_9(); }
        }

        private void sendPlayMission()
        {
            // Only the latest request is kept, so two quick clicks produce one reply instead of
            // two.
            if (Mission != null)
            {
                StopCoroutine(Mission);
                Mission = null;
            }

            // The spin starts before the reply is scheduled, so the bars are already running when
            // receiveServerData arrives 0.5 seconds later.
            if (isAutoSpin)
            {
                Listener.onClickSpin();
            }
            Mission = StartCoroutine(delayToSendAnswer());
        }

        private IEnumerator delayToSendAnswer()
        {
            yield return new WaitForSeconds(0.5f);
            // The scripted answers keep the packed icons in their last two bytes; they are placed
            // after the three 8-byte values and 2 skipped bytes that receiveServerData reads.
            byte[] packet = new byte[1 + 8 * 3 + 2 + 2];
            // The first byte is copied unchanged, while the three 8-byte values stay zero-filled
            // in every demo packet.
            packet[0] = testBT[0];
            packet[packet.Length - 2] = testBT[testBT.Length - 2];
            packet[packet.Length - 1] = testBT[testBT.Length - 1];
            Listener.receiveServerData(packet);
        }

        private void onWinningStatus_0()
        {
            // Each scenario only swaps testBT and sends. The bytes between the first and the last
            // two are never copied into the packet.
            testBT = new byte[] { 20, 0, 0x98, 0x85, 0x50, 0, 0, 0, 0, 0x23, 0x05 };
            sendPlayMission();
        }

        private void onWinningStatus_1()
        {
            testBT = new byte[] { 20, 0, 0x98, 0x72, 0x90, 0, 0, 1, 0x90, 0, 0 };
            sendPlayMission();
        }

        private void onWinningStatus_2()
        {
            testBT = new byte[] { 20, 0, 0x98, 0x73, 0x58, 0, 0, 1, 0xF4, 0x11, 0x01};
            sendPlayMission();
        }

        private void onWinningStatus_3()
        {
            testBT = new byte[] { 20, 0, 0x98, 0x88, 0x0C, 0, 0, 3, 0xE8, 0x22, 0x02 };
            sendPlayMission();
        }

        private void onWinningStatus_4()
        {
            testBT = new byte[] { 20, 0, 0x98, 0x7D, 0xE4, 0, 0, 0x0F, 0xA0, 0x33, 0x03 };
            sendPlayMission();
        }

        private void onWinningStatus_5()
        {
            testBT = new byte[] { 20, 0, 0x98, 0x85, 0xB4, 0, 0, 0x27, 0x10, 0x44, 0x04 };
            sendPlayMission();
        }

        private void onWinningStatus_6()
        {
            testBT = new byte[] { 20, 0, 0x98, 0x3A, 0xB4, 0, 0, 0x07, 0xD0, 0x55, 0x05 };
            sendPlayMission();
        }

        private void onWinningStatus_7()
        {
            testBT = new byte[] { 20, 0, 0x98, 0x8A, 0x64, 0, 0, 3, 0xE8, 0x66, 0x06 };
            sendPlayMission();
        }

        private void onWinningStatus_8()
        {
            testBT = new byte[] { 20, 0, 0x98, 0x85, 0xB4, 0, 0, 1, 0x2C, 0x12, 0x02 };
            sendPlayMission();
        }

        private void onWinningStatus_9()
        {
            testBT = new byte[] { 20, 0, 0x98, 0x71, 0x64, 0, 0, 1, 0xF4, 0x66, 0x03 };
            sendPlayMission();
        }
    }

    /// <summary>
    /// Result of one round as read by GameMain's animation chain: status, multiplier, bet, score,
    /// and icons in reel order.
    /// </summary>
    public class GameAniFormat
    {
        public class BarFormat
        {
            public int[] IconsIndex;
            public bool IsWinning;
        }

        public int[] IconsIndex;
        public bool IsWinning;
        public int WinningStatus;
        public int Bet;
        public int Multiple;
        public long lScore;
        public long ServerScore;
        public string ErrorMsg;

        public BarFormat getBarFormat()
        {
            // BarFormat gets the same IconsIndex array reference, not a copy, so a change through
            // either object shows in both.
            return new BarFormat() { IconsIndex = IconsIndex , IsWinning = IsWinning};
        }
    }

    /// <summary>
    /// Scores three icons by walking them left to right with mutually recursive checks. Each step
    /// either advances Index or jumps it to icons.Length with status 9, so the walk ends after at
    /// most icons.Length steps.
    /// </summary>
    public class GameLogic
    {
        // statusNumber 為 0 ~ 6 為動物順序，7 為任何動物黑色版，8為任何動物金色版，9為未中獎
        public GameAniFormat getGameAnswer(DataMgr.DataFormat format)
        {
            // Starting at 9 means an icon outside the seven known values falls through the switch
            // and scores as no win with multiplier 0.
            int statusNumber = 9;
            int Multiple = chooseIconsProcessToGetMultiple(ref statusNumber, format.icons);
            GameAniFormat answer = createFormat(Multiple, statusNumber, format);
            return answer;
        }

        private GameAniFormat createFormat(int Multiple, int statusNumber, DataMgr.DataFormat format)
        {
            GameAniFormat aniFormat = new GameAniFormat();

            aniFormat.IsWinning = statusNumber != 9;
            aniFormat.WinningStatus = statusNumber;

            aniFormat.Bet = format.Bet;
            aniFormat.Multiple = Multiple;
            // Both factors are int, so the product is computed as an int and then stored in the
            // long field.
            aniFormat.lScore = (aniFormat.Bet * aniFormat.Multiple);
            aniFormat.ServerScore = format.ServerScore;

            aniFormat.IconsIndex = new int[format.icons.Length];
            for (int i = 0; i < format.icons.Length; i++)
            {
                // Enum values are stored as plain ints in reel order; GameMain hands them to the
                // bars through getBarFormat.
                aniFormat.IconsIndex[i] = ((int)format.icons[i]);
            }

            return aniFormat;
        }

        private int chooseIconsProcessToGetMultiple(ref int statusNumber, GameProperty.IconType[] icons)
        {
            // Index carries the multiplier returned by the recursive check, not a reel position,
            // and stays 0 in the default case. Each status set below equals the enum value of
            // icons[0], so the first check always matches reel 0.
            int Index = 0;
            switch (icons[0])
            {
                case GameProperty.IconType.LION:
                    statusNumber = 4;
                    // LION is the only animal scored by the exact-match rule; every other animal
                    // takes the ordinary rule, which also allows mixed-group wins.
                    Index = getIconsWinningMultipleByIndependence(0, ref statusNumber, icons);
                    break;

                case GameProperty.IconType.CROCODILE:
                    statusNumber = 3;
                    Index = getIconsWinningMultipleByOrdinary(0, ref statusNumber, icons);
                    break;

                case GameProperty.IconType.VULTURE:
                    statusNumber = 5;
                    Index = getIconsWinningMultipleByOrdinary(0, ref statusNumber, icons);
                    break;

                case GameProperty.IconType.GIRAFFE:
                    statusNumber = 6;
                    Index = getIconsWinningMultipleByOrdinary(0, ref statusNumber, icons);
                    break;

                case GameProperty.IconType.ZEBRA:
                    statusNumber = 2;
                    Index = getIconsWinningMultipleByOrdinary(0, ref statusNumber, icons);
                    break;

                case GameProperty.IconType.COW:
                    statusNumber = 1;
                    Index = getIconsWinningMultipleByOrdinary(0, ref statusNumber, icons);
                    break;

                case GameProperty.IconType.DOG:
                    statusNumber = 0;
                    Index = getIconsWinningMultipleByOrdinary(0, ref statusNumber, icons);
                    break;

                default:
                    break;
            }

            return Index;
        }

        private int getIconsWinningMultipleByIndependence(int Index, ref int statusNumber, GameProperty.IconType[] icons)
        {
            // Row 4 of WIN_ICON_STATUS is all LION, so only three lions win, paying
            // WIN_MULTIPLE[4] = 100. For LION,LION,DOG the check fails at Index 2, status becomes
            // 9, and the multiplier is 0.
            if (GameProperty.WIN_ICON_STATUS[statusNumber][Index] == icons[Index])
            {
                Index++;
            }
            else
            {
                Index = icons.Length;
                statusNumber = 9;
            }
            return checkTimesAndProcess(Index, ref statusNumber, icons);
        }

        // 判斷是否為中獎第一動物 中獎情況只有第一個動物為不一樣動物而已
        private int getIconsWinningMultipleByOrdinary(int Index, ref int statusNumber, GameProperty.IconType[] icons)
        {
            // A reel that matches the first animal keeps the pure status. For ZEBRA,ZEBRA,ZEBRA
            // every reel matches row 2's first entry, so the result is WIN_MULTIPLE[2] = 10.
            if (GameProperty.WIN_ICON_STATUS[statusNumber][0] == icons[Index])
            {
                Index++;
            }
            else if (checkIsInStatusArray(Index, statusNumber, icons))
            {
                Index++;
                // A reel that differs from the first animal but belongs to its group turns the
                // round into a mixed-group win. Statuses 0 to 2 divide by 3 to 0 and become 7,
                // while 3, 5 and 6 become 8. For DOG,COW,DOG, COW is found in row 0, status
                // becomes 7, DOG is then checked against row 7, and the result is WIN_MULTIPLE[7]
                // = 3.
                statusNumber = statusNumber / 3 > 0
                    ? 8 : 7;
            }
            else
            {
                // Setting Index to icons.Length makes the next checkTimesAndProcess return
                // WIN_MULTIPLE[9] = 0. It does so without reading WIN_ICON_STATUS, which has no
                // row 9.
                Index = icons.Length;
                statusNumber = 9;
            }
            return checkTimesAndProcess(Index, ref statusNumber, icons);
        }

        private int getAnyIconsWinningMultiple(int Index, ref int statusNumber, GameProperty.IconType[] icons)
        {
            // Once the status is 7 or 8, only group membership counts. For CROCODILE,GIRAFFE,DOG,
            // status 8 is reached at reel 1; DOG is not in row 8, so the round ends as status 9.
            if (checkIsInStatusArray(Index, statusNumber, icons))
            {
                Index++;
            }
            else
            {
                Index = icons.Length;
                statusNumber = 9;
            }
            return checkTimesAndProcess(Index, ref statusNumber, icons);
        }

        private int checkTimesAndProcess(int Index, ref int statusNumber, GameProperty.IconType[] icons)
        {
            // Returns the multiplier once every reel is consumed; otherwise it picks the rule for
            // the current status. Status 9 never reaches the else branch, because Index is set to
            // icons.Length whenever status becomes 9.
            if (Index == icons.Length)
            {
                return GameProperty.WIN_MULTIPLE[statusNumber];
            }
            else
            {
                if (statusNumber == 7
                    || statusNumber == 8)
                {
                    return getAnyIconsWinningMultiple(Index, ref statusNumber, icons);
                }
                else if (statusNumber == 4)
                {
                    return getIconsWinningMultipleByIndependence(Index, ref statusNumber, icons);
                }
                else
                {
                    return getIconsWinningMultipleByOrdinary(Index, ref statusNumber, icons);
                }
            }
        }

        private bool checkIsInStatusArray(int Index, int statusNumber, GameProperty.IconType[] icons)
        {
            bool isInArray = false;
            // Linear search of the status row for the icon at Index; each row has three entries.
            for (int i = 0; i < GameProperty.WIN_ICON_STATUS[statusNumber].Length; i++)
            {
                if (GameProperty.WIN_ICON_STATUS[statusNumber][i] == icons[Index])
                {
                    isInArray = true;
                    break;
                }
            }
            return isInArray;
        }
    }

    /// <summary>
    /// Invoke and CancelInvoke look methods up by name string. Renaming onClickSpin, onClickStop,
    /// delayToOpenStopBtn, delayToCloseBarAni or delayToRunScoreAfterFlash therefore needs the
    /// matching strings changed too.
    /// </summary>
    public class GameMain : GameInstance, DemoListener
    {
        [SerializeField]
        private BarMgr BarMgr;
        [SerializeField]
        private Public.CGameControlMgr GameControl;
        [SerializeField]
        private ScoreMgr ScoreMgr;
        [SerializeField]
        private LineMgr LineMgr;
        [SerializeField]
        private IndependenceAniMgr IndependenceAniMgr;
        /// <summary>
        /// When set, the bet check, the balance deduction and the network request are skipped, and
        /// replies come from Demo instead.
        /// </summary>
        [SerializeField]
        private bool IsOffline;
        [SerializeField]
        private bool IsOfflineAndComboSpin;
        [SerializeField]
        private DemoGameMain Demo;
        [SerializeField]
        private SoundMgr SoundMgr;

        private GameProcess Process;
        /// <summary>
        /// Answer for the current round, set in showGameAniByAnswerBack and read by every later
        /// animation step. It is null until the first answer arrives.
        /// </summary>
        private GameAniFormat AniFormat;

        private void Start()
        {
            initStart();
            GameControl.EnabledScreenshot = false;
        }

        private void initStart()
        {
            // The null check makes the wiring run once. initGame calls this as well, so the wiring
            // happens whichever of Start or initGame runs first.
            if (Process == null)
            {
                Process = new GameProcess();
                BarMgr.Init(this.SoundMgr);
                Process.setAnswerCallBack(showGameAniByAnswerBack);
                BarMgr.setAniCallBack(barAniFinish);
                ScoreMgr.init(GameControl.transform, SoundMgr);
                ScoreMgr.setScoreAniFinishCallBack(runScoreAniFinish);
                LineMgr.setAniFinishCallback(runLineAniFinish);
                // These GameControl events close the score part of the chain: add-score end,
                // run-score end and flash-score end.
                GameControl.onAddScoreEnd.Add(
                          new EventDelegate(runGameControlScoreAniFinish)
                                                  );
                GameControl.onRunScoreEnd.Add(
                          new EventDelegate(checkToRunNext)
                                                  );
                GameControl.onFlashScoreEnd.Add(
                          new EventDelegate(flashGameControlScoreAniFinish)
                                                  );
                IndependenceAniMgr.setAniFinishCallBack(runIndependenceIconAniFinish);
                SoundMgr.setLoopSoundCount(3);
                if (IsOffline)
                {
                    GameControl.offlineMode = IsOffline;
                    // No init packet arrives offline, so the game starts with three icons of value
                    // 0.
                    initGame(new int[3]);
                    Demo.setDemoListener(this);
                    Demo.setAutoSpin(!IsOfflineAndComboSpin);
                    Demo.gameObject.SetActive(true);
                }
            }
        }

        // 初始化
        public override void gameInitialData(byte[] data)
        {
            
        }

        public override void backToSelector()
        {
            this.SoundMgr.StopAll();
            this.ScoreMgr.closeRightNow();
        }

        // 網路封包進入地方
        public override void NetworkHandle(ref byte[] data)
        {
            // Dispatches on the first byte; any other value is ignored.
            switch (data[0])
            {
                case 120:
                    {
                        receiveServerData(data);
                        break;
                    }
                case 21:
                    {
                        bool success = recvBetFail(ref data);
                        break;
                    }
                case 185:
                    {
                        GameControl.m_HistoricalInfo.RcvMixGameHistoricalInfo(ref data);
                        break;
                    }
            }
        }

        public override void NewGameInitialData(byte[] data)
        {
            ByteArray byteArray = new ByteArray(data);
            // Position 1 skips the first byte. The reads must stay in this order, because
            // setMixGameHistoricalInfo continues from wherever the reader stops after the icons.
            byteArray.position = 1;
            int RoundID = byteArray.readUnsignedByte();
            int MachineNo = ByteArray.readInt(byteArray, 4);
            GameControl.machineNo = MachineNo;
            int TmpIconNumber = ByteArray.readInt(byteArray, 2);
            int[] Icons;
            if (TmpIconNumber > 0)
            {
                Icons = new int[TmpIconNumber];
                for (int i = 0; i < TmpIconNumber; i++)
                    Icons[i] = byteArray.readUnsignedByte();
            }
            else
            {
                // A count of zero or less falls back to three icons of value 0.
                Icons = new int[] { 0, 0, 0 };
            }
            initGame(Icons);
            GameControl.setMaxBet(MachineSelector.isSilverMode ? 50 : 20);

            // 歷史紀錄
            GameControl.m_HistoricalInfo.setMixGameHistoricalInfo(MachineNo, RoundID, byteArray);
        }

        public void receiveServerData(byte[] bytes)
        {
            // Layout read here: type byte, three 8-byte values at offsets 1, 9 and 17, two skipped
            // bytes, then the icons at offsets 27 and 28.
            int offset = 1;
            long GameScore_Server = A.NetUtil.ReadLong(bytes, offset);
            offset += 8;
            long GameScore_Client = A.NetUtil.ReadLong(bytes, offset);
            offset += 8;
            long PlayerMoney = A.NetUtil.ReadLong(bytes, offset);
            offset += 8;

            offset += 2;
            int[] Icons = new int[3];
            // Icons are packed as nibbles: the low nibble of byte 27 is reel 0, its high nibble is
            // reel 1, and the low nibble of byte 28 is reel 2. For example, bytes 0x21 and 0x03
            // give reels 1, 2 and 3. The high nibble of byte 28 is not read.
            Icons[0] = (bytes[offset] & 0x0F);
            Icons[1] = ((bytes[offset] & 0xF0) >> 4);
            offset++;
            Icons[2] = (bytes[offset] & 0x0F);
            offset++;

            // In silver mode the second value is passed as the round's server score, otherwise the
            // first; the third value goes in as the last argument. The bet is cast to int.
            Process.runGamePlayProcess((int)GameControl.totalBetValue
                                        , Icons
                                        , (MachineSelector.isSilverMode ? GameScore_Client : GameScore_Server)
                                        , PlayerMoney);
        }

        /// <summary>
        /// Adds back the bet that onClickSpin took from the local balance, then leaves only Exit
        /// enabled.
        /// </summary>
        private bool recvBetFail(ref byte[] data)
        {
            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(390));
            if (!IsOffline)
            {
                if (MachineSelector.isSilverMode)
                {
                    Lobby.BasicInfo.Silver += GameControl.totalBetValue;
                }
                else
                {
                    Lobby.BasicInfo.Money += GameControl.totalBetValue;
                }
            }
            GameControl.setBtnPlayEnabled(false);
            GameControl.setBtnBetEnabled(false);
            GameControl.setBtnExitEnabled(true);
            return true;
        }

        private void initGame(int[] icons)
        {
            // With the null check in initStart, this call does nothing after the first time.
            initStart();

            // 重設押分及遊玩按鈕
            GameControl.reset();
            GameControl.m_HistoricalInfo.init();

            GameControl.setBtnPlayPic(
                        Public.BtnPlayType.BtnPlayType_Spin
                        );
            Process.InitGame(icons);
            BarMgr.setInitIconIndex(icons);
            BarMgr.closeIconAni();
            SoundMgr.PlayMusic(SoundMgr.SoundType.BGM, 0, true);     // 開局聲音
        }

        private void delayToOpenStopBtn()
        {
            // Runs 1.5 seconds after the answer: Play turns into Stop and the bars get their
            // targets. One second later, turbo stops the bars at once; otherwise
            // delayToCloseBarAni stops them only if they have not finished yet.
            GameControl.setBtnPlayEnabled(true);

            GameControl.setBtnPlayPic(
                              Public.BtnPlayType.BtnPlayType_Stop
                            );

            BarMgr.setBarAnswer(AniFormat.getBarFormat());
            if (GameControl.IsTurbo())
            {
                Invoke("onClickStop", 1f);
            }
            else
            {
                Invoke("delayToCloseBarAni", 1f);
            }
        }

        private void delayToCloseBarAni()
        {
            if (!BarMgr.checkIsAllAniFinish())
            {
                GameControl.setBtnPlayEnabled(false);
                BarMgr.stopAllBar(false);
            }
        }

        // 最後一條Bar 的動畫檢查
        private void checkToRunScore()
        {
            // A loss skips the line and score animations and goes straight to the round-end step.
            if (AniFormat.IsWinning)
            {
                LineMgr.runLineAni();
            }
            else
            {
                flashGameControlScoreAniFinish();
            }
        }

        private void checkToRunNext()
        {
            // 重置焦點
            GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);

            // Handles onRunScoreEnd and is also called directly after a loss. With auto bet, the
            // next spin is scheduled one second later.
            if (GameControl.IsAutoBet(true))
                Invoke("onClickSpin", 1f);
            else
                resetAllBtn();
        }

        private void delayToRunScoreAfterFlash()
        {
            GameControl.RunScoreAfterFlash(false);
        }

        // 押分-遊玩等按鈕初始化
        private void resetAllBtn()
        {
            // Play is enabled only when a bet is set.
            GameControl.setBtnPlayEnabled(GameControl.totalBetValue != 0);
            GameControl.setBtnExitEnabled(true);
            GameControl.setBtnBetEnabled(true);
        }

        // 遊玩按扭
        public void onClickSpin()
        {
            // 排程一進來就關掉
            CancelInvoke("onClickSpin");
            // The Play button doubles as Stop. A click while all bars are running stops them, and
            // a click while only some bars are still running does nothing.
            GameControl.setBtnPlayEnabled(false);

            if (BarMgr.checkIsAllBarRunning())
            {
                onClickStop();
                return;
            }
            else if (!BarMgr.checkIsAllBarIdle())
            {
                return;
            }

            if (!IsOffline)
            {
                // Online only: with a zero bet or too little money, the buttons reset. Otherwise
                // the bet is taken from the local balance before the request is sent, and
                // recvBetFail returns it on failure.
                if (GameControl.totalBetValue == 0
                        || (!checkMoneyToPlayGame()))
                {
                    resetAllBtn();
                    return;
                }

                if (MachineSelector.isSilverMode)
                {
                    Lobby.BasicInfo.Silver -= GameControl.totalBetValue;
                }
                else
                {
                    Lobby.BasicInfo.Money -= GameControl.totalBetValue;
                }
            }

            // 初始化
            GameControl.setBtnExitEnabled(false);
            GameControl.setBtnBetEnabled(false);

            BarMgr.closeIconAni();
            ScoreMgr.closeWinScore();

            // The bars start spinning before the request goes out, so they animate while the reply
            // is awaited.
            BarMgr.run();

            // Online
            if (!IsOffline)
            {
                sendStart(GameControl.totalBetValue);
            }
            // Demo
            if (IsOfflineAndComboSpin)
            {
                // In combo demo mode the next scripted reply takes the place of the network
                // request.
                Demo.onSpinStart();
            }

        }

        // 金額檢查
        private bool checkMoneyToPlayGame()
        {
            long money = MachineSelector.isSilverMode
                            ? Lobby.BasicInfo.Silver : Lobby.BasicInfo.Money;

            if (money < GameControl.totalBetValue)
            {
                string strSysMsg = Utility.RentetiaUtility.GetSystemMsg(32);
                if (MachineSelector.isSilverMode)
                {
                    strSysMsg = Utility.RentetiaUtility.GetSystemMsg(102178);
                }
                UIMsgBox.Show(strSysMsg);
                return false;
            }

            return true;
        }

        // 中途停止按鈕
        private void onClickStop()
        {
            // Cancels both pending timers, so a manual stop is not followed by a second timed
            // stop.
            CancelInvoke("delayToCloseBarAni");
            CancelInvoke("onClickStop");
            GameControl.setBtnPlayEnabled(false);
            BarMgr.stopAllBar(GameControl.IsTurbo());
        }

        // 送API 封包
        private void sendStart(long money)
        {
            // The request is a single header byte followed by the bet converted to int.
            byte[] _Str = A.NetUtil.Concat(new byte[][] {
                                            new byte[] { 0x14 },
                                            A.NetUtil.ToBytes((int)money) }
                                        );
            // The buffer is passed by ref, so UseDockCard can replace it before it is transmitted.
            Lobby.ItemPanel.UseDockCard(ref _Str);

            bool isSent = GameNetworkMgr.Current.Transmit(_Str);
            GameControl.m_HistoricalInfo._bPlaying = true;
        }

        private void showGameAniByAnswerBack(GameAniFormat format)
        {
            // An answer with ErrorMsg is only logged. No animation is scheduled, so the buttons
            // stay as onClickSpin left them.
            if (!string.IsNullOrEmpty(format.ErrorMsg))
            {
                Debug.Log(format.ErrorMsg);
                return;
            }

            AniFormat = format;       // 先暫存數值
            Invoke("delayToOpenStopBtn", 1.5f);
        }

        private void barAniFinish()
        {
            GameControl.setBtnPlayEnabled(false);
            // Status 4 (three lions) plays an extra animation whose finish callback rejoins at
            // runIndependenceIconAniFinish; every other status goes there directly.
            if (AniFormat.WinningStatus == 4)
            {
                IndependenceAniMgr.runIndependenceAni();
            }
            else
            {
                runIndependenceIconAniFinish();
            }
        }

        private void runIndependenceIconAniFinish()
        {
            checkToRunScore();
        }

        private void runLineAniFinish()
        {
            BarMgr.showIconAni();
            // The status number is cast straight to SoundMgr.SoundType, so the sound chosen
            // depends on that enum's numeric values.
            this.SoundMgr.PlaySound((SoundMgr.SoundType)AniFormat.WinningStatus);
            ScoreMgr.runLineScore(AniFormat.lScore);
        }

        private void runScoreAniFinish()
        {
            GameControl.AddScore(AniFormat.lScore);
        }

        private void runGameControlScoreAniFinish()
        {
            Invoke("delayToRunScoreAfterFlash", 1f);
        }

        private void flashGameControlScoreAniFinish()
        {
            // Round end: a one-byte notice is sent first. A win then shows the win score and a
            // loss goes to checkToRunNext. The history is updated with the bet and lScore in both
            // cases.
            bool isSent = GameNetworkMgr.Current.Transmit(A.NetUtil.Concat(new byte[][] { new byte[] { 0x17 } }));
            if (AniFormat.IsWinning)
                ScoreMgr.showWinScore(AniFormat.lScore, GameControl.m_eBigWinType);
            else
                checkToRunNext();
            GameControl.m_HistoricalInfo.updateHistoricalData(false, GameControl.totalBetValue, AniFormat.lScore, 1);
        }
    }

    /// <summary>
    /// InitGame must run before runGamePlayProcess, because DataMgr and Logic are only created
    /// there. The answer callback runs synchronously inside runGamePlayProcess.
    /// </summary>
    public class GameProcess
    {
        public delegate void GameAniAnswerCallBack(GameAniFormat format);

        private DataMgr DataMgr;
        private GameLogic Logic;

        private GameAniAnswerCallBack AnswerCallBack;

        public void setAnswerCallBack(GameAniAnswerCallBack callback)
        {
            AnswerCallBack = callback;
        }

        public void InitGame(int[] icons)
        {
            DataMgr = new DataMgr();
            Logic = new GameLogic();
            DataMgr.setIconDatas(icons);
        }

        public void runGamePlayProcess(int bet, int[] icons, long ServerScore, long GameScore_Server)
        {
            // The stored data is overwritten for each round before GameLogic reads it back through
            // getDataFormat.
            DataMgr.setIconDatas(icons);
            DataMgr.setBet(bet);
            DataMgr.setServerAnswer(ServerScore, GameScore_Server);
            GameAniFormat format = Logic.getGameAnswer(DataMgr.getDataFormat());

            if (AnswerCallBack != null)
                AnswerCallBack.Invoke(format);
        }
    }

    public class GameProperty
    {
        /// <summary>
        /// Entries follow IconType order, so one icon value indexes both.
        /// </summary>
        public static readonly string[] ICON_SPRITE_NAMES =
                {
                    "Dog", "Cattle", "Zebra", "Crocodile", "Lion", "Condor", "Giraffe"
                };

        public enum IconType
        {
            DOG, COW, ZEBRA, CROCODILE, LION, VULTURE, GIRAFFE
        }

        /// <summary>
        /// Indexed by status number: 0 to 6 are each animal's triple, 7 is the mixed dog, cow and
        /// zebra group, 8 is the mixed crocodile, vulture and giraffe group, and 9 is no win. For
        /// example, three crocodiles pay 40 times the bet.
        /// </summary>
        public static readonly int[] WIN_MULTIPLE =
                {
                    4, 5, 10, 40, 100, 20, 10, 3, 5, 0
                };

        /// <summary>
        /// One row for each status from 0 to 8. The first entry is the animal itself and the other
        /// two are its group. Row 4 is all lions, so lion checks need exact matches, and rows 7 and
        /// 8 list the two groups.
        /// </summary>
        public static readonly IconType[][] WIN_ICON_STATUS =
                {
                    new IconType[]{ IconType.DOG, IconType.COW, IconType.ZEBRA },
                    new IconType[]{ IconType.COW, IconType.DOG, IconType.ZEBRA },
                    new IconType[]{ IconType.ZEBRA, IconType.COW, IconType.DOG },
                    new IconType[]{ IconType.CROCODILE, IconType.VULTURE, IconType.GIRAFFE },
                    new IconType[]{ IconType.LION, IconType.LION, IconType.LION },
                    new IconType[]{ IconType.VULTURE, IconType.CROCODILE, IconType.GIRAFFE },
                    new IconType[]{ IconType.GIRAFFE, IconType.VULTURE, IconType.CROCODILE },
                    new IconType[]{ IconType.DOG, IconType.COW, IconType.ZEBRA },
                    new IconType[]{ IconType.CROCODILE, IconType.VULTURE, IconType.GIRAFFE }
                };

        // 共有幾種獎項動物
        public static int ICON_COUNT;

        // 獨立的狀態 || 獎項值
        public static int INDEPENDENCE_ANIMAL_STATUS;
        // 例如中 3 個斑馬 -獎項值
        public static int SAME_ICON_INDEX;

        // 金黑獎項組合
        public static int ANY_ANIMAL_STATUS_1;
        public static int ANY_ANIMAL_STATUS_2;

        // 例如中 狗熊斑 或 鱷鷹長 -獎項值
        public static int ANY_ANIMAL_COUNT;

        // 沒中獎
        public static int LOSE_GAME_STATUS;
    }
}
