// Stand-in for Unity's PlayerPrefs: typed values kept in playerprefs.json under Application.persistentDataPath, written on every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        // The file holds one object per type ("int", "float", "string"), as Unity keeps each type apart.
        static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (path != loadedFrom)
                {
                    loadedFrom = path;
                    values.Clear();
                    if (File.Exists(path))
                    {
                        using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path));
                        foreach (JsonProperty section in doc.RootElement.EnumerateObject())
                        {
                            foreach (JsonProperty p in section.Value.EnumerateObject())
                            {
                                values[p.Name] = section.Name == "int" ? p.Value.GetInt32() : section.Name == "float" ? p.Value.GetSingle() : p.Value.GetString();
                            }
                        }
                    }
                }
                return values;
            }
        }

        static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;

        static void Set(string key, object value)
        {
            Values[key] = value;
            // The whole file is rewritten on every set, unlike Unity, which keeps changes in
            // memory until Save is called or the application quits.
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Dictionary<string, object> all = Values;
            using FileStream stream = File.Create(FilePath);
            using Utf8JsonWriter w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true });
            w.WriteStartObject();
            Section<int>(w, "int", all, w.WriteNumber);
            Section<float>(w, "float", all, w.WriteNumber);
            Section<string>(w, "string", all, w.WriteString);
            w.WriteEndObject();
        }

        static void Section<T>(Utf8JsonWriter w, string name, Dictionary<string, object> all, Action<string, T> write)
        {
            w.WriteStartObject(name);
            foreach (KeyValuePair<string, object> p in all)
            {
                if (p.Value is T value)
                {
                    write(p.Key, value);
                }
            }
            w.WriteEndObject();
        }
    }
}
