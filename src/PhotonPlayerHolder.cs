using UnityEngine;

/// <summary>
/// Ties an object to its network player.
/// </summary>
public class PhotonPlayerHolder : MonoBehaviour
{
	public PhotonPlayer Player;
}
