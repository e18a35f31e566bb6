/*
 * Runs one machine's play cycle on top of Unity and NGUI. Start finds the normal and bonus game
 * components and hooks their callbacks, and initBtn binds the control manager's buttons and score
 * events. A play press deducts the bet and sends a spin request, then raises tt so the next Update
 * starts the reel animation. The server's reply is parsed into a CMission that the normal machine
 * plays out, with bonus rounds swapping in the bonus machine. Each win is counted up on screen by
 * a frame-driven delayed counter in tick, and when scoring ends the lobby money, history labels
 * and buttons are updated and an auto-bet round may start. With m_bTestMod set, canned packets
 * stand in for the network.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game35{
    public class CGame35Main : GameInstance
    {
        /// 各機台共用程式碼
        //以下為各機台參數
        public static bool m_bTestMod = false;
        /// 這支之遊戲執行中最高主宰
        public Public.CGameControlMgr m_gamecontrolMgr;

        public Public.CHistoricalInfo m_historyInfo;

        [HideInInspector]
        public UILabel[] m_aryNoBounsHistory;

        /// 主要忙碌的
        [HideInInspector]
        public CNormalGameMachina normalGameMachina;
        /// 大獎忙碌的
        [HideInInspector]
        public CBonusGameMachina bonusGameMachina;
        /// <summary>
        /// currentBounty is the value shown in the score box; tick moves it one step per frame
        /// toward destinationBounty.
        /// </summary>
        long currentBounty;
        long destinationBounty;
        public int userFinalMoney;
        public int userFinalBounty; //結束時候的總獎金
        /// 資料
        public CMission mission;
        public bool tt = false;

        /// <summary>
        /// bountyDelay counts frames before a pending win is applied, and bountyAdd keeps the
        /// counter stepping until the two values meet.
        /// </summary>
        bool bountyAdd = false;
        bool bountyDelay = false;
        int bountyDelayCount = 0;
        /// <summary>
        /// Pending target held during the delay; it becomes destinationBounty after 64 frames.
        /// </summary>
        long savedDelay = 0;
        long delta;
        public static readonly int BOARD_MOVE_DOWN;
        public static readonly int BOARD_MOVE_UP = -630;
        new public static CGame35Main m_instance;


        public bool m_bStartSound = false;
        public static bool m_bWaitSocket = false;


        /// <summary>
        /// The bet lives in the control manager, so reads and writes here go straight through to
        /// totalBetValue.
        /// </summary>
        public long _Bet
        {
            get
            {
                return m_gamecontrolMgr.totalBetValue;
            }
            set
            {
                m_gamecontrolMgr.totalBetValue = value;
            }
        }

        /// <summary>
        /// Final step of a round, reached through the manager's onRunScoreEnd event once the score
        /// has finished running.
        /// </summary>
        void onRunScoreEnd()
        {
            if (m_bTestMod == false)
            {
                Lobby.BasicInfo.Money = m_iFinalMoney;
            }

            if (mission.haveBonus == false)
            {
                // Label 0 holds a running count of rounds without a bonus and is parsed back from
                // its own text, so it has to contain an integer.
                m_aryNoBounsHistory[0].text = (int.Parse(m_aryNoBounsHistory[0].text) + 1).ToString();
            }
            m_historyInfo.updateHistoricalData(mission.haveBonus, _Bet, userFinalBounty, 1);

            bountySound(0);
            m_gamecontrolMgr.setBtnPlayEnabled(true);
            m_gamecontrolMgr.setBtnBetEnabled(true);

            if (m_bTestMod == false)
            {
                Lobby.BasicInfo.BackEnabled = true;
            }
            onFinishGame();

            // Called last, after buttons and the back option are restored, so a new auto round
            // starts from a settled state.
            AutoStartGame();
        }

        void onFlashScoreEnd()
        {
            // The displayed value jumps to the final bounty and the target is reset to zero before
            // the manager runs the score.
            takeBounty();
            m_gamecontrolMgr.RunScore(true);
        }

        /// <summary>
        /// Needs m_gamecontrolMgr and m_historyInfo set beforehand, and must run before any packet
        /// arrives, because the receive handlers write into m_aryNoBounsHistory.
        /// </summary>
        void initBtn()
        {
            m_gamecontrolMgr.offlineMode = m_bTestMod;
            m_gamecontrolMgr.onFlashScoreEnd.Add(new EventDelegate(onFlashScoreEnd));

            m_gamecontrolMgr.onRunScoreEnd.Add(new EventDelegate(onRunScoreEnd));

            m_gamecontrolMgr.reset();
            m_gamecontrolMgr.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);//設定開始鈕
            EventDelegate.Add(m_gamecontrolMgr.onBtnPlayEvent, OnClickPlayBtn);

            //玩家或伺服器的歷史資訊可以用的實體(包括公開、全服普通中小獎)
            m_historyInfo.init();
            //玩家本身普通中小獎
            m_aryNoBounsHistory = new UILabel[7];
            // Index 0 is his_noBonus; indexes 1 to 6 are his_1 to his_6.
            m_aryNoBounsHistory[0] = transform.Find("noBonusHistory/his_noBonus").GetComponent<UILabel>();
            for (int i = 1; i < 7; ++i)
            {
                m_aryNoBounsHistory[i] = transform.Find("noBonusHistory/his_" + i).GetComponent<UILabel>();
            }
        }

        public bool AutoStartGame()
        {
            // With no auto rounds left, the counter is forced to zero and nothing starts.
            if (m_gamecontrolMgr.m_AutoBet.GetBetValue() < 1)
            {
                m_gamecontrolMgr.m_AutoBet.SetBetValue(0, true);
                return false;
            }

            if (_Bet > 0)
            {
                if (m_bTestMod == false)
                {
                    if (XMain.instance.lobby != null)
                    {
                        // The money check only happens online and while a lobby exists; with too
                        // little money, system message 32 is shown and the auto run stops.
                        if (Lobby.BasicInfo.Money < _Bet)
                        {
                            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok);
                            return false;
                        }
                    }
                }
                if (m_gamecontrolMgr.m_AutoBet.GetBetValue() > 0)
                {
                    // Each auto start uses one of the remaining rounds.
                    m_gamecontrolMgr.m_AutoBet.SetBetValue(m_gamecontrolMgr.m_AutoBet.GetBetValue() - 1, false);
                }
                actionStart();
                return true;
            }
            else
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(676), null, null, MsgBoxType.MsgBoxType_Ok);
            }

            return false;
        }
        public CParser parser = new CParser();
        public byte[] m_bytePackage = new byte[] { };

        /// <summary>
        /// Stores the static instance, then wires the machines to this class: both report wins
        /// through addBounty, the normal machine calls enterBonus when it finishes and the bonus
        /// machine calls bonusFinish.
        /// </summary>
        void Start()
        {            
            m_instance = this;
            m_bWaitSocket = false;
            this.m_bStartSound = false;
            initBtn();
            normalGameMachina = transform.Find("gameScriptContainer/NormalGameMachina").GetComponent<CNormalGameMachina>();
            bonusGameMachina = transform.Find("gameScriptContainer/BonusGameMachina").GetComponent<CBonusGameMachina>();            
            normalGameMachina.addBounty = addBounty;
            normalGameMachina.normalDoneAck = enterBonus;
            bonusGameMachina.addBounty = addBounty;
            bonusGameMachina.bonusDonwAck = bonusFinish;            
        }
        public int m_iFinalMoney = 0;

        public void Update()
        {
            tick();
        }
        public void tick()
        {
            // tt is a one-shot request, so the start set in actionStart runs on the following
            // frame: startMain online, or testStart in test mode.
            if (tt)
            {
                tt = false;
                if (m_bTestMod == false)
                {
                    startMain();
                }
                else
                {
                    testStart();
                }
            }
            if (bountyDelay)
            {
                bountyDelayCount++;
                // For a positive pending win, the win sound plays on the ninth frame of the delay.
                if (savedDelay > 0 && bountyDelayCount == 9)
                {
                    bountySound(1);
                }
                // After 64 frames the target is applied, the looping count sound starts for
                // positive wins, and the counter begins stepping.
                if (bountyDelayCount >= 64)
                {
                    destinationBounty = savedDelay;
                    if (savedDelay > 0)
                    {
                        bountySound(2);
                    }
                    bountyAdd = true;
                    bountyDelay = false;
                }
            }
            if (bountyAdd)
            {
                // The step size depends on the gap and is always smaller than the gap that selects
                // it, so the counter never overshoots. For example, counting from 0 to 1500 takes
                // one step of 987, five of 98, two of 9 and five of 1.
                if (currentBounty != destinationBounty)
                {
                    if (currentBounty > destinationBounty)
                    {
                        delta = currentBounty - destinationBounty;
                        if (delta > 100000)
                        {
                            currentBounty -= 98765;
                        }
                        else if (delta > 10000)
                        {
                            currentBounty -= 9876;
                        }
                        else if (delta > 1000)
                        {
                            currentBounty -= 987;
                        }
                        else if (delta > 100)
                        {
                            currentBounty -= 98;
                        }
                        else if (delta > 10)
                        {
                            currentBounty -= 9;
                        }
                        else
                        {
                            currentBounty -= 1;
                        }
                    }
                    else
                    {
                        delta = destinationBounty - currentBounty;
                        if (delta > 100000)
                        {
                            currentBounty += 98765;
                        }
                        else if (delta > 10000)
                        {
                            currentBounty += 9876;
                        }
                        else if (delta > 1000)
                        {
                            currentBounty += 987;
                        }
                        else if (delta > 100)
                        {
                            currentBounty += 98;
                        }
                        else if (delta > 10)
                        {
                            currentBounty += 9;
                        }
                        else
                        {
                            currentBounty += 1;
                        }
                    }
                    m_gamecontrolMgr.scoreValue = currentBounty;                    
                }
                else
                {
                    // Once the values meet, counting stops and the loop sound is silenced.
                    bountyAdd = false;
                    bountySound(0);
                }
            }
        }


        /// <summary>
        /// In test mode the bet is set to 100 and only the buttons are locked; online, the bet is
        /// deducted from lobby money up front and sent to the server.
        /// </summary>
        public void actionStart()
        {
            m_bWaitSocket = false;
            if (m_bTestMod)
            {
                m_gamecontrolMgr.setBtnPlayEnabled(false);
                m_gamecontrolMgr.setBtnBetEnabled(false);
                _Bet = 100;
                tt = true;
            }
            else
            {
                // Starting with exactly the bet in hand is allowed, and the money can drop to
                // zero.
                if (Lobby.BasicInfo.Money - _Bet >= 0)
                {
                    if (m_bTestMod == false)
                    {
                        Lobby.BasicInfo.Money -= _Bet;
                    }
                    m_gamecontrolMgr.setBtnBetEnabled(false);
                    m_gamecontrolMgr.setBtnPlayEnabled(false);
                    if (m_bTestMod == false)
                    {
                        Lobby.BasicInfo.BackEnabled = false;
                    }                    
                    m_historyInfo._bPlaying = true;
                    // The server gets the bet divided by 100 as one byte; for example, a bet of
                    // 500 is sent as 5.
                    SendStartSpin((byte)(_Bet / 100));
                    // The animation starts on the next frame without waiting for the reply; the
                    // mission is handed over later in serverStartGame.
                    tt = true;
                }
                else
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok);
                }
            }
        }

        void closeHelp()
        {
            //把可能有打開的help關閉
            Game35Help helpTemp = null;
            // Find returns null when no help panel is open, and the access to gameObject then
            // throws; the empty catch turns that into a null helpTemp and an early return.
            try
            {
                helpTemp = this.transform.Find("GameControlPanel/Game35Help(Clone)").gameObject.GetComponent<Game35Help>();
            }
            catch
            {
            }
            if (helpTemp == null)
            {
                return;
            }
            Destroy(helpTemp.gameObject);
            helpTemp = null;
        }

        public void reset()
        {
            normalGameMachina.standardCardSet.reset();
        }

        public void startGame()
        {
            actionStart();
        }
        public void startMain()
        {
            resetBounty();
            normalGameMachina.PrefabStart();
        }

        public void bonusFinish()
        {
            // Switches back to the normal machine, runs its pull-down with argument 5 and tells
            // the server the bonus is done.
            NGUITools.SetActive(bonusGameMachina.gameObject, false);
            NGUITools.SetActive(normalGameMachina.gameObject, true);
            normalGameMachina.normalPullDown(5);
            SendGetBonus();
        }

        public void enterBonus()
        {
            // Reads the bonus from the normal machine's current mission, hides the normal machine
            // and starts the bonus machine with it.
            CSingleBonus bonus = normalGameMachina.currentMission.bonus;
            NGUITools.SetActive(normalGameMachina.gameObject, false);
            NGUITools.SetActive(bonusGameMachina.gameObject, true);
            bonusGameMachina.bonusStart(bonus);
        }

        public void resetBounty()
        {
            currentBounty = 0;
            destinationBounty = 0;
            m_gamecontrolMgr.scoreValue = 0;
        }

        public void addBounty(long add)
        {//add是現在顯示的累積數值的差值
            // add is relative to the current target, not to the shown value; for example, with a
            // target of 200 and add of 300, the counter will head to 500 after the delay.
            savedDelay = destinationBounty + add;
            bountyDelayCount = 0;
            bountyDelay = true;
        }

        public void takeBounty()
        {
            // Changes only the two values; the per-frame counter moves again only while bountyAdd
            // is set.
            currentBounty = userFinalBounty;
            destinationBounty = 0;
        }
        public void checkClownWin(long iBounty)
        {
            
            if (iBounty > 0)
            {               
            }
        }

        /// <summary>
        /// Stops background music and every looping sound this class or the two machines keep, and
        /// clears their references.
        /// </summary>
        public void stopLoopSound()
        {
            changeMusic(0);
            if (m_bountySound != null)
            {
                m_bountySound.Stop();
                m_bountySound = null;
            }
            if (soundStart != null)
            {
                soundStart.Stop();
                soundStart = null;
            }
            // These checks use Unity's object test, which also treats a destroyed component as
            // absent.
            if (normalGameMachina.m_BONUS_F)
            {
                normalGameMachina.m_BONUS_F.Stop();
                normalGameMachina.m_BONUS_F = null;
            }
            if (bonusGameMachina.marryMachina.m_marry_Run_F)
            {
                bonusGameMachina.marryMachina.m_marry_Run_F.Stop();
                bonusGameMachina.marryMachina.m_marry_Run_F = null;
            }
        }

        AudioSource m_bgSound;
        AudioSource m_bountySound;
        AudioSource soundStart;

        public void changeMusic(int type)
        {
            // The current background track is always stopped first, so type 0 leaves silence and
            // types 1 to 3 replace it with a looping normal, bonus or free track.
            if (m_bgSound != null)
            {
                m_bgSound.Stop();
                m_bgSound = null;
            }
            if (type == 0)
            {
            }
            else if (type == 1)
            {
                m_bgSound = SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.NORMAL_BG), true);
            }
            else if (type == 2)
            {
                m_bgSound = SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.BONUS_BG), true);
            }
            else if (type == 3)
            {
                m_bgSound = SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.FREE_BG), true);
            }
        }
        public void effectSound(int type)
        {
            if (type == 0)
            {
                SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.SCREEN_DOWN));
            }
        }

        public void cardSound(int type)
        { 
            if (type == 0)
            {                
            }
            else if (type == 1)
            {
                SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.CARD_STOP_1));
            }
            else if (type == 2)
            {
                SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.CARD_STOP_2));
            }
            else if (type == 3)
            {
               
                SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.CARD_STOP_3));
            }
            else if (type == 4)
            {
                
                SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.CARD_STOP_4));
            }
            else if (type == 5)
            {
                //各輪底層滑動聲音關閉，所有底層都停止時發出聲音
                if (soundStart != null)
                {
                    // Type 5 ends the looping reel sound started by type 6 and plays the final
                    // stop sound.
                    soundStart.Stop();
                    soundStart = null;
                }
                SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.CARD_STOP));
                this.m_bStartSound = false;
            }
            else if (type == 6)
            {
                //各輪底層滑動聲音開啟
                soundStart = SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.CARD_TURN), true);
                // The reference is kept so that type 5 or stopLoopSound can stop this loop.
                this.m_bStartSound = true;
            }
        }

        public void bountySound(int type)
        {
            // Any running count loop is stopped first, so type 0 just silences it.
            if (m_bountySound != null)
            {
                m_bountySound.Stop();
                m_bountySound = null;
            }
            if (type == 0)
            {
                return;
            }
            else if (type == 1)
            {
                // The win sound is one-shot and not stored, so later calls do not cut it off.
                SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.WIN));
            }
            else if (type == 2)
            {
                m_bountySound = SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.ABSORB_MOMEY), true);
            }
        }

        void OnClickPlayBtn()
        {
            startGame();
        }
        public override void gameInitialData(byte[] data)
        {
            recvMachineSucessInfo(ref data);
        }
        public override void backToSelector()
        {
            stopLoopSound();
        }
        public override void NetworkHandle(ref byte[] data)
        {
            // The first byte selects the handler; unlisted commands are ignored.
            switch ((NetworkCommand)data[0])
            {
                case NetworkCommand.NWC_BET_FAILED:
                    recvBetFailed(ref data);
                    break;
                case NetworkCommand.NWC_BET_RETURN           :
                    recvBetReturn(ref data);
                    break;
                case NetworkCommand.NWC_RENEW_RPMLIST        :
                    recvRenewRpm(ref data);
                    break;
                case NetworkCommand.NWC_HISTORY_INFO         :
                    recvHistoryInfo(ref data);
                    break;
                case NetworkCommand.NWC_NEXT_DAY_HISTORY_INFO:
                    recvNextDayHistoryInfo(ref data);
                    break;
            }

        }

        private void SendStartSpin(byte BetRank)
        {
            // The packet is the command byte followed by the bet rank.
            byte[] m_message = { (byte)NetworkCommand.NWC_BET, BetRank };
            // Passed by ref to the lobby item panel before it is transmitted.
            Lobby.ItemPanel.UseDockCard(ref m_message);
            GameNetworkMgr.Current.Transmit(m_message);
        }

        private void SendGetBonus()
        {
            byte[] m_message = { (byte)NetworkCommand.NWC_BONUS_DOWN };
            GameNetworkMgr.Current.Transmit(m_message);
        }

        //收到進入遊戲伺服端傳來的訊息
        /*
        //傳入封包的格式
        field1  NetworkCommand = NWC_MACHINE_SUCCESS
        field2 uint16 機台編號
        field3 最近6次一般遊戲獎金，uint16*6
        field4 15筆用戶進入時，該機台的主畫面。uint8*15
        */
        private void recvMachineSucessInfo(ref byte[] Data)
        {
            SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.INTO));
            m_gamecontrolMgr.reset();
            m_historyInfo.init();
            ByteArray actionByteArray = new ByteArray(Data);
            // Position 1 skips the command byte.
            actionByteArray.position = 1;
            m_gamecontrolMgr.machineNo = ByteArray.readInt(actionByteArray, 2);
            // Only labels 0 to 5 are filled here; label 6 comes from recvHistoryInfo.
            for (int index = 0; index < 6; ++index)
            {
                m_aryNoBounsHistory[index].text = ByteArray.readInt(actionByteArray, 2).ToString();
            }
            int[] initFields = new int[15];
            for (int index = 0; index < 15; index++)
            {
                // Each of the 15 cells is one unsigned byte, in the board index order used by
                // CFinder.
                initFields[index] = actionByteArray.readUnsignedByte();
            }
            normalGameMachina.setCardInit(initFields);
            // Bet and score start at zero on entering a machine.
            _Bet = 0;
            m_gamecontrolMgr.scoreValue = 0;
            m_bWaitSocket = false;
            changeMusic(1);
            closeHelp();
        }

        void recvBetFailed(ref byte[] data)
        {
            // The bet actionStart took from the money is given back.
            Lobby.BasicInfo.Money += _Bet;
            Lobby.BasicInfo.BackEnabled = true;
        }


        public string readBytesToString(byte[] data)
        {
            string temp = string.Empty;
            // Each byte is written in decimal followed by a comma, so {1, 2} gives "1,2," and an
            // empty array gives an empty string.
            for (int i = 0; i < data.Length; ++i)
                temp = temp + data[i].ToString() + ",";
            return temp;
        }

        void recvBetReturn(ref byte[] data)
        {
            m_bytePackage = data;
            ByteArray actionByteArray = new ByteArray(data);
            // After the command byte come final money and final bounty as two 4-byte values; the
            // rest of the packet goes to the parser.
            actionByteArray.position = 1;
            m_iFinalMoney = ByteArray.readInt(actionByteArray, 4);
            int finalBounty = ByteArray.readInt(actionByteArray, 4);
            serverStartGame(m_iFinalMoney, finalBounty, actionByteArray);
        }
        void serverStartGame(int finalMoney, int finalBounty, ByteArray bt)
        {
            userFinalMoney = finalMoney;
            userFinalBounty = finalBounty;
            // The parser reads the remaining bytes of the same ByteArray, continuing from the
            // position after the two totals.
            mission = parser.transform(bt, _Bet);            
            normalGameMachina.preParseMission(mission);
            // Raised once the mission has been handed to the normal machine; actionStart and
            // recvMachineSucessInfo lower it again.
            m_bWaitSocket = true;
        }

        void recvRenewRpm(ref byte[] data)
        {
            ByteArray actionByteArray = new ByteArray(data);
            actionByteArray.position = 1;
            // Refreshes all seven labels, including label 6, with unsigned 2-byte values.
            for (int index = 0; index < m_aryNoBounsHistory.Length; ++index)
            {
                m_aryNoBounsHistory[index].text = ByteArray.readUInt(actionByteArray, 2).ToString();
            }
        }

        void recvHistoryInfo(ref byte[] data)
        {
            ByteArray actionByteArray = new ByteArray(data);
            actionByteArray.position = 1;

            // The first 2-byte value goes to label 6; the rest of the packet goes to the history
            // panel.
            m_aryNoBounsHistory[6].text = ByteArray.readInt(actionByteArray, 2).ToString();
            m_historyInfo.setHistoricalData(actionByteArray);            
        }

        bool recvNextDayHistoryInfo(ref byte[] data)
        {
            ByteArray actionByteArray = new ByteArray(data);
            actionByteArray.position = 1;
            // The history panel's result is not used; this method always returns true.
            bool b = m_historyInfo.recvHistoricalData(actionByteArray);
            return true;
        }


        void testStart()
        {
            byte[] data = null;
            int tempSP = 1;
            // The constant picks which canned packet is played; each uses the same layout
            // recvBetReturn reads.
            switch (tempSP)
            {
                case 0://沒中獎
                    data = new byte[]{21,0,0,
                                    77,188,
                                    0,0,0,0,0,128,
                                    46,40,42,136,10,84,134,41,38};
                    break;
                case 1://有中獎
                    data = new byte[]{21,0,0,
                                    88,142,
                                    0,0,0,140,
                                    0,32,0,
                                    37,14,33,168,72,76,52,8,93,78,153,78,145,168,28,12,48,142};
                    break;
                case 2://砸金蛋
                    data = new byte[]{21,0,3,
                                    163,86,
                                    0,0,2,58,
                                    3,3,2,28,15,11,13,5,0,40,12,1,140,30,30,53,202,122,222,66,198,17,140,211,36,54,132};
                    break;
                case 3://暴衝
                    data = new byte[]{21,0,0,
                                    79,186,
                                    0,0,0,170,
                                    0,231,28,175,34,
                                    168,42,58,46,82,64,231,28,175,
                                    12,208,234,62,14,187,24,
                                    164,94,142,
                                    144,107,78,
                                    97,74,
                                    189,
                                    232,123,112,205,226,91,218,
                                    124,32,188,70,59,110,
                                    35,98,67,74,
                                    160,208,
                                    69,234,208,222,193,8,68,38,107,16,68,96};
                    break;
                default:
                    data = new byte[]{21,0,0,
                                    77,188,
                                    0,0,0,0,0,128,
                                    46,40,42,136,10,84,134,41,38};
                    break;
            }

            // Reads the two totals the same way recvBetReturn does, skipping the command byte.
            ByteArray actionByteArray = new ByteArray(data);
            actionByteArray.position = 1;
            int finalMoney = ByteArray.readInt(actionByteArray, 4);
            int finalBounty = ByteArray.readInt(actionByteArray, 4);
            // startMain runs before the mission is parsed, matching the online order, where the
            // animation starts ahead of the reply.
            startMain();


            serverStartGame(finalMoney, finalBounty, actionByteArray);
        }

        public void onFinishGame()
        {
            // Event status is checked only online.
            if (m_bTestMod == false)
            {
                MissionAchieveNetwork.CheckEventStatus();
            }
        }
        void OnDestroy()
        {
            // Clears both static references so nothing outlives this scene's objects.
            CRes._Res = null;
            m_instance = null;

            stopLoopSound();
        }
    }

}
