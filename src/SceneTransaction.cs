/*
 * Lazily created singleton holding a key/value store in a static instance, so values put before a
 * scene load can be read after it. Typed getters fall back to a caller default when a key is
 * missing or holds another type.
 */
using System.Collections.Generic;

public class SceneTransaction
{
    public const string LOADING_LEVEL_TAG = "level";
    public const string ONLINE_TAG = "online";

    #region Singleton

    public static SceneTransaction Instance
    {
        get
        {
            if (instance == null)
                instance = new SceneTransaction();
            return instance;
        }
    }
    private static SceneTransaction instance = null;
    private SceneTransaction() { }

    #endregion

    private Dictionary<string, object> data = new Dictionary<string, object>();

    #region Public methods

    public SceneTransaction Put(string key, object value)
    {
        // Removing first lets Put overwrite an existing key instead of throwing from
        // Dictionary.Add.
        if (data.ContainsKey(key))
        {
            data.Remove(key);
        }
        data.Add(key, value);
        return this;
    }

    public int GetInt(string key, int def = -1)
    {
        return Get(key, def);
    }

    public string GetString(string key, string def = null)
    {
        return Get(key, def);
    }

    public float GetFloat(string key, float def = -1f)
    {
        return Get(key, def);
    }

    public T Get<T>(string key, T def)
    {
        if (data.ContainsKey(key))
        {
            object o = data[key];
            // A null or differently typed value fails this test; e.g. a stored int 5 read through
            // GetFloat yields -1, not 5f.
            if (o is T)
            {
                return (T)o;
            }
        }
        return def;
    }

    public T Pop<T>(string key, T def)
    {
        T t = Get(key, def);
        // The key is removed even when the default was returned because of a type mismatch.
        Remove(key);
        return t;
    }

    public SceneTransaction Clear()
    {
        data.Clear();
        return this;
    }

    public bool HasKey(string key)
    {
        return data.ContainsKey(key);
    }

    public SceneTransaction Remove(string key)
    {
        data.Remove(key);
        return this;
    }

    #endregion
}
