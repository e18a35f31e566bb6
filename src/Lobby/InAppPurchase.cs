/*
 * Wraps the OpenIAB billing calls in a state machine that runs one operation at a time. Setup,
 * QueryInventory, PurchaseProduct and ConsumePurchasedProduct each require a given Status, switch
 * to a busy status, and store a one-shot callback. The matching OpenIABEventManager handler, or in
 * the editors a direct call, returns the status to Ready and fires that callback. Calling an entry
 * point in the wrong status throws InvalidOperationException. Setup must come first, then
 * inventory, purchase and consume. The nested request classes turn each callback into a
 * CustomYieldInstruction that a coroutine can yield on.
 */
namespace Lobby
{
	using OnePF;
	using System;
	using System.Collections.Generic;
	using System.Text;
	using UnityEngine;

	/// <summary>
	/// 游戏内购买控制器。
	/// </summary>
	public class InAppPurchase : MonoBehaviour
	{
		#region 常量定义

		/// <summary>
		/// 初始化完成后的回调委托声明。
		/// </summary>
		/// <param name="supported">布尔值，初始化是否成功</param>
		/// <param name="message">字符串，当初始化未成功时，用于保存错误信息</param>
		public delegate void OnSetupFinished(bool supported, string message);

		/// <summary>
		/// 查询产品清单后的回调委托声明。
		/// </summary>
		/// <param name="inventory">OnePF.Inventory，商品清单，其中包含了商城中所有的商品信息条目，
		/// 这其中包括了玩家已购买的商品（OnePF.Inventory.PurchaseStates.Purchased），
		/// 未购买的商品（OnePF.Inventory.PurchaseStates.Unknow）和已取消购买的商品（Canceled）</param>
		/// <param name="message">字符串，当查询清单未成功时，用于保存错误信息</param>
		public delegate void OnQueryInventoryFinished(Inventory inventory, string message);

		/// <summary>
		/// 购买商品后的回调委托声明。
		/// </summary>
		/// <param name="product">OnePF.Purchase，购买的商品，该参数在购买成功时有意义，而当为失败时为null</param>
		/// <param name="response">整型，购买商品后服务器返回的数值，根据该数值的不同可以表明不同的购买状态，如该值为0时代表购买成功</param>
		/// <param name="message">字符串，当购买失败时，用于保存错误信息</param>
		public delegate void OnPurchaseFinished(Purchase product, int response, string message);

		/// <summary>
		/// 消耗（领取）商品后的回调委托声明。
		/// </summary>
		/// <param name="product">OnePF.Purchase，被领取的商品数据，与OnPurchaseFinished委托中的参数值相同</param>
		/// <param name="message">字符串，当领取商品未成功时，用于保存错误信息</param>
		public delegate void OnComsumeFinished(Purchase product, string message);

		/// <summary>
		/// 内购控制器的各种状态。
		/// </summary>
		public enum Status
		{
			None,

			RunningSetup,

			Ready,

			QueringInventory,

			Purchasing,

			Consuming,
		}
		#endregion

		#region 字段操作

		/// <summary>
		/// Parsed into an Inventory when QueryInventory runs in the Windows editor; if it is
		/// unassigned, the query fails synchronously with a message.
		/// </summary>
		[SerializeField]
		private TextAsset androidEditorInventoryText;

		/// <summary>
		/// Same role as androidEditorInventoryText, but used by QueryInventory in the OSX editor.
		/// </summary>
		[SerializeField]
		private TextAsset iosEditorInventoryText;

		/// <summary>
		/// 该设备是否支持内购功能，该字段的值由Setup操作的结果决定。
		/// </summary>
		private bool mSupported;

		/// <summary>
		/// 该设备是否已经完成了内购模块的初始化，该字段的值由Setup操作的结果决定。
		/// </summary>
		private bool mSetupDone;

		/// <summary>
		/// 游戏可用商品ID列表。
		/// </summary>
		private string[] mAvailableProductIDs;

		/// <summary>
		/// 该内购模块当前的工作状态。
		/// </summary>
		private Status mStatus = Status.None;

		/// <summary>
		/// 商城中所有商品信息的清单，该值仅当状态status为ready时有效，
		/// 每次对内购模块调用QueryInventory指令后重置。
		/// </summary>
		private Inventory mInventory = null;

