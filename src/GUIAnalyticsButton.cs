/*
 * Sends a Unity Analytics custom event named eventName whenever the attached Button is clicked,
 * adding arg under the key "arg" only when it is non-empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class GUIAnalyticsButton : MonoBehaviour
{
    public string eventName;
    public string argName;
    public string arg;

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so re-enabling never stacks duplicate listeners.
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    void OnDisable()
    {
        GetComponent<Button>().onClick.RemoveListener(OnClick);
    }

    void OnClick()
    {
        if(string.IsNullOrEmpty(arg))
            Analytics.CustomEvent(eventName);
        else
            Analytics.CustomEvent(eventName, new Dictionary<string, object>() { { "arg", arg } });
    }
}
