/*
 * Runs the in-game purchase flow on Google Play: it gates opening the purchase page behind the
 * purchase service's state, binds a Google account with the game server, and checks the purchase
 * limit. It then buys an item, reports the receipt to the server and consumes the purchase.
 * Coroutines chain each step, waiting on CommandRequest objects sent through one CommandMonitor
 * and on message boxes. Server replies arrive through ProcessPackage. The handles mOpenFlow,
 * mPurchaseFlow and mRecheckFlow stop a second copy of a flow from starting. Each one must be set
 * back to null on every exit path, or that flow can never run again. Purchases still in the
 * inventory that carry this player's name in their payload are resent to the server before the
 * page opens.
 */
namespace Game02
{
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;
    using A;
    using Lobby;
    using OnePF;
    using Public;
    using System;

	public class GooglePlayIAPManager : InAppPurchaseManager
	{
		/// <summary>
		/// A yield instruction that keeps a coroutine waiting until OnResult supplies an account
		/// name. A null or empty name is later treated as the player backing out.
		/// </summary>
		private sealed class GoogleAccountSelectRequest
			: CustomYieldInstruction, Obravo.UtilityLib.Permission.IRequestAccountListener
		{
			public GoogleAccountSelectRequest()
			{
                mAccountName = null;
				mIsFinished = false;

                // In the Unity editor there is no device account picker, so the request finishes
                // at once with the player name. The coroutine that yields it then resumes without
                // waiting.
                if (Application.platform == RuntimePlatform.WindowsEditor
                    || Application.platform == RuntimePlatform.OSXEditor)
                {
                    OnResult(BasicInfo.playerName);
                }
                else
                {
				    Obravo.UtilityLib.Permission.PermissionUtils.RequestAccount("com.google", this);
                }
			}

			public string Account { get { return mAccountName; } }
			/// <summary>
			/// Unity polls this each frame and resumes the coroutine once it turns false, which
			/// happens only inside OnResult.
			/// </summary>
			public override bool keepWaiting { get { return !mIsFinished; } }

			public void OnResult(string accountName)
			{
				mAccountName = accountName;
				mIsFinished = true;
			}

			private string mAccountName;
			private bool mIsFinished;
		}

		[SerializeField]
		private Game02 gameRoot;

		/// <summary>
		/// Every server request in this class goes through this monitor, and ProcessPackage feeds
		/// it the replies.
		/// </summary>
		private Public.CommandMonitor mCommandMonitor;

		private Coroutine mOpenFlow;
		private Coroutine mPurchaseFlow;
		private Coroutine mRecheckFlow;

		private GooglePlayPurchasePage mPurchasePage;

		private InAppPurchase mInAppPurchase;
		/// <summary>
		/// Caches the account the server reports as bound, so later page opens skip the server
		/// query and the binding prompts.
		/// </summary>
		private string mBoundGoogleAccount;
		private bool mDebugLog = false;
		/// <summary>
		/// While true, the next OpenPurchaseFlow fetches the purchase limit and requeries the
		/// inventory. It is set after each successful purchase.
		/// </summary>
		private bool mNeedCheckInventory;
		/// <summary>
		/// The limit value from the server, handed to the purchase page when its items are
		/// refreshed.
		/// </summary>
		private int mPurchaseLimit;

		// Unity

		private void Awake()
		{
			// The InAppPurchase component is looked up only while XMain still exists. Otherwise it
			// stays null, and OpenPurchasePage then shows the unavailable message.
			if (!XMain.isDestroy)
			{
				mInAppPurchase = XMain.instance.GetComponentInChildren<InAppPurchase>();
			}
			mCommandMonitor = new Public.CommandMonitor(1, 1);
			// Starts true so the first page open always loads the limit and the inventory.
			mNeedCheckInventory = true;
		}

