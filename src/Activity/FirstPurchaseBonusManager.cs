/*
 * Runs the first-purchase bonus flow. An ad page's action event starts a coroutine that asks the
 * server whether the product is available, then opens the store purchase. For GameBonus it can
 * show a wheel spin, and it then asks the server to credit points before consuming the purchase.
 * Server replies come in through ProcessPackage to one shared CommandMonitor, which completes the
 * CommandRequest that each flow is yielding on. mPurchaseFlow and mContinueFlow hold the running
 * coroutines and are nulled on each of their exits so that a later flow can start. ClearAll
 * unhooks and closes the ad pages, clears the bonus data and destroys the wheel page.
 */
using Lobby;
using OnePF;
using Public;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Utility;

namespace Activity
{
    /// <summary>
    /// Needs XMain and its lobby to exist at Awake. Otherwise the services stay null and
    /// CheckCondition stops both flows.
    /// </summary>
    public class FirstPurchaseBonusManager : MonoBehaviour
    {
        // ====================================================
        // properties
        // ----------------------------------------------------

        public bool IsContinuingPurchase
        {
            // True while DoContinuePurchaseFlow runs, since that coroutine nulls the field on each
            // exit.
            get { return mContinueFlow != null; }
        }
        public bool IsPurchasing
        {
            // Stays true while the store request is pending, because mPurchaseFlow is only cleared
            // after the coroutine resumes.
            get { return mPurchaseFlow != null; }
        }

        /// <summary>
        /// Instantiated by InitWheelGamePage only for GameBonus purchases, and destroyed again by
        /// ClearAll.
        /// </summary>
        [SerializeField]
        GameObject wheelGamePrefab = null;

        InAppPurchase mInAppPurchase;
        FirstPurchaseBonus mFirstPurchaseBonus;
        RateWheelPage mWheelGamePage;

        // 共用的 network request monitor
        CommandMonitor mRequestMonitor;

        // Lobby 及 Game 的廣告 Page provider
        AdvertisingPageProvider mAdProvider;

        /// <summary>
        /// Kept so that StartPurchaseFlow and ContinuePurchaseFlow do not start a second copy while
        /// one is running.
        /// </summary>
        Coroutine mPurchaseFlow;
        Coroutine mContinueFlow;
        /// <summary>
        /// Gate for DebugLog. While it is false, the consume results are not printed.
        /// </summary>
        bool mDebugLog = false;

        // ====================================================
        // monobehavior methods
        // ----------------------------------------------------

        void Awake ()
        {
            // Skips all wiring when XMain is being torn down. The monitor below is still created,
            // so ProcessPackage always has a monitor.
            if (!XMain.isDestroy)
            {
                if (XMain.instance.lobby != null)
                {
                    Lobby.Lobby lobby = XMain.instance.lobby;
                    // The purchase service is searched under XMain itself, while the bonus data
                    // and ad provider are searched under the lobby.
                    mInAppPurchase = XMain.instance.GetComponentInChildren<Lobby.InAppPurchase>();
                    mFirstPurchaseBonus = lobby.GetComponentInChildren<FirstPurchaseBonus>();
                    mAdProvider = lobby.GetComponentInChildren<AdvertisingPageProvider>();
                    if (mAdProvider != null)
                    {
                        // Both ad pages send their action to the purchase flow and their closing
                        // to clearing the bonus data. ClearAll removes exactly these handlers.
                        InAppPurchaseGameAdPage pageGame = mAdProvider.GetExistedPage<InAppPurchaseGameAdPage>();
                        if (pageGame != null)
                        {
                            pageGame.OnActingEvent += OnClickPurchase;
                            pageGame.OnClosingEvent += OnClosingAdPage;
                        }
                        InAppPurchaseLobbyAdPage pageLobby = mAdProvider.GetExistedPage<InAppPurchaseLobbyAdPage>();
                        if (pageLobby != null)
                        {
                            pageLobby.OnActingEvent += OnClickPurchase;
                            pageLobby.OnClosingEvent += OnClosingAdPage;
                        }
                    }
                }
            }

            // Created unconditionally after the wiring, so the Request methods and ProcessPackage
            // share this one monitor.
            mRequestMonitor = new CommandMonitor(1, 1);
        }

        void OnDestroy ()
        {
            // Unsubscribes from and closes any remaining ad pages and destroys the wheel page
            // together with this component.
            ClearAll();
        }

        // ====================================================
        // event handling
        // ----------------------------------------------------

