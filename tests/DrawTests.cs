/*
 * Drives draws through the cabinet's inputs and reads the drawn text, the sounds and the DrumMotor
 * phase. Phase 2 is the waiting state asserted after Play.Start, and 3 follows an accepted draw
 * press. After a catch, the number and the catch count are drawn, as
 * RepeatedNumberIsNotCountedAgain shows with "7", "2".
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Draw a number, the cabinet buttons, re-shuffle; then the rules they rest on.
/// </summary>
public class DrawTests
{
	private static readonly Vector3 theHomeOf23 = new Vector3(-1.65f, 0.45f, 0);

	/// <summary>
	/// A full draw: the press, 7 seconds of turning, the roll, then 2 seconds for the ball to go
	/// home.
	/// </summary>
	private static void Draw(int theNumber)
	{
		Play.Press("NextNumber");
		Engine.Step(7);
		Play.Roll(theNumber);
		Engine.Step(2);
	}

	private static bool IsAt(string theName, Vector3 thePosition)
	{	return (Play.Get<Transform>(theName).position - thePosition).magnitude < 0.001f;	}

	[Fact]
	public void DrawShowsTheNumberAndWaitsAgain()
	{
		Play.Start();
		Play.Press("NextNumber");
		Engine.Step(7);
		Play.Roll(23);

		// The rolled number and a catch count of 1, with the "Master" sound.
		Assert.Equal(new[] { "23", "1" }, Play.Drawn());
		Assert.Equal(new[] { "Master" }, Engine.sounds);
		Engine.Step(2);
		Assert.True(IsAt("Ball23", theHomeOf23));
		Assert.Equal(new[] { "OperationGuide1", "23", "1" }, Play.Drawn());
	}

	[Fact]
	public void DrawButtonTiltsAndDrawsOnlyWhileWaiting()
	{
		Play.Start();
		Play.Down("DrawButton");
		// 348 degrees is the button turned by -12 degrees about x, checked to 2 places.
		Assert.Equal(348, Play.Get<Transform>("DrawButton").eulerAngles.x, 2);
		Play.Up();
		Assert.Equal(Quaternion.identity, Play.Get<Transform>("DrawButton").rotation);
		Assert.Equal(3, Play.Get<DrumMotor>("Drum").RefPhase());

		// 回転中のボタンは受け付けない
		Play.Down("ResetButton");
		Assert.Equal(Quaternion.identity, Play.Get<Transform>("ResetButton").rotation);
		Play.Up();
		Assert.Equal(3, Play.Get<DrumMotor>("Drum").RefPhase());
		Engine.Step(7);
		Play.Roll(40);
		Assert.Contains("40", Play.Drawn());
	}

	[Fact]
	public void ResetButtonReshufflesTheLooseBalls()
	{
		Play.Start();
		Draw(23);
		Play.Click("ResetButton");

		// Ball 75 must first park at (-0.3, 0.3, 0). After the guide returns, it must sit in the
		// same band that StartTests asks of a filled drum, while the drawn ball 23 and its count
		// stay.
		Assert.True(Play.Until(() => IsAt("Ball75", new Vector3(-0.3f, 0.3f, 0)), 5), "ball 75 parked on standby");
		Assert.True(Play.Until(() => Play.Drawn().Contains("OperationGuide1"), 30));
		Vector3 thePosition = Play.Get<Transform>("Ball75").position;
		Assert.True(System.Math.Abs(thePosition.x) < 0.05f && thePosition.y < 0.35f, "ball 75 re-entered the field");
		Assert.True(IsAt("Ball23", theHomeOf23));
		Assert.Equal(new[] { "OperationGuide1", "23", "1" }, Play.Drawn());
	}

	[Fact]
	public void RepeatedNumberIsNotCountedAgain()
	{
		Scene.Build();
		Engine.Step(Engine.FrameTime);
		ScoreManager theScoreManager = Play.Get<ScoreManager>("Master");
		// Catching 5 a second time leaves the count at 2 and keeps 7 as the number shown.
		theScoreManager.CatchNumber(5);
		theScoreManager.CatchNumber(7);
		theScoreManager.CatchNumber(5);
		Engine.Step(Engine.FrameTime);

		Assert.Equal(2, theScoreManager.RefCatchCount());
		Assert.Equal(new[] { "7", "2" }, Play.Drawn());
	}

	[Fact]
	public void OnlyTheFirstBallInAWindowCounts()
	{
		Play.Start();
		Play.Press("NextNumber");
		Engine.Step(7);
		Play.Roll(23);
		// Ball 24 rolls in the same window and is ignored.
		Play.Roll(24);
		Engine.Step(2);

		Assert.Equal(new[] { "OperationGuide1", "23", "1" }, Play.Drawn());
	}

	[Fact]
	public void BallOutsideTheWindowIsNotCaught()
	{
		Play.Start();
		// There is no NextNumber press first, so no window is open.
		Play.Roll(23);
		Engine.Step(2);

		Assert.Equal(new[] { "OperationGuide1" }, Play.Drawn());
		Assert.Empty(Engine.sounds);
	}

	[Fact]
	public void After75NumbersNothingDraws()
	{
		Play.Start();
		// Catches 1 to 75. The draw press and the click then leave the drum waiting in phase 2.
		for (int theNumber = 1; theNumber < 76; theNumber++)	Play.Get<ScoreManager>("Master").CatchNumber(theNumber);
		Play.Press("NextNumber");
		Play.Click("DrawButton");

		Assert.Equal(2, Play.Get<DrumMotor>("Drum").RefPhase());
		// The guide switches to its second picture, with 75 as both the number and the count.
		Assert.Equal(new[] { "OperationGuide2", "75", "75" }, Play.Drawn());
	}

	[Fact]
	public void VoidWithNextNumberDoesNothing()
	{
		Play.Start();
		// Both inputs come in one frame, and no draw starts.
		Play.Press("NextNumber", "Void");

		Assert.Equal(2, Play.Get<DrumMotor>("Drum").RefPhase());
	}

	[Fact]
	public void ButtonLeftBeforeReleaseSendsNothing()
	{
		Play.Start();
		Play.Down("DrawButton");
		// The pointer leaves the button before the release, so the button turns back upright and
		// nothing draws.
		Engine.pointer = null;
		Engine.Step(Engine.FrameTime);
		Play.Up();

		Assert.Equal(Quaternion.identity, Play.Get<Transform>("DrawButton").rotation);
		Assert.Equal(2, Play.Get<DrumMotor>("Drum").RefPhase());
	}
}