		public override void OpenPurchasePage()
		{
			// Checks run in a fixed order: a missing component, then an unsupported store, then a
			// failed inventory query. Each one shows a message box and returns without starting
			// any flow.
			if (mInAppPurchase == null)
			{
				var message = string.Format("{0}", Utility.RentetiaUtility.GetSystemMsg(102012));   // 購買無法使用。
				UIMsgBox.Show(
					message,
					null,
					null,
					MsgBoxType.MsgBoxType_Ok,
					0);
				return;
			}
			else if (!mInAppPurchase.Supported)
			{
				// 購買無法使用。
				var message = string.Format("{0}\n{1}",
					Utility.RentetiaUtility.GetSystemMsg(102012),
					mInAppPurchase.NotSupportedMessage);
				UIMsgBox.Show(
					message,
					null,
					null,
					MsgBoxType.MsgBoxType_Ok,
					0);

				return;
			}
			else if (mInAppPurchase.Inventory == null)
			{
				// 購買無法使用。
				var message = string.Format("{0}\n{1}",
					Utility.RentetiaUtility.GetSystemMsg(102012),
					mInAppPurchase.QueryInventoryFailedMessage);
				UIMsgBox.Show(
					message,
					null,
					null,
					MsgBoxType.MsgBoxType_Ok,
					0);

				return;
			}

            // Purchases that still sit in the inventory and belong to this player take priority.
            // They are sent to the server in a recheck instead of opening the page.
            List<Purchase> selfPurchase = GetSelfPurchase(mInAppPurchase.Inventory.GetAllPurchases());
            if (selfPurchase.Count > 0 && mRecheckFlow == null)
            {
                mRecheckFlow = StartCoroutine(RecheckPurchaseFlow(selfPurchase));
            }
			else if (mOpenFlow == null)
			{
				mOpenFlow = StartCoroutine(OpenPurchaseFlow());
			}
		}

        /// <summary>
        /// Filters purchases to those whose payload PlayerName matches the current player,
        /// returning a new list.
        /// </summary>
        private List<Purchase> GetSelfPurchase(List<Purchase> allPurchase)
        {
            List<Purchase> filter = new List<Purchase>();

            string playerName = BasicInfo.playerName;
            // Without a player name nothing can match, so no recheck is triggered.
            if (string.IsNullOrEmpty(playerName))
            {
                return filter;
            }

            int j = 0;
            for (int count = allPurchase.Count; j < count; j++)
            {
                Purchase purchase = allPurchase[j];
                Payload payload = InAppPurchase.GetPayload(purchase);
                // The comparison is ordinal, so it is exact and case-sensitive. "Tom" does not
                // match "tom".
                if (playerName.Equals(payload.PlayerName, StringComparison.Ordinal))
                    filter.Add(purchase);

                // Logged for every purchase, matched or not, and only when mDebugLog is on.
                DebugLog("Product : {0}, OrderID : {1}, Payload : {2}", purchase.Sku, purchase.OrderId, purchase.DeveloperPayload);
            }

            return filter;
        }

		public override void ClosePurchasePage()
		{
			if (mOpenFlow != null)
			{
				StopCoroutine(mOpenFlow);
				mOpenFlow = null;
			}

			if (mPurchasePage != null)
			{
				mPurchasePage.gameObject.SetActive(false);
				// Removes the handler that OpenPurchaseFlow adds each time the page is shown with
				// items. Pairing the two keeps clicks from starting the handler more than once.
				mPurchasePage.OnClickPurchaseItem -= OnClickPurchaseItem;
			}
		}

		public override void ProcessPackage(byte[] data)
		{
			// Raw server data for this feature goes to the command monitor that sent the pending
			// requests.
			mCommandMonitor.ReceiveResponse(data);
		}



		// Private Function

