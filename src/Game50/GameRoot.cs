using UnityEngine;
using Public;
using Lobby;

namespace Game50
{
    /// <summary>
    /// Root of the game: sends the bet, turns the server's spin result into a GameData and plays
    /// it out frame by frame: the main reel, the follow-up reels, then the bonus stage.
    /// </summary>
    public class GameRoot : GameInstance
    {
        public enum enuGameStatus
        {
            NO_ACTION,
            START,
            STOP,
            WILD,
            LINE,
            BONUS,
            OVER,
        }

        public enuGameStatus m_GameStatus = enuGameStatus.NO_ACTION;

        public CGameControlMgr m_GameControl;
        public SlotPlayer m_Slot;
        public IconAniPlayer m_IconAni;
        public LineMgr m_Lines;
        public BonusGame m_BonusGame;
        public ScoreMgr m_Score;
        public CoinParticle m_ParticleEffect;
        public FreeGameNum m_FreeNum;

        public GameData m_GameData;

        /// <summary>
        /// Index into m_GameData.m_NormalGameList: 0 is the paid spin, the rest follow it.
        /// </summary>
        private int m_iRound = 0;

        private int m_iTimer = 0;

        private long m_iBet = 0;

        /// <summary>
        /// Free spins still to play: each round's award is added, each round played takes one.
        /// </summary>
        private int m_iFreeLeft = 0;

        private static readonly int[] NormalRows = { 4, 3, 3, 3, 4 };

        /// <summary>
        /// The reels are built when the scene loads: the seat answer (gameInitialData) fills them
        /// while the game may still wait behind the machine selector, before its Start.
        /// </summary>
        void Awake()
        {
            m_Slot.SetSlotPlayer();
        }

        void Start()
        {
            m_GameControl.onBtnPlayEvent.Add(new EventDelegate(OnClickSpin));
            m_GameControl.onRunScoreEnd.Add(new EventDelegate(ScoreRunEnd));
            m_BonusGame.onBonusEnd = BonusEnd;
        }

        /// <summary>
        /// Layout after the type byte: a 2-byte machine number, a 2-byte
        /// icon count and one byte per icon, filled reel by reel (4, 3, 3, 3, 4 cells), then the
        /// no-bonus rounds and the history tables.
        /// </summary>
        public override void gameInitialData(byte[] data)
        {
            m_GameControl.reset();
            m_GameControl.setTxtWays("Lines", "40");
            m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
            m_GameControl.m_HistoricalInfo.init();
            m_GameStatus = enuGameStatus.NO_ACTION;
            m_GameData = null;

            ByteArray baData = new ByteArray(data);
            baData.position = 1;
            m_GameControl.machineNo = ByteArray.readInt(baData, 2);

            int iCount = ByteArray.readInt(baData, 2);
            int[][] icons = new int[5][];
            int index = 0;
            for (int i = 0; i < 5; i++)
            {
                icons[i] = new int[NormalRows[i]];
                for (int j = 0; j < NormalRows[i]; j++, index++)
                    icons[i][j] = index < iCount ? baData.readUnsignedByte() : Random.Range(0, 8);
            }
            m_Lines.SetType(false);
            m_Slot.Init(icons);
            m_IconAni.SetSize(NormalRows);

            m_GameControl.m_HistoricalInfo.SetNoBonusRounds_New(baData);
            m_GameControl.m_HistoricalInfo.SetHistoricalData_New(baData);
        }

        /// <summary>
        /// 20 is the spin result, 21 a refused bet, 184 the history answer.
        /// </summary>
        public override void NetworkHandle(ref byte[] data)
        {
            switch (data[0])
            {
                case 20:
                    m_GameData = new GameData(data, m_iBet / 100);
                    break;
                case 21:
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(390));
                    BasicInfo.Money += m_iBet;
                    m_GameControl.setBtnPlayEnabled(false);
                    m_GameControl.setBtnBetEnabled(false);
                    m_GameControl.setBtnExitEnabled(true);
                    break;
                case 184:
                    m_GameControl.m_HistoricalInfo.recvHistoricalData(ref data);
                    break;
            }
        }

        public override void backToSelector()
        {
            m_GameStatus = enuGameStatus.NO_ACTION;
            m_Lines.StopLines();
            m_IconAni.StopAni();
        }

        /// <summary>
        /// A bonus round's score attacks in the RPG mode.
        /// </summary>
        public void SetRPGAttack(long score)
        {
            if (onAttack != null)
                onAttack(score);
        }

