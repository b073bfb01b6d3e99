// Stand-in for Unity Ads (not rebuilt): ready once initialized (unless a test set no fill); each ad plays to its end at once (unless a test set a skip).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public class MetaData
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public string category;

        public MetaData(string category)
        {
            this.category = category;
        }

        public void Set(string key, object value)
        {
            values[key] = value;
        }

        public object Get(string key)
        {
            return values.TryGetValue(key, out object value) ? value : null;
        }

        public override string ToString()
        {
            return category + " {" + string.Join(", ", values.Select(pair => pair.Key + "=" + pair.Value)) + "}";
        }
    }

    public static class Advertisement
    {
        static readonly Dictionary<string, MetaData> metaData = new Dictionary<string, MetaData>();

        public static bool isInitialized { get; private set; }
        // Stand-in only, for tests: while set, the network has no ad ready.
        public static bool StandInNoFill;
        // Stand-in only, for tests: how each ad ends (Skipped as if the player skipped it).
        public static ShowResult StandInResult = ShowResult.Finished;

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Debug.Log("Unity Ads: initialize " + gameId + (testMode ? " (test mode)" : ""));
        }

        public static bool IsReady()
        {
            return isInitialized && !StandInNoFill;
        }

        public static bool IsReady(string placementId)
        {
            return IsReady();
        }

        public static void Show()
        {
            Show("video", null);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Unity Ads: showing " + placementId);
            options?.resultCallback?.Invoke(StandInResult);
        }

        public static void SetMetaData(MetaData data)
        {
            metaData[data.category] = data;
            Debug.Log("Unity Ads: metadata " + data);
        }

        // Stand-in only: the last metadata set for a category (null when none).
        public static MetaData GetMetaData(string category)
        {
            return metaData.TryGetValue(category, out MetaData data) ? data : null;
        }

        // Stand-in only, for tests: forget the set-up, as a new process would.
        public static void StandInReset()
        {
            isInitialized = false;
            StandInNoFill = false;
            StandInResult = ShowResult.Finished;
            metaData.Clear();
        }
    }
}
