// Stand-in for Unity's Application: product name and save folder (both settable here), OpenURL logs the address.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static string dataPath;

        public static event LogCallback logMessageReceived;

        public static string productName { get; set; } = "Game";

        // UNITY_PERSISTENT_DATA_PATH, else ./save; created when asked for, as Unity's always exists.
        public static string persistentDataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                string path = dataPath ?? (string.IsNullOrEmpty(env) ? Path.Combine(Environment.CurrentDirectory, "save") : env);
                Directory.CreateDirectory(path);
                return path;
            }
            set => dataPath = value;
        }

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        internal static void Report(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);
    }
}
