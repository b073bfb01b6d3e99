/*
 * Pairs the required sibling MeshRenderer, looked up on each access, with a material slot index.
 */
using UnityEngine;

[RequireComponent (typeof (MeshRenderer))]
public class RendererHolder : MonoBehaviour
{
	public int materialIndex;

	public MeshRenderer Renderer { get { return GetComponent<MeshRenderer> (); } }
}
