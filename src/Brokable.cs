/*
 * Swaps an intact object for its fragment children when hit. Hit marks it broken, may play a
 * sound, then UpdateBrokable deactivates the object and activates the fragments found in Awake.
 * OnEnable and Reset clear the flag, and Hit and Reset announce the new state through
 * onBrokenStateChanged.
 */
using UnityEngine;

public class Brokable : MonoBehaviour, Hittable
{
	public Transform fragmentsContainer;
	public AudioClip clip;
	public AudioSource audio;

	public bool IsBroken { get; private set; }

	public event BrokenDelegate onBrokenStateChanged;

	private BrokenFragment[] fragments = new BrokenFragment[0];

	protected virtual void Awake()
	{
		if (!fragmentsContainer) {
			fragmentsContainer = transform;
		}
		// Fragments are collected once, so fragments added later are never toggled.
		fragments = fragmentsContainer.GetComponentsInChildren<BrokenFragment>();
		IsBroken = false;
	}

	protected virtual void OnEnable()
	{
		IsBroken = false;
		UpdateBrokable();
	}

	protected virtual void OnDisable()
	{
	}

	public virtual void Reset()
	{
		IsBroken = false;
		UpdateBrokable();
		onBrokenStateChanged?.Invoke(this, IsBroken);
	}

	public virtual void Hit(Weapon weapon, GameObject hitter)
	{
		if (!enabled) {
			return;
		}
		IsBroken = true;
		if (audio) {
			// The source is moved to this object's position so the one-shot sound plays where the
			// hit happened.
			audio.transform.position = transform.position;
			audio.PlayOneShot(clip);
		}
		UpdateBrokable();
		onBrokenStateChanged?.Invoke(this, IsBroken);
	}

	protected virtual void UpdateBrokable()
	{
		gameObject.SetActive(!IsBroken);
		foreach (var fragment in fragments) {
			fragment.gameObject.SetActive(IsBroken);
		}
	}

	public delegate void BrokenDelegate(Brokable broken, bool isBroken);
}
