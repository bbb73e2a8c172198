// Stand-in for the iOS Native plugin's StoreKit purchases: every purchase fails unpaid, restore restores nothing.
using System;
using System.Collections.Generic;
using SA.Common.Models;
using UnityEngine;

public class IOSInAppPurchaseManager
{
    public static event Action<IOSStoreKitVerificationResponse> OnVerificationComplete;
    public static event Action<Result> OnStoreKitInitComplete;
    public static event Action<IOSStoreKitResult> OnTransactionComplete;
    public static event Action<IOSStoreKitRestoreResult> OnRestoreComplete;

    public static IOSInAppPurchaseManager Instance { get; } = new IOSInAppPurchaseManager();
    // The game adds no iOS products, so the store lists none.
    public List<IOSProductTemplate> Products { get; } = new List<IOSProductTemplate>();

    public void LoadStore(bool forceLoad)
    {
        Debug.Log("[Billing] iOS load store");
        EngineHost.Post(() => OnStoreKitInitComplete?.Invoke(new Result()));
    }

    public void BuyProduct(string productId)
    {
        Debug.Log("[Billing] iOS purchase " + productId + ": unpaid");
        EngineHost.Post(() => OnTransactionComplete?.Invoke(new IOSStoreKitResult(productId)));
    }

    public void RestorePurchases()
    {
        Debug.Log("[Billing] iOS restore: nothing to restore");
        EngineHost.Post(() => OnRestoreComplete?.Invoke(new IOSStoreKitRestoreResult()));
    }
}

public class IOSProductTemplate
{
    public bool IsAvaliable { get; }
}

public enum InAppPurchaseState { Purchased, Restored, Failed }

public class IOSStoreKitResult : Result
{
    internal IOSStoreKitResult(string productId) : base(new Error(1, "unpaid: this store takes no payment")) { ProductIdentifier = productId; }
    public string ProductIdentifier { get; }
    public InAppPurchaseState State => InAppPurchaseState.Failed;
}

public class IOSStoreKitRestoreResult : Result
{
}

public class IOSStoreKitVerificationResponse
{
    public int status;
    public string originalJSON;
}
