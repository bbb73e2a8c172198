/*
 * Registers and starts an i-mobile full-screen spot with this GameObject's name as the observer
 * and shows it on request. When that spot closes, it grants one coin and raises OnDidClose; the
 * other plugin callbacks only log. In the editor, Start and Show return early.
 */
using System;
using UnityEngine;

public class IMobileInterstitial : MonoBehaviour, IInterstitial
{
    void Start () 
	{
		if(Application.isEditor){ return; }
		IMobileSdkAdsUnityPlugin.registerFullScreen("YOUR_IMOBILE_PUBLISHER_ID","YOUR_IMOBILE_MEDIA_ID","YOUR_IMOBILE_INTERSTITIAL_SPOT_ID");
		IMobileSdkAdsUnityPlugin.addObserver(this.gameObject.name);
		IMobileSdkAdsUnityPlugin.start("YOUR_IMOBILE_INTERSTITIAL_SPOT_ID");
	}
	
	public event EventHandler<EventArgs> OnDidClose;
	
	public void Show () 
	{
		if(Application.isEditor){ return; }
		IMobileSdkAdsUnityPlugin.show("YOUR_IMOBILE_INTERSTITIAL_SPOT_ID");
	}
	
	private void imobileSdkAdsSpotDidReady(string spotId)
	{
		Debug.Log("imobileSdkAdsSpotDidReady");
	}

	private void imobileSdkAdsSpotDidShow(string spotId)
	{
		Debug.Log("imobileSdkAdsSpotDidShow");
	}
	
	private void imobileSdkAdsSpotDidClose(string spotId)
	{
		Debug.Log("imobileSdkAdsSpotDidClose");
		
		// Limits the reward and the event to this interstitial's spot, ignoring closes reported
		// for other spots.
		if (spotId == "YOUR_IMOBILE_INTERSTITIAL_SPOT_ID")
		{
            UserCoinData.Instance.GainOneCoin();

		    if (OnDidClose != null)
		    {
		        OnDidClose(this, EventArgs.Empty);
		    }
		}
        
	}
	
	private void imobileSdkAdsSpotDidFail(string spotId)
	{
		Debug.Log("imobileSdkAdsSpotDidFail");
	}
}