        void OnClosingAdPage (object sender)
        {
            // Closing either ad page discards the pending bonus data held by FirstPurchaseBonus.
            mFirstPurchaseBonus.Clear();
        }

        void OnClickPurchase (object sender)
        {
            StartPurchaseFlow();
        }

        // ====================================================
        // public methods
        // ----------------------------------------------------

        public bool HasPurchasedRecord ()
        {
            // Looks up a stored purchase for the current player name. A non-null result is what
            // DoContinuePurchaseFlow goes on to credit.
            if (mFirstPurchaseBonus == null)
                return false;
            OnePF.Purchase info = mFirstPurchaseBonus.FindPurchased(Lobby.BasicInfo.playerName);
            return (info != null);
        }

        public bool ShouldActivePurchase ()
        {
            // Only level 0 qualifies, and Mathf.Max clamps negative levels to 0 so they qualify as
            // well.
            if (Mathf.Max(0, Lobby.BasicInfo.Level) > 0)
                return false;
            if (mFirstPurchaseBonus == null)
                return false;
            return (mFirstPurchaseBonus.BonusType != FirstPurchaseBonus.Type.None);
        }

        public void ContinuePurchaseFlow ()
        {
            // Ignored while a continue flow is already running.
            if (mContinueFlow == null)
                mContinueFlow = StartCoroutine(DoContinuePurchaseFlow());
        }

        IEnumerator DoContinuePurchaseFlow ()
        {
            // Polls once per frame until the loading overlay is gone before doing any work.
            while (XMain.instance.isLoadingShowing())
                yield return null;

            // Ends silently, with no message, when the player name or any dependency is missing.
            if (!CheckCondition(checkLevel: true))
            {
                mContinueFlow = null;
                yield break;
            }

            // With no stored purchase there is nothing to credit, so the flow ends without a
            // message.
            OnePF.Purchase info = mFirstPurchaseBonus.FindPurchased(Lobby.BasicInfo.playerName);
            if (info == null)
            {
                mContinueFlow = null;
                yield break;
            }

            Lobby.Payload playload = Lobby.InAppPurchase.GetPayload(info);
            // The bonus amount is read back from the payload saved with the purchase. It defaults
            // to 0 when the payload is missing.
            int bonusScore = (playload == null) ? 0 : playload.FirstPurchaseBonusSilverScore;

            yield return ShowMessage(RentetiaUtility.GetSystemMsg(120005), 1);

            // Type.None makes GetBonusTypeByte send the same byte as LobbyBonus, so a resumed
            // purchase never reports a game wheel bonus.
            yield return DoStorePointFlow(info, bonusScore, FirstPurchaseBonus.Type.None);

            mContinueFlow = null;
        }

        public void StartPurchaseFlow ()
        {
            // Rejects any level above 0 with a message formatted with 0. Negative levels pass here
            // and also pass the Mathf.Max check in DoPurchaseFlow.
            if (Lobby.BasicInfo.Level > 0)
            {
                string msg = string.Format(RentetiaUtility.GetSystemMsg(120008), 0);
                UIMsgBox.Show(msg);
                return;
            }

            if (mPurchaseFlow == null)
                mPurchaseFlow = StartCoroutine(DoPurchaseFlow());
        }

