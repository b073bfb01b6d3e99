using UnityEngine;

/// <summary>
/// Counts the player's time in water; the water's trigger calls OnPlayerInWater on enter and exit.
/// </summary>
public class DrowningController : MonoBehaviour
{
	public delegate void DrowningStateDelegate(bool isDrowning, DrowningController controller);

	public static event DrowningStateDelegate onPlayerDrowningStateChanged;

	public float drowningTime = 10;

	public float DrowningTimer { get; private set; }

	public float DrowningProgress { get { return Mathf.Clamp01(DrowningTimer / drowningTime); } }

	public bool IsPlayerDrowned { get; private set; }

	bool inWater;

	/// <summary>
	/// Repeated calls with the same value do nothing. Leaving the water resets the timer.
	/// </summary>
	public void OnPlayerInWater(bool inWater)
	{
		if (inWater != this.inWater) {
			this.inWater = inWater;
			DrowningTimer = 0;
			IsPlayerDrowned = false;
			onPlayerDrowningStateChanged?.Invoke(inWater, this);
		}
	}

	void Update()
	{
		if (inWater && !IsPlayerDrowned) {
			DrowningTimer = Mathf.Min(DrowningTimer + Time.deltaTime, drowningTime);
			if (DrowningTimer >= drowningTime) {
				IsPlayerDrowned = true;
				GlobalEvents.OnPlayerDrowned();
			}
		}
	}
}
