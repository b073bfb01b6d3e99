/// <summary>
/// How a car or tuning option is unlocked.
/// </summary>
public enum LockType
{
	NONE,
	MONEY,
	DONATE,
	AD
}