		private IEnumerator OpenPurchaseFlow()
		{
            // Asks the server for the bound account only when none is cached, behind a loading
            // overlay.
            if(string.IsNullOrEmpty(mBoundGoogleAccount))
            {
                var request = RequestBoundGoogleAccount();
                XMain.instance.ShowLoading(null, 0, true);
                yield return request;
                XMain.instance.DestroyLoading();

                mBoundGoogleAccount = ParseGoogleAccount(request.Response);
            }

            // Still no account means the binding path is used. The prompt, account picker, server
            // bind and result prompt run in that order. Any refusal or failure clears mOpenFlow
            // and ends the flow.
            if(string.IsNullOrEmpty(mBoundGoogleAccount))
            {
                var bindingPropmtRequest = ShowBindingAccountPrompt();
                yield return bindingPropmtRequest;
                if(!bindingPropmtRequest.IsOk)
                {
                    mOpenFlow = null;
                    yield break;
                }
                // Yielding the instruction suspends the flow until the picker reports an account.
                var accountSelect = new GoogleAccountSelectRequest();
                yield return accountSelect;
                if(string.IsNullOrEmpty(accountSelect.Account))
                {
                    mOpenFlow = null;
                    yield break;
                }
                var request = RequestBidingAccount(accountSelect.Account);
                XMain.instance.ShowLoading(null, 0, true);
                yield return request;
                XMain.instance.DestroyLoading();

                // Only a confirmed bind caches the account. On failure the cache stays empty, so
                // the next open goes through binding again.
                bool isBidingSuccess = ParseBindingGoogleAccountResult(request.Response);
                if(!isBidingSuccess)
                {
                    var failedPrompt = ShowFailedBindingPrompt();
                    mOpenFlow = null;
                    yield break;
                }
                mBoundGoogleAccount = accountSelect.Account;

                var successPrompt = ShowSuccessBindingPrompt();
                yield return successPrompt;
            }
            else
            {
                // An already bound account gets a reminder of which account to pay with, then an
                // OK/Cancel limit prompt. Cancel aborts. The fresh-binding path skips both.
                var purchaseAccountPrompt = ShowPurcahseAccountPrompt(mBoundGoogleAccount);
                yield return purchaseAccountPrompt;

                // 購買前先確認是否還有額度允許購買
                var purchaseLimitPrompt = ShowPurchaseLimitPrompt();
                yield return purchaseLimitPrompt;
                if(!purchaseLimitPrompt.IsOk)
                {
                    mOpenFlow = null;
                    yield break;
                }
            }

            // The limit is fetched before the inventory. A limit error shows the message and
            // aborts without touching the inventory.
            if(mNeedCheckInventory || mInAppPurchase.Inventory == null)
            {
                var request = RequestPurchaseLimit(mBoundGoogleAccount);
                XMain.instance.ShowLoading(null, 0, true);
                yield return request;
                XMain.instance.DestroyLoading();

                string errorMessage = ParsePurchaseLimitError(request.Response);
                if(!string.IsNullOrEmpty(errorMessage))
                {
                    yield return ShowMessage(errorMessage);
                    mOpenFlow = null;
                    yield break;
                }
                mPurchaseLimit = ParsePurchaseLimit(request.Response);
                // The flag is cleared before the inventory request, so a failed inventory query is
                // still caught by the Inventory null check here next time.
                mNeedCheckInventory = false;
                XMain.instance.ShowLoading(null, 0, true);
                yield return mInAppPurchase.RequestInventory();
                XMain.instance.DestroyLoading();
            }

			// The page is created once and reused afterwards by toggling it active.
			if(mPurchasePage == null)
			{
				mPurchasePage = gameRoot.OpenPage<GooglePlayPurchasePage>(purchasePagePrefab, gameRoot.transform);
			}
			else
			{
				mPurchasePage.gameObject.SetActive(true);
			}
			if (mInAppPurchase.Inventory != null)
			{
				mPurchasePage.RefreshItems(mInAppPurchase.Inventory.GetAllAvailableSkus(), mPurchaseLimit);
				// The click handler is attached only when items were shown. If the inventory is
				// missing, the page is hidden again and a message is shown instead.
				mPurchasePage.OnClickPurchaseItem += OnClickPurchaseItem;
			}
			else
			{
                mPurchasePage.gameObject.SetActive(false);
                var prompt = ShowMessage("{0}\n{1}",
                    Utility.RentetiaUtility.GetSystemMsg(102013),
                    mInAppPurchase.QueryInventoryFailedMessage);
                yield return prompt;
			}

			// Clearing the handle lets a later OpenPurchasePage start a new flow.
			mOpenFlow = null;
		}

