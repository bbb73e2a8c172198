/*
 * Wraps the Android in-app billing client in static calls and turns its purchase and consume
 * callbacks into two shared observable streams. init registers the coin and pack SKUs, hooks the
 * purchase, consume and setup callbacks, and connects. When setup succeeds, product details are
 * requested, and isInited turns true only when that retrieval succeeds. A successful purchase
 * grants coins or unlocks a pack, saves, and then consumes the SKU before the result goes to
 * purchase subscribers. Purchase and consume return the same subjects on every call, so a
 * subscriber sees results for every SKU, not just the one it asked for.
 */
using UnityEngine;
using System;
using UniRx;

public class GooglePaymentManager : MonoBehaviour
{
	/// <summary>
	/// Set only by OnRetrieveProductsFinised on success; init returns early once it is true.
	/// </summary>
	private static bool _isInited = false;
	/// <summary>
	/// Plain UniRx subjects do not replay, so a result emitted before someone subscribes is lost to
	/// them.
	/// </summary>
	private static Subject<BillingResult> onPurchaseCompleted = new Subject<BillingResult>();
	private static Subject<BillingResult> onConsumeCompleted = new Subject<BillingResult>();
	
	public const string carrot1 = "com.torlenor.miveno.korokorogudetama.shouyu_100";
	public const string carrot2 = "com.torlenor.miveno.korokorogudetama.shouyu_220";
	public const string carrot3 = "com.torlenor.miveno.korokorogudetama.shouyu_450";
	public const string carrot4 = "com.torlenor.miveno.korokorogudetama.shouyu_1250";
	public const string carrot5 = "com.torlenor.miveno.korokorogudetama.shouyu_2000";
	public const string carrot6 = "com.torlenor.miveno.korokorogudetama.shouyu_3000";
    public const string extrapack1 = "com.torlenor.miveno.korokorogudetama.extra_pack1";
    /// <summary>
    /// Pack name unlocked in PackDataCollection when the extra pack SKU is bought.
    /// </summary>
    public const string extraPackName = "SPack1";

    public static void init(){
		if (_isInited) {
			return;	
		}
		
		AndroidInAppPurchaseManager.Client.AddProduct(carrot1);
		AndroidInAppPurchaseManager.Client.AddProduct(carrot2);
		AndroidInAppPurchaseManager.Client.AddProduct(carrot3);
		AndroidInAppPurchaseManager.Client.AddProduct(carrot4);
		AndroidInAppPurchaseManager.Client.AddProduct(carrot5);
		AndroidInAppPurchaseManager.Client.AddProduct(carrot6);
        AndroidInAppPurchaseManager.Client.AddProduct(extrapack1);

		// You'll be notified about purchase resilt with this event
		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;

		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;

		AndroidInAppPurchaseManager.Client.Connect ();
	}
	
	/// <summary>
	/// Starts the purchase and returns at once; the result arrives later through OnProductPurchased
	/// on the shared stream, alongside results for any other SKU.
	/// </summary>
	public static IObservable<BillingResult> Purchase(string SKU){
		AndroidInAppPurchaseManager.Client.Purchase(SKU);
		return onPurchaseCompleted;
	}
	
	public static IObservable<BillingResult> consume(string SKU){
		AndroidInAppPurchaseManager.Client.Consume (SKU);
		return onConsumeCompleted;
	}
	public static bool isInited {
		get { return _isInited; }
	}

	
	private static void OnProcessingPurchasedProduct(BillingResult result){
		// Failed purchases are forwarded unchanged, with no grant and no consume.
		if (!result.IsSuccess) {
            onPurchaseCompleted.OnNext (result);
			return;
		}
		
		// Each coin SKU adds its own count (carrot3 adds 450) and saves before the consume request
		// is sent; consuming lets the same SKU be bought again. An unknown SKU grants nothing but
		// is still forwarded below.
		switch (result.Purchase.SKU) {
		case carrot1:
			SingletonMonoBehaviourFast<UserCoinData>.Instance.GainCoins(100);
			SingletonMonoBehaviourFast<UserCoinData>.Instance.Save();
			// The returned stream is ignored here; the consume outcome reaches onConsumeCompleted
			// through OnProductConsumed.
			consume (carrot1);
			break;
		case carrot2:
			SingletonMonoBehaviourFast<UserCoinData>.Instance.GainCoins(220);
			SingletonMonoBehaviourFast<UserCoinData>.Instance.Save();
			consume (carrot2);
			break;
		case carrot3:
			SingletonMonoBehaviourFast<UserCoinData>.Instance.GainCoins(450);
			SingletonMonoBehaviourFast<UserCoinData>.Instance.Save();
			consume (carrot3);
			break;
		case carrot4:
			SingletonMonoBehaviourFast<UserCoinData>.Instance.GainCoins(1250);
			SingletonMonoBehaviourFast<UserCoinData>.Instance.Save();
			consume (carrot4);
			break;
		case carrot5:
			SingletonMonoBehaviourFast<UserCoinData>.Instance.GainCoins(2000);
			SingletonMonoBehaviourFast<UserCoinData>.Instance.Save();
			consume (carrot5);
			break;
		case carrot6:
			SingletonMonoBehaviourFast<UserCoinData>.Instance.GainCoins(3000);
			SingletonMonoBehaviourFast<UserCoinData>.Instance.Save();
			consume (carrot6);
			break;
        case extrapack1:
            SingletonMonoBehaviourFast<PackDataCollection>.Instance.UnlockPack(extraPackName);
            SingletonMonoBehaviourFast<PackDataCollection>.Instance.Save();
            consume(extrapack1);
            break;
		}
		
	    // Emitted after the grant and save, so subscribers reacting to it see the updated coin or
	    // pack data.
	    onPurchaseCompleted.OnNext (result);
	}
	
	private static void OnProcessingConsumeProduct(BillingResult result){
        onConsumeCompleted.OnNext(result);
	}	
	
    private static void OnProductPurchased(BillingResult result){
		OnProcessingPurchasedProduct (result);
		
		Debug.Log("Purchased Responce: " + result.Response.ToString() + " " + result.Message);
	}
	
    private static void OnProductConsumed(BillingResult result){
		OnProcessingConsumeProduct (result);
		Debug.Log("Cousume Responce: " + result.Response.ToString() + " " + result.Message);
	}
	
	//When connection finished
    private static void OnBillingConnected(BillingResult result){
		// Detaches itself so the setup result is handled only once.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		if(result.IsSuccess) {		
			//Store connection is Successful. Next we loading product and customer purchasing details
			AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished  += OnRetrieveProductsFinised;
		}
		
		Debug.Log("Connection Responce: " + result.Response.ToString() + " " +  result.Message);
	}
	
	//Product and purchase retrieving process finished
    private static void OnRetrieveProductsFinised(BillingResult result){
		// Also one-shot; a failed retrieval leaves isInited false and this handler removed.
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
		
		if(result.IsSuccess) {
			_isInited = true;
		}
		Debug.Log("Connection Response: " + result.Response.ToString() + " " +  result.Message);
	}
}
