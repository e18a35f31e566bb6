using Public;
using UnityEngine;

namespace Game46
{
    /// <summary>
    /// Root of the slot: turns the spin result (packet 20) into its base and free spins through
    /// CDataMgr and plays each spin's lines and score, then pays the whole win.
    /// </summary>
    public class Game46Main : GameInstance
    {
        public CGameControlMgr m_GameControl;
        public CLineMgr m_LineMgr;
        public CScoreMgr m_ScoreMgr;
        public CFreeMgr m_FreeMgr;

        public CDataMgr m_DataMgr = new CDataMgr();
        private bool m_bFree;

        private void Start()
        {
            m_GameControl.onBtnPlayEvent.Add(new EventDelegate(OnBtnPlayClick));
            m_LineMgr.Init(this);
            m_ScoreMgr.OnFinish += OnScoreEnd;
        }

        /// <summary>
        /// The Play button: asks the server for a result (packet 20) and takes the bet off the
        /// money.
        /// </summary>
        public void OnBtnPlayClick()
        {
            byte[] sendBuffer = new byte[] { 20 };
            Lobby.ItemPanel.UseDockCard(ref sendBuffer);
            GameNetworkMgr.Current.Send(sendBuffer);
            Lobby.BasicInfo.Money -= m_GameControl.totalBetValue;
        }

        public override void NetworkHandle(ref byte[] data)
        {
            if (data[0] != 20)
                return;
            ByteArray bt = new ByteArray(data);
            bt.position = 1;
            m_DataMgr.InitGame(bt, m_GameControl.totalBetValue);
            m_bFree = false;
            PlaySpin();
        }

        private void PlaySpin()
        {
            if (m_DataMgr.GetNormalData().ListLineData.Count > 0)
                m_LineMgr.Play();
            else
                OnLinePlayEnd();
        }

        /// <summary>
        /// After a spin's lines: its win is shown, and once the score has finished showing it the
        /// next free spin is played, or the round ends.
        /// </summary>
        public void OnLinePlayEnd()
        {
            long win = m_DataMgr.GetNormalData().IWinMoney;
            if (win > 0)
            {
                m_ScoreMgr.PlayNumber(win, m_bFree);
                return;
            }
            OnScoreEnd();
        }

        private void OnScoreEnd()
        {
            if (m_DataMgr.IsNextGame())
            {
                if (!m_bFree)
                    m_FreeMgr.FadeIn(m_DataMgr.GetFreeNum(), 20);
                m_bFree = true;
                m_FreeMgr.MinusFreeTimes();
                PlaySpin();
                return;
            }
            if (m_bFree)
                m_FreeMgr.FadeOut(20);
            m_GameControl.AddScore(m_DataMgr.m_GameData.m_iWinMoney);
            m_GameControl.RunScoreAfterFlash();
        }

        public override void gameInitialData(byte[] data)
        {
            m_GameControl.reset();
            m_GameControl.machineNo = data[1] << 8 | data[2];
            m_LineMgr.Idle();
            m_ScoreMgr.Reset();
        }

        public override void backToSelector()
        {
            m_LineMgr.Idle();
            m_ScoreMgr.Reset();
        }
    }
}
