/*
 * Runs in-app purchases for the iOS store and reports each purchase to the game server so it can
 * be credited. OpenPurchasePage first re-sends any saved old receipt and any owned purchases that
 * belong to the current player, one by one through RecheckPurchaseFlow. Otherwise it opens the
 * shop through OpenPurchaseFlow, which asks the server for a limit value and reloads the store
 * inventory when needed. Clicking an item runs PurchaseFlow: a server availability check, the
 * store purchase, then StorePoint, which sends order and receipt and consumes the purchase. Each
 * flow is a coroutine whose field stays non-null while it runs, so no flow of the same kind can
 * start twice.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Utility;

namespace Game02
{
    public class AppleStoreIAPManager : InAppPurchaseManager
    {
        /// <summary>
        /// Opens the purchase page as a child of this object's transform.
        /// </summary>
        [SerializeField]
        private Game02 gameRoot;

        /// <summary>
        /// Sends the server requests awaited in the flows, and is fed replies through
        /// ProcessPackage.
        /// </summary>
        private Public.CommandMonitor mCommandMonitor;
        private Coroutine mOpenFlow = null;
        private Coroutine mPurchaseFlow = null;
        private Coroutine mRecheckFlow = null;

        private AppleStorePurchasePage mPurchasePage = null;
        private Lobby.InAppPurchase mInAppPurchase = null;

        private bool mDebugLog = false;
        /// <summary>
        /// When true, the next open refreshes both the server limit value and the store inventory.
        /// It is set in Awake and again after each successful purchase.
        /// </summary>
        private bool mNeedCheckInventory = false;
        /// <summary>
        /// Limit value from the server's reply, passed to the page along with the SKUs.
        /// </summary>
        private int mPurchaseLimit = 0;

        private void Awake()
        {
            // Checks XMain.isDestroy before touching XMain.instance, so mInAppPurchase stays null
            // when XMain is gone. OpenPurchasePage then shows an error instead of opening.
            if (XMain.isDestroy == false)
            {
                mInAppPurchase = XMain.instance.GetComponentInChildren<Lobby.InAppPurchase>();
            }
            mCommandMonitor = new Public.CommandMonitor(1, 1);
            // Forces the first open to query the limit value and the inventory.
            mNeedCheckInventory = true;
        }

        public override void OpenPurchasePage()
        {
            // The guards run in order: no purchase component, store not supported, then no
            // inventory. Each shows system message 120015 and returns before any flow starts.
            if (mInAppPurchase == null)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(120015));
                return;
            }
            else if (mInAppPurchase.Supported == false)
            {
                UIMsgBox.Show( string.Format("{0}\n{1}",RentetiaUtility.GetSystemMsg(120015),mInAppPurchase.NotSupportedMessage));
                return;
            }
            else if (mInAppPurchase.Inventory == null)
            {
                UIMsgBox.Show( string.Format("{0}\n{1}" ,RentetiaUtility.GetSystemMsg(120015) ,mInAppPurchase.QueryInventoryFailedMessage) );
                return;
            }

            string oldReceipt = GetOldReceipt();
            List<OnePF.Purchase> purchasedProducts = GetSelfPurchase( mInAppPurchase.Inventory.GetAllPurchases()  );
            // Pending credit comes first: an old receipt or any owned purchase of this player
            // starts the recheck instead of the shop. While a recheck is already running, this
            // condition fails and the call falls through to the open branch.
            if( (string.IsNullOrEmpty( oldReceipt )  == false  || purchasedProducts.Count > 0) && mRecheckFlow == null )
            {
                mRecheckFlow = StartCoroutine( RecheckPurchaseFlow(purchasedProducts,oldReceipt) );
            }
            else if (mOpenFlow == null)
            {
                // The page is already showing, so no second open flow starts.
                if (mPurchasePage != null && mPurchasePage.gameObject.activeSelf)
                {
                    return;
                }

                mOpenFlow = StartCoroutine(OpenPurchaseFlow());
            }
        }

        private List<OnePF.Purchase> GetSelfPurchase(List<OnePF.Purchase> allPurchase)
        {
            List<OnePF.Purchase> selfPurchases = new List<OnePF.Purchase>();
            string playerName = Lobby.BasicInfo.playerName;

            // With no player name, nothing can be matched, so the list stays empty and no recheck
            // is triggered by owned purchases.
            if( string.IsNullOrEmpty(playerName) )
                return selfPurchases;

            for (int i = 0, icount = allPurchase.Count; i < icount; ++i)
            {
                OnePF.Purchase purchase = allPurchase[i];
                Lobby.Payload payload = Lobby.InAppPurchase.GetPayload(purchase);
                // A purchase with no payload or no name in its payload is kept as the player's
                // own. Otherwise the payload name must equal the current name exactly, compared
                // ordinally, so case counts.
                if (payload == null || string.IsNullOrEmpty(payload.PlayerName))
                {
                    selfPurchases.Add(purchase);
                }
                else if (playerName.Equals( payload.PlayerName, System.StringComparison.Ordinal ) )
                {
                    selfPurchases.Add(purchase);
                }
            }

            return selfPurchases;
        }

        private string GetOldReceipt()
        {
            string recieptKey = Utility.RentetiaUtility.GetReceiptKey();
            // Returns an empty string when there is no key or nothing is stored under it. The
            // caller treats empty as no old receipt.
            if (string.IsNullOrEmpty(recieptKey))
            {
                return string.Empty;
            }

            if (PlayerPrefs.HasKey(recieptKey) == false)
            {
                return string.Empty;
            }

            return RentetiaUtility.EscapeURLGetString(recieptKey);
        }


        public override void ClosePurchasePage()
        {
            if (mOpenFlow != null)
            {
                // Stops a pending open flow and clears its field, so OpenPurchasePage can start a
                // new one later.
                StopCoroutine(mOpenFlow);
                mOpenFlow = null;
            }

            if (mPurchasePage != null)
            {
                mPurchasePage.gameObject.SetActive(false);
                // Removes the handler that OpenPurchaseFlow adds each time the page is shown, so
                // subscriptions do not pile up across open and close cycles.
                mPurchasePage.OnClickPurchaseItem -= OnClickPurchaseItem;
            }
        }


        public override void ProcessPackage(byte[] data)
        {
            // Passes incoming reply bytes to the command monitor that sent the requests awaited in
            // the flows.
            mCommandMonitor.ReceiveResponse(data);
        }

        private IEnumerator OpenPurchaseFlow()
        {
            Public.WaitUIMsgBox limitPrompt = ShowPurchaseLimitPrompt();
            yield return limitPrompt;
            // Cancelling the OK/Cancel prompt ends the flow. Every exit below also clears
            // mOpenFlow so the shop can be opened again.
            if (limitPrompt.IsOk == false)
            {
                mOpenFlow = null;
                yield break;
            }

            string account = Lobby.BasicInfo.playerName;
            if (string.IsNullOrEmpty(account))
            {
                yield return ShowMessage( RentetiaUtility.GetSystemMsg(102011) );
                mOpenFlow = null;
                yield break;
            }

            // The server limit is fetched before the inventory. An error in the limit reply aborts
            // the flow without clearing mNeedCheckInventory, so the next open tries again.
            if (mNeedCheckInventory == true || mInAppPurchase.Inventory == null)
            {
                CommandRequest purchaseLimitRequest = RequestPurchaseLimit(account);
                XMain.instance.ShowLoading(null, 0, true);
                yield return purchaseLimitRequest;
                XMain.instance.DestroyLoading();

                string errorMessage = ParsePurchaseLimitError(purchaseLimitRequest.Response);
                if (string.IsNullOrEmpty(errorMessage) == false)
                {
                    yield return ShowMessage(errorMessage);
                    mOpenFlow = null;
                    yield break;
                }

                mPurchaseLimit = ParsePurchaseLimit(purchaseLimitRequest.Response);
                
                mNeedCheckInventory = false;
                XMain.instance.ShowLoading(null, 0, true);
                yield return mInAppPurchase.RequestInventory();
                XMain.instance.DestroyLoading();
            }


            if (mPurchasePage == null)
            {
                // Built once and afterwards only shown again, so the same page instance is reused.
                mPurchasePage = gameRoot.OpenPage<AppleStorePurchasePage>(purchasePagePrefab, gameRoot.transform);
            }
            else
            {
                mPurchasePage.gameObject.SetActive(true);
            }

            // The inventory can still be null after RequestInventory. In that case the page is
            // hidden again and a failure message naming the store is shown.
            if (mInAppPurchase.Inventory != null)
            {
                mPurchasePage.RefreshItems(mInAppPurchase.Inventory.GetAllAvailableSkus(),mPurchaseLimit);
                mPurchasePage.OnClickPurchaseItem += OnClickPurchaseItem;
            }
            else
            {
                mPurchasePage.gameObject.SetActive(false);
                string message = string.Format(RentetiaUtility.GetSystemMsg(120006),OnePF.OpenIAB_iOS.STORE);
                yield return ShowMessage( string.Format("{0}\n{1}",message, mInAppPurchase.QueryInventoryFailedMessage) );
            }

            mOpenFlow = null;
        }

        private Public.WaitUIMsgBox ShowPurchaseLimitPrompt()
        {
            return new Public.WaitUIMsgBox(RentetiaUtility.GetSystemMsg(102007), MsgBoxType.MsgBoxType_OkCancel);
        }

        private CommandRequest RequestPurchaseLimit(string account)
        {
            // Request body is this fixed header followed by the account name in UTF-8.
            byte[] cleader = new byte[] { 0x02, 0x9a, 0x02 };
            byte[] cdata = Encoding.UTF8.GetBytes(account);
            return mCommandMonitor.SendRequest(154, Public.ByteConvert.concat(cleader, cdata), 10f);
        }

        private int ParsePurchaseLimit(byte[] data)
        {
            if (data == null)
            {
                return 0;
            }

            // Needs at least five bytes, because the value is read from indexes 2 to 4. Null or
            // shorter data yields 0.
            if (data.Length < 5)
            {
                return 0;
            }

            return Public.ByteConvert.getInt(data[2], data[3], data[4]);
        }

        private string ParsePurchaseLimitError(byte[] data)
        {
            if (data == null)
            {
                return "Empty purchase limit data.";
            }

            // A value of 60 or more means no error and returns an empty string. Below that, a
            // reply of five bytes or fewer gives system message 102156, and a longer one gives its
            // UTF-16 text from offset 5. Short replies parse to 0, so they also fall into the
            // error branch.
            int limitValue = ParsePurchaseLimit(data);
            if (limitValue >= 60)
            {
                return string.Empty;
            }

            if (data.Length <= 5)
            {
                return RentetiaUtility.GetSystemMsg(102156);
            }


            string errorString = Public.TextTool.safeGetUTF16String(data, 5, data.Length - 5);

            return errorString;
        }

        private void OnClickPurchaseItem(OnePF.SkuDetails productDetails)
        {
            // Ignores clicks while a purchase is running, so only one purchase is in flight at a
            // time.
            if (mPurchaseFlow == null)
            {
                 mPurchaseFlow = StartCoroutine(PurchaseFlow(productDetails));
            }
        }

        private IEnumerator PurchaseFlow(OnePF.SkuDetails productDetail)
        {
            CommandRequest sucessrequest = RequestIsPurchaseAvailable(productDetail);
            XMain.instance.ShowLoading(null, 0, true);
            yield return sucessrequest;
            XMain.instance.DestroyLoading();

            // A timeout or any result byte other than 1 counts as unavailable. The message then
            // comes from ParseAvailableError via GetError.
            if( IsAvailablePurchase( sucessrequest )  == false )
            {
                string errorMessage = sucessrequest.GetError(ParseAvailableError);
                yield return ShowMessage(errorMessage);
                mPurchaseFlow = null;
                yield break;
            }


            string account = Lobby.BasicInfo.playerName;
            if (string.IsNullOrEmpty(account))
            {
                yield return ShowMessage(RentetiaUtility.GetSystemMsg(1043));
                mPurchaseFlow = null;
                yield break;
            }

            // The player name goes into the payload, and GetSelfPurchase later uses it to match
            // unfinished purchases to this player.
            Lobby.Payload payload = new Lobby.Payload();
            payload.PlayerName = Lobby.BasicInfo.playerName;
            var request = mInAppPurchase.RequestPurchase(productDetail.Sku, payload.ConvertToString());
            XMain.instance.ShowLoading(null, 0, true);
            yield return request;
            XMain.instance.DestroyLoading();

            if( request.Purchase == null )
            {
                string message = null;
                // A store message containing lowercase "cancel" gets the cancellation text. Any
                // other failure shows message 102014 with the store's message attached. The check
                // is case-sensitive.
                if (request.Message.Contains("cancel"))
                {
                    message = RentetiaUtility.GetSystemMsg(120014);
                }
                else
                {
                    message = string.Format("{0}\n{1}",RentetiaUtility.GetSystemMsg(102014),request.Message);
                }

                yield return ShowMessage(message);
                mPurchaseFlow = null;
                yield break;
            }

            // Set before crediting, so the next open re-queries the limit and the inventory
            // whatever StorePoint's outcome.
            mNeedCheckInventory = true;
            yield return StorePoint(request.Purchase , string.Empty);
            ClosePurchasePage();
            mPurchaseFlow = null;
        }

        private CommandRequest RequestIsPurchaseAvailable(OnePF.SkuDetails productDetails)
        {
            byte[] cleader = new byte[] { 0x02, 0x9c, 0x02 };
            // SKU and currency code are encoded as UTF-16 little-endian, and each is preceded by
            // its byte length. For example, SKU "gem01" has 5 characters and gives 10 bytes.
            byte[] productIdData = Encoding.Unicode.GetBytes(productDetails.Sku);
            byte[] productIdLength = Public.ByteConvert.getBytes(productIdData.Length);
            byte[] currencyData = Encoding.Unicode.GetBytes(productDetails.CurrencyCode);
            byte[] currencyLength = Public.ByteConvert.getBytes(currencyData.Length);
            byte[] sendBytes = Public.ByteConvert.concat(cleader, productIdLength, productIdData, currencyLength, currencyData);
            return mCommandMonitor.SendRequest(156,sendBytes, 10f);
        }

        private bool IsAvailablePurchase(CommandRequest request)
        {
            if( request.IsTimeout )
            {
                return false;
            }

            int result = ParseAvailableResult(request.Response);
            if( result == 1 )
            {
                return true;
            }
            return false;
        }

        private int ParseAvailableResult(byte[] data)
        {
            if( data == null)
            {
                return -1;
            }

            if (data.Length < 4)
            {
                return -1;
            }

            // The result is the byte at index 3. Null or replies shorter than 4 bytes give -1,
            // which IsAvailablePurchase treats as unavailable.
            return data[3];
        }

        private string ParseAvailableError(byte[] data)
        {
            if (data == null)
            {
                return RentetiaUtility.GetSystemMsg(346);
            }

            if (data.Length < 6)
            {
                return RentetiaUtility.GetSystemMsg(346);
            }

            // An Int16 at offset 4 gives the length of the error text, and the text itself starts
            // at offset 6.
            int stringLength = Public.ByteConvert.readInt16(data, 4);
            string errorMessage = Public.TextTool.safeGetUTF16String(data, 6, stringLength);
            return errorMessage;
        }

        private IEnumerator StorePoint(OnePF.Purchase pruchase,string oldReceipt)
        {
            byte[] sendData = ConvertToStorePointBytes(pruchase , oldReceipt );
            // Null means the order and receipt could not be encoded. A message is shown, the page
            // is closed, and nothing is sent.
            if (sendData == null)
            {
                yield return ShowMessage(RentetiaUtility.GetSystemMsg(102011));
                ClosePurchasePage();
                yield break;
            }


            CommandRequest storepointRequest = mCommandMonitor.SendRequest(53, sendData, 10f);
            XMain.instance.ShowLoading(null, 0, true);
            yield return storepointRequest;
            XMain.instance.DestroyLoading();

            int result = ParseStorePointResult( storepointRequest.Response );
            // Reply byte 2 picks the outcome. Result 0 consumes the purchase. Result 1 also
            // consumes it and shows the server's text with message 352. Result 2 shows the error
            // and does not consume. Anything else, including -1 for a short or missing reply,
            // shows message 102008.
            if (result == 0)
            {
                Lobby.InAppPurchase.ConsumeRequest consumeRequest = mInAppPurchase.RequestConsume(pruchase);
                XMain.instance.ShowLoading(null, 0, true);
                yield return consumeRequest;
                XMain.instance.DestroyLoading();

                DebugLog("Store Point : Sucess, Consume : {0}, message : {1}",consumeRequest.Purchase,consumeRequest.Message);
            }
            else if (result == 1)
            {
                Lobby.InAppPurchase.ConsumeRequest consumeRequest = mInAppPurchase.RequestConsume(pruchase);
                XMain.instance.ShowLoading(null, 0, true);
                yield return consumeRequest;
                XMain.instance.DestroyLoading();

                string repeatMessage = ParseStorePointError(storepointRequest.Response);
                yield return ShowMessage("{0}\n{1}", RentetiaUtility.GetSystemMsg(352), repeatMessage);

                DebugLog("Store Point : Repeat, Consume : {0}, message : {1}", consumeRequest.Purchase , consumeRequest.Message);
            }
            else if (result == 2)
            {
                string errorMessage = ParseStorePointError(storepointRequest.Response);
                
                // Server text containing "fail" is replaced by system message 12397.
                if(errorMessage.Contains("fail"))
                    errorMessage = RentetiaUtility.GetSystemMsg( 12397 );
                
                yield return ShowMessage("{0}\n{1}", RentetiaUtility.GetSystemMsg(102014), errorMessage );
            }
            else
            {
                yield return ShowMessage(RentetiaUtility.GetSystemMsg(102008));
            }
        }

        private byte[] ConvertToStorePointBytes(OnePF.Purchase purchase,string oldRecipt)
        {
            byte[] sendBytes = null;
            try
            {
                byte[] cleader = new byte[] { 0x02, 0x35 };
                byte[] orderData = null; 
                byte[] orderSize = null;
                byte[] receiptData = null;
                // A live purchase supplies its order id and base64 receipt directly. Otherwise the
                // old receipt string is split on '#': part 0 is the order id and part 1 is the
                // base64 receipt.
                if (purchase != null)
                {

                    orderData = Encoding.Unicode.GetBytes(purchase.OrderId);
                    // The order id length goes into a single byte ahead of the UTF-16 order id.
                    // The decoded receipt bytes follow with no length prefix.
                    orderSize = new byte[]{ (byte)orderData.Length  };
                    receiptData = System.Convert.FromBase64String(purchase.Receipt);
                }
                else
                {
                    string[] datas = oldRecipt.Split(new char[] { '#' });
                    orderData = Encoding.Unicode.GetBytes(datas[0]);
                    orderSize = new byte[] { (byte)orderData.Length };
                    receiptData = System.Convert.FromBase64String(datas[1]);
                }

                sendBytes = Public.ByteConvert.concat(cleader, orderSize,orderData, receiptData);
            }
            catch
            {
                sendBytes = null;
            }

            return sendBytes;
        }

        private int ParseStorePointResult(byte[] data)
        {
            if (data == null)
            {
                return -1;
            }

            if (data.Length < 3)
            {
                return -1;
            }

            return data[2];
        }

        private string ParseStorePointError(byte[] data)
        {
            if (data == null)
            {
                return "Unknow error";
            }

            if (data.Length == 0)
            {
                return "Unknow error";
            }

            // Error text is read as UTF-16 starting at offset 3, after the result byte.
            return Public.TextTool.safeGetUTF16String(data, 3, data.Length - 3);
        }

        private IEnumerator RecheckPurchaseFlow(List<OnePF.Purchase> purchasedProducts, string oldRecipt)
        {
            if ( string.IsNullOrEmpty(oldRecipt) == false )
            {
                // The system message is used as a format string, with the remaining count as its
                // argument. The count covers the old receipt plus each purchase. With an old
                // receipt and 2 purchases, the messages show 3, 2, then 1.
                yield return ShowMessage( RentetiaUtility.GetSystemMsg(120005) , purchasedProducts.Count + 1 );
                yield return StorePoint(null,oldRecipt);
            }


            // Purchases are credited one after another, each after its own message box, because
            // every StorePoint is awaited before the next starts.
            for (int i = 0, icount = purchasedProducts.Count; i < icount; ++i)
            {
                yield return ShowMessage(RentetiaUtility.GetSystemMsg(120005), purchasedProducts.Count - i );
                yield return StorePoint( purchasedProducts[i] , string.Empty);
            }

            mRecheckFlow = null;
        }

        /// <summary>
        /// Returned objects are yielded by the flows, which then wait until the box is closed.
        /// </summary>
        private Public.WaitUIMsgBox ShowMessage(string message)
        {
            return new Public.WaitUIMsgBox(message);
        }

        /// <summary>
        /// The message is built with string.Format, so any braces in it must be valid format items.
        /// </summary>
        private Public.WaitUIMsgBox ShowMessage(string format, params object[] args)
        {
            string message = string.Format(format,args);
            return new Public.WaitUIMsgBox( message );
        }

        private void DebugLog(string message)
        {
            if (mDebugLog)
            {
                Debug.Log(message);
            }
        }

        /// <summary>
        /// Formats only when logging is on, so the string is not built otherwise.
        /// </summary>
        private void DebugLog(string format ,params object[] args)
        {
            if (mDebugLog)
            {
                string message = string.Format(format,args);
                Debug.Log(message);
            }
        }
    }
}
