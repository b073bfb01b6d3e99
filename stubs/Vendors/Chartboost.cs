// Stand-in for the Chartboost SDK (not rebuilt): ads play to their end at once; a rewarded video exists only once cached.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public enum CBImpressionError { Internal, NoAdFound, NetworkFailure, TooManyConnections }

    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        readonly string name;

        public CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class Chartboost : MonoBehaviour
    {
        static readonly HashSet<string> cached = new HashSet<string>();

        public static event Action<CBLocation> didCloseInterstitial;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        // Never raised here: every interstitial of the stand-in loads.
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial { add { } remove { } }

        // Stand-in only, for tests: while set, the network has no video to cache.
        public static bool StandInNoFill;

        public static void cacheRewardedVideo(CBLocation location)
        {
            if (!StandInNoFill)
            {
                cached.Add(location.ToString());
            }
            Debug.Log("Chartboost: cache rewarded video " + location + (StandInNoFill ? " (no fill)" : ""));
        }

        public static bool hasRewardedVideo(CBLocation location)
        {
            bool has = cached.Contains(location.ToString());
            Debug.Log("Chartboost: has rewarded video " + location + ": " + has);
            return has;
        }

        public static void showRewardedVideo(CBLocation location)
        {
            bool had = cached.Remove(location.ToString());
            Debug.Log("Chartboost: show rewarded video " + location + (had ? "" : " (none cached)"));
            if (had)
            {
                didCompleteRewardedVideo?.Invoke(location, 1);
            }
        }

        public static void showInterstitial(CBLocation location)
        {
            Debug.Log("Chartboost: show interstitial " + location);
            didCloseInterstitial?.Invoke(location);
        }

        public static void restrictDataCollection(bool restrict)
        {
            Debug.Log("Chartboost: restrict data collection " + restrict);
        }

        // Stand-in only, for tests: forget cached videos and listeners, as a new process would.
        public static void StandInReset()
        {
            cached.Clear();
            StandInNoFill = false;
            didCloseInterstitial = null;
            didCompleteRewardedVideo = null;
        }
    }
}
