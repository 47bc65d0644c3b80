/*
 * Wraps in-app purchasing in one persistent component that also acts as the store listener. Load
 * registers six consumable ruby packs and two non-consumable unlocks once, then starts
 * initialization. Purchase allows one purchase at a time, using a coroutine that waits for
 * initialization before asking the controller. When the store reports a purchase, ProcessPurchase
 * checks the receipt on device platforms, credits rubies or unlocks, adds a dollar amount to the
 * running total and saves. It then notifies the level map, the ad rotator, the shop and the social
 * layer.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using Elreno.Adrotator;
public class Store : MonoBehaviour, IStoreListener {

	/// <summary>
	/// Set by the first Awake and returned by getInstance.
	/// </summary>
	private static Store instance =null;

	private IStoreController m_Controller;
    private IAppleExtensions m_AppleExtensions;
	CrossPlatformValidator validator;

	public bool IsActive = true;

	/// <summary>
	/// The positions in this array line up with the ruby amounts and prices in ProcessPurchase, so
	/// reordering it changes what each product grants.
	/// </summary>
	private string[] skus=new string[]{"com.fruitbump.10rubyitem",
									 "com.fruitbump.30rubyitem",
									 "com.fruitbump.50rubyitem",
									 "com.fruitbump.100rubyitem",
									 "com.fruitbump.250rubyitem",
									 "com.fruitbump.500rubyitem"
									 };

	/// <summary>
	/// Static and set by the store callbacks; the purchase coroutine polls it.
	/// </summary>
	public static bool IsReady=false;

	public bool IsInitCalled = false;
	private bool m_PurchaseInProgress;

	private void Awake()
	{
		// The first Store survives scene loads; later ones leave instance unchanged.
		if (instance == null) 
		{
			instance = this;
			DontDestroyOnLoad (this);
		}
	}
	/// <summary>
	/// Keeps the controller and the Apple extension and registers the deferred-purchase listener.
	/// It then logs each purchasable product and marks the store ready.
	/// </summary>
	public void OnInitialized (IStoreController controller, IExtensionProvider extensions) 
	{

        m_Controller = controller;
        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
        m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

        foreach (var item in controller.products.all)
        {
            if (item.availableToPurchase)
            {
                Debug.Log(string.Join(" - ",new[]
                    {
                        item.metadata.localizedTitle,
                        item.metadata.localizedDescription,
                        item.metadata.isoCurrencyCode,
                        item.metadata.localizedPrice.ToString(),
                        item.metadata.localizedPriceString,
                        item.transactionID,
                        item.receipt
                    }));
            }
        }

        IsReady =  true;

	}
	/// <summary>
	/// After a failure IsReady stays false, so a waiting purchase coroutine keeps yielding.
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		IsReady =  false;
	}
	public void Load()
	{
		// IsInitCalled makes repeated calls, including the one inside each purchase, start
		// initialization only once.
		if(!IsInitCalled){
			var module = StandardPurchasingModule.Instance();
			var builder = ConfigurationBuilder.Instance(module);
			for(int i=0;i<skus.Length;i++)
			{
				builder.AddProduct (skus[i], ProductType.Consumable);
			}
			builder.AddProduct ("com.torvezo.ghostunlock", ProductType.NonConsumable);
			builder.AddProduct ("com.torvezo.oceanunlock", ProductType.NonConsumable);

			// The validator is created before initialization because ProcessPurchase needs it for
			// every reported purchase.
			validator= new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);

			UnityPurchasing.Initialize (this, builder);

			IsInitCalled =  true;
		}
	}
	public void Purchase( string itemId)
	{

		// The flag is cleared only in ProcessPurchase or OnPurchaseFailed, so further calls are
		// dropped until one of them runs.
		if(m_PurchaseInProgress)return;

		m_PurchaseInProgress = true;
		StartCoroutine (_Purchase (itemId));
	}
	IEnumerator _Purchase(string itemId){
		Load ();
		while (!IsReady)
			yield return null;
		m_Controller.InitiatePurchase (itemId);
		yield return null;
	}
	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e)
	{

		Debug.Log ("Purchase OK: " + e.purchasedProduct.definition.id);
		Debug.Log ("Receipt: " + e.purchasedProduct.receipt);
		m_PurchaseInProgress = false;
		// Receipts are validated only on Android, iPhone and macOS players; elsewhere the content
		// is granted without a check.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			
			try {
				var result = validator.Validate(e.purchasedProduct.receipt);
				Debug.Log("Receipt is valid. Contents:");
				foreach (IPurchaseReceipt productReceipt in result) {
					Debug.Log(productReceipt.productID);
					Debug.Log(productReceipt.purchaseDate);
					Debug.Log(productReceipt.transactionID);

					GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
					if (null != google) {
						Debug.Log(google.purchaseState);
						Debug.Log(google.purchaseToken);
					}

					AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;
					if (null != apple) {
						Debug.Log(apple.originalTransactionIdentifier);
						Debug.Log(apple.cancellationDate);
						Debug.Log(apple.quantity);
					}
				}
			} catch (IAPSecurityException) {
				// A receipt that fails validation is still reported Complete, so the transaction
				// is finished without granting anything.
				Debug.Log("Invalid receipt, not unlocking content");
				return PurchaseProcessingResult.Complete;
			}
		}

		string id = e.purchasedProduct.definition.id;
		// Ids that match no pack, including both unlocks, count as 0.99. For example, the fourth
		// pack adds 100 rubies and 4.99 to TotalPurchases.
		float dollars = 0.99f;
		if(id == skus[0]){
			LevelFactory.RubyCount+=10;
		}
		if(id == skus[1]){
			LevelFactory.RubyCount+=30;
			dollars = 1.99f;
		}
		if(id == skus[2]){
			LevelFactory.RubyCount+=50;
			
			dollars = 2.99f;
		}
		if(id == skus[3]){
			LevelFactory.RubyCount+=100;
			
			dollars = 4.99f;
		}
		if(id == skus[4]){
			LevelFactory.RubyCount+=250;
			
			dollars = 9.99f;
		}
		if(id == skus[5]){
			LevelFactory.RubyCount+=500;
			
			dollars = 14.99f;
		}

		if(id == "com.torvezo.ghostunlock")LevelFactory.IsGhostTownLocked = false;
		if(id == "com.torvezo.oceanunlock")LevelFactory.IsBlueOceanLocked = false;
		LevelFactory.TotalPurchases += dollars;
		LevelFactory.SaveData ();
		LevelMapGui levelMap = FindObjectOfType<LevelMapGui>();
		if(levelMap)levelMap.OnPurchase();
		// After saving, ad removal is stored in PlayerPrefs when LevelFactory allows it and
		// applied to the current rotator if there is one.
		if(LevelFactory.AllowRemoveAds){
			PlayerPrefs.SetString("RemoveAds","yes");
			PlayerPrefs.Save ();
			if(MyAdRotator.current!=null)MyAdRotator.current.RemoveAds();
		}
		GameObject shopGO = GameObject.FindGameObjectWithTag("shop");
		if(shopGO)
		{
			Shop shop = shopGO.GetComponent<Shop>();
			if(shop)
			{
				shop.OnPurchaseComplete();
			}
		}
		SocialConnect.getInstance ().OnPurchase (dollars, id);

		// Returning Complete tells the purchasing system that the content has been delivered.
		return PurchaseProcessingResult.Complete;
	}
	public void OnPurchaseFailed(Product item, PurchaseFailureReason r )
	{
		
		Debug.Log ("Purchase failed: " + item.definition.id);
		Debug.Log (r);
		m_PurchaseInProgress = false;
	}

	void OnTransactionsRestored(bool success)
	{
		Debug.Log("Transactions restored.");
	}

	void OnDeferred(Product item)
	{

		Debug.Log("Purchase deferred: " + item.definition.id);
	}

	/// <summary>
	/// Returns the instance set in Awake, or one made with new if none exists yet.
	/// </summary>
	public static Store getInstance()
	{
		if(instance==null)
		{
			instance=new Store();
		}
		return instance;
	}
}
