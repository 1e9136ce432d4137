/*
 * Tests that play out whole levels in Scene's fixed 0.02-second frames and read
 * Application.loadedLevelName to see which level each ending loads, with null meaning nothing has
 * loaded yet. Each test builds its parts, moves time forward with Run, presses simulated inputs
 * between runs, and checks positions and sounds along the way.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The ways a level ends: leaving, portals, the intro and the ending.
/// </summary>
public class LevelTests : Scene
{
	[Fact]
	public void ExitTwiceWithinHalfASecondLoadsTheLobby()
	{
		BuildPlayer();
		Run(0.1f);
		Input.Press("ExitButton");
		Run(0.6f);
		// The first two presses are 0.6 seconds apart, which is outside the half-second window, so
		// no level loads. The third press comes 0.1 seconds after the second and counts as the
		// double press.
		Input.Press("ExitButton");
		Run(0.1f);
		Assert.Null(Application.loadedLevelName);
		Input.Press("ExitButton");
		Run(0.1f);
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void PortalLoadsItsLevelOnlyForThePlayer()
	{
		Player player = BuildPlayer(0, 0, -5);
		GameObject crate = Part("Crate", 0, 0, 5);
		crate.AddComponent<BoxCollider>();
		GameObject portal = Part("Portal", 0, 0, 0);
		Transform glow = Part("Glow", 0, 0, 0, portal).transform;
		portal.AddComponent<BoxCollider>();
		portal.AddComponent<NextLevel>().nextLevelName = "Level2";
		Run(0.02f);
		Vector3 spin = glow.up;
		Run(0.02f);
		Assert.NotEqual(spin, glow.up);

		// The crate is moved onto the portal first to show that a collider that is not the player
		// loads nothing there. Only the player's arrival loads Level2.
		crate.transform.position = Vector3.zero;
		Run(0.1f);
		Assert.Null(Application.loadedLevelName);
		player.transform.position = Vector3.zero;
		Run(0.1f);
		Assert.Equal("Level2", Application.loadedLevelName);
	}

	[Fact]
	public void IntroDriftsForwardAndLoadsTheLobbyAfterTenSeconds()
	{
		GameObject g = Part("Intro");
		g.AddComponent<Intro>();
		Run(9.9f);
		Assert.Null(Application.loadedLevelName);
		// After 9.9 seconds the object has moved about 0.099 along z, which is roughly 0.01 units
		// per second.
		Assert.Equal(0.099f, g.transform.position.z, 3);
		Run(0.2f);
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void EndingRunsItsTimelineThenLoadsTheLobby()
	{
		Transform camera = Part("Camera").transform;
		GameObject g = Part("Something");
		AudioSource sound = g.AddComponent<AudioSource>();
		SomethingAnimate ending = g.AddComponent<SomethingAnimate>();
		ending.camera = camera;
		ending.timeModifier = 0.1f;

		Run(15);
		Assert.Equal(6, g.transform.position.y, 1);
		Assert.Equal(1.75f, g.transform.localScale.x, 1);
		Run(4);
		Assert.Equal(9.2f, g.transform.position.y, 1);
		Assert.False(sound.isPlaying);
		Run(0.1f);
		Assert.True(sound.isPlaying);
		Assert.Equal(Vector3.zero, camera.position);
		Run(0.3f);
		Assert.Equal(10000, camera.position.x);
		Assert.InRange(g.transform.localScale.x, 20, 60);
		Run(5.6f);
		Assert.Null(Application.loadedLevelName);
		Run(0.4f);
		Assert.Equal("Lobby", Application.loadedLevelName);
	}
}
