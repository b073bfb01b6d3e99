// Stand-in for Unity's RemoteSettings (the server): values come from the flat JSON object in remote_settings.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        static Dictionary<string, string> values;
        static string readFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "remote_settings.json");

        // Reads the file and raises Updated.
        public static void ForceUpdate()
        {
            // Reads a local file and raises Updated within this call, whereas Unity's ForceUpdate
            // asks the server and raises Updated only once the answer arrives.
            Read();
            Updated?.Invoke();
        }

        static void Read()
        {
            values = new Dictionary<string, string>();
            readFrom = FilePath;
            if (!File.Exists(readFrom))
            {
                return;
            }
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(readFrom));
            foreach (JsonProperty p in doc.RootElement.EnumerateObject())
            {
                values[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
            }
        }

        public static bool GetBool(string key)
        {
            if (values == null || readFrom != FilePath)
            {
                Read();
            }
            return values.TryGetValue(key, out string v) && bool.TryParse(v, out bool b) && b;
        }
    }
}
