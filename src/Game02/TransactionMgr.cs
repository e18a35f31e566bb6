/*
 * Runs the client side of card and money trading between players. It tracks at most one of each
 * trade page (player list, trade room, normal trade, safe trade), opening and closing them through
 * m_Root, and routes server packets to whichever page is open; handlers start reading packets at
 * Data[2]. m_TransactionType and m_BackType are shared across calls. A back request sets
 * m_BackType to 2 and sends a cancel packet, and the server's later exit or cancel packet sees the
 * 2 and calls BackToBankPage again to close the next page. Safe-trade records are kept in
 * m_AllTradeRecordData, newest first, and shared with the trade room page.
 */
using Lobby;
using Public;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Utility;

namespace Game02
{
    public class TransactionMgr : MonoBehaviour
    {
        /// <summary>
        /// None makes CancelTradeBackToBank and RcvCancelTradeBackToBank call m_Root.onQuit instead
        /// of sending a cancel packet. SafeTrade makes CancelTradeBackToBank send {2, 110} rather
        /// than {2, 21}.
        /// </summary>
        public enum TransactionType
        {
            None,
            NormalTrade,
            SafeTrade
        }

        public Game02 m_Root;
        [HideInInspector] public List<TradeRecordData> m_AllTradeRecordData = new List<TradeRecordData>();
        /// <summary>
        /// Only 0 and 2 are used here. It is 2 while a back request waits for the server's reply,
        /// and PlayerExitBankLobby and RcvCancelTradeBackToBank reset it to 0 after they act on it.
        /// </summary>
        [HideInInspector] public byte m_BackType = 0;
        [HideInInspector] public TransactionType m_TransactionType = TransactionType.None;

        public GameObject m_TransactionPrefab;
        public GameObject m_TransPlayerListPrefab;
        public GameObject m_SafeTransactionPagePrefab;
        public GameObject m_TransactionRoomPagePrefab;

        private TransactionPage m_TransactionPage;
        private SafeTransactionPage m_SafeTransactionPage;
        private TransactionRoomPage m_TransactionRoomPage;
        private TransactionPlayerListPage m_TransPlayerListPage;

        /// <summary>
        /// Counts down from 999999, and each new record takes the current value before the
        /// decrement, so the first record gets 999999 and the next 999998: newer records always
        /// have smaller numbers.
        /// </summary>
        private int m_TradeRecSerialNo = 999999; //負責管理交易記錄列表的UI創建和刪除

        public void OnBackToPrePageClick()
        {
            CancelTradeBackToBank();
        }

        /// <summary>
        /// Acts only on the first open page in the order trade, safe trade, player list, room.
        /// bFromSrv matters only in the safe-trade branch, where false sends the cancel and waits
        /// for the server, and true closes the page at once.
        /// </summary>
        public void BackToBankPage(bool bFromSrv = false)
        {
            if (m_TransactionPage != null)
            {
                // The page stays open; PlayerExitBankLobby or RcvCancelTradeBackToBank sees
                // m_BackType 2 when the reply arrives and continues the back chain.
                m_BackType = 2;
                //發封包給伺服器取消交易，然後回到剛剛的安全交易頁面
                XMain.instance.send(new byte[] { 2, 29 });
            }
            else if (m_SafeTransactionPage != null)
            {
                m_BackType = 2;
                if (!bFromSrv)
                    XMain.instance.send(new byte[] { 2, 110 });
                else
                {
                    m_SafeTransactionPage = m_Root.ClosePage(m_SafeTransactionPage);
                    m_TransactionType = TransactionType.None;
                }
            }
            else if (m_TransPlayerListPage != null)
            {
                CancelTradeBackToBank();
            }
            else if (m_TransactionRoomPage != null)
            {
                m_TransactionRoomPage = m_Root.ClosePage(m_TransactionRoomPage);
                m_TransactionType = TransactionType.None;
            }
        }

