/// <summary>
/// A mission to reach, help and deliver a victim.
/// </summary>
public class VictimMission : Mission
{
	public enum MissionState
	{
		GO_TO_VICTIM,
		HELP_VICTIM,
		DELIVER_VICTIM
	}

	public MissionState stage;
}
