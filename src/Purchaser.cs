using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class Purchaser : MonoBehaviour, IStoreListener
{
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    // Product identifiers for all products capable of being purchased: 
    // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
    // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
    // also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)

    // General product identifiers for the consumable, non-consumable, and subscription products.
    // Use these handles in the code to reference which product to purchase. Also use these values 
    // when defining the Product Identifiers on the store. Except, for illustration purposes, the 
    // kProductIDSubscription - it has custom Apple and Google identifiers. We declare their store-
    // specific mapping to Unity Purchasing's AddProduct, below.
    private static string kProductID250Coins = "250coins";
    private static string kProductID1000Coins = "1000coins";
    private static string kProductID2500Coins = "2500coins";
    private static string kProductID5000Coins = "5000coins";

    private static string kProductIDRemoveAds = "removeAds";
    private static string kProductIDSubscription = "subscription";

    // Apple App Store-specific product identifiers.
    private static string kProductNameApple250Coins = "skate.250coins";
    private static string kProductNameApple1000Coins = "skate.1000coins";
    private static string kProductNameApple2500Coins = "skate.2500coins";
    private static string kProductNameApple5000Coins = "skate.5000coins";
    private static string kProductNameAppleRemoveAds = "skate.removeAds";

    private static string kProductNameAppleSubscription = "com.unity3d.test.services.purchasing.subscription";

    // Google Play Store-specific product identifiers.
    private static string kProductNameGooglePlay250Coins = "skate.250coins";
    private static string kProductNameGooglePlay1000Coins = "skate.1000coins";
    private static string kProductNameGooglePlay2500Coins = "skate.2500coins";
    private static string kProductNameGooglePlay5000Coins = "skate.5000coins";
    private static string kProductNameGooglePlayRemoveAds = "skate.removeads";
    private static string kProductNameGooglePlaySubscription = "com.unity3d.test.services.purchasing.subscription";

    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(kProductID250Coins, ProductType.Consumable, new IDs()
        {
            { kProductNameApple250Coins, AppleAppStore.Name },
                { kProductNameGooglePlay250Coins, GooglePlay.Name },
        });
        // Continue adding the consumable products.
        builder.AddProduct(kProductID1000Coins, ProductType.Consumable, new IDs()
        {
            { kProductNameApple1000Coins, AppleAppStore.Name },
                { kProductNameGooglePlay1000Coins, GooglePlay.Name },
        });
        builder.AddProduct(kProductID2500Coins, ProductType.Consumable, new IDs()
        {
            { kProductNameApple2500Coins, AppleAppStore.Name },
                { kProductNameGooglePlay2500Coins, GooglePlay.Name },
        });
        builder.AddProduct(kProductID5000Coins, ProductType.Consumable, new IDs()
        {
            { kProductNameApple5000Coins, AppleAppStore.Name },
                { kProductNameGooglePlay5000Coins, GooglePlay.Name },
        });
        builder.AddProduct(kProductIDRemoveAds, ProductType.NonConsumable, new IDs()
        {
            { kProductNameAppleRemoveAds, AppleAppStore.Name },
                { kProductNameGooglePlayRemoveAds, GooglePlay.Name },
        });
        // And finish adding the subscription product. Notice this uses store-specific IDs, illustrating
        // if the Product ID was configured differently between Apple and Google stores. Also note that
        // one uses the general kProductIDSubscription handle inside the game - the store-specific IDs 
        // must only be referenced here. 
        builder.AddProduct(kProductIDSubscription, ProductType.Subscription, new IDs()
        {
            { kProductNameAppleSubscription, AppleAppStore.Name },
                { kProductNameGooglePlaySubscription, GooglePlay.Name },
        });

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void Buy250Coins()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductID250Coins);
    }

    public void Buy1000Coins()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductID1000Coins);
    }

    public void Buy2500Coins()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductID2500Coins);
    }

    public void Buy5000Coins()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductID5000Coins);
    }

    public void BuyRemoveAds()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDRemoveAds);
    }

    public void BuySubscription()
    {
        // Buy the subscription product using its the general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        // Notice how we use the general product identifier in spite of this ID being mapped to
        // custom store-specific identifiers above.
        BuyProductID(kProductIDSubscription);
    }

    void BuyProductID(string productId)
    {
        try
        {
            Handheld.StartActivityIndicator();
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    // ... report the product look-up failure situation  
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                    Handheld.StopActivityIndicator();
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
                // retrying initiailization.
                Debug.Log("BuyProductID FAIL. Not initialized.");
                Handheld.StopActivityIndicator();
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
            Handheld.StopActivityIndicator();
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Handheld.StopActivityIndicator();
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Handheld.StopActivityIndicator();

        int iCharge = 0;
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, kProductID250Coins, StringComparison.Ordinal))
        {
            // If the consumable item has been successfully purchased, add 250 coins to the player's in-game score.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            iCharge = 250;
        }
        // Or ... a consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductID1000Coins, StringComparison.Ordinal))
        {
            // If the consumable item has been successfully purchased, add 1000 coins to the player's in-game score.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            iCharge = 1000;
        }
        // Or ... a consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductID2500Coins, StringComparison.Ordinal))
        {
            // If the consumable item has been successfully purchased, add 2500 coins to the player's in-game score.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            iCharge = 2500;
        }
        // Or ... a consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductID5000Coins, StringComparison.Ordinal))
        {
            // If the consumable item has been successfully purchased, add 5000 coins to the player's in-game score.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            iCharge = 5000;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDRemoveAds, StringComparison.Ordinal))
        {
            // ... unlock or upgrade something
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt(GameOverController.kRemoveAllAds, 1);
            PlayerPrefs.Save();
            GameStoreController.instance.updateRemoveAdsButton();
        }
        // Or ... a subscription product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Or ... an unknown product has been purchased by this user.
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        if (iCharge > 0){
            var iScore = PlayerPrefs.GetInt(GameOverController.kTotalGameScore);
            iScore += iCharge;
            PlayerPrefs.SetInt(GameOverController.kTotalGameScore, iScore);
            PlayerPrefs.Save();
            GameStoreController.instance.updateGameScore();
        }
        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, 
        // and when that save is delayed.
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Handheld.StopActivityIndicator();
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
