using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Colours its Image by the gradient at the image's fill amount.
/// </summary>
public class ImageFillGradient : MonoBehaviour
{
	public Gradient gradient = new Gradient();

	protected Image image;

	protected virtual void Awake()
	{
		image = GetComponent<Image>();
	}

	protected virtual void OnGUI()
	{
		image.color = gradient.Evaluate(image.fillAmount);
	}
}
