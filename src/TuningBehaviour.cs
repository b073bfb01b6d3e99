/*
 * Base class for components that apply tuning choices to a car along a chain. Each setter's base
 * version forwards the same value to PassBehaviour when one is set, and otherwise does nothing. A
 * subclass that overrides a setter must therefore call base for later links to receive the value.
 * PassBehaviour is protected, so only subclasses can link the chain.
 */
using UnityEngine;

public abstract class TuningBehaviour : MonoBehaviour
{
	protected TuningBehaviour PassBehaviour { get; set; }

	public virtual void SetEngine (int engine)
	{
		// Unity's bool conversion treats a destroyed component as false, so a destroyed link stops
		// forwarding instead of being called.
		if (PassBehaviour) {
			PassBehaviour.SetEngine (engine);
		}
	}

	public virtual void SetSuspension (int suspension)
	{
		if (PassBehaviour) {
			PassBehaviour.SetSuspension (suspension);
		}
	}

	public virtual void SetBrakes (int brakes)
	{
		if (PassBehaviour) {
			PassBehaviour.SetBrakes (brakes);
		}
	}

	public virtual void SetChasisColor (int color)
	{
		if (PassBehaviour) {
			PassBehaviour.SetChasisColor (color);
		}
	}

	public virtual void SetGlassTint (float tint)
	{
		if (PassBehaviour) {
			PassBehaviour.SetGlassTint (tint);
		}
	}

	public virtual void SetWheel (int wheel)
	{
		if (PassBehaviour) {
			PassBehaviour.SetWheel (wheel);
		}
	}

	public virtual void SetWheelColor (int wheelColor)
	{
		if (PassBehaviour) {
			PassBehaviour.SetWheelColor (wheelColor);
		}
	}

	public virtual void SetFrontClirrens (float clirrens)
	{
		if (PassBehaviour) {
			PassBehaviour.SetFrontClirrens (clirrens);
		}
	}

	public virtual void SetRearClirrens (float clirrens)
	{
		if (PassBehaviour) {
			PassBehaviour.SetRearClirrens (clirrens);
		}
	}

	public virtual void SetCarNumber (string number)
	{
		if (PassBehaviour) {
			PassBehaviour.SetCarNumber (number);
		}
	}

	public virtual void SetSpoiler (int index)
	{
		if (PassBehaviour) {
			PassBehaviour.SetSpoiler (index);
		}
	}

	public virtual void SetHood (int index)
	{
		if (PassBehaviour) {
			PassBehaviour.SetHood (index);
		}
	}

	public virtual void SetWheelCamber (float camber)
	{
		if (PassBehaviour) {
			PassBehaviour.SetWheelCamber (camber);
		}
	}

	public virtual void SetDoors (int doors)
	{
		if (PassBehaviour) {
			PassBehaviour.SetDoors (doors);
		}
	}
}
