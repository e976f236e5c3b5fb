// Stand-in for the OpenIAB (OnePF) in-app billing plug-in. It answers unpaid: init reports billing
// supported, queryInventory succeeds with an inventory of nothing owned, and purchaseProduct fails.
// Only a test's own call to OpenIAB.approveNextPurchaseForTest() lets one purchase succeed. Every
// request is logged with Debug.Log and answered at once (events are raised inside the call).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
    public enum OptionsVerifyMode
    {
        VERIFY_EVERYTHING
    }

    public enum SearchStrategy
    {
        INSTALLER_THEN_BEST_FIT
    }

    public class Options
    {
        public const int INVENTORY_CHECK_TIMEOUT_MS = 10000;
        public const int DISCOVER_TIMEOUT_MS = 5000;

        public int checkInventoryTimeoutMs = INVENTORY_CHECK_TIMEOUT_MS;
        public int discoveryTimeoutMs = DISCOVER_TIMEOUT_MS;
        public bool checkInventory = true;
        public OptionsVerifyMode verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
        public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
        public SearchStrategy storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
    }

    public class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public class Purchase
    {
        public string Sku { get; private set; }
        readonly string developerPayload;

        internal Purchase(string sku, string developerPayload)
        {
            Sku = sku;
            this.developerPayload = developerPayload;
        }

        public override string ToString()
        {
            return "Purchase(sku=" + Sku + ", payload=" + developerPayload + ")";
        }
    }

    public class Inventory
    {
        readonly Dictionary<string, Purchase> purchases;

        internal Inventory(Dictionary<string, Purchase> owned)
        {
            purchases = new Dictionary<string, Purchase>(owned);
        }

        // The purchase of an owned sku, or null.
        public Purchase GetPurchase(string sku)
        {
            Purchase p;
            return purchases.TryGetValue(sku, out p) ? p : null;
        }

        public override string ToString()
        {
            return "Inventory(owned: " + string.Join(", ", purchases.Keys) + ")";
        }
    }

    public static class OpenIABEventManager
    {
        public static event Action billingSupportedEvent;
#pragma warning disable 0067 // declared for subscribers; this stand-in never raises them
        public static event Action<string> billingNotSupportedEvent;
#pragma warning restore 0067
        public static event Action<Inventory> queryInventorySucceededEvent;
#pragma warning disable 0067 // the inventory query always succeeds here
        public static event Action<string> queryInventoryFailedEvent;
#pragma warning restore 0067
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;
        public static event Action<Purchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;
#pragma warning disable 0067 // this stand-in has no restore request, so these are never raised
        public static event Action restoreSucceededEvent;
        public static event Action<string> transactionRestoredEvent;
#pragma warning restore 0067

        internal static void BillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
        internal static void QueryInventorySucceeded(Inventory inv) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(inv); }
        internal static void PurchaseSucceeded(Purchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
        internal static void PurchaseFailed(int code, string message) { if (purchaseFailedEvent != null) purchaseFailedEvent(code, message); }
        internal static void ConsumeSucceeded(Purchase p) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(p); }
        internal static void ConsumeFailed(string error) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); }
    }

    public static class OpenIAB
    {
        const int UnpaidErrorCode = 1;

        // store name -> (game sku -> store sku)
        static readonly Dictionary<string, Dictionary<string, string>> skuMap = new Dictionary<string, Dictionary<string, string>>();
        static readonly Dictionary<string, Purchase> owned = new Dictionary<string, Purchase>();
        static bool approveNext;

        public static void mapSku(string sku, string storeName, string storeSku)
        {
            Debug.Log("OpenIAB.mapSku " + sku + " -> " + storeName + ":" + storeSku);
            Dictionary<string, string> map;
            if (!skuMap.TryGetValue(storeName, out map))
                skuMap[storeName] = map = new Dictionary<string, string>();
            map[sku] = storeSku;
        }

        public static void init(Options options)
        {
            Debug.Log("OpenIAB.init stores: " + string.Join(", ", options.storeKeys.Keys));
            // Raised inside init here, with billing always supported; the real plug-in first
            // connects to a store and reports support or no support later.
            OpenIABEventManager.BillingSupported();
        }

        public static void queryInventory()
        {
            Debug.Log("OpenIAB.queryInventory");
            OpenIABEventManager.QueryInventorySucceeded(new Inventory(owned));
        }

        public static void purchaseProduct(string sku, string payload)
        {
            Debug.Log("OpenIAB.purchaseProduct " + sku + " (store sku " + StoreSku(sku) + ")");
            if (approveNext)
            {
                approveNext = false;
                var purchase = new Purchase(sku, payload);
                owned[sku] = purchase;
                OpenIABEventManager.PurchaseSucceeded(purchase);
                return;
            }
            // No store screen is shown and nothing is charged; the real plug-in opens the store's
            // purchase flow and reports its outcome afterwards.
            OpenIABEventManager.PurchaseFailed(UnpaidErrorCode, "Purchase not paid: " + sku);
        }

        // A consumed purchase is no longer owned.
        public static void consumeProduct(Purchase purchase)
        {
            Debug.Log("OpenIAB.consumeProduct " + purchase);
            Purchase held;
            if (purchase != null && owned.TryGetValue(purchase.Sku, out held) && held == purchase)
            {
                owned.Remove(purchase.Sku);
                OpenIABEventManager.ConsumeSucceeded(purchase);
                return;
            }
            OpenIABEventManager.ConsumeFailed("Not owned: " + (purchase == null ? "null" : purchase.Sku));
        }

        // FOR TESTS ONLY: the next purchaseProduct succeeds once (the sku becomes owned
        // until consumed). Nothing in the stand-in or the game calls this.
        public static void approveNextPurchaseForTest()
        {
            Debug.Log("OpenIAB.approveNextPurchaseForTest");
            approveNext = true;
        }

        static string StoreSku(string sku)
        {
            foreach (Dictionary<string, string> map in skuMap.Values)
            {
                string storeSku;
                if (map.TryGetValue(sku, out storeSku))
                    return storeSku;
            }
            return sku;
        }
    }
}
