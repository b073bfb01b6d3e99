/// <summary>
/// Subclasses Points with no members of its own, giving spawn locations a distinct component type.
/// </summary>
public class SpawnPoints : Points
{
}
