/*
 * Exposes a build flag; IsMasterVersion is hard-coded to return false.
 */
using UnityEngine;

public class Build : MonoBehaviour {

	#region Static methods

	public static bool IsMasterVersion
	{
		get { return false; }
	}

	#endregion

}