        IEnumerator DoPurchaseFlow ()
        {
            while (XMain.instance.isLoadingShowing())
                yield return null;

            // A failure here shows a generic error and also tears down the ad pages and bonus data
            // through ClearAll.
            if (!CheckCondition(checkLevel: true) || Mathf.Max(0, Lobby.BasicInfo.Level) > 0)
            {
                yield return ShowMessage(RentetiaUtility.GetSystemMsg(102014));
                mPurchaseFlow = null;
                ClearAll();
                yield break;
            }

            // Copies the bonus settings into locals before any later yield. The later steps then
            // use these values even if FirstPurchaseBonus is cleared while the flow waits.
            FirstPurchaseBonus.Type bonusType = mFirstPurchaseBonus.BonusType;
            string productID = mFirstPurchaseBonus.ProductID;
            float bonusRatio = mFirstPurchaseBonus.BonusRatio;
            int gameWinScore = mFirstPurchaseBonus.GameWinScore;
            int bonusScore = mFirstPurchaseBonus.BonusScore;
            // The payload travels with the store purchase, and is how DoContinuePurchaseFlow later
            // recovers the bonus amount.
            Lobby.Payload payload = new Lobby.Payload()
            {
                PlayerName = Lobby.BasicInfo.playerName,
                FirstPurchaseBonusSilverScore = bonusScore,
            };

            // send available
            OnePF.SkuDetails prodDetails = mInAppPurchase.Inventory.GetSkuDetails(productID);
            // Asks the server whether this product can be bought. The loading overlay covers the
            // wait until the monitor completes the request or it times out.
            CommandRequest available = RequestIsAvailable(prodDetails);
            XMain.instance.ShowLoading();
            yield return available;
            XMain.instance.DestroyLoading();

            // A timeout or any result byte other than 1 aborts before the store is contacted,
            // using the server's error text when the reply carries one.
            if (!IsAvailablePurchase(available))
            {
                string message = available.GetError(ParseAvailableError);
                yield return ShowMessage(message);
                ClearAll();
                mPurchaseFlow = null;
                yield break;
            }

            // request purchase
            // request 過程會換成 Android/iOS 原生彈窗, 但 Unity 底層仍停在原本的 mPurchaseFlow 上, 因此
            //   停在 await RequestPurchase 後, IsPurchasing 仍會是 true
            InAppPurchase.PurchaseRequest request = mInAppPurchase.RequestPurchase(productID, payload.ConvertToString());
            // Resumes only when the store request completes. Purchase is null when the purchase
            // failed or was cancelled.
            yield return request;   // IsPurchasing 在 await 釋出後才設成 false

            OnePF.Purchase purchased = request.Purchase;
            if (purchased == null)
            {
                string message = null;
                // A store message containing "cancel" is treated as a user cancellation and shown
                // without the generic error prefix.
                if (request.Message.Contains("cancel"))
                    message = RentetiaUtility.GetSystemMsg(120014); // Community Text : 取消購買
                else
                    message = string.Format("{0}\n{1}", RentetiaUtility.GetSystemMsg(102014), request.Message);

                yield return ShowMessage(message);
                mPurchaseFlow = null;
                yield break;
            }
            else
            {
                // 第一次儲值指定轉輪
                if (bonusType == FirstPurchaseBonus.Type.GameBonus)
                {
                    yield return ShowMessage("{0}\n{1}",
                        RentetiaUtility.GetSystemMsg(102015), // XMsg : 恭喜完成您的首儲禮並獲得大獎
                        RentetiaUtility.GetSystemMsg(120009)); // Community Text : 請在遊戲中重新再轉一次唷
                    // Closes the game ad page before the wheel page is added.
                    TryCloseGameAdPage();
                    // This is null when the lobby or function panel is missing. SpinWheel then
                    // returns null, and the flow continues after one frame without a wheel.
                    mWheelGamePage = InitWheelGamePage();
                    // 轉輪結果值
                    yield return SpinWheel(bonusRatio, gameWinScore, bonusScore);
                }

                // 首儲換銀幣
                yield return DoStorePointFlow(purchased, bonusScore, bonusType);

                // mPurchaseFlow is cleared before ClearAll, so IsPurchasing is already false while
                // the pages close.
                mPurchaseFlow = null;
                ClearAll();
            }
        }

        /// <param name="purchase">已購買的結果</param>
        /// <param name="bonusScore">首次購買, 需贈送的銀幣量</param>
        IEnumerator DoStorePointFlow (OnePF.Purchase purchase, int bonusScore, FirstPurchaseBonus.Type bonusType)
        {
            // A null request means the platform matched neither branch of RequestStorePoint. The
            // user sees a message and nothing is credited or consumed.
            CommandRequest request = RequestStorePoint(purchase, bonusScore, bonusType);
            if (request == null)
            {
                yield return ShowMessage(RentetiaUtility.GetSystemMsg(973));
                yield break;
            }

            // 向 Server 等待回應
            XMain.instance.ShowLoading();
            yield return request;
            XMain.instance.DestroyLoading();

            // A missing reply or one shorter than three bytes yields -1, which falls through to
            // the final generic error.
            int code = ParseStorePointResult(request.Response);
            // 購買成功, 發送消耗物品請求
            if (code == 1)
            {
                // 送出消耗物品請求
                InAppPurchase.ConsumeRequest consume = mInAppPurchase.RequestConsume(purchase);
                // The store purchase is consumed only after the server reports code 1 or 3. On
                // code 2 or any other result it is left unconsumed.
                XMain.instance.ShowLoading();
                yield return consume;
                XMain.instance.DestroyLoading();
                // 收到消耗物品回應, 顯示最後訊息, 流程結束
                DebugLog(string.Format("Store Point : Sucess, Consume : {0}, message : {1}", consume.Purchase, consume.Message));
            }
            // 上分失敗+訊息
            else if (code == 2)
            {
                string error = ParseStorePointError(request.Response);
                yield return ShowMessage("{0}\n{1}", RentetiaUtility.GetSystemMsg(102014), error);
            }
            // 購買已經被領取過了
            else if (code == 3)
            {
                // A purchase the server reports as already claimed is consumed too, and then the
                // server's error text is still shown.
                InAppPurchase.ConsumeRequest consume = mInAppPurchase.RequestConsume(purchase);
                XMain.instance.ShowLoading();
                yield return consume;
                XMain.instance.DestroyLoading();
                DebugLog(string.Format("Store Point : failed, Consume : {0}, message : {1}", consume.Purchase, consume.Message));
                string error = ParseStorePointError(request.Response);
                yield return ShowMessage("{0}\n{1}", RentetiaUtility.GetSystemMsg(102014), error);
            }
            // 錯誤
            else
            {
                yield return ShowMessage("{0}\n{1}", RentetiaUtility.GetSystemMsg(102014), RentetiaUtility.GetSystemMsg(346));
            }
        }

