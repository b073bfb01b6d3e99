using UnityEngine;

/// <summary>
/// While enabled, lights its lights one at a time in turn; disabled, all are off.
/// </summary>
public class PoliceBlinker : MonoBehaviour
{
	public GameObject[] lights = new GameObject[0];

	public float interval = 0.25f;

	int current;
	float timer;

	void OnEnable()
	{
		current = 0;
		timer = 0;
		Show(current);
	}

	void OnDisable()
	{
		Show(-1);
	}

	void Update()
	{
		timer += Time.deltaTime;
		if (timer >= interval && lights.Length > 0) {
			timer -= interval;
			current = (current + 1) % lights.Length;
			Show(current);
		}
	}

	void Show(int index)
	{
		for (int i = 0; i < lights.Length; i++) {
			lights[i].SetActive(i == index);
		}
	}
}
