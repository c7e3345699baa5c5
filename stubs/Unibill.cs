// Stand-in for the Unibill billing library: no store; the currency ledger is kept in PlayerPrefs and every purchase is answered unpaid.
using System;
using UnityEngine;
using Unibill.Impl;

namespace Unibill
{
    public class PurchasableItem
    {
        public string Id;
        public string name;

        public PurchasableItem(string strID)
        {
            Id = strID;
            name = strID;
        }
    }

    public class PurchaseEvent
    {
        public PurchasableItem PurchasedItem;
        public string Receipt;
    }

    public class PurchaseFailedEvent
    {
        public PurchasableItem PurchasedItem;
        public string Reason;
    }

    public static class Unibiller
    {
#pragma warning disable 67, 414 // no store here refunds, defers or restores
        public static event Action<UnibillState> onBillerReady;
        public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
        public static event Action<PurchaseFailedEvent> onPurchaseFailed;
        public static event Action<PurchasableItem> onPurchaseRefunded;
        public static event Action<PurchasableItem> onPurchaseDeferred;
        public static event Action<bool> onTransactionsRestored;
#pragma warning restore 67, 414

        public static void Initialise()
        {
            onBillerReady?.Invoke(UnibillState.SUCCESS);
        }

        /// <summary>
        /// No store takes payment here, so every purchase fails unpaid.
        /// </summary>
        public static void initiatePurchase(string strItemID, string strDeveloperPayload)
        {
            Debug.Log("purchase of " + strItemID + " asked for");
            // Every purchase is reported failed at once, with no store shown, unlike Unibill,
            // which passes the purchase to the platform's store.
            onPurchaseFailed?.Invoke(new PurchaseFailedEvent { PurchasedItem = new PurchasableItem(strItemID), Reason = strItemID + " unpaid" });
        }

        /// <summary>
        /// For a test's own call alone: a purchase that went through.
        /// </summary>
        public static void CompletePurchase(string strItemID)
        {
            PurchasableItem objItem = new PurchasableItem(strItemID);
            PlayerPrefs.SetInt("Unibill.Purchases." + strItemID, GetPurchaseCount(objItem) + 1);
            onPurchaseCompleteEvent?.Invoke(new PurchaseEvent { PurchasedItem = objItem, Receipt = "test" });
        }

        public static int GetPurchaseCount(PurchasableItem objItem)
        {
            return PlayerPrefs.GetInt("Unibill.Purchases." + objItem.Id);
        }

        public static void CreditBalance(string strCurrency, decimal decAmount)
        {
            PlayerPrefs.SetInt("Unibill.Currency." + strCurrency, (int)(GetCurrencyBalance(strCurrency) + decAmount));
        }

        /// <summary>
        /// Refuses a debit larger than the balance.
        /// </summary>
        public static bool DebitBalance(string strCurrency, decimal decAmount)
        {
            if (GetCurrencyBalance(strCurrency) < decAmount)
            {
                return false;
            }

            PlayerPrefs.SetInt("Unibill.Currency." + strCurrency, (int)(GetCurrencyBalance(strCurrency) - decAmount));
            return true;
        }

        public static decimal GetCurrencyBalance(string strCurrency)
        {
            return PlayerPrefs.GetInt("Unibill.Currency." + strCurrency);
        }

        internal static void Reset()
        {
            onBillerReady = null;
            onPurchaseCompleteEvent = null;
            onPurchaseFailed = null;
            onPurchaseRefunded = null;
            onPurchaseDeferred = null;
            onTransactionsRestored = null;
        }
    }
}

namespace Unibill.Impl
{
    public enum UnibillState
    {
        SUCCESS,
        SUCCESS_WITH_ERRORS,
        CRITICAL_ERROR
    }
}
