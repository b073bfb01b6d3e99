/*
 * Holds the project's ad configuration as a ScriptableObject asset that is loaded lazily from
 * Resources, plus a player-pref switch that turns ads on or off. The selected market decides which
 * store links are returned and whether Unity Ads applies. The other fields are plain serialized
 * settings for other code to read: AdColony settings for each market, the order of ad networks,
 * per-screen ad toggles and Unity Ads options.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdsSettingsV2 : ScriptableObject
{
    [System.Serializable]
    public class AdColonyConfig
    {
        public string appId;
        public string zone;
        public string zoneV4VC;
    }

    private const string RESOURCE_NAME = "AdsSettings";
    private const string ASSET_PATH = "Assets/Resources/AdsSettings.asset";

    public AdsMarket market;

    //developer store URLs
    public string pubLinkGP;
    public string pubLinkAmazon;
    public string pubLinkAppStore;

    //App store URLs
    public string appLinkGP;
    public string appLinkAmazon;
    public string appLinkAppStore;

    [Header("Adcolony")]
    public AdColonyConfig googlePlayConfig;
    public AdColonyConfig amazonConfig;
    public AdColonyConfig appStoreConfig;

    /// <summary>
    /// Preferred ad networks in order, defaulting to Unity Ads, then AdColony, then Chartboost.
    /// </summary>
    public List<AdsType> AdsShowOrder = new List<AdsType>()
    {
        AdsType.UnityAds,
        AdsType.AdColony,
        AdsType.Chartboost
    };

    [Header("Unity")]
    public bool useCurrentUnityProject = true;
    public string unityAdsProjectId;
    public string unityAdsZone = "rewardedVideo";
    public bool unityAdsTestMode;

    [Space(5)]
    public bool adsInMainMenu;
    public bool adsInGarage;
    public bool adsInLoading;
    public bool adsAtPause;
    public bool adsAtMissionEnd;
    public bool adsInGame;
    public float delayBetweenAds;

    public bool loggingEnabled;

    private static AdsSettingsV2 mInstance;

    public string UnityAdsZone
    {
        // When the current Unity project is used, the zone is fixed to "rewardedVideo" and the
        // unityAdsZone field is ignored.
        get
        { return useCurrentUnityProject ? "rewardedVideo" : unityAdsZone; }
    }

    public static AdsSettingsV2 Instance
    {
        get
        {
            // The asset is loaded on first access and cached. If no asset named AdsSettings sits
            // in a Resources folder, Resources.Load returns null, so this stays null and the load
            // is tried again on every later access.
            if (mInstance == null)
            {
                mInstance = Resources.Load<AdsSettingsV2>(RESOURCE_NAME);
            }
            return mInstance;
        }
    }

    public static bool AdsEnabled
    {
        get
        {
            // Ads count as enabled (1) until something stores 0 under this key.
            return PlayerPrefs.GetInt("ads_enabled".GetHashCode().ToString(), 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("ads_enabled".GetHashCode().ToString(), value ? 1 : 0);
        }
    }

    public bool IsMarketUsingUnityAds
    {
        get {
            // Amazon and any other market give false.
            if (market == AdsMarket.GooglePlay || market == AdsMarket.AppStore) return true;
            return false;
        }
    }

    public string DeveloperURL
    {
        get
        {
            switch (market)
            {
                case AdsMarket.Amazon:      return pubLinkAmazon;
                case AdsMarket.AppStore:    return pubLinkAppStore;
                case AdsMarket.GooglePlay:  return pubLinkGP;
                // Any market other than these three gives an empty string; AppMarketURL below uses
                // the same mapping for app links.
                default: { return string.Empty; }
            }
        }
    }
    public string AppMarketURL
    {
        get
        {
            switch (market)
            {
                case AdsMarket.Amazon:      return appLinkAmazon;
                case AdsMarket.AppStore:    return appLinkAppStore;
                case AdsMarket.GooglePlay:  return appLinkGP;
                default: { return string.Empty; }
            }
        }
    }
}
