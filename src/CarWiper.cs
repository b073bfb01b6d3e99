using UnityEngine;

/// <summary>
/// While active, the wiper keeps cycling: each finished sweep runs again at once if IsOpened is
/// set, or after cycleDelay while IsActive holds.
/// </summary>
public class CarWiper : InteractiveTransform
{
	[Header("Wiper")]
	public float cycleDelay = 0.2f;

	public bool IsActive { get; private set; }

	public override void Interact()
	{
		if (!IsActive) {
			base.Interact();
		}
		IsActive = !IsActive;
	}

	public override void StartInteraction()
	{
		base.StartInteraction();
	}

	public override void FinishInteraction()
	{
		base.FinishInteraction();

		if (IsOpened) {
			DoInteraction();
		}
		else if (IsActive) {
			Invoke("DoInteraction", cycleDelay);
		}
	}
}
