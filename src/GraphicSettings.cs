/*
 * Each child toggle's index is a quality level. OnEnable turns on the toggle for the current
 * level, clamped to the last toggle. It then adds listeners, so that first change applies nothing.
 * OnDisable removes every listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicSettings : MonoBehaviour
{
	private Toggle[] toggles;

	private void Awake()
	{
		toggles = GetComponentsInChildren<Toggle>(true);
	}

	private void OnEnable()
	{
		var quality = QualitySettings.GetQualityLevel();
		toggles[Mathf.Min(toggles.Length - 1, quality)].isOn = true;
		for (int i = 0; i < toggles.Length; i++) {
			// A for-loop variable is shared by all closures, so each lambda needs its own copy.
			var finalIndex = i;
			toggles[i].onValueChanged.AddListener((value) =>
			{
				if (value) {
					SetQualitySettings(finalIndex);
				}
			});
		}
	}

	private void OnDisable()
	{
		foreach (var toggle in toggles) {
			toggle.onValueChanged.RemoveAllListeners();
		}
	}

	public void SetQualitySettings(int quality)
	{
		QualitySettings.SetQualityLevel(quality);
		GlobalEvents.OnQualitylevelChanged(quality);
	}
}
