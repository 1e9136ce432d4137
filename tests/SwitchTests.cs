/*
 * Tests of the switching chain. A Button with an Activate sends SwitchData to its receivers, an
 * Indicator relays signals after delays, and SlidePlatform, ForceApplier and Generate each respond
 * to the Switch message. Probe receivers record every SwitchData, so the tests can check the last
 * state and colour sent. SendMessage calls drive the receivers directly between runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Room;

/// <summary>
/// Buttons, relays and what they switch: platforms, spinners and paint generators.
/// </summary>
public class SwitchTests : Scene
{
	[Fact]
	public void ButtonPressesWhileSomethingStaysAndReleasesAfterIt()
	{
		Probe receiver = Part("Door", 10).AddComponent<Probe>();
		GameObject b = Part("Button");
		Renderer presser = Part("ButtonPresser", 0, 0.25f, 0, b).AddComponent<Renderer>();
		Renderer baseRenderer = Part("ButtonBase", 0, 0, 0, b).AddComponent<Renderer>();
		b.AddComponent<BoxCollider>();
		Activate a = b.AddComponent<Activate>();
		a.receivers = new[] { receiver.gameObject };
		a.onColor = green;
		a.offColor = red;
		Button button = b.AddComponent<Button>();
		button.onSound = b.AddComponent<AudioSource>();
		button.offSound = b.AddComponent<AudioSource>();
		// The crate starts 0.8 above the button, close enough to press it within the first 0.1
		// seconds.
		GameObject crate = Part("Crate", 0, 0.8f);
		crate.AddComponent<BoxCollider>();

		Run(0.1f);
		Assert.True(button.onSound.isPlaying);
		Assert.False(button.offSound.isPlaying);
		// When pressed, the presser drops from 0.25 to -0.02, the receiver is switched on with the
		// onColor green, and the base renderer shows green.
		Assert.Equal(-0.02f, presser.transform.localPosition.y);
		Assert.True(receiver.switches.Last().switched);
		Assert.Equal(green, receiver.switches.Last().color);
		Assert.Equal(green, baseRenderer.material.color);

		crate.transform.position = new Vector3(0, 5, 0);
		// After the crate leaves, the button stays pressed for at least 0.04 seconds and releases
		// by 0.1. On release it plays offSound, raises the presser back to 0.25 and sends off with
		// the offColor red.
		Run(0.04f);
		Assert.True(receiver.switches.Last().switched);
		Run(0.06f);
		Assert.True(button.offSound.isPlaying);
		Assert.Equal(0.25f, presser.transform.localPosition.y);
		Assert.False(receiver.switches.Last().switched);
		Assert.Equal(red, presser.material.color);
	}

	[Fact]
	public void IndicatorForwardsOnlyTheLatestSignalAfterItsDelay()
	{
		Probe receiver = Part("Door").AddComponent<Probe>();
		GameObject g = Part("Indicator");
		AudioSource sound = g.AddComponent<AudioSource>();
		Renderer lamp = g.AddComponent<Renderer>();
		Indicator indicator = g.AddComponent<Indicator>();
		indicator.receivers = new[] { receiver.gameObject };
		indicator.delayOn = 0.5f;
		indicator.delayOff = 0.2f;
		Run(0.02f);

		g.SendMessage("Switch", new SwitchData(true, green));
		// With delayOn at 0.5, nothing has reached the receiver after 0.4 seconds. By 0.6 seconds
		// exactly one switch has arrived, and it turns the lamp green with a sound.
		Run(0.4f);
		Assert.Empty(receiver.switches);
		Run(0.2f);
		Assert.True(receiver.switches.Single().switched);
		Assert.Equal(green, lamp.material.color);
		Assert.True(sound.isPlaying);

		// A second on, followed 0.1 seconds later by an off, leads to only the off being
		// forwarded, after delayOff. The receiver then holds two entries in all.
		g.SendMessage("Switch", new SwitchData(true, green));
		Run(0.1f);
		g.SendMessage("Switch", new SwitchData(false, red));
		Run(1);
		Assert.Equal(2, receiver.switches.Count);
		Assert.False(receiver.switches.Last().switched);
		Assert.Equal(red, lamp.material.color);

		// With delayOn at zero, the on reaches the receiver inside the SendMessage call, before
		// any frame, and no sound starts.
		indicator.delayOn = 0;
		sound.Stop();
		g.SendMessage("Switch", new SwitchData(true, green));
		Assert.True(receiver.switches.Last().switched);
		Assert.False(sound.isPlaying);
	}

	[Fact]
	public void PlatformSlidesEasedAndSoundsOnlyOnAChange()
	{
		GameObject g = Part("Platform");
		AudioSource sound = g.AddComponent<AudioSource>();
		SlidePlatform platform = g.AddComponent<SlidePlatform>();
		platform.onPos = new Vector3(0, 2, 0);
		Run(0.02f);

		// The sound starts inside the Switch call because the state changes. After 0.2 seconds the
		// platform is between 0.1 and 0.4 on its way to 2, and it arrives at y 2 after a further
		// second.
		g.SendMessage("Switch", new SwitchData(true, green));
		Assert.True(sound.isPlaying);
		Run(0.2f);
		Assert.InRange(g.transform.position.y, 0.1f, 0.4f);
		Run(1);
		Assert.Equal(2, g.transform.position.y, 3);

		sound.Stop();
		// Sending the current state again plays nothing. Only the change to off plays the sound,
		// and the platform goes back to y 0.
		g.SendMessage("Switch", new SwitchData(true, green));
		Assert.False(sound.isPlaying);
		g.SendMessage("Switch", new SwitchData(false, red));
		Assert.True(sound.isPlaying);
		Run(1.2f);
		Assert.Equal(0, g.transform.position.y, 3);
	}

	[Fact]
	public void SpinnerTurnsTheOtherWayWhileSwitchedOn()
	{
		GameObject g = Part("Spinner");
		g.AddComponent<Rigidbody>().useGravity = false;
		g.AddComponent<ForceApplier>().force = 2;

		Run(0.5f);
		// With force 2 the spinner turns 50 to 58 degrees in half a second. Once switched on, its
		// angular velocity about y becomes -2, and the angle drops back to between 20 and 40.
		Assert.InRange(g.transform.eulerAngles.y, 50, 58);
		g.SendMessage("Switch", new SwitchData(true, green));
		Run(0.25f);
		Assert.Equal(-2, g.rigidbody.angularVelocity.y);
		Assert.InRange(g.transform.eulerAngles.y, 20, 40);
	}

	[Fact]
	public void GeneratorFiresAlongForwardWhileSwitchedOnAndRampsItsSpeed()
	{
		// The template is built with Prefab so that each copy fired has a collider, a rigidbody
		// and a PaintParticle.
		GameObject template = Prefab("Paint");
		template.layer = 8;
		template.AddComponent<SphereCollider>();
		template.AddComponent<Rigidbody>().useGravity = false;
		template.AddComponent<Renderer>();
		template.AddComponent<PaintParticle>();
		Probe nozzle = Part("Nozzle").AddComponent<Probe>();
		nozzle.gameObject.AddComponent<BoxCollider>();
		GameObject g = Part("Generator");
		g.transform.rotation = Quaternion.Euler(0, 90, 0);
		Generate generator = g.AddComponent<Generate>();
		generator.obj = template;
		generator.time = 0.1f;
		generator.velocity = 6;
		generator.paintColor = red;

		Run(0.5f);
		// Nothing is fired while the generator is off. The nozzle probe's trigger records each
		// particle that enters it at the generator's position.
		Assert.Empty(nozzle.entered);
		g.SendMessage("Switch", new SwitchData(true, green));
		Run(2);
		float[] speeds = nozzle.entered.Select(p => p.rigidbody.velocity.x).ToArray();
		// With time at 0.1, about 15 to 20 particles come out in 2 seconds along the generator's
		// forward, which the 90-degree turn makes +x. The first is slower than 2 and later ones
		// are above 5, ramping up toward velocity 6.
		Assert.InRange(speeds.Length, 15, 20);
		Assert.True(speeds[0] < 2 && speeds.Last() > 5);
		Assert.All(nozzle.entered, p => Assert.InRange(p.GetComponent<PaintParticle>().paintColor.r, 0.9f, 1.1f));

		g.SendMessage("Switch", new SwitchData(false, red));
		// After switching off, the speeds fall below 1 within 1.2 seconds and then firing stops,
		// so the count no longer changes.
		Run(1.2f);
		int fired = nozzle.entered.Count;
		Assert.True(nozzle.entered.Last().rigidbody.velocity.x < 1);
		Run(1);
		Assert.Equal(fired, nozzle.entered.Count);

		// externBuildup with intensity 0.5 makes the generator fire again while switched off, at
		// about half of 6, between 2.4 and 3.6.
		generator.externBuildup = true;
		generator.externIntensity = 0.5f;
		Run(0.5f);
		Assert.InRange(nozzle.entered.Last().rigidbody.velocity.x, 2.4f, 3.6f);
	}
}