        private CommandRequest RequestBoundGoogleAccount()
        {
            byte[] data = new byte[] { 2, 153, 200 };
            
            return mCommandMonitor.SendRequest(153, data, 10f);
        }

        private string ParseGoogleAccount(byte[] data)
        {
            // A reply counts only when its third byte is 200. Then a 16-bit length is read at
            // offset 3, and that many bytes of UTF-16 text from offset 5 form the account name.
            // Anything else gives an empty string, which sends OpenPurchaseFlow into binding.
            if(data == null || data[2] != 200)
            {
                return string.Empty;
            }

            int length = ByteConverter.ReadUInt16(data, 3);
            string account = TextTool.safeGetUTF16String(data, 5, length);
            return account;
        }

        private WaitUIMsgBox ShowBindingAccountPrompt()
        {
            string message = "為保障玩家權益 ,\n購點需綁定Google帳號 ,\n請選擇欲用於內購的帳號"
                + "##立即綁定##取消####noShowAgain";
            return new WaitUIMsgBox(message, MsgBoxType.MsgBoxType_Custom);
        }

        /// <summary>
        /// Builds the bind request as a 3-byte head, then the UTF-8 byte count from GetUInt16Bytes,
        /// then the UTF-8 account bytes. For "ab" the prefix encodes 2.
        /// </summary>
        private CommandRequest RequestBidingAccount(string account)
        {
            byte[] head = new byte[] { 2, 153, 2 };
            byte[] stringArray = System.Text.Encoding.UTF8.GetBytes(account);
            byte[] lengthByte = ByteConverter.GetUInt16Bytes(stringArray.Length);

            byte[] data = ByteConverter.CombineArray(new byte[][] {head, lengthByte, stringArray});

            return mCommandMonitor.SendRequest(153, data, 10f);
        }

        private bool ParseBindingGoogleAccountResult(byte[] data)
        {
            // Success needs the third byte to be 2 and the result byte at index 3 to be 1.
            // Everything else, including a null timeout reply, counts as failure.
            if(data == null || data[2] != 2)
            {
                return false;
            }

            int resultCode = data[3];
            if(resultCode == 1)
            {
                return true;
            }

            return false;
        }

        private WaitUIMsgBox ShowFailedBindingPrompt()
        {
            string message = "綁定失敗！\n請稍候再試 , 或洽客服專線\n(00)5550 - 0100";
            return new WaitUIMsgBox(message);
        }

        private WaitUIMsgBox ShowSuccessBindingPrompt()
        {
            string message = "綁定成功！\n往後請使用此Google帳號購點 ,\n詳情請見官網公告";
            return new WaitUIMsgBox(message);
        }

        private WaitUIMsgBox ShowPurcahseAccountPrompt(string account)
        {
            string message = "請使用綁定的Google帳號購點:\n"
				+ account + "\n如付款頁面非上述帳號切勿購買 ,\n請將其他Google帳號登出再試";
            return new WaitUIMsgBox(message);
        }

        private WaitUIMsgBox ShowPurchaseLimitPrompt()
        {
            string message = Utility.RentetiaUtility.GetSystemMsg(102007);
            return new WaitUIMsgBox(message, MsgBoxType.MsgBoxType_OkCancel);
        }

        private CommandRequest RequestPurchaseLimit(string account)
        {
            // Unlike the bind request, the account's UTF-8 bytes follow the head with no length
            // prefix, so they run to the end of the packet.
            byte[] head = new byte[] { 2, 154, 1 };
            byte[] stringArray = System.Text.Encoding.UTF8.GetBytes(account);

            byte[] data = ByteConverter.CombineArray(new byte[][] {head, stringArray});

            return mCommandMonitor.SendRequest(154, data, 10f);
        }

