/*
 * Connects the game to Unity IAP: it registers seven store products, starts purchases and reacts
 * to the store's callbacks. Start initializes purchasing only when no controller exists yet, since
 * the controller and extension provider are static and shared by every instance, then fills
 * m_IAPList with fallback prices. On success, OnInitialized keeps the references and
 * LoadProductDetails swaps fallback prices for localized ones, which GetLocalizedPriceByProductID
 * serves through IAPPackage.GetPrice. BuyProductID hands a purchase to the store; ProcessPurchase
 * reports a bought product, while failure paths raise TurnOffWaiting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// Developer guide
/// http://docs.unity3d.com/Manual/UnityIAPDevelopingProject.html
/// http://forum.unity3d.com/threads/need-some-help-with-iap.426391/#post-2744571

public class Purchaser : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Store product ids; registration, purchases, price lookups and the remove-ad checks all
	/// compare against these exact strings.
	/// </summary>
	[HideInInspector]
	public static string kProductIDGoldPack1 = "com.rentavo.word.connect.cookie.puzzle.goldpack1";
	[HideInInspector]
	public static string kProductIDGoldPack2 = "com.rentavo.word.connect.cookie.puzzle.goldpack2";
	[HideInInspector]
	public static string kProductIDGoldPack3 = "com.rentavo.word.connect.cookie.puzzle.goldpack3";
	[HideInInspector]
	public static string kProductIDGoldPack4 = "com.rentavo.word.connect.cookie.puzzle.goldpack4";
	[HideInInspector]
	public static string kProductIDGoldPack5 = "com.rentavo.word.connect.cookie.puzzle.goldpack5";

	[HideInInspector]
	public static string kProductIDRemoveAd = "com.rentavo.word.connect.cookie.puzzle.removead";
	[HideInInspector]
	public static string kProductIDStarterPack = "com.rentavo.word.connect.cookie.puzzle.starterpack";

	/// <summary>
	/// Static, so the controller outlives scene loads and is shared by all Purchaser instances;
	/// IsInitialized needs both this and the extension provider.
	/// </summary>
	static IStoreController m_StoreController;
	static IExtensionProvider m_StoreExtensionProvider;
	/// <summary>
	/// Filled by InitIAPPackages on each Start; lookups match by productID and take the first
	/// match.
	/// </summary>
	public List<IAPPackage> m_IAPList = new List<IAPPackage>();

	void Start() 
	{	
		if (m_StoreController == null)
		{
			InitializePurchasing();
		}
		// Runs even when the store was already initialized; then OnInitialized does not fire for
		// this instance, so its packages keep their fallback prices.
		InitIAPPackages ();
	}

	public void InitializePurchasing() 
	{	
		if (IsInitialized())
		{
			return;
		}
		// Create a builder, first passing in a suite of Unity provided stores.
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		builder.AddProduct(kProductIDGoldPack1, ProductType.Consumable);		
		builder.AddProduct(kProductIDGoldPack2, ProductType.Consumable);	
		builder.AddProduct(kProductIDGoldPack3, ProductType.Consumable);	
		builder.AddProduct(kProductIDGoldPack4, ProductType.Consumable);	
		builder.AddProduct(kProductIDGoldPack5, ProductType.Consumable);	
		// Remove-ad is non-consumable, so the store keeps it as owned once bought; the others, the
		// starter pack included, are consumable and can be bought again.
		builder.AddProduct(kProductIDRemoveAd, ProductType.NonConsumable);
		builder.AddProduct(kProductIDStarterPack, ProductType.Consumable);			
		// Initialization finishes asynchronously in OnInitialized or OnInitializeFailed; until
		// then IsInitialized is false and BuyProductID fails.
		UnityPurchasing.Initialize(this, builder);	
	}


	private bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}


	public void BuyProductID(string productId)
	{	
		// If Purchasing has been initialized ...		
		if (IsInitialized())
		{
			// WithID finds nothing for ids not registered in InitializePurchasing.
			Product product = m_StoreController.products.WithID (productId);			
			// ... if the Product is found ...
			if (product != null && product.availableToPurchase)
			{
				Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));
				// Buy the product
				m_StoreController.InitiatePurchase (product);
				// Set after the request is sent; the outcome arrives later through ProcessPurchase
				// or OnPurchaseFailed.
				VelsazoLib.Instance.isWaitingIAP = true;
			}
			else
			{
				Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				// Each early failure raises TurnOffWaiting so listeners can drop their waiting
				// state.
				EventManager.TriggerEvent ("TurnOffWaiting");
			}
		}
		else
		{		
			Debug.Log("BuyProductID FAIL. Not initialized.");
			EventManager.TriggerEvent ("TurnOffWaiting");
		}		
	}
		
	public void RestorePurchases()
	{
	}

	// --- IStoreListener

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("OnInitialized: PASS");

		// Purchasing has succeeded initializing. Collect our Purchasing references.
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
		LoadProductDetails ();
	}


	public void OnInitializeFailed(InitializationFailureReason error) 
	{
		// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		// A consumable product has been purchased by this user.
		Debug.Log (String.Format("ProcessPurchase: PASS. Pro                                  duct: '{0}'", args.purchasedProduct.definition.id));
		// Every purchased id, consumable or not, is forwarded; remove-ad also sets the ad-removed
		// state below.
		VelsazoLib.Instance.OnBuySuccessfull (args.purchasedProduct.definition.id);
		if (String.Equals (args.purchasedProduct.definition.id, kProductIDRemoveAd, StringComparison.Ordinal)) 
		{
			Debug.Log (String.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			VelsazoLib.Instance.SetAdRemoved ();
		} 
		// Return a flag indicating whether this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
		// saving purchased products to the cloud, and when that save is delayed. 
		return PurchaseProcessingResult.Complete;
	}


	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) 
	{
		// A product purchase attempt did not succeed.
		Debug.Log (string.Format ("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
		EventManager.TriggerEvent ("TurnOffWaiting");
		// A duplicate transaction for remove-ad is taken as proof it is already owned, so ads are
		// removed as if it had just been bought.
		if (failureReason == PurchaseFailureReason.DuplicateTransaction
			&& product != null
			&& String.Equals (product.definition.id, kProductIDRemoveAd, StringComparison.Ordinal)) 
		{
			VelsazoLib.Instance.SetAdRemoved ();
		}
	}

	public void LoadProductDetails()
	{
		Debug.Log ("Start load product detail.");
		// Runs from OnInitialized; entries whose product is missing or whose localized price
		// string is empty keep the fallback price.
		for (int i = 0; i < m_IAPList.Count; ++i) 
		{
			IAPPackage localPackage = m_IAPList [i];
			string productID = localPackage.productID;
			Product product = m_StoreController.products.WithID(productID);
			if (product != null)
			{
				string strLocalizedPrice = product.metadata.localizedPriceString;
				if (!string.IsNullOrEmpty(strLocalizedPrice))
				{
					Debug.Log("Normal Currency Code "+product.metadata.isoCurrencyCode + " "+ product.metadata.localizedPrice + " "+ product.metadata.localizedPriceString);
					localPackage.localizedPriceString = strLocalizedPrice;
					localPackage.localizedPrice = product.metadata.localizedPrice;
					localPackage.currencyCode = product.metadata.isoCurrencyCode;
					// Once set, GetPrice returns the store's localized string instead of the
					// fallback.
					localPackage.isConnectedToStore = true;
				}
			}
		}
	} 

	public void InitIAPPackages()
	{
		// Fallback display prices used until the store supplies localized ones.
		IAPPackage normalPackage = new IAPPackage(kProductIDGoldPack1, "0.99$");
		m_IAPList.Add (normalPackage);

		IAPPackage mediumPackage = new IAPPackage (kProductIDGoldPack2, "2.99$");
		m_IAPList.Add (mediumPackage);

		IAPPackage premiumPackage = new IAPPackage (kProductIDGoldPack3, "4.99$");
		m_IAPList.Add (premiumPackage);

		IAPPackage largePackage = new IAPPackage (kProductIDGoldPack4, "9.99$");
		m_IAPList.Add (largePackage);

		IAPPackage extremePackage = new IAPPackage (kProductIDGoldPack5, "19.99$");
		m_IAPList.Add (extremePackage);
	
		IAPPackage removeAd = new IAPPackage (kProductIDRemoveAd, "1.99$");
		m_IAPList.Add (removeAd);
	
		IAPPackage starterPack = new IAPPackage (kProductIDStarterPack, "1.99$");
		m_IAPList.Add (starterPack);
	}

	/// <summary>
	/// Returns the first matching package's price, or an empty string when the id is not in the
	/// list.
	/// </summary>
	public string GetLocalizedPriceByProductID(string _productID)
	{
		for (int i = 0; i < m_IAPList.Count; ++i)
		{
			IAPPackage localPackage = m_IAPList [i];
			if (localPackage.productID == _productID) 
			{
				return localPackage.GetPrice ();
			}
		}
		return string.Empty;
	}
}

/// <summary>
/// Holds one product's display price: a fixed fallback, the store's localized price and currency
/// code, and a flag choosing which to show.
/// </summary>
public class IAPPackage
{
	public int packID;
	public string productID;
	public string defaultPrice;
	public string localizedPriceString;
	public decimal localizedPrice;
	public bool isConnectedToStore;
	/// <summary>
	/// USD until LoadProductDetails stores the store's currency code.
	/// </summary>
	public string currencyCode = "USD";
	
	public IAPPackage(string _productID, string _defaultPrice)
	{
		productID = _productID;
		defaultPrice = _defaultPrice;
	}

	public string GetPrice()
	{
		if (isConnectedToStore) 
		{
			return localizedPriceString;
		}
		else 
		{
			return defaultPrice;
		}
	}
}
