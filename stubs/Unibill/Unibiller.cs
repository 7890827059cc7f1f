// Stand-in for the Unibill billing library (no store): every purchase fails; only CompletePurchaseForTest completes one.
using System;
using System.Collections.Generic;

namespace Unibill
{
    public enum UnibillState
    {
        SUCCESS,
        SUCCESS_WITH_ERRORS,
        CRITICAL_ERROR
    }

    public class PurchasableItem
    {
        public PurchasableItem(string id, string name)
        {
            Id = id;
            this.name = name;
        }

        public string Id { get; private set; }
        public string name { get; private set; }
    }

    public class PurchaseEvent
    {
        public PurchaseEvent(PurchasableItem item, string receipt)
        {
            PurchasedItem = item;
            Receipt = receipt;
        }

        public PurchasableItem PurchasedItem { get; private set; }
        public string Receipt { get; private set; }
    }

    public class PurchaseFailedEvent
    {
        public PurchaseFailedEvent(PurchasableItem item, string reason)
        {
            PurchasedItem = item;
            Reason = reason;
        }

        public PurchasableItem PurchasedItem { get; private set; }
        public string Reason { get; private set; }
    }

    public static class Unibiller
    {
        private static readonly Dictionary<string, int> s_Counts = new Dictionary<string, int>();

        /// <summary>
        /// A fixed list of four items, whereas Unibill reads its catalogue from its inventory
        /// configuration.
        /// </summary>
        public static readonly PurchasableItem[] AllPurchasableItems =
        {
            new PurchasableItem("samosa_small", "Small lives pack"),
            new PurchasableItem("samosa_medium", "Medium lives pack"),
            new PurchasableItem("samosa_unlimited", "Unlimited charge"),
            new PurchasableItem("samosa_noads", "No ads")
        };

        public static event Action<UnibillState> onBillerReady;
        public static event Action<bool> onTransactionsRestored;
        public static event Action<PurchaseFailedEvent> onPurchaseFailed;
        public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
        public static event Action<PurchasableItem> onPurchaseDeferred;

        public static bool Initialised { get; private set; }

        /// <summary>
        /// Raises onBillerReady with SUCCESS at once and in the same call, whereas Unibill reports
        /// readiness only after the store answers.
        /// </summary>
        public static void Initialise()
        {
            Initialised = true;
            onBillerReady?.Invoke(UnibillState.SUCCESS);
        }

        public static void initiatePurchase(PurchasableItem item, string developerPayload = "")
        {
            onPurchaseFailed?.Invoke(new PurchaseFailedEvent(item, "stand-in: billing unavailable"));
        }

        /// <summary>
        /// Reports success without restoring anything, so no completed-purchase events follow,
        /// unlike a store restore in Unibill.
        /// </summary>
        public static void restoreTransactions()
        {
            onTransactionsRestored?.Invoke(true);
        }

        public static int GetPurchaseCount(PurchasableItem item)
        {
            return GetPurchaseCount(item.Id);
        }

        public static int GetPurchaseCount(string id)
        {
            int count;
            return s_Counts.TryGetValue(id, out count) ? count : 0;
        }

        public static void CompletePurchaseForTest(string id, string receipt)
        {
            s_Counts[id] = GetPurchaseCount(id) + 1;
            onPurchaseCompleteEvent?.Invoke(new PurchaseEvent(Find(id), receipt));
        }

        internal static void Reset()
        {
            onBillerReady = null;
            onTransactionsRestored = null;
            onPurchaseFailed = null;
            onPurchaseCompleteEvent = null;
            onPurchaseDeferred = null;
        }

        private static PurchasableItem Find(string id)
        {
            return Array.Find(AllPurchasableItems, i => i.Id == id);
        }
    }
}
