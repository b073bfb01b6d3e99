/*
 * Mirrors the static SceneLoader events onto a loading UI: progress goes to a percentage label,
 * and the loading flag is re-raised through a serialized BoolEvent for inspector wiring.
 * Subscribing in OnEnable and unsubscribing in OnDisable keeps a disabled or destroyed canvas from
 * receiving callbacks.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace RALNEDEX
{
	public class SceneLoaderCanvas : MonoBehaviour
	{
		public Text progressText;

		[Space]
		public BoolEvent onSceneLoadingStateChanged;

		#region Mono

		private void OnEnable()
		{
			SceneLoader.onSceneLoadingProgressChanged += SceneLoader_onSceneLoadingProgressChanged;
			SceneLoader.onSceneLoadingStateChanged += SceneLoader_onSceneLoadingStateChanged;
		}

		private void OnDisable()
		{
			SceneLoader.onSceneLoadingProgressChanged -= SceneLoader_onSceneLoadingProgressChanged;
			SceneLoader.onSceneLoadingStateChanged -= SceneLoader_onSceneLoadingStateChanged;
		}

		#endregion Mono

		void SceneLoader_onSceneLoadingProgressChanged(float progress)
		{
            // The int cast truncates toward zero, so a progress of 42.9 displays as "42%".
            progressText.text = string.Format("{0}%", (int)progress);
		}

		void SceneLoader_onSceneLoadingStateChanged(bool isLoading)
		{
			onSceneLoadingStateChanged.Invoke(isLoading);
		}

	}
}