		/// <summary>
		/// 商城不支持当前设备时，用于描述不支持原因的信息。
		/// </summary>
		private string mNotSupportMessage = string.Empty;

		/// <summary>
		/// 商城清单查询失败时，用于描述失败原因的信息。
		/// </summary>
		private string mQueryInventoryFailedMessage = string.Empty;

		/// <summary>
		/// 用于初始化时最后保存的回调函数。
		/// </summary>
		private OnSetupFinished mOnSetupFinished;

		/// <summary>
		/// 用于查询商城清单时最后保存的回调函数。
		/// </summary>
		private OnQueryInventoryFinished mOnQueryInventoryFinished;

		/// <summary>
		/// 用于购买商品时最后保存的回调函数。
		/// </summary>
		private OnPurchaseFinished mOnPurchaseFinished;

		/// <summary>
		/// 用于领取商品时最后保存的回调函数。
		/// </summary>
		private OnComsumeFinished mOnComsumeFinished;

		/// <summary>
		/// 用于保存玩家购买商品时传入的状态信息，在购买完成后，购买操作的回调函数会返回该状态信息。
		/// 这是在此处理的，是因为android系统是通过Google Play的订单系统来实现玩家状态信息回传的，
		/// 这里的字段只用于虚拟服务器模拟订单系统。
		/// </summary>
		private string mTempPayload = string.Empty;

		/// <summary>
		/// 记录最后发生过的10项状态操作。
		/// </summary>
		private Queue<string> mHistory = new Queue<string>();

		#endregion

		#region 实例方法

		/// <summary>
		/// 该设备是否支持内购功能。
		/// </summary>
		public bool Supported
		{
			get
			{
				return mSupported;
			}
		}

		/// <summary>
		/// 该设备是否已经完成了内购模块的初始化。
		/// </summary>
		public bool SetupDone
		{
			get
			{
				return mSetupDone;
			}
		}

		/// <summary>
		/// 商城不支持当前设备时，用于描述不支持原因的信息。
		/// </summary>
		public string NotSupportedMessage
		{
			get
			{
				return mNotSupportMessage;
			}
		}

		/// <summary>
		/// 商城清单查询失败时，用于描述失败原因的信息。
		/// </summary>
		public string QueryInventoryFailedMessage
		{
			get
			{
				return mQueryInventoryFailedMessage;
			}
		}

		/// <summary>
		/// 商城中所有商品信息的清单，仅当商城支持该设备，使用QueryInventory为true时拉取到的有效的清单，
		/// 每次调用QueryInventory操作都会导致该值发生变化。
		/// </summary>
		public Inventory Inventory
		{
			get
			{
				return mInventory;
			}
		}

		/// <summary>
		/// 模块实例化时注册全局的内购事件。
		/// </summary>
		private void Awake()
		{
			// Register billing listeners.
			OpenIABEventManager.billingSupportedEvent += OnBillingSupported;
			// Each handler added here is removed in OnDestroy, so a handler added to this list
			// needs a matching removal there, or the static events would keep calling a destroyed
			// component.
			OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupported;
			OpenIABEventManager.queryInventorySucceededEvent += OnQueryInventorySucceeded;
			OpenIABEventManager.queryInventoryFailedEvent += OnQueryInventoryFailed;
			OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceeded;
			OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailed;
			OpenIABEventManager.consumePurchaseSucceededEvent += OnConsumePurchaseSucceeded;
			OpenIABEventManager.consumePurchaseFailedEvent += OnConsumePurchaseFailed;
		}

		/// <summary>
		/// 模块销毁时注销全局的内购事件。
		/// </summary>
		private void OnDestroy()
		{
			// Remove all event handlers
			OpenIABEventManager.billingSupportedEvent -= OnBillingSupported;
			OpenIABEventManager.billingNotSupportedEvent -= OnBillingNotSupported;
			OpenIABEventManager.queryInventorySucceededEvent -= OnQueryInventorySucceeded;
			OpenIABEventManager.queryInventoryFailedEvent -= OnQueryInventoryFailed;
			OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
			OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailed;
			OpenIABEventManager.consumePurchaseSucceededEvent -= OnConsumePurchaseSucceeded;
			OpenIABEventManager.consumePurchaseFailedEvent -= OnConsumePurchaseFailed;
		}

