/*
 * A purchasable nitro option carrying a single integer power value.
 */
using System;
using UnityEngine;

[Serializable]
public class NitroConfig : BaseConfig
{
	public int power;
}
