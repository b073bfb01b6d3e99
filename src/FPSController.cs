/// <summary>
/// Settings of the walking player's controls.
/// </summary>
public static class FPSController
{
	public static float AimSenstivity = 1.6f;
}
