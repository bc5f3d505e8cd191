// The host's part: builds the scene, then on each typed command (see README.md) runs the engine's
// frames and prints the screen of the last frame. End of input or Application.Quit ends it.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

Scene.Build();
string theLine;
while (!Engine.isQuitting && (theLine = Console.ReadLine()) != null)
{
	string[] theWords = theLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (theWords.Length == 0)	continue;
	string theName = theWords.Length > 1 ? theWords[1] : null;
	switch (theWords[0])
	{
	case "wait":	Engine.Step(float.Parse(theName, CultureInfo.InvariantCulture));	break;
	case "press":	Engine.Press(theWords.Skip(1).ToArray());	Engine.Step(Engine.FrameTime);	break;
	case "point":	Point(theName);	Engine.Step(Engine.FrameTime);	break;
	case "down":	Engine.MouseDown();	Engine.Step(Engine.FrameTime);	break;
	case "up":		Engine.MouseUp();	Engine.Step(Engine.FrameTime);	break;
	case "click":
		Point(theName);	Engine.MouseDown();	Engine.Step(Engine.FrameTime);
		Engine.MouseUp();	Engine.Step(Engine.FrameTime);
		break;
	case "roll":	Scene.Roll(int.Parse(theName));	Engine.Step(Engine.FrameTime);	break;
	case "screen":	Engine.Resize(int.Parse(theName), int.Parse(theWords[2]));	Engine.Step(Engine.FrameTime);	break;
	case "capture":	ScreenCapture.Capture(int.Parse(theName));	Engine.Step(Engine.FrameTime);	break;
	default:		Console.WriteLine("unknown command: " + theWords[0]);	continue;
	}
	Print();
}

/// Puts the pointer on the named object, else on the GUI button with that text; no name: on nothing.
static void Point(string theName)
{
	Engine.pointer = theName == null ? null : GameObject.Find(theName);
	Engine.pointerPosition = Engine.pointer ? null : Scene.ButtonCentre(theName);
	if (theName != null && !Engine.pointer && Engine.pointerPosition == null)	Console.WriteLine("nothing named " + theName);
}

/// The screen of the last frame and the sounds started since the last print.
static void Print()
{
	Console.WriteLine("time " + Number(Time.time) + "  light "
	                  + string.Join(" ", UnityEngine.Object.FindObjectsOfType(typeof(Light)).Cast<Light>().Select(theLight => Number(theLight.intensity)))
	                  + "  volume " + Number(AudioListener.volume));
	foreach (Camera theCamera in UnityEngine.Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(theCamera => theCamera.enabled))
	{	Console.WriteLine("  camera " + theCamera.name + " " + Rect(theCamera.rect));	}
	foreach (Engine.Drawing theDrawing in Engine.drawn)
	{	Console.WriteLine("  " + theDrawing.kind.ToLower() + " " + Rect(theDrawing.rect) + " " + theDrawing.text.Replace("\n", " / "));	}
	foreach (string theSound in Engine.sounds)	Console.WriteLine("  sound " + theSound);
	Engine.sounds.Clear();
	if (Engine.isQuitting)	Console.WriteLine("quit");
}

static string Rect(Rect theRect)
{	return "(" + Number(theRect.x) + ", " + Number(theRect.y) + ", " + Number(theRect.width) + ", " + Number(theRect.height) + ")";	}

static string Number(float theValue)
{	return theValue.ToString("0.###", CultureInfo.InvariantCulture);	}
