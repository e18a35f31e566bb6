/*
 * Drives one slot game screen: it adjusts the per-line bet, sends a start request and turns the
 * server's reply into animation and a local win count. A start sends command 21 with the per-line
 * bet; the total stake is always that bet × 20. NetworkHandle routes replies: 21 goes to rxResult,
 * which feeds the grid and cascade bytes to both the frame machine and CMissionList. The frame
 * machine's score-end event then calls onRunScoreEnd, which sets the balance, re-enables the
 * buttons and may start again on auto-bet. In test mode, canned byte arrays stand in for the
 * server and no packet is sent.
 */
using Public;
using System;
using System.Collections;
using System.Collections.Generic;
using Game20;
using UnityEngine;
using Utility;

namespace Game20
{
    public class Game20Main : GameInstance
    {
        public UILabel m_txtUnforfillRounds;

        /// <summary>
        /// Six count labels, filled in index order by rxBompCount and rxRenewRpm; at least six must
        /// be assigned.
        /// </summary>
        public List<UILabel> m_aryRounds = new List<UILabel>();

        /// <summary>
        /// Upper bound for the per-line bet, recomputed from the player's level in bet() and
        /// gameInitialData.
        /// </summary>
        public long m_iBetUpLimit;

        /// <summary>
        /// Win reported by the latest result; it also feeds the history entry.
        /// </summary>
        public int finalWin = 0;

        /// <summary>
        /// Balance reported by the latest result, copied to the lobby in onRunScoreEnd.
        /// </summary>
        public int finalMoney = 0;

        /// <summary>
        /// Set at the end of a round so the next bet() can clear a per-line bet whose total is 0.
        /// </summary>
        public bool m_bDone = false;

        [HideInInspector]
        public bool m_bBonus = false;

        public GameObject m_PrefabLine;


        /// <summary>
        /// When true, results come from canned arrays, and sounds, message boxes, balance updates
        /// and network calls are skipped.
        /// </summary>
        public static bool m_bTestMod = false;

        /// <summary>
        /// Lets the static GetSound reach the clips; cleared in OnDestroy.
        /// </summary>
        public static Game20Main m_instance;

        public CFrameMachina m_FrameMachina;

        public CGameControlMgr m_GameControler;

        public AudioClip[] m_AllSounds;

        private AudioSource m_SoundBG;

        /// <summary>
        /// Taken from the same GameObject in Awake, so that component must sit beside this one.
        /// </summary>
        private CMissionList MissionList;

        /// <summary>
        /// Hooks the score-end and bet events here, so onRunScoreEnd and onBtnBetClick run only
        /// while this object exists.
        /// </summary>
        private void Awake()
        {
            m_instance = this;
            m_FrameMachina.initFrameMachina();
            MissionList = this.gameObject.GetComponent<CMissionList>();

            m_GameControler.onRunScoreEnd.Add(new EventDelegate(onRunScoreEnd));
            m_GameControler.onBtnBetEvent.Add(new EventDelegate(onBtnBetClick));
        }

        public void playSound(int index)
        {

            if (!m_bTestMod) 
                SoundPlayer.PlaySound(GetSound(index));
        }

        /// <summary>
        /// Returns null when no instance exists or nID is outside the clip array.
        /// </summary>
        public static AudioClip GetSound(int nID)
        {
            if (m_instance != null)
            {
                if (nID >= 0 && nID < m_instance.m_AllSounds.Length)
                {
                    return m_instance.m_AllSounds[nID];
                }
            }

            return null;
        }
        public void onClickAdd(GameObject go)
        {
        }
        public void OnStartBtnClick()
        {
            startGame();
        }
        /// <summary>
        /// Dispatches on the GameObject name; HistoryBtn toggles the history panel each click.
        /// </summary>
        public void OnBtnClick(GameObject button)
        {
            switch (button.name)
            {
                case "BtnStart":
                    startGame();
                    break;
                case "HistoryBtn":
                    if (m_GameControler.m_HistoricalInfo.gameObject.activeSelf)
                    {
                        m_GameControler.m_HistoricalInfo.gameObject.SetActive(false);
                    }
                    else
                    {
                        m_GameControler.m_HistoricalInfo.gameObject.SetActive(true);
                    }
                    break;
            }
        }

