/// <summary>
/// The store the build is published in.
/// </summary>
public enum AdsMarket
{
	GooglePlay,
	Amazon,
	AppStore
}
