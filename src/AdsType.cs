/// <summary>
/// An ad network, or USE_ORDER for the networks in the configured order.
/// </summary>
public enum AdsType
{
	AdColony,
	Chartboost,
	UnityAds,
	USE_ORDER
}
