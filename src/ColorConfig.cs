/*
 * A purchasable color option, plus a chassis variant that also carries a material.
 */
using System;
using UnityEngine;

[Serializable]
public class ColorConfig : BaseConfig
{
	public Color color = Color.white;
}

[Serializable]
public class ChasisColorConfig : ColorConfig
{
	public Material material;
}