        //離開安全交易的頁面 直接回到外面大廳頁面
        private void CancelTradeBackToBank()
        {
            // With no lobby entered there is nothing to cancel on the server, so the whole game is
            // left instead.
            if (m_TransactionType == TransactionType.None)
                m_Root.onQuit(null);
            else
            {
                if (m_TransactionType == TransactionType.SafeTrade)
                    XMain.instance.send(new byte[] { 2, 110 });
                else
                    XMain.instance.send(new byte[] { 2, 21 });  //發封包給伺服器 取消目前進入的交易大廳

                // Both pages are closed whichever one is open, and the type goes back to None, so
                // a second call quits through m_Root.onQuit.
                m_TransPlayerListPage = m_Root.ClosePage(m_TransPlayerListPage);
                m_TransactionRoomPage = m_Root.ClosePage(m_TransactionRoomPage);
                m_TransactionType = TransactionType.None;
            }
        }

        public void OnOpenTransactionRoomPageClick()
        {
            // Does nothing if the room page is already open, so repeated clicks open only one.
            if (m_TransactionRoomPage == null)
            {
                m_TransactionRoomPage = m_Root.OpenPage<TransactionRoomPage>(m_TransactionRoomPagePrefab, gameObject.transform);
                m_TransactionRoomPage.m_Game02 = m_Root;
                m_TransactionRoomPage.m_TransMgr = this;
                // Hands the record list to the room page so it can show the records received
                // before it opened.
                m_TransactionRoomPage.SetAllTradeRecData(ref m_AllTradeRecordData);

                if (m_TransactionRoomPage.m_CloseButton)
                    UIEventListener.Get(m_TransactionRoomPage.m_CloseButton).onClick = onBackToBankPage;
            }
        }

        private void onBackToBankPage(GameObject go)
        {
            BackToBankPage();
        }

        /// <summary>
        /// 歸類有關交易的封包回應
        /// </summary>
        public void RcvEntranceBankLobby(byte[] Data)
        {
            // Any exception while parsing, such as a short packet, is caught and ends the game
            // through m_Root.onQuit.
            try
            {
                if (null != m_TransactionRoomPage)
                {
                    // Closes any safe-trade notice first, whatever the status byte says.
                    m_TransactionRoomPage.m_SafeTradeNoticePage = m_Root.ClosePage(m_TransactionRoomPage.m_SafeTradeNoticePage);
                }

                int iDataIndex = 2;

                // Status 0 layout: Int16 byte length at Data[3], then a UTF-16 message from
                // Data[5] of that many bytes; a length of 0 shows an empty box.
                if (Data[iDataIndex] == 0)
                {
                    iDataIndex++; //這個Data在此塞的值是0 代表之後要收取錯誤訊息字串的長度 如果沒有錯誤訊息 0就是字串的長度
                    int iStrLen = ByteHelper.Reader.ToInt16(Data, iDataIndex);
                    iDataIndex += 2;
                    UIMsgBox.Show(Encoding.Unicode.GetString(Data, iDataIndex, iStrLen));
                }
                else if (Data[iDataIndex] == 1) //回應成功封包
                {
                    iDataIndex++; //這個Data在此塞的值是1 代表之後要收取回應成功傳來的人數

                    // The list page opens under the room page only if the room is open. If neither
                    // page exists, the ClearItem call below throws and the catch quits.
                    if (m_TransPlayerListPage == null && m_TransactionRoomPage)
                    {
                        if (m_Root)
                        {
                            m_TransPlayerListPage = m_Root.OpenPage<TransactionPlayerListPage>(m_TransPlayerListPrefab, m_TransactionRoomPage.transform);
                            if (m_TransPlayerListPage)
                            {
                                m_TransPlayerListPage.m_Game02 = m_Root;
                                m_TransPlayerListPage.m_TransMgr = this;
                            }
                            else
                                return;
                        }
                    }

                    m_TransPlayerListPage.m_SliderPanel.ClearItem();
                    // The count sits at Data[3..4], so a packet of 5 bytes or fewer ends with an
                    // empty list.
                    if (Data.Length <= 5)
                        return;

                    int GM = 0;
                    int GD = 0;
                    string GN = string.Empty;
                    string TM = string.Empty;
                    int count = ByteHelper.Reader.ToInt16(Data, iDataIndex);  //取得人數
                    iDataIndex += 2;
                    while (count > 0)
                    {
                        ByteHelper.Reader.ReadPlayerInfo(ref Data, ref iDataIndex, ref GM, ref GD, ref GN, ref TM);
                        // The last flag is true only for the record whose read reaches the end of
                        // Data.
                        m_TransPlayerListPage.AddPlayer(GM, GN, TM, iDataIndex >= Data.Length);
                        count--;
                    }
                }
            }
            catch
            {
                if (m_Root != null)
                    m_Root.onQuit(null);
            }

        }

