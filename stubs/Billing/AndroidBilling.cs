// Stand-in for the Android Native plugin's Google Play billing: lists the added products from catalogue.json, answers every purchase unpaid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class AndroidInAppPurchaseManager
{
    public static event Action<BillingResult> ActionBillingSetupFinished;
    public static event Action<BillingResult> ActionRetrieveProducsFinished;
    public static event Action<BillingResult> ActionProductPurchased;
    public static event Action<BillingResult> ActionProductConsumed;

    public static AndroidInAppPurchaseManager Client { get; } = new AndroidInAppPurchaseManager();
    public AndroidInventory Inventory { get; } = new AndroidInventory();

    readonly List<string> added = new List<string>();
    readonly HashSet<string> owned = new HashSet<string>();
    bool approveNext;

    public void AddProduct(string sku) => added.Add(sku);

    public void Connect()
    {
        Debug.Log("[Billing] connect");
        // Setup reports OK on every call in this stub, whereas the plugin reports a failed result
        // when billing cannot be set up.
        EngineHost.Post(() => ActionBillingSetupFinished?.Invoke(new BillingResult(BillingResult.OK, "connected")));
    }

    public void RetrieveProducDetails()
    {
        Debug.Log("[Billing] retrieve product details");
        EngineHost.Post(() =>
        {
            // The catalogue is keyed by the last part of each product id.
            using var catalogue = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Billing", "catalogue.json")));
            Inventory.Products.Clear();
            foreach (var sku in added)
            {
                if (catalogue.RootElement.TryGetProperty(sku.Substring(sku.LastIndexOf('.') + 1), out var item))
                    Inventory.Products.Add(new GoogleProductTemplate(sku, item.GetProperty("title").GetString(), item.GetProperty("price").GetString()));
            }
            ActionRetrieveProducsFinished?.Invoke(new BillingResult(BillingResult.OK, Inventory.Products.Count + " products"));
        });
    }

    public void Purchase(string sku)
    {
        var paid = approveNext;
        approveNext = false;
        if (paid) owned.Add(sku);
        Debug.Log("[Billing] purchase " + sku + (paid ? ": paid (approved by a test)" : ": unpaid"));
        var result = paid ? new BillingResult(BillingResult.OK, "purchased", sku) : new BillingResult(BillingResult.UNPAID, "unpaid: this store takes no payment", sku);
        EngineHost.Post(() => ActionProductPurchased?.Invoke(result));
    }

    public void Consume(string sku)
    {
        var wasOwned = owned.Remove(sku);
        Debug.Log("[Billing] consume " + sku + (wasOwned ? "" : ": not owned"));
        var result = wasOwned ? new BillingResult(BillingResult.OK, "consumed", sku) : new BillingResult(BillingResult.NOT_OWNED, "not owned", sku);
        EngineHost.Post(() => ActionProductConsumed?.Invoke(result));
    }

    /// <summary>Tests only: the next Purchase is answered paid. Nothing else makes a purchase paid.</summary>
    public void ApproveNextPurchaseForTest() => approveNext = true;
}

public class AndroidInventory
{
    public List<GoogleProductTemplate> Products { get; } = new List<GoogleProductTemplate>();
}

public class GoogleProductTemplate
{
    public GoogleProductTemplate(string sku, string title, string localizedPrice) { SKU = sku; Title = title; LocalizedPrice = localizedPrice; }
    public string SKU { get; }
    public string Title { get; }
    public string LocalizedPrice { get; }
}

public class GooglePurchaseTemplate
{
    internal GooglePurchaseTemplate(string sku) { SKU = sku; }
    public string SKU { get; }
}

public class BillingResult
{
    internal const int OK = 0, UNPAID = 1, NOT_OWNED = 8;

    public BillingResult(int response, string message, string sku = null) { Response = response; Message = message; Purchase = new GooglePurchaseTemplate(sku); }
    public int Response { get; }
    public string Message { get; }
    public GooglePurchaseTemplate Purchase { get; }
    public bool IsSuccess => Response == OK;
}
