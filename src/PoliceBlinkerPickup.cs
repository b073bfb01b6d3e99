/// <summary>
/// Picked up, it turns the current car's siren on for a while (GameController).
/// </summary>
public class PoliceBlinkerPickup : WorldPickupItem
{
}