        /// <summary>
        /// 對方想要與你交易
        /// </summary>
        public void PlayerRequestTrade(byte[] Data)
        {
            if (Data.Length <= 3)
                return;

            // The requester's name is UTF-16 from Data[3] to the end.
            string szData = TextTool.safeGetUTF16String(Data, 3, Data.Length - 3);
            if (string.IsNullOrEmpty(szData))
                return;

            if (XMain.isDestroy || null == XMain.instance.lobby)
                return;

            // Only an online friend gets a 10-second accept/decline prompt. Anyone else gets reply
            // 2 sent automatically, with no prompt.
            if (XMain.instance.lobby.IsFriendPlayer(szData) && XMain.instance.lobby.IsOnlinePlayer(szData))
                UIMsgBox.Show(szData + " 請求與您交易\n剩餘%s秒", OnTradeOkClick, OnTradeCancelClick, MsgBoxType.MsgBoxType_DurationOkCancel, 10);
            else
            {
                if (m_Root)
                    m_Root.SendPacket((byte)115, new byte[] { 2 }, 2); //回應客戶端 不同意/同意 交易
            }

        }

        private void OnTradeOkClick(GameObject Sender)
        {
            // Reply 1 accepts the request and reply 0 declines it, both sent as packet type 115.
            m_Root.SendPacket((byte)115, new byte[] { 1 }, 2);
        }

        private void OnTradeCancelClick(GameObject Sender)
        {
            m_Root.SendPacket((byte)115, new byte[] { 0 }, 2);
            UIMsgBox.Show("您已拒絕交易");
        }

        /// <summary>
        /// 某玩家離開安全交易的交易大廳
        /// </summary>
        public void PlayerExitBankLobby(byte[] Data)
        {
            if (m_Root == null)
                return;

            // The name of the player who left, as UTF-16 from Data[2].
            string GR = TextTool.safeGetUTF16String(Data, 2, Data.Length - 2);
            if (m_SafeTransactionPage != null)
            {
                if (XMain.instance.lobby != null && XMain.instance.lobby.basicInfo != null)
                {
                    // An empty name or the local player's own name means this client left the safe
                    // trade; a departing partner's name changes nothing here.
                    if (string.IsNullOrEmpty(GR) || GR.Equals(Lobby.BasicInfo.playerName))
                    {
                        m_SafeTransactionPage = m_Root.ClosePage(m_SafeTransactionPage);
                        // A pending back request goes on to the next page. Otherwise the exit came
                        // from the server, and the room page's back handler is removed.
                        if (m_BackType == 2)
                            BackToBankPage();
                        else if (m_TransactionRoomPage != null)
                            XMain.instance.lobby.basicInfo.delBackEvent(m_TransactionRoomPage.gameObject);
                        m_BackType = 0;
                    }
                }
            }
            else if (m_TransPlayerListPage != null)
            {
                // With no safe-trade page open, the named player is removed from the lobby list
                // instead.
                m_TransPlayerListPage.RemovePlayersData(GR);
            }
        }

        /// <summary>
        /// 某玩家加入安全交易的交易大廳
        /// </summary>
        public bool PlayerEntranceBankLobby(byte[] Data)
        {
            if (m_TransPlayerListPage)
            {
                // The packet holds one player record from Data[2]; it is added as the last entry.
                int iDataIndex = 2; //從玩家人數後開始算
                int GM = 0;
                int GD = 0;
                string GN = string.Empty;
                string TM = string.Empty;
                ByteHelper.Reader.ReadPlayerInfo(ref Data, ref iDataIndex, ref GM, ref GD, ref GN, ref TM);
                m_TransPlayerListPage.AddPlayer(GM, GN, TM, true);
            }

            return true;
        }

