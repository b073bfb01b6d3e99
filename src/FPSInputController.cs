using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns drags into the walking player's view and the joystick into its walk.
/// </summary>
public class FPSInputController : MonoBehaviour
{
	public CharacterMotor FPSmotor;

	float pitch;

	void Awake()
	{
		if (!FPSmotor) {
			FPSmotor = GetComponent<CharacterMotor>();
		}
	}

	/// <summary>
	/// The drag turns the body's yaw and the view's pitch (clamped to 80 degrees up or down).
	/// </summary>
	public void OnDrag(BaseEventData data)
	{
		Vector2 delta = ((PointerEventData)data).delta * FPSController.AimSenstivity;
		FPSmotor.transform.rotation = Quaternion.Euler(0f, delta.x, 0f) * FPSmotor.transform.rotation;
		pitch = Mathf.Clamp(pitch - delta.y, -80f, 80f);
		FPSmotor.FPSmain.localRotation = Quaternion.Euler(pitch, 0f, 0f);
	}

	public void OnMove(Vector3 direction)
	{
		FPSmotor.inputMoveDirection = direction.magnitude > 1f ? direction.normalized : direction;
	}
}
