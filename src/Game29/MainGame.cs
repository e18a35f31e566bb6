using System.Collections.Generic;
using UnityEngine;
using Lobby;

namespace Game29
{
    /// <summary>
    /// The normal game: takes the light and dark stakes from the bet panel, sends them, runs the
    /// five reels and stops them on the server's icons, opens the turntable bonus when the result
    /// carries one, plays the free spins it may win, then adds the wins.
    /// </summary>
    public class MainGame : MonoBehaviour
    {
        public enum enuStatus
        {
            NO_ACTION,
            RUN,
            STOP,
            BONUS,
            FREE_WAIT,
            FREE_RUN,
            FREE_STOP,
            OVER,
        }

        public bool OfflineMode = false;

        public CBar[] m_Bars;
        public CBtnBetControl m_BetControl;
        public CBonusGame m_BonusGame;
        public GameObject newBetSprite;
        public UIWidget m_Lines;
        public UISprite m_LineBG;
        public CFreeGame m_FreeGame;
        public CSpine m_Spine;
        public GameObject m_objBonusMeg;
        public NumberDisplayer m_FreeNum;
        public UIPanel m_3DPanel;
        public UIWidget m_FreebgNum;
        public UIWidget m_freeGameBg;
        public CObjAlpha[] m_BonusAlpha;

        [HideInInspector]
        public enuStatus m_enuStatus = enuStatus.NO_ACTION;

        /// <summary>
        /// The last spin result: the player's money and the spin's win as the server counts them,
        /// the 15 icons (cell i = reel i % 5, row i / 5), the turntable's award slots with the side
        /// each spin picks (1 light, 2 dark), and the free spins' icons and wins.
        /// </summary>
        [HideInInspector]
        public int m_iServerMoney;
        [HideInInspector]
        public int m_iServerWin;
        [HideInInspector]
        public int[] m_aryIcons = new int[15];
        [HideInInspector]
        public List<int> m_listAward = new List<int>();
        [HideInInspector]
        public List<int> m_listChoose = new List<int>();
        [HideInInspector]
        public List<int[]> m_listFreeIcons = new List<int[]>();
        [HideInInspector]
        public List<int> m_listFreeWin = new List<int>();

        bool m_bRcvData;
        int m_iStopped;
        int m_iTimer;
        internal int m_iTotalBet;
        int m_iLightBet;
        int m_iDarkBet;
        int m_iFreeRound;
        int m_iFreeChoose;

        void Start()
        {
            GameRoot.instance.m_GameControlMgr.onBtnPlayEvent.Add(new EventDelegate(OnClickSpin));
            GameRoot.instance.m_GameControlMgr.onRunScoreEnd.Add(new EventDelegate(ScoreRunEnd));
            for (int i = 0; i < m_Bars.Length; i++)
                m_Bars[i].Finish = BarFinish;
            for (int i = 0; i < m_FreeGame.m_Bar.Length; i++)
                m_FreeGame.m_Bar[i].Finish = FreeBarFinish;
            m_BonusGame.BonusGameFinish = BonusGameFinish;
        }

        /// <summary>
        /// Both stakes together, as shown on the bet panel.
        /// </summary>
        public int getTotlaBet
        {
            get { return int.Parse(m_BetControl.textLabel[0].text) + int.Parse(m_BetControl.textLabel[1].text); }
        }

        public void onBtnBetSwitchClick(bool bShow)
        {
            m_BetControl.gameObject.SetActive(bShow);
        }

