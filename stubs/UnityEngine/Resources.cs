// Stand-in for Unity's Resources: the host's prefabs by name, ScriptableObjects from Resources/<name>.json, blank placeholders for missing sprites.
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

        public static Object Load(string path, Type type)
        {
            if (prefabs.TryGetValue(path, out GameObject prefab))
            {
                return type.IsInstanceOfType(prefab) ? prefab : null;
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
            if (type != typeof(Sprite))
            {
                return null;
            }
            string key = "Sprite:" + path;
            if (!loaded.TryGetValue(key, out Object blank))
            {
                loaded[key] = blank = new Sprite { name = path };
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
