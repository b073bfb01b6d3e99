/*
 * Turns gameplay events from GlobalEvents and WeaponHolder into Unity Analytics custom events.
 * OnEnable subscribes sixteen handlers and OnDisable removes the same sixteen, so a disabled
 * manager reports nothing and re-enabling does not double-report. Each handler picks an event name
 * from AnalyticsEvent and, where there is context to send, builds a parameter dictionary with
 * AnalyticsParameterBuilder before calling Analytics.CustomEvent.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class UnityAnalyticsManager : MonoBehaviour
{
    void OnEnable()
    {
        // Every += here needs a matching -= in OnDisable; without it the static event keeps
        // referencing this component after it is disabled.
        GlobalEvents.onCivilianDead += GlobalEvents_onCivilianDead;
        GlobalEvents.onMissionEnd += GlobalEvents_onMissionEnd;
        GlobalEvents.onMissionStart += GlobalEvents_onMissionStart;
        GlobalEvents.onTrafficCarDestroyed += GlobalEvents_onTrafficCarDestroyed;
        GlobalEvents.onRestartPressed += GlobalEvents_onRestartPressed;
		GlobalEvents.onWatchedRefuelReward += GlobalEvents_onWatchedRefuelReward;
        GlobalEvents.onRefuelCarInGasStation += GlobalEvents_onRefuelCarInGasStation;
        GlobalEvents.onPlayerDrowned += GlobalEvents_onPlayerDrowned;
        GlobalEvents.onPlayerArrested += GlobalEvents_onPlayerArrested;
        GlobalEvents.onCarBought += GlobalEvents_onCarBought;
        GlobalEvents.onWatchedSppedUpDeliveryReward += GlobalEvents_onWatchedSppedUpDeliveryReward;
        GlobalEvents.onWorldItemPickedUp += GlobalEvents_onWorldItemPickedUp;
        GlobalEvents.onCarHorn += GlobalEvents_onCarHorn;
        GlobalEvents.onCarMusic += GlobalEvents_onCarMusic;
        WeaponHolder.onWeaponChanged += WeaponHolder_onWeaponChanged;
        GlobalEvents.onChatMessageSent += GlobalEvents_onChatMessageSent;
    }

    void OnDisable()
    {
        GlobalEvents.onCivilianDead -= GlobalEvents_onCivilianDead;
        GlobalEvents.onMissionEnd -= GlobalEvents_onMissionEnd;
        GlobalEvents.onMissionStart -= GlobalEvents_onMissionStart;
        GlobalEvents.onTrafficCarDestroyed -= GlobalEvents_onTrafficCarDestroyed;
        GlobalEvents.onRestartPressed -= GlobalEvents_onRestartPressed;
		GlobalEvents.onWatchedRefuelReward -= GlobalEvents_onWatchedRefuelReward;
        GlobalEvents.onRefuelCarInGasStation -= GlobalEvents_onRefuelCarInGasStation;
        GlobalEvents.onPlayerDrowned -= GlobalEvents_onPlayerDrowned;
        GlobalEvents.onPlayerArrested -= GlobalEvents_onPlayerArrested;
        GlobalEvents.onCarBought -= GlobalEvents_onCarBought;
        GlobalEvents.onWatchedSppedUpDeliveryReward -= GlobalEvents_onWatchedSppedUpDeliveryReward;
        GlobalEvents.onWorldItemPickedUp -= GlobalEvents_onWorldItemPickedUp;
        GlobalEvents.onCarHorn -= GlobalEvents_onCarHorn;
        GlobalEvents.onCarMusic -= GlobalEvents_onCarMusic;
        WeaponHolder.onWeaponChanged -= WeaponHolder_onWeaponChanged;
        GlobalEvents.onChatMessageSent -= GlobalEvents_onChatMessageSent;
    }

    void GlobalEvents_onCarMusic(MusicPlayer player, bool isPlaying)
    {
        // Searches the music player's own object and its parents, so a music source on a child of
        // the car still resolves to the car's state.
        CarStateHolder holder = player.GetComponentInParent<CarStateHolder>();
        // A missing or destroyed holder fails the Unity bool check and is reported as car "-"
        // rather than throwing.
        Analytics.CustomEvent(AnalyticsEvent.CAR_MUSIC,
                              new AnalyticsParameterBuilder()
                              .Add("car", holder ? holder.state.id : "-")
                              .Add("playing", isPlaying)
                              .Build());
    }

    void GlobalEvents_onCarHorn(RCC_CarControllerV3 car)
    {
        // Unlike the music handler, only the car's own object is searched, not its parents; a car
        // without a holder is reported as "-".
        CarStateHolder holder = car.GetComponent<CarStateHolder>();
        Analytics.CustomEvent(AnalyticsEvent.CAR_HORN,
                              new AnalyticsParameterBuilder()
                              .Add("car", holder ? holder.state.id : "-")
                              .Build());
    }

    void GlobalEvents_onChatMessageSent(string message, PhotonPlayerHolder sender)
    {
        // The language value comes from AnalyticsUtility.GetLanguageOfString, which returns
        // UNDEFINED for every message, and "is owner" is sent as the string form of the sender's
        // isMasterClient flag, "True" or "False"; the message text itself is not sent.
        Analytics.CustomEvent(AnalyticsEvent.CHAT_MESSAGE_SENT,
                              new AnalyticsParameterBuilder()
                              .Add("language", AnalyticsUtility.GetLanguageOfString(message))
                              .Add("is owner", sender.Player.isMasterClient.ToString())
            .Build());
    }

    void GlobalEvents_onWorldItemPickedUp(WorldPickupItem item)
    {
        // GetType().Name reports the runtime subclass of the picked-up item, so each pickup kind
        // is counted separately without a lookup table.
        Analytics.CustomEvent(AnalyticsEvent.WORLD_ITEM_PICKED_UP,
                              new AnalyticsParameterBuilder()
                              .Add("item", item.GetType().Name)
                              .Build());
    }

    void GlobalEvents_onWatchedSppedUpDeliveryReward(CarState car)
    {
        // Keyed by car id, like the car-bought event, so both can be compared per car.
        Analytics.CustomEvent(AnalyticsEvent.SPEED_UP_DELIVERY_WATCHED,
                              new AnalyticsParameterBuilder()
                              .Add("car", car.id)
                              .Build());
    }

    void GlobalEvents_onCarBought(CarState car)
    {
        Analytics.CustomEvent(AnalyticsEvent.CAR_BOUGHT,
                              new AnalyticsParameterBuilder()
                              .Add("car", car.id)
                              .Build());
    }

    void GlobalEvents_onPlayerArrested(string reason)
    {
        // The reason string is passed through unchanged as the only parameter.
        Analytics.CustomEvent(AnalyticsEvent.PLAYER_ARRESTED,
                              new AnalyticsParameterBuilder()
                              .Add("reason", reason)
                              .Build());
    }

    void GlobalEvents_onPlayerDrowned()
    {
        // Events without arguments are sent by name only, with no parameter dictionary.
        Analytics.CustomEvent(AnalyticsEvent.PLAYER_DROWNED);
    }

    void GlobalEvents_onRefuelCarInGasStation()
    {
        Analytics.CustomEvent(AnalyticsEvent.GAS_STATION_REFUEL);
    }

    void GlobalEvents_onWatchedRefuelReward()
    {
        Analytics.CustomEvent(AnalyticsEvent.WATCH_REFUEL_REWARD);
    }

    void GlobalEvents_onRestartPressed()
    {
        Analytics.CustomEvent(AnalyticsEvent.RESTART_PRESSED);
    }

    void GlobalEvents_onTrafficCarDestroyed(GameObject arg1, GameObject arg2)
    {
        // Both GameObject arguments are ignored; only the occurrence is reported.
        Analytics.CustomEvent(AnalyticsEvent.TRAFFIC_DESTROYED);
    }

    void GlobalEvents_onMissionStart(Mission mission)
    {
        // Each start is tagged with missionID so it can be matched with the complete or fail event
        // that carries the same key.
        Analytics.CustomEvent(AnalyticsEvent.MISSION_START,
                              new AnalyticsParameterBuilder()
                              .Add("mission", mission.missionID)
                              .Build());
    }

    void GlobalEvents_onMissionEnd(Mission mission, bool success)
    {
        // Victim missions add victim_helped, true only when the mission's stage equals HELP_VICTIM
        // at the moment it ends; e.g. a victim mission failing while in HELP_VICTIM sends
        // mission_fail with victim_helped true.
        if (mission is VictimMission)
        {
            Analytics.CustomEvent(success ? AnalyticsEvent.MISSION_COMPLETE : AnalyticsEvent.MISSION_FAIL,
                                  new AnalyticsParameterBuilder()
                                  .Add("mission", mission.missionID)
                                  .Add("victim_helped", (mission as VictimMission).stage == VictimMission.MissionState.HELP_VICTIM)
                                  .Build());
        }

        else
        {
            // Other mission types send the same success-dependent event name with only the mission
            // id.
            Analytics.CustomEvent(success ? AnalyticsEvent.MISSION_COMPLETE : AnalyticsEvent.MISSION_FAIL,
                                  new AnalyticsParameterBuilder()
                                  .Add("mission", mission.missionID)
                                  .Build());
        }
    }

    void GlobalEvents_onCivilianDead(GameObject arg1, GameObject arg2)
    {
        // As with traffic cars, the two GameObject arguments are not reported.
        Analytics.CustomEvent(AnalyticsEvent.CIVILIAN_DEAD);
    }

    void WeaponHolder_onWeaponChanged(Weapon gun)
    {
        // A null gun is reported as "none" instead of throwing on gun.id.
        Analytics.CustomEvent(AnalyticsEvent.GUN_CHANGED,
                              new AnalyticsParameterBuilder().Add("gun", gun != null ? gun.id : "none").Build());
    }
}
