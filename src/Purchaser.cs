using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener
{
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    private static string localizedPriceString;

    /// <summary>
    /// The general product id is the one looked up and matched in ProcessPurchase; itunesProdId is
    /// not referenced here.
    /// </summary>
    private string internalProdId = "Unlock All Levels";
    private string itunesProdId = "TFPC010";

    #region public methods

    public void BuyProduct()
    {
        string productID = internalProdId;

        try
        {
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productID);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet.
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            // ... log the exception.
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    public string GetLocalizedPrice()
    {
        // If Purchasing has been initialized ...
        if (!IsInitialized())
        {
            Debug.Log("IAP not initialized.");
            return string.Empty;
        }

        return localizedPriceString;
    }

    /// <summary>
    /// Only returns early when initialized; it starts no initialization itself.
    /// </summary>
    public void InitializePurchasing()
    {
        // If Purchasing has already been set up ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }
    }

    /// <summary>
    /// Both references are set in OnInitialized, so this is true only after a successful initialize
    /// callback.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    #endregion

    #region private methods

    /// <summary>
    /// Called when Unity IAP has successfully initialized.
    /// </summary>
    /// <param name="controller">Controller.</param>
    /// <param name="extensions">Extensions.</param>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;

        // Each product overwrites the string, so the price kept is the last product's; with no
        // products it stays null.
        for (int i = 0; i < controller.products.all.Length; i++)
        {
            localizedPriceString = controller.products.all[i].metadata.localizedPriceString;
        }

        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// Called when Unity IAP encounters an unrecoverable initialization error.
    ///
    /// Note that this will not be called if Internet is unavailable; Unity IAP
    /// will attempt initialization until it becomes available.
    /// </summary>
    /// <param name="error">Error.</param>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Called when a purchase fails.
    /// </summary>
    /// <param name="product">Product.</param>
    /// <param name="failureReason">Failure reason.</param>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));

        ControlStatic.getInstance().PurchaseFail();
    }

    /// <summary>
    /// Called when a purchase completes.
    /// </summary>
    /// <param name="args">The purchased product.</param>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (args.purchasedProduct.definition.id == internalProdId)
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));

            ControlStatic.getInstance().PurchaseFail();
        }

        // Complete is returned for recognized and unrecognized products alike, so the store never
        // redelivers either.
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// Restores the purchases.
    /// </summary>
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // Only logs; no restore call is made on any platform.
            Debug.Log("RestorePurchases started ...");
        }
        // Otherwise ...
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
    #endregion

    #region MonoBehaviour
    /// <summary>
    /// Fields are static, so an initialized controller survives across instances and scenes.
    /// </summary>
    public void Init()
    {
        if (m_StoreController == null) InitializePurchasing();
    }
    #endregion
}
