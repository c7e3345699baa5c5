/*
 * Keeps one object alive across scenes that connects to the Unibill purchasing library and logs
 * each billing event as a framed debug message. Handlers are subscribed before Initialise is
 * called. A completed purchase copies the Unibill "Moonbeams" currency balance into CGameManager's
 * Variables. The public helpers start purchases and credit, debit or read that balance.
 */
using UnityEngine;

using Unibill;
using Unibill.Impl;

class BUnibill : MonoBehaviour 
{
    void Awake()
    {
        // Keeps the object, and its event subscriptions, alive when scenes change.
        DontDestroyOnLoad(this.gameObject); 
    }

	void Start ()
	{
        InitializeUnibill();
	}

    private void InitializeUnibill()
    {
        // Each += adds a handler, so a second call to InitializeUnibill would add them again and
        // log every event twice.
        Unibiller.onBillerReady += OnBillerReady;
        Unibiller.onPurchaseCompleteEvent += OnPurchaseComplete;
        Unibiller.onPurchaseFailed += OnPurchaseFailed;
        Unibiller.onPurchaseRefunded += OnPurchaseRefunded;
        Unibiller.onPurchaseDeferred += OnPurchaseDeferred;
        Unibiller.onTransactionsRestored += OnTransactionsRestored;

        Unibiller.Initialise();    
	}

    private void OnBillerReady(UnibillState UnibillState)
    {
        string strDebugInfo = string.Empty;

        strDebugInfo += "\n===========================================================================";

        // A state outside the three cases logs only the two separator lines.
        switch (UnibillState)
        {
            case UnibillState.SUCCESS:
                strDebugInfo += "\nUnibill Initialized Successfully.";
                break;

            case UnibillState.SUCCESS_WITH_ERRORS:
                strDebugInfo += "\nUnibill Initialized Successfully, but with errors.";
                break;

            case UnibillState.CRITICAL_ERROR:
                strDebugInfo += "\nUnibill Initialized with a critical error.";
                break;
        }

        strDebugInfo += "\n===========================================================================";

        Debug.Log(strDebugInfo);
    }

    /// <summary>
    /// Logs the item ID, its receipt and how many times the item has been bought.
    /// </summary>
    private void OnPurchaseComplete(Unibill.PurchaseEvent clsPurchaseEvent)
    {
        string strDebugInfo = string.Empty;

        strDebugInfo += "\n===========================================================================" +
                        "\nPurchase Item ID: " + clsPurchaseEvent.PurchasedItem.Id + "\n" +
                        "Receipt: " + clsPurchaseEvent.Receipt + "\n" +
                        "Purchase Info: " + clsPurchaseEvent.PurchasedItem.name + " bought " + Unibiller.GetPurchaseCount(clsPurchaseEvent.PurchasedItem) + " times.\n" +
                        "===========================================================================";

        Debug.Log(strDebugInfo);
        // Overwrites the cached Moonbeams count with Unibill's balance rather than adding the
        // purchased amount.
        CGameManager.Instance.Variables.Moonbeams = GetMoonbeamBalance();
    }

    private void OnPurchaseCanceled(PurchasableItem clsPurchasableItem)
    {
        string strDebugInfo = string.Empty;

        strDebugInfo += "\n===========================================================================" +
                        "\nPurchase Canceled: " + clsPurchasableItem.Id + "\n" +
                        "===========================================================================";

        Debug.Log(strDebugInfo);
    }

    /// <summary>
    /// Only the failure Reason is logged, not the item.
    /// </summary>
    private void OnPurchaseFailed(Unibill.PurchaseFailedEvent clsPurchasableFailed)
    {
        string strDebugInfo = string.Empty;
        
        strDebugInfo += "\n===========================================================================" +
                        "\nPurchase Failed: " + clsPurchasableFailed.Reason + "\n" +
                        "===========================================================================";
        
        Debug.Log(strDebugInfo);
    }

    private void OnPurchaseRefunded(PurchasableItem clsPurchasableItem)
    {
        string strDebugInfo = string.Empty;

        strDebugInfo += "\n===========================================================================" +
                        "\nPurchase Refunded: " + clsPurchasableItem.Id + "\n" +
                        "===========================================================================";

        Debug.Log(strDebugInfo);
    }

    private void OnPurchaseDeferred(PurchasableItem clsPurchasableItem)
    {
        string strDebugInfo = string.Empty;

        strDebugInfo += "\n===========================================================================" + 
                        "\nPurchase Deferred: " + clsPurchasableItem.Id + "\n" +
                        "===========================================================================";

        Debug.Log(strDebugInfo);
    }

    private void OnTransactionsRestored(bool blnSuccess)
    {
        string strDebugInfo = string.Empty;

        strDebugInfo += "\n===========================================================================" +
                        "\nTransactions Restored: " + blnSuccess + "\n" +
                        "===========================================================================";

        Debug.Log(strDebugInfo);
    }

	/// <summary>
	/// Results arrive later through the subscribed events, not as a return value.
	/// </summary>
	public void PurchaseMoonbeams(int intAmount)
    {
        // The product ID is built from the amount, so 100 becomes "lr2_100_moonbeams".
        string strPurchaseID = "lr2_" + intAmount.ToString() + "_moonbeams";

        Unibiller.initiatePurchase(strPurchaseID, string.Empty);
    }

    public void RewardMoonbeams(int intAmount)
    {
        // Changes only Unibill's stored balance; CGameManager's Moonbeams value is not refreshed
        // here, unlike after a completed purchase.
        Unibiller.CreditBalance("Moonbeams", intAmount);
    }

    public void DebitMoonbeams(int intAmount)
    {
        // Like RewardMoonbeams, leaves CGameManager's cached Moonbeams untouched.
        Unibiller.DebitBalance("Moonbeams", intAmount);
    }

    public int GetMoonbeamBalance()
    {
        // The cast to int drops any fractional part of the balance.
        return (int)Unibiller.GetCurrencyBalance("Moonbeams");
	}
}
