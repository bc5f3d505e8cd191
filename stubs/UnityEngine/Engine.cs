// Stand-in for the Unity engine's player loop and its services (Time, Input, Screen, Application,
// PlayerPrefs, WaitForSeconds, WaitForEndOfFrame, coroutines, ScreenCapture). Engine is the host's
// side: example/ and tests/ build a scene, press input names, move the pointer and run frames with
// Step, then read what was drawn and which sounds started. Nothing is rendered and no sound is heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// One frame, with one fixed step.
		public const float FrameTime = 0.02f;

		/// What a frame's OnGUI drew, in screen pixels.
		public class Drawing
		{
			public string kind, text;
			public Rect rect;
		}

		public static List<Drawing> drawn = new List<Drawing>();
		/// The objects whose AudioSource started playing, for the host to read and clear.
		public static List<string> sounds = new List<string>();
		/// The object under the pointer, or the pointer's place in screen pixels for GUI buttons.
		public static GameObject pointer;
		public static Vector2? pointerPosition;
		public static bool isQuitting;

		internal static List<GameObject> itsObjects = new List<GameObject>();
		internal static List<MonoBehaviour> itsAdded = new List<MonoBehaviour>();
		internal static double itsTime;
		internal static int itsFrameCount, itsScreenWidth = 1280, itsScreenHeight = 800;
		internal static bool isReleased;
		private static List<MonoBehaviour> itsScripts = new List<MonoBehaviour>();
		private static List<Coroutine> itsCoroutines = new List<Coroutine>();
		internal static HashSet<string> itsButtons = new HashSet<string>();
		private static bool isPressed, isHeld;
		private static GameObject itsLastPointer, itsPressedObject;
		private static Dictionary<(Type, string), MethodInfo> itsMethods = new Dictionary<(Type, string), MethodInfo>();

		/// The named input buttons are down in the next frame.
		public static void Press(params string[] theNames)
		{	itsButtons.UnionWith(theNames);	}

		public static void MouseDown()
		{	isPressed = isHeld = true;	}

		public static void MouseUp()
		{	isHeld = false;	isReleased = true;	}

		public static void Resize(int theWidth, int theHeight)
		{	itsScreenWidth = theWidth;	itsScreenHeight = theHeight;	}

		/// Runs the frames of that many seconds; none after Application.Quit.
		public static void Step(float theSeconds)
		{
			for (int theFrame = Mathf.RoundToInt(theSeconds / FrameTime); 0 < theFrame && !isQuitting; theFrame--)	Frame();
		}

		/// Destroys every object and sets time, input and screen back, for a fresh scene.
		public static void Reset()
		{
			foreach (Component theComponent in Components().ToList())
			{	theComponent.isDestroyed = theComponent.gameObject.isDestroyed = true;	}
			itsObjects.Clear();	itsAdded.Clear();	itsScripts.Clear();	itsCoroutines.Clear();	itsButtons.Clear();
			drawn.Clear();	sounds.Clear();	Physics.Reset();
			itsTime = 0;	itsFrameCount = 0;	itsScreenWidth = 1280;	itsScreenHeight = 800;
			pointer = itsLastPointer = itsPressedObject = null;	pointerPosition = null;
			isPressed = isHeld = isReleased = isQuitting = false;
			AudioListener.volume = 1;
			Random.itsRandom = new System.Random(0);
		}

		private static void Frame()
		{
			// Scripts added since the last frame wake, all of them, then start.
			List<MonoBehaviour> theAdded = itsAdded;
			itsAdded = new List<MonoBehaviour>();
			foreach (MonoBehaviour theScript in theAdded)	Call(theScript, "Awake", null);
			foreach (MonoBehaviour theScript in theAdded)
			{
				itsScripts.Add(theScript);
				if (Call(theScript, "Start", null) is IEnumerator theRoutine)	StartCoroutine(theScript, theRoutine);
			}

			itsFrameCount++;
			itsTime += FrameTime;
			Broadcast("FixedUpdate");
			Physics.Step(FrameTime);

			if (itsLastPointer != pointer)
			{
				if (itsLastPointer)	Send(itsLastPointer, "OnMouseExit", null);
				itsLastPointer = pointer;
			}
			if (pointer)	Send(pointer, "OnMouseOver", null);
			if (isPressed)
			{
				itsPressedObject = pointer;
				if (pointer)	Send(pointer, "OnMouseDown", null);
			}
			if (isHeld && itsPressedObject)	Send(itsPressedObject, "OnMouseDrag", null);
			if (isReleased && itsPressedObject)
			{
				Send(itsPressedObject, "OnMouseUp", null);
				itsPressedObject = null;
			}

			Broadcast("Update");
			RunCoroutines(false);

			Broadcast("LateUpdate");
			// A release gets a GUI pass of its own, as the engine's mouse-up event, before the repaint.
			if (isReleased)	DrawGui();
			isReleased = false;
			DrawGui();
			RunCoroutines(true);

			itsButtons.Clear();
			isPressed = false;
		}

		private static void DrawGui()
		{
			drawn.Clear();
			foreach (MonoBehaviour theScript in Live())
			{
				GUI.Reset();
				Call(theScript, "OnGUI", null);
			}
		}

		internal static IEnumerable<Component> Components()
		{	return itsObjects.SelectMany(theObject => theObject.itsComponents).ToList();	}

		private static List<MonoBehaviour> Live()
		{	return itsScripts.Where(theScript => theScript && theScript.enabled).ToList();	}

		private static void Broadcast(string theMethodName)
		{
			foreach (MonoBehaviour theScript in Live())	Call(theScript, theMethodName, null);
		}

		/// Calls the method on every script of the object that has it.
		internal static void Send(GameObject theObject, string theMethodName, object theValue)
		{
			foreach (MonoBehaviour theScript in theObject.itsComponents.OfType<MonoBehaviour>().ToList())	Call(theScript, theMethodName, theValue);
		}

		/// Messages are found by name, public or not; the value is passed when the method takes one.
		private static object Call(MonoBehaviour theScript, string theMethodName, object theValue)
		{
			(Type, string) theKey = (theScript.GetType(), theMethodName);
			if (!itsMethods.TryGetValue(theKey, out MethodInfo theMethod))
			{
				theMethod = theKey.Item1.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				                        .FirstOrDefault(theCandidate => theCandidate.Name == theMethodName);
				itsMethods[theKey] = theMethod;
			}
			if (theMethod == null)	return null;
			object[] theArguments = theMethod.GetParameters().Length == 1 ? new[] { theValue } : null;
			return theMethod.Invoke(theScript, BindingFlags.DoNotWrapExceptions, null, theArguments, null);
		}

		/// Runs the routine to its first yield.
		internal static Coroutine StartCoroutine(MonoBehaviour theOwner, IEnumerator theRoutine)
		{
			Coroutine theCoroutine = new Coroutine { itsOwner = theOwner, itsRoutine = theRoutine };
			if (Resume(theCoroutine))	itsCoroutines.Add(theCoroutine);
			return theCoroutine;
		}

		/// Goes on to the next yield and notes when it is due; false once the routine has ended.
		private static bool Resume(Coroutine theCoroutine)
		{
			if (!theCoroutine.itsRoutine.MoveNext())	return false;
			object theYield = theCoroutine.itsRoutine.Current;
			theCoroutine.isEndOfFrame = theYield is WaitForEndOfFrame;
			theCoroutine.itsFrame = theCoroutine.isEndOfFrame ? itsFrameCount : itsFrameCount + 1;
			theCoroutine.itsTime = theYield is WaitForSeconds theWait ? itsTime + theWait.itsSeconds : 0;
			return true;
		}

		private static void RunCoroutines(bool isEndOfFrame)
		{
			foreach (Coroutine theCoroutine in itsCoroutines.ToList())
			{
				if (!theCoroutine.itsOwner)	itsCoroutines.Remove(theCoroutine);
				else if (theCoroutine.isEndOfFrame == isEndOfFrame && theCoroutine.itsFrame <= itsFrameCount
				     &&	theCoroutine.itsTime <= itsTime + 0.0001 && !Resume(theCoroutine))	itsCoroutines.Remove(theCoroutine);
			}
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour itsOwner;
		internal IEnumerator itsRoutine;
		internal int itsFrame;
		internal double itsTime;
		internal bool isEndOfFrame;
	}

	public class WaitForSeconds
	{
		internal float itsSeconds;

		public WaitForSeconds(float theSeconds)
		{	itsSeconds = theSeconds;	}
	}

	public class WaitForEndOfFrame
	{
	}

	public enum SendMessageOptions
	{
		DontRequireReceiver
	}

	public static class Time
	{
		public static float time { get { return (float)Engine.itsTime; } }
		public static float deltaTime { get { return Engine.FrameTime; } }
		public static int frameCount { get { return Engine.itsFrameCount; } }
	}

	public static class Input
	{
		public static bool GetButtonDown(string theButtonName)
		{	return Engine.itsButtons.Contains(theButtonName);	}
	}

	public static class Screen
	{
		public static int width { get { return Engine.itsScreenWidth; } }
		public static int height { get { return Engine.itsScreenHeight; } }
	}

	public static class Application
	{
		public static bool isEditor { get { return false; } }

		/// The host sees it and ends; no frame runs after it.
		public static void Quit()
		{	Engine.isQuitting = true;	}
	}

	/// Kept in PlayerPrefs.txt in the working folder, one key=value a line, so that a restart keeps them.
	public static class PlayerPrefs
	{
		private const string FileName = "PlayerPrefs.txt";

		public static int GetInt(string theKey, int theDefaultValue)
		{	return Read().TryGetValue(theKey, out string theValue) ? int.Parse(theValue) : theDefaultValue;	}

		public static void SetInt(string theKey, int theValue)
		{
			Dictionary<string, string> thePrefs = Read();
			thePrefs[theKey] = theValue.ToString();
			File.WriteAllLines(FileName, thePrefs.Select(thePref => thePref.Key + "=" + thePref.Value));
		}

		private static Dictionary<string, string> Read()
		{
			if (!File.Exists(FileName))	return new Dictionary<string, string>();
			return File.ReadAllLines(FileName).Select(theLine => theLine.Split('=', 2)).Where(thePair => thePair.Length == 2)
			           .ToDictionary(thePair => thePair[0], thePair => thePair[1]);
		}
	}

	/// There is no renderer: each screenshot is a blank 1×1 PNG.
	public static class ScreenCapture
	{
		private static readonly byte[] itsBlankImage =
		{
			0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0x00, 0x00, 0x00, 0x0D, 0x49, 0x48, 0x44, 0x52, 0x00, 0x00,
			0x00, 0x01, 0x00, 0x00, 0x00, 0x01, 0x08, 0x00, 0x00, 0x00, 0x00, 0x3A, 0x7E, 0x9B, 0x55, 0x00, 0x00, 0x00,
			0x0A, 0x49, 0x44, 0x41, 0x54, 0x78, 0x9C, 0x63, 0x60, 0x00, 0x00, 0x00, 0x02, 0x00, 0x01, 0x48, 0xAF, 0xA4,
			0x71, 0x00, 0x00, 0x00, 0x00, 0x49, 0x45, 0x4E, 0x44, 0xAE, 0x42, 0x60, 0x82
		};

		public static void CaptureScreenshot(string theFileName)
		{	File.WriteAllBytes(theFileName, itsBlankImage);	}
	}
}
