using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Paints the gauge disabledColor while the parent GasolineUI's Gasoline is disabled, and otherwise
/// leaves the colour to the base gradient.
/// </summary>
public class GasolineImageFillGradient : ImageFillGradient
{
	[Space]
	public Color disabledColor = Color.grey;

	private GasolineUI ui;

	protected override void Awake()
	{
		base.Awake();
		ui = GetComponentInParent<GasolineUI>();
	}

	protected override void OnGUI()
	{
		if (ui.gasoline && !ui.gasoline.enabled) {
			image.color = disabledColor;
		}
		else {
			base.OnGUI();
		}
	}
}
