/*
 * Registers the store's products and turns paid purchases into coins or owned characters. Awake
 * builds a catalog of four consumable coin packs and 42 non-consumable character products, then
 * starts initialization. The Buy methods use the controller stored by OnInitialized, so that
 * callback must have run first.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Store purchases: coin packs ("coin<amount>") for the results screen and characters
/// ("character<n>", n = 1..42) for the character screen. Only a paid purchase adds anything.
/// </summary>
public class IapManager : MonoBehaviour, IStoreListener {
	public static IapManager Instance;

	private const string COIN = "coin";
	private const string CHARACTER = "character";
	private const int numOfCharacter = 42;
	private static readonly int[] coinPacks = { 1000, 2000, 5000, 10000 };

	private IStoreController controller;

	void Awake() {
		Instance = this;
		ConfigurationBuilder builder = ConfigurationBuilder.Instance();
		foreach (int coins in coinPacks) {
			builder.AddProduct(COIN + coins, ProductType.Consumable);
		}
		// Ids run from character1 to character42, matching BuyCharacter(n) with n starting at 1.
		for (int index = 1; index <= numOfCharacter; index++) {
			builder.AddProduct(CHARACTER + index, ProductType.NonConsumable);
		}
		UnityPurchasing.Initialize(this, builder);
	}

	public void OnInitialized(IStoreController _controller) {
		controller = _controller;
	}

	public void Buy1000Coin() {
		controller.InitiatePurchase(COIN + 1000);
	}

	public void Buy2000Coin() {
		controller.InitiatePurchase(COIN + 2000);
	}

	public void Buy5000Coin() {
		controller.InitiatePurchase(COIN + 5000);
	}

	public void Buy10000Coin() {
		controller.InitiatePurchase(COIN + 10000);
	}

	public void BuyCharacter(int n) {
		controller.InitiatePurchase(CHARACTER + n);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		string id = args.purchasedProduct.definition.id;
		// A coin id such as coin5000 yields 5000 after the prefix; any other id is read as a
		// character number.
		if (id.StartsWith(COIN)) {
			Object.FindObjectOfType<ResultEventHandler>().inAppCoinAddToUser(int.Parse(id.Substring(COIN.Length)));
		} else {
			int n = int.Parse(id.Substring(CHARACTER.Length));
			// Ownership is saved under two keys: CharacterR plus n in PlayerPrefs and Character
			// plus n in ObscuredPrefs.
			PlayerPrefs.SetInt("CharacterR" + n, 1);
			ObscuredPrefs.SetInt("Character" + n, 1);
			// Reloaded as restore() does, so the character screen reads ownership again.
			Application.LoadLevel("ChangeFlight");
		}
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) {
		Debug.Log("Purchase of " + product.definition.id + " failed: " + reason);
	}
}
