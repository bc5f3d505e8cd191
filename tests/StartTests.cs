/*
 * Runs Play.Start and checks the filled, waiting scene. Every ball from 1 to 75 must be in the
 * drum band, the drum's up axis must lie level, the cap must be closed and only the guide may be
 * drawn.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartFillsTheDrumAndWaits()
	{
		Play.Start();

		for (int theNumber = 1; theNumber < 76; theNumber++)
		{
			Vector3 thePosition = Play.Get<Transform>("Ball" + theNumber).position;
			Assert.True(thePosition.y < 0.35f && System.Math.Abs(thePosition.x) < 0.05f, "ball " + theNumber + " went through the field");
		}
		Vector2[] theUv1 = Play.Get<MeshFilter>("Ball1").sharedMesh.uv, theUv23 = Play.Get<MeshFilter>("Ball23").sharedMesh.uv;
		Assert.Equal(0.9f, theUv1[0].y, 4);
		// Ball 23's texture sits 0.2 to the right of ball 1's and 0.2 below it.
		Assert.Equal(0.2f, theUv23[0].x - theUv1[0].x, 4);
		Assert.Equal(-0.2f, theUv23[0].y - theUv1[0].y, 4);
		DrumMotor theDrum = Play.Get<DrumMotor>("Drum");
		Assert.Equal(2, theDrum.RefPhase());
		Assert.True(theDrum.IsOperationAvail());
		Assert.InRange(Play.Get<Transform>("Drum").up.y, -0.05f, 0.05f);
		Assert.Equal(0, Play.Get<Transform>("CapPivot").localEulerAngles.z);
		Assert.Equal(new[] { "OperationGuide1" }, Play.Drawn());
	}
}
