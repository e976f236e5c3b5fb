/*
 * Keeps one persistent billing object that links the game's shop to OpenIAB. The first instance to
 * run Start subscribes its handlers, maps the SKUs, initialises billing and survives scene loads,
 * while later copies destroy themselves. Purchase stores a UnityEvent callback and starts either a
 * product purchase or an inventory query, and the matching success handler later invokes that
 * callback. Purchase must run before any success event arrives, and each call replaces the
 * previous callback.
 */
using UnityEngine;
using Facebook.Unity;
using UnityEngine.Events;
using OnePF;

public class PurchaseInappHandler : MonoBehaviour
{

	public static PurchaseInappHandler instance;

	void Start(){
		// Unity's bool conversion of instance is false when it is null or destroyed, so only the
		// first live object keeps running.
		if (instance) {
			Destroy (this.gameObject);
		}else {
		
			instance = this;
			//Billing supported?
			OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
			OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
			//Query inventory
			OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
			OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
			//Purchases
			OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
			OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
			//Consume
			OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
			OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
			OpenIABEventManager.restoreSucceededEvent += restoreTransactionSuccessEvent;
			OpenIABEventManager.transactionRestoredEvent += transactionRestoredSuccessEvent;
			// Each app SKU is mapped to a store SKU for the Google store before InitBilling runs
			// at the end of this block.
			OpenIAB.mapSku("locksuccess_turbohexa_099", OpenIAB_Android.STORE_GOOGLE, "locksuccess_turbohexa_099");
			OpenIAB.mapSku("locksuccess_turbohexa_299", OpenIAB_Android.STORE_GOOGLE, "locksuccess_turbohexa_299");
			OpenIAB.mapSku("locksuccess_turbohexa_599", OpenIAB_Android.STORE_GOOGLE, "locksuccess_turbohexa_499");
			OpenIAB.mapSku("locksuccess_turbohexa_999", OpenIAB_Android.STORE_GOOGLE, "locksuccess_turbohexa_999");
			OpenIAB.mapSku("locksuccess_turbohexa_2999", OpenIAB_Android.STORE_GOOGLE, "locksuccess_turbohexa_2999");

			InitBilling();
			// Keeps the object across scene loads so the static instance stays valid.
			DontDestroyOnLoad (this.gameObject);
		}
		

	}

	void transactionRestoredSuccessEvent (string s){
		Debug.Log ("transactionRestoredSuccessEvent " + s);
	}
	
	void restoreTransactionSuccessEvent(){
		Debug.Log ("restoreTransactionSuccessEvent");
	}


	/// <summary>
	/// Removes the same handlers that Start added; Start runs only once per component, so
	/// re-enabling it does not add them back.
	/// </summary>
	void OnDisable()
	{
		//Billing supported?
		OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		//Query inventory
		OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		//Purchases
		OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
		//Consume
		OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
		OpenIABEventManager.restoreSucceededEvent -= restoreTransactionSuccessEvent;
		OpenIABEventManager.transactionRestoredEvent -= transactionRestoredSuccessEvent;
	}

	public void InitBilling()
	{
		var key = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
		
		var options = new Options();
		// Doubles the library's default inventory and discovery timeouts, skips the inventory
		// check during init and asks for full verification with the store key.
		options.checkInventoryTimeoutMs = Options.INVENTORY_CHECK_TIMEOUT_MS * 2;
		options.discoveryTimeoutMs = Options.DISCOVER_TIMEOUT_MS * 2;
		options.checkInventory = false;
		options.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
		options.storeKeys.Add (OpenIAB_Android.STORE_GOOGLE, key);
		options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
		OpenIAB.init(options);

	}

	/// <summary>
	/// typePack 0 to 4 picks a coin SKU, 6 queries inventory instead of buying, and any other
	/// value, such as 5 or -1, buys the remove-ads SKU; for example 2 buys
	/// "locksuccess_turbohexa_599".
	/// </summary>
	public void Purchase(UnityEvent myEvent, int typePack)
	{
		purchaseEvent = myEvent;

		if(typePack == 6){
			OpenIAB.queryInventory();
		}else{
			string sku;
			if (typePack == 0)
				sku = "locksuccess_turbohexa_099";
			else if (typePack == 1)
				sku = "locksuccess_turbohexa_299";
			else if (typePack == 2)
				sku = "locksuccess_turbohexa_599";
			else if (typePack == 3)
				sku = "locksuccess_turbohexa_999";
			else if (typePack == 4)
				sku = "locksuccess_turbohexa_2999";
			else
				sku = "locksuccess_turbohexa_removeads";

			OpenIAB.purchaseProduct(sku, string.Empty);
		}
	}
	/// <summary>
	/// idpack is not used; the callback stored by the last Purchase call fires whatever product was
	/// bought.
	/// </summary>
	void successpurchase(string idpack){
		purchaseEvent.Invoke();
	}

	#region Event handlers
	//Billing supported?

	private UnityEvent purchaseEvent;
	/// <summary>
	/// Serialises the consume-then-callback sequence in purchaseSucceededEvent.
	/// </summary>
	private System.Object moLock = new System.Object();

	void billingSupportedEvent()
	{
		Debug.Log("billingSupportedEvent");
	}

	void billingNotSupportedEvent(string error)
	{
		Debug.Log("billingNotSupportedEvent: " + error);
	}

	void queryInventorySucceededEvent(Inventory inventory)
	{
		Debug.Log("queryInventorySucceededEvent: " + inventory);

		// GetPurchase yields null when the remove-ads item is not owned, and then nothing happens;
		// when it is owned, the stored callback fires and ads are switched off and saved in
		// PlayerPrefs.
		Purchase iapPurchase = inventory.GetPurchase("locksuccess_turbohexa_removeads");
		if(iapPurchase != null){
			purchaseEvent.Invoke();
			PlayerPrefs.SetInt ("removeads", 1);
			GlobalFunction.isRemoveAds = true;
			GlobalFunction.showBannerAds(false);
			
		}

	}

	void queryInventoryFailedEvent(string error)
	{
		Debug.Log("queryInventoryFailedEvent: " + error);
	}

	void purchaseSucceededEvent(Purchase purchase)
	{
		Debug.Log("purchaseSucceededEvent: " + purchase);

		// Every successful purchase, remove-ads included, is sent for consumption before the
		// stored callback is invoked.
		lock(moLock)
		{
			//Start consume process.
			OpenIAB.consumeProduct(purchase);

			successpurchase(purchase.Sku);
		}
	}

	void purchaseFailedEvent(int errorCode, string errorMessage)
	{
		Debug.Log("purchaseFailedEvent: " + errorMessage);

	}

	//Consume
	void consumePurchaseSucceededEvent(Purchase purchase)
	{
		Debug.Log("consumePurchaseSucceededEvent: " + purchase);
	}


	void consumePurchaseFailedEvent(string error)
	{
		Debug.Log("consumePurchaseFailedEvent: " + error);
	}

	#endregion
}