        /// <summary>
        /// 請求雙方將交易物件取出來 交易開始
        /// </summary>
        public bool RcvBeginTrade(ref byte[] Data)
        {
            if (m_Root == null)
                return true;

            int iDataIndex = 2; //從Data[2]後開始算
            int GM = 0;
            int GD = 0;
            string GN = string.Empty;
            string TM = string.Empty;
            ByteHelper.Reader.ReadPlayerInfo(ref Data, ref iDataIndex, ref GM, ref GD, ref GN, ref TM);

            // The safe-trade page is reused if open, and is opened before the list page is closed.
            if (m_SafeTransactionPage == null)
                m_SafeTransactionPage = m_Root.OpenPage<SafeTransactionPage>(m_SafeTransactionPagePrefab, m_Root.transform);

            m_SafeTransactionPage.m_Game02 = m_Root;
            m_SafeTransactionPage.SetTradePlayerName(GN, GM, TM);

            m_TransPlayerListPage = m_Root.ClosePage(m_TransPlayerListPage);
            return true;
        }

        /// <summary>
        /// 某人說要修改交易金額
        /// </summary>
        public bool RcvTradeMoney(ref byte[] Data)
        {
            if (m_TransactionPage != null)
            {
                // Layout: side byte at Data[2], Int32 amount at Data[3..6], UTF-16 name from
                // Data[7].
                int MoneyAmount = ByteHelper.Reader.ToInt32(new byte[] { Data[3], Data[4], Data[5], Data[6] }, 0);
                string PlayerName = TextTool.safeGetUTF16String(Data, 7, Data.Length - 7);
                m_TransactionPage.RcvTradeMoney(Data[2], PlayerName, MoneyAmount);
            }

            return true;
        }

        /// <summary>
        /// 選卡的結果
        /// </summary>
        public bool RcvTradeCard(ref byte[] Data)
        {
            if (m_TransactionPage)
            {
                m_TransactionPage.RcvSelectTradeCardResult(ref Data);
            }

            return true;
        }

        /// <summary>
        /// 是否雙方確認交易，確認的話可以進行交易
        /// </summary>
        public bool RcvTradeConfirmResult(ref byte[] Data)
        {
            if (m_TransactionPage != null)
                m_TransactionPage.RcvTradeConfirmResult(Data[2]);

            return true;
        }

        /// <summary>
        /// 某人取消交易 全部錯誤 
        /// </summary>
        public bool RcvCancelTradeBackToBank(ref byte[] Data)
        {
            if (m_TransactionType == TransactionType.None)
                m_Root.onQuit(null);
            else
            {
                m_TransactionPage = m_Root.ClosePage(m_TransactionPage);
                
                // m_BackType 0 means the server cancelled without a local back request, so only
                // the room page's back handler is removed. A value of 2 continues the back chain.
                if (m_BackType == 0)
                {
                    if (XMain.instance.lobby != null && XMain.instance.lobby.basicInfo != null)
                        XMain.instance.lobby.basicInfo.delBackEvent(m_TransactionRoomPage.gameObject);
                }
                else
                    BackToBankPage();

                m_BackType = 0;
            }

            return true;
        }

        /* 安全交易紀錄 */

