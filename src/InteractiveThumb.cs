using UnityEngine;

/// <summary>
/// The on-screen button of one InteractiveObject; its Button's onClick calls OnClick.
/// </summary>
public class InteractiveThumb : MonoBehaviour
{
	public InteractiveObject target;

	protected virtual void OnEnable()
	{
		if (target) {
			target.AttachThumb(this);
		}
	}

	protected virtual void OnDisable()
	{
		if (target) {
			target.DetachThumb(this);
		}
	}

	public void OnClick()
	{
		if (target && target.IsAvailable()) {
			target.Interact();
		}
	}
}
