/*
 * A purchasable engine option carrying an integer power and a maximum speed.
 */
using System;
using UnityEngine;

[Serializable]
public class EngineConfig : BaseConfig
{
	public int power;
	public int maxSpeed;
}