		/// <summary>
		/// 请求初始化内购模块，若已完成初始化则无需等待。
		/// </summary>
		public SetupRequest RequestSetup()
		{
			// If setup has not finished, the request calls Setup in its constructor. Requesting it
			// again while setup is still running therefore throws from Setup's None check.
			return new SetupRequest(this);
		}

		/// <summary>
		/// 产品清单，仅当商城支持该设备，使用QueryInventory为true时拉取到的有效的清单,
		/// 每次调用QueryInventory操作都会导致该值发生变化。
		/// </summary>
		public InventoryRequest RequestInventory()
		{
			// The query starts at once. This throws unless SetupDone is true and the status is
			// Ready, so a request made during a purchase or consume fails.
			return new InventoryRequest(this);
		}

		/// <summary>
		/// 购买指定产品
		/// </summary>
		/// <param name="productID">产品ID</param>
		/// <param name="payload">玩家信息</param>
		public PurchaseRequest RequestPurchase(string productID, string payload = "")
		{
			// The request starts the purchase in its constructor. The payload defaults to an empty
			// string when it is not given.
			return new PurchaseRequest(this, productID, payload);
		}

		/// <summary>
		/// 领取指定产品
		/// </summary>
		/// <param name="purchasedProduct">已购买的产品</param>
		public ConsumeRequest RequestConsume(Purchase purchasedProduct)
		{
			// The request starts the consume in its constructor. It needs SetupDone and Ready
			// status, like a purchase.
			return new ConsumeRequest(this, purchasedProduct);
		}

		/// <summary>
		/// 初始化该设备的内购模块。
		/// </summary>
		public void Setup(OnSetupFinished callback)
		{
			DebugLog("********** InAppPurchase Setup **********");

			// Setup is allowed only from None, which means before the first setup or after
			// Dispose; calling it again while setup runs or after it finished throws.
			CheckStatusEqual(Status.None);
			UpdateHistory("Setup");

			mStatus = Status.RunningSetup;
			mOnSetupFinished = callback;

			// Cached for QueryInventory, which sends this list to the store. It holds only the
			// non-empty, unique IDs defined for the current platform.
			mAvailableProductIDs = InAppPurchaseProductID.GetAllProductIDs();
			var options = new Options();
			// Android and the Windows editor use Android options: only the STORE_GOOGLE store, no
			// inventory check during init, and purchase verification skipped.
			if (Application.platform == RuntimePlatform.Android ||
				Application.platform == RuntimePlatform.WindowsEditor)
			{
				options.checkInventory = false;
				options.verifyMode = OptionsVerifyMode.VERIFY_SKIP;
				options.prefferedStoreNames = new string[] { OpenIAB_Android.STORE_GOOGLE };
				options.availableStoreNames = new string[] { OpenIAB_Android.STORE_GOOGLE };
				options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
			}
			else if ((Application.platform == RuntimePlatform.IPhonePlayer) ||
					(Application.platform == RuntimePlatform.OSXEditor))
			{
				// On iOS targets each product ID is mapped to itself as the iOS store SKU, so the
				// same strings are used on both sides.
				foreach (var id in mAvailableProductIDs)
				{
					OpenIAB.mapSku(id, OpenIAB_iOS.STORE, id);
				}
			}

			OpenIAB.init(options);
			// The OSX editor completes setup synchronously by calling the supported handler
			// directly. The setup callback can therefore fire before Setup returns.
			if (Application.platform == RuntimePlatform.OSXEditor)
			{
				OnBillingSupported();
			}
		}

		/// <summary>
		/// 注销掉该设备内购功能。
		/// </summary>
		public void Dispose()
		{
			DebugLog("********** InAppPurchase Dispose **********");

			// Returning to None lets Setup run again. The stored callbacks are dropped without
			// being invoked, so a request still waiting on one keeps waiting.
			mStatus = Status.None;

			mSupported = false;
			mSetupDone = false;
			mInventory = null;
			mNotSupportMessage = string.Empty;
			mQueryInventoryFailedMessage = string.Empty;
			mAvailableProductIDs = null;
			mTempPayload = string.Empty;

			mOnSetupFinished = null;
			mOnQueryInventoryFinished = null;
			mOnComsumeFinished = null;
			mOnPurchaseFinished = null;

			OpenIAB.unbindService();
		}