        public void OnClickSpin()
        {
            if (m_enuStatus != enuStatus.NO_ACTION)
                return;

            m_iLightBet = int.Parse(m_BetControl.textLabel[0].text);
            m_iDarkBet = int.Parse(m_BetControl.textLabel[1].text);
            m_iTotalBet = m_iLightBet + m_iDarkBet;
            if (m_iTotalBet <= 0)
                return;

            if (!OfflineMode)
            {
                if (BasicInfo.Money < m_iTotalBet)
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32));
                    return;
                }
                // Light and dark stakes go out in units of 100.
                byte[] sendBuffer = new byte[] { 20, (byte)(m_iLightBet / 100), (byte)(m_iDarkBet / 100) };
                ItemPanel.UseDockCard(ref sendBuffer);
                GameNetworkMgr.Current.Send(sendBuffer);
                BasicInfo.Money -= m_iTotalBet;
            }

            m_BetControl._bPlaying = true;
            GameRoot.instance.m_BonusRounds.SetGameIsPlaying();
            GameRoot.instance.m_GameControlMgr.setBtnPlayEnabled(false);
            GameRoot.instance.m_GameControlMgr.setBtnBetEnabled(false);
            GameRoot.instance.m_GameControlMgr.setBtnExitEnabled(false);
            GameRoot.instance.m_GameControlMgr.scoreValue = 0;

            m_bRcvData = false;
            for (int i = 0; i < m_Bars.Length; i++)
                m_Bars[i].SetRun();
            m_enuStatus = enuStatus.RUN;
            m_iTimer = 0;
        }

        /// <summary>
        /// Spin result: the player's money and the spin's win (4 bytes each), one byte per icon,
        /// then, where the packet goes on, the count of turntable spins with their award slots and
        /// then their sides, and the count of free spins with 15 icons and a 4-byte win each.
        /// </summary>
        public void RecvResult(byte[] data)
        {
            int index = 1;
            m_iServerMoney = A.NetUtil.ReadInt(data, index);
            index += 4;
            m_iServerWin = A.NetUtil.ReadInt(data, index);
            index += 4;
            for (int i = 0; i < m_aryIcons.Length && index < data.Length; i++, index++)
                m_aryIcons[i] = data[index];

            m_listAward.Clear();
            m_listChoose.Clear();
            m_listFreeIcons.Clear();
            m_listFreeWin.Clear();
            if (index < data.Length)
            {
                int count = data[index++];
                for (int i = 0; i < count; i++)
                    m_listAward.Add(data[index++]);
                for (int i = 0; i < count; i++)
                    m_listChoose.Add(data[index++]);
            }
            if (index < data.Length)
            {
                int count = data[index++];
                for (int i = 0; i < count; i++)
                {
                    int[] icons = new int[15];
                    for (int j = 0; j < 15; j++)
                        icons[j] = data[index++];
                    m_listFreeIcons.Add(icons);
                    m_listFreeWin.Add(A.NetUtil.ReadInt(data, index));
                    index += 4;
                }
            }
            m_bRcvData = true;
        }

        void Update()
        {
            m_BetControl.tick();
            for (int i = 0; i < m_Bars.Length; i++)
                m_Bars[i].tick();
            m_FreeGame.tick();
            if (m_enuStatus == enuStatus.BONUS)
                m_BonusGame.tick();

            if (m_enuStatus == enuStatus.RUN)
            {
                m_iTimer++;
                // The reels spin at least 30 frames, and until the result has come.
                if (m_iTimer < 30 || !m_bRcvData)
                    return;
                for (int i = 0; i < 15; i++)
                    m_Bars[i % 5].SetTarget(i / 5, m_aryIcons[i]);
                m_iStopped = 0;
                for (int i = 0; i < m_Bars.Length; i++)
                    m_Bars[i].SetStop();
                m_enuStatus = enuStatus.STOP;
            }
            else if (m_enuStatus == enuStatus.FREE_RUN)
            {
                m_iTimer++;
                if (m_iTimer < 30)
                    return;
                int[] icons = m_listFreeIcons[m_iFreeRound];
                for (int i = 0; i < 15; i++)
                    m_FreeGame.m_Bar[i % 5].SetTarget(i / 5, icons[i]);
                m_iStopped = 0;
                for (int i = 0; i < m_FreeGame.m_Bar.Length; i++)
                    m_FreeGame.m_Bar[i].SetAllStop(i);
                m_enuStatus = enuStatus.FREE_STOP;
            }
        }

        void BarFinish()
        {
            if (m_enuStatus != enuStatus.STOP)
                return;
            m_iStopped++;
            if (m_iStopped < m_Bars.Length)
                return;

            GameRoot.instance.m_GameControlMgr.scoreValue += m_iServerWin;
            if (m_listAward.Count > 0)
            {
                // The bonus icons stay marked while the turntable opens over the reels.
                for (int i = 0; i < 15; i++)
                {
                    if (m_aryIcons[i] == 9)
                        m_Bars[i % 5].SetBonus(i / 5);
                }
                m_objBonusMeg.SetActive(true);
                m_BonusGame.gameObject.SetActive(true);
                m_BonusGame.PlayBonusSound();
                m_BonusGame.OpenBonus(new List<int>(m_listAward), new List<int>(m_listChoose), m_iLightBet, m_iDarkBet, m_iTotalBet, gameObject);
                m_enuStatus = enuStatus.BONUS;
                return;
            }
            Over();
        }

        /// <summary>
        /// The turntable has ended. A win of free spins (finish type 2 for light, 3 for dark) opens
        /// the free game once the fight has played out (FreeGameWaitFinish); any other end closes
        /// the round.
        /// </summary>
        void BonusGameFinish(int iFinishType, int iFreeGameTime)
        {
            if ((iFinishType == 2 || iFinishType == 3) && m_listFreeIcons.Count > 0)
            {
                m_iFreeChoose = iFinishType;
                m_iFreeRound = 0;
                m_FreeNum.SetNumber(m_listFreeIcons.Count);
                m_enuStatus = enuStatus.FREE_WAIT;
                return;
            }
            m_BonusGame.Reset();
            m_BonusGame.gameObject.SetActive(false);
            Over();
        }

        /// <summary>
        /// The fight's win animation has ended: the free game opens and its first spin starts.
        /// </summary>
        public void FreeGameWaitFinish()
        {
            if (m_enuStatus != enuStatus.FREE_WAIT)
                return;
            m_BonusGame.Reset();
            m_BonusGame.gameObject.SetActive(false);
            m_FreeGame.initFreeGame(m_iFreeChoose);
            StartFreeRound();
        }

        void StartFreeRound()
        {
            m_FreeNum.SetNumber(m_listFreeIcons.Count - m_iFreeRound);
            for (int i = 0; i < m_FreeGame.m_Bar.Length; i++)
                m_FreeGame.m_Bar[i].SetRun();
            m_enuStatus = enuStatus.FREE_RUN;
            m_iTimer = 0;
        }

        void FreeBarFinish()
        {
            if (m_enuStatus != enuStatus.FREE_STOP)
                return;
            m_iStopped++;
            if (m_iStopped < m_FreeGame.m_Bar.Length)
                return;

            GameRoot.instance.m_GameControlMgr.scoreValue += m_listFreeWin[m_iFreeRound];
            m_iFreeRound++;
            if (m_iFreeRound < m_listFreeIcons.Count)
            {
                StartFreeRound();
                return;
            }
            m_FreeGame.LeaveFreeGame();
            m_Spine.SpineReset();
            ResetNormalGame();
            Over();
        }

        void Over()
        {
            m_enuStatus = enuStatus.OVER;
            GameRoot.instance.m_GameControlMgr.RunScoreAfterFlash();
        }

        void ScoreRunEnd()
        {
            if (m_enuStatus != enuStatus.OVER)
                return;

            m_enuStatus = enuStatus.NO_ACTION;
            if (!OfflineMode)
            {
                GameRoot.instance.m_BonusRounds.UpdateBonusData(m_listAward.Count > 0, m_iTotalBet, (int)GameRoot.instance.m_GameControlMgr.scoreValue);
                BasicInfo.Money = m_iServerMoney;
                GameNetworkMgr.Current.Send(new byte[] { 23 });
            }
            m_BetControl.ReSet();
            GameRoot.instance.m_GameControlMgr.setBtnBetEnabled(true);
            GameRoot.instance.m_GameControlMgr.setBtnExitEnabled(true);
        }

        /// <summary>
        /// Free-game line background for mode 1 to 3; the normal one otherwise.
        /// </summary>
        public void SetLineBG(bool bFree, int index)
        {
            m_LineBG.spriteName = bFree ? "line_bg_free" + index : "line_bg";
        }

        public void ReSetBonusAlpha()
        {
            for (int i = 0; i < m_BonusAlpha.Length; i++)
                m_BonusAlpha[i].ResetAlpha();
        }

        /// <summary>
        /// Back to the idle normal game: reels in place, free-game parts hidden, lines shown.
        /// </summary>
        public void ResetNormalGame()
        {
            for (int i = 0; i < m_Bars.Length; i++)
                m_Bars[i].Init();
            m_Lines.gameObject.SetActive(true);
            m_objBonusMeg.SetActive(false);
            m_FreebgNum.gameObject.SetActive(false);
            m_freeGameBg.gameObject.SetActive(false);
            SetLineBG(false, 0);
        }
    }
}
