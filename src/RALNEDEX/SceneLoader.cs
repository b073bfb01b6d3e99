using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RALNEDEX
{
	/// <summary>
	/// Loads scenes asynchronously and reports the loading state and its progress (0..100).
	/// </summary>
	public static class SceneLoader
	{
		public static event System.Action<bool> onSceneLoadingStateChanged;

		public static event System.Action<float> onSceneLoadingProgressChanged;

		static Runner runner;

		public static void LoadScene(int buildIndex, bool showLoading, bool showAd, LoadSceneMode mode)
		{
			if (showAd && AdsSettingsV2.Instance.adsInLoading) {
				AdsShower.ShowAd(AdsType.USE_ORDER);
			}

			// The coroutine runs on its own object, which survives the scene change.
			if (!runner) {
				GameObject obj = new GameObject("SceneLoader");
				GameObject.DontDestroyOnLoad(obj);
				runner = obj.AddComponent<Runner>();
			}
			runner.StartCoroutine(Load(buildIndex, showLoading, mode));
		}

		static IEnumerator Load(int buildIndex, bool showLoading, LoadSceneMode mode)
		{
			AsyncOperation operation = SceneManager.LoadSceneAsync(buildIndex, mode);
			// Activation waits until 100% has been reported, so the old scene's canvas shows it.
			operation.allowSceneActivation = false;

			float progress = 0f;
			if (showLoading) {
				onSceneLoadingStateChanged?.Invoke(true);
				onSceneLoadingProgressChanged?.Invoke(progress);
			}
			while (progress < 100f) {
				yield return null;
				// Unity holds progress at 0.9 until activation.
				progress = Mathf.Clamp(operation.progress / 0.9f * 100f, 0f, 100f);
				if (showLoading) {
					onSceneLoadingProgressChanged?.Invoke(progress);
				}
			}
			// One more frame shows 100% before the new scene replaces this one.
			yield return null;

			operation.allowSceneActivation = true;
			while (!operation.isDone) {
				yield return null;
			}
			if (showLoading) {
				onSceneLoadingStateChanged?.Invoke(false);
			}
		}

		class Runner : MonoBehaviour
		{
		}
	}
}