		#endregion

		#region 全局内购事件

		private void OnBillingSupported()
		{
			DebugLog("********** InAppPurchase OnBillingSupported **********");

			// The RunningSetup check applies only on iOS and the editors. On Android the event is
			// accepted in any status, and the Ready transition below happens only if setup was
			// actually running.
			if (Application.platform == RuntimePlatform.IPhonePlayer ||
				Application.platform == RuntimePlatform.WindowsEditor ||
				Application.platform == RuntimePlatform.OSXEditor)
			{
				CheckStatusEqual(Status.RunningSetup);

			}
			UpdateHistory("Finish Setup Success");
			if (mStatus == Status.RunningSetup)
			{
				mStatus = Status.Ready;
			}

			mSetupDone = true;
			mSupported = true;
			mNotSupportMessage = string.Empty;
			if (mOnSetupFinished != null)
			{
				// The field is cleared before the call, so a repeated event cannot run the same
				// callback twice, and a callback that starts a new operation can store its own.
				var callback = mOnSetupFinished;
				mOnSetupFinished = null;
				callback(true, string.Empty);
			}
		}

		private void OnBillingNotSupported(string message)
		{
			DebugLog("********** InAppPurchase OnBillingNotSupported **********");
			DebugLog("Message: {0}", message);

			if (Application.platform == RuntimePlatform.IPhonePlayer ||
				Application.platform == RuntimePlatform.WindowsEditor ||
				Application.platform == RuntimePlatform.OSXEditor)
			{
				CheckStatusEqual(Status.RunningSetup);

			}

			UpdateHistory("Finish Setup Fail");
			// Even when billing is unsupported, the status becomes Ready and SetupDone becomes
			// true, so requests pass their setup checks; callers must read Supported to decide
			// whether to go on.
			if (mStatus == Status.RunningSetup)
			{
				mStatus = Status.Ready;
			}

			mSetupDone = true;
			mSupported = false;
			mNotSupportMessage = message;
			if (mOnSetupFinished != null)
			{
				var callback = mOnSetupFinished;
				mOnSetupFinished = null;
				callback(false, message);
			}
		}

		#endregion

		#region 查询商品清单

		public void QueryInventory(OnQueryInventoryFinished callback)
		{
			DebugLog("********** InAppPurchase QueryInventory **********");

			CheckStatusEqual(Status.Ready);
			UpdateHistory("QueryInventory");

			mStatus = Status.QueringInventory;
			mOnQueryInventoryFinished = callback;

			// Only device builds ask the store. In the editors, an inventory is built from the
			// serialized text, and the success or failure handler runs before this method returns.
			if (Application.platform == RuntimePlatform.Android ||
				Application.platform == RuntimePlatform.IPhonePlayer)
			{
				OpenIAB.queryInventory(mAvailableProductIDs);
			}
			else if (Application.platform == RuntimePlatform.WindowsEditor)
			{
				if (androidEditorInventoryText != null)
				{
					var inventory = new Inventory(androidEditorInventoryText.text);
					OnQueryInventorySucceeded(inventory);
				}
				else
				{
					OnQueryInventoryFailed("EditorInventoryText not have inventory data.");
				}
			}
			else if (Application.platform == RuntimePlatform.OSXEditor)
			{
				if (iosEditorInventoryText != null)
				{
					var inventory = new Inventory(iosEditorInventoryText.text);
					OnQueryInventorySucceeded(inventory);
				}
				else
				{
					OnQueryInventoryFailed("EditorInventoryText not have inventory data.");
				}
			}
		}

		private void OnQueryInventorySucceeded(Inventory inventory)
		{
			DebugLog("********** InAppPurchase QueryInventorySucceeded **********");
			DebugLog("Inventory: {0}", inventory.ToString());

			// Unlike the setup handlers, this check applies on every platform, so an inventory
			// event that arrives outside a query throws.
			CheckStatusEqual(Status.QueringInventory);
			UpdateHistory("Finish QueryInventory Sucess");

			mStatus = Status.Ready;
			// Replaces the cached inventory that HasPurchased and IsProductExist search. A failed
			// query sets it to null, which makes both of them return false.
			mInventory = inventory;
			mQueryInventoryFailedMessage = string.Empty;

			if (mOnQueryInventoryFinished != null)
			{
				var callback = mOnQueryInventoryFinished;
				mOnQueryInventoryFinished = null;
				callback(inventory, string.Empty);
			}
		}

