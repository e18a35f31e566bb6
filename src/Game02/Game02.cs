/*
 * Drives the bank screen. It registers with the main connection, polls incoming packets every 0.1
 * seconds and dispatches each one by its command byte to the exchange, security box, monthly
 * payment, trade, store point and in-app purchase managers. Outgoing packets are built as a kind
 * byte, a command byte and a payload. Bank info (command 1) fills the managers' balances and shows
 * the panel; on the first arrival it may start a purchase flow or open the top-up page. Lottery
 * packets (80 and 81) are held one at a time, with later ones queued, and played only once
 * isExchangePointSuccess is set.
 */
using Activity;
using Lobby;
using Public;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace Game02
{
    public class Game02 : MonoBehaviour
    {
        public GameObject panelBank;
        public BoxCollider m_MaskCollider;

        [SerializeField] private UIButton storePointButton;
        [SerializeField] private UIButton inAppPurchaseButton;
        [SerializeField] private InAppPurchaseManager m_AppIAPMgr;
        [SerializeField] private FirstPurchaseBonusManager firstPurchaseBonusMgr;

        public StorePointMgr m_StorePointMgr;
        public TransactionMgr m_TransactionMgr;
        public SecurityBoxMgr m_SecurityBoxMgr;
        public RewardMoneyMgr m_RewardMoneyMgr;
        public ExchangePointMgr m_ExchangePointMgr;
        public MonthlyPaymentMgr m_MonthlyPaymentMgr;
        public BankMgr m_BankMgr;
        public GameObject m_SetPswPage;
        public SimpleItemPage m_SimpleItemPage;
        public GameObject m_goFirstBuy;
        public UIButton m_btnTrans;

        /// <summary>
        /// Holds the last status value 13 or 14 copied from a command 5 reply; it stays 0 until one
        /// arrives.
        /// </summary>
        [HideInInspector]
        public Int32 m_UsePswType = 0;

        /// <summary>
        /// Ready-made packets fed into the local handlers: byte101 is a successful login result
        /// (Data[2] == 1) and byte100 is a logout that returns to the lobby.
        /// </summary>
        Byte[] byte101 = { 2, 101, 1 };
        Byte[] byte100 = { 2, 100, 1 };

        /// <summary>
        /// True while a lottery packet sits in m_TempByteArray; later lottery packets go to
        /// m_BufferData instead.
        /// </summary>
        public Boolean m_bRcvRouttle = false;

        public List<Byte[]> m_BufferData = new List<Byte[]>();
        public Byte[] m_TempByteArray;

        public UIAtlas AltasCardIcons;
        /// <summary>
        /// Gates StartRouttle in both lottery receivers; while it is false, a received packet is
        /// only stored.
        /// </summary>
        public Boolean isExchangePointSuccess = false;
        public Boolean isReceive80 = false;
        public Boolean isReceive81 = false;

        public Boolean isStoreGash = false;

        void Awake()
        {
            // Each platform group keeps this object only when isIOS matches it: Android and the
            // Windows editor disable the iOS instance, and iPhone and the macOS editor disable the
            // other one. On any other platform nothing is changed.
            if (Application.platform == RuntimePlatform.Android
                || Application.platform == RuntimePlatform.WindowsEditor)
            {
                if (isIOS == true)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    // Store point mode shows the store button and, for a non-guest login at level
                    // 0, the first-buy UI. Otherwise only the in-app purchase button is shown.
                    if (Utility.RentetiaUtility.m_UseStorePoint)
                    {
                        NGUITools.SetActive(inAppPurchaseButton.gameObject, false);
                        NGUITools.SetActive(storePointButton.gameObject, true);

                        SetFirstBuyUI(MainService.loginType != MainService.LoginType.LoginByGuest && Lobby.BasicInfo.Level == 0);
                    }
                    else
                    {
                        NGUITools.SetActive(inAppPurchaseButton.gameObject, true);
                        NGUITools.SetActive(storePointButton.gameObject, false);
                    }
                }
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer
                || Application.platform == RuntimePlatform.OSXEditor)
            {
                if (isIOS == false)
                {
                    gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Returns 0 when the main object is being destroyed or the lobby info is missing, so
        /// callers treat that case like having no pending target.
        /// </summary>
        int GetGotoGame()
        {
            if (XMain.isDestroy) return 0;
            if (XMain.instance.lobby == null) return 0;
            if (XMain.instance.lobby.basicInfo == null) return 0;
            return XMain.instance.lobby.basicInfo.gotoGame;
        }

        /// <summary>
        /// Does nothing under the same conditions that make GetGotoGame return 0.
        /// </summary>
        void SetGotoGame(int value)
        {
            if (XMain.isDestroy) return;
            if (XMain.instance.lobby == null) return;
            if (XMain.instance.lobby.basicInfo == null) return;
            XMain.instance.lobby.basicInfo.gotoGame = value;
        }

        /// <summary>
        /// Also subscribed to the lobby's money click in Start, so the same choice between store
        /// point and in-app purchase applies there.
        /// </summary>
        public void OpenTopUpPage()
        {
            if (Utility.RentetiaUtility.m_UseStorePoint)
            {
                m_StorePointMgr.OnOpenSelectStroeTypeClick();
            }
            else
            {
                m_AppIAPMgr.OpenPurchasePage();
            }
        }

        public void HideAll()
        {
            panelBank.SetActive(false);
        }
        void Start()
        {
            // io may be assigned in the inspector; otherwise the RentetiaIOStream on this object
            // is used for GraphicUpdate reads and logout writes.
            if (io == null)
            {
                io = this.GetComponent<RentetiaIOStream>();
            }

            if (XMain.instance.lobby != null &&
                XMain.instance.lobby.basicInfo != null)
            {
                // Paired with the removal in OnDestroy, so the lobby's handler list does not keep
                // this object's method after it is gone.
                XMain.instance.lobby.basicInfo.OnClickMoneyForBank += OpenTopUpPage;
            }

            // A sub service sends only the byte {2} and passes a login result to itself later in
            // RcvBankInfo. Otherwise a login request {0, 101, 2} and a status request {2, 5} go
            // out.
            if (master.isSubService)
            {
                XMain.instance.send(new Byte[] { 2 });
            }
            else
            {
                XMain.instance.send(new Byte[] { 0, 101, 2 });
                XMain.instance.send(new Byte[] { 2, 5 });
            }
            // The panel starts hidden so that the first bank info packet is recognised as the
            // first update.
            HideAll();

            // Cancelling first keeps a single repeating poll. Each tick reads at most one packet,
            // so at most ten packets are handled per second.
            CancelInvoke("GraphicUpdate");
            InvokeRepeating("GraphicUpdate", 0.1f, 0.1f);
        }

        void OnDestroy()
        {
            // Skips all cleanup while the main object is being torn down, since XMain.instance is
            // used below.
            if (XMain.isDestroy) return;

            if (master.isSubService)
            {
                // The service registered for a sub service is removed by its type plus 2.
                XMain.instance.removeService(master.serviceType + 2);
            }

            if (XMain.instance.lobby != null)
            {
                if (XMain.instance.lobby.basicInfo != null)
                {
                    XMain.instance.lobby.basicInfo.OnClickMoneyForBank -= OpenTopUpPage;
                }
            }
        }

        public void onClickBack()
        {
            // An open bank page takes the back action first and the bank screen stays. Only when
            // no page is open does back leave the bank.
            if (m_BankMgr.m_BankPage)
            {
                m_BankMgr.m_BankPage.OnClickBack();
                SoundManager.GetInstance.DestroyBGMusic();
                return;
            }

            // A sub service leaves locally by feeding byte100 (Data[2] == 1) to RcvLogout, which
            // loads the lobby. Otherwise {0, 100, 2} is written, and the lobby loads when a
            // command 100 reply with Data[2] == 1 arrives.
            if (master.isSubService)
            {
                RcvLogout(ref byte100);
            }
            else
            {
                io.write(new Byte[] { 0, 100, 2 });
            }
        }

        public void onQuit(GameObject go)
        {
            onClickBack();
        }

        public void OnSendTransactionPsw()
        {
            // The password text is sent as UTF-16 little-endian bytes under command 70; the reply
            // is handled by RcvTransactionPswState.
            String sPsw = m_SetPswPage.transform.Find("PswInput").GetComponent<UIInput>().value;
            SendPacket(70, Encoding.Unicode.GetBytes(sPsw));
        }

        public void OnCancelSendTransactionPsw()
        {
            NGUITools.SetActive(m_SetPswPage, false);
        }

        void GraphicUpdate()
        {
            Byte[] temp = null;

            // A failed read or a null packet ends the tick without any dispatch.
            if (io.read(ref temp) == false)
            {
                return;
            }

            if (temp == null)
            {
                return;
            }

            // temp[1] is the command byte and temp[0] is the kind; handlers read their data from
            // index 2 on. Commands without a case are dropped.
            switch (temp[1])
            {
                case 1:
                    RcvBankInfo(ref temp);
                    break;
                case 5:
                    RcvStatusResponse(ref temp);
                    break;
                case 80:
                    RcvNormalLottery(ref temp);
                    break;
                case 81:
                    RcvCyber300Point(ref temp);
                    break;
                case 100:
                    RcvLogout(ref temp);
                    break;
                case 101:
                    RcvLoginResult(ref temp);
                    break;

                case 40:
                    m_ExchangePointMgr.RcvExchangePointData(ref temp);
                    break;
                case 3:
                    m_SecurityBoxMgr.RcvWithdrawResult(ref temp);
                    break;
                case 31:
                    m_SecurityBoxMgr.RcvDepositResult(ref temp);
                    break;
                case 70:
                    RcvTransactionPswState(ref temp);
                    break;
                case 43:
                    Boolean btesta = m_MonthlyPaymentMgr.RcvMonthlyResult(ref temp);
                    break;


                case 110:
                    m_TransactionMgr.BackToBankPage(true);
                    break;
                case 111:
                    m_TransactionMgr.RcvEntranceBankLobby(temp);
                    break;
                case 120:
                    m_TransactionMgr.PlayerExitBankLobby(temp);
                    break;
                case 121:
                    m_TransactionMgr.PlayerEntranceBankLobby(temp);
                    break;
                case 115:
                    m_TransactionMgr.PlayerRequestTrade(temp);
                    break;
                case 103:
                    m_TransactionMgr.RcvSafeTradeWaitForComfirmList(ref temp);
                    break;
                case 124:
                    m_TransactionMgr.RcvSelfSafeTradeLocked(ref temp);
                    break;
                case 125:
                    m_TransactionMgr.RcvPlayerSafeTradeLocked(ref temp);
                    break;

                case 123:
                    m_TransactionMgr.RcvBeginTrade(ref temp);
                    break;
                case 29:
                    m_TransactionMgr.RcvCancelTradeBackToBank(ref temp);
                    break;
                case 24:
                    m_TransactionMgr.RcvTradeMoney(ref temp);
                    break;
                case 25:
                    m_TransactionMgr.RcvTradeCard(ref temp);
                    break;
                case 26:
                    m_TransactionMgr.RcvTradeConfirmResult(ref temp);
                    break; // Point 商店

                case 6:
                    Boolean hhh = m_StorePointMgr.RcvStoreInfo(ref temp);
                    break;
                case 41:
                case 42:
                case 50:
                case 51:
                    m_StorePointMgr.RcvStorePointResult(ref temp);
                    break;
                case 49:
                    Boolean iii = m_StorePointMgr.RcvYoeCardLegalResult(ref temp);
                    break;
                case 52:
                case 53:
                case 153:
                case 154:
                    {
                        m_AppIAPMgr.ProcessPackage(temp);
                    }
                    break;
                case 155:
                    {
                        firstPurchaseBonusMgr.ProcessPackage(temp);
                    }
                    break;
                // Command 156 goes to both the in-app purchase manager and the first purchase
                // bonus manager, in that order.
                case 156:
                    {
                        m_AppIAPMgr.ProcessPackage(temp);
                        firstPurchaseBonusMgr.ProcessPackage(temp);
                    }
                    break;
            }
        }

        public void RcvUpdatePoint(ref Byte[] Data)
        {
            // Pads the three point bytes Data[2..4] with a zero byte to make four bytes for
            // ByteTool.ToInt32, then updates the exchange manager without a message.
            Int32 point = ByteTool.ToInt32(new byte[] { 0x00, Data[2], Data[3], Data[4] }, 0);
            m_ExchangePointMgr.UpdatePlayerPoint(point, false);
        }

        Boolean RcvBankInfo(ref Byte[] Data)
        {
            try
            {
                // The payload is UTF-16 text from index 2, split on commas. Fields 1 to 4 are
                // exchange points, reward money, security box money and the monthly deadline, and
                // field 0 is not read. Example: "a,500,20,0,d" sets 500 points, 20 reward, 0 in
                // the box and deadline "d". A missing field or a non-numeric value throws and
                // lands in the catch.
                String[] Info = TextTool.safeGetUTF16String(Data, 2, Data.Length - 2).Split(',');
                m_ExchangePointMgr.UpdatePlayerPoint(Convert.ToInt32(Info[1]), false);
                m_RewardMoneyMgr.UpdateRewardMoney(Convert.ToInt32(Info[2]), false);
                m_SecurityBoxMgr.UpdateSecurityBoxMoney(Convert.ToInt32(Info[3]), false);
                m_MonthlyPaymentMgr.UpdateDeadline(Info[4], false);

                // Read before SetActive(true): the panel is hidden only until the first bank info
                // arrives, so the purchase branch below runs once per visit.
                Boolean bFirstUpdate = !panelBank.activeSelf;
                panelBank.SetActive(true);

                if (bFirstUpdate == true)
                {
                    // Checks run in order. A recorded earlier purchase resumes that flow.
                    // Otherwise, gotoGame 2 starts a new first-purchase flow when the bonus
                    // manager allows it, or else opens the top-up page. Any other gotoGame does
                    // nothing.
                    switch (1)
                    {
                        case 1:
                            if (firstPurchaseBonusMgr.HasPurchasedRecord())
                            {
                                firstPurchaseBonusMgr.ContinuePurchaseFlow();
                            }
                            else if (GetGotoGame() == 2)
                            {
                                if (firstPurchaseBonusMgr.ShouldActivePurchase())
                                {
                                    firstPurchaseBonusMgr.StartPurchaseFlow();
                                }
                                else
                                {
                                    OpenTopUpPage();
                                }
                            }
                            break;
                    }
                    // Clearing gotoGame consumes the redirect, so a later bank info or visit does
                    // not repeat it.
                    SetGotoGame(0);
                }

                // For a sub service, byte101 is passed to RcvLoginResult as a successful result,
                // and then the status request {2, 5} is sent.
                if (master.isSubService)
                {
                    RcvLoginResult(ref byte101);
                    XMain.instance.send(new byte[] { 2, 5 });
                }
            }
            catch
            {
                // Any failure while parsing or applying the bank info clears gotoGame and backs
                // out through onClickBack.
                SetGotoGame(0);
                onClickBack();
            }
            return true;
        }

        Boolean RcvStatusResponse(ref Byte[] Data)
        {
            // Status 11 and 12 show messages 102001 and 102002 unless teaching or a first-purchase
            // flow is running. Status 13 and 14 are only stored in m_UsePswType, and other values
            // are ignored.
            if (Data[2] == 11)
            {
                if (Utility.TeachMgr.isTeaching())
                {
                    return true;
                }
                if (firstPurchaseBonusMgr.IsPurchasing ||
                    firstPurchaseBonusMgr.IsContinuingPurchase)
                {
                    return true;
                }
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102001), null, null, MsgBoxType.MsgBoxType_Ok);
            }
            else if (Data[2] == 12)
            {
                if (Utility.TeachMgr.isTeaching())
                {
                    return true;
                }
                if (firstPurchaseBonusMgr.IsPurchasing ||
                    firstPurchaseBonusMgr.IsContinuingPurchase)
                {
                    return true;
                }
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102002), null, null, MsgBoxType.MsgBoxType_Ok);
            }
            else if (Data[2] == 13)// 檢查交易密碼
            {
                m_UsePswType = Data[2];
            }
            else if (Data[2] == 14)// 交易密碼檢查OK
            {
                m_UsePswType = Data[2];
            }
            return true;
        }

        public void RcvTransactionPswState(ref Byte[] Data)
        {
            if (Utility.TeachMgr.isTeaching())
            {
                return;
            }

            // Data[2] decides the action: 0 opens the set-password page, 1 shows 102152, and 2
            // closes the page and shows 673. Other values do nothing, and all are skipped while
            // teaching.
            if (Data[2] == 0)
            {
                NGUITools.SetActive(m_SetPswPage, true);
            }
            else if (Data[2] == 1)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102152), null, null, MsgBoxType.MsgBoxType_Ok);
            }
            else if (Data[2] == 2)
            {
                NGUITools.SetActive(m_SetPswPage, false);
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(673), null, null, MsgBoxType.MsgBoxType_Ok);
            }
        }

        Boolean RcvNormalLottery(ref Byte[] Data)
        {
            // Example: two 80 packets arrive while isExchangePointSuccess is false. The first is
            // kept in m_TempByteArray, the second goes to m_BufferData, and nothing plays until
            // StartRouttle is called.
            isReceive80 = true;
            if (m_bRcvRouttle == false)
            {
                m_TempByteArray = Data;
                m_bRcvRouttle = true;
                if (isExchangePointSuccess == true)
                {
                    StartRouttle();
                }
            }
            else
            {
                m_BufferData.Add(Data);
            }
            return true;
        }

        Boolean RcvCyber300Point(ref Byte[] Data)
        {
            // Uses the same single slot and queue as RcvNormalLottery, so 80 and 81 packets wait
            // in one shared arrival order.
            isReceive81 = true;
            if (m_bRcvRouttle == false)
            {
                m_TempByteArray = Data;
                m_bRcvRouttle = true;
                if (isExchangePointSuccess == true)
                {
                    StartRouttle();
                }
            }
            else
            {
                m_BufferData.Add(Data);
            }
            return true;
        }

        public void ContinueRouttle()
        {
            // Takes the oldest queued packet. Callers must make sure m_BufferData has an entry,
            // since index 0 of an empty list throws.
            m_TempByteArray = m_BufferData[0];
            m_bRcvRouttle = true;
            m_BufferData.RemoveAt(0);
            StartRouttle();
        }

        public void SendRouttleEndToServer()
        {
            // Sends the payload ByteTool.GetBytes(100) under both lottery commands 80 and 81,
            // whichever lottery just ended.
            SendPacket(80, ByteTool.GetBytes(100));
            SendPacket(81, ByteTool.GetBytes(100));
        }

        public void StartRouttle()
        {
            // Nothing plays unless a lottery packet has been stored.
            if (m_bRcvRouttle == false)
            {
                return;
            }

            if (m_TempByteArray[1] == 80) //鑽石火山
            {
                // For command 80 the text starts at index 3 because Data[2] selects the lottery: 0
                // means the normal one, and any other value means the package one.
                String[] Info = TextTool.safeGetUTF16String(m_TempByteArray, 3, m_TempByteArray.Length - 3).Split(',');
                if (m_TempByteArray[2] == 0)
                {
                    m_BankMgr.StartNormalLottery(Info);
                }
                else
                {
                    m_BankMgr.startPackageLottery(Info);
                }
            }
            else if (m_TempByteArray[1] == 81) //網咖
            {
                // Command 81 passes the whole packet, kind and command bytes included.
                m_BankMgr.startCybercafeLottery(m_TempByteArray);
            }
        }

        Boolean RcvLogout(ref Byte[] Data)
        {
            // Leaves only for a packet longer than two bytes with Data[2] == 1, and only while the
            // lobby launch bar exists. In that case it unlocks the bag and loads the Lobby scene.
            if (Data.Length > 2)
            {
                if (XMain.instance.lobby != null)
                {
                    if (XMain.instance.lobby.launchBar != null)
                    {
                        if (Data[2] == 1)
                        {
                            XMain.instance.lobby.launchBar.lockBag = false;
                            XMain.instance.LoadSceneWithLoading("Lobby");
                        }
                    }
                }
            }

            return true;
        }
        Boolean RcvLoginResult(ref Byte[] Data)
        {
            // Any result other than 1 returns to the lobby. On success, the bank panel's back
            // handler is registered with the lobby info and the mask collider is disabled.
            if (Data[2] != 1)
            {
                XMain.instance.LoadSceneWithLoading("Lobby");
            }
            else if (!XMain.isDestroy)
            {
                if (XMain.instance.lobby != null)
                {
                    if (XMain.instance.lobby.basicInfo != null)
                    {
                        XMain.instance.lobby.basicInfo.addBackEvent(panelBank, onClickBack);
                        m_MaskCollider.enabled = false;
                    }
                }
            }

            return true;
        }

        public T OpenPage<T>(GameObject pagePrefab, Transform parent) where T : MonoBehaviour
        {
            GameObject page = Instantiate(pagePrefab);
            if (page != null)
            {
                // SetParent keeps the world transform, so localScale is reset to one afterwards.
                // GetComponent gives null when the prefab lacks T.
                page.transform.SetParent(parent);
                page.transform.localScale = Vector3.one;
                return page.GetComponent<T>();
            }
            return null;
        }

        public T ClosePage<T>(T page) where T : MonoBehaviour
        {
            // Closes through the page's TitlePage if it has one; otherwise nothing happens. It
            // always returns null, so a caller can clear its reference with page =
            // ClosePage(page).
            if (page != null)
            {
                TitlePage title = page.GetComponent<TitlePage>();
                if (title != null)
                    title.ClosePage();
            }

            return null;
        }

        public Boolean SendPacket(Byte Command, Byte[] Data, Byte Kind = 2)
        {
            // Example: SendPacket(70, data) sends {2, 70} followed by data; Kind defaults to 2.
            return XMain.instance.send(ByteTool.Combine(new Byte[][] {
                new byte[] { Kind, Command },
                Data
            }));
        }

        /// <summary>
        /// Marks this object as the iOS instance; it is read by Awake and SetFirstBuyUI.
        /// </summary>
        public Boolean isIOS = false;

        //	For WebGL Browser Only
        public void OnBtnWebBuyClick()
        {
            Application.OpenURL("https://www.pointshop.example/");
        }

        public void SetFirstBuyUI(Boolean bOpen)
        {
            // The first-buy UI is left alone on the iOS instance and outside store point mode. In
            // store point mode, the transaction button is disabled while the first-buy object is
            // shown.
            if (isIOS)
            {
                return;
            }
            if (Utility.RentetiaUtility.m_UseStorePoint)
            {
                m_btnTrans.isEnabled = !bOpen;
                if (m_goFirstBuy != null)
                {
                    m_goFirstBuy.SetActive(bOpen);
                }
            }
        }

        /// <summary>
        /// Source of incoming packets for GraphicUpdate and target of the non-sub-service logout
        /// request.
        /// </summary>
        public Public.RentetiaIOStream io = null;
        /// <summary>
        /// isSubService and serviceType decide the startup packets, the logout path and the service
        /// removal.
        /// </summary>
        public MasterService master = new MasterService();
    }
}
