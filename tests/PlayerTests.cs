/*
 * Tests of the player rig built by Room.BuildPlayer. They cover collecting colours from PaintItem
 * objects, stepping through those colours with the switch inputs, spraying onto a canvas with the
 * PaintStrength axis, wiping the screen canvas, and picking up, turning and dropping Collectible
 * objects with Fire2. Input is simulated with Input.Press and Input.SetAxis between runs of
 * 0.02-second frames.
 */
using UnityEngine;
using Xunit;
using static Room;

/// <summary>
/// The player: collecting and switching paint, spraying and aiming, carrying objects.
/// </summary>
public class PlayerTests : Scene
{
	/// <summary>
	/// Builds a paint item whose child named Inner takes on the item's colour.
	/// </summary>
	GameObject Item(Color color, float z)
	{
		GameObject g = Part("PaintItem", 0, 0, z);
		g.AddComponent<BoxCollider>();
		Part("Inner", 0, 0, 0, g).AddComponent<Renderer>();
		g.AddComponent<PaintItem>().color = color;
		return g;
	}

	static Color GunColor(Player player)
	{
		// Reads the colour on the paint gun's child named Color, which the tests treat as the
		// selected colour.
		return player.paintGun.transform.Find("Color").renderer.material.color;
	}

	[Fact]
	public void TouchingAPaintItemCollectsItsColour()
	{
		Player player = BuildPlayer();
		GameObject item = Item(red, 4);
		Run(0.3f);
		Assert.Equal(red, item.transform.Find("Inner").renderer.material.color);
		// Before it is touched, the item sits at a height near 0.28, and the gun stays hidden
		// until a colour has been collected.
		Assert.Equal(0.28f, item.transform.position.y, 2);
		Assert.False(player.paintGun.activeSelf);

		player.transform.position = new Vector3(0, 0, 4);
		Run(0.04f);
		Assert.True(player.paintGun.activeSelf);
		Assert.Equal(red, GunColor(player));
		Assert.Equal(red, player.paintGenerator.paintColor);
		Assert.True(player.collectPaint.isPlaying);
		Assert.False(item.activeInHierarchy);
	}

	[Fact]
	public void SwitchingStepsThroughTheColoursAndWrapsBothWays()
	{
		Player player = BuildPlayer();
		Color blue = new Color(0, 0, 1);
		Item(red, 0);
		Item(green, 0);
		Item(blue, 0);
		Run(0.04f);
		// All three items overlap the player at once, and red, the first one collected, is
		// selected.
		Assert.Equal(red, GunColor(player));

		Input.Press("SwitchLeft");
		Run(0.02f);
		// SwitchLeft from the first colour wraps round to the last, blue. SwitchRight from blue
		// wraps back to red, and pressing it again steps on to green.
		Assert.Equal(blue, GunColor(player));
		Input.Press("SwitchRight");
		Run(0.02f);
		Assert.Equal(red, GunColor(player));
		Input.Press("SwitchRight");
		Run(0.02f);
		Assert.Equal(green, player.paintGenerator.paintColor);
	}

	[Fact]
	public void SprayingPaintsWhereTheTargetIsAimedAndTheScreenIsWiped()
	{
		Player player = BuildPlayer();
		CanvasPlane wall = Canvas(Part("Wall", 0, 0, 4), 3, 3);
		Item(red, 0);
		Run(1);
		Assert.Equal(0, Count(wall, red));
		// With no strength set, nothing is painted. The aiming target rests at (0.3, -0.2, 3.9),
		// just in front of the wall at z 4.
		Assert.Equal(new Vector3(0.3f, -0.2f, 3.9f).ToString(), player.transform.Find("Target").position.ToString());

		Input.SetAxis("PaintStrength", 1);
		Run(1.5f);
		Assert.InRange(Count(wall, red), 20, 300);
		Assert.True(wall.GetColor(new Vector3(0.3f, -0.2f, 3.9f)).g < 0.15f);

		// After the screen canvas is blackened, one frame wipes a few of its pixels, between 1 and
		// 8, back to white.
		Fill(player.screenPaint, Color.black);
		Run(0.02f);
		Assert.InRange(Count(player.screenPaint, Color.white), 1, 8);
	}

	[Fact]
	public void CollectiblesArePickedUpTurnedAndDropped()
	{
		Player player = BuildPlayer();
		GameObject crate = Part("Crate", 0, 0, 2);
		crate.tag = "Collectible";
		crate.AddComponent<BoxCollider>();
		crate.AddComponent<Rigidbody>();
		PaintableObject paintable = crate.AddComponent<PaintableObject>();
		Run(0.02f);

		Input.Press("Fire2");
		Input.SetAxis("ManipulateX", 1);
		Run(0.5f);
		Assert.True(paintable.isHeld);
		Assert.Same(player.transform, crate.transform.parent);
		Assert.False(crate.rigidbody.useGravity);
		// While held, the crate sits at (0, 0.2, 2.5) with the player at the origin. Half a second
		// of ManipulateX at 1 turns it to about 245 degrees.
		Assert.Equal(new Vector3(0, 0.2f, 2.5f).ToString(), crate.transform.position.ToString());
		Assert.Equal(245.4f, crate.transform.eulerAngles.y, 0);

		Input.Press("Fire2");
		Run(0.02f);
		Assert.False(paintable.isHeld);
		Assert.Null(crate.transform.parent);
		Assert.True(crate.rigidbody.useGravity);

		Input.Press("Fire2");
		Run(0.02f);
		Assert.True(paintable.isHeld);
		// Moving the held crate one unit sideways makes the player lose it, and it is released
		// from the player without any Fire2 press.
		crate.transform.position += Vector3.right;
		Run(0.02f);
		Assert.False(paintable.isHeld);
		Assert.Null(crate.transform.parent);
	}
}