        private int ParsePurchaseLimit(byte[] data)
        {
            if (data == null)
                return 0;

            if (data.Length < 5)
                return 0;

            // Combines bytes 2 through 4 of the reply. A null reply or one shorter than 5 bytes
            // gives 0.
            return ByteConverter.ToInt32(data[2],
                                         data[3],
                                         data[4]);
        }

        private string ParsePurchaseLimitError(byte[] data)
        {
            if (data == null)
                return "Empty purchase limit data.";

            int limit = ParsePurchaseLimit(data);
            // A limit of 50 or more means no error. Below that, a reply of 5 bytes or fewer gives
            // a system message, and a longer one supplies its own UTF-16 text from offset 5. For
            // example, a 5-byte reply with limit 0 yields the system message.
            if (limit >= 50)
            {
                return string.Empty;
            }

            if (data.Length <= 5)
            {
                return Utility.RentetiaUtility.GetSystemMsg(102156);
            }

            return Public.TextTool.safeGetUTF16String(
                data,
                5,
                data.Length - 5);
        }

        private void OnClickPurchaseItem(OnePF.SkuDetails productDetails)
		{
			// Ignores clicks while a purchase is already in progress.
			if (mPurchaseFlow == null)
			{
				mPurchaseFlow = StartCoroutine(PurchaseFlow(productDetails));
			}
		}

		private IEnumerator PurchaseFlow(OnePF.SkuDetails productDetail)
		{
            // The server first checks whether this product and currency may be bought. A timeout
            // or result other than 1 shows the server's error text and aborts before the store is
            // opened.
            var availableRequest = RequestIsAvailable(productDetail);
            XMain.instance.ShowLoading(null, 0, true);
            yield return availableRequest;
            XMain.instance.DestroyLoading();

            bool available = IsAvailablePurchase(availableRequest);
            if(!available)
            {
                yield return ShowMessage(availableRequest.GetError(ParseAvailableError));
                mPurchaseFlow = null;
                yield break;
            }


			// The player name is checked again here because it is embedded in the payload that
			// GetSelfPurchase later matches against.
			string playerName = BasicInfo.playerName;
			if (string.IsNullOrEmpty(playerName))
			{
				yield return ShowMessage(Utility.RentetiaUtility.GetSystemMsg(1043));
				mPurchaseFlow = null;
				yield break;
			}

			// The payload, holding the player name and bound account, is attached to the store
			// purchase as a string. This lets unfinished purchases be traced back to this player
			// later.
			var purchasePayload = new Payload();
			purchasePayload.PlayerName = BasicInfo.playerName;
            purchasePayload.GoogleAccount = mBoundGoogleAccount;
			
			InAppPurchase.PurchaseRequest purchaseRequest = mInAppPurchase.RequestPurchase(productDetail.Sku, purchasePayload.ConvertToString());
			XMain.instance.ShowLoading(null, 0, true);
			yield return purchaseRequest;
			XMain.instance.DestroyLoading();
			if (purchaseRequest.Purchase == null)
			{
				string error = null;
				// A store message containing "cancel" gets its own message and is reported through
				// the tracking call. Any other failure shows a generic error together with the
				// store's message.
				if (purchaseRequest.Message.Contains("cancel"))
				{
					error = Utility.RentetiaUtility.GetSystemMsg(120014);        // 您尚未完成此次的购买程序
					RentetiaAppsFlyerConter.Instance.sendTheIntentionToBuyButNotRecorded(purchaseRequest.Message);
				}
				else
				{
					error = string.Format("{0}\n{1}",
						Utility.RentetiaUtility.GetSystemMsg(102014),
						purchaseRequest.Message);
				}
				yield return ShowMessage(error);
				mPurchaseFlow = null;
				yield break;
			}

			// Set before storing points, so the next page open refreshes the limit and inventory
			// whatever the store result is.
			mNeedCheckInventory = true;
            yield return StorePoint(purchaseRequest.Purchase);

			// The page closes once StorePoint returns, whether or not the server accepted the
			// points.
			ClosePurchasePage();

			mPurchaseFlow = null;
		}