        /// <summary>
        /// 安全交易成功後 傳給client的封包
        /// </summary>
        public bool RcvSafeTradeWaitForComfirmList(ref byte[] Data)
        {
            // TempAry offsets: 0 record number (Int64), 8 FILETIME, 16 own money, 20 item ID, 22
            // item amount, 24 status, 25 partner money, 29 partner item ID, 31 partner amount, 33
            // partner status, 35 onward partner name; byte 34 is not read.
            byte[] TempAry = ByteHelper.Reader.SubArray(Data, 2, Data.Length - 2);
            
            //dbms 流水號的型態定義成 bigint 所以流水號的長度為8 byte
            long RecordNo = BitConverter.ToInt64(TempAry, 0);
            // Records are matched by record number, so a repeat number updates the existing entry
            // instead of adding a second one.
            int index = this.m_AllTradeRecordData.FindIndex(a => a.m_RecNo.Equals(RecordNo));
            TradeRecordData TradeData = new TradeRecordData();
            if (index != -1)
                TradeData = this.m_AllTradeRecordData[index]; //有找到代表收到 提出確認交易通知的流水號和之前記錄的一樣 需要更新記錄

            TradeData.m_RecNo = RecordNo;
            // FromFileTime reads the Int64 as 100-nanosecond ticks since 1601 UTC and returns
            // local time.
            TradeData.m_TradeTime = DateTime.FromFileTime(BitConverter.ToInt64(TempAry, 8)); //轉換byte array到Datetime的格式
            TradeData.m_PlayerMoney = ByteHelper.Reader.ToInt32(new byte[] { TempAry[16], TempAry[17], TempAry[18], TempAry[19] }, 0); //轉換byte array到int的格式
            TradeData.m_PlayerItemID = ByteHelper.Reader.ToUInt16(new byte[] { TempAry[20], TempAry[21] }, 0);  //轉換byte array到u16的格式
            TradeData.m_PlayerItemAmount = ByteHelper.Reader.ToUInt16(new byte[] { TempAry[22], TempAry[23] }, 0);
            TradeData.m_PlayerStatus = TempAry[24];
            TradeData.m_TradePlayerMoney = ByteHelper.Reader.ToInt32(new byte[] { TempAry[25], TempAry[26], TempAry[27], TempAry[28] }, 0); //轉換byte array到int的格式
            TradeData.m_TradePlayerItemID = ByteHelper.Reader.ToUInt16(new byte[] { TempAry[29], TempAry[30] }, 0);  //轉換byte array到u16的格式
            TradeData.m_TradePlayerItemAmount = ByteHelper.Reader.ToUInt16(new byte[] { TempAry[31], TempAry[32] }, 0);
            TradeData.m_TradePlayerStatus = TempAry[33];
            TradeData.m_TradePlayerName = TextTool.safeGetUTF16String(TempAry, 35, TempAry.Length - 35);

            if (index == -1)
            {
                // Both branches below put the new record at index 0, so the list stays newest
                // first.
                TradeData.m_UITradeSerialNo = m_TradeRecSerialNo--;

                //交易記錄需要按照時間和idx排序 最先交易的在最下面 新的交易流水號要加在最上面 這樣看起來才直覺
                if (this.m_AllTradeRecordData.Count == 0)
                    this.m_AllTradeRecordData.Add(TradeData);
                else
                    this.m_AllTradeRecordData.Insert(0, TradeData);
            }
            else
            {
                // An updated record keeps the UI serial number it was first given.
                TradeData.m_UITradeSerialNo = this.m_AllTradeRecordData[index].m_UITradeSerialNo;
                this.m_AllTradeRecordData[index] = TradeData; //上面TradeData的參數修改之後 再指定回去
            }


            if (m_TransactionRoomPage != null)
            {
                // Only an open room page is refreshed. A closed one sees the record through
                // m_AllTradeRecordData when OnOpenTransactionRoomPageClick passes the list.
                m_TransactionRoomPage.SetTradeRecItem(TradeData);
            }

            return true;
        }

        /// <summary>
        /// 玩家自己的安全交易封鎖
        /// </summary>
        public bool RcvSelfSafeTradeLocked(ref byte[] Data)
        {
            // The whole packet is passed on, and true is returned even when no safe-trade page is
            // open.
            if (m_SafeTransactionPage != null)
                m_SafeTransactionPage.RcvSelfLocked(ref Data);
            return true;
        }

        /// <summary>
        /// 玩家的安全交易封鎖
        /// </summary>
        public bool RcvPlayerSafeTradeLocked(ref byte[] Data)
        {
            if (m_SafeTransactionPage != null)
            {
                m_SafeTransactionPage.RcvPlayerLocked(ref Data);
            }

            return true;
        }
    }
}
