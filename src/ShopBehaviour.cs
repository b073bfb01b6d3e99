/*
 * Handles the in-game shop; while enabled it is the static Instance through which Show and
 * ShowPurchaseLoader open its panels. OnPurchaseComplete, wired by ShopButton, records the
 * transaction in Unity Analytics, hides the loader, grants the product by its store-specific id
 * and raises onPurchaseComplete. OnPurchaseFail hides the loader and raises onPurchaseFail.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Analytics;

public class ShopBehaviour : MonoBehaviour {
  public delegate void ShopBehaviourDelegate(Product product);

  public static event ShopBehaviourDelegate onPurchaseComplete;
  public static event ShopBehaviourDelegate onPurchaseFail;

  public GUIGroup gui;
  public GUIGroup purchaseLoader;

  /// <summary>
  /// Set in OnEnable and cleared in OnDisable, so the static helpers do nothing while no shop is
  /// enabled.
  /// </summary>
  public static ShopBehaviour Instance { get; set; }

  void Awake() {
    // Both panels start hidden until shown.
    gui.gameObject.SetActive(false);
    purchaseLoader.gameObject.SetActive(false);
  }

  void OnEnable() {
    Instance = this;
  }

  void OnDisable() {
    Instance = null;
  }

  public void ShowShop() {
    gui.Show();
  }

  public static void Show() {
    if (Instance)
      Instance.ShowShop();
  }

  public static void ShowPurchaseLoader() {
    if (Instance)
      Instance.purchaseLoader.Show();
  }

  public void ShowRewardedAd(int reward) {
    // The reward is added to the scene's PlayerMoney in the callback passed to AdsShower, and then
    // the event is logged.
    AdsShower.ShowRewardedAd(AdsType.USE_ORDER, () => {
      PlayerMoney money = FindObjectOfType<PlayerMoney>();
      money.AddMoney(reward);

      Analytics.CustomEvent("watch_rewarded_ad");
    });
  }

  public void OnPurchaseComplete(Product product) {
    // register a transaction and send it to Unity Analytics
    Analytics.Transaction(product.definition.storeSpecificId, product.metadata.localizedPrice, product.metadata.isoCurrencyCode);

    Analytics.CustomEvent("transaction_completed", new AnalyticsParameterBuilder()
      .Add("product", product != null ? product.definition.storeSpecificId : "none")
      .Add("transactionId", product.transactionID)
    .Build());

    Analytics.FlushEvents();

    purchaseLoader.Hide();

    // Each money pack adds its amount and also turns ads off; no_ads only turns ads off, and
    // buy_niva unlocks the car tied to that product id. Any other id grants nothing but still
    // raises the event.
    switch (product.definition.storeSpecificId) {
      case "money_10000":
        FindObjectOfType<PlayerMoney>().AddMoney(10000);
        AdsSettingsV2.AdsEnabled = false;
        break;

      case "money_22500":
        FindObjectOfType<PlayerMoney>().AddMoney(22500);
        AdsSettingsV2.AdsEnabled = false;
        break;

      case "money_35000":
        FindObjectOfType<PlayerMoney>().AddMoney(35000);
        AdsSettingsV2.AdsEnabled = false;
        break;

      case "money_75000":
        FindObjectOfType<PlayerMoney>().AddMoney(75000);
        AdsSettingsV2.AdsEnabled = false;
        break;

      case "money_200000":
        FindObjectOfType<PlayerMoney>().AddMoney(200000);
        AdsSettingsV2.AdsEnabled = false;
        break;

      case "money_550000":
        FindObjectOfType<PlayerMoney>().AddMoney(550000);
        AdsSettingsV2.AdsEnabled = false;
        break;

      case "no_ads":
        AdsSettingsV2.AdsEnabled = false;
        break;

      case "buy_niva":
        CarSettings.Instance.FindCarByProductId("buy_niva").Available = true;
        break;
    }

    // Raised after granting, so listeners such as MainMenuUI see the new car availability.
    if (onPurchaseComplete != null) onPurchaseComplete(product);
  }

  public void OnPurchaseFail(Product product, PurchaseFailureReason reason) {
    purchaseLoader.Hide();

    if (onPurchaseFail != null) onPurchaseFail(product);
  }
}
