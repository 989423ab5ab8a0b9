using UnityEngine;
using UnityEngine.Purchasing;

public class IAPMarketing : MonoBehaviour, IStoreListener {
	public static IAPMarketing instance;
	public string[] products = { "removeads" };
	IStoreController controller;

	void Start () {
		instance = this;
		var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());
		foreach (var id in products) {
			builder.AddProduct (id, ProductType.NonConsumable);
		}
		UnityPurchasing.Initialize (this, builder);
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		this.controller = controller;
		foreach (var processer in FindObjectsOfType<IAPProcesser> ()) {
			processer.Check ();
		}
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log ("IAPMarketing : store not ready " + error);
	}

	public void Buy(string id)
	{
		controller.InitiatePurchase (id);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		foreach (var processer in FindObjectsOfType<IAPProcesser> ()) {
			processer.Process (e.purchasedProduct.definition.id);
		}
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		Debug.Log ("IAPMarketing : purchase failed " + product.definition.id + " " + reason);
	}

	public bool isOwned(string id)
	{
		return controller.products.WithID (id).hasReceipt;
	}
}
