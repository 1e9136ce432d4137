/*
 * Tests of scenery scripts that act on their own each frame: looped movement with wrapping, a
 * texture-offset noise effect, removal after a timeout, a random choice of sound, and a trigger
 * zone that gathers Collectible objects. Each test builds its objects under Scene's inactive root
 * and checks their state after a number of 0.02-second frames.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Scenery that moves, shows, sounds, removes itself or keeps count.
/// </summary>
public class MotionTests : Scene
{
	[Fact]
	public void LoopedMovementWrapsBoundedAxesAndLeavesTheOthers()
	{
		GameObject g = Part("Cloud", 1, 0, 0);
		LoopedMovement movement = g.AddComponent<LoopedMovement>();
		movement.xSpeed = 1;
		movement.ySpeed = 1;
		movement.rotySpeed = 90;
		// Only x has a bound, through maxX. The y value has a speed, but the test shows it stays
		// where it was set.
		movement.maxX = 2;

		Run(0.5f);
		Assert.Equal(1.5f, g.transform.position.x, 2);
		Assert.Equal(45, g.transform.eulerAngles.y, 1);
		g.transform.position = new Vector3(g.transform.position.x, 7, 0);
		Run(0.6f);
		// Going past maxX wraps x back to near zero instead of letting it reach 2.1.
		Assert.Equal(0.08f, g.transform.position.x, 2);
		Assert.Equal(7, g.transform.position.y);
		// Rotation has no bound: 45 degrees plus 0.6 seconds at 90 degrees per second gives 99.
		Assert.Equal(99, g.transform.eulerAngles.y, 1);
	}

	[Fact]
	public void NoiseShowsARandomWindowOnlyWhileOn()
	{
		GameObject g = Part("Screen");
		Material m = g.AddComponent<Renderer>().material;
		Noise noise = g.AddComponent<Noise>();
		noise.noise = true;
		Run(0.02f);
		Vector2 offset = m.mainTextureOffset;
		Run(0.02f);
		Assert.NotEqual(offset, m.mainTextureOffset);
		// While noise is on, the texture shows a window 0.4 of its width. Turning noise off puts
		// the offset back to zero and the scale back to one.
		Assert.Equal(0.4f, m.mainTextureScale.x);

		noise.noise = false;
		Run(0.02f);
		Assert.Equal(new Vector2(0, 0), m.mainTextureOffset);
		Assert.Equal(new Vector2(1, 1), m.mainTextureScale);
	}

	[Fact]
	public void TimeoutDestroysItsObjectAfterTheSeconds()
	{
		GameObject g = Part("Spark");
		g.AddComponent<DestroyTimeout>().seconds = 1;
		Run(0.9f);
		Assert.True(g.activeInHierarchy);
		Run(0.2f);
		Assert.False(g.activeInHierarchy);
	}

	[Fact]
	public void RandomSoundPlaysAnyClipOfItsList()
	{
		AudioClip[] clips = { new AudioClip(), new AudioClip(), new AudioClip() };
		HashSet<AudioClip> played = new HashSet<AudioClip>();
		// Forty objects with random picks make it very likely that all three clips turn up, and
		// the final count of three checks this.
		for(int i = 0; i < 40; i++)
		{
			GameObject g = Part("Sound");
			AudioSource audio = g.AddComponent<AudioSource>();
			g.AddComponent<RandomSFX>().SFXlist = clips;
			Run(0.02f);
			Assert.True(audio.isPlaying);
			played.Add(audio.clip);
		}
		Assert.Equal(3, played.Count);
	}

	[Fact]
	public void CollectZoneListsEachStayingCollectibleOnce()
	{
		GameObject zone = Part("Zone");
		zone.transform.localScale = Vector3.one * 4;
		zone.AddComponent<BoxCollider>();
		CollectObjects collect = zone.AddComponent<CollectObjects>();
		GameObject crate = Part("Crate", 1);
		crate.tag = "Collectible";
		crate.AddComponent<BoxCollider>();
		// The rock has a collider but no Collectible tag. After ten frames only the crate is
		// listed, and it is listed once even though it stays inside the whole time.
		Part("Rock", -1).AddComponent<BoxCollider>();

		Run(0.2f);
		Assert.Equal(new[] { crate }, collect.objects);
	}
}
