// Stand-in for Unity's platform services: quality levels, the on-screen keyboard, the social sign-in, screenshots and Android's Java bridge (a device stand-in that logs each call).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
    }
}

namespace UnityEngine
{
    public static class QualitySettings
    {
        const int DefaultLevel = 3;
        static int level = DefaultLevel;

        // For tests (EngineLoop.Reset): the level a new process starts with.
        internal static void Reset() => level = DefaultLevel;

        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

        public static int GetQualityLevel() => level;

        public static void SetQualityLevel(int index)
        {
            level = Mathf.Clamp(index, 0, names.Length - 1);
        }
    }

    public class TouchScreenKeyboard
    {
        public static bool visible => false;
    }

    public static class Social
    {
        // Sign-in is not rebuilt: nobody is ever signed in.
        class LocalUser : ILocalUser
        {
            public bool authenticated => false;
        }

        public static ILocalUser localUser { get; } = new LocalUser();
    }

    public static class ScreenCapture
    {
        // A blank 1x1 PNG stands in for the screen.
        const string BlankPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=";

        static readonly List<string> pending = new List<string>();

        // As in Unity, the file is written at the end of the frame.
        public static void CaptureScreenshot(string filename)
        {
            pending.Add(Path.Combine(Application.persistentDataPath, filename));
        }

        internal static void EndOfFrame()
        {
            foreach (string path in pending)
            {
                File.WriteAllBytes(path, Convert.FromBase64String(BlankPng));
                Debug.Log("ScreenCapture " + path);
            }
            pending.Clear();
        }
    }

    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Debug.Log($"{GetType().Name} new {className}({Join(args)})");
        }

        private protected AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public override string ToString() => className;

        static string Join(object[] args) => string.Join(", ", (args ?? new object[0]).Select(a => a ?? "null"));

        // Logs the call; an object result is a new stand-in of the receiver's class.
        T Answer<T>(string method, object[] args)
        {
            Debug.Log($"{GetType().Name} {className}.{method}({Join(args)})");
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className) : default;
        }

        public void Call(string methodName, params object[] args) => Answer<object>(methodName, args);
        public T Call<T>(string methodName, params object[] args) => Answer<T>(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Answer<T>(methodName, args);

        // String constants answer Android's documented values for the ones known here, else their own name.
        public T GetStatic<T>(string fieldName)
        {
            Debug.Log($"{GetType().Name} {className}.{fieldName}");
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(fieldName);
            }
            if (typeof(T) == typeof(string))
            {
                string value = fieldName switch
                {
                    "ACTION_SEND" => "android.intent.action.SEND",
                    "EXTRA_STREAM" => "android.intent.extra.STREAM",
                    "EXTRA_TEXT" => "android.intent.extra.TEXT",
                    _ => fieldName
                };
                return (T)(object)value;
            }
            return default;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