        public void onBtnBetClick()
        {
            playSound(10);
            bool b = bet();
        }


        public void startGame()
        {
            actionStartGame();
        }

        /// <summary>
        /// The test branch picks one of six canned results (Range with ints excludes the upper
        /// bound 6) and returns before any balance or bet check.
        /// </summary>
        public void actionStartGame()
        {
            if (m_bTestMod)
            {
                int iRad = UnityEngine.Random.Range(0, 6);
                byte[] result = new byte[] { 0x15, 10, 0, 0, 0, 0, 0, 0x4D, 0x58, 0x03, 0x08, 0x04, 0x0D, 0x19, 0x0E, 0x0E, 0x07, 0x03, 0x12, 0x07, 0x12, 0x06, 0x17, 0x10, 0x0D, 0x15, 0x05 };
                switch (iRad)
                {
                    case 0:
                        result = new byte[] { 0x15, 10, 0, 0, 0, 0, 0, 0x4D, 0x58, 0x03, 0x08, 0x04, 0x0D, 0x19, 0x0E, 0x0E, 0x07, 0x03, 0x12, 0x07, 0x12, 0x06, 0x17, 0x10, 0x0D, 0x15, 0x05 };
                        break;
                    case 1:
                        result = new byte[] { 0x15, 10, 0, 0, 20, 0, 0, 0x4D, 0x6C, 0x09, 0x0B, 0x04, 0x13, 0x16, 0x06, 0x04, 0x14, 0x11, 0x02, 0x1A, 0x08, 0x08, 0x0B, 0x05, 0x00, 0x04, 0x07, 0xFE, 0x01, 0x01, 0xFF, 0xFF, 0x05, 0xFF, 0xFF, 0x07, 0xFF, 0xFF, 0xFF, 0x0C, 0xFF, 0xFF, 0x1A, 0xFF, 0xFF, 0xFF, 0x1A, 0xFF };
                        break;
                    case 2:
                        result = new byte[] { 0x15, 10, 0, 0, 100, 0, 0, 0x4C, 0xF4, 0x00, 0x01, 0x0F, 0x19, 0x16, 0x08, 0x13, 0x12, 0x06, 0x0D, 0x10, 0x04, 0x0F, 0x0A, 0x0C, 0x09, 0x08, 0x13, 0xE9, 0x01, 0x00, 0x07, 0x0F };
                        break;
                    case 3:
                        result = new byte[] { 0x15, 10, 0, 0, 60, 0, 0, 0x4B, 80, 0x16, 0x08, 0x03, 0x16, 0x17, 0x10, 0x16, 0x07, 0x18, 0x07, 6, 5, 0x17, 13, 12, 0x17, 0x1A, 3, 0xFE, 0x02, 0x01, 14, 0xFF, 0xFF, 0xFF, 1, 0xFF, 0xFF, 0xFF, 0x13, 0xFF, 0xFF, 0xFF, 12, 0xFF, 0xFF, 8, 5, 0xFF, 0xFE, 0x01, 0x02, 0xFF, 10, 0xFF, 0xFF, 0, 0xFF, 0xFF, 0x17, 0xFF, 0xFF, 0xFF, 7, 0xFF, 0xFF, 0xFF, 9, 0xFF, 0xFF };
                        break;
                    case 4:
                        result = new byte[] { 0x15, 10, 0, 0xF1, 0xE0, 0, 1, 0x3F, 0x38, 3, 0x10, 0x18, 0x13, 12, 0, 20, 3, 12, 0x13, 0x12, 15, 0x17, 11, 3, 0x15, 0x13, 20, 0xC9, 3, 0, 0x2D, 0xCF, 3, 0, 0x2D, 0xD5, 3, 0, 0x2D, 0xD9, 3, 0, 0x2D, 0xFE, 1, 1, 0xFF, 0xFF, 0xFF, 12, 0xFF, 0xFF, 11, 0xFF, 0xFF, 13, 0xFF, 0xFF, 0x10, 0xFF, 0xFF, 0x10, 0xFF, 0xFF, 0xC9, 0x21, 0, 90, 0xCF, 0x21, 0, 90, 0xD5, 0x21, 0, 90, 0xD9, 0x21, 0, 90, 0xFE, 2, 2, 0xFF, 15, 0xFF, 14, 8, 0xFF, 0x17, 0xFF, 0x19, 0x17, 0xFF, 4, 9, 0xFF, 0xFF, 9, 0xFF, 0xFF, 0xD4, 0x41, 0, 0x69, 0xD8, 0x41, 0, 0x69, 0xEA, 3, 5, 10, 12, 15, 0xFE, 1, 3, 12, 0xFF, 0xFF, 0xFF, 0x10, 0xFF, 0xFF, 0x11, 0xFF, 0xFF, 0xFF, 0x11, 0xFF, 0xFF, 10, 0xFF, 0xFF, 0xFF, 0xD4, 0x5F, 0, 140, 0xD8, 0x5F, 0, 140, 0xEA, 4, 5, 10, 12, 15, 0xFE, 2, 4, 9, 6, 0xFF, 0xFF, 20, 0xFF, 0xFF, 0x10, 0xFF, 0xFF, 0xFF, 1, 0xFF, 0xFF, 5, 3, 0xFF, 0xFF, 0xD4, 0x7D, 0, 0xAF, 0xD8, 0x7D, 0, 0xAF, 0xEA, 5, 0, 5, 10, 12 };
                        break;
                    case 5:
                        result = new byte[] { 0x15, 10, 0, 0x9F, 0xEC, 0, 3, 0x86, 0xA8, 0x12, 2, 6, 2, 4, 3, 0, 7, 6, 5, 2, 14, 11, 2, 1, 0x16, 8, 15, 0xFE, 3, 1, 0xFF, 8, 5, 0xFF, 0xFF, 0x11, 2, 0xFF, 0xFF, 0x15, 7, 0xFF, 0xFF, 2, 0xFF, 0xFF, 5, 0xFF, 0xFE, 0x01, 0x02, 0xFF, 0xFF, 0x1A, 0xFF, 0xFF, 0xFF, 0x12, 0xFF, 0xFF, 0xFF, 2, 0xFF, 0xFF, 0x1A, 0xFF, 0xFF, 0x16, 0xFF, 0xFE, 0x01, 0x03, 0xFF, 0xFF, 0x11, 0xFF, 0xFF, 0xFF, 3, 0xFF, 0xFF, 11, 0xFF, 0xFF, 0xFF, 13, 0xFF, 0xFF, 0x12, 0xFF, 0xFE, 0x01, 0x04, 0xFF, 0xFF, 0x1A, 0xFF, 0xFF, 0, 0xFF, 0xFF, 0xFF, 0x12, 0xFF, 0xFF, 0xFF, 7, 0xFF, 0xFF, 0xFF, 1, 0xEA, 5, 0, 5, 9, 0x10, 0xFE, 1, 5, 0xFF, 0xFF, 0xFF, 5, 0xFF, 0xFF, 8, 0xFF, 0xFF, 0xFF, 0x1A, 0xFF, 0xFF, 13, 0xFF, 0xFF, 0xFF, 6, 0xD3, 0x80, 0, 80, 0xEA, 5, 0, 5, 9, 0x10 };
                        break;
                }
                Debug.Log("radoms: " + iRad);
                m_FrameMachina.animationStart();
                testStart(result);
                return;
            }
            if (m_FrameMachina == null)
            {
                return;
            }
            // Refuses to start unless the balance covers the full 20-line stake.
            if (Lobby.BasicInfo.Money < m_FrameMachina.m_iSingleBet * 20)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32));
                return;
            }
            // A per-line bet outside 10 to m_iBetUpLimit makes this do nothing, with no message.
            if (m_FrameMachina.m_iSingleBet >= 10 && (m_FrameMachina.m_iSingleBet <= m_iBetUpLimit))
            {

                // Bet, play and back are locked until onRunScoreEnd re-enables them.
                m_GameControler.setBtnBetEnabled(false);
                m_GameControler.setBtnPlayEnabled(false);
                Lobby.BasicInfo.BackEnabled = false;

                ByteArray bt = new ByteArray();
                bt.writeByte(21);
                // The request is the command byte 21 followed by the per-line bet, which must fit
                // in one byte.
                bt.writeByte((byte)m_FrameMachina.m_iSingleBet);

                Lobby.ItemPanel.UseDockCard(ref bt);

                m_FrameMachina.animationStart();
                // Animation starts before the reply arrives; rxResult later supplies the grid it
                // lands on.
                GameNetworkMgr.Current.Transmit(bt.ToArray());
                m_GameControler.m_HistoricalInfo._bPlaying = true;
            }
        }

        /// <summary>
        /// Applies m_GameControler.m_iAddBet (steps of 10 per line) to the per-line bet and updates
        /// the total; returns false when a check refuses the change.
        /// </summary>
        public bool bet()
        {
            if (m_bDone)
            {
                if (m_GameControler.totalBetValue == 0)
                {
                    m_FrameMachina.m_iSingleBet = 0;
                }
                m_bDone = false;
            }
            if (!m_bTestMod)
            {
                // Level 0 gives a limit of 10; otherwise the limit is level × 10, capped at 100
                // above level 10.
                if (XMain.instance.lobby != null && Lobby.BasicInfo.Level == 0)
                    m_iBetUpLimit = 10;
                else
                {
                    m_iBetUpLimit = Lobby.BasicInfo.Level * 10;
                    if (Lobby.BasicInfo.Level > 10)
                        m_iBetUpLimit = 100;
                }
            }
            else
            {
                m_iBetUpLimit = 10;
            }
            if (m_GameControler.m_iAddBet >= 0)
            {
                // The three checks below test only one more step of 10, and they also run when
                // m_iAddBet is 0, so the max path is refused once the current bet is at 100 or at
                // the limit.
                if (m_FrameMachina.m_iSingleBet + 10 > 100)
                {
                    if (!m_bTestMod)
                    {
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(999));
                    }
                    return false;
                }
                if (XMain.instance.lobby != null)
                {
                    if ((m_FrameMachina.m_iSingleBet + 10) * 20 > Lobby.BasicInfo.Money)
                    {
                        if (!m_bTestMod)
                        {
                            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32));
                        }
                        return false;
                    }
                }

                if (m_FrameMachina.m_iSingleBet + 10 > m_iBetUpLimit)
                {
                    if (!m_bTestMod)
                    {
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(82) + " " + m_iBetUpLimit * 20);
                    }
                    return false;
                }


                if (m_GameControler.m_iAddBet > 0)
                {
                    m_FrameMachina.m_iSingleBet += m_GameControler.m_iAddBet * 10;
                }
                else if (m_GameControler.m_iAddBet == 0)
                {
                    // Max bet: when the limit's stake exceeds the balance, the limit drops to the
                    // largest multiple of 10 that the balance covers. Example: balance 1500 gives
                    // 1500 / 200 × 10 = 70, a stake of 1400.
                    if (m_iBetUpLimit * 20 > Lobby.BasicInfo.Money)
                    {
                        m_iBetUpLimit = Lobby.BasicInfo.Money / 200 * 10;
                        if (!m_bTestMod)
                        {
                            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32));
                        }
                    }
                    m_FrameMachina.m_iSingleBet = m_iBetUpLimit;
                }

                m_GameControler.totalBetValue = m_FrameMachina.m_iSingleBet * 20;

            }
            else
            {
                // Lowering is not checked against any limit, only clamped at 0.
                m_FrameMachina.m_iSingleBet += m_GameControler.m_iAddBet * 10;

                if (m_FrameMachina.m_iSingleBet < 0)
                    m_FrameMachina.m_iSingleBet = 0;

                m_GameControler.totalBetValue = m_FrameMachina.m_iSingleBet * 20;
            }

            // Play is enabled only while the total stake is above 0.
            if (m_GameControler.totalBetValue > 0)
                m_GameControler.setBtnPlayEnabled(true);
            else
                m_GameControler.setBtnPlayEnabled(false);

            return true;
        }

        public void rxBompCount(ArrayList ary)
        {
            for (int i = 0; i < 6; i++)
            {
                UILabel lbl = m_aryRounds[i];
                lbl.text = ary[i].ToString();
            }
        }

        /// <summary>
        /// Runs when the frame machine finishes showing the score. It replaces the balance with
        /// finalMoney, reopens the controls and marks the round done before any auto-bet restart.
        /// </summary>
        public void onRunScoreEnd()
        {

            m_GameControler.scoreValue = 0;
            m_GameControler.ShowScore(true);
            if (!m_bTestMod)
            {
                Lobby.BasicInfo.Money = finalMoney;
                Lobby.BasicInfo.BackEnabled = true;
            }
            m_GameControler.setBtnBetEnabled(true);
            m_GameControler.setBtnPlayEnabled(true);

            m_bDone = true;

            onFinishGame();

            if (m_GameControler.IsAutoBet(true))
            {
                actionStartGame();
            }
        }
        public void updateHistoricalData()
        {

            // The stake passed is the per-line bet × 20.
            m_GameControler.m_HistoricalInfo.updateHistoricalData(m_bBonus, m_FrameMachina.m_iSingleBet * 20, finalWin, 1);


        }
        public void onFinishGame()
        {
            if (!m_bTestMod)
            {
                MissionAchieveNetwork.CheckEventStatus();
            }
        }

        private void OnDestroy()
        {
            m_instance = null;
        }


        /// <summary>
        /// Reads in order, after the command byte: the machine number, 18 start cells, the
        /// unfilled-round count and six round counts. m_GameControler.reset runs once before
        /// reading and again after the frame machine reset.
        /// </summary>
        public override void gameInitialData(byte[] data)
        {
            ByteArray obt = new ByteArray(data);
            obt.position = 1;

            m_GameControler.reset();

            m_GameControler.machineNo = ByteArray.readInt(obt, 2);
            m_GameControler.setTxtWays("Lines", "20");
            ArrayList ary = new ArrayList();
            for (int i = 0; i < 18; i++)
            {
                ary.Add((int)obt.readUnsignedByte());
            }
            m_FrameMachina.forceInitial(ary);
            // Unlike bet(), level 0 gives a limit of 0 here until bet() recomputes it.
            m_iBetUpLimit = Lobby.BasicInfo.Level * 10;
            if (m_iBetUpLimit > 100)
                m_iBetUpLimit = 100;
            m_FrameMachina.m_iSingleBet = 0;
            m_FrameMachina.reset();
            m_GameControler.reset();
            m_GameControler.totalBetValue = m_FrameMachina.m_iSingleBet * 20;
            m_GameControler.scoreValue = 0;

            m_txtUnforfillRounds.text = ByteArray.readInt(obt, 3) + "";

            ary = new ArrayList();
            for (int i = 0; i < 6; i++)
            {
                ary.Add(ByteArray.readInt(obt, 3));
            }
            rxBompCount(ary);

            m_GameControler.m_HistoricalInfo.init();
            m_GameControler.m_HistoricalInfo.gameObject.SetActive(false);
            // Keeps the looping background sound so backToSelector can stop it.
            m_SoundBG = SoundPlayer.PlaySound(GetSound(9), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0);
        }

        public override void backToSelector()
        {
            if (m_SoundBG != null)
            {
                m_SoundBG.Stop();
                m_SoundBG = null;
            }

            return;

        }

        /// <summary>
        /// The first byte selects the handler; other command values are ignored.
        /// </summary>
        public override void NetworkHandle(ref byte[] data)
        {

            ByteArray obt = new ByteArray(data);
            int iCmd = obt.readUnsignedByte();
            switch (iCmd)
            {
                case 21:
                    rxResult(obt);
                    break;
                case 22:
                    rxRenewRpm(obt);
                    break;
                case 183:
                    m_GameControler.m_HistoricalInfo.setHistoricalData(obt);
                    break;
                case 184:
                    m_GameControler.m_HistoricalInfo.recvHistoricalData(obt);
                    break;
            }



        }

        /// <summary>
        /// Deducts the stake locally so the display drops at the start; onRunScoreEnd later
        /// overwrites the balance with finalMoney. Example: per-line bet 10 deducts 200.
        /// </summary>
        void rxResult(ByteArray bt)
        {
            m_FrameMachina.m_iSingleBet = bt.readUnsignedByte();
            Lobby.BasicInfo.Money -= (m_FrameMachina.m_iSingleBet * 20);

            finalWin = ByteArray.readInt(bt, 3);
            finalMoney = ByteArray.readInt(bt, 4);
            ByteArray g = new ByteArray();

            for (int i = 0; i < 18; i++)
            {
                g.writeByte(bt.readUnsignedByte());
            }
            ByteArray s = new ByteArray();
            // Everything after the 18 cells is the cascade stream that setGrid scans for 0xFE
            // markers.
            while (bt.available > 0)
            {
                s.writeByte(bt.readUnsignedByte());
            }
            bool isBonus = finalWin > 0;
            m_FrameMachina.standardStart(g, s, isBonus);
            // Fresh ByteArray objects keep setGrid's position changes away from g and s, which the
            // frame machine received.
            ByteArray temper1 = new ByteArray(g.ToArray());
            ByteArray temper2 = new ByteArray(s.ToArray());
            MissionList.setGrid(temper1, m_FrameMachina.m_iSingleBet, temper2, finalWin);
        }

        /// <summary>
        /// Each round count is read only while bytes remain, so shorter packets update fewer
        /// labels; only UnityException is caught.
        /// </summary>
        void rxRenewRpm(ByteArray bt)
        {
            try
            {
                m_txtUnforfillRounds.text = ByteArray.readInt(bt, 3).ToString();
                if (bt.available > 0)
                {
                    m_aryRounds[0].text = ByteArray.readInt(bt, 3).ToString();
                }
                if (bt.available > 0)
                    m_aryRounds[1].text = ByteArray.readInt(bt, 3).ToString();
                if (bt.available > 0)
                    m_aryRounds[2].text = ByteArray.readInt(bt, 3).ToString();
                if (bt.available > 0)
                    m_aryRounds[3].text = ByteArray.readInt(bt, 3).ToString();
                if (bt.available > 0)
                    m_aryRounds[4].text = ByteArray.readInt(bt, 3).ToString();
                if (bt.available > 0)
                    m_aryRounds[5].text = ByteArray.readInt(bt, 3).ToString();
            }
            catch (UnityException ue)
            {
                Debug.Log("error" + ue);
            }
        }

        /// <summary>
        /// Parses a canned result with the same layout as rxResult, skipping byte 0 as the command,
        /// but without touching the balance.
        /// </summary>
        private void testStart(byte[] data)
        {
            ByteArray g = new ByteArray(data);

            string bytesText = string.Empty;
            for (int i = 0; i < data.Length; i++)
            {
                bytesText += data[i] + ",";
            }
            Debug.Log(bytesText);
            g.position = 1;
            m_FrameMachina.m_iSingleBet = g.readUnsignedByte();
            m_GameControler.totalBetValue = m_FrameMachina.m_iSingleBet * 20;
            m_GameControler.scoreValue = 0;
            finalWin = ByteArray.readInt(g, 3);
            Debug.Log("finalWin: " + finalWin);
            finalMoney = ByteArray.readInt(g, 4);
            Debug.Log("finalMoney: " + finalMoney);
            ByteArray m_obt = new ByteArray();

            for (int i = 0; i < 18; i++)
            {
                m_obt.writeByte(g.readUnsignedByte());
            }
            ByteArray s = new ByteArray();
            while (g.available > 0)
            {
                s.writeByte(g.readUnsignedByte());
            }
            // Here the bonus flag comes from finalMoney > 0, whereas rxResult uses finalWin > 0.
            m_FrameMachina.standardStart(m_obt, s, (finalMoney > 0));
            ByteArray temper1 = new ByteArray(m_obt.ToArray());
            ByteArray temper2 = new ByteArray(s.ToArray());
            MissionList.setGrid(temper1, m_FrameMachina.m_iSingleBet, temper2, finalWin);

        }

    }

}
