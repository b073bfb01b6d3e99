/*
 * Opens the store page for the app or for its developer, using the configured market, and is meant
 * to be called from UI events.
 */
using UnityEngine;

public class AdsV2Helper : MonoBehaviour
{
    public void OpenMarketPage()
    {
        Application.OpenURL(AdsSettingsV2.Instance.AppMarketURL);
    }

    public void OpenDeveloperPage()
    {
        Application.OpenURL(AdsSettingsV2.Instance.DeveloperURL);
    }
}
