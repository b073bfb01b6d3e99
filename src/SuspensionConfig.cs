/*
 * A purchasable suspension option with front, rear and forward values plus spring and damping.
 */
using System;
using UnityEngine;

[Serializable]
public class SuspensionConfig : BaseConfig
{
	public float front = 7000;
	public float rear = 7000;
	public float forward = 1000;
	public int spring = 40000;
	public int damping = 1500;
}
