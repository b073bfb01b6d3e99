// Stand-in for Photon PUN (the game server, not rebuilt): always offline; Instantiate creates the prefab registered under the name.
using UnityEngine;

public static class PhotonNetwork
{
    public static bool connected
    {
        get { return false; }
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        return Object.Instantiate(Resources.Load<GameObject>(prefabName), position, rotation);
    }
}

public class PhotonView : MonoBehaviour
{
}

public class PhotonPlayer
{
    public bool isMasterClient;
}
