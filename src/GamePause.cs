/*
 * Pauses and resumes the game, storing the state in the static Paused and notifying onGamePaused
 * subscribers. Pausing shows pauseUI, sets listener volume to audioVolumeAtPause and stops time,
 * unless Photon is connected and pauseInMultiplayer is off. Losing application focus pauses
 * automatically.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GamePause : MobileBehaviour {
  public delegate void PauseDelegate(bool isGamePaused);

  public static event PauseDelegate onGamePaused;

  public static bool Paused {
    get;
    private set;
  }

  public RectTransform pauseUI;
  [Space]
  [Range(0, 1)]
  public float audioVolumeAtPause;
  [Space]
  public bool pauseInMultiplayer;

  [Space]
  public bool OnLostFocusInEditor = true;


  void Awake() {
    // Clears any pause left in the static flag and time scale from a previous scene.
    SetPause(false);
  }

  public void SetPause(bool value) {
    Paused = value;
    if (PhotonNetwork.connected) {
      // While connected, time freezes only if pauseInMultiplayer is set; the menu and volume still
      // change.
      Time.timeScale = (value && pauseInMultiplayer) ? 0.0f : 1f;
    } else {
      Time.timeScale = (value) ? 0.0f : 1f;
    }

    pauseUI.gameObject.SetActive(value);
    AudioListener.volume = (value) ? audioVolumeAtPause : 1f;

    if (onGamePaused != null) onGamePaused(value);
  }

  protected override void OnApplicationFocus(bool focused) {
    base.OnApplicationFocus(focused);

    // Skipped when already paused or while the on-screen keyboard is visible.
    if (!focused && !Paused && !TouchScreenKeyboard.visible) {
      SetPause(true);
    }
  }
}
