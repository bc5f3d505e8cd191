using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the tests share: the scene of example/Scene.cs, run as the example runs it.
/// </summary>
public static class Play
{
	/// A fresh scene, filled and waiting.
	public static void Start()
	{
		Scene.Build();
		Engine.Step(30);
	}

	public static T Get<T>(string theName) where T : Component
	{	return GameObject.Find(theName).GetComponent<T>();	}

	/// The text or picture name of every element drawn in the last frame.
	public static string[] Drawn()
	{	return Engine.drawn.Select(theDrawing => theDrawing.text).ToArray();	}

	/// One frame with the named input buttons pressed.
	public static void Press(params string[] theNames)
	{
		Engine.Press(theNames);
		Engine.Step(Engine.FrameTime);
	}

	/// The example's "point NAME" and "down": the mouse button pressed on the object for a frame.
	public static void Down(string theName)
	{
		Engine.pointer = GameObject.Find(theName);
		Engine.MouseDown();
		Engine.Step(Engine.FrameTime);
	}

	/// The example's "up": released, for a frame.
	public static void Up()
	{
		Engine.MouseUp();
		Engine.Step(Engine.FrameTime);
	}

	/// The example's "click".
	public static void Click(string theName)
	{
		Down(theName);
		Up();
	}

	/// The example's "point TEXT": the pointer on the GUI button drawn with that text, for a frame.
	public static void Point(string theText)
	{
		Engine.pointer = null;
		Engine.pointerPosition = Scene.ButtonCentre(theText) ?? throw new InvalidOperationException("no button " + theText);
		Engine.Step(Engine.FrameTime);
	}

	/// The example's "click TEXT" on a GUI button.
	public static void ClickButton(string theText)
	{
		Point(theText);
		Engine.MouseDown();
		Up();
	}

	/// Runs frames until the condition holds, for at most that many seconds; false if it never did.
	public static bool Until(Func<bool> theCondition, float theSeconds)
	{
		for (float theTime = 0; theTime < theSeconds && !theCondition(); theTime += Engine.FrameTime)	Engine.Step(Engine.FrameTime);
		return theCondition();
	}

	/// The example's "roll": the ball comes out of the drum into the catch slot.
	public static void Roll(int theNumber)
	{
		Scene.Roll(theNumber);
		Engine.Step(Engine.FrameTime);
	}
}
