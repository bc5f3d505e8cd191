/*
 * Resizes the window with Engine.Resize and reads back the Main Camera viewport, whether the Bar
 * Camera is enabled, and the rect of the volume guide, which is drawn because Start puts the
 * pointer on VolumeUp. The last test counts the screenshot files written to the desktop folder.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The letterbox and screenshots; then the rules they rest on.
/// </summary>
public class ScreenTests
{
	private static Camera Camera(string theName)
	{	return Play.Get<Camera>(theName);	}

	/// The window resized, and the volume guide pointed at, drawn with the new matrix.
	private static Rect Resize(int theWidth, int theHeight)
	{
		Engine.Resize(theWidth, theHeight);
		Engine.Step(0.1f);
		return Engine.drawn.Single(theDrawing => theDrawing.text == "VolumeUpGuide").rect;
	}

	private static void Near(Rect theExpected, Rect theActual)
	{
		// Compared component by component, within 0.001.
		Assert.Equal(new[] { theExpected.x, theExpected.y, theExpected.width, theExpected.height },
		             new[] { theActual.x, theActual.y, theActual.width, theActual.height }, (a, b) => Math.Abs(a - b) < 0.001f);
	}

	private static void Start()
	{
		Scene.Build();
		Engine.pointer = GameObject.Find("VolumeUp");
		Engine.Step(0.1f);
	}

	[Fact]
	public void WiderWindowIsLetterboxedAndUndone()
	{
		Start();

		// 1280×800 fills the window. At 1920×1080 a 16:10 picture is 1728 wide, which is 0.9 of
		// the width with 0.05 bars on each side. The guide scales by 1080/800 = 1.35: x =
		// 0.05×1920 + 50×1.35 = 163.5 and y = 700×1.35 = 945.
		Near(new Rect(163.5f, 945, 67.5f, 135), Resize(1920, 1080));
		Assert.True(Camera("Bar Camera").enabled);
		Near(new Rect(0.05f, 0, 0.9f, 1), Camera("Main Camera").rect);
		Near(new Rect(50, 700, 50, 100), Resize(1280, 800));
		Assert.False(Camera("Bar Camera").enabled);
		Near(new Rect(0, 0, 1, 1), Camera("Main Camera").rect);
	}

	[Fact]
	public void TallerWindowAndPartialRect()
	{
		Start();

		// At 1280×1024 the picture is 800/1024 = 0.78125 high and starts at 0.109375, so the
		// guide's y grows by 0.109375×1024 = 112 pixels.
		Near(new Rect(50, 812, 50, 100), Resize(1280, 1024));
		Near(new Rect(0, 0.109375f, 1, 0.78125f), Camera("Main Camera").rect);
		Resize(1920, 1080);
		Play.Get<ScreenManagerCamera>("Main Camera").ChangeRect(new Rect(0, 0, 0.5f, 1));
		// Half the width inside the 0.9-wide picture gives 0.45, still starting at 0.05.
		Near(new Rect(0.05f, 0, 0.45f, 1), Camera("Main Camera").rect);
	}

	[Fact]
	public void CaptureSavesOneFileAFrameAndDoesNotAddUp()
	{
		string theFolder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop, Environment.SpecialFolderOption.Create);
		Func<string[]> theShots = () => Directory.GetFiles(theFolder, "ScreenShot*.png").Select(Path.GetFileName).Order().ToArray();
		foreach (string theShot in theShots())	File.Delete(Path.Combine(theFolder, theShot));
		Scene.Build();
		ScreenCapture.Capture(3);
		Engine.Step(0.1f);
		Assert.Equal(new[] { "ScreenShot1.png", "ScreenShot2.png", "ScreenShot3.png" }, theShots());

		ScreenCapture.Capture(5);
		Engine.Step(Engine.FrameTime);
		ScreenCapture.Capture(2);
		// The Capture(2) given one frame into the run of five adds no files: 3 + 5 = 8.
		Engine.Step(0.2f);
		Assert.Equal(8, theShots().Length);
		foreach (string theShot in theShots())	File.Delete(Path.Combine(theFolder, theShot));
	}
}