		private void OnQueryInventoryFailed(string message)
		{
			DebugLog("********** InAppPurchase QueryInventoryFailed **********");
			DebugLog("Message: {0}", message);

			CheckStatusEqual(Status.QueringInventory);
			UpdateHistory("Finish QueryInventory Fail");

			mStatus = Status.Ready;
			mInventory = null;
			mQueryInventoryFailedMessage = message;

			if (mOnQueryInventoryFinished != null)
			{
				var callback = mOnQueryInventoryFinished;
				mOnQueryInventoryFinished = null;
				callback(null, message);
			}
		}

		#endregion

		#region 购买指定商品

		/// <summary>
		/// 购买指定产品
		/// </summary>
		/// <param name="productID">产品ID</param>
		/// <param name="payload">玩家信息</param>
		/// <param name="callback">执行完成后的回调函数，在回调函数中可以获取该方法的操作结果</param>
		public void PurchaseProduct(string productID, string payload, OnPurchaseFinished callback)
		{
			DebugLog("********** InAppPurchase PurchaseProduct **********");
			DebugLog("ProductID: {0}, Payload: {1}", productID, payload);

			CheckStatusEqual(Status.Ready);	// 重复购买，重复领取可造成掉单，必须禁止。
			UpdateHistory("Purchase");

			mStatus = Status.Purchasing;
			mOnPurchaseFinished = callback;
			mTempPayload = payload;
			// The store call receives an empty string in place of a null payload.
			if (payload == null)
			{
				payload = string.Empty;
			}

			//Purchase a product.
			if (Application.platform == RuntimePlatform.IPhonePlayer ||
				Application.platform == RuntimePlatform.OSXEditor)
			{
				// On iOS targets the product must appear in the cached inventory and must not
				// already be owned. Either check fails synchronously with response 4 or 7 and
				// returns the status to Ready. Without a queried inventory, IsProductExist returns
				// false, so a purchase before QueryInventory always fails with 4.
				if (!IsProductExist(productID))
				{
					OnPurchaseFailed(4,"Unable to buy item (response: 4:Item unavailable)");
					return;
				}
				if (HasPurchased(productID))
				{
					OnPurchaseFailed(7, "Unable to buy item (response: 7:Item Already owned)");
					return;
				}
			}
			OpenIAB.purchaseProduct(productID, payload);
		}

		private void OnPurchaseSucceeded(Purchase product)
		{
			DebugLog("********** InAppPurchase OnPurchaseSucceeded **********");
			DebugLog("Product: {0}", product.ToString());

			// A purchase event is also accepted while setup is running. In that case the status is
			// left as RunningSetup, and only a Purchasing status returns to Ready.
			CheckStatusEqual(Status.Purchasing, Status.RunningSetup);
			UpdateHistory("Finish Purchase Sucess");
			if (mStatus == Status.Purchasing)
			{
				mStatus = Status.Ready;
			}
			// On iOS targets, the payload given to PurchaseProduct is saved under the order ID
			// before being cleared. The purchase is added to the cached inventory, so HasPurchased
			// sees it before the next query.
			SavePayload(product, mTempPayload);
			mTempPayload = string.Empty;
			if (mInventory != null)
			{
				mInventory.AddPurchase(product);
			}

			if (mOnPurchaseFinished != null)
			{
				var callback = mOnPurchaseFinished;
				mOnPurchaseFinished = null;
				// Response 0 reports success to the callback; the failure path passes the store's
				// response code along with a null purchase.
				callback(product, 0, string.Empty);
			}
		}

		private void OnPurchaseFailed(int response, string message)
		{
			DebugLog("********** InAppPurchase OnPurchaseFailed **********");
			DebugLog("Response: {0}, Message: {1}", response, message);

			CheckStatusEqual(Status.Purchasing, Status.RunningSetup);
			UpdateHistory("Finish Purchase Fail");
			if (mStatus == Status.Purchasing)
			{
				mStatus = Status.Ready;
			}
			// The pending payload is discarded, so a failed purchase leaves nothing in
			// PlayerPrefs.
			mTempPayload = string.Empty;

			if (mOnPurchaseFinished != null)
			{
				var callback = mOnPurchaseFinished;
				mOnPurchaseFinished = null;
				callback(null, response, message);
			}
		}

