using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Public;

namespace Game11
{
    /// <summary>
    /// The bingo-ball table: the scene's hub (m_Res, the resources every part draws from) and its
    /// controller. It adds the game's own A service, fills the seat list (CPlanetMachineSelector)
    /// from the server, shows the player's card on entering a seat, and plays a spin: the ball
    /// paths go to the plate, and when every ball has come to rest the holes are marked on the card
    /// and its bingo lines scored against the server's bounty.
    /// Server messages (byte 0): 1 seated list, 2 reserved list, 3 owner name, 4 seated, 5 left,
    /// 6 reserved, 11 seat answer, 12 left the seat, 20 spin answer.
    /// </summary>
    public class Game : MonoBehaviour
    {
        public static Game11Res m_Res;
        public static Game instance;

        public const int GAME_ID = 11;
        public int m_iMachineQuantity = 576;
        public UIAtlas m_atlasSeat;

        public CPlanetMachineSelector m_selector;
        public GameObject m_goGame;
        public PlateMachina m_plate;
        public OtherStandardDisplayMachina m_display;
        public CFloor m_floor;
        public CFollowCoinsEffect m_coins;
        public CScoreWinShow m_scoreWin;
        public CGameControlMgr m_scoreMgr;
        public Animator m_bingoAni;
        public GameObject m_goSmallBonusGet;
        public UISprite m_spSmallBonusGet;

        public bool m_bTween = true;
        public long _BetMgr = 100;
        public int[] m_arySpenBtnCount = new int[4];
        public int[] m_aryInitNumber = new int[25];
        /// <summary>The last spin answers, kept for the card's mismatch report.</summary>
        public ByteArray[] m_aryByteArrary = new ByteArray[5];

        private Service m_service;
        private bool m_bSpinning;
        private bool m_bBallsRolling;
        private long m_iFinalBounty;
        private long m_iFinalMoney;

        public bool getOfflineMode
        {
            get { return m_service == null; }
        }

        public Game m_root
        {
            get { return this; }
        }

        void Awake()
        {
            instance = this;
            if (m_Res == null)
            {
                m_Res = GetComponentInChildren<Game11Res>();
            }
        }

        void Start()
        {
            m_plate.init();
            m_plate.cm.notify入洞 = onBallInHole;
            m_display.init(this, false);
            m_floor.init(this, false);
            m_coins.init(this);
            m_scoreWin.init();
            EventDelegate.Add(m_Res.m_betButton.onClick, OnClickSpin);
            m_goGame.SetActive(false);

            m_selector.setupMachineFormate(GAME_ID, "Game11", m_iMachineQuantity, 0, m_atlasSeat);
            if (XMain.instance != null)
            {
                m_service = new Service(this);
                XMain.instance.addService(m_service, A.Link.MainServiceCode + GAME_ID);
                m_selector.setupCommunication(m_service);
            }
        }

        void OnDestroy()
        {
            if (m_service != null && XMain.instance != null && !XMain.isDestroy)
            {
                XMain.instance.removeService(A.Link.MainServiceCode + GAME_ID);
            }
            if (instance == this)
            {
                instance = null;
            }
        }

        public void Receive(byte[] data)
        {
            ByteArray bt = new ByteArray(data);
            bt.position = 1;
            switch (data[0])
            {
                case 1:
                    {
                        int[] seats = new int[ByteArray.readInt(bt, 2)];
                        for (int i = 0; i < seats.Length; i++)
                            seats[i] = ByteArray.readInt(bt, 2);
                        m_selector.parseSeatData(seats);
                    }
                    break;
                case 2:
                    {
                        int count = ByteArray.readInt(bt, 2);
                        int[] seats = new int[count];
                        int[] seconds = new int[count];
                        for (int i = 0; i < count; i++)
                        {
                            seats[i] = ByteArray.readInt(bt, 2);
                            seconds[i] = ByteArray.readInt(bt, 2);
                        }
                        m_selector.parseReserveData(seats, seconds);
                    }
                    break;
                case 3:
                    {
                        int seat = ByteArray.readInt(bt, 2);
                        m_selector.parsePlayerName(seat, Encoding.Unicode.GetString(data, 3, data.Length - 3));
                    }
                    break;
                case 4:
                    m_selector.parseSeet(ByteArray.readInt(bt, 2));
                    break;
                case 5:
                    m_selector.parseLeave(ByteArray.readInt(bt, 2));
                    break;
                case 6:
                    {
                        int seat = ByteArray.readInt(bt, 2);
                        m_selector.parseReserve(seat, ByteArray.readInt(bt, 2));
                    }
                    break;
                case 11:
                    enterGame(bt);
                    break;
                case 12:
                    backToSelector();
                    break;
                case 20:
                    rcvSpin(data);
                    break;
            }
        }

        /// <summary>
        /// Seat answer: byte 1 is 0 when the seat was refused; otherwise the card follows as
        /// OtherStandardDisplayMachina.setInitialByBytes reads it (25 numbers, lights, level),
        /// then the 4-byte money.
        /// </summary>
        private void enterGame(ByteArray bt)
        {
            if (bt[1] == 0)
            {
                return;
            }
            m_display.setInitialByBytes(bt);
            if (bt.available >= 4)
            {
                Lobby.BasicInfo.Money = ByteArray.readInt(bt, 4);
            }
            m_selector.gameObject.SetActive(false);
            m_goGame.SetActive(true);
            m_plate.setMode();
            m_plate.clearAllBall();
            m_Res.playSound(Game11Res.ESOUNDTYPE.BGM, true);
        }

