/*
 * Two purchasable options that each carry a float range, with min 0.05 and max 0.5 by default.
 */
using UnityEngine;

[System.Serializable]
public class ClirrensConfig : BaseConfig
{
	public float min = 0.05f;
	public float max = 0.5f;
}

[System.Serializable]
public class WheelCamberConfig : BaseConfig
{
	public float min = 0.05f;
	public float max = 0.5f;
}
