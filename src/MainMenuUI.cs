/*
 * Drives the car-selection menu. Awake wires one toggle per configured car to
 * MenuCarManager.SelectCar. UpdateUI, called by MenuCarManager and after purchases, redraws the
 * toggles, action buttons, purchase button and car stats. While the menu is enabled, a coroutine
 * refreshes the unlock countdown every second for cars locked by time. The privacy policy stays on
 * screen until it is accepted.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class MainMenuUI : MonoBehaviour {
  [HideInInspector]
  public CarToggleHolder[] carToggles = new CarToggleHolder[0];

  public ToggleGroup carToggleGroup;

  [Space]
  public GUIGroup selectCarButton;
  public GUIGroup buyCarLabel;
  public GUIGroup tuningButton;
  public GUIGroup startButton;

  [Space]
  public Text lockTimerText;

  [Space]
  public IAPButton iAPButton;

  [Space]
  public GUIGroup privacyPolicy;

  [Header("Stats")]
  public Text engineTypeText;
  public Text powerText;
  public Text maxSpeedText;

  CarSettings settings;
  MenuCarManager menu;

  void Awake() {
    // Includes inactive toggles, so toggles hidden by UpdateUI are still counted.
    carToggles = carToggleGroup.GetComponentsInChildren<CarToggleHolder>(true);
    menu = FindObjectOfType<MenuCarManager>();
    settings = CarSettings.Instance;

    int i = 0;

    foreach (CarToggleHolder carToggleHolder in carToggles) {
      // Copied on each pass so every listener selects its own car and not the final value of i.
      int index = i;

      carToggleHolder.toggle.isOn = false;

      // Toggles beyond the car list get no listener or icon, and UpdateUI hides them.
      if (index < settings.cars.Count) {
        carToggleHolder.toggle.onValueChanged.AddListener((value) => {
          if (value) {
            menu.SelectCar(index);
          }
        });

        (carToggleHolder.toggle.targetGraphic as Image).sprite = settings.cars[index].icon;
        (carToggleHolder.toggle.graphic as Image).sprite = settings.cars[index].icon;
      }

      i++;
    }

    selectCarButton.gameObject.SetActive(false);
    buyCarLabel.gameObject.SetActive(false);
    tuningButton.gameObject.SetActive(false);

    // Shown until OnPrivacyPolicyAccepted stores 1 under privacy_policy.
    if (PlayerPrefs.GetInt("privacy_policy", 0) == 0 && privacyPolicy) {
      privacyPolicy.Show();
    }
  }

  public void OnPrivacyPolicyAccepted() {
    if (privacyPolicy) {
      privacyPolicy.Hide();
    }

    PlayerPrefs.SetInt("privacy_policy", 1);
  }

  void OnEnable() {
    StartCoroutine(TimerCoroutine());
    ShopBehaviour.onPurchaseComplete += ShopBehaviour_onPurchaseComplete;
  }

  void OnDisable() {
    StopAllCoroutines();
    ShopBehaviour.onPurchaseComplete -= ShopBehaviour_onPurchaseComplete;
  }

  void ShopBehaviour_onPurchaseComplete(Product product) {
    UpdateUI();
  }

  public void UpdateUI() {
    for (int i = 0; i < carToggles.Length; i++) {
      CarToggleHolder carToggleHolder = carToggles[i];
      Toggle toggle = carToggleHolder.toggle;

      toggle.gameObject.SetActive(i < settings.cars.Count);

      if (i < settings.cars.Count) {
        Color graphicColor = toggle.targetGraphic.color;
        // Locked cars are drawn at 30% opacity.
        graphicColor.a = settings.cars[i].Available ? 1f : 0.3f;
        toggle.targetGraphic.color = graphicColor;

        toggle.isOn = i == menu.SelectedCar;

        // The checkmark marks the player's default car, which can differ from the selected one.
        carToggleHolder.defaultCarCheckmark.SetVisible(i == menu.PlayerCar);
      }
    }

    // Requires SelectedCar to be a valid index into the car list.
    CarState currentCar = settings.cars[menu.SelectedCar];
    bool isInUse = currentCar.Available;

    // Select shows for another available car and the buy label for a locked one; start shows only
    // when the selected car is the available default.
    selectCarButton.SetVisible(menu.SelectedCar != menu.PlayerCar && isInUse);
    buyCarLabel.SetVisible(menu.SelectedCar != menu.PlayerCar && !isInUse);

    tuningButton.SetVisible(isInUse);

    startButton.SetVisible(menu.SelectedCar == menu.PlayerCar && isInUse);

    // Clears the timer unless the car is locked by time, in which case the coroutine writes the
    // countdown.
    if (isInUse || (!isInUse && !currentCar.unlockByTime)) {
      lockTimerText.text = string.Empty;
    }

    if (!isInUse && currentCar.lockType == LockType.DONATE) {
      // For a locked paid car the purchase button is pointed at its product, and the price reads -
      // until UpdateText, run through Invoke, refreshes it.
      iAPButton.productId = currentCar.productId;

      iAPButton.priceText.text = "-";

      iAPButton.Invoke("UpdateText", 0f);
    }

    engineTypeText.text = currentCar.engineType;
    powerText.text = currentCar.enginePower.ToString();
    maxSpeedText.text = currentCar.maxSpeed.ToString();
  }

  IEnumerator TimerCoroutine() {
    while (true) {
      CarState currentCar = settings.cars[menu.SelectedCar];

      if (currentCar.unlockByTime) {
        // Converts ticks to seconds; TicksPerSecond is 10,000,000.
        float secondSinceFirstLaunch = GameTimer.TimeSinceFirstLaunch / (float)System.TimeSpan.TicksPerSecond;
        float timeToUnlock = currentCar.lockHours * 3600f - secondSinceFirstLaunch;

        // A car that became available within the last 2 seconds triggers a redraw so its buttons
        // update.
        if (currentCar.Available && timeToUnlock < 0f && timeToUnlock > -2f) {
          UpdateUI();
        } else if (!currentCar.Available) {
          if (timeToUnlock > 86400f) {
            // For example, 90061 s left gives "1 days 1:01:01"; exactly 86400 s falls to the
            // shorter format as 24:00:00.
            lockTimerText.text = string.Format("{0} days {1}:{2:00}:{3:00}", (int)(timeToUnlock / 86400f), (int)((timeToUnlock % 86400f) / 3600f), (int)((timeToUnlock % 86400f % 3600f) / 60f), (int)((timeToUnlock % 60f)));
          } else {
            // For example, 3725 s left gives 1:02:05.
            lockTimerText.text = string.Format("{0}:{1:00}:{2:00}", (int)(timeToUnlock / 3600f), (int)((timeToUnlock % 3600f) / 60f), (int)((timeToUnlock % 60f)));
          }
        }
      }

      yield return new WaitForSeconds(1f);
    }
  }
}
