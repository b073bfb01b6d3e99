/// <summary>
/// The openable parts of a car.
/// </summary>
public enum CarPartType
{
	DOOR_FL,
	DOOR_FR,
	DOOR_RL,
	DOOR_RR,
	HOOD,
	TRUNK
}
