using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Android only. Shares a screenshot, a text and the store link through the system chooser.
/// </summary>
public class NativeShare : MonoBehaviour
{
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
		string text = Application.persistentDataPath + "/" + "screenshot.png";
		StartCoroutine(MakeScreenShot("screenshot.png", () => Share(shareText, text, AdsSettingsV2.Instance.AppMarketURL, Application.productName, chooserTitle)));
	}

	/// <summary>
	/// Builds an ACTION_SEND intent with a PNG stream and text, wraps it in a chooser and starts it
	/// from Unity's current activity.
	/// </summary>
	public void Share(string shareText, string imagePath, string url, string subject = "", string chooserTitle = "Share")
	{
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject androidJavaObject = new AndroidJavaObject("android.content.Intent");
		androidJavaObject.Call<AndroidJavaObject>("setAction", new object[1]
		{
			androidJavaClass.GetStatic<string>("ACTION_SEND")
		});
		AndroidJavaClass androidJavaClass2 = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject value = androidJavaClass2.CallStatic<AndroidJavaObject>("parse", new object[1]
		{
			"file://" + imagePath
		});
		androidJavaObject.Call<AndroidJavaObject>("putExtra", new object[2]
		{
			androidJavaClass.GetStatic<string>("EXTRA_STREAM"),
			value
		});
		androidJavaObject.Call<AndroidJavaObject>("setType", new object[1]
		{
			"image/png"
		});
		// The link goes on its own line after the message.
		string value2 = shareText + "\n" + url;
		androidJavaObject.Call<AndroidJavaObject>("putExtra", new object[2]
		{
			androidJavaClass.GetStatic<string>("EXTRA_TEXT"),
			value2
		});
		AndroidJavaObject @static = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject androidJavaObject2 = androidJavaClass.CallStatic<AndroidJavaObject>("createChooser", new object[2]
		{
			androidJavaObject,
			chooserTitle
		});
		@static.Call("startActivity", androidJavaObject2);
	}

	public void Share()
	{
		// `{0}` receives the product name. With "Racer" the text is "Download now! Mobile game
		// Racer".
		Share(string.Format(messageFormat, Application.productName));
	}

	/// <summary>
	/// The callback runs only after one end-of-frame wait.
	/// </summary>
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
