/*
 * Keeps the client side of a gold-pig minigame for the local player and one visited player.
 * Requests go out as packets of 0, 0x60 and a command byte, sometimes followed by a
 * length-prefixed name. Replies arrive in RxGoldPig, which dispatches on the command byte to
 * handlers that refresh m_SelfInfo or m_OtherInfo and publish through OnPigInfoChanged or
 * OnResult. TxGetPigInfo_Other must come before its reply, because the failure path reads the
 * stored p_BaseInfo. RxResult_Other uses the m_sSendingName left by TxPlayPig_Other.
 */
using Lobby;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace GoldPig
{
    public class GoldPigMgr
    {
        public enum RX_CMD
        {
            SELF_INFO = 1,
            RESULT_OTHER = 2,
            RESULT_SELF = 3,
            OTHER_INFO = 4,
        }

        public enum TX_CMD
        {
            INFO_SELF = 1,
            PLAY_OTHER = 2,
            PLAY_SELF = 3,
            INFO_OTHER = 4,
        }

        public enum RESULT
        {
            TRUE = 1,
        }

        #region Variable
        public GoldPigInfo m_SelfInfo;
        public GoldPigInfo m_OtherInfo;
        public Subject<GoldPigInfo> OnPigInfoChanged = new Subject<GoldPigInfo>();
        public Subject<GoldPigResult> OnResult = new Subject<GoldPigResult>();
        /// <summary>
        /// Derived from two counters in the self-info reply, and exposed writable through Stamina.
        /// </summary>
        private ReactiveProperty<int> m_Stamina = new ReactiveProperty<int>(0);
        /// <summary>
        /// Names already played on through TxPlayPig_Other, without duplicates; cleared when the
        /// lobby reports a crossed day.
        /// </summary>
        private ReactiveCollection<string> mSendRecord = new ReactiveCollection<string>();
        /// <summary>
        /// Name of the last TxPlayPig_Other target. It is kept until the RESULT_OTHER reply
        /// arrives, so the helper is credited only to the matching player.
        /// </summary>
        private string m_sSendingName = string.Empty;
        private PlayerBaseInfo p_BaseInfo;
        #endregion

        #region Reactive
        public IReactiveProperty<int> Stamina
        {
            get { return m_Stamina; }
        }

        public IReadOnlyReactiveCollection<string> SendRecord
        {
            get { return mSendRecord; }
        }
        #endregion
        public GoldPigMgr()
        {
            // The day-rollover subscription is made only if the lobby exists when this object is
            // built; otherwise nothing here clears the send record.
            if (!XMain.isDestroy)
            {
                if (XMain.instance.lobby != null)
                    XMain.instance.lobby.CrossedDay += () => { mSendRecord.Clear(); };
            }
        }

        #region RX
        public bool RxGoldPig(ref byte[] Data)
        {
            bool bDispose = true;

            // The first two bytes are skipped as header, and byte 2 selects the handler. Unknown
            // commands are ignored, and the method still returns true.
            ByteArray bt = new ByteArray(Data);
            bt.position = 2;
            int Cmd = bt.readUnsignedByte();
            switch (Cmd)
            {
                case (int)RX_CMD.SELF_INFO:
                    {
                        RxSelfInfo(bt);
                        break;
                    }
                case (int)RX_CMD.RESULT_OTHER:
                    {
                        RxResult_Other(bt);
                        break;
                    }

                case (int)RX_CMD.RESULT_SELF:
                    {
                        RxResult_Self(bt);
                        break;
                    }
                case (int)RX_CMD.OTHER_INFO:
                    {
                        RxOtherInfo(bt);
                        break;
                    }
            }

            return bDispose;
        }

        #endregion

        #region TX
        public void TxGetPigInfo_Self()
        {
            List<byte> TxData = new List<byte>();
            TxData.AddRange(new byte[] { 0, 0x60, (int)GoldPigMgr.TX_CMD.INFO_SELF });

            XMain.instance.send(TxData.ToArray());
        }

        /// <summary>
        /// Keeps BaseInfo for RxOtherInfo, whose failure path needs it, and resets m_OtherInfo to
        /// an empty entry for the requested name until the reply fills it.
        /// </summary>
        public void TxGetPigInfo_Other(ref PlayerBaseInfo BaseInfo)
        {
            p_BaseInfo = BaseInfo;

            List<byte> TxData = new List<byte>();
            TxData.AddRange(new byte[] { 0, 0x60, (int)GoldPigMgr.TX_CMD.INFO_OTHER });

            byte[] DataBuff = A.NetUtil.GetBytes(p_BaseInfo.PlayerName);
            // The name payload is preceded by a length field from its byte count, the same layout
            // the Rx handlers read back as a 2-byte length followed by the string.
            TxData.AddRange(A.NetUtil.ToShortBytes(DataBuff.Length));
            TxData.AddRange(DataBuff);
            bool b = XMain.instance.send(TxData.ToArray());
            m_OtherInfo = new GoldPigInfo(p_BaseInfo.PlayerName, false, new List<string>());

        }

        public void TxPlayPig_Self()
        {
            List<byte> TxData = new List<byte>();
            TxData.AddRange(new byte[] { 0, 0x60, (int)GoldPigMgr.TX_CMD.PLAY_SELF });

            bool b = XMain.instance.send(TxData.ToArray());

        }

        public void TxPlayPig_Other(string sPlayerName)
        {

            List<byte> TxData = new List<byte>();
            TxData.AddRange(new byte[] { 0, 0x60, (int)GoldPigMgr.TX_CMD.PLAY_OTHER });

            byte[] DataBuff = A.NetUtil.GetBytes(sPlayerName);
            TxData.AddRange(A.NetUtil.ToShortBytes(DataBuff.Length));
            TxData.AddRange(DataBuff);

            bool b = XMain.instance.send(TxData.ToArray());
            m_sSendingName = sPlayerName;
            if(!mSendRecord.Contains(sPlayerName))
                mSendRecord.Add(sPlayerName);
        }

        #region 
        private void RxSelfInfo(ByteArray bt)
        {
            // Two consecutive 3-byte values are read; stamina is the first minus the second, e.g.
            // 5 and 2 give 3.
            m_Stamina.Value = bt.readInt(3) - bt.readInt(3);

            int iListCount, iStrLen;
            List<string> HelperList = new List<string>();
            // A 3-byte count follows, then each helper name as a 2-byte length and that many bytes
            // of string.
            iListCount = bt.readInt(3);
            for (int i = 0; i < iListCount; i++)
            {
                iStrLen = bt.readInt(2);
                HelperList.Add(bt.readString(iStrLen));
            }


            if (m_SelfInfo == null)
                m_SelfInfo = new GoldPigInfo(BasicInfo.playerName, true, HelperList);
            else
            {
                m_SelfInfo.m_sPlayerName = BasicInfo.playerName;
                m_SelfInfo.UpdateHelps(HelperList);
            }

            // The basicInfo tip follows IsGoldPig both ways, but the shiny tip on the player info
            // panel is only switched on here, never off.
            bool bShowRedDot = m_SelfInfo.IsGoldPig();
            if (!XMain.isDestroy)
            {
                if (XMain.instance.lobby != null)
                {
                    if (XMain.instance.lobby.basicInfo != null)
                    {
                        XMain.instance.lobby.basicInfo.ShowGoldPigTip(bShowRedDot);
                    }
                    if (XMain.instance.lobby.m_UIPlayerInfo != null)
                    {
                        if (bShowRedDot)
                            XMain.instance.lobby.m_UIPlayerInfo.ShowShinyTip(true);
                    }
                }
            }
            OnPigInfoChanged.OnNext(m_SelfInfo);
        }

        private void RxOtherInfo(ByteArray bt)
        {
            int Cmd = bt.readUnsignedByte();
            int iLen = 0;
            string sOPName;
            List<string> HelperList = new List<string>();
            // On success the layout matches the self-info reply, except that the player name comes
            // first.
            if (Cmd == (int)RESULT.TRUE)
            {
                iLen = bt.readInt(2);
                sOPName = bt.readString(iLen);
                // These six bytes are the two 3-byte values that RxSelfInfo turns into stamina;
                // the visited player's stamina is not kept.
                bt.position += 6;   //Skip Stamina

                int iListCount = bt.readInt(3), iStrLen;
                for (int i = 0; i < iListCount; i++)
                {
                    iStrLen = bt.readInt(2);
                    HelperList.Add(bt.readString(iStrLen));
                }

                if (m_OtherInfo == null)
                    m_OtherInfo = new GoldPigInfo(sOPName, false, HelperList);
                else
                {
                    m_OtherInfo.m_sPlayerName = sOPName;
                    m_OtherInfo.UpdateHelps(HelperList);
                }

                OnPigInfoChanged.OnNext(m_OtherInfo);
            }
            else
            {
                // A failed lookup for a platform-255 entry reads no error string. It is shown
                // under the requested name with an empty helper list.
                if (p_BaseInfo.Platform == 255)// NPC
                {
                    sOPName = p_BaseInfo.PlayerName;
                    if (m_OtherInfo == null)
                        m_OtherInfo = new GoldPigInfo(sOPName, false, HelperList);
                    else
                    {
                        m_OtherInfo.m_sPlayerName = sOPName;
                        m_OtherInfo.UpdateHelps(HelperList);
                    }
                    OnPigInfoChanged.OnNext(m_OtherInfo);
                }
                else
                {
                    iLen = bt.readInt(2);
                    string sError = bt.readString(iLen);
                    ErrorClose(sError);
                }
            }
        }

        private void RxResult_Self(ByteArray bt)
        {
            int iResult = 0;
            List<int> AllNoGoal = new List<int>();

            int Cmd = bt.readUnsignedByte();
            // Status 1 carries one 4-byte prize. Status 2 adds further 4-byte values until the
            // buffer is exhausted. Any other status carries an error string and publishes nothing.
            if (Cmd == (int)RESULT.TRUE)
            {
                iResult = bt.readInt(4);
            }
            else if (Cmd == (int)RESULT.TRUE + 1)//Pig win all
            {
                iResult = bt.readInt(4);
                while (bt.available > 0)
                {
                    int Num = bt.readInt(4);
                    // Each extra value is normalised the same way as the main prize below.
                    if (Num < 70000 && Num >= 60000)
                    { }
                    else
                        Num /= 10000;
                    AllNoGoal.Add(Num);
                }

            }
            else
            {
                int iLen = bt.readInt(2);
                string sError = bt.readString(iLen);
                ErrorClose(sError);
                return;
            }
            GoldPigResult Result = new GoldPigResult();
            // Values in [60000, 70000) are kept whole as type 0. Anything else is type 1, divided
            // by 10000 with integer division: 60012 stays 60012, 50000 becomes 5 and 123456
            // becomes 12.
            if (iResult < 70000 && iResult >= 60000)
            {
                Result.iType = 0;
                Result.iResult = iResult;
            }
            else
            {
                Result.iType = 1;
                Result.iResult = iResult / 10000;
            }

            Result.AllNoGoal = AllNoGoal;
            if (OnResult != null)
                OnResult.OnNext(Result);

        }

        private void RxResult_Other(ByteArray bt)
        {
            int iCmd = bt.readUnsignedByte();
            if (iCmd == (int)RESULT.TRUE)
            {
                // The helper is added locally only when the shown player is still the one the play
                // request targeted, so a reply that arrives after switching players leaves the new
                // one unchanged.
                if (m_OtherInfo != null)
                {
                    if (m_OtherInfo.m_sPlayerName.Equals(m_sSendingName))
                        m_OtherInfo.AddHelper(BasicInfo.playerName);
                }
                else
                {
                    if (string.IsNullOrEmpty(m_sSendingName))
                        Debug.Log("[GoldPigMgr] Error!! m_OtherInfo is NULL");
                }

                // Cleared on both outcomes, so a later reply cannot match a stale target.
                m_sSendingName = string.Empty;
            }
            else
            {
                int iLen = bt.readInt(2);
                string sError = bt.readString(iLen);

                ErrorClose(sError);
                m_sSendingName = string.Empty;
                return;
            }

            // A successful help on another player's pig publishes a fixed type 1, value 0 result
            // with an empty prize list.
            GoldPigResult Result = new GoldPigResult()
            {
                iType = 1,
                iResult = 0,
                AllNoGoal = new List<int>()
            };
            OnResult.OnNext(Result);

        }
        #endregion

        /// <summary>
        /// Hides the loading indicator, shows the server's message, and closes the player info
        /// panel if it exists.
        /// </summary>
        private void ErrorClose(string sError)
        {
            XMain.instance.DestroyLoading();
            UIMsgBox.Show(sError);
            if (XMain.instance.lobby.m_UIPlayerInfo != null)
                XMain.instance.lobby.m_UIPlayerInfo.OnCloseBtnClick();

        }
        #endregion

        #region Test


        /// <summary>
        /// Sends any command byte with the standard header and no payload.
        /// </summary>
        public void TxSendTest(byte t)
        {
            List<byte> TxData = new List<byte>();
            TxData.AddRange(new byte[] { 0, 0x60, t });

            bool b = XMain.instance.send(TxData.ToArray());
        }
        #endregion
    }
}