        public void backToSelector()
        {
            m_bSpinning = false;
            m_bBallsRolling = false;
            m_Res.StopPlayBGSound();
            m_goGame.SetActive(false);
            m_selector.gameObject.SetActive(true);
        }

        /// <summary>The bet button (m_Res.m_betButton): sends the bet in hundreds.</summary>
        public void OnClickSpin()
        {
            if (m_bSpinning || m_service == null || Lobby.BasicInfo.Money < _BetMgr)
            {
                return;
            }
            m_bSpinning = true;
            m_Res.playSound(Game11Res.ESOUNDTYPE.SPIN_BTN);
            m_display.reset(false);
            m_scoreWin.reset();
            m_scoreMgr.scoreValue = 0;
            m_display.betOnceLevel();
            m_service.Transmit(new byte[] { 20, (byte)(_BetMgr / 100) });
        }

        /// <summary>
        /// Spin answer: the 4-byte money after the spin, the 4-byte bounty the card pays, then the
        /// 11-byte path records of the five balls.
        /// </summary>
        public void rcvSpin(byte[] data)
        {
            ByteArray bt = new ByteArray(data);
            bt.position = 1;
            for (int i = m_aryByteArrary.Length - 1; i > 0; i--)
            {
                m_aryByteArrary[i] = m_aryByteArrary[i - 1];
            }
            m_aryByteArrary[0] = new ByteArray(data);
            m_iFinalMoney = ByteArray.readInt(bt, 4);
            m_iFinalBounty = ByteArray.readInt(bt, 4);
            m_plate.setBallsToUniverous();
            m_plate.parsePathStruct(bt);
            m_plate.motionCount = 0;
            m_bBallsRolling = true;
            Lobby.BasicInfo.Money -= _BetMgr;
        }

        /// <summary>True once no ball is rolling or has path points left.</summary>
        public bool allBallsStopped()
        {
            for (int i = 0; i < m_plate.cm.球.Length; i++)
            {
                if (m_plate.cm.球[i].m狀態 == 1 || m_plate.cm.球[i].路線col.Count > 0)
                    return false;
            }
            return true;
        }

        private void onBallInHole(int index, int number)
        {
            m_Res.playSound(Game11Res.ESOUNDTYPE.HOLEIN_1);
            if (number >= 1 && number <= 25)
            {
                m_plate.balls[index].forceInHole(number);
            }
        }

        void Update()
        {
            if (!m_goGame.activeSelf)
            {
                return;
            }
            m_plate.tick();
            m_display.tick();
            m_scoreWin.Tick();
            if (m_bBallsRolling && allBallsStopped())
            {
                m_bBallsRolling = false;
                m_bSpinning = false;
                m_display.setBallInHoleStatus(m_plate.resultList);
                m_display.startFinalBountyProcess(m_iFinalBounty);
                m_display.m_bingoLineScoreDisplayer.play();
                if (m_iFinalBounty > 0)
                {
                    m_display.startBingoAnimate();
                }
                Lobby.BasicInfo.Money = m_iFinalMoney;
            }
        }

        public void setAnimatorStep(Animator animator, int iStep)
        {
            if (animator == null)
            {
                return;
            }
            animator.gameObject.SetActive(true);
            CAnimatorManager.setStep(animator, iStep);
        }

        public void setSmallBonusGameGetShow(bool bShow, int iType)
        {
            m_goSmallBonusGet.SetActive(bShow);
            if (bShow)
            {
                m_spSmallBonusGet.spriteName = "bonus_get_" + iType;
                m_Res.playSound(Game11Res.ESOUNDTYPE.BONUS);
            }
        }

        /// <summary>The rotation presses are counted per spin; the card has taken them, so they start over.</summary>
        public void checkSpinBtnNumber()
        {
            for (int i = 0; i < m_arySpenBtnCount.Length; i++)
            {
                m_arySpenBtnCount[i] = 0;
            }
        }

        public string readBytesToString(ref byte[] data)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                sb.Append(data[i]).Append(',');
            }
            return sb.ToString();
        }

        /// <summary>The game's own A service (A.Link.MainServiceCode + 11).</summary>
        public class Service : A.NetworkHandler
        {
            private Game m_game;

            public Service(Game game)
            {
                m_game = game;
            }

            public override void receive(byte[] data)
            {
                if (m_game != null && data.Length > 0)
                {
                    m_game.Receive(data);
                }
            }

            public override void receiveGroup(byte[] data, A.GroupInfo group, A.PlayerInfo player)
            {
            }

            public override void tick()
            {
            }

            public override void distroiedACK(string reason)
            {
                XMain.instance.LoadSceneWithLoading("Lobby");
            }

            public override void startReconnect()
            {
            }

            public override void endReconnect()
            {
            }

            public override void graphicThreadTick()
            {
            }
        }
    }
}
