/*
 * Places the player's car when this object is enabled. If useRandomSpawn is set, it uses a random
 * child spawn point; otherwise it uses a position saved in SceneTransaction; failing that, it uses
 * this object's own transform. It then instantiates the default car from CarSettings, falling back
 * to the first listed car, and hands the model to the GameController as the current car.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class CarSpawn : MonoBehaviour
{
	const string LAST_POSITION_TAG = "last_position";
	const string LAST_ROTATION_TAG = "last_rotation";

	public bool useRandomSpawn;

	SpawnPoints spawnPoints;

	void OnEnable ()
	{
		spawnPoints = GetComponentInChildren<SpawnPoints> (true);
		SpawnCar ();
	}

	void SpawnCar ()
	{
		Vector3 position;
		Quaternion rotation;

		if (useRandomSpawn) {
			Transform randomSpawn = GetRandomPosition ();

			position = randomSpawn.position;
			rotation = randomSpawn.rotation;
		} else if (HasLastPosition ()) {
			position = ReadLastPosition ();
			// Only the position key is checked; the rotation read passes Quaternion.identity as
			// its default value.
			rotation = ReadLastRotation ();
		} else {
			position = transform.position;
			rotation = transform.rotation;
		}

		CarState car = CarSettings.Instance.FindCarById (GameState.DefaultCar) ?? CarSettings.Instance.cars [0];
		GameObject model = car.InstantiateGameModel (position, rotation);
		FindObjectOfType<GameController> ().CurrentCar = new CarManager.Car (model);
	}

	Transform GetRandomPosition ()
	{
		// With no spawn points in the list, this object's own transform is used.
		return spawnPoints.points.Count > 0 ? spawnPoints.points [Random.Range (0, spawnPoints.points.Count)] : transform;
	}

	bool HasLastPosition ()
	{
		return SceneTransaction.Instance.HasKey (LAST_POSITION_TAG);
	}

	Vector3 ReadLastPosition ()
	{
		return SceneTransaction.Instance.Pop (LAST_POSITION_TAG, Vector3.zero);
	}

	Quaternion ReadLastRotation ()
	{
		return SceneTransaction.Instance.Pop (LAST_ROTATION_TAG, Quaternion.identity);
	}
}
