/*
 * A purchasable door option with rotate and move flags, a part mask, and position and rotation
 * vectors.
 */
using UnityEngine;

[System.Serializable]
public class DoorsConfig : BaseConfig
{
	public bool rotate;
	public bool move;
	public int partsMask = 1 ;

	public Vector3 position = Vector3.zero;
	public Vector3 rotation = Vector3.zero;
}
