// Stand-in for the AdColony SDK (not rebuilt): answers at once; each ad plays to its end and a rewarded zone grants its reward once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AdColony
{
    public enum AdOrientationType { AdColonyOrientationPortrait, AdColonyOrientationLandscape, AdColonyOrientationAll }

    public class AppOptions
    {
        public bool GdprRequired;
        public string GdprConsentString;
        public AdOrientationType AdOrientation;
    }

    public class AdOptions
    {
    }

    public class Zone
    {
        public string Identifier;
        public bool IsRewarded;
    }

    public class InterstitialAd
    {
        public string ZoneId;
    }

    public static class Ads
    {
        static readonly List<Zone> zones = new List<Zone>();

        // Stand-in only: the rewarded (V4VC) zones, which the real network takes from its dashboard; the host fills it.
        public static readonly HashSet<string> RewardedZones = new HashSet<string>();
        // Stand-in only, for tests: while set, the network has no ad to fill any request with.
        public static bool StandInNoFill;
        // Stand-in only: the options of the last Configure.
        public static AppOptions Options { get; private set; }

        public static event Action<List<Zone>> OnConfigurationCompleted;
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action<string> OnRequestInterstitialFailedWithZone;
        public static event Action<InterstitialAd> OnClosed;
        // Never raised here: the stand-in's ads do not expire.
        public static event Action<InterstitialAd> OnExpiring { add { } remove { } }
        public static event Action<string, bool, string, int> OnRewardGranted;

        public static void Configure(string appId, AppOptions options, string[] zoneIds)
        {
            Options = options;
            zones.Clear();
            foreach (string id in zoneIds)
            {
                if (!string.IsNullOrEmpty(id))
                {
                    zones.Add(new Zone { Identifier = id, IsRewarded = RewardedZones.Contains(id) });
                }
            }
            Debug.LogFormat("AdColony: configure {0} zones [{1}] GDPR required {2} consent \"{3}\"", appId,
                string.Join(", ", zoneIds), options.GdprRequired, options.GdprConsentString);
            OnConfigurationCompleted?.Invoke(zones);
        }

        public static void RequestInterstitialAd(string zoneId, AdOptions options)
        {
            bool known = zones.Exists(zone => zone.Identifier == zoneId);
            Debug.Log("AdColony: request ad in zone " + zoneId + (known ? StandInNoFill ? " (no fill)" : "" : " (not configured)"));
            if (known && !StandInNoFill)
            {
                OnRequestInterstitial?.Invoke(new InterstitialAd { ZoneId = zoneId });
            }
            else
            {
                OnRequestInterstitialFailedWithZone?.Invoke(zoneId);
            }
        }

        public static void ShowAd(InterstitialAd ad)
        {
            Debug.Log("AdColony: show ad in zone " + ad.ZoneId);
            if (zones.Exists(zone => zone.Identifier == ad.ZoneId && zone.IsRewarded))
            {
                OnRewardGranted?.Invoke(ad.ZoneId, true, "reward", 1);
            }
            OnClosed?.Invoke(ad);
        }

        // Stand-in only, for tests: forget the set-up and listeners, as a new process would.
        public static void StandInReset()
        {
            zones.Clear();
            StandInNoFill = false;
            Options = null;
            OnConfigurationCompleted = null;
            OnRequestInterstitial = null;
            OnRequestInterstitialFailedWithZone = null;
            OnClosed = null;
            OnRewardGranted = null;
        }
    }
}
