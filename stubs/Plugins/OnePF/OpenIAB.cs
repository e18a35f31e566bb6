// Stands in for the OpenIAB billing plugin (OnePF): a store that is reachable and where nothing has
// been paid. init reports billing supported, queryInventory answers the asked products with no
// purchase, purchaseProduct answers that the buyer cancelled, and consumeProduct finds nothing to
// consume. Its answers come back through OpenIABEventManager's events, as the plugin's do.
using System;

namespace OnePF
{
    public enum OptionsVerifyMode
    {
        VERIFY_EVERYTHING,
        VERIFY_SKIP,
        VERIFY_ONLY_KNOWN,
    }

    public enum SearchStrategy
    {
        INSTALLER,
        BEST_FIT,
        INSTALLER_THEN_BEST_FIT,
    }

    public class Options
    {
        public bool checkInventory = true;
        public OptionsVerifyMode verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
        public string[] prefferedStoreNames = new string[0];
        public string[] availableStoreNames = new string[0];
        public SearchStrategy storeSearchStrategy = SearchStrategy.INSTALLER;
    }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public static class OpenIAB_iOS
    {
        public const string STORE = "appstore";
    }

    public static class OpenIABEventManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<Inventory> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;
        public static event Action<Purchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
        internal static void QueryInventorySucceeded(Inventory inventory) { queryInventorySucceededEvent?.Invoke(inventory); }
        internal static void PurchaseFailed(int response, string message) { purchaseFailedEvent?.Invoke(response, message); }
        internal static void ConsumePurchaseFailed(string message) { consumePurchaseFailedEvent?.Invoke(message); }
    }

    public static class OpenIAB
    {
        public static void mapSku(string sku, string storeName, string storeSku)
        {
        }

        public static void init(Options options)
        {
            OpenIABEventManager.BillingSupported();
        }

        public static void unbindService()
        {
        }

        public static void queryInventory(string[] skus)
        {
            var inventory = new Inventory();
            if (skus != null)
            {
                foreach (string sku in skus)
                    inventory.AddSkuDetails(new SkuDetails { Sku = sku });
            }
            OpenIABEventManager.QueryInventorySucceeded(inventory);
        }

        public static void purchaseProduct(string sku, string developerPayload = "")
        {
            OpenIABEventManager.PurchaseFailed(1, "User canceled. (response: 1:User canceled)");
        }

        public static void consumeProduct(Purchase purchase)
        {
            OpenIABEventManager.ConsumePurchaseFailed("Item not owned. (response: 8:Item not owned)");
        }
    }
}