        // ====================================================
        // private methods
        // ----------------------------------------------------

        bool CheckCondition (bool checkLevel = true)
        {
            // Returns false when the player name is empty or any dependency resolved in Awake is
            // null. The checkLevel argument does not affect the result.
            if (string.IsNullOrEmpty(Lobby.BasicInfo.playerName))
                return false;
            if (mAdProvider == null)
                return false;
            if (mInAppPurchase == null)
                return false;
            if (mInAppPurchase.Inventory == null)
                return false;
            if (mFirstPurchaseBonus == null)
                return false;
            return true;
        }

        /// <summary> Send [PTC_FirstPurchaseBonusAvailableToken] package </summary>
        CommandRequest RequestIsAvailable (OnePF.SkuDetails productDetails)
        {
            // Android and Windows editor body: three header bytes, then the SKU and then the
            // currency code. Each is encoded as UTF-16 and preceded by its byte count from
            // BitReverter.ToBytes.
            if (Application.platform == RuntimePlatform.Android
                || Application.platform == RuntimePlatform.WindowsEditor)
            {
                byte[] mainCmd = new byte[] { 0x02, 0x9C, 0x01 }; // 156, 1
                byte[] sku = Encoding.Unicode.GetBytes(productDetails.Sku);
                byte[] skuLen = BitReverter.ToBytes(sku.Length);
                byte[] cc = Encoding.Unicode.GetBytes(productDetails.CurrencyCode);
                byte[] ccLen = BitReverter.ToBytes(cc.Length);
                byte[] bytes = BitReverter.Concat(new byte[][] { mainCmd, skuLen, sku, ccLen, cc });
                return mRequestMonitor.SendRequest(0x9C, bytes, 10f); // 156
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer
                || Application.platform == RuntimePlatform.OSXEditor)
            {
                // Same layout as the Android branch. Only the third header byte differs.
                byte[] mainCmd = new byte[] { 0x02, 0x9C, 0x02 }; // 156, 2
                byte[] sku = Encoding.Unicode.GetBytes(productDetails.Sku);
                byte[] skuLen = BitReverter.ToBytes(sku.Length);
                byte[] cc = Encoding.Unicode.GetBytes(productDetails.CurrencyCode);
                byte[] ccLen = BitReverter.ToBytes(cc.Length);
                byte[] bytes = BitReverter.Concat(new byte[][] { mainCmd, skuLen, sku, ccLen, cc });
                return mRequestMonitor.SendRequest(0x9C, bytes, 10f); // 156
            }
            // Any other platform gets null.
            return null;
        }

        /// <summary> Parse [PTC_FirstPurchaseBonusAvailableToken] </summary>
        bool IsAvailablePurchase (CommandRequest request)
        {
            // A timed-out request counts as unavailable without its response being read.
            if (request.IsTimeout)
                return false;
            int code = ParseAvailableResult(request.Response);
            if (code == 1)
                return true;
            return false;
        }

        /// <summary> Parse [PTC_FirstPurchaseBonusAvailableToken] </summary>
        int ParseAvailableResult (byte[] data)
        {
            if (data == null)
                return -1;
            // The result is the fourth byte, so any reply shorter than four bytes gives -1.
            if (data.Length < 1 + 1 + 1 + 1)
                return -1;
            return data[1 + 1 + 1];
        }

