/*
 * Connects the game to Unity IAP. It registers one consumable coin pack and a set of
 * non-consumable unlock and ad-removal products, starts purchases by product ID and applies each
 * completed purchase to the game's level data. Awake starts an asynchronous initialization whose
 * result arrives in OnInitialized or OnInitializeFailed; until OnInitialized has stored the
 * controller and extension provider, every Buy call does nothing. A purchase goes from a Buy
 * method through BuyProductID to the store and back into ProcessPurchase. ProcessPurchase matches
 * the ID, updates LevelData and hides the matching select-level panels. The store references and
 * price strings are static, so they outlive any single Purchaser instance.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Implements IStoreListener so UnityPurchasing.Initialize can send the initialization result and
/// every purchase outcome back to this object.
/// </summary>
class Purchaser : MonoBehaviour, IStoreListener
{
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// These IDs are both registered with the store and compared in ProcessPurchase, so they must
    /// match the IDs the store knows. Because these are public fields, values set on the component
    /// in the Unity editor replace these initializers.
    /// </summary>
    public string kProductIDCoins24 = "coins24";
    public string kProductIDRemoveAd = "remove_ad";
    public string kProductIDUnlockLevel2 = "unlock2";
    public string kProductIDUnlockLevel3 = "unlock3";
    public string kProductIDUnlockLevel4 = "unlock4";
    public string kProductIDUnlockLevel5 = "unlock5";
    public string kProductIDUnlockLevel6 = "unlock6";
    public string kProductIDUnlockLevel7 = "unlock7";
    public string kProductIDUnlockLevel8 = "unlock8";
    public string kProductIDUnlockLevel9 = "unlock9";
    public string kProductIDUnlockLevel10 = "unlock10";
    public string kProductIDUnlockLevel11 = "unlock11";
    public string kProductIDUnlockLevel12 = "unlock12";
    public string kProductIDUnlockLevel13 = "unlock13";
    public string kProductIDUnlockLevel14 = "unlock14";
    public string kProductIDUnlockLevel15 = "unlock15";
    public string kProductIDUnlockLevel16 = "unlock16";
    public string kProductIDUnlockLevel17 = "unlock17";
    public string kProductIDUnlockLevel18 = "unlock18";
    public string kProductIDUnlockAllLevel = "unlockall";

    /// <summary>
    /// These stay empty until OnInitialized reads the localized prices from store metadata; they
    /// are not refreshed after that.
    /// </summary>
    static public string productPriceStrCoins24 = string.Empty;
    static public string productPriceStrRemoveAd = string.Empty;
    static public string productPriceStrUnlockLevel = string.Empty;
    static public string productPriceStrUnlockAllLevel = string.Empty;

    /// <summary>
    /// Only the first instance becomes the singleton; later ones destroy their own game object in
    /// Awake.
    /// </summary>
    public static Purchaser singleton;

    /// <summary>
    /// Runs when the object loads. Because the store references are static, a Purchaser created
    /// after a successful initialization skips InitializePurchasing entirely.
    /// </summary>
    void Awake()
    {
        if (singleton == null)
        {
            singleton = this;
        }
        else if (singleton != this)
        {
            // Destroy is deferred, so the rest of Awake still runs for a duplicate; the static
            // controller check below then decides whether it also starts initialization.
            Destroy(gameObject);
        }

        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    /// <summary>
    /// Can be called again after a failed attempt. It returns at once when already connected;
    /// otherwise it builds the product catalog and hands it to UnityPurchasing.Initialize, which
    /// reports back asynchronously.
    /// </summary>
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add our products.
        builder.AddProduct(kProductIDCoins24, ProductType.Consumable);
        // Non-consumables are owned once, which makes them the products RestorePurchases can bring
        // back; only the coin pack above can be bought repeatedly.
        builder.AddProduct(kProductIDRemoveAd, ProductType.NonConsumable);
        builder.AddProduct(kProductIDUnlockLevel2, ProductType.NonConsumable);
        builder.AddProduct(kProductIDUnlockLevel3, ProductType.NonConsumable);
        builder.AddProduct(kProductIDUnlockLevel4, ProductType.NonConsumable);
        builder.AddProduct(kProductIDUnlockLevel5, ProductType.NonConsumable);
        builder.AddProduct(kProductIDUnlockLevel6, ProductType.NonConsumable);
        builder.AddProduct(kProductIDUnlockLevel7, ProductType.NonConsumable);
        builder.AddProduct(kProductIDUnlockLevel8, ProductType.NonConsumable);
        builder.AddProduct(kProductIDUnlockLevel9, ProductType.NonConsumable);
        builder.AddProduct(kProductIDUnlockLevel10, ProductType.NonConsumable);
        builder.AddProduct(kProductIDUnlockLevel11, ProductType.NonConsumable);
        builder.AddProduct(kProductIDUnlockLevel12, ProductType.NonConsumable);
        builder.AddProduct(kProductIDUnlockLevel13, ProductType.NonConsumable);
        builder.AddProduct(kProductIDUnlockLevel14, ProductType.NonConsumable);
        builder.AddProduct(kProductIDUnlockLevel15, ProductType.NonConsumable);
        builder.AddProduct(kProductIDUnlockLevel16, ProductType.NonConsumable);
        builder.AddProduct(kProductIDUnlockLevel17, ProductType.NonConsumable);
        builder.AddProduct(kProductIDUnlockLevel18, ProductType.NonConsumable);
        // The unlock-all product is registered separately, so the store tracks owning it apart
        // from owning the individual level products.
        builder.AddProduct(kProductIDUnlockAllLevel, ProductType.NonConsumable);

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Both references are set together only in OnInitialized, so this stays false while
    /// initialization is pending or after it has failed.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyCoins24()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDCoins24);        
    }

    /// <summary>
    /// Like the other Buy methods, this returns before the purchase finishes; LevelData.RemoveAd
    /// runs later, from ProcessPurchase.
    /// </summary>
    public void BuyRemoveAd()
    {
        BuyProductID(kProductIDRemoveAd);
    }

    /// <summary>
    /// Maps a level index to the product numbered one higher. BuyUnlockLevel(5) buys unlock6, and
    /// ProcessPurchase answers unlock6 with UnlockLevel(5), so the index round-trips unchanged.
    /// </summary>
    public void BuyUnlockLevel(int level)
    {
        string unlockLevelKey = kProductIDUnlockLevel2;
        // Cases 2 to 17 each pick the product numbered one higher; there is no case for 1, so it
        // goes to the default.
        switch (level)
        {            
            case 2:
                unlockLevelKey = kProductIDUnlockLevel3;
                break;
            case 3:
                unlockLevelKey = kProductIDUnlockLevel4;
                break;
            case 4:
                unlockLevelKey = kProductIDUnlockLevel5;
                break;
            case 5:
                unlockLevelKey = kProductIDUnlockLevel6;
                break;
            case 6:
                unlockLevelKey = kProductIDUnlockLevel7;
                break;
            case 7:
                unlockLevelKey = kProductIDUnlockLevel8;
                break;
            case 8:
                unlockLevelKey = kProductIDUnlockLevel9;
                break;
            case 9:
                unlockLevelKey = kProductIDUnlockLevel10;
                break;
            case 10:
                unlockLevelKey = kProductIDUnlockLevel11;
                break;
            case 11:
                unlockLevelKey = kProductIDUnlockLevel12;
                break;
            case 12:
                unlockLevelKey = kProductIDUnlockLevel13;
                break;
            case 13:
                unlockLevelKey = kProductIDUnlockLevel14;
                break;
            case 14:
                unlockLevelKey = kProductIDUnlockLevel15;
                break;
            case 15:
                unlockLevelKey = kProductIDUnlockLevel16;
                break;
            case 16:
                unlockLevelKey = kProductIDUnlockLevel17;
                break;
            case 17:
                unlockLevelKey = kProductIDUnlockLevel18;
                break;
            // Level 1 and any value outside 2 to 17, including 0 and negatives, fall back to
            // unlock2, which ProcessPurchase turns into UnlockLevel(1).
            default:
                unlockLevelKey = kProductIDUnlockLevel2;
                break;
        }

        BuyProductID(unlockLevelKey);
    }

    /// <summary>
    /// Its purchase calls UnlockAllLevel in ProcessPurchase and hides both unlock-all UI pieces
    /// there.
    /// </summary>
    public void BuyUnlockAllLevel()
    {
        BuyProductID(kProductIDUnlockAllLevel);
    }

    /// <summary>
    /// Starts a store purchase only when the store is initialized and the ID resolves to a product
    /// the store currently sells. In every other case it returns with no log and no callback, so
    /// the caller gets no response.
    /// </summary>
    private void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
            }
        }
        else
        {
        }
    }

    // Restore purchases using platform specific function
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        Debug.Log("RestorePurchases");
        // Restoring needs the extension provider, which exists only after OnInitialized, so an
        // early call just logs and stops.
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
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                if (result == true)
                {
                    // Restored products come back one by one through ProcessPurchase, which
                    // applies each of them exactly as it would a new purchase.
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");

                    // This callback runs later, so SelectLevelController.singleton must still
                    // exist when the store answers; both outcomes update the same tip, with true
                    // or false.
                    SelectLevelController.singleton.SetRestorePurchaseTips(true);
                }
                else
                {
                    // Restoration failed.
                    Debug.Log("RestorePurchases Failed");
                    // Only Apple platforms reach this callback; on other platforms the method just
                    // logs, and SetRestorePurchaseTips is never called.
                    SelectLevelController.singleton.SetRestorePurchaseTips(false);
                }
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

        // Store product price
        productPriceStrCoins24 = m_StoreController.products.WithID(kProductIDCoins24).metadata.localizedPriceString;
        // All these IDs were registered in InitializePurchasing, so WithID finds them in the
        // catalog; the price text comes from the store already localized.
        productPriceStrRemoveAd = m_StoreController.products.WithID(kProductIDRemoveAd).metadata.localizedPriceString;
        // Only the unlock2 product's price is read. This single string is stored for level
        // unlocks, and the prices of the other per-level products are not fetched.
        productPriceStrUnlockLevel = m_StoreController.products.WithID(kProductIDUnlockLevel2).metadata.localizedPriceString;
        // Like the three above, this is read only here, once per successful initialization.
        productPriceStrUnlockAllLevel = m_StoreController.products.WithID(kProductIDUnlockAllLevel).metadata.localizedPriceString;

        // Handle IAP UI at this time
        string sceneName = SceneManager.GetActiveScene().name;
        // Prices arrive asynchronously, so a select-level screen that is already open gets
        // refreshed here through InitDescription; in other scenes only the static strings change.
        if (sceneName.Equals("SelectLevelScene"))
        {
            SelectLevelController.singleton.InitDescription();
        }
    }


    /// <summary>
    /// Only logs. The store references stay null, so IsInitialized remains false and every Buy and
    /// restore call does nothing until a later InitializePurchasing call succeeds.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Checks the product ID against each known ID in turn and applies only the first match; an
    /// unknown ID changes nothing. Complete is returned in every case, so the store treats each
    /// delivered transaction as finished.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        Debug.Log("ProcessPurchase");
        // Comparisons are ordinal and case-sensitive against the field values, so changing a field
        // in the editor changes both what is sold and what is matched here.
        if (string.Equals(args.purchasedProduct.definition.id, kProductIDCoins24, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            // Add 24 coin into player's wallet
            if(SceneManager.GetActiveScene().name.IndexOf("Level") == 0)
            {
                // Coins are added only when the active scene's name begins with "Level" (IndexOf
                // returns 0); LevelData is updated first, then GameControl is told the purchase
                // finished.
                LevelData.singleton.CoinsPurchaseCompleted();

                GameControl.singleton.PurchaseComplete();
            }
        }
        // Or ... a non-consumable product has been purchased by this user.
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDRemoveAd, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            // Remove Ad
            LevelData.singleton.RemoveAd();

            // The ad flag in LevelData is set in any scene, but the panel and button are hidden
            // only while the select-level scene is active.
            if (SceneManager.GetActiveScene().name.Equals("SelectLevelScene"))
            {
                SelectLevelController.singleton.HideRemoveAdPanel();
                SelectLevelController.singleton.HideRemoveAdButton();
            }            
        }
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDUnlockLevel2, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            // Product unlockN unlocks index N-1: unlock2 gives 1 here and unlock18 gives 17,
            // matching the mapping in BuyUnlockLevel.
            LevelData.singleton.UnlockLevel(1);

            if (SceneManager.GetActiveScene().name.Equals("SelectLevelScene"))
            {
                // Only the single-level panel is hidden; the unlock-all panel and button stay as
                // they are.
                SelectLevelController.singleton.HideUnlockLevelPanel();
            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDUnlockLevel3, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            LevelData.singleton.UnlockLevel(2);

            if (SceneManager.GetActiveScene().name.Equals("SelectLevelScene"))
            {
                SelectLevelController.singleton.HideUnlockLevelPanel();
            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDUnlockLevel4, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            LevelData.singleton.UnlockLevel(3);

            if (SceneManager.GetActiveScene().name.Equals("SelectLevelScene"))
            {
                SelectLevelController.singleton.HideUnlockLevelPanel();
            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDUnlockLevel5, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            LevelData.singleton.UnlockLevel(4);

            if (SceneManager.GetActiveScene().name.Equals("SelectLevelScene"))
            {
                SelectLevelController.singleton.HideUnlockLevelPanel();
            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDUnlockLevel6, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            LevelData.singleton.UnlockLevel(5);

            if (SceneManager.GetActiveScene().name.Equals("SelectLevelScene"))
            {
                SelectLevelController.singleton.HideUnlockLevelPanel();
            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDUnlockLevel7, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            LevelData.singleton.UnlockLevel(6);

            if (SceneManager.GetActiveScene().name.Equals("SelectLevelScene"))
            {
                SelectLevelController.singleton.HideUnlockLevelPanel();
            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDUnlockLevel8, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            LevelData.singleton.UnlockLevel(7);

            if (SceneManager.GetActiveScene().name.Equals("SelectLevelScene"))
            {
                SelectLevelController.singleton.HideUnlockLevelPanel();
            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDUnlockLevel9, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            LevelData.singleton.UnlockLevel(8);

            if (SceneManager.GetActiveScene().name.Equals("SelectLevelScene"))
            {
                SelectLevelController.singleton.HideUnlockLevelPanel();
            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDUnlockLevel10, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            LevelData.singleton.UnlockLevel(9);

            if (SceneManager.GetActiveScene().name.Equals("SelectLevelScene"))
            {
                SelectLevelController.singleton.HideUnlockLevelPanel();
            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDUnlockLevel11, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            LevelData.singleton.UnlockLevel(10);

            if (SceneManager.GetActiveScene().name.Equals("SelectLevelScene"))
            {
                SelectLevelController.singleton.HideUnlockLevelPanel();
            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDUnlockLevel12, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            LevelData.singleton.UnlockLevel(11);

            if (SceneManager.GetActiveScene().name.Equals("SelectLevelScene"))
            {
                SelectLevelController.singleton.HideUnlockLevelPanel();
            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDUnlockLevel13, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            LevelData.singleton.UnlockLevel(12);

            if (SceneManager.GetActiveScene().name.Equals("SelectLevelScene"))
            {
                SelectLevelController.singleton.HideUnlockLevelPanel();
            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDUnlockLevel14, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            LevelData.singleton.UnlockLevel(13);

            if (SceneManager.GetActiveScene().name.Equals("SelectLevelScene"))
            {
                SelectLevelController.singleton.HideUnlockLevelPanel();
            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDUnlockLevel15, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            LevelData.singleton.UnlockLevel(14);

            if (SceneManager.GetActiveScene().name.Equals("SelectLevelScene"))
            {
                SelectLevelController.singleton.HideUnlockLevelPanel();
            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDUnlockLevel16, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            LevelData.singleton.UnlockLevel(15);

            if (SceneManager.GetActiveScene().name.Equals("SelectLevelScene"))
            {
                SelectLevelController.singleton.HideUnlockLevelPanel();
            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDUnlockLevel17, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            LevelData.singleton.UnlockLevel(16);

            if (SceneManager.GetActiveScene().name.Equals("SelectLevelScene"))
            {
                SelectLevelController.singleton.HideUnlockLevelPanel();
            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDUnlockLevel18, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            // unlock18 is the last per-level product and maps to index 17, the highest value
            // BuyUnlockLevel handles with its own case.
            LevelData.singleton.UnlockLevel(17);

            if (SceneManager.GetActiveScene().name.Equals("SelectLevelScene"))
            {
                SelectLevelController.singleton.HideUnlockLevelPanel();
            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDUnlockAllLevel, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            // Unlocking every level is a single LevelData call, not one UnlockLevel call per
            // index.
            LevelData.singleton.UnlockAllLevel();

            if (SceneManager.GetActiveScene().name.Equals("SelectLevelScene"))
            {
                // Both unlock-all UI pieces are hidden together, in the same pairing as the
                // ad-removal panel and button above.
                SelectLevelController.singleton.HideUnlockAllLevelPanel();
                SelectLevelController.singleton.HideUnlockAllButton();
            }
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// Only logs the store-specific ID and the reason; no game state or UI changes, so the caller
    /// of a Buy method sees nothing on failure.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }
}
