using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Keeps the saved unlock state of each bundle in an XML file under persistentDataPath, and listens
/// for Unity IAP events for the single non-consumable product.
/// </summary>
public class BundleSettings : MonoBehaviour, IStoreListener
{
    public Intro intro;
    public Main main;

    public static BundleSettingData data;
    public static BundleSettings instance;
    public static bool unlocked;

    static IStoreController m_StoreController;          // The Unity Purchasing system.
    static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    public static string productID = "com.briribex.fietescarsfullversion";

	public static GameObject loadingIndicator;

    void Awake()
    {
        // setData, getBundle and restoreBundle all go through instance, so they must not run
        // before this Awake.
        instance = this;
    }

    public static void setData()
    {
        // If the saved file is missing or unreadable, the default file from Resources is copied
        // over it and read again. A second failure is not caught.
        try
        {
            data = loadData();
        }
        catch (System.Exception)
        {
            resetData();
            data = loadData();
        }

        // The static unlocked flag mirrors the stored status of this bundle name.
        unlocked = getBundleStatus("CyraliaCars_Fullversion");

        if (!unlocked)
        {
            // The store is set up only while the bundle is locked. Once unlocked, the controller
            // stays null, so getPrice returns an empty string.
            if (m_StoreController == null)
            {
                instance.InitializePurchasing();
            }
        }

        // The intro starts after the data is loaded, whether or not the store is set up.
        if (instance.intro != null)
            instance.intro.startIntro();
    }

