/*
 * Holds the event-name strings passed to Unity Analytics custom events, so senders such as the
 * analytics manager use a shared constant instead of repeating literals.
 */
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Abstract and holding only constants, so it is never instantiated; the string values are what get
/// reported, and several differ from their constant names.
/// </summary>
public abstract class AnalyticsEvent
{
    public const string TRANSACTION_COMPLETED = "transaction_completed";
    public const string WATCH_REWARD_AD = "watch_rewarded_ad";
    public const string RESTART_PRESSED = "restart_pressed";
    public const string MISSION_START = "mission_start";
    public const string MISSION_COMPLETE = "mission_complete";
    public const string MISSION_FAIL = "mission_fail";
    public const string CIVILIAN_DEAD = "civilian_dead";
    public const string TRAFFIC_DESTROYED = "traffic_destroyed";
    public const string GUN_CHANGED = "gun_changed";
    /// <summary>
    /// Reported as refuel_video, which differs from the constant name.
    /// </summary>
    public const string WATCH_REFUEL_REWARD = "refuel_video";
    public const string GAS_STATION_REFUEL = "refuel_gas_station";
    public const string PLAYER_ARRESTED = "player_arrested";
    public const string PLAYER_DROWNED = "player_drowned";
    public const string CAR_BOUGHT = "car_bought";
    /// <summary>
    /// Reported as delivering_speeded_up, which differs from the constant name.
    /// </summary>
    public const string SPEED_UP_DELIVERY_WATCHED = "delivering_speeded_up";
    public const string ENTER_SERVICE = "enter_car_service";
    public const string WORLD_ITEM_PICKED_UP = "world_item_pickup";
    public const string CHAT_MESSAGE_SENT = "send_chat_message";
    public const string CAR_HORN = "car_horn";
    public const string CAR_MUSIC = "car_music";
    public const string ON_TUNING_UNLOCKED = "tuning_unlocked";
}