        /// <summary> Parse [PTC_FirstPurchaseBonusAvailableToken] </summary>
        string ParseAvailableError (byte[] data)
        {
            if (data == null)
                return RentetiaUtility.GetSystemMsg(346);
            if (data.Length < 1 + 1 + 1 + 1 + 2)
                return RentetiaUtility.GetSystemMsg(346);
            // The error is a 16-bit byte length at offset 4, followed by that many UTF-16 bytes
            // from offset 6. For example, a length of 10 reads 5 characters. Replies shorter than
            // 6 bytes give the generic message.
            int length = BitReverter.ToInt16(data, 1 + 1 + 1 + 1);
            string error = TextTool.safeGetUTF16String(data, itemStart: 1 + 1 + 1 + 1 + 2, byteLength: length);
            return error;
        }

        /// <summary> 順便把 Game 的廣告 Page 也關掉 </summary>
        void TryCloseGameAdPage ()
        {
            if (mAdProvider == null)
                return;
            // Only the game page is closed here. The lobby page is left for ClearAll.
            InAppPurchaseGameAdPage game = mAdProvider.GetExistedPage<InAppPurchaseGameAdPage>();
            if (game != null)
                game.Close();
        }

        /// <summary> 建立轉輪 game </summary>
        RateWheelPage InitWheelGamePage ()
        {
            if (XMain.isDestroy)
                return null;
            if (XMain.instance.lobby == null)
                return null;
            if (XMain.instance.lobby.functionPanel == null)
                return null;
            // The wheel prefab is parented to the lobby function panel, and ClearAll destroys it
            // later through mWheelGamePage.
            GameObject wheelObj = NGUITools.AddChild(XMain.instance.lobby.functionPanel, wheelGamePrefab);
            return wheelObj.GetComponent<RateWheelPage>();
        }

        /// <summary>
        /// Send [PTC_FirstPurchaseBonusStorePointToken] Package
        /// </summary>
        /// <param name="purchased">已完成的 response</param>
        /// <param name="totalScore">首購直接贈送的銀幣量, 不包含轉輪結果</param>
        CommandRequest RequestStorePoint (OnePF.Purchase purchased, int totalScore, FirstPurchaseBonus.Type bonusType)
        {
            if (Application.platform == RuntimePlatform.Android
                || Application.platform == RuntimePlatform.WindowsEditor)
            {
                // Android body: header, one bonus-type byte, the score, then the original JSON as
                // UTF-8 and the Base64-decoded signature, each preceded by its length. A Signature
                // that is not valid Base64 makes Convert.FromBase64String throw.
                byte[] mainCmd = new byte[] { 0x02, 0x9B, 0x01 }; // 155, 1
                byte[] bt = GetBonusTypeByte(bonusType);
                byte[] val = BitReverter.GetBytes(totalScore);
                byte[] json = Encoding.UTF8.GetBytes(purchased.OriginalJson);
                byte[] jsonLen = BitReverter.ToBytes(json.Length);
                byte[] sign = Convert.FromBase64String(purchased.Signature);
                byte[] signLen = BitReverter.ToBytes(sign.Length);
                byte[] bytes = BitReverter.Concat(new byte[][] { mainCmd, bt, val, jsonLen, json, signLen, sign });
                return mRequestMonitor.SendRequest(0x9B, bytes, 10f); // 155
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer
                || Application.platform == RuntimePlatform.OSXEditor)
            {
                // iOS body: header, bonus-type byte, score, then a one-byte length and the UTF-16
                // order id, then the decoded receipt. The receipt has no length prefix, so it runs
                // to the end of the packet. The (byte) cast keeps only the low 8 bits of the
                // length.
                byte[] mainCmd = new byte[] { 0x02, 0x9B, 0x02 }; // 155, 2
                byte[] bt = GetBonusTypeByte(bonusType);
                byte[] val = BitReverter.GetBytes(totalScore);
                byte[] orderId = Encoding.Unicode.GetBytes(purchased.OrderId);
                byte[] orderIdLen = new byte[] { (byte)orderId.Length };
                byte[] receipt = Convert.FromBase64String(purchased.Receipt);
                byte[] bytes = BitReverter.Concat(new byte[][] { mainCmd, bt, val, orderIdLen, orderId, receipt });
                return mRequestMonitor.SendRequest(0x9B, bytes, 10f); // 155
            }
            return null;
        }