		/// <summary>
		/// The key is built from the order ID, so payloads of different orders never share an
		/// entry; for example, order ID X gives "Purchase.X.Payload".
		/// </summary>
		private static string GetPayloadKey(Purchase purchase)
		{
			return string.Format("Purchase.{0}.Payload", purchase.OrderId);
		}

		private void SavePayload(Purchase product, string payload)
		{
			DebugLog("********** InAppPurchase SavePayload **********");
			DebugLog("Product: {0}, Payload: {1}", product.ToString(), payload);

			if (Application.platform == RuntimePlatform.IPhonePlayer ||
				Application.platform == RuntimePlatform.OSXEditor)
			{
				var key = GetPayloadKey(product);
				// Saving right away writes the payload to disk, so it is still there for
				// GetPayload after a restart and before the consume.
				PlayerPrefs.SetString(key, payload);
				PlayerPrefs.Save();
			}
		}

		private void DeletePayload(Purchase product)
		{
			DebugLog("********** InAppPurchase DeletePayload **********");
			DebugLog("Product: {0}", product.ToString());

			if (Application.platform == RuntimePlatform.IPhonePlayer ||
				Application.platform == RuntimePlatform.OSXEditor)
			{
				var key = GetPayloadKey(product);
				// Called only after a successful consume, so the payload stays readable for as
				// long as the purchase is unconsumed.
				PlayerPrefs.DeleteKey(key);
				PlayerPrefs.Save();
			}
		}

		/// <summary>
		/// On Android targets the payload is read from the developer payload that the purchase
		/// itself carries. On iOS targets it is read from what SavePayload stored, which gives null
		/// once a consume has deleted the key. Every other platform gets null.
		/// </summary>
		public static Payload GetPayload(Purchase product)
		{
			Payload result = null;
			if (Application.platform == RuntimePlatform.WindowsEditor ||
				Application.platform == RuntimePlatform.Android)
			{
				result = Payload.ConvertFromString(product.DeveloperPayload);
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer ||
					Application.platform == RuntimePlatform.OSXEditor)
			{
				var key = GetPayloadKey(product);
				if (PlayerPrefs.HasKey(key))
				{
					result = Payload.ConvertFromString(PlayerPrefs.GetString(key));
				}
			}

			DebugLog("********** InAppPurchase GetPayload **********");
			DebugLog("Payload: {0}", result == null ? string.Empty : result.ConvertToString());
			return result;
		}

		#endregion

		#region 领取商品

		public void ConsumePurchasedProduct(Purchase product, OnComsumeFinished callback)
		{
			DebugLog("********** InAppPurchase ConsumePurchasedProduct **********");
			DebugLog("Product: {0}", product.ToString());

			CheckStatusEqual(Status.Ready); // 重复购买，重复领取可造成掉单，必须禁止。
			UpdateHistory("Consume");

			mStatus = Status.Consuming;
			mOnComsumeFinished = callback;
			// The status stays Consuming until one of the two consume handlers runs.
			OpenIAB.consumeProduct(product);
		}

		private void OnConsumePurchaseSucceeded(Purchase product)
		{
			DebugLog("********** InAppPurchase OnConsumePurchaseSucceeded **********");
			DebugLog("Product: {0}", product.ToString());

			// A consume event that arrives while no consume is running throws, on every platform.
			CheckStatusEqual(Status.Consuming);
			UpdateHistory("Finish Consume Sucess");
			mStatus = Status.Ready;

			if (mInventory != null)
			{
				// The consumed SKU is erased from the cached inventory, so HasPurchased stops
				// reporting it and an iOS purchase of it is allowed again. Its stored payload is
				// deleted as well.
				mInventory.ErasePurchase(product.Sku);
			}
			DeletePayload(product);

			if (mOnComsumeFinished != null)
			{
				var callback = mOnComsumeFinished;
				mOnComsumeFinished = null;
				callback(product, string.Empty);
			}
		}

