/*
 * Sets the stored level under Key before each Scene.Build. Each test then checks the level text,
 * AudioListener.volume, the knob's looping sound and the stored level while the VolumeUp and
 * VolumeDown objects are held.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The volume knob; then the rules of its level and of the feedback loop.
/// </summary>
public class VolumeTests
{
	private const string Key = "UserPrefs_AudioVolume";

	private static void Start(int theLevel)
	{
		PlayerPrefs.SetInt(Key, theLevel);
		Scene.Build();
		Engine.Step(0.1f);
	}

	[Fact]
	public void KnobTurnsTheVolumeAndKeepsTheLevel()
	{
		Start(50);
		AudioSource theLoop = Play.Get<AudioSource>("VolumeKnob");
		Play.Down("VolumeUp");
		Assert.Equal(new[] { "50", "VolumeUpGuide" }, Play.Drawn());
		Engine.Step(0.1f);
		Assert.True(theLoop.isPlaying);
		Assert.InRange(theLoop.volume, 0.3f, 0.7f);
		Engine.Step(1.9f);
		Play.Up();

		Assert.Equal(new[] { "70", "VolumeUpGuide" }, Play.Drawn());
		Assert.InRange(Play.Get<Transform>("VolumeKnob").eulerAngles.z, 298, 302);
		// (0.1 + 0.009×70)² = 0.73² ≈ 0.533. The same formula gives 1 at level 100, while level 0
		// is asserted as 0 rather than 0.01.
		Assert.Equal(System.Math.Pow(0.1 + 0.009 * 70, 2), AudioListener.volume, 4);
		Engine.Step(0.15f);
		Assert.Equal(1, theLoop.volume);
		Engine.Step(0.45f);
		Assert.False(theLoop.isPlaying);
		Assert.Equal(70, PlayerPrefs.GetInt(Key, 0));

		// A new scene reads the stored 70 back.
		Scene.Build();
		Play.Down("VolumeDown");
		Assert.Equal(new[] { "70", "VolumeDownGuide" }, Play.Drawn());
	}

	[Fact]
	public void LevelStopsAtTheEnds()
	{
		Start(99);
		Play.Down("VolumeUp");
		Engine.Step(1);
		Assert.Equal(new[] { "100" }, Play.Drawn());
		Assert.Equal(1, AudioListener.volume);

		Start(1);
		Play.Down("VolumeDown");
		Engine.Step(1);
		Assert.Equal(new[] { "0" }, Play.Drawn());
		Assert.Equal(0, AudioListener.volume);
	}

	[Fact]
	public void PlayDuringTheFadeOutTurnsTheSameLoopBackUp()
	{
		Start(50);
		LoopAudio theLoopAudio = Play.Get<LoopAudio>("VolumeKnob");
		theLoopAudio.PlayAudio(0.2f);
		Engine.Step(0.3f);
		theLoopAudio.StopAudio(0.3f);
		Engine.Step(0.1f);
		Assert.InRange(Play.Get<AudioSource>("VolumeKnob").volume, 0.5f, 0.8f);
		theLoopAudio.PlayAudio(0.2f);
		Engine.Step(0.3f);

		Assert.Equal(1, Play.Get<AudioSource>("VolumeKnob").volume);
		Assert.True(Play.Get<AudioSource>("VolumeKnob").isPlaying);
		// There is a single sound entry: the fade-out is turned around on the same loop, which is
		// not started again.
		Assert.Equal(new[] { "VolumeKnob" }, Engine.sounds);
	}

	[Fact]
	public void StopWithNoDelayCutsTheLoopOff()
	{
		Start(50);
		LoopAudio theLoopAudio = Play.Get<LoopAudio>("VolumeKnob");
		theLoopAudio.PlayAudio(0);
		Engine.Step(0.1f);
		theLoopAudio.StopAudio(0);
		// With no delay, the loop has stopped one frame later.
		Engine.Step(Engine.FrameTime);

		Assert.False(Play.Get<AudioSource>("VolumeKnob").isPlaying);
	}
}
