/*
 * Each late update, rotates the RPM and speed needles on Z and writes their values as whole-number
 * text, reading from the parent car controller. Nothing is updated while the car cannot be
 * controlled.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dashboard : MonoBehaviour
{
	[System.Serializable]
	public class Controller
	{
		public Transform transform;
		public float maxAngle = 100;
		[Space]
		public float minAngle;
		[Space]
		public Text text;

	}

	#region MEMBERS
	RCC_CarControllerV3 car;

	public Controller rpm = new Controller ();
	public Controller speed = new Controller ();
	#endregion

	#region METHODS

	void Awake ()
	{
		car = GetComponentInParent<RCC_CarControllerV3> ();
	}

	void LateUpdate ()
	{
		if (!car.canControl) {
			return;
		}
		if (rpm.transform) {
			// Example: minAngle 0, maxAngle 100 and RPM at half its maximum give a 50 degree
			// needle; Mathf.Lerp clamps the ratio to 0..1.
			rpm.transform.localRotation = Quaternion.Euler (0f, 0f, Mathf.Lerp (rpm.minAngle, rpm.maxAngle, car.engineRPM / car.maxEngineRPM));
		}
		if (rpm.text) {
			rpm.text.text = ((int)car.engineRPM).ToString ();
		}

		if (speed.transform) {
			speed.transform.localRotation = Quaternion.Euler (0f, 0f, Mathf.Lerp (speed.minAngle, speed.maxAngle, car.speed / car.maxspeed));
		}
		if (speed.text) {
			speed.text.text = ((int)car.speed).ToString ();
		}
	}
	#endregion
}
