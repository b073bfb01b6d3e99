using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of places in the scene.
/// </summary>
public class Points : MonoBehaviour
{
	public List<Transform> points = new List<Transform>();
}
