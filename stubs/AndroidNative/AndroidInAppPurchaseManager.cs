// Stand-in for the Android native plug-in's billing: there is no store, so setup and purchases fail (unpaid); only a test's SucceedNextPurchase() lets one purchase through.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
    public static event Action<BillingResult> ActionProductPurchased;
    public static event Action<BillingResult> ActionProductConsumed;
    public static event Action<BillingResult> ActionBillingSetupFinished;
    public static event Action<BillingResult> ActionRetrieveProducsFinished;

    static bool succeedNext;

    // A fresh start (the host's reset) forgets the listeners and the test hook.
    static AndroidInAppPurchaseManager()
    {
        EngineHost.Resetting += () =>
        {
            ActionProductPurchased = ActionProductConsumed = ActionBillingSetupFinished = ActionRetrieveProducsFinished = null;
            succeedNext = false;
        };
    }

    public AndroidInventory Inventory { get; } = new AndroidInventory();

    // Test hook: the next Purchase succeeds; the product stays purchased until consumed.
    public static void SucceedNextPurchase()
    {
        succeedNext = true;
    }

    public void LoadStore()
    {
        Debug.Log("[Billing] LoadStore -> no store, setup failed");
        ActionBillingSetupFinished?.Invoke(new BillingResult(false, null));
    }

    public void RetrieveProducDetails()
    {
        Debug.Log("[Billing] RetrieveProducDetails -> no store, failed");
        ActionRetrieveProducsFinished?.Invoke(new BillingResult(false, null));
    }

    public void Purchase(string SKU)
    {
        bool paid = succeedNext;
        succeedNext = false;
        Debug.Log("[Billing] Purchase " + SKU + (paid ? " -> purchased (test)" : " -> failed, unpaid"));
        if (paid)
        {
            Inventory.purchased.Add(SKU);
        }
        ActionProductPurchased?.Invoke(new BillingResult(paid, paid ? new GooglePurchaseTemplate { SKU = SKU } : null));
    }

    public void Consume(string SKU)
    {
        Inventory.purchased.Remove(SKU);
        Debug.Log("[Billing] Consume " + SKU);
        ActionProductConsumed?.Invoke(new BillingResult(true, new GooglePurchaseTemplate { SKU = SKU }));
    }
}

public class AndroidInventory
{
    internal readonly HashSet<string> purchased = new HashSet<string>();

    public bool IsProductPurchased(string SKU)
    {
        return purchased.Contains(SKU);
    }

    // No store, so no product has details.
    public GoogleProductTemplate GetProductDetails(string SKU)
    {
        return null;
    }
}

public class BillingResult
{
    public bool isSuccess { get; private set; }
    public GooglePurchaseTemplate purchase { get; private set; }

    public BillingResult(bool isSuccess, GooglePurchaseTemplate purchase)
    {
        this.isSuccess = isSuccess;
        this.purchase = purchase;
    }
}

public class GooglePurchaseTemplate
{
    public string SKU;
}

public class GoogleProductTemplate
{
    public string LocalizedPrice;
}
