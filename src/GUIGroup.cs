using UnityEngine;

/// <summary>
/// A piece of UI shown and hidden as one.
/// </summary>
public class GUIGroup : MonoBehaviour
{
	public void Show()
	{
		SetVisible(true);
	}

	public void Hide()
	{
		SetVisible(false);
	}

	public void SetVisible(bool visible)
	{
		gameObject.SetActive(visible);
	}
}
