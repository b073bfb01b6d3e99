/*
 * Blends a camera's position, rotation and field of view toward a target over transactionTime
 * seconds, using one lazily created host object that survives scene loads. Show adds the optional
 * callback to the static onTransactionComplete event and starts a coroutine on the host. When the
 * coroutine ends, the event fires and the callback passed to Show is removed again.
 */
using UnityEngine;
using System.Collections;

public class CameraTransaction : MonoBehaviour
{
	public delegate void CameraTransactionDelegate ();

	public static CameraTransactionDelegate onTransactionComplete = null;

	public float transactionTime = 0.5f;

	private static CameraTransactionDelegate tempDelegate;

	static CameraTransaction Instance{ get; set; }

	static public void Show (Camera camera, Transform target, float targetFov, CameraTransactionDelegate onComplete = null)
	{
		if (onComplete != null) {
			tempDelegate = onComplete;
			onTransactionComplete += onComplete;
		}

		if (!Instance) {
			GameObject obj = new GameObject ("CameraTransaction");
			// AddComponent runs Awake immediately, which sets Instance before it is used below.
			obj.AddComponent<CameraTransaction> ();
		}

		Instance.StartTransaction (camera, target, targetFov);
	}

	void Awake ()
	{
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			Destroy (this);
		}
	}

	void StartTransaction (Camera camera, Transform to, float fov)
	{
		StartCoroutine (TransactionCoroutine (camera, to, fov));
	}

	IEnumerator TransactionCoroutine (Camera camera, Transform to, float fov)
	{
		float timer = 0f;
		Vector3 startPos = camera.transform.position;
		Quaternion startRot = camera.transform.rotation;
		float startFov = camera.fieldOfView;
		float dot = 0f;

		while (timer <= transactionTime) {
			yield return new WaitForEndOfFrame ();

			timer += Time.deltaTime;

			// The loop runs while timer <= transactionTime, so the last step's ratio can pass 1.
			// The Lerp calls clamp it, so the camera ends exactly on the target position, rotation
			// and field of view.
			dot = timer / transactionTime;

			camera.transform.position = Vector3.Lerp (startPos, to.position, dot);
			camera.transform.rotation = Quaternion.Lerp (startRot, to.rotation, dot);
			camera.fieldOfView = Mathf.Lerp (startFov, fov, dot);
		}

		if (onTransactionComplete != null) {
			onTransactionComplete ();
		}

		if (tempDelegate != null) {
			onTransactionComplete -= tempDelegate;
			tempDelegate = null;
		}
	}
}
