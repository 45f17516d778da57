/*
 * Handles Android in-app gem purchases through AndroidInAppPurchaseManager events. Awake
 * subscribes the handlers and Start loads the store. Once billing setup succeeds it requests
 * product details; once those arrive it sets isInited and consumes any of the six gem products
 * still owned. A successful purchase grants gems and ad removal and is then consumed so it can be
 * bought again. A failed purchase shows an error dialog in the current language.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class csPay : MonoBehaviour
{
    /// <summary>
    /// These SKUs are what InventoryEmpty checks, and they must match the case labels in
    /// OnProcessingPurchasedProduct.
    /// </summary>
    [HideInInspector] public string p1000 = "android.gem.1000";
    [HideInInspector] public string p5000 = "android.gem.5000";
    [HideInInspector] public string p10000 = "android.gem.10000";
    [HideInInspector] public string p20000 = "android.gem.20000";
    [HideInInspector] public string p30000 = "android.gem.30000";
    [HideInInspector] public string p50000 = "android.gem.50000";

    /// <summary>
    /// Becomes true only after billing setup and product retrieval both succeed; nothing here
    /// resets it.
    /// </summary>
    public bool isInited = false;

    private static csPay inst;
    public static csPay Inst
    {
        get
        {
            return inst;
        }
    }

    private void OnProductPurchased(BillingResult result)
    {
        if (result.isSuccess)
        {
            OnProcessingPurchasedProduct(result.purchase);
        }
        else
        {
            String title=Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "ERROR" : "에러";
            String message = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "Product Purchase Failed" : "아이템 구입에 실패했습니다";
            // Only the language of the title and message changes; no retry is made.
            AndroidMessage.Create(title, message);
        }
    }

    private void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
    {
        Int32 gemCount = 0;
        // Each known SKU maps to a fixed gem count (e.g. "android.gem.5000" gives 1100) and also
        // sets both ad-removal flags. An unknown SKU matches no case, so gemCount stays 0 and the
        // flags are untouched, yet it still reaches the award and consume calls below.
        switch (purchase.SKU)
        {
            case "android.gem.1000": gemCount = 200; 
                csData.Inst.Set(csWords.AD_BANNER_REMOVED, true);
                csData.Inst.Set(csWords.AD_POPUP_REMOVED, true);
                break;
            case "android.gem.5000": gemCount = 1100; 
                csData.Inst.Set(csWords.AD_BANNER_REMOVED, true);
                csData.Inst.Set(csWords.AD_POPUP_REMOVED, true);
                break;
            case "android.gem.10000": gemCount = 2400; 
                csData.Inst.Set(csWords.AD_BANNER_REMOVED, true);
                csData.Inst.Set(csWords.AD_POPUP_REMOVED, true);
                break;
            case "android.gem.20000": gemCount = 5200; 
                csData.Inst.Set(csWords.AD_BANNER_REMOVED, true);
                csData.Inst.Set(csWords.AD_POPUP_REMOVED, true);
                break;
            case "android.gem.30000": gemCount = 8400; 
                csData.Inst.Set(csWords.AD_BANNER_REMOVED, true);
                csData.Inst.Set(csWords.AD_POPUP_REMOVED, true);
                break;
            case "android.gem.50000": gemCount = 15000;
                csData.Inst.Set(csWords.AD_BANNER_REMOVED, true);
                csData.Inst.Set(csWords.AD_POPUP_REMOVED, true);
                break;
        }
        csTapjoy.Inst.AwardCurrency(gemCount);
        // Consuming the SKU after the award lets the same product be bought again; the result
        // comes back through OnProductConsumed.
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume(purchase.SKU);

        SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.GetProductDetails(purchase.SKU);
    }

    private void OnProductConsumed(BillingResult result)
    {
        if (result.isSuccess)
        {
            OnProcessingConsumeProduct(result.purchase);
        }
    }

    private void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase)
    {
    }

    void Awake()
    {
        inst = this;
        // These are subscribed through the type name, so they are static events.
        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
    }

    private void Start()
    {
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.LoadStore();
    }

    //billing connect 시작
    void OnBillingConnected(BillingResult result)
    {
        // The setup and retrieve handlers each remove themselves first, so they run only once.
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;

        if (result.isSuccess)
        {
            //now we can retrieve our inventory
            SA_Singleton<AndroidInAppPurchaseManager>.Instance.RetrieveProducDetails();
            // The retrieve handler is attached after the request call, so it relies on the result
            // arriving later and not inside RetrieveProducDetails.
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinished;
        }
    }

    //billing connect 완료
    void OnRetrieveProductsFinished(BillingResult result)
    {
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinished;

        if (result.isSuccess)
        {
            isInited = true;
            InventoryEmpty();
        }
    }

    private void InventoryEmpty()
    {    
        // Consumes products still owned at startup; this method grants nothing itself, and each
        // result goes to OnProductConsumed.
        if (SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.IsProductPurchased(p1000))
            SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume(p1000);
        if (SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.IsProductPurchased(p5000))
            SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume(p5000);
        if (SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.IsProductPurchased(p10000))
            SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume(p10000);
        if (SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.IsProductPurchased(p20000))
            SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume(p20000);
        if (SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.IsProductPurchased(p30000))
            SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume(p30000);
        if (SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.IsProductPurchased(p50000))
            SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume(p50000);
    }
}
