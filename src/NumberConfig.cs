/*
 * A purchasable number option with no fields beyond the shared option data.
 */
using System;

[Serializable]
public class NumberConfig : BaseConfig
{
}
