/*
 * A purchasable option describing a prefab with position and rotation offsets, a scale and a
 * colorable flag.
 */
using System;
using UnityEngine;

[Serializable]
public class PrefabConfig : BaseConfig
{
	public GameObject prefab;

	public Vector3 positionOffset = Vector3.zero;
	public Vector3 rotationOffset = Vector3.zero;

	public float scale = 1;
	public bool colorable = true;
}
