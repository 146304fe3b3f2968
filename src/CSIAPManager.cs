/*
 * Wraps Google Play in-app billing from the Prime31 GoogleIAB plugin behind store-neutral
 * ProductInfo and TransactionInfo types and static events. Callers fill the product list with
 * QueryProductList, or locally with ClientQueryProductListSucceeded, and then buy with
 * PurchaseProduct. Plugin results reach the static handlers only while the component is enabled,
 * and are turned into onQueryProductListSucceeded, onPurchaseSucceeded or a failure event. At
 * Start the single instance exchanges a refresh token for an OAuth access token, and
 * VerifyTransaction later uses that token to check a purchase against the Google Play developer
 * endpoint. The product list, the last inventory results and the billing flag live in statics
 * shared by every path.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Prime31;

public class CSIAPManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake and never cleared here; VerifyTransaction needs it because coroutines
    /// must run on a MonoBehaviour.
    /// </summary>
    public static CSIAPManager instance
    {
        get;
        private set;
    }
    /// <summary>
    /// Stays false until the plugin raises its billing-supported event, and PurchaseProduct refuses
    /// every purchase while it is false.
    /// </summary>
    public static bool isBillingSupported
    {
        get;
        private set;
    }

    /// <summary>
    /// The constructor sets every field to an empty string, so unfilled fields read "" rather than
    /// null. For example, price stays "" when ClientQueryProductListSucceeded finds no IAP data for
    /// an id.
    /// </summary>
    public class ProductInfo
    {
        public ProductInfo()
        {
            productIdentifier = string.Empty;
            title = string.Empty;
            description = string.Empty;
            price = string.Empty;
            priceCurrencyCode = string.Empty;
        }

        public string productIdentifier { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public string price { get; set; }
        public string priceCurrencyCode { get; set; }
    }

    /// <summary>
    /// The Google path fills the product, order id, signature and originalJson but never the
    /// receipt. onPayResult fills only the product and transaction ids, so originalJson stays empty
    /// there.
    /// </summary>
    public class TransactionInfo
    {
        public TransactionInfo()
        {
            productIdentifier = string.Empty;
            transactionIdentifier = string.Empty;
            base64EncodedTransactionReceipt = string.Empty;
            signature = string.Empty;
            originalJson = string.Empty;
        }

        public string productIdentifier { get; set; }
        public string transactionIdentifier { get; set; }
        public string base64EncodedTransactionReceipt { get; set; }
        public string signature { get; set; }
        public string originalJson { get; set; }
    }

    /// <summary>
    /// Each raise checks for null first, so a result that arrives while nothing is subscribed is
    /// dropped.
    /// </summary>
    public static event Action<List<ProductInfo>> onQueryProductListSucceeded;
    public static event Action<string> onQueryProductListFailed;
    public static event Action<TransactionInfo> onPurchaseSucceeded;
    public static event Action<string> onPurchaseFailed;

    /// <summary>
    /// Passed to GoogleIAB.init in Start.
    /// </summary>
    [SerializeField] private string m_androidPublicKey = "your public key from the Android developer portal here";
    /// <summary>
    /// When false, Start skips billing init and the token request, so isBillingSupported stays
    /// false and PurchaseProduct fails at once.
    /// </summary>
    public bool m_IsUseIAP = true;
    /// <summary>
    /// The client id, secret and refresh token make up the form that RequestAccessToken posts.
    /// </summary>
    [SerializeField] private string m_clientId = "YOUR_GOOGLE_CLIENT_ID";
    [SerializeField] private string m_clientSecret = string.Empty;
    [SerializeField] private string m_refreshToken = "YOUR_GOOGLE_REFRESH_TOKEN";
    [SerializeField] private string m_appleId = "YOUR_APPLE_APP_ID";
    [SerializeField] string[] m_storeCountry;
    [SerializeField] bool m_sandbox = true;

    /// <summary>
    /// Empty until RequestAccessToken succeeds, and cleared again if it fails;
    /// VerifyGooglePlayTransaction reports -1 while it is empty.
    /// </summary>
    private string m_accessToken = string.Empty;
    /// <summary>
    /// The base of the verification URI; VerifyGooglePlayTransaction appends the package, product,
    /// purchase token and access token to it.
    /// </summary>
    private string m_googlePlayVerifyUrl = "https://www.googleapis.com/androidpublisher/v1.1/applications";
    static public bool s_IsTestPaymentData = false;
    static public bool s_IsTestPaymentError = false;
    static public bool s_IsSavePayment = false;
    static public bool s_IsWaitServerResult = false;

    /// <summary>
    /// Both lists are replaced wholesale on each successful inventory query.
    /// </summary>
    static List<GoogleSkuInfo> s_skus;
    public static List<GooglePurchase> s_purchases;

    /// <summary>
    /// Both query paths and GetItemByID share this list, and only QueryProductList clears it.
    /// </summary>
    static List<ProductInfo> s_productInfoList = new List<ProductInfo>();
    /// <summary>
    /// A second copy destroys only this component, so instance keeps pointing at the first one.
    /// </summary>
    void Awake()
    {
        if (instance != null)
        {
            GameObject.Destroy(this);
            return;
        }

        instance = this;
    }

    void Start()
    {
        // Runs before the IAP check, so conversion data is requested even with IAP off.
        AppsFlyer.getConversionData();
        if (m_IsUseIAP == false)
        {
            return;
        }

        Debug.Log("AndroidPublicKey:\n" + m_androidPublicKey);
        GoogleIAB.init(m_androidPublicKey);
        // The token arrives asynchronously, so a verification started before it lands reports -1.
        StartCoroutine(this.RequestAccessToken());
    }

    void OnDestroy()
    {
        GoogleIAB.unbindService();
    }



    /// <summary>
    /// Every subscription here is undone one-for-one in OnDisable, so plugin events reach the
    /// static handlers only while this component is enabled.
    /// </summary>
    void OnEnable()
    {
        GoogleIABManager.billingSupportedEvent += BillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += BillingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += QueryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += PurchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += PurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += PurchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += ConsumePurchaseFailedEvent;
    }

    void OnDisable()
    {
        GoogleIABManager.billingSupportedEvent -= BillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= BillingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= QueryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= QueryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= PurchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= PurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= PurchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= ConsumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= ConsumePurchaseFailedEvent;
    }
    /// <summary>
    /// Appends one ProductInfo per sku rather than replacing the list, which is why
    /// QueryProductList clears it first. For example, after a clear, two skus leave a list of two
    /// that is handed to the subscribers.
    /// </summary>
    static void QueryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        Debug.Log(string.Format("QueryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
        Prime31.Utils.logObject(purchases);
        Prime31.Utils.logObject(skus);

        s_purchases = purchases;
        s_skus = skus;

        // With no skus the list passes through unchanged and success is still raised.
        if (skus != null && skus.Count > 0)
        {
            for (int n = 0; n < skus.Count; n++)
            {
                ProductInfo info = new ProductInfo();

                info.productIdentifier = skus[n].productId;
                info.title = skus[n].title;
                info.description = skus[n].description;
                info.price = skus[n].price;
                info.priceCurrencyCode = skus[n].priceCurrencyCode;

                s_productInfoList.Add(info);
            }
        }

        if (CSIAPManager.onQueryProductListSucceeded != null)
        {
            Debug.Log("IAP M onQueryProductListSucceeded");
            CSIAPManager.onQueryProductListSucceeded(s_productInfoList);
        }
    }

    static void QueryInventoryFailedEvent(string error)
    {
        Debug.Log("QueryInventoryFailedEvent: " + error);

        if (CSIAPManager.onQueryProductListFailed != null)
        {
            CSIAPManager.onQueryProductListFailed(error);
        }
    }
    /// <summary>
    /// Only logs; success is reported through PurchaseSucceededEvent.
    /// </summary>
    static void PurchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
        Debug.Log(string.Format("PurchaseCompleteAwaitingVerificationEvent. purchaseData: {0}, signature: {1}", purchaseData, signature));
    }
    /// <summary>
    /// The revenue tracking sits inside the subscriber check, so a purchase is tracked only when
    /// something listens to onPurchaseSucceeded.
    /// </summary>
    static void PurchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("PurchaseSucceededEvent: " + purchase);

        if (CSIAPManager.onPurchaseSucceeded != null)
        {
            TransactionInfo info = new TransactionInfo();

            info.productIdentifier = purchase.productId;
            info.transactionIdentifier = purchase.orderId;
            info.signature = purchase.signature;
            info.originalJson = purchase.originalJson;
            CSIAPManager.onPurchaseSucceeded(info);

            // Each listed product id maps to a fixed revenue figure, and any other id reports 0.
            // For example, "mono.gp_dia650" sends "250".
            int productPrice = 0;
            if (info.productIdentifier == "mono.gp_dia175")
            {
                productPrice = 70;
            }
            if (info.productIdentifier == "mono.gp_dia260")
            {
                productPrice = 100;
            }
            if (info.productIdentifier == "mono.gp_dia650")
            {
                productPrice = 250;
            }
            if (info.productIdentifier == "mono.gp_dia1220")
            {
                productPrice = 450;
            }
            if (info.productIdentifier == "mono.gp_dia2700")
            {
                productPrice = 1000;
            }
            if (info.productIdentifier == "mono.gp_dia3750")
            {
                productPrice = 1500;
            }
            if (info.productIdentifier == "mono.gp_dia8400")
            {
                productPrice = 3000;
            }
            // Sent as one tracked purchase event that carries a quantity of 1 and the product id.
            Dictionary<string, string> revenueData = new Dictionary<string, string>();
            revenueData.Add("af_currency", "THB");
            revenueData.Add("af_revenue", productPrice.ToString());
            revenueData.Add("af_quantity", "1");
            revenueData.Add("af_content_id", info.productIdentifier);
            AppsFlyer.trackRichEvent("af_purchase", revenueData);
        }
    }

    /// <summary>
    /// The response code is only logged; subscribers receive just the error text.
    /// </summary>
    static void PurchaseFailedEvent(string error, int response)
    {
        Debug.Log("PurchaseFailedEvent: " + error + ", response: " + response);
        if (CSIAPManager.onPurchaseFailed != null)
        {
            CSIAPManager.onPurchaseFailed(error);
        }
    }

    /// <summary>
    /// Its results come back only as log lines from the two consume handlers below.
    /// </summary>
    public static void ConsumeProduct(string Id)
    {
        GoogleIAB.consumeProduct(Id);
    }

    static void ConsumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("ConsumePurchaseSucceededEvent: " + purchase);
    }

    static void ConsumePurchaseFailedEvent(string error)
    {
        Debug.Log("ConsumePurchaseFailedEvent: " + error);
    }
    
    public static void BillingSupportedEvent()
    {
        Debug.Log("BillingSupportedEvent");
        CSIAPManager.isBillingSupported = true;
    }

    static void BillingNotSupportedEvent(string error)
    {
        Debug.Log("BillingNotSupportedEvent: " + error);
        CSIAPManager.isBillingSupported = false;
    }

    /// <summary>
    /// Uses the transaction identifier as a status. "PayCancel" and "PayFailed" raise failures with
    /// the same text, an empty identifier raises "PurchaseProductCanceled", and anything else
    /// counts as success carrying only the product and transaction ids.
    /// </summary>
    public static void onPayResult(string productIdentifier, string transactionIdentifier)
    {
        if (transactionIdentifier.Equals("PayCancel"))
        {
            Debug.Log("onPayResult ... PayCancel");
            if (CSIAPManager.onPurchaseFailed != null)
            {
                CSIAPManager.onPurchaseFailed("PayCancel");
            }
        }
        else if (transactionIdentifier.Equals("PayFailed"))
        {
            Debug.Log("onPayResult ... PayFailed");
            if (CSIAPManager.onPurchaseFailed != null)
            {
                CSIAPManager.onPurchaseFailed("PayFailed");
            }
        }
        else if (string.IsNullOrEmpty(transactionIdentifier))
        {
            Debug.Log("onPayResult ... PurchaseProductCanceled");
            if (CSIAPManager.onPurchaseFailed != null)
            {
                CSIAPManager.onPurchaseFailed("PurchaseProductCanceled");
            }
        }
        else
        {
            Debug.Log("onPayResult ... Success");
            if (CSIAPManager.onPurchaseSucceeded != null)
            {
                TransactionInfo info = new TransactionInfo();

                info.productIdentifier = productIdentifier;
                info.transactionIdentifier = transactionIdentifier;
                CSIAPManager.onPurchaseSucceeded(info);
            }
        }
    }

    /// <summary>
    /// Linear search that returns the first match, or null when the id is absent or the list has
    /// not been filled yet.
    /// </summary>
    public ProductInfo GetItemByID(string ID)
    {
        foreach(ProductInfo info in s_productInfoList)
        {
            if (info.productIdentifier == ID)
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// Clears before querying so the success handler's appends start from empty; the results come
    /// back later through the inventory events.
    /// </summary>
    public static void QueryProductList(string[] productIdentifiers)
    {
        Debug.Log("QueryProductList "+productIdentifiers);

        s_productInfoList.Clear();

        GoogleIAB.queryInventory(productIdentifiers);
    }

    /// <summary>
    /// Builds the list without asking the store. The price is the localized "CurrencyCode" string
    /// followed by m_Price from local IAP data. For example, a code of "X" and a price of 100 give
    /// "X100", and an unknown id keeps an empty price.
    /// </summary>
    public static void ClientQueryProductListSucceeded(string[] productIdentifiers)
    {
        for (int n = 0; n < productIdentifiers.Length; n++)
        {
            ProductInfo info = new ProductInfo();

            info.productIdentifier = productIdentifiers[n];

            CSIAP data = CSDataCenter.s_instance.GetIAPData(productIdentifiers[n]);
            if (data != null)
            {
                info.price = Localization.Get("CurrencyCode") + data.m_Price.ToString();
            }

            s_productInfoList.Add(info);
        }

        if (CSIAPManager.onQueryProductListSucceeded != null)
        {
            CSIAPManager.onQueryProductListSucceeded(s_productInfoList);
        }
    }

    /// <summary>
    /// Fails synchronously while billing is unsupported; otherwise the outcome arrives later
    /// through the purchase events.
    /// </summary>
    public static void PurchaseProduct(string productIdentifier, string developerPayload = "")
    {
        if (CSIAPManager.isBillingSupported == false)
        {
            if (CSIAPManager.onPurchaseFailed != null)
            {
                CSIAPManager.onPurchaseFailed("Billing is not supported!");
            }
            return;
        }

        GoogleIAB.purchaseProduct(productIdentifier, developerPayload);
    }

    /// <summary>
    /// The int is -1 on any failure; otherwise it is the purchaseState from the verification
    /// response.
    /// </summary>
    public static event Action<int, TransactionInfo> onVerifyTransactionCompleted;
    public bool isSandBox
    {
        get
        {
            return m_sandbox;
        }
    }

    public void SetSandbox(bool isSandbox)
    {
        m_sandbox = isSandbox;
    }

    /// <summary>
    /// Static entry point; the work needs the instance because only a MonoBehaviour can start the
    /// coroutine.
    /// </summary>
    public static void VerifyTransaction(TransactionInfo info)
    {
        if (instance == null)
        {
            Debug.LogError("This script have to attatch to a GameObject.");
            return;
        }
        instance.StartCoroutine(instance.VerifyGooglePlayTransaction(info));
    }

    /// <summary>
    /// Posts the refresh-token grant. On an error it clears the token and stops; on success it
    /// keeps access_token if the reply contains it.
    /// </summary>
    IEnumerator RequestAccessToken()
    {
        var form = new WWWForm();
        form.AddField("refresh_token", m_refreshToken);
        form.AddField("client_id", m_clientId);
        form.AddField("client_secret", m_clientSecret);
        form.AddField("grant_type", "refresh_token");
        using (WWW requestAccessToken = new WWW("https://accounts.google.com/o/oauth2/token", form))
        {
            yield return requestAccessToken;
            if (!string.IsNullOrEmpty(requestAccessToken.error))
            {
                Debug.Log("Get access token error:\n" + requestAccessToken.error);
                m_accessToken = string.Empty;
                yield break;
            }
            Debug.Log("Get access token succeeded");
            Hashtable ht = MiniJSON.jsonDecode(requestAccessToken.text) as Hashtable;
            if (ht.ContainsKey("access_token"))
            {
                m_accessToken = ht["access_token"].ToString();
            }
        }
    }
    /// <summary>
    /// Two early exits report -1: one when there is no token, one when originalJson lacks a needed
    /// key. Otherwise it issues a GET and reports the result.
    /// </summary>
    IEnumerator VerifyGooglePlayTransaction(TransactionInfo info)
    {
        if (string.IsNullOrEmpty(m_accessToken))
        {
            Debug.Log("Verify Google's transaction error:\nno access token!");
            if (onVerifyTransactionCompleted != null)
            {
                onVerifyTransactionCompleted(-1, info);
            }
            yield break;
        }

        // Only purchases that carry originalJson from the Google path can supply these three keys.
        Hashtable ht = MiniJSON.jsonDecode(info.originalJson) as Hashtable;
        if (!ht.ContainsKey("packageName") || !ht.ContainsKey("productId") || !ht.ContainsKey("purchaseToken"))
        {
            Debug.Log("Verify Google's transaction error:\nData is not correct!");
            if (onVerifyTransactionCompleted != null)
            {
                onVerifyTransactionCompleted(-1, info);
            }
            yield break;
        }
        var packageName = ht["packageName"].ToString();
        var productId = ht["productId"].ToString();
        var purchaseToken = ht["purchaseToken"].ToString();

        // For example, package "p", product "x", token "t" and access token "a" give the base URL
        // followed by "/p/inapp/x/purchases/t?access_token=a".
        string uri = string.Format("{0}/{1}/inapp/{2}/purchases/{3}?access_token={4}", m_googlePlayVerifyUrl, packageName, productId, purchaseToken, m_accessToken);
        using (WWW requestVerify = new WWW(uri))
        {
            yield return requestVerify;

            // Stays -1 when the request fails.
            int result = -1;
            if (!string.IsNullOrEmpty(requestVerify.error))
            {
                Debug.Log("Verify Google Play's transaction error:\n" + requestVerify.error);
            }
            else
            {
                Debug.Log("Verify Google Play's transaction finished:\n" + requestVerify.text);
                ht = MiniJSON.jsonDecode(requestVerify.text) as Hashtable;
                // Only purchaseState becomes the result; the other parsed fields are not passed
                // on.
                string kind = ht["kind"].ToString();
                long purchaseTime = long.Parse(ht["purchaseTime"].ToString());
                int purchaseState = int.Parse(ht["purchaseState"].ToString());
                int consumptionState = int.Parse(ht["consumptionState"].ToString());
                string developerPayload = ht["developerPayload"].ToString();

                result = purchaseState;
            }
            if (onVerifyTransactionCompleted != null)
            {
                onVerifyTransactionCompleted(result, info);
            }
        }
    }
}
