/*
 * A brake tuning option that adds an integer power value to the shared purchasable option data.
 */
using System;
using UnityEngine;

[Serializable]
public class BrakesConfig : BaseConfig
{
	public int power;
}
