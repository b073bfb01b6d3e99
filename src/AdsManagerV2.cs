/*
 * Runs one persistent ad controller that shows interstitial and rewarded ads from AdColony,
 * Chartboost and Unity Ads. Start picks the AdColony app and zone settings for the configured
 * store. It then hooks AdColony callbacks that keep one loaded ad cached per zone and request new
 * ones, and initializes all three networks with the stored GDPR consent. ShowAd and
 * ShowRewardedVideo either use a named network or, with USE_ORDER, start at the network the
 * rotation index points to and fall back to the other two. Interstitials are gated by a cooldown
 * that each successful show restarts and Update counts down, while reward outcomes end in
 * RewardUser or OnRewardFail, which raise the static events.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using ChartboostSDK;
using AdColony;

public class AdsManagerV2 : MonoBehaviour {
    public delegate void AdsDelegate();

    public delegate void ChartboostDelegate(CBLocation location);

    public static AdsManagerV2 Instance { get; private set; }

    public static AdsSettingsV2 Settings {
        get {
            return AdsSettingsV2.Instance;
        }
    }

    private int currentAdTypeIndex;
    /// <summary>
    /// Network the rotation points at; reading it requires Settings.AdsShowOrder to have an element
    /// at currentAdTypeIndex, which NextAdType keeps in range by wrapping.
    /// </summary>
    private AdsType CurrentAdType {
        get {
            return Settings.AdsShowOrder[currentAdTypeIndex];
        }
    }

    private float adsTimer;
    /// <summary>
    /// Starts true so the first interstitial after launch is not held back; ResetAdsTimer clears it
    /// and Update sets it again once adsTimer drops below zero.
    /// </summary>
    private bool adsTimerReady = true;

    private AdsSettingsV2.AdColonyConfig adcolonyConfig;
    private bool IsAdInitialized;
    private InterstitialAd AdColonyAd;
    private InterstitialAd AdColonyRewardAd;

    private void Awake() {
        // Unity's object truth test treats a destroyed instance as absent, so a new manager can
        // take over once the old one is gone; otherwise the newer object is removed at once.
        if (Instance) {
            DestroyImmediate(gameObject);
        } else {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
    }

    #region Chartboost

    private void OnEnable() {
        if (!GetComponent<Chartboost>()) {
            gameObject.AddComponent<Chartboost>();
        }

        Chartboost.didCloseInterstitial += didCloseInterstitial;
        Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
        Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
    }

    /// <summary>
    /// Unhooks the same three handlers, so a disabled or destroyed manager stops receiving the
    /// static Chartboost events and re-enabling does not subscribe twice.
    /// </summary>
    private void OnDisable() {
        Chartboost.didCloseInterstitial -= didCloseInterstitial;
        Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
        Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
    }

    #endregion

    #region V2

    private int fail = 0;

    private void Start()
    {
        // Selects the AdColony app and zones; Initialize reads adcolonyConfig, so this has to run
        // before Initialize is called at the end of Start.
        switch (Settings.market)
        {
            case AdsMarket.GooglePlay:
                adcolonyConfig = Settings.googlePlayConfig;
                break;
            case AdsMarket.Amazon:
                adcolonyConfig = Settings.amazonConfig;
                break;
            case AdsMarket.AppStore:
                adcolonyConfig = Settings.appStoreConfig;
                break;
        }

        // These handlers are registered before Initialize calls Ads.Configure, so the completion
        // handler that requests the first ad for each zone is in place before configuration
        // starts.
        Ads.OnConfigurationCompleted += (zones) =>
        {
            Log(string.Format("[AdColony] Initialized {0}", zones.Count));

            IsAdInitialized = true;

            Ads.RequestInterstitialAd(adcolonyConfig.zone, null);
            Ads.RequestInterstitialAd(adcolonyConfig.zoneV4VC, null);
        };

        // The interstitial zone fills AdColonyAd and the rewarded zone fills AdColonyRewardAd; an
        // ad for any other zone is ignored.
        Ads.OnRequestInterstitial += (ad) =>
        {
            Log(string.Format("[AdColony] On request {0}", ad.ZoneId));
            if (string.Equals(ad.ZoneId, adcolonyConfig.zone))
            {
                AdColonyAd = ad;
            }

            if (string.Equals(ad.ZoneId, adcolonyConfig.zoneV4VC))
            {
                AdColonyRewardAd = ad;
            }
        };

        // A failed request only clears the matching slot; the next ShowAd or ShowRewardedVideo
        // call requests that zone again when its slot is empty.
        Ads.OnRequestInterstitialFailedWithZone += (zoneId) =>
        {
            Log(string.Format("[AdColony] On request failed {0}", zoneId));
            if (string.Equals(zoneId, adcolonyConfig.zone))
            {
                AdColonyAd = null;
            }

            if (string.Equals(zoneId, adcolonyConfig.zoneV4VC))
            {
                AdColonyRewardAd = null;
            }
        };
        // A shown ad is not kept, so closing clears its slot and requests a replacement for the
        // same zone.
        Ads.OnClosed += (ad) =>
        {
            Log(string.Format("[AdColony] On closed {0}", ad.ZoneId));
            if (string.Equals(ad.ZoneId, adcolonyConfig.zone))
            {
                AdColonyAd = null;
            }

            if (string.Equals(ad.ZoneId, adcolonyConfig.zoneV4VC))
            {
                AdColonyRewardAd = null;
            }

            Ads.RequestInterstitialAd(ad.ZoneId, null);
        };

        // An expiring ad is dropped and replaced the same way, so its slot does not keep an ad
        // AdColony has reported as expiring.
        Ads.OnExpiring += (ad) =>
        {
            Log(string.Format("[AdColony] On expiring {0}", ad.ZoneId));
            if (string.Equals(ad.ZoneId, adcolonyConfig.zone))
            {
                AdColonyAd = null;
            }

            if (string.Equals(ad.ZoneId, adcolonyConfig.zoneV4VC))
            {
                AdColonyRewardAd = null;
            }

            Ads.RequestInterstitialAd(ad.ZoneId, null);
        };

        // Only a successful grant pays out and requests another ad for that zone; an unsuccessful
        // grant raises neither event.
        Ads.OnRewardGranted += (zoneId, success, name, amount) =>
        {
            Log(string.Format("[AdColony] On reward granted {0} zone {1}", success, zoneId));
            if (success)
            {
                RewardUser();

                Ads.RequestInterstitialAd(zoneId, null);
            }
        };

        adsTimer = 12f;
        // Consent comes from PlayerPrefs, so a player who has never answered is initialized with
        // consent withheld.
        Initialize(GDPRAccepted);
        Chartboost.cacheRewardedVideo(CBLocation.Default);
    }

    private void Update() {
        // Time.deltaTime is scaled, so a time scale of zero pauses the cooldown. Example: with
        // delayBetweenAds at 30, about 30 seconds of unpaused frames pass before ShowAd works
        // again.
        if (!adsTimerReady) {
            adsTimer -= Time.deltaTime;

            if (adsTimer < 0) {
                adsTimerReady = true;
            }
        }
    }

    // V2

    public bool ShowAd(AdsType ad = AdsType.USE_ORDER) {
        bool success = true;

        // With ads disabled nothing is shown and the result stays true.
        if (AdsSettingsV2.AdsEnabled) {
            // The cooldown applies to every network, including each fallback attempt made through
            // USE_ORDER.
            if (!adsTimerReady) {
                LogError(ad.ToString(), string.Format("Time to show ad is {0}", adsTimer));
                success = false;
            }
            else {
                switch (ad) {
                    case AdsType.AdColony:
                        if (AdColonyAd != null)
                        {
                            Ads.ShowAd(AdColonyAd);
                            LogSuccess(ad.ToString());
                            ResetAdsTimer();
                        }
                        else
                        {
                            LogError(ad.ToString(), "Video not available");
                            success = false;
                        }
                        break;
                    case AdsType.Chartboost:
                        // No cached-interstitial check is made for Chartboost, so this branch
                        // reports success and restarts the cooldown whenever it is reached with
                        // the cooldown over, which ends an ordered chain there.
                        Chartboost.showInterstitial(CBLocation.Default);
                        LogSuccess(ad.ToString());
                        ResetAdsTimer();
                        break;
                    case AdsType.UnityAds:
                        if (Settings.IsMarketUsingUnityAds && Advertisement.IsReady()) {
                            Advertisement.Show();
                            LogSuccess(ad.ToString());
                            ResetAdsTimer();
                        }
                        else {
                            LogError(ad.ToString(), "Video not available");
                            success = false;
                        }
                        break;
                    case AdsType.USE_ORDER:
                        success = ShowOrderedAds();
                        break;
                }
            }
        }
        else {
            LogError(ad.ToString(), "Ads disabled. Check ads settings.");
        }

        // Runs after every call, nested USE_ORDER calls included, so an empty interstitial slot is
        // requested again whether or not anything was shown.
        if (AdColonyAd == null)
        {
            Ads.RequestInterstitialAd(adcolonyConfig.zone, null);
        }
        return success;
    }

    /// <summary>
    /// Rewarded videos skip both the AdsEnabled switch and the cooldown check; only the AdColony
    /// branch restarts the cooldown and advances the rotation.
    /// </summary>
    public bool ShowRewardedVideo(AdsType ad = AdsType.USE_ORDER) {
        bool success = true;
        switch (ad) {
            case AdsType.AdColony:
                if (AdColonyRewardAd != null)
                {
                    Ads.ShowAd(AdColonyRewardAd);
                    LogSuccess(ad.ToString());
                    ResetAdsTimer();
                }
                else
                {
                    LogError(ad.ToString(), "Video not available");
                    success = false;
                }
                break;
            case AdsType.Chartboost:
                if (Chartboost.hasRewardedVideo(CBLocation.Default)) {
                    Chartboost.showRewardedVideo(CBLocation.Default);
                    LogSuccess(ad.ToString());
                }
                else {
                    LogError(ad.ToString(), "Video not available", true);
                    success = false;
                }
                break;
            case AdsType.UnityAds:
                if (Settings.IsMarketUsingUnityAds && Advertisement.IsReady(Settings.UnityAdsZone)) {
                    // Only Unity Ads reports its outcome through a per-show callback;
                    // HandleShowResult turns it into a reward or failure event.
                    var options = new ShowOptions { resultCallback = HandleShowResult };
                    Advertisement.Show(Settings.UnityAdsZone, options);
                    LogSuccess(ad.ToString());
                }
                else {
                    LogError(ad.ToString(), "Video not available", true);
                    success = false;
                }
                break;
            case AdsType.USE_ORDER:
                success = ShowOrderedRewardAds();
                break;
        }

        // After every attempt, including nested USE_ORDER calls, a Chartboost rewarded video is
        // cached if none is ready and the AdColony rewarded zone is requested if its slot is
        // empty.
        if (!Chartboost.hasRewardedVideo(CBLocation.Default)) {
            Chartboost.cacheRewardedVideo(CBLocation.Default);
        }

        if (AdColonyRewardAd == null)
        {
            Ads.RequestInterstitialAd(adcolonyConfig.zoneV4VC, null);
        }
        return success;
    }

    /// <summary>
    /// The callback joins the static onRewardWatched event. RewardUser removes it after the first
    /// reward, it is removed at once when nothing could be shown, and a later request removes one
    /// whose ad was not watched to the end.
    /// </summary>
    public bool ShowRewardedVideoWithCallback(AdsType ad = AdsType.USE_ORDER, AdsDelegate success = null) {
        // A null callback leaves onRewardWatched unchanged, since adding or removing null from a
        // delegate does nothing.
        onRewardWatched -= tempRewardWatchedDelegate;
        tempRewardWatchedDelegate = success;
        onRewardWatched += tempRewardWatchedDelegate;
        var result = ShowRewardedVideo(ad);
        if (!result) {
            onRewardWatched -= tempRewardWatchedDelegate;
            tempRewardWatchedDelegate = null;
        }

        return result;
    }

    private bool ShowOrderedAds() {
        // Tries the rotation's network first, then the other two in a fixed order, stopping at the
        // first success. Example: rotation on AdColony with no AdColony ad loaded tries Unity Ads
        // next, and if that is not ready Chartboost is shown.
        switch (CurrentAdType) {
            case AdsType.AdColony:
                if (!ShowAd(AdsType.AdColony) && !ShowAd(AdsType.UnityAds) && !ShowAd(AdsType.Chartboost)) {
                    return false;
                }
                break;
            case AdsType.UnityAds:
                if (!ShowAd(AdsType.UnityAds) && !ShowAd(AdsType.AdColony) && !ShowAd(AdsType.Chartboost)) {
                    return false;
                }
                break;
            case AdsType.Chartboost:
                if (!ShowAd(AdsType.Chartboost) && !ShowAd(AdsType.UnityAds) && !ShowAd(AdsType.AdColony)) {
                    return false;
                }
                break;
        }

        // Whatever shows here has already reset the timer and advanced the rotation inside ShowAd.
        return true;
    }

    private bool ShowOrderedRewardAds() {
        // Example: order AdColony, UnityAds at index 0 with no AdColony rewarded ad; Unity Ads
        // shows, the index is still 0, and NextAdType below moves it to 1.
        int index = currentAdTypeIndex;
        switch (CurrentAdType) {
            case AdsType.AdColony:
                if (!ShowRewardedVideo(AdsType.AdColony)
                    && !ShowRewardedVideo(AdsType.UnityAds)
                    && !ShowRewardedVideo(AdsType.Chartboost)) {
                    return false;
                }
                break;
            case AdsType.UnityAds:
                if (!ShowRewardedVideo(AdsType.UnityAds)
                    && !ShowRewardedVideo(AdsType.AdColony)
                    && !ShowRewardedVideo(AdsType.Chartboost)) {
                    return false;
                }
                break;
            case AdsType.Chartboost:
                if (!ShowRewardedVideo(AdsType.Chartboost)
                    && !ShowRewardedVideo(AdsType.UnityAds)
                    && !ShowRewardedVideo(AdsType.AdColony)) {
                    return false;
                }
                break;
        }

        // This advances the rotation for the networks whose rewarded branch leaves the timer alone;
        // the AdColony branch has already advanced it.
        if (currentAdTypeIndex == index) {
            NextAdType();
        }
        return true;
    }

    public void ShowMoreGames() {
        // Any market value other than these three opens nothing.
        switch (Settings.market) {
            case AdsMarket.Amazon:
                Application.OpenURL(Settings.pubLinkAmazon);
                break;
            case AdsMarket.AppStore:
                Application.OpenURL(Settings.pubLinkAppStore);
                break;
            case AdsMarket.GooglePlay:
                Application.OpenURL(Settings.pubLinkGP);
                break;
        }
    }

    /// <summary>
    /// This event will be triggered when ads is watched
    /// </summary>
    public static event AdsDelegate onRewardWatched;

    /// <summary>
    /// This event will be triggered when any ads failed to complete the watch
    /// </summary>
    public static event AdsDelegate onRewardWatchFail;

    private AdsDelegate tempRewardWatchedDelegate;

    /// <summary>
    /// Stored as 1 or 0 and read as false when never set; a change reaches the networks only when
    /// Initialize runs again with the new value.
    /// </summary>
    public static bool GDPRAccepted {
        get { return PlayerPrefs.GetInt("gdpr_accepted", 0) == 1; }
        set { 
            PlayerPrefs.SetInt("gdpr_accepted", value ? 1 : 0);
        }
    }


    #endregion

    // V2 private

    private void RewardUser() {
        // Calls every subscriber, the one-shot callback included, then removes that callback so it
        // fires for one reward only.
        if (onRewardWatched != null) {
            onRewardWatched();
        }

        if (tempRewardWatchedDelegate != null) {
            onRewardWatched -= tempRewardWatchedDelegate;
            tempRewardWatchedDelegate = null;
        }
    }

    /// <summary>
    /// Shared failure path for skipped or failed Unity Ads shows, Chartboost interstitial closes
    /// and load failures, and an unsuccessful OnV4VCResult.
    /// </summary>
    private void OnRewardFail() {
        if (onRewardWatchFail != null) {
            onRewardWatchFail();
        }
    }

    /// <summary>
    /// Maps a result flag to the reward or failure event; name and amount are not used.
    /// </summary>
    private void OnV4VCResult(bool success, string name, int amount) {
        if (success) {
            RewardUser();
        }
        else {
            OnRewardFail();
        }
    }

    // CHARTBOOST 

    #region Chartboost
    private void didCloseInterstitial(CBLocation location) {
        // Closing an ordinary Chartboost interstitial also raises onRewardWatchFail.
        OnRewardFail();
    }

    /// <summary>
    /// The Chartboost reward amount is ignored; completion alone triggers RewardUser.
    /// </summary>
    private void didCompleteRewardedVideo(CBLocation location, int reward) {
        RewardUser();
    }

    private void didFailToLoadInterstitial(CBLocation location, CBImpressionError error) {
        OnRewardFail();
    }
    #endregion

    /// <summary>
    /// Runs after each interstitial shown and after an AdColony rewarded ad: moves the rotation on
    /// and restarts the cooldown from Settings.delayBetweenAds.
    /// </summary>
    private void ResetAdsTimer() {
        NextAdType();
        adsTimerReady = false;
        adsTimer = Settings.delayBetweenAds;
        fail = 0;
    }

    private void HandleShowResult(ShowResult result) {
        // Only a finished view pays out; skipped and failed views both count as a failed reward.
        switch (result) {
            case ShowResult.Finished:
                RewardUser();
                break;
            case ShowResult.Skipped:
                OnRewardFail();
                break;
            case ShowResult.Failed:
                OnRewardFail();
                break;
        }
    }

    private void NextAdType() {
        // Example: with three entries, index 2 becomes 0. The order list must not be empty, since
        // a zero modulus throws.
        currentAdTypeIndex = (currentAdTypeIndex + 1) % Settings.AdsShowOrder.Count;
    }

    /// <summary>
    /// All three logging helpers are silent when Settings.loggingEnabled is off.
    /// </summary>
    internal void Log(string message) {
        if (Settings.loggingEnabled)
            Debug.Log(message);
    }

    internal void LogError(string location, string reason, bool rewarded = false) {
        if (Settings.loggingEnabled)
            Debug.LogFormat("Cannot show ad {0}. Reason: {1} {2}", location, reason, rewarded ? "(rewarded)" : "(default)");
    }

    internal void LogSuccess(string location, bool rewarded = false) {
        if (Settings.loggingEnabled)
            Debug.LogFormat("Showing ad {0} {1}", location, rewarded ? "(rewarded)" : "(default)");
    }

    /// <summary>
    /// Use to get init object of the manager to use in your app
    /// </summary>
    /// <returns>Object of created AdsManagerV2 </returns>
    public static AdsManagerV2 CreateManager()
    {
        // AddComponent runs Awake at once, so if a manager already exists the new object is
        // destroyed there and the returned component is no longer usable.
        GameObject managerObject = new GameObject("AdsManagerV2");
        return managerObject.AddComponent<AdsManagerV2>();
    }

    public void Initialize(bool gdprConsent = false) {
        AppOptions appOptions = new AppOptions();
        // Every player is asked for consent, so it is required for all.
        appOptions.GdprRequired = true;
        appOptions.GdprConsentString = gdprConsent ? "1" : "0";
        appOptions.AdOrientation = AdOrientationType.AdColonyOrientationLandscape;
        // Registers both zones; the completion handler hooked in Start then requests an ad for
        // each.
        Ads.Configure(adcolonyConfig.appId, appOptions, new string[] { adcolonyConfig.zone, adcolonyConfig.zoneV4VC });

        // Unity Ads is started here only when the project is not set to use its own setup and the
        // SDK is not yet initialized; consent metadata is set before Initialize is called.
        if (!Settings.useCurrentUnityProject && !Advertisement.isInitialized) {
            var gdprMetaData = new MetaData("gdpr");
            gdprMetaData.Set("consent", gdprConsent ? "true" : "false");
            Advertisement.SetMetaData(gdprMetaData);
            Advertisement.Initialize(Settings.unityAdsProjectId, Settings.unityAdsTestMode);
        }

        // Chartboost data collection is left unrestricted whatever gdprConsent is.
        Chartboost.restrictDataCollection(false);
    }
}
