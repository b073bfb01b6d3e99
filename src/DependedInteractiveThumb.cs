using UnityEngine;

/// <summary>
/// A thumb that its DependableInteractiveObject shows and hides; it stays attached while hidden.
/// </summary>
public class DependedInteractiveThumb : InteractiveThumb
{
	public DependableInteractiveObject dependsOn;

	void Awake()
	{
		if (dependsOn) {
			dependsOn.AttachDependedThumb(this);
		}
	}

	void OnDestroy()
	{
		if (dependsOn) {
			dependsOn.DetachDependedThumb(this);
		}
	}

	public void SetVisible(bool visible)
	{
		gameObject.SetActive(visible);
	}
}
