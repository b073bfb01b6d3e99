/*
 * Per-car tuning data: fourteen boolean flags, one per tuning category, alongside the option data
 * for those categories. Categories chosen by index use lists of configs. Ranged or free-form ones
 * (glass tint, clirrens, number and camber) use a single config each. Every list starts empty, so
 * any index into one needs a length check first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TuningConfig
{
	#region MEMBERS

	public bool chasisColor = false;
	public bool clirrens = false;
	public bool wheels = false;
	public bool wheelColor = false;
	public bool engine = false;
	public bool suspension = false;
	public bool brakes = false;
	public bool nitro = false;
	public bool glassTint = false;
	public bool number = false;
	public bool spoilers = false;
	public bool hoods = false;
	public bool doors = false;
	public bool wheelCamber = false;

	public int maxRepairCost = 1000;

	public GlassTintConfig glassTintConfig = new GlassTintConfig ();
	public List<ChasisColorConfig> chasisColors = new List<ChasisColorConfig> ();
	public List<ColorConfig> wheelColors = new List<ColorConfig> ();
	public List<PrefabConfig> wheelConfigs = new List<PrefabConfig> ();
	public ClirrensConfig clirrensConfig = new ClirrensConfig ();
	public List<EngineConfig> engineConfigs = new List<EngineConfig> ();
	public List<SuspensionConfig> suspensionConfigs = new List<SuspensionConfig> ();
	public List<BrakesConfig> brakesConfigs = new List<BrakesConfig> ();
	public List<NitroConfig> nitroConfigs = new List<NitroConfig> ();
	public NumberConfig numberConfig = new NumberConfig ();
	public List<PrefabConfig> spoilersConfig = new List<PrefabConfig> ();
	public List<PrefabConfig> hoodsConfig = new List<PrefabConfig> ();
	public List<DoorsConfig> doorConfigs = new List<DoorsConfig> ();

	public WheelCamberConfig wheelCamberConfig = new WheelCamberConfig ();

	#endregion
}