        private CommandRequest RequestIsAvailable(SkuDetails productDetail)
        {
            // The product id and currency code are each sent as UTF-16 bytes (Encoding.Unicode)
            // after a byte-count prefix. For "abc" the prefix encodes 6.
            byte[] head = new byte[] { 2, 156, 1 };

            byte[] productIdUnicodeByte = System.Text.Encoding.Unicode.GetBytes(productDetail.Sku);
            byte[] productIdUnicodeByteLength = ByteConverter.GetUInt16Bytes(productIdUnicodeByte.Length);

            byte[] currencyCodeUnicodeByte = System.Text.Encoding.Unicode.GetBytes(productDetail.CurrencyCode);
            byte[] currencyCodeUnicodeByteLength = ByteConverter.GetUInt16Bytes(currencyCodeUnicodeByte.Length);

            byte[] data = ByteConverter.CombineArray(new byte[][] {
                head,
                productIdUnicodeByteLength, productIdUnicodeByte,
                currencyCodeUnicodeByteLength, currencyCodeUnicodeByte
            });

            return mCommandMonitor.SendRequest(156, data, 10f);
        }

        private bool IsAvailablePurchase(CommandRequest request)
        {
            // A timed-out request is unavailable without parsing. Otherwise the result byte must
            // equal 1.
            if(request.IsTimeout)
            {
                return false;
            }

            int ret = ParseAvailableResult(request.Response);
            if(ret == 1)
            {
                return true;
            }

            return false;
        }

        private int ParseAvailableResult(byte[] data)
        {
            if(data == null)
            {
                return -1;
            }

            if(data.Length < 4)
            {
                return -1;
            }

            // The result is the byte at index 3, and -1 stands for a missing or short reply.
            return data[3];
        }

        private string ParseAvailableError(byte[] data)
        {
            if(data == null)
            {
                return Utility.RentetiaUtility.GetSystemMsg(346);
            }

            if(data.Length < 6)
            {
                return Utility.RentetiaUtility.GetSystemMsg(346);
            }

            // The error text length is a 16-bit value at offset 4, with UTF-16 text starting at
            // offset 6.
            int length = ByteConverter.ReadUInt16(data, 4);
            string message = Public.TextTool.safeGetUTF16String(
                data,
                6,
                length);

            return message;
        }

		private IEnumerator StorePoint(Purchase pruchase)
		{
			// A purchase that cannot be encoded is never sent. The message is shown and the page
			// is closed.
			byte[] data = ConvertToStorePointBytes(pruchase);
			if (data == null)
			{
                yield return ShowMessage(Utility.RentetiaUtility.GetSystemMsg(102011));
                ClosePurchasePage();
				yield break;
			}

			var request = mCommandMonitor.SendRequest(52, data, 10f);
			XMain.instance.ShowLoading(null, 0, true);
			yield return request;
			XMain.instance.DestroyLoading();

            int ret = ParseStorePointResult(request.Response);
            // Only results 1 and 2 consume the purchase. For 3, 4 and any other value it stays in
            // the inventory, so GetSelfPurchase finds it on a later open and it is retried through
            // RecheckPurchaseFlow.
            if(ret == 1)
            {
                var consumeRequest = mInAppPurchase.RequestConsume(pruchase);
				XMain.instance.ShowLoading(null, 0, true);
                yield return consumeRequest;
                XMain.instance.DestroyLoading();
                DebugLog("Store Point : Sucess, Consume : {0}, message : {1}", consumeRequest.Purchase, consumeRequest.Message);
            }
            else if(ret == 2)
            {
                // Result 2 also consumes the purchase but additionally shows a message to the
                // player.
                var consumeRequest = mInAppPurchase.RequestConsume(pruchase);
				XMain.instance.ShowLoading(null, 0, true);
                yield return consumeRequest;
                XMain.instance.DestroyLoading();
                yield return ShowMessage(Utility.RentetiaUtility.GetSystemMsg(352));
                DebugLog("Store Point : Repeat, Consume : {0}, message : {1}", consumeRequest.Purchase, consumeRequest.Message);
            }
            else if(ret == 3)
            {
                yield return ShowMessage(Utility.RentetiaUtility.GetSystemMsg(102011));
            }
            else if(ret == 4)
            {
                string error = ParseStorePointError(request.Response);
                yield return ShowMessage("{0}\n{1}", Utility.RentetiaUtility.GetSystemMsg(102014), error);
            }
            else
            {
                yield return ShowMessage(Utility.RentetiaUtility.GetSystemMsg(102008));
            }
		}

