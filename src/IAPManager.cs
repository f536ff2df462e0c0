/*
 * Runs Unity IAP for a single consumable product and turns a verified purchase into a NoAds event.
 * Start calls InitializePurchasing, and the store's OnInitialized callback stores the controller
 * and extensions. Until both are set, buying and restoring only log, and the price lookup returns
 * an empty string; the subscription check returns false while the controller is unset. A purchase
 * goes from BuyProductID to InitiatePurchase, then the store calls ProcessPurchase, which checks
 * the receipt locally with the tangle data before broadcasting the event.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;


public class IAPManager : MonoBehaviour, IStoreListener {
    /// <summary>
    /// Set only by OnInitialized; IsInitialized needs both this and extensions.
    /// </summary>
    private IStoreController controller;
    private IExtensionProvider extensions;

    // 这是你在App Store Connect中注册的IAP ID。  
    public const string INAPP_ID = "mm_noads";

    private ConfigurationBuilder builder;

    private void Awake()
    {
    }
    private void Start()
    {
        InitializePurchasing();
    }
    public void InitializePurchasing()
    {
        // A call after initialization has completed is a no-op, so Start and external callers can
        // both call this.
        if (IsInitialized())
        {
            return;
        }

        builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Registered as Consumable, so it can be bought repeatedly; this id is also the only one
        // ProcessPurchase acts on.
        builder.AddProduct(INAPP_ID, ProductType.Consumable);
        // 完成初始化的操作  
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return controller != null && extensions != null;
    }
    #region 初始化成功和失败   
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("IAP: Initialized successfully");
        this.controller = controller;
        this.extensions = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }
    #endregion  

    #region 购物  

    public void BuyProductID(string productId)
    {
        if (IsInitialized())
        {

            // WithID can return null for an unknown id; that case and a product the store marks
            // unavailable both end in the failure log below.
            Product product = controller.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                controller.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    /// <summary>  
    /// 获取商品价格  
    /// </summary>  
    /// <param name="productId"></param>  
    /// <returns></returns>  
    public string GetProductPrice(string productId)
    {
        if (IsInitialized())
        {
            Product product = controller.products.WithID(productId);
            return product.metadata.localizedPriceString;
        }
        return string.Empty;
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // Starts true and is cleared by either check below, so a purchase passes only if the
        // receipt validates and every receipt entry names the purchased product. Example: a
        // receipt whose single entry carries a different product id sets this to false and no
        // event fires.
        bool validPurchase = true;

        // The validator checks the receipt on the device against the Google Play and Apple tangle
        // data and the app's identifier.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
        try
        {
            var result = validator.Validate(e.purchasedProduct.receipt);
            Debug.Log("Receipt is valid. Contents:");
            foreach (IPurchaseReceipt productReceipt in result)
            {
                if (productReceipt.productID != e.purchasedProduct.definition.id)
                {
                    Debug.Log("Invalid receipt data");
                    validPurchase = false;
                }
            }
        }
        catch (IAPSecurityException)
        {
            Debug.Log("Invalid receipt, not unlocking content");
            validPurchase = false;
        }

        if (validPurchase)
        {
            switch (e.purchasedProduct.definition.id)
            {
                case INAPP_ID:
                    buySuccess();
                    break;
            }
        }
        // Complete is returned for valid and invalid receipts alike, telling the store the
        // transaction is finished either way.
        return PurchaseProcessingResult.Complete;
    }
    #endregion  
    #region  消息处理  
    /// <summary>  
    /// 购物失败  
    /// </summary>  
    public void OnPurchaseFailed(Product p, PurchaseFailureReason r)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
        p.definition.storeSpecificId, r));
    }



    /// <summary>  
    /// 恢复购买  
    /// </summary>  
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
        // Restoring is requested only on Apple platforms; elsewhere it just logs.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.tvOS)
        {
            Debug.Log("RestorePurchases started ...");
            var apple = extensions.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions(OnTransactionsRestored);
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
    /// <summary>  
    /// 从AppleStore获取交易结果 
    /// </summary>  
    private void OnTransactionsRestored(bool success)  //从AppStore获取交易结果
    {
        Debug.Log("Transactions restored " + success);
    }
    #endregion  

    public void myBuy(string productId)
    {
        BuyProductID(productId);
    }

    /// <summary>  
    /// 购物成功  
    /// </summary>  
    private void buySuccess()
    {
        print("buy Noads success---------------------");

        // Broadcast with a null payload, so NoAds listeners must not rely on the parameter.
        Singleton.Instance.m_EventMgr.DisEvent(EventName.NoAds, null);
    }
    private void buyLife()
    {
        print("buyLife success---------------------");

        Singleton.Instance.m_EventMgr.DisEvent(EventName.AddLifeCallBack, null);
    }
    /// <summary>
    /// 金币翻倍
    /// </summary>
    private void buyDoubleCoin()
    {
        print("buyDoubleCoin success---------------------");

        Singleton.Instance.m_EventMgr.DisEvent(EventName.DoubleCoinCallBack, null);
    }
    /// <summary>  
    /// 订阅是否过期  
    /// </summary>  
    /// <returns></returns>  
    public bool checkIsSubcripted()
    {
        // Validates the stored receipt of the INAPP_ID product and judges it by its first entry
        // only; a missing controller, product or receipt, or any exception from validation, yields
        // false.
        try
        {
            if (controller != null)
            {
                Product m_subscriptedProduct = controller.products.WithID(INAPP_ID);
                var validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
                                                                 AppleTangle.Data(), Application.identifier);
                IPurchaseReceipt[] result = null;
                if (m_subscriptedProduct != null && !string.IsNullOrEmpty(m_subscriptedProduct.receipt))
                {
                    result = validator.Validate(m_subscriptedProduct.receipt);
                }
                else
                {
                    return false;
                }
                return isSubscriptionActive(result[0] as GooglePlayReceipt);
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }

        return false;
    }

    /// <summary>  
    /// 订阅是否到期
    /// </summary>  
    /// <param name="googleReceipt"></param>  
    /// <returns></returns>  
    public bool isSubscriptionActive(GooglePlayReceipt googleReceipt)
    {
        // True only for a Google Play receipt whose state is Purchased; a null argument, as
        // happens when checkIsSubcripted's first entry is not a Google receipt, gives false.
        bool isValid = false;
        GooglePlayReceipt prod = googleReceipt as GooglePlayReceipt;
        if (prod != null)
        {
            if (prod.purchaseState == GooglePurchaseState.Purchased)
            {
                // 这是一个有效的生产订阅  
                isValid = true;
            }
        }
        return isValid;
    }
}
