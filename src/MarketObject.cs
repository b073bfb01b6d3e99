/*
 * Deactivates this object when it is enabled unless the configured market is in availableMarkets;
 * an empty list always hides it.
 */
using System.Collections.Generic;
using UnityEngine;

public class MarketObject : MonoBehaviour
{
    public List<AdsMarket> availableMarkets = new List<AdsMarket>();

    private void OnEnable()
    {
        if (!availableMarkets.Contains(AdsSettingsV2.Instance.market))
        {
            gameObject.SetActive(false);
        }
    }
}