        private byte[] ConvertToStorePointBytes(Purchase purchase)
        {
            // The packet is a 2-byte head, then the receipt JSON as UTF-8, then the Base64-decoded
            // signature as raw bytes, each with a length prefix.
            byte[] data = null;
            try
            {
                byte[] head = new byte[] { 2, 52 };

                byte[] jsonRawDataUTF8 = System.Text.Encoding.UTF8.GetBytes(purchase.OriginalJson);
                byte[] jsonRawDataUTF8Length = ByteConverter.GetUInt16Bytes(jsonRawDataUTF8.Length);
                
                // A signature that is not valid Base64 throws here.
                byte[] signatureRawData = Convert.FromBase64String(purchase.Signature);
                byte[] signatureRawDataLength = ByteConverter.GetUInt16Bytes(signatureRawData.Length);

                data = ByteConverter.CombineArray(new byte[][]{
                    head,
                    jsonRawDataUTF8Length, jsonRawDataUTF8,
                    signatureRawDataLength, signatureRawData
                });
            }
            catch
            {
                // Any exception while encoding yields null, which StorePoint treats as a failed
                // conversion.
                data = null;
            }

            return data;
        }

        private int ParseStorePointResult(byte[] data)
        {
            if(data == null)
            {
                return -1;
            }

            if(data.Length < 3)
            {
                return -1;
            }

            // The result code is the byte at index 2, and -1 stands for a missing or short reply.
            return data[2];
        }

        private string ParseStorePointError(byte[] data)
        {
            if(data == null)
            {
                return Utility.RentetiaUtility.GetSystemMsg(346);
            }

            if(data.Length < 4)
            {
                return Utility.RentetiaUtility.GetSystemMsg(346);
            }

            // The error text is UTF-16 from offset 3 to the end of the reply.
            return Public.TextTool.safeGetUTF16String(
                data,
                3,
                data.Length - 3);
        }

		private IEnumerator RecheckPurchaseFlow(List<Purchase> purchasedProducts)
		{
			// Purchases are sent one at a time. Each waits for its message box to be dismissed and
			// for its StorePoint to finish before the next one starts.
			for (int i = 0, count = purchasedProducts.Count; i < count; i++)
			{
				// The count shown is the number of purchases left including the current one. With
				// 3 purchases it reads 3, then 2, then 1.
				string msg = string.Format(Utility.RentetiaUtility.GetSystemMsg(120005), count - i);     // 剩餘儲值訂單 {0} 筆。\n正在儲值中...
				yield return new WaitUIMsgBox(msg);

				yield return StorePoint(purchasedProducts[i]);
			}

			mRecheckFlow = null;
		}

		private WaitUIMsgBox ShowMessage(string message)
		{
			return new WaitUIMsgBox(message);
		}

		private WaitUIMsgBox ShowMessage(string format, params object[] args)
		{
			string message = string.Format(format, args);
			return new WaitUIMsgBox(message);
		}

		private void DebugLog(string message)
		{
			// Logging is off by default, so the formatting in the other overload is skipped
			// entirely unless mDebugLog is turned on.
			if (!mDebugLog) return;

			Debug.Log(message);
		}

		private void DebugLog(string format, params object[] args)
		{
			if (!mDebugLog) return;

			string message = string.Format(format, args);
			Debug.Log(message);
		}
	}
}