		private void OnConsumePurchaseFailed(string message)
		{
			DebugLog("********** InAppPurchase OnConsumePurchaseSucceeded **********");
			DebugLog("Message: {0}", message);

			CheckStatusEqual(Status.Consuming);
			UpdateHistory("Finish Consume Fail");
			// On failure the inventory entry and payload are kept, so the purchase still counts as
			// owned and can be consumed later.
			mStatus = Status.Ready;

			if (mOnComsumeFinished != null)
			{
				var callback = mOnComsumeFinished;
				mOnComsumeFinished = null;
				callback(null, message);
			}
		}

		#endregion

		/// <summary>
		/// Searches only the cached inventory, so the answer reflects the last query plus purchases
		/// and consumes made since. A null or empty ID, or no inventory, gives false.
		/// </summary>
		public bool HasPurchased(string productID)
		{
			if (string.IsNullOrEmpty(productID))
			{
				return false;
			}

			if (mInventory == null)
			{
				return false;
			}

			var purchases = mInventory.GetAllPurchases();
			for (int i = 0, cnt = purchases.Count; i < cnt; ++i)
			{
				var purchase = purchases[i];
				if (string.Equals(purchase.Sku, productID))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks the SKUs the store reported as available in the last query, not the locally
		/// defined ID list. A null or empty ID, or no inventory, gives false.
		/// </summary>
		public bool IsProductExist(string productID)
		{
			if (string.IsNullOrEmpty(productID))
			{
				return false;
			}

			if (mInventory == null)
			{
				return false;
			}

			var skus = mInventory.GetAllAvailableSkus();
			for (int i = 0, cnt = skus.Count; i < cnt; ++i)
			{
				var sku = skus[i];
				if (string.Equals(sku.Sku, productID))
				{
					return true;
				}
			}
			return false;
		}

		#region 辅助方法

		private void CheckStatusEqual(Status value)
		{
			if (mStatus != value)
			{
				// The message includes the recent actions from GetHistory, to show which call
				// sequence led to the wrong status.
				throw new InvalidOperationException(string.Format("Current status is {0} not {1}, history is {2}",
					mStatus, value, GetHistory()));
			}
		}

		private void CheckStatusEqual(Status value1, Status value2)
		{
			if (mStatus != value1 && mStatus != value2)
			{
				throw new InvalidOperationException(string.Format("Current status is {0} not {1} or {2}, history is {3}",
					mStatus, value1, value2, GetHistory()));
			}
		}

		private void CheckSetupDone()
		{
			if (!mSetupDone)
			{
				throw new InvalidOperationException("InAPPPurchase not be setup.");
			}
		}

		private void UpdateHistory(string action)
		{
			// Keeps at most 10 entries: when an 11th action arrives, the oldest is dropped first.
			if (mHistory.Count >= 10)
			{
				mHistory.Dequeue();
			}
			mHistory.Enqueue(action);
		}

		private string GetHistory()
		{
			var result = new StringBuilder();
			result.Append('[');
			for (int i = 0, cnt = mHistory.Count; i < cnt; ++i)
			{
				// Entries are written oldest first, each followed by a comma, as in [Setup,Finish
				// Setup Success,]. Each entry is dequeued as it is read, so the queue is empty
				// afterwards.
				result.Append(mHistory.Dequeue()).Append(',');
			}
			result.Append(']');
			return result.ToString();
		}
		#endregion

		#region SDK-Debug

		/// <summary>
		/// Off by default, so both DebugLog overloads do nothing, and the formatting overload skips
		/// string.Format too.
		/// </summary>
		private static bool mEnabledDebugLog = false;

		private static void DebugLog(string message)
		{
			if (mEnabledDebugLog)
			{
				Debug.Log(message);
			}
		}

		private static void DebugLog(string format, params object[] args)
		{
			if (mEnabledDebugLog)
			{
				var message = string.Format(format, args);
				Debug.Log(message);
			}
		}

		#endregion

		/// <summary>
		/// Completes at once if setup already finished; otherwise it waits until either setup
		/// handler calls back, whatever the outcome. Callers then read Supported and
		/// NotSupportedMessage on the controller.
		/// </summary>
		public class SetupRequest : CustomYieldInstruction
		{
			private bool mKeepWaiting;

			public SetupRequest(InAppPurchase iap)
			{
				if (iap == null)
				{
					throw new ArgumentException("Parameter InAppPerchase cant be null.");
				}

				if (iap.mSetupDone)
				{
					mKeepWaiting = false;
				}
				else
				{
					// This flag must be set before calling Setup, because the OSX editor invokes
					// the callback synchronously; in the other order, the request would wait
					// forever.
					mKeepWaiting = true;
					iap.Setup(OnSetupFinished);
				}
			}

			public override bool keepWaiting
			{
				get
				{
					return mKeepWaiting;
				}
			}

			private void OnSetupFinished(bool supported, string message)
			{
				mKeepWaiting = false;
			}
		}

		public class InventoryRequest : CustomYieldInstruction
		{
			private bool mKeepWaiting;

			private Inventory mInventory;
			private string mMessage;

			public InventoryRequest(InAppPurchase iap)
			{
				if (iap == null)
				{
					throw new ArgumentException("Parameter InAppPerchase cant be null.");
				}

				// SetupDone is true even when billing is unsupported, so this check alone does not
				// guarantee the store query can succeed.
				if (!iap.SetupDone)
				{
					throw new InvalidOperationException("InAppPurchase must be setup before query inventory.");
				}

				// This flag is set before the call, because in the editors the query finishes
				// synchronously and clears it inside QueryInventory.
				mKeepWaiting = true;
				iap.QueryInventory(OnQueryInventoryFinished);
			}

			public override bool keepWaiting
			{
				get
				{
					return mKeepWaiting;
				}
			}

			public Inventory Inventory
			{
				get { return mInventory; }
			}

			public string Message
			{
				get { return mMessage; }
			}

			/// <summary>
			/// On failure, Inventory is null and Message holds the reason; on success, Message is
			/// empty.
			/// </summary>
			private void OnQueryInventoryFinished(Inventory inventory, string message)
			{
				mKeepWaiting = false;
				mInventory = inventory;
				mMessage = message;
			}
		}

		/// <summary>
		/// 购买商品请求。
		/// </summary>
		public class PurchaseRequest : CustomYieldInstruction
		{
			private bool mKeepWaiting;

			private Purchase mPurchase;
			private int mResponse;
			private string mMessage;

			public PurchaseRequest(InAppPurchase iap, string productID, string payload)
			{
				if (iap == null)
				{
					throw new ArgumentException("Parameter InAppPerchase cant be null.");
				}

				if (!iap.SetupDone)
				{
					throw new InvalidOperationException("InAppPurchase must be setup before purchase.");
				}

				// This flag is set before the call, because the iOS-target checks in
				// PurchaseProduct can fail synchronously and clear it.
				mKeepWaiting = true;
				iap.PurchaseProduct(productID, payload, OnPurchaseFinished);
			}

			public Purchase Purchase
			{
				get { return mPurchase; }
			}

			public int Response
			{
				get { return mResponse; }
			}

			public string Message
			{
				get { return mMessage; }
			}

			public override bool keepWaiting
			{
				get
				{
					return mKeepWaiting;
				}
			}

			/// <summary>
			/// Response is 0 with a purchase on success. On failure it holds the store code, or 4
			/// or 7 from the local iOS checks, with a null purchase.
			/// </summary>
			private void OnPurchaseFinished(Purchase purchase, int response, string message)
			{
				mKeepWaiting = false;
				mPurchase = purchase;
				mResponse = response;
				mMessage = message;
			}
		}

		public class ConsumeRequest : CustomYieldInstruction
		{
			private bool mKeepWaiting;

			private Purchase mPurchase;
			private string mMessage;

			public ConsumeRequest(InAppPurchase iap, Purchase purchase)
			{
				if (iap == null)
				{
					throw new ArgumentException("Parameter InAppPerchase cant be null.");
				}

				if (!iap.SetupDone)
				{
					throw new InvalidOperationException("InAppPurchase must be setup before consume.");
				}

				mKeepWaiting = true;
				// Unlike purchase, there are no local checks; the product goes straight to the
				// store's consume call.
				iap.ConsumePurchasedProduct(purchase, OnConsumeFinished);
			}

			public override bool keepWaiting
			{
				get
				{
					return mKeepWaiting;
				}
			}

			public Purchase Purchase
			{
				get { return mPurchase; }
			}

			public string Message
			{
				get { return mMessage; }
			}

			private void OnConsumeFinished(Purchase purchase, string message)
			{
				// Purchase is null on failure, with Message holding the reason.
				mKeepWaiting = false;
				mPurchase = purchase;
				mMessage = message;
			}
		}
	}
}
