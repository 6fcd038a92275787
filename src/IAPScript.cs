using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

using System;

public class IAPScript : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Static so the store connection outlives this panel. CloseClick destroys the panel, and a new
	/// panel's Start skips initializing again once the controller is set.
	/// </summary>
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;
	/// <summary>
	/// The IDs must match the products set up in the store. ProcessPurchase compares them
	/// ordinally, so case matters.
	/// </summary>
	private const string GEMS75 = "gems75";
	private const string GEMS450 = "gems450";
	private const string GEMS1000 = "gems1000";

	public void PrefabHelpClick()
	{
		MessageScript.ShowOKMessage("Purchase gems instantly.  Gems are used for speeding along Construction and acquiring rare and powerful Heroes.", -1);
	}

	public void Gem75Click()
	{
		BuyProductID(GEMS75);
	}

	public void Gem450Click()
	{
		BuyProductID(GEMS450);
	}

	public void Gem1000Click()
	{
		BuyProductID(GEMS1000);
	}

	public void CloseClick()
	{
		Destroy(gameObject);
	}

	// Use this for initialization
	void Start()
	{
		if (m_StoreController == null)
		{
			InitializePurchasing();
		}
	}
	
	public void InitializePurchasing()
	{
		// Initialize is asynchronous. Until OnInitialized runs, both references are null and
		// BuyProductID only logs a failure.
		if (IsInitialized())
		{
			return;
		}

		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		builder.AddProduct(GEMS75, ProductType.Consumable);
		builder.AddProduct(GEMS450, ProductType.Consumable);
		builder.AddProduct(GEMS1000, ProductType.Consumable);

		UnityPurchasing.Initialize(this,builder);
	}

	private bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	public void BuyConsumable(string type)
	{
		BuyProductID(type);
	}

	private void BuyProductID(string productId)
	{
		// If Purchasing has been initialized ...
		if (IsInitialized())
		{
			// ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
			Product product = m_StoreController.products.WithID(productId);
			
			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null && product.availableToPurchase)
			{
				// Set before the purchase starts. The flag is not cleared in this class on either
				// success or failure.
				PlayerData.gettingGems = true;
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
			// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initiailization.
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}

	// --- IStoreListener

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
	/// Gems are added and saved before Complete is returned. Complete tells Unity IAP the purchase
	/// is finished and will not be delivered again, and this is also returned for unrecognized IDs.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		// A consumable product has been purchased by this user.
		if (String.Equals(args.purchasedProduct.definition.id, GEMS75, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			PlayerData.Gems.AddNumber(75);
			MessageScript.ShowOKMessage("75 Gems obtained.  Thank you!", -1);
			PlayerData.SaveData();
		}
		else if (String.Equals(args.purchasedProduct.definition.id, GEMS450, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			PlayerData.Gems.AddNumber(450);
			MessageScript.ShowOKMessage("450 Gems obtained.  Thank you!", -1);
			PlayerData.SaveData();
		}
		else if (String.Equals(args.purchasedProduct.definition.id, GEMS1000, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			PlayerData.Gems.AddNumber(1000);
			MessageScript.ShowOKMessage("1,000 Gems obtained!!!  Thank you!", -1);
			PlayerData.SaveData();
		}
		// Or ... an unknown product has been purchased by this user.
		else 
		{
			Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
		}
		// Return a flag indicating whether this product has completely been received, or if the application needs to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still saving purchased products to the cloud, and when that save is delayed.
		return PurchaseProcessingResult.Complete;
	}
	
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing this reason with the user.
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}
}
