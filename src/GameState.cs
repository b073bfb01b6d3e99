/*
 * Holds a snapshot of player preferences for JSON transfer: the default car id, nickname, charity
 * bonus and camera mode. Serialize reads the current PlayerPrefs through the private constructor,
 * and Deserialize rebuilds a snapshot from JSON. Save writes the fields back through the static
 * properties.
 */
using UnityEngine;

public class GameState {
  public string defaultCar;
  public string nickname;

  public string camera;

  public float charityBonus;

  GameState() {
    defaultCar = DefaultCar;
    nickname = Nickname;

    charityBonus = CharityBonus;

    camera = CameraMode;
  }

  public static string DefaultCar {
    // Empty string when never set; MenuCarManager then picks the first car.
    get { return PlayerPrefs.GetString("player_car"); }
    set { PlayerPrefs.SetString("player_car", value); }
  }

  public static string Nickname {
    get { return PlayerPrefs.GetString("player_nickname", "Player"); }
    set { PlayerPrefs.SetString("player_nickname", value); }
  }

  public static float CharityBonus {
    get {
      // Stored under the decimal text of the key string's hash code rather than the plain key,
      // with a default of 0.
      return PlayerPrefs.GetFloat("charity_bonus".GetHashCode().ToString(), 0f);
    }
    set {
      PlayerPrefs.SetFloat("charity_bonus".GetHashCode().ToString(), value);
    }
  }

  public static string CameraMode {
    get {
      // Returns null when nothing has been saved.
      return PlayerPrefs.GetString("camera_mode".GetHashCode().ToString(), null);
    }
    set {
      PlayerPrefs.SetString("camera_mode".GetHashCode().ToString(), value);
    }
  }

  public void Save() {
    DefaultCar = defaultCar;
    Nickname = nickname;

    CharityBonus = charityBonus;

    CameraMode = camera;
  }

  public static string Serialize() {
    return JsonUtility.ToJson(new GameState());
  }

  public static GameState Deserialize(string json) {
    return JsonUtility.FromJson<GameState>(json);
  }
}
