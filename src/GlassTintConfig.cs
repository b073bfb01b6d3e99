/*
 * A purchasable glass tint option with a material and a float range of 0.1 to 1 by default.
 */
using UnityEngine;

[System.Serializable]
public class GlassTintConfig : BaseConfig
{
	public Material material;
	public float min = 0.1f;
	public float max = 1f;
}
