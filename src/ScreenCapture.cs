/*
 * Saves screenshots to the desktop under a ScreenShot prefix for a requested number of frames.
 * Capture raises a shared pending count, and the instance that ran Awake last takes one per
 * LateUpdate and writes the image at frame end, named by frame number, for example
 * ScreenShot1234.png.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ScreenCapture : MonoBehaviour
{
	[NonSerialized]
	private static ScreenCapture itsInstance;
	[NonSerialized]
	private static int itsCaptureCount;
	[NonSerialized]
	private static string itsCapturePath = string.Empty;
	
	public virtual void Awake ()
	{
		if (itsCapturePath == string.Empty)
		{
			itsCapturePath = (Environment.GetFolderPath(Environment.SpecialFolder.Desktop, Environment.SpecialFolderOption.Create) + "/ScreenShot");
		}
		
		itsInstance = this;
	}
	
	public virtual void LateUpdate ()
	{
		if (itsInstance == this && 0 < itsCaptureCount)
		{
			itsCaptureCount--;
			StartCoroutine(CaptureSequence());
		}
	}
	
	public virtual IEnumerator CaptureSequence ()
	{
		yield return new WaitForEndOfFrame();
		UnityEngine.ScreenCapture.CaptureScreenshot(itsCapturePath + Time.frameCount + ".png");
	}
	
	public static void  Capture (int theFrames)
	{
		// Taking the larger value keeps a shorter request from cutting short one already running.
		itsCaptureCount = Mathf.Max(theFrames, itsCaptureCount);
	}
}
