/*
 * Shows the shop's purchase loader when its button is clicked and routes its IAPButton results to
 * ShopBehaviour.Instance, which hides the loader.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

[RequireComponent(typeof(IAPButton))]
public class ShopButton : MonoBehaviour {
  void Awake() {
    Button button = GetComponent<Button>();

    button.onClick.AddListener(() => {
      ShopBehaviour.ShowPurchaseLoader();
    });
  }

  void Start() {
    // Done in Start so the shop's OnEnable has already set Instance for objects active at load;
    // without a shop, results are not routed.
    if (ShopBehaviour.Instance) {
      IAPButton button = GetComponent<IAPButton>();

      button.onPurchaseComplete.AddListener(ShopBehaviour.Instance.OnPurchaseComplete);
      button.onPurchaseFailed.AddListener(ShopBehaviour.Instance.OnPurchaseFail);
    }
  }
}