        /// <summary> 產生獎勵類型的 bytes </summary>
        byte[] GetBonusTypeByte (FirstPurchaseBonus.Type type)
        {
            // LobbyBonus and None map to the same byte. Only GameBonus gets a different one.
            if (type == FirstPurchaseBonus.Type.LobbyBonus)
                return new byte[] { 0x02 };
            else if (type == FirstPurchaseBonus.Type.GameBonus)
                return new byte[] { 0x03 };
            return new byte[] { 0x02 }; // 轉輪在遊戲才轉, 不會回到大廳轉
        }

        /// <summary> 短暫開啟轉輪 </summary>
        WaitSpinWheel SpinWheel (float bonusRatio, int gameWinScore, int finalScore)
        {
            // Null when no wheel page was created, and yielding null in a coroutine just waits one
            // frame.
            if (mWheelGamePage == null)
                return null;
            return new WaitSpinWheel(mWheelGamePage, bonusRatio, gameWinScore, finalScore);
        }

        /// <summary> 
        /// Parse [PTC_FirstPurchaseBonusStorePointToken] </summary>
        int ParseStorePointResult (byte[] data)
        {
            if (data == null)
                return -1;
            // The result is the third byte, so replies shorter than three bytes give -1.
            if (data.Length < 1 + 1 + 1)
                return -1;
            return data[1 + 1];
        }

        /// <summary> 
        /// Parse [PTC_FirstPurchaseBonusStorePointToken] </summary>
        string ParseStorePointError (byte[] data)
        {
            if (data == null)
                return RentetiaUtility.GetSystemMsg(346);
            // Everything after the three-byte head is read as UTF-16 text. For example, a 9-byte
            // reply gives 6 bytes, which is 3 characters. At least one byte past the head is
            // needed.
            int headCount = 1 + 1 + 1;
            if (data.Length < headCount + 1)
                return RentetiaUtility.GetSystemMsg(346);
            string error = TextTool.safeGetUTF16String(data, itemStart: headCount, byteLength: (data.Length - headCount));
            return error;
        }

        void ClearAll ()
        {
            // Each step is skipped when its target is missing, so ClearAll can run repeatedly.
            // This happens when a flow ends and again in OnDestroy.
            if (mAdProvider != null)
            {
                InAppPurchaseGameAdPage game = mAdProvider.GetExistedPage<InAppPurchaseGameAdPage>();
                if (game != null)
                {
                    game.OnActingEvent -= OnClickPurchase;
                    game.OnClosingEvent -= OnClosingAdPage;
                    game.Close();
                }
                InAppPurchaseLobbyAdPage lobby = mAdProvider.GetExistedPage<InAppPurchaseLobbyAdPage>();
                if (lobby != null)
                {
                    lobby.OnActingEvent -= OnClickPurchase;
                    lobby.OnClosingEvent -= OnClosingAdPage;
                    lobby.Close();
                }
            }
            if (mFirstPurchaseBonus != null)
                mFirstPurchaseBonus.Clear();
            if (mWheelGamePage != null)
            {
                Destroy(mWheelGamePage.gameObject);
                mWheelGamePage = null;
            }
        }

        public void ProcessPackage (byte[] data)
        {
            // Entry point for server packets. The shared monitor uses them to complete the
            // CommandRequest that a flow is waiting on.
            mRequestMonitor.ReceiveResponse(data);
        }

        WaitUIMsgBox ShowMessage (string message)
        {
            // Yielding the returned instruction holds the coroutine for as long as WaitUIMsgBox
            // keeps waiting.
            return new WaitUIMsgBox(message);
        }

        WaitUIMsgBox ShowMessage (string format, params object[] args)
        {
            string message = string.Format(format, args);
            return new WaitUIMsgBox(message);
        }

        void DebugLog (string message)
        {
            if (mDebugLog)
                Debug.Log(message);
        }

        /// <summary> 開啟轉輪觀賞, 點擊兌換後關閉 </summary>
        class WaitSpinWheel : CustomYieldInstruction
        {
            /// <summary>
            /// Set true in the constructor and set false only by the wheel's exchange button event,
            /// so the coroutine waits until the player presses exchange.
            /// </summary>
            bool mKeepWaiting;

            public WaitSpinWheel(RateWheelPage wheel, float ratio, int startValue, int finalValue)
            {
                mKeepWaiting = true;
                // Gives the wheel its ratio plus its start and final values before subscribing to
                // the exchange button.
                wheel.RcvCardData(ratio, startValue, finalValue);
                wheel.OnClickExchangeBtnEvent += OnFinished;
            }

            public override bool keepWaiting
            {
                get { return mKeepWaiting; }
            }

            void OnFinished(object sender)
            {
                mKeepWaiting = false;
            }
        }
    }
}
