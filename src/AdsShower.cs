/*
 * Schedules ads for a scene according to the chosen mode and passes show requests to AdsManagerV2,
 * creating the manager first when none exists. On enable it becomes the static instance and starts
 * one coroutine for AT_START or PERIODICALLY. MANUALLY starts none, so ads then appear only
 * through ShowAd calls.
 */
using System.Collections;
using UnityEngine;

public class AdsShower : MonoBehaviour
{
    public enum AdShowType
    {
        PERIODICALLY,
        AT_START,
        MANUALLY
    }

    public AdShowType type = AdShowType.AT_START;
    public AdsType targetAdType = AdsType.USE_ORDER;
    public float startDelay = 30;
    public float firstShowPeriod = 30;
    public float defaultPeriod = 60;

    public static AdsShower Instance
    {
        get;
        private set;
    }

    private void OnEnable()
    {
        if (!AdsManagerV2.Instance)
        {
            AdsManagerV2.CreateManager();
        }

        Instance = this;
        StartAdCoroutine();
    }

    private void OnDisable()
    {
        Instance = null;
        StopAllCoroutines();
    }

    IEnumerator ShowAdDelayed()
    {
        yield return new WaitForSeconds(startDelay);
        ShowSelfAd();
    }

    IEnumerator ShowAdPeriodically()
    {
        // With the default values, the first ad comes 30 seconds after enabling and then one every
        // 60 seconds until the component is disabled.
        yield return new WaitForSeconds(firstShowPeriod);
        while (true)
        {
            ShowSelfAd();
            yield return new WaitForSeconds(defaultPeriod);
        }
    }

    void ShowSelfAd()
    {
        AdsManagerV2.Instance.ShowAd(targetAdType);
    }

    void StartAdCoroutine()
    {
        switch (type)
        {
            case AdShowType.AT_START:       StartCoroutine(ShowAdDelayed());       break;
            case AdShowType.PERIODICALLY:   StartCoroutine(ShowAdPeriodically());  break;
        }
    }

    public void ShowAd()
    {
        // Restarting the schedule also resets its timer: under PERIODICALLY with default values, a
        // manual show at 45 seconds moves the next automatic ad to 75 seconds.
        StopAllCoroutines();
        ShowSelfAd();
        StartAdCoroutine();
    }

    public static void ShowAd(AdsType type)
    {
        if (!AdsManagerV2.Instance)
        {
            AdsManagerV2.CreateManager();
        }
        AdsManagerV2.Instance.ShowAd(type);
    }

    public static void ShowRewardedAd(AdsType type = AdsType.USE_ORDER, AdsManagerV2.AdsDelegate success = null)
    {
        if (!AdsManagerV2.Instance)
        {
            AdsManagerV2.CreateManager();
        }
        AdsManagerV2.Instance.ShowRewardedVideoWithCallback(type, success);
    }
}
