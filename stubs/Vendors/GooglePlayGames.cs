// Stand-in for Google Play Games sign-in (not rebuilt): Connect logs and signs nobody in.
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesInstance : MonoBehaviour
    {
        public static PlayGamesInstance Instance { get; private set; }

        public bool autoConnect;

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void Connect()
        {
            Debug.Log("Play Games: connect");
        }
    }
}