    static BundleSettingData loadData()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(BundleSettingData));
        using FileStream stream = new FileStream(Path.Combine(Application.persistentDataPath, "bundleSettings.xml"), FileMode.Open);

        // This also assigns the static data field, not just the return value.
        data = serializer.Deserialize(stream) as BundleSettingData;

        stream.Close();

        return data;

    }

    static void resetData()
    {
        XmlDocument doc = new XmlDocument();
        // No external resources are resolved while the default XML is parsed.
        doc.XmlResolver = null;
        TextAsset textAsset = (TextAsset)Resources.Load("AppContent/bundleSettings");
        doc.LoadXml(textAsset.text);
        doc.Save(Path.Combine(Application.persistentDataPath, "bundleSettings.xml"));
    }

    public static void saveData()
    {

        XmlSerializer serializer = new XmlSerializer(typeof(BundleSettingData));
        // FileMode.Create truncates the existing file, so the whole data set is rewritten on each
        // save.
        FileStream stream = new FileStream(Path.Combine(Application.persistentDataPath, "bundleSettings.xml"), FileMode.Create);

        serializer.Serialize(stream, data);

        stream.Close();

    }

    public static string getPrice()
    {
        string priceString = string.Empty;

        if (!unlocked)
        {

            // Only one product is registered, so element 0 is that product. An empty string means
            // the bundle is unlocked or the store is not ready, and callers fall back to a generic
            // label.
            if (m_StoreController != null && m_StoreController.products.all != null)
            {
                Product product = m_StoreController.products.all[0];
                priceString = product.metadata.localizedPriceString;
            }

        }

        return priceString;
    }

    public static bool getBundleStatus(string bundleName)
    {
        bool status = false;

        // The loop does not stop early: the last entry with a matching name wins, and no match
        // gives false.
        foreach (Bundle bundle in data.bundles)
        {
            if (bundle.name == bundleName)
            {
                status = bundle.unlocked;
            }
        }

        return status;
    }

    /// <summary>
    /// Every entry with a matching name is unlocked. The file is saved even when nothing matched,
    /// and in that case the static flag stays unchanged.
    /// </summary>
    public static void unlockBundle(string bundleName)
    {
        foreach (Bundle bundle in data.bundles)
        {
            if (bundle.name == bundleName)
            {
                bundle.unlocked = true;
                unlocked = true;
            }
        }

        saveData();
    }

    void log(string message)
    {

            // Messages appear only if an object named DebugLabel exists; otherwise they are
            // dropped.
            if (GameObject.Find("DebugLabel"))
            {
                Text debugLabel = GameObject.Find("DebugLabel").GetComponent<Text>();
                debugLabel.text += "\n" + message;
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
            builder.AddProduct(productID, ProductType.NonConsumable);


            // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration
            // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.

            UnityPurchasing.Initialize(this, builder);

    }

    bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// The indicator is shown first. Every outcome of BuyProduct, whether a synchronous failure,
    /// ProcessPurchase or OnPurchaseFailed, removes it again.
    /// </summary>
    public static void getBundle()
    {
        addLoadingIndicator();
        instance.BuyProduct(BundleSettings.productID);
    }

	public static void addLoadingIndicator()
	{
		// Only one indicator exists at a time.
		if (!loadingIndicator)
		{
			loadingIndicator = Instantiate(Resources.Load("GUI/LoadingIndicator")) as GameObject;
		}
	}

	public static void destroyLoadingIndicator(){
		if(loadingIndicator){
			// Unity treats a destroyed object as false, so the next addLoadingIndicator creates a
			// fresh one.
			Destroy(loadingIndicator.gameObject);
		}
	}

    public static void restoreBundle()
    {
		// While Main.fakePruchase is set, no indicator is shown for a restore.
		if(!Main.fakePruchase){
			addLoadingIndicator();
		}
        instance.RestorePurchases();
    }

    void BuyProduct(string productId)
    {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing
                // system's products collection.
                Product product = m_StoreController.products.WithID(productID);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    // ... report the product look-up failure situation
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
					// Synchronous failures remove the indicator here, because no store callback
					// will follow.
					destroyLoadingIndicator();
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or
                // retrying initiailization.
                Debug.Log("BuyProductID FAIL. Not initialized.");
				destroyLoadingIndicator();
            }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple App Store requires a call to restore purchases, which may require a password for the user to log in.
    public void RestorePurchases()
    {
            // If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {
                // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
                destroyLoadingIndicator();
                log("RestorePurchases FAIL. Not initialized.");
                return;
            }
            print("RestorePurchases");
            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                // ... begin restoring purchases
                log("RestorePurchases started ...");

                // Fetch the Apple store-specific subsystem.
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
                // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
                apple.RestoreTransactions((result) =>
                    {
                        // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                        // no purchases are available to be restored.
                        log(responseCount + " RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                        // Restored purchases arrive separately through ProcessPurchase, which
                        // unlocks the bundle.
                        destroyLoadingIndicator();
                    });
                // The lambda reads responseCount when the callback fires, so the logged count
                // includes this increment.
                responseCount++;
            }
            // Otherwise ...
            else
            {
                // We are not running on an Apple device. No work is necessary to restore purchases.
                log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
                destroyLoadingIndicator();
            }
    }

    /// <summary>
    /// Used only in log output.
    /// </summary>
    int responseCount = 0;

    // --- IStoreListener

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// A failure is only logged. The controller stays null, so getPrice returns empty, BuyProduct
    /// reports "Not initialized", and setData retries only when called again.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        log(instance.intro + " On Initialize Failed InitializationFailureReason:" + error);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Product ids are compared ordinally, so case must match exactly.
        if (String.Equals(args.purchasedProduct.definition.id, productID, StringComparison.Ordinal))
        {
            // The non-consumable item has been successfully purchased, grant this item to the player.
            unlockBundle("CyraliaCars_Fullversion");
            // Both the stored state and the UI are updated, for new purchases and restored ones
            // alike.
            UI.unlockFullversion();
        }
        else
        {
            log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
		destroyLoadingIndicator();
        // Complete is returned for unrecognized products too. The unlock has already been saved
        // synchronously above.
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// The failure reason is not used; only the indicator is removed.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
		destroyLoadingIndicator();
    }

}
