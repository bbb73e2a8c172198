/*
 * Static bridge to an iOS StoreKit purchase manager. init wires up its events once and loads the
 * store, and buyItem and Restore start requests and hand back shared subjects. Transaction
 * callbacks credit coins or unlock a pack and save before notifying subscribers. Every caller gets
 * the same subject instance, so subscribers see results for all later transactions, not only their
 * own request.
 */
using System;
using UnityEngine;
using UniRx;

using SA.Common;
using SA.Common.Models;
using SA.Common.Pattern;

public class PaymentManager
{
    /// <summary>
    /// Product identifiers that UnlockProducts matches by exact string; each carrot id maps to a
    /// coin amount there.
    /// </summary>
    public const string carrot1              = "com.torlenor.miveno.korokorogudetama.shouyu_100";
    public const string carrot2              = "com.torlenor.miveno.korokorogudetama.shouyu_220";
    public const string carrot3              = "com.torlenor.miveno.korokorogudetama.shouyu_450";
    public const string carrot4              = "com.torlenor.miveno.korokorogudetama.shouyu_1250";
    public const string carrot5              = "com.torlenor.miveno.korokorogudetama.shouyu_2000";
    public const string carrot6              = "com.torlenor.miveno.korokorogudetama.shouyu_3000";
    public const string extrapack1           = "com.torlenor.miveno.korokorogudetama.extra_pack1";

    /// <summary>
    /// Pack name passed to PackDataCollection when the extra pack product is bought or restored.
    /// </summary>
    public const string extraPackName        = "SPack1";

    static Subject<bool> onRestoreComplete;

    /// <summary>
    /// Stops the same handlers from being added again when init runs more than once; LoadStore
    /// still runs on every call.
    /// </summary>
    static bool IsInitialized = false;

    static Subject<IOSStoreKitResult> onCompleted = null;
 
    public static void init ()
    {
        if (!IsInitialized) {
            IOSInAppPurchaseManager.OnVerificationComplete += HandleOnVerificationComplete;
            IOSInAppPurchaseManager.OnStoreKitInitComplete += OnStoreKitInitComplete;
            IOSInAppPurchaseManager.OnTransactionComplete += OnTransactionComplete;
            IOSInAppPurchaseManager.OnRestoreComplete += OnRestoreComplete;
            IsInitialized = true;
        }

        IOSInAppPurchaseManager.Instance.LoadStore (false);
    }

    public static IObservable<IOSStoreKitResult> buyItem (string productId)
    {
        IOSInAppPurchaseManager.Instance.BuyProduct (productId);
        // Created on first use and reused after that; the subject is never completed, so
        // subscribers should dispose or Take what they need.
        return onCompleted ?? (onCompleted = new Subject<IOSStoreKitResult> ());
    }

    public static IObservable<bool> Restore ()
    {
        IOSInAppPurchaseManager.Instance.RestorePurchases ();
        return onRestoreComplete ?? (onRestoreComplete = new Subject<bool> ());
    }



    static void UnlockProducts (string productIdentifier)
    {

        // Identifiers not listed fall through with no effect; each grant is followed by a Save.
        switch (productIdentifier) {
            case carrot1:
                UserCoinData.Instance.GainCoins (100);
                UserCoinData.Instance.Save ();
                break;

            case carrot2:
                UserCoinData.Instance.GainCoins (220);
                UserCoinData.Instance.Save ();
                break;

            case carrot3:
                UserCoinData.Instance.GainCoins (450);
                UserCoinData.Instance.Save ();
                break;

            case carrot4:
                UserCoinData.Instance.GainCoins (1250);
                UserCoinData.Instance.Save ();
                break;

            case carrot5:
                UserCoinData.Instance.GainCoins (2000);
                UserCoinData.Instance.Save ();
                break;

            case carrot6:
                UserCoinData.Instance.GainCoins (3000);
                UserCoinData.Instance.Save ();
                break;

            case extrapack1:
                PackDataCollection.Instance.UnlockPack (extraPackName);
                PackDataCollection.Instance.Save ();
                break;
            

        }
    }



   
    static void OnTransactionComplete (IOSStoreKitResult result)
    {
        Debug.Log ("OnTransactionComplete: " + result.ProductIdentifier);
        Debug.Log ("OnTransactionComplete: state: " + result.State);

        // Failed only logs, Purchased grants and then notifies, Restored grants and returns before
        // notifying buyItem subscribers, and any other state notifies without granting.
        switch (result.State) {
            case InAppPurchaseState.Failed:
                Debug.Log ("Transaction failed with error, code: " + result.Error.Code);
                Debug.Log ("Transaction failed with error, description: " + result.Error.Message);
                break;

            case InAppPurchaseState.Purchased:
                UnlockProducts (result.ProductIdentifier);
                break;

            case InAppPurchaseState.Restored:
                UnlockProducts (result.ProductIdentifier);
                return;

            default:
                break;
        }

        if (onCompleted != null)
            onCompleted.OnNext (result);
    }

    /// <summary>
    /// Forwards only whether the restore as a whole succeeded; individual restored products arrive
    /// through OnTransactionComplete.
    /// </summary>
    static void OnRestoreComplete (IOSStoreKitRestoreResult res)
    {
        if (onRestoreComplete != null)
            onRestoreComplete.OnNext (res.IsSucceeded);
    }

    /// <summary>
    /// Only logs the verification status and raw JSON; it does not affect crediting.
    /// </summary>
    static void HandleOnVerificationComplete (IOSStoreKitVerificationResponse response)
    {
        Debug.Log ("Transaction verification status: " + response.status.ToString ());
        Debug.Log ("ORIGINAL JSON: " + response.originalJSON);
    }

    
    /// <summary>
    /// Counts the products the store reports as available and logs the count, or logs the error;
    /// nothing else here depends on it.
    /// </summary>
    static void OnStoreKitInitComplete (Result result)
    {
        if (result.IsSucceeded) {
            int availableProductsCount = 0;
            foreach (IOSProductTemplate template in IOSInAppPurchaseManager.Instance.Products) {
                if (template.IsAvaliable) {

                    availableProductsCount++;
                }
            }

            Debug.Log ("StoreKit Init Succeeded Available products count: " + availableProductsCount);
        } else {
            Debug.Log ("StoreKit Init Failed Error code: " + result.Error.Code + "Error description:" + result
                        .Error.Message);

        }
    }
}
