/*
 * Places balls with Ball, steps the engine and reads the sounds, positions and drawn text that
 * contacts leave. Play.Start gives the filled, waiting scene. BlockNotSeenUpsideDownStays uses
 * Scene.Build with one short step instead, so the 30-second fill never runs.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Ball contacts and the block adjuster; then the rules they rest on.
/// </summary>
public class ContactTests
{
	/// <summary>
	/// Both setters wake the body, so a ball resting on the pile falls and moves again at the next
	/// physics step.
	/// </summary>
	private static Rigidbody Ball(int theNumber, Vector3 thePosition, Vector3 theVelocity)
	{
		Rigidbody theBall = Play.Get<Rigidbody>("Ball" + theNumber);
		theBall.position = thePosition;
		theBall.velocity = theVelocity;
		return theBall;
	}

	/// Dropped back onto the pile: within 0.15 of the centre, from no higher than 0.15.
	private static bool IsOnThePile(int theNumber)
	{
		Vector3 thePosition = Play.Get<Transform>("Ball" + theNumber).position;
		// Only x and y are checked; z may be anything.
		return Math.Abs(thePosition.x) <= 0.15f && thePosition.y <= 0.15f && 0 < thePosition.y;
	}

	/// <summary>
	/// Ball 20 closes the 0.1 gap at 2 per second. Physics.Step meets the pair from both balls, yet
	/// one "Balls" sound is expected, and none for ball 40's hit at 0.5 per second.
	/// </summary>
	[Fact]
	public void FastHitsClickOnce()
	{
		Play.Start();
		Ball(10, new Vector3(5, 5, 0), Vector3.zero);
		Ball(20, new Vector3(5.1f, 5, 0), new Vector3(-2, 0, 0));
		Engine.Step(0.1f);
		Assert.Equal(new[] { "Balls" }, Engine.sounds);

		Engine.sounds.Clear();
		Ball(30, new Vector3(-5, 5, 0), Vector3.zero);
		Ball(40, new Vector3(-4.9f, 5, 0), new Vector3(-0.5f, 0, 0));
		Engine.Step(0.2f);
		Assert.Empty(Engine.sounds);

		Vector3 theBlock = Play.Get<Transform>("BlockR").position;
		Ball(50, theBlock + new Vector3(0, 0.1f, 0), new Vector3(0, -1, 0));
		Engine.Step(0.1f);
		Assert.Equal(new[] { "Balls" }, Engine.sounds);
	}

	[Fact]
	public void TriggersSendBallsBackOntoThePile()
	{
		Play.Start();
		Ball(5, new Vector3(0.24f, 0, 0), Vector3.zero);
		Engine.Step(Engine.FrameTime);
		Assert.True(IsOnThePile(5), "a held ball touching Capture");
		Assert.DoesNotContain("5", Play.Drawn());

		Play.Press("NextNumber");
		// A trigger box that is not part of the scene: OnTriggerEnter reaches ball 6 because it is
		// enough for either collider to be a trigger.
		GameObject theOther = new GameObject("Other");
		theOther.transform.position = new Vector3(3, 3, 0);
		theOther.AddComponent<BoxCollider>().isTrigger = true;
		Ball(6, new Vector3(3, 3, 0), Vector3.zero);
		Engine.Step(Engine.FrameTime);
		Assert.True(IsOnThePile(6), "a loose ball touching another trigger");
	}

	[Fact]
	public void StuckBallIsSentBackByTheCheck()
	{
		Play.Start();
		// Kinematic balls get no gravity in Physics.Step, and two kinematic bodies raise no
		// collision message, so no velocity moves them. Ball 7 is returned by the stuck check,
		// while the lone ball 9 stays exactly where it was placed.
		Ball(7, new Vector3(3, 3, 0), new Vector3(1, 0, 0)).isKinematic = true;
		Ball(8, new Vector3(3.02f, 3, 0), Vector3.zero).isKinematic = true;
		Ball(9, new Vector3(-3, 3, 0), new Vector3(1, 0, 0)).isKinematic = true;
		Engine.Step(2.2f);

		Assert.True(Math.Abs(Play.Get<Transform>("Ball7").position.x) <= 0.15f, "ball 7 sent back");
		Assert.Equal(new Vector3(-3, 3, 0), Play.Get<Transform>("Ball9").position);
	}

	[Fact]
	public void TurnSetsTheBlocksBackToTheirHeight()
	{
		Play.Start();
		Transform theBlock = Play.Get<Transform>("BlockR");
		theBlock.localPosition = new Vector3(0.3f, 0.13f, 0);
		Play.Press("NextNumber");
		Engine.Step(7);

		// Back to 0.1, within 0.0005, after the 7-second turn.
		Assert.InRange(theBlock.localPosition.y, 0.0995f, 0.1005f);
	}

	[Fact]
	public void BlockNotSeenUpsideDownStays()
	{
		Scene.Build();
		Engine.Step(0.1f);
		Transform theBlock = Play.Get<Transform>("BlockL");
		theBlock.localPosition = new Vector3(-0.3f, 0.13f, 0);
		Engine.Step(2);

		Assert.Equal(0.13f, theBlock.localPosition.y);
	}
}
