/// <summary>
/// InteractiveCarPart under the name CarWiper uses.
/// </summary>
public class InteractiveTransform : InteractiveCarPart {}
