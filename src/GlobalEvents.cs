/*
 * A static hub of game-wide events. Each event has a matching raiser that invokes it with ?., so
 * raising an event with no subscribers does nothing. Because the events are static, a subscriber
 * stays referenced, and keeps being called, until it removes its own handler, even across scene
 * loads. Raisers run synchronously on the caller's thread.
 */
using System;
using UnityEngine;

/// <summary>
/// Game-wide events, each with its raiser.
/// </summary>
public static class GlobalEvents
{
	/// <summary>
	/// Carries whether the player is now inside, and which car's enter/exit component changed.
	/// </summary>
	public static event Action<bool, RCC_EnterExitCar> onPlayerInCarStateChanged;
	public static event Action<RCC_CarControllerV3> onCarHorn;
	public static event Action onRestartPressed;
	public static event Action<int> onIntentToSwitchScene;
	public static event Action<WorldPickupItem> onWorldItemPickedUp;
	public static event Action<GameObject, GameObject> onCivilianDead;
	public static event Action<Mission> onMissionStart;
	public static event Action<Mission, bool> onMissionEnd;
	public static event Action<GameObject, GameObject> onTrafficCarDestroyed;
	public static event Action onWatchedRefuelReward;
	public static event Action onRefuelCarInGasStation;
	public static event Action onPlayerDrowned;
	public static event Action<string> onPlayerArrested;
	public static event Action<CarState> onCarBought;
	public static event Action<CarState> onWatchedSppedUpDeliveryReward;
	public static event Action<MusicPlayer, bool> onCarMusic;
	public static event Action<string, PhotonPlayerHolder> onChatMessageSent;
	public static event Action<int> onQualitylevelChanged;

	/// <summary>
	/// Handlers run in subscription order. An exception in one skips the rest and reaches the
	/// caller.
	/// </summary>
	public static void OnPlayerInCarStateChanged(bool isPlayerIn, RCC_EnterExitCar car) => onPlayerInCarStateChanged?.Invoke(isPlayerIn, car);
	public static void OnCarHorn(RCC_CarControllerV3 car) => onCarHorn?.Invoke(car);
	/// <summary>
	/// Its signature fits a UnityAction, so the town's restart button uses it directly as a click
	/// listener.
	/// </summary>
	public static void OnRestartPressed() => onRestartPressed?.Invoke();
	/// <summary>
	/// The town's garage button raises this with 0, and loading the scene is left to subscribers.
	/// </summary>
	public static void OnIntentToSwitchScene(int buildIndex) => onIntentToSwitchScene?.Invoke(buildIndex);
	public static void OnWorldItemPickedUp(WorldPickupItem item) => onWorldItemPickedUp?.Invoke(item);
	public static void OnCivilianDead(GameObject civilian, GameObject killer) => onCivilianDead?.Invoke(civilian, killer);
	public static void OnMissionStart(Mission mission) => onMissionStart?.Invoke(mission);
	public static void OnMissionEnd(Mission mission, bool success) => onMissionEnd?.Invoke(mission, success);
	public static void OnTrafficCarDestroyed(GameObject car, GameObject destroyer) => onTrafficCarDestroyed?.Invoke(car, destroyer);
	public static void OnWatchedRefuelReward() => onWatchedRefuelReward?.Invoke();
	public static void OnRefuelCarInGasStation() => onRefuelCarInGasStation?.Invoke();
	public static void OnPlayerDrowned() => onPlayerDrowned?.Invoke();
	/// <summary>
	/// The arrest reason string is passed through unchanged.
	/// </summary>
	public static void OnPlayerArrested(string reason) => onPlayerArrested?.Invoke(reason);
	public static void OnCarBought(CarState car) => onCarBought?.Invoke(car);
	public static void OnWatchedSppedUpDeliveryReward(CarState car) => onWatchedSppedUpDeliveryReward?.Invoke(car);
	public static void OnCarMusic(MusicPlayer player, bool isPlaying) => onCarMusic?.Invoke(player, isPlaying);
	public static void OnChatMessageSent(string message, PhotonPlayerHolder sender) => onChatMessageSent?.Invoke(message, sender);
	/// <summary>
	/// Subscribers receive the level index as passed to the raiser.
	/// </summary>
	public static void OnQualitylevelChanged(int level) => onQualitylevelChanged?.Invoke(level);
}
