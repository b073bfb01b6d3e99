/*
 * Forwards the remote-settings boolean stored under key to onSettingsActive, once on enable and
 * again after every remote update.
 */
using UnityEngine;

public class RemoteSettingsEvent : MonoBehaviour
{
    public string key;
    [Space]
    public BoolEvent onSettingsActive;

    void OnEnable()
    {
        RemoteSettings.Updated += OnSettingsUpdated;
        // The immediate call applies the currently cached value without waiting for the next
        // update.
        OnSettingsUpdated();
    }

    void OnDisable()
    {
        RemoteSettings.Updated -= OnSettingsUpdated;
    }

    void OnSettingsUpdated()
    {
        onSettingsActive.Invoke(RemoteSettings.GetBool(key));
    }
}
