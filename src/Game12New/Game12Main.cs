using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Game12New
{
    /// <summary>
    /// The mahjong table's root (player against the computer): takes the seat answer, sends the
    /// player's moves (Tx*), and turns each server message (the ids of the table server: 20 deal,
    /// 22 first change, 23 draw, 24 discard, 27 eat, 28 pong, 29 kong, 30 big max, 31/32/33 the
    /// computer's eat/pong/discard, 41 switch, 42 rub, 49 last draw, 50/51 win, 55 computer draw,
    /// 60/61 drawn game, 70 game end) into the hands in m_DataMgr and the next step of the table.
    /// Tiles are one byte: 種類 * 10 + 數字.
    /// </summary>
    public class Game12Main : GameInstance
    {
        public const int INT_MJ_WIDTH = 50;
        public const int INT_MJ_HEIGHT = 64;
        public const int INT_MJ_FULL_H = 76;
        public static bool m_bGreen = true;
        public static bool m_bTestMode = false;
        /// <summary>Prize rows of the bet panel, in stakes: 50, 30, 15, 8, 5, 3, 2 and 1.</summary>
        public int[] ARY_POINT = new int[] { 50, 30, 15, 8, 5, 3, 2, 1 };

        public struct SReconnectData
        {
            public int iStep;
            public int iSwitchTime;
            public bool bListen_Player;
            public bool bListen_Com;
            public string sPassCard;
        }

        public CDataMgr m_DataMgr = new CDataMgr();
        public CGamePanel m_GamePanel;
        public CBetPanel m_BetPanel;
        public int m_iBaseBet;
        public int m_iBaseRatio = 100;
        public long m_iPlayerMoney;
        public SReconnectData m_sReconnectData;
        public AudioClip[] m_AllSounds;

        private AudioSource m_BGM;
        private Dictionary<int, AudioSource> m_dicChannel = new Dictionary<int, AudioSource>();

        /// <summary>
        /// Seat answer, laid out as the table server sends it: type byte, 2-byte machine number,
        /// a nonzero byte at 3 when a round is still running, the 4-byte money at 9 (then the
        /// three pools); a running round's step, switch count, listen flags, both hands and both
        /// seas follow from 19.
        /// </summary>
        public override void gameInitialData(byte[] data)
        {
            ByteArray bt = new ByteArray(data);
            bt.position = 1;
            m_GamePanel.machineNo = ByteArray.readInt(bt, 2);
            int iRunning = bt.readUnsignedByte();
            bt.position = 9;
            m_iPlayerMoney = ByteArray.readInt(bt, 4);
            Lobby.BasicInfo.Money = m_iPlayerMoney;
            m_BetPanel.Init();
            if (iRunning != 0)
            {
                bt.position = 19;
                m_sReconnectData.iStep = bt.readUnsignedByte();
                m_sReconnectData.iSwitchTime = bt.readUnsignedByte();
                m_sReconnectData.bListen_Player = bt.readUnsignedByte() != 0;
                m_sReconnectData.bListen_Com = bt.readUnsignedByte() != 0;
                m_DataMgr.m_PlayerData.SetHand(ReadTiles(bt, bt.readUnsignedByte()));
                m_DataMgr.m_ComData.SetHand(ReadTiles(bt, bt.readUnsignedByte()));
                m_DataMgr.m_PlayerData.SetSeaMJ(ReadTiles(bt, bt.readUnsignedByte()));
                m_DataMgr.m_ComData.SetSeaMJ(ReadTiles(bt, bt.readUnsignedByte()));
                m_sReconnectData.sPassCard = string.Empty;
                m_GamePanel.SetStep(CGamePanel.enuStep.Reconnect);
            }
        }

        public override void backToSelector()
        {
            StopSound_BG();
            m_GamePanel.SetStep(CGamePanel.enuStep.Idle);
        }

        public override void NetworkHandle(ref byte[] data)
        {
            ByteArray bt = new ByteArray(data);
            bt.position = 1;
            CGamePanel.enuStep eNext = Receive(data[0], bt);
            if (eNext != CGamePanel.enuStep.Idle)
            {
                m_GamePanel.SetStep(eNext);
            }
        }

        /// <summary>
        /// Reads one server message into m_DataMgr and answers the table step it leads to (Idle:
        /// none).
        /// </summary>
        public CGamePanel.enuStep Receive(byte id, ByteArray bt)
        {
            CMJData player = m_DataMgr.m_PlayerData;
            CMJData com = m_DataMgr.m_ComData;
            switch (id)
            {
                case 20:    // 發牌: money from byte 2, 13 player tiles, 13 computer tiles, babies
                case 30:    // 大滿貫 (same layout)
                    bt.position = 2;
                    m_iPlayerMoney = ByteArray.readInt(bt, 4);
                    player.SetHand(ReadTiles(bt, 13));
                    com.SetHand(ReadTiles(bt, 13));
                    player.SetSeaMJ(new List<int>());
                    com.SetSeaMJ(new List<int>());
                    m_DataMgr.m_listBaby = ReadTiles(bt, bt.readUnsignedByte());
                    return id == 20 ? CGamePanel.enuStep.Deal : CGamePanel.enuStep.BigMax;
                case 22:    // 換牌後的手牌
                    player.SetHandKeepState(ReadTiles(bt, 13));
                    return CGamePanel.enuStep.ChangeEnd;
                case 23:    // 摸牌
                    player.SetDrawMJ(bt.readUnsignedByte());
                    m_GamePanel.m_bOnlyDiscard = false;
                    return CGamePanel.enuStep.Player_Action;
                case 24:    // 打牌: slot, tile, listen string (UTF-16) when the hand is ready
                    {
                        int index = bt.readUnsignedByte();
                        player.Discard(index, bt.readUnsignedByte());
                        m_DataMgr.m_sListen = ReadText(bt);
                        return m_DataMgr.m_sListen.Length > 0 ? CGamePanel.enuStep.Player_Listen : CGamePanel.enuStep.Player_Discard;
                    }
                case 27:    // 吃: the two hand tiles and the claimed discard
                    {
                        int a = bt.readUnsignedByte();
                        int b = bt.readUnsignedByte();
                        player.Eat(a, b, bt.readUnsignedByte());
                        com.RemoveSea();
                        return CGamePanel.enuStep.Player_Eat;
                    }
                case 28:    // 碰
                    player.Bump(bt.readUnsignedByte());
                    com.RemoveSea();
                    return CGamePanel.enuStep.Player_Bump;
                case 29:    // 槓: type, tile, replacement draw, new baby
                    {
                        int iType = bt.readUnsignedByte();
                        player.Gun(iType, bt.readUnsignedByte());
                        if (iType == 1)
                        {
                            com.RemoveSea();
                        }
                        m_DataMgr.m_iTempDraw = bt.readUnsignedByte();
                        m_DataMgr.m_listBaby.Add(bt.readUnsignedByte());
                        return CGamePanel.enuStep.Player_Gun;
                    }
                case 31:    // 電腦吃 / 碰: the computer's new hand with states
                case 32:
                    ReadComHand(bt);
                    player.RemoveSea();
                    return id == 31 ? CGamePanel.enuStep.Com_Eat : CGamePanel.enuStep.Com_Bump;
                case 33:    // 電腦打牌: the tile, then the computer's hand when it changed
                    {
                        int iNum = bt.readUnsignedByte();
                        if (bt.available > 0)
                        {
                            ReadComHand(bt);
                        }
                        com.m_listSea.Add(iNum);
                        int index = com.m_listHand.FindIndex(a => a.狀態 == MGObject.MG_STATUS.手牌 && a.編號 == iNum);
                        if (index >= 0)
                        {
                            com.m_listHand.RemoveAt(index);
                        }
                        com.Sort();
                        return CGamePanel.enuStep.Com_Discard;
                    }
                case 41:    // 換牌 (switch): both hands and seas
                    player.SetHand(ReadTiles(bt, bt.readUnsignedByte()));
                    com.SetHand(ReadTiles(bt, bt.readUnsignedByte()));
                    player.SetSeaMJ(ReadTiles(bt, bt.readUnsignedByte()));
                    com.SetSeaMJ(ReadTiles(bt, bt.readUnsignedByte()));
                    m_GamePanel.switchTimes = m_GamePanel.switchTimes - 1;
                    return CGamePanel.enuStep.SwitchCard;
                case 42:    // 搓牌的結果
                    player.SetDrawMJ(bt.readUnsignedByte());
                    m_GamePanel.PlayRubbingEnd();
                    return CGamePanel.enuStep.Idle;
                case 49:    // 海底撈月: the last tiles to open
                    m_GamePanel.m_LastDrawMgr.Init(ReadTiles(bt, bt.readUnsignedByte()));
                    return CGamePanel.enuStep.LastDraw;
                case 50:    // 胡 / 自摸: winner (0 player), winning tile, points, score, money, names
                case 51:
                    {
                        bool bSelf = bt.readUnsignedByte() == 0;
                        int iTile = bt.readUnsignedByte();
                        int iPoint = bt.readUnsignedByte();
                        int iScore = ByteArray.readInt(bt, 4);
                        m_iPlayerMoney = ByteArray.readInt(bt, 4);
                        ReadComHand(bt);
                        List<string> points = new List<string>(ReadText(bt).Split(','));
                        points.RemoveAll(s => s.Length == 0);
                        if (id == 50)
                        {
                            (bSelf ? player : com).SetDrawMJ(iTile);
                        }
                        m_GamePanel.m_ScorePanel.Init(bSelf, iPoint, iScore, points);
                        return id == 51 ? CGamePanel.enuStep.GoalSelf : CGamePanel.enuStep.Goal;
                    }
                case 55:    // 電腦摸牌
                    com.SetDrawMJ(bt.readUnsignedByte());
                    return CGamePanel.enuStep.Com_Draw;
                case 60:    // 流局: the computer's hand is shown
                case 61:
                    ReadComHand(bt);
                    m_iPlayerMoney = ByteArray.readInt(bt, 4);
                    return CGamePanel.enuStep.NoGoal;
                case 70:    // 結束
                    m_iPlayerMoney = ByteArray.readInt(bt, 4);
                    Lobby.BasicInfo.Money = m_iPlayerMoney;
                    return CGamePanel.enuStep.Idle;
            }
            return CGamePanel.enuStep.Idle;
        }

        private static List<int> ReadTiles(ByteArray bt, int iCount)
        {
            List<int> list = new List<int>();
            for (int i = 0; i < iCount; i++)
            {
                list.Add(bt.readUnsignedByte());
            }
            return list;
        }

        /// <summary>Count, tiles, then one state byte per tile (MGObject.MG_STATUS).</summary>
        private void ReadComHand(ByteArray bt)
        {
            int iCount = bt.readUnsignedByte();
            List<int> listNum = ReadTiles(bt, iCount);
            m_DataMgr.m_ComData.SetHand(listNum, ReadTiles(bt, iCount));
        }

        private static string ReadText(ByteArray bt)
        {
            int iLen = bt.available;
            if (iLen <= 0)
            {
                return string.Empty;
            }
            byte[] text = new byte[iLen];
            for (int i = 0; i < iLen; i++)
            {
                text[i] = (byte)bt.readUnsignedByte();
            }
            return Encoding.Unicode.GetString(text);
        }

        private void Send(params int[] data)
        {
            if (m_bTestMode)
            {
                return;
            }
            byte[] send = new byte[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                send[i] = (byte)data[i];
            }
            GameNetworkMgr.Current.Send(send);
        }

        public void TxDeal() { Send(20, m_iBaseBet, m_iBaseRatio == 1000 ? 1 : 0); }
        public void TxBigMax() { Send(30); }
        /// <summary>The round is over: the bet panel takes the next stake and the player may leave.</summary>
        public void TxGameOver()
        {
            Send(21);
            m_BetPanel.Init();
            Lobby.BasicInfo.BackEnabled = true;
        }

        public void TxPlayer_DrawStart() { Send(26); }
        public void TxPlayer_Draw() { Send(23); }
        public void TxPlayer_LastDraw() { Send(49); }
        public void TxPlayer_Discard(int index) { Send(24, index, m_DataMgr.m_PlayerData.GetNumByIndex(index)); }
        public void TxPlayer_DiscardEnd() { Send(25); }
        public void TxPlayer_Eat(int iEat1, int iEat2, int iTarget) { Send(27, iEat1, iEat2, iTarget); }
        public void TxPlayer_Bump(int iBump) { Send(28, iBump); }
        public void TxPlayer_Gun(int iType, int iGun) { Send(29, iType, iGun); }
        public void TxPlayer_Goal(int iNum) { Send(50, iNum); }
        public void TxPlayer_GoalSelf(int iNum) { Send(51, iNum); }
        public void TxPlayer_Rubbing(int iRubbing) { Send(42, iRubbing); }
        public void TxCom_DrawEnd() { Send(34); }
        public void TxCom_EatEnd() { Send(31); }
        public void TxCom_BumpEnd() { Send(32); }
        public void TxSwitchTime() { Send(41); }
        public void TxJPOver() { Send(70); }
        public void TxErrorReconnect() { Send(11, 0); }

        public void TxChangeCard(List<int> listChange)
        {
            List<int> send = new List<int> { 22, listChange.Count };
            send.AddRange(listChange);
            Send(send.ToArray());
        }

        #region Sound
        private AudioClip GetSound(int iID)
        {
            return (m_AllSounds != null && iID >= 0 && iID < m_AllSounds.Length) ? m_AllSounds[iID] : null;
        }

        public void PlaySound(int iID)
        {
            SoundPlayer.PlaySound(GetSound(iID), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
        }

        /// <summary>Plays on a channel that StopSound_Channel can stop.</summary>
        public void PlaySound(int iID, int iChannel)
        {
            StopSound_Channel(iChannel);
            m_dicChannel[iChannel] = SoundPlayer.PlaySound(GetSound(iID), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
        }

        public void StopSound_Channel(int iChannel)
        {
            AudioSource source;
            if (m_dicChannel.TryGetValue(iChannel, out source) && source != null)
            {
                source.Stop();
            }
            m_dicChannel.Remove(iChannel);
        }

        public void PlaySound_BG(int iID)
        {
            StopSound_BG();
            m_BGM = SoundPlayer.PlaySound(GetSound(iID), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Music, 0f, 1f, false);
        }

        public void StopSound_BG()
        {
            if (m_BGM != null)
            {
                m_BGM.Stop();
            }
            m_BGM = null;
        }

        /// <summary>Calls out a discarded tile: the tile sounds follow the fixed sounds, one per tile code.</summary>
        public void PlayMJSound(int iNum)
        {
            PlaySound(50 + iNum);
        }
        #endregion
    }
}