        public void OnClickSpin()
        {
            if (m_GameStatus != enuGameStatus.NO_ACTION)
                return;

            if (BasicInfo.Money < m_GameControl.totalBetValue)
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32));
                return;
            }

            m_iBet = m_GameControl.totalBetValue;
            m_GameData = null;
            m_iRound = 0;
            m_iFreeLeft = 0;

            byte[] sendBuffer = new byte[] { 20, (byte)(m_iBet / 100) };
            ItemPanel.UseDockCard(ref sendBuffer);
            GameNetworkMgr.Current.Send(sendBuffer);
            BasicInfo.Money -= m_iBet;

            m_GameControl.setBtnPlayEnabled(false);
            m_GameControl.setBtnBetEnabled(false);
            m_GameControl.setBtnExitEnabled(false);
            m_GameControl.m_HistoricalInfo._bPlaying = true;
            m_GameControl.scoreValue = 0;

            StartRound();
        }

        void StartRound()
        {
            m_Lines.StopLines();
            m_IconAni.StopAni();
            m_Slot.ResetIconVisible();
            m_Slot.Play(m_iRound > 0);
            m_GameStatus = enuGameStatus.START;
            m_iTimer = 0;
        }

        void Update()
        {
            switch (m_GameStatus)
            {
                case enuGameStatus.START:
                    // The reels keep rolling until the result has come and every reel runs.
                    if (m_GameData != null && m_Slot.m_enuStatus == SlotPlayer.enuStatus.ROLL)
                    {
                        m_Slot.SetTarget(m_GameData.m_NormalGameList[m_iRound].m_Icons);
                        m_Slot.Stop();
                        m_GameStatus = enuGameStatus.STOP;
                    }
                    break;
                case enuGameStatus.STOP:
                    if (m_Slot.m_enuStatus == SlotPlayer.enuStatus.NO_ACTION)
                    {
                        // The wilds spread one cell up and down, as GameData scored them.
                        m_Slot.WildMove();
                        m_GameStatus = enuGameStatus.WILD;
                    }
                    break;
                case enuGameStatus.WILD:
                    if (m_Slot.m_enuStatus == SlotPlayer.enuStatus.NO_ACTION)
                    {
                        GameData.NormalData round = m_GameData.m_NormalGameList[m_iRound];
                        if (round.m_LineList.Count > 0)
                        {
                            m_Lines.PlayLines(round.m_LineList);
                            m_IconAni.SetAni(round.m_AniIcons);
                            m_IconAni.PlayAni();
                            m_Score.SetScore(round.m_iScore);
                            m_Score.StartShow();
                            m_ParticleEffect.PlayParticle(round.m_iScore);
                            m_GameControl.scoreValue += round.m_iScore;
                        }
                        else if (round.m_iFreeGameCount > 0)
                        {
                            m_IconAni.SetFreeGame(round.m_bIsFree);
                            m_IconAni.PlayAni();
                        }
                        if (round.m_iFreeGameCount > 0)
                        {
                            m_iFreeLeft += round.m_iFreeGameCount;
                            m_FreeNum.Play(round.m_iFreeGameCount, m_iFreeLeft);
                        }
                        m_GameStatus = enuGameStatus.LINE;
                        m_iTimer = 0;
                    }
                    break;
                case enuGameStatus.LINE:
                    m_iTimer++;
                    if (m_iTimer < 60)
                        break;
                    m_Score.Reset();
                    m_ParticleEffect.Reset();
                    m_iRound++;
                    if (m_iRound < m_GameData.m_NormalGameList.Count)
                    {
                        // Every round after the paid spin is a free spin.
                        if (m_iFreeLeft > 0)
                            m_iFreeLeft--;
                        m_FreeNum.SetSpinNum(m_iFreeLeft);
                        StartRound();
                    }
                    else if (m_GameData.m_BonusGameList.Count > 0)
                    {
                        m_Lines.StopLines();
                        m_IconAni.StopAni();
                        m_BonusGame.InitBonusData(m_GameData.m_BonusGameList, m_GameData.m_NormalGameList[m_iRound - 1].m_TargetIcons);
                        m_BonusGame.Play();
                        m_GameStatus = enuGameStatus.BONUS;
                    }
                    else
                    {
                        Over();
                    }
                    break;
            }
        }

        /// <summary>
        /// The bonus stage has added its rounds' scores itself.
        /// </summary>
        void BonusEnd()
        {
            Over();
        }

        void Over()
        {
            if (m_iRound > 1)
                m_FreeNum.FadeOut();
            m_GameStatus = enuGameStatus.OVER;
            m_GameControl.RunScoreAfterFlash();
        }

        /// <summary>
        /// Closes the round once the control manager has run up the score: the server's balance
        /// replaces the local one and the next auto spin starts.
        /// </summary>
        void ScoreRunEnd()
        {
            if (m_GameStatus != enuGameStatus.OVER)
                return;

            m_GameStatus = enuGameStatus.NO_ACTION;
            m_GameControl.m_HistoricalInfo.updateHistoricalData(m_GameData.m_bHasBonus, m_iBet, m_GameData.m_iTotalGameScore_Server, 1);
            BasicInfo.Money = m_GameData.m_iPlayerMoney_Server;

            GameNetworkMgr.Current.Send(new byte[] { 23 });

            m_GameControl.setBtnPlayEnabled(true);
            m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
            m_GameControl.setBtnBetEnabled(true);
            m_GameControl.setBtnExitEnabled(true);
            if (m_GameControl.IsAutoBet(true))
                OnClickSpin();
        }
    }
}
