using UnityEngine;

/// <summary>
/// A map view that follows its target's ground position and yaw, keeping its own height and tilt.
/// </summary>
public class InteractiveMap : MonoBehaviour
{
	public Transform target;

	Quaternion initialRotation;

	void Awake()
	{
		initialRotation = transform.rotation;
	}

	void LateUpdate()
	{
		if (target) {
			transform.position = new Vector3(target.position.x, transform.position.y, target.position.z);
			transform.rotation = Quaternion.Euler(0f, target.rotation.eulerAngles.y, 0f) * initialRotation;
		}
	}
}
