using System.Collections;
using UnityEngine;

/// <summary>
/// A fragment falls under physics and hides itself after a delay. It returns to its original pose
/// when disabled, so it can be reused.
/// </summary>
public class BrokenFragment : MonoBehaviour
{
	private const float LIFETIME = 10.0f;

	private Rigidbody rig;

	private Vector3 originPos = Vector3.zero;
	private Vector3 originEulers = Vector3.zero;

	private float enabledFixedTime;

	private void Awake()
	{
		originPos = transform.position;
		originEulers = transform.rotation.eulerAngles;
	}

	private void OnEnable()
	{
		// A fresh Rigidbody is added each time the fragment is enabled and removed when it settles
		// or is disabled.
		rig = gameObject.AddComponent<Rigidbody>();
		rig.mass = 0.1f;
		enabledFixedTime = Time.fixedTime;
		StartCoroutine(LifeTimeCoroutine(30));
	}

	private void OnDisable()
	{
		transform.position = originPos;
		transform.rotation = Quaternion.Euler(originEulers);
		if (rig != null) {
			Destroy(rig);
		}
	}

	private void Update()
	{
		// Once the fragment has nearly stopped, physics is dropped and a shorter randomised timer
		// replaces the first one. Until a physics step has run, the new body has no velocity yet.
		if (rig != null && Time.fixedTime > enabledFixedTime && rig.velocity.magnitude < 0.01f) {
			Destroy(rig);
			StopAllCoroutines();
			// The float overload of Random.Range is used, so the lifetime is 10 + (-10..10)/3,
			// i.e. about 6.7 to 13.3 seconds.
			StartCoroutine(LifeTimeCoroutine(LIFETIME + Random.Range(-LIFETIME, LIFETIME) / 3));
			rig = null;
		}
	}

	private IEnumerator LifeTimeCoroutine(float lifetime)
	{
		yield return new WaitForSeconds(lifetime);
		gameObject.SetActive(false);
	}
}
