/*
 * Starts AppsFlyer tracking when its object first runs, stays alive across scene loads and exposes
 * itself through a static instance. It logs a launch event, requests install conversion data, and
 * registers billing-validation listeners whose replies arrive by method name on this component.
 * Purchases come in through two paths. purchaseSucceededEvent maps a product ID to a revenue
 * string. PurchaseVerification unpacks a store receipt and passes it to AppsFlyer receipt
 * validation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public class AppsflyerStartUp : MonoBehaviour {


	public static AppsflyerStartUp instance;

	private static Dictionary<string, int> aav;
	public static Dictionary<string,string> purchaseValue = new Dictionary<string, string>();
	public string revenueStr = "0.0";
	string tmpPrevOrderReceipt;
	Prime31.GooglePurchase microTrans =null;

	void Start()
	{		
		// Set in Start, so instance is still null for any caller that runs before this object has
		// started.
		instance = this;
		DontDestroyOnLoad(transform.gameObject);
		AppsFlyer.setAppsFlyerKey ("YOUR_APPSFLYER_DEV_KEY");
		// Empty string when no receipt was stored before.
		tmpPrevOrderReceipt = PlayerPrefs.GetString("tmpPrevOrderReceipt", "");
		AppsFlyer.setCollectIMEI (true);

		AppsFlyer.setAppID ("com.meldazo.glamourcasinohd");
		AppsFlyer.init ("YOUR_APPSFLYER_DEV_KEY");

		Dictionary<string, string> data = new Dictionary<string, string>();
		AppsFlyer.trackRichEvent("AppLaunch",data);

	
		//for fetching conversion data
		AppsFlyer.loadConversionData("AppsFlyerStartUp","didReceiveConversionData","didReceiveConversionDataWithError");
		AppsFlyer.getConversionData();

		//For Android
		AppsFlyer.createValidateInAppListener("AppsFlyerStartUp", "onInAppBillingSuccess", "onInAppBillingFailure");

	}


	public void didReceiveConversionData(string conversionData)
	{
		Debug.LogError("AppsFlyerTrackerCallbacks:: got conversion data = " + conversionData);
		// Organic or not is decided by a plain substring test on the raw data: any "Non" in it
		// counts as non-organic.
		if(conversionData.Contains("Non"))
		{
			Debug.LogError("Non Organic install");
		}else
		{
			Debug.LogError("Organic install");
		}
	}

	public void didReceiveConversionDataWithError(string error)
	{
		Debug.LogError("error in conversion" + error);
	}

	public void ParseConversionData(string conversionData)
	{
	}

	void OnDestroy()
	{
	}

	public void purchaseSucceededEvent(Prime31.GooglePurchase purchase )
	{
		microTrans=purchase;
		Debug.LogError("purchaseSucceededEvent");
		// An unlisted product ID leaves revenueStr at its previous value, "0.0" at first.
		switch(purchase.productId)
		{
		case "com.meldazo.glamourcasinohd.500000":
			revenueStr="0.99";
			break;
		case "com.meldazo.glamourcasinohd.1800000":
			revenueStr="2.99";
			break;
		case "com.meldazo.glamourcasinohd.3000000":
			revenueStr="4.99";
			break;
		case "com.meldazo.glamourcasinohd.8000000":
			revenueStr="9.99";
			break;
		case "com.meldazo.glamourcasinohd.25000000":
			revenueStr="19.99";
			break;
		case "com.meldazo.glamourcasinohd.100000000":
			revenueStr="49.99";
			break;
		case "com.meldazo.glamourcasinohd.500000000":
			revenueStr="99.99";
			break;
		}
		purchaseValue.Clear();
	}

	public void onInAppBillingSuccess()
	{
		Debug.LogError("AppsFlyerTrackerCallbacks:: got onInAppBillingSuccess succcess");
		Debug.LogError("revenue str  = "+revenueStr);
	}

	public void onInAppBillingFailure(string error)
	{
		Debug.LogError("AppsFlyerTrackerCallbacks:: got onInAppBillingFailure error = " + error);
		Debug.LogError("revenue str  failure");
		Debug.LogError("revenue str fail "+error);

	}

	public void PurchaseVerification(Product purchaseProduct, string price)
	{
		Debug.LogError("RECEIPT: " + purchaseProduct.receipt);

		//Verification process
		string base64EncodedPublicKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

		// The receipt is JSON with Store and Payload, and Payload is itself a JSON string holding
		// the purchase json and its signature; a missing key throws KeyNotFoundException.
		Dictionary<string,object> dict = MiniJson.JsonDecode(purchaseProduct.receipt) as Dictionary<string, object>;
		string store = (string)dict["Store"];
		string payload = (string)dict["Payload"];
		Dictionary<string,object> payloadDict = MiniJson.JsonDecode(payload) as Dictionary<string,object>;
		string json = (string)payloadDict["json"];
		string sig = (string)payloadDict["signature"];
		Debug.LogError("sig: " + sig);
		Debug.LogError("json: " + json);

		// The price is reported in USD, with purchaseValue passed as the extra event values.
		AppsFlyer.validateReceipt (base64EncodedPublicKey, json, sig, price, "USD", purchaseValue);

		AppsFlyer.createValidateInAppListener("AppsFlyerStartUp", "onInAppBillingSuccess", "onInAppBillingFailure");

	}
}
