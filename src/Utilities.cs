using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class BoolEvent : UnityEvent<bool>
{
}

public class Utilities
{
#if UNITY_EDITOR
    [UnityEditor.MenuItem("Utils/Clear prefs")]
#endif
    public static void ClearPrefs()
    {
        PlayerPrefs.DeleteAll();
    }

    public static bool IsMaskContainsLayer(LayerMask mask, int layer)
    {
        return (int)mask == ((int)mask | (1 << layer));
    }

    public static float Distance(Vector3 from, Vector3 to)
    {
        return (from - to).magnitude;
    }

    public static T GetOrCreateScriptableAsset<T>(string path) where T : ScriptableObject
    {
        Debug.LogError("Function Utilities.GetOrCreateScriptableAsset<T>(string path) available only in editor");
        return null;
    }
}
