/*
 * Shows a drowning indicator while DrowningController reports the player drowning, filling an
 * image with the progress and showing the seconds left.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrowningUI : MonoBehaviour {
  public GUIGroup ui;

  [Space]
  public Image drowningImage;
  public Text timerText;

  DrowningController controller;

  void Awake() {

  }

  void OnEnable() {
    // Starts hidden; the static event's handler shows it when drowning begins.
    ui.gameObject.SetActive(false);
    DrowningController.onPlayerDrowningStateChanged += DrowningController_onPlayerDrowningStateChanged;
  }

  void OnDisable() {
    DrowningController.onPlayerDrowningStateChanged -= DrowningController_onPlayerDrowningStateChanged;
  }

  void DrowningController_onPlayerDrowningStateChanged(bool isDrowning, DrowningController controller) {
    ui.SetVisible(isDrowning);
    // Kept only while drowning, so OnGUI stops updating once it ends.
    this.controller = isDrowning ? controller : null;
  }

  void OnGUI() {
    if (controller != null && !controller.IsPlayerDrowned) {
      drowningImage.fillAmount = controller.DrowningProgress;
      // Seconds left to one decimal; for example, drowningTime 10 and timer 2.5 show 7.5.
      timerText.text = string.Format("{0:0.0}", controller.drowningTime - controller.DrowningTimer);
    }
  }
}
