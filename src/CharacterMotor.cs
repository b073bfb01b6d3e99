using UnityEngine;

/// <summary>
/// The walking player's body: moves along its input direction, turned with the body.
/// </summary>
public class CharacterMotor : MonoBehaviour
{
	/// <summary>
	/// The view (camera) transform.
	/// </summary>
	public Transform FPSmain;

	public float maxSpeed = 4f;

	/// <summary>
	/// Local direction: x sideways, z forward, magnitude up to 1.
	/// </summary>
	public Vector3 inputMoveDirection;

	void Update()
	{
		transform.position += transform.rotation * inputMoveDirection * maxSpeed * Time.deltaTime;
	}
}
