using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A fresh start of the game for each test: the engine and the vendors' stand-ins reset, saved
    /// data in a new folder, the host's scenes and prefabs, the garage loaded.
    /// </summary>
    public abstract class World : IDisposable
    {
        protected readonly List<string> Log = new List<string>();
        readonly List<string> exceptions = new List<string>();

        protected static readonly FieldInfo FirstLaunchCache = typeof(GameTimer).GetField("mFirstlaunchDate", BindingFlags.NonPublic | BindingFlags.Static);

        protected World()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "cargame-tests", Guid.NewGuid().ToString("N"));
            Quit();
            Application.logMessageReceived += OnLog;
        }

        /// <summary>
        /// The program ends: the engine, the vendors' stand-ins and what the game keeps for the
        /// process (GameTimer's first launch) start afresh; the saved data stays.
        /// </summary>
        protected static void Quit()
        {
            EngineLoop.Quit();
            UnityEngine.Advertisements.Advertisement.StandInReset();
            ChartboostSDK.Chartboost.StandInReset();
            AdColony.Ads.StandInReset();
            FirstLaunchCache.SetValue(null, -1L);
        }

        void OnLog(string condition, string stackTrace, LogType type)
        {
            Log.Add(condition);
            if (type == LogType.Exception)
            {
                exceptions.Add(condition);
            }
        }

        public void Dispose()
        {
            Quit();
            Application.logMessageReceived -= OnLog;
            if (Directory.Exists(Application.persistentDataPath))
            {
                Directory.Delete(Application.persistentDataPath, true);
            }
            Assert.Empty(exceptions);
        }

        /// <summary>Starts the program as the host does: the garage, after one frame.</summary>
        protected void StartGame() => Game.Start();

        /// <summary>Starts the garage, then goes to the town through its start button.</summary>
        protected void StartTown()
        {
            StartGame();
            Do("click start", "wait 1");
        }

        protected string Do(params string[] commands)
        {
            string output = "";
            foreach (var command in commands)
            {
                output += Game.Execute(command);
            }
            return output;
        }

        protected static GameObject Find(string name) => Game.Find(name);

        protected static T Find<T>(string name) where T : Component => Game.Find(name).GetComponent<T>();

        protected static T Get<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    }
}
