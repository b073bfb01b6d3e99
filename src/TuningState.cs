/*
 * A car's chosen tuning values, stored as JSON. Create parses a JSON string and returns a fresh
 * default state if parsing throws. Clone is a round trip through Serialize and Create, so it
 * yields a separate object with the same values.
 */
using UnityEngine;

[System.Serializable]
public class TuningState
{
	#region MEMBERS

	public float ClirrensFront = 0.35f;
	public float ClirrensRear = 0.35f;
	public float GlassTint = 0.5f;

	public int ChasisColor = 0;
	public int Wheel = 0;
	public int WheelColor = 0;

	public int EngineTear;
	public int SuspensionTear;
	public int BrakesTear;
	public int NitroTear;

	public string Number = "PLAYER";
	public int Spoiler = 0;
	public int Hood = 0;

	public float WheelCamber = 0;
	public int Door = 0;

	#endregion

	#region STATIC METHOD
	public static TuningState Create (string json)
	{
		try {
			return JsonUtility.FromJson<TuningState> (json);
		} catch {
			return new TuningState ();
		}
	}
	#endregion

	#region STRINGER
	public string Serialize ()
	{
		return JsonUtility.ToJson (this);
	}

	public TuningState Clone ()
	{
		return Create (Serialize ());
	}

	public override string ToString ()
	{
		return Serialize ();
	}
	#endregion
}
