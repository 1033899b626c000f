/*
 * Listens to Prime31 Google in-app billing events to unlock one full-version product and turn off
 * ads. A PlayerPrefs flag, read in Awake into the static IAP_ANDROID, records that the product is
 * owned; once it is stored, later sessions neither subscribe to billing events nor start billing
 * or refresh the ad. Start initialises billing, the billing-supported callback queries the
 * inventory for the listed SKU, and each owned purchase found, or a new successful purchase, runs
 * the unlock routine.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class IDGoogleIABEventListener : MonoBehaviour
{
    /// <summary>
    /// Static and shared by all instances; Awake overwrites it from PlayerPrefs before OnEnable and
    /// Start read it.
    /// </summary>
    static bool IAP_ANDROID = false;
    /// <summary>
    /// Product IDs queried once billing is reported as supported.
    /// </summary>
    private string[] AndroidSKUS = new string[] { "pl.lorlarix.canknockdownfull" };

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        IAP_ANDROID = PlayerPrefs.GetInt ("IAP_ANDROID", 0) != 0;
    }

    private void OnEnable()
    {
        // Handlers are attached only while the product isn't owned. purchaseAndroidProduct writes
        // PlayerPrefs but not this static, so OnDisable's matching check agrees within a session.
        if (!IAP_ANDROID) {
            // Listen to all billing events
            GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
            GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
            GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
            GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
            GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
            GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
            GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
            GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
            GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
        }
    }

    private void OnDisable()
    {
        if (!IAP_ANDROID) {
            // Remove all event handlers
            GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
            GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
            GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
            GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
            GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
            GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
            GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
            GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
            GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
        }
    }

    public void Start()
    {
        if (!IAP_ANDROID) {
            var key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

            // replace this with your public key!!
            GoogleIAB.init(key);

            AdMobAndroid.refreshAd();
        }
    }

    private void purchaseAndroidProduct()
    {
        if (!IAP_ANDROID) {
            // Stores the owned flag and a reload request. IAP_ANDROID stays false until the next
            // Awake reads it, so repeated calls in one session repeat these writes.
            PlayerPrefs.SetInt ("IAP_ANDROID", 1);
            PlayerPrefs.SetInt ("ReloadLevel", 1);
            
            // DisableAds is called only when ReklamyManaga.instance is set.
            if (ReklamyManaga.instance)
            {
                ReklamyManaga.instance.DisableAds();
            }
        }
    }

    private void purchaseSucceededEvent(GooglePurchase purchase)
    {
        purchaseAndroidProduct ();
        // Also marks the purchase under its own product ID.
        PlayerPrefs.SetInt (purchase.productId, 1);
    }

    private void billingSupportedEvent()
    {
        PlayerPrefs.SetInt ("billingSupportedEvent", 1);
        GoogleIAB.queryInventory(AndroidSKUS);
    }

    private void billingNotSupportedEvent(string error)
    {
        PlayerPrefs.SetInt ("billingSupportedEvent", 0);
    }

    private void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        // Each owned purchase runs the unlock without checking its product ID; an empty list
        // changes nothing.
        foreach (GooglePurchase purchase in purchases)
        {
            purchaseAndroidProduct();
        }
    }

    private void queryInventoryFailedEvent(string error)
    {
    }

    private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
    }

    private void purchaseFailedEvent(string error)
    {
    }

    private void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
    }

    private void consumePurchaseFailedEvent(string error)
    {
    }

    [Conditional("ENABLE_LOGS")]
    private void Log(string log)
    {
        Debug.Log(log);
    }
}
