using System;
using UnityEngine;

/// <summary>
/// The first link of a car's tuning chain: loads the car's saved TuningState and applies it.
/// </summary>
public class TuningController : TuningBehaviour
{
	CarState car;

	string PrefsKey { get { return car.id + "_tuning"; } }

	public void Initialize()
	{
		CarStateHolder holder = GetComponent<CarStateHolder>();
		if (!holder) {
			holder = GetComponentInParent<CarStateHolder>();
		}
		car = holder.state;

		// The next link is the TuningBehaviour after this one on the car, so the chain never loops.
		TuningBehaviour[] chain = GetComponents<TuningBehaviour>();
		int index = Array.IndexOf(chain, this);
		PassBehaviour = index + 1 < chain.Length ? chain[index + 1] : null;
	}

	public void Load()
	{
		// Create gives null for nothing saved and defaults for malformed JSON.
		TuningState state = TuningState.Create(PlayerPrefs.GetString(PrefsKey, "")) ?? new TuningState();

		SetEngine(state.EngineTear);
		SetSuspension(state.SuspensionTear);
		SetBrakes(state.BrakesTear);
		SetChasisColor(state.ChasisColor);
		SetGlassTint(state.GlassTint);
		SetWheel(state.Wheel);
		SetWheelColor(state.WheelColor);
		SetFrontClirrens(state.ClirrensFront);
		SetRearClirrens(state.ClirrensRear);
		SetCarNumber(state.Number);
		SetSpoiler(state.Spoiler);
		SetHood(state.Hood);
		SetWheelCamber(state.WheelCamber);
		SetDoors(state.Door);
	}

	public override void SetChasisColor(int color)
	{
		if (car.tuning.chasisColor && color >= 0 && color < car.tuning.chasisColors.Count) {
			Paint(GetComponentsInChildren<CarChasisRenderer>(true), car.tuning.chasisColors[color].color);
		}
		base.SetChasisColor(color);
	}

	public override void SetWheelColor(int wheelColor)
	{
		if (car.tuning.wheelColor && wheelColor >= 0 && wheelColor < car.tuning.wheelColors.Count) {
			Paint(GetComponentsInChildren<CarWheelRenderer>(true), car.tuning.wheelColors[wheelColor].color);
		}
		base.SetWheelColor(wheelColor);
	}

	public override void SetCarNumber(string number)
	{
		if (car.tuning.number) {
			foreach (CarNumber carNumber in GetComponentsInChildren<CarNumber>(true)) {
				carNumber.UpdateNumber(number);
			}
		}
		base.SetCarNumber(number);
	}

	static void Paint(RendererHolder[] holders, Color color)
	{
		foreach (RendererHolder holder in holders) {
			Material painted = MaterialPainter.ApplyColor(holder.Renderer.sharedMaterials[holder.materialIndex], color);
			MaterialPainter.ApplyMaterial(painted, holder.materialIndex, holder.Renderer);
		}
	}
}
