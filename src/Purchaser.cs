using System;
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class Purchaser : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// The first Purchaser to start is kept here. ProcessPurchase always credits through this
	/// instance and its Shop.
	/// </summary>
	public static Purchaser m_Instance;
	private Shop m_Shop;

	// The Unity Purchasing system.
	private static IStoreController m_StoreController;          

	// The store-specific Purchasing subsystems.
	private static IExtensionProvider m_StoreExtensionProvider;

	private static string kProductIDConsumable =		"consumable.100gold";
	private static string kProductIDNonConsumable =	"nonconsumable";
	private static string kProductIDSubscription = 	"subscription";

	/// <summary>
	/// These IDs are registered with the builder and matched in ProductIDConsumable. Each string is
	/// used as the product ID on both stores, and the number in its name is the gold credited.
	/// </summary>
	private const string kGold1000 =	"1000gold_consumable";
	private const string kGold4000 =	"4000gold_consumable";
	private const string kGold8000 =	"8000gold_consumable";
	private const string kGold20000 = "20000gold_consumable";
	private const string kGold100000 = "100000gold_consumable";
	private const string kGold400000 = "400000gold_consumable";

	// Apple App Store-specific Product identifier for the consumable, non-consumable, and subscription products.
	private static string kProductNameAppleConsumable =		"com.unity3d.test.services.purchasing.consumable";
	private static string kProductNameAppleNonConsumable =	"com.unity3d.test.services.purchasing.nonconsumable";
	private static string kProductNameAppleSubscription =	"com.unity3d.test.services.purchasing.subscription";
	
	// Google Play Store-specific Product identifier for the consumable, non-consumable, and subscription products.
	private static string kProductNameGooglePlayConsumable =		"com.unity3d.test.services.purchasing.consumable";
	private static string kProductNameGooglePlayNonConsumable =	"com.unity3d.test.services.purchasing.nonconsumable";
	private static string kProductNameGooglePlaySubscription =	"com.unity3d.test.services.purchasing.subscription";

    static Action<Boolean> OnRestoreComplete;
    static Dictionary<string, int> spid2freebitsMap;

	void Start()
	{
		if(null == m_Instance)
		{
			m_Instance = this;
		}

		// The Shop must be on the same GameObject. Its PurchaseComplete runs after every delivered
		// purchase.
		m_Shop = GetComponent<Shop>();	

		// If we haven't set up the Unity Purchasing reference
		if (m_StoreController == null)
		{
			// Begin to configure our connection to Purchasing
			InitializePurchasing();
		}
	}

	/// <summary>
	/// Initialization is asynchronous. The store references are set only when OnInitialized
	/// arrives, and until then buying and restoring just log a failure. Both references are static,
	/// so a later Purchaser skips setup once it has succeeded.
	/// </summary>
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
		builder.Configure<IGooglePlayConfiguration>().SetPublicKey("GOOGLE_PLAY_PUBLIC_KEY");
		// Each pack is consumable and can be bought repeatedly. The identifier has to match the
		// product set up on each store.
		builder.AddProduct(kGold1000, ProductType.Consumable, new IDs{
			{ kGold1000, AppleAppStore.Name },
			{ kGold1000, GooglePlay.Name },
		});
		builder.AddProduct(kGold4000, ProductType.Consumable, new IDs{
			{ kGold4000, AppleAppStore.Name },
			{ kGold4000, GooglePlay.Name },
		});
		builder.AddProduct(kGold8000, ProductType.Consumable, new IDs{
			{ kGold8000, AppleAppStore.Name },
			{ kGold8000, GooglePlay.Name },
		});
		builder.AddProduct(kGold20000, ProductType.Consumable, new IDs{
			{ kGold20000, AppleAppStore.Name },
			{ kGold20000, GooglePlay.Name },
		});
		builder.AddProduct(kGold100000, ProductType.Consumable, new IDs{
			{ kGold100000, AppleAppStore.Name },
			{ kGold100000, GooglePlay.Name },
		});
		builder.AddProduct(kGold400000, ProductType.Consumable, new IDs{
			{ kGold400000, AppleAppStore.Name },
			{ kGold400000, GooglePlay.Name },
		});

	    UnityPurchasing.Initialize(this, builder);
	}

	private bool IsInitialized()
	{
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	public void BuyConsumable()
	{
		// Buy the consumable product using its general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(kProductIDConsumable);
	}

	public void BuyConsumable(string productID)
	{
		// Buy the consumable product using its general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(productID);
	}

	public void BuyNonConsumable()
	{
		// Buy the non-consumable product using its general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(kProductIDNonConsumable);
	}

	public void BuySubscription()
	{
		// Buy the subscription product using its the general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(kProductIDSubscription);
	}

	/// <summary>
	/// Exceptions are logged and swallowed, so callers get no signal here. The real outcome arrives
	/// later through ProcessPurchase or OnPurchaseFailed.
	/// </summary>
	void BuyProductID(string productId)
	{
		try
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
					Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
					m_StoreController.InitiatePurchase(product);
				}
				// Otherwise ...
				else
				{
					// ... report the product look-up failure situation  
					Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}
			}
			// Otherwise ...
			else
			{
				// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
				// retrying initiailization.
				Debug.Log("BuyProductID FAIL. Not initialized.");
			}
		}
		// Complete the unexpected exception handling ...
		catch (Exception e)
		{
			// ... by reporting any unexpected exception for later diagnosis.
			Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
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
		// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}


	/// <summary>
	/// Gold is credited before Complete is returned. Complete tells Unity Purchasing the
	/// transaction is finished, so it is not held as pending for a later launch.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		// A consumable product has been purchased by this user.
		m_Instance.ProductIDConsumable(args);

		// Return a flag indicating whether this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
		// saving purchased products to the cloud, and when that save is delayed. 

		return PurchaseProcessingResult.Complete;
	}

	/// <summary>
	/// An ID outside the six packs adds no money but still calls PurchaseComplete.
	/// </summary>
	private void ProductIDConsumable(PurchaseEventArgs args)
	{
		string productID = args.purchasedProduct.definition.id;

		switch(productID)
		{
		case kGold1000:
			// Money is an int, and default unchecked arithmetic wraps past int.MaxValue instead of
			// throwing.
			PlayerStats.Instance.Money += 1000;
			break;
		case kGold4000:
			PlayerStats.Instance.Money += 4000;
			break;
		case kGold8000:
			PlayerStats.Instance.Money += 8000;
			break;
		case kGold20000:
			PlayerStats.Instance.Money += 20000;
			break;
		case kGold100000:
			PlayerStats.Instance.Money += 100000;
			break;
		case kGold400000:
			PlayerStats.Instance.Money += 400000;
			break;
		}
		m_Shop.PurchaseComplete();
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}
}
