/*
 * Shares a screenshot with text and a store link through Android's share chooser. The one-argument
 * Share captures the screen to a file and waits for the end of the frame in a coroutine. It then
 * calls the full Share, which builds an ACTION_SEND intent carrying the image as a file URI, a PNG
 * type and the text, and starts it through Unity's current activity. The parameterless Share fills
 * messageFormat with the product name.
 */
using System;
using System.Collections;
using UnityEngine;

public class NativeShare : MonoBehaviour
{
	/// <summary>
	/// No-argument callback, run once the capture frame has ended.
	/// </summary>
	private delegate void ScreenShotCaptureDelegate();

	public string messageFormat = "Download now! Mobile game {0}";

	[Space]
	public string chooserTitle = "Share with...";

	private const string SCREENSHOT_FILE_NAME = "screenshot.png";

	public void Share(string shareText)
	{
		// `CaptureScreenshot` with a bare file name writes under `persistentDataPath` on Android,
		// so this path points at that file. It is written at the end of the frame, so the share
		// starts after that.
		string imagePath = Application.persistentDataPath + "/" + SCREENSHOT_FILE_NAME;
		StartCoroutine(MakeScreenShot(SCREENSHOT_FILE_NAME, () => Share(shareText, imagePath, AdsSettingsV2.Instance.AppMarketURL, Application.productName, chooserTitle)));
	}

	public void Share(string shareText, string imagePath, string url, string subject = "", string chooserTitle = "Share")
	{
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
		intent.Call<AndroidJavaObject>("setAction", new object[1]
		{
			intentClass.GetStatic<string>("ACTION_SEND")
		});
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("parse", new object[1]
		{
			"file://" + imagePath
		});
		intent.Call<AndroidJavaObject>("putExtra", new object[2]
		{
			intentClass.GetStatic<string>("EXTRA_STREAM"),
			uri
		});
		intent.Call<AndroidJavaObject>("setType", new object[1]
		{
			"image/png"
		});
		// Text and link travel as one EXTRA_TEXT value, separated by a newline.
		string text = shareText + "\n" + url;
		intent.Call<AndroidJavaObject>("putExtra", new object[2]
		{
			intentClass.GetStatic<string>("EXTRA_TEXT"),
			text
		});
		AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", new object[2]
		{
			intent,
			chooserTitle
		});
		currentActivity.Call("startActivity", chooser);
	}

	public void Share()
	{
		// The {0} in messageFormat becomes Application.productName.
		Share(string.Format(messageFormat, Application.productName));
	}

	private IEnumerator MakeScreenShot(string fileName, ScreenShotCaptureDelegate onScreenShotCaptured)
	{
		ScreenCapture.CaptureScreenshot(fileName);
		yield return new WaitForEndOfFrame();
		if (onScreenShotCaptured != null)
		{
			onScreenShotCaptured();
		}
	}
}
