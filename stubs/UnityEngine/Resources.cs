// Stand-in for Unity's Resources: the host's prefabs by name, ScriptableObjects from Resources/<name>.json, blank placeholders for missing art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly Type[] placeholders = { typeof(Sprite), typeof(AudioClip), typeof(Material), typeof(Texture2D), typeof(Texture) };
        internal static int building;

        // Stand-in: what build creates under root is a prefab asset (no messages, in no scene, not found by Find*).
        public static GameObject BuildPrefab(string name, Action<GameObject> build)
        {
            building++;
            try
            {
                GameObject root = new GameObject(name);
                build(root);
                return prefabs[name] = root;
            }
            finally
            {
                building--;
            }
        }

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            if (prefabs.TryGetValue(path, out GameObject prefab))
            {
                return type.IsInstanceOfType(prefab) ? prefab : typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : null;
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!loaded.TryGetValue(path, out Object data) && File.Exists(file))
            {
                string json = File.ReadAllText(file);
                string script = JsonDocument.Parse(json).RootElement.GetProperty("m_Script").GetString();
                Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(script)).First(x => x != null);
                data = ScriptableObject.CreateInstance(t);
                data.name = Path.GetFileName(path);
                JsonUtility.FromJsonOverwrite(json, data);
                loaded[path] = data;
            }
            if (data != null)
            {
                return type.IsInstanceOfType(data) ? data : null;
            }
            if (!placeholders.Contains(type))
            {
                return null;
            }
            string key = type.Name + ":" + path;
            if (!loaded.TryGetValue(key, out Object blank))
            {
                loaded[key] = blank = (Object)Activator.CreateInstance(type == typeof(Texture) ? typeof(Texture2D) : type, true);
                blank.name = path;
            }
            return blank;
        }

        // Data assets are read again after a reset, so tests do not see each other's changes; the old ones are
        // destroyed, so a script's cached copy reads as null and loads again, as in a new process.
        internal static void Reset()
        {
            foreach (ScriptableObject data in loaded.Values.OfType<ScriptableObject>())
            {
                data.Kill();
            }
            loaded.Clear();
        }
    }
}
