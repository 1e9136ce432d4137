/*
 * Tests of how paint particles, fields and sensors change and read CanvasPlane textures. Paint is
 * fired with Scene.Shoot or made by the scripts under test. Scene's Count and Fill then measure or
 * set a canvas's pixels, and two colours match when each channel is within 0.15. Switch messages
 * carrying SwitchData drive the redirectors and fields. Probe objects record the Switch,
 * NewPainting and NoPainting messages that detectors, scanners and the painting check send out.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Room;

/// <summary>
/// Paint on canvases: splats, redirectors, fields, detectors, scanners, the follow sphere and the
/// painting check.
/// </summary>
public class PaintTests : Scene
{
	[Fact]
	public void ParticleSplatsOnAnEnabledCanvasAndPassesADisabledOne()
	{
		CanvasPlane off = Canvas(Part("Off", 0, 0, 1), 2, 2);
		off.canvasEnabled = false;
		CanvasPlane wall = Canvas(Part("Wall", 0, 0, 2), 2, 2);
		// The Probe on the wall's paintBurst records its Awake, so Probe.awoken later gives the
		// burst object that the splat woke.
		wall.paintBurst.AddComponent<Probe>();
		Run(0.02f);
		GameObject p = Shoot(Vector3.zero, new Vector3(0, 0, 5), red);
		Run(0.5f);

		// The disabled canvas never makes a texture and turns its collider off, so the particle
		// passes through it and reaches the wall at z 2.
		Assert.Null(off.tex);
		Assert.False(off.collider.enabled);
		Assert.False(p.activeInHierarchy);
		Assert.True(wall.updated);
		// One particle marks a small spot of 1 to 32 red pixels. The pixel at (16, 16) shows red's
		// low green channel.
		Assert.InRange(Count(wall, red), 1, 32);
		Assert.True(wall.tex.GetPixel(16, 16).g < 0.15f);
		ParticleSystem burst = Probe.awoken.Single().gameObject.particleSystem;
		Assert.True(burst.isPlaying);
		Assert.Equal(p.GetComponent<PaintParticle>().paintColor, burst.startColor);
	}

	[Fact]
	public void RedirectorSendsPaintAlongItsForwardWhileActive()
	{
		GameObject g = Part("Redirector");
		g.transform.rotation = Quaternion.Euler(0, 90, 0);
		g.AddComponent<BoxCollider>();
		AudioSource sound = g.AddComponent<AudioSource>();
		sound.pitch = 0;
		g.AddComponent<Renderer>();
		g.AddComponent<PaintRedirector>().strength = 4;
		Run(0.02f);
		GameObject p = Shoot(new Vector3(0, 0, -1), new Vector3(0, 0, 5), red);
		Run(0.1f);
		// The two velocities are compared as formatted text, so a small error in the rotated
		// forward does not matter. With strength 4 the particle now moves at 4 along x.
		Assert.Equal(new Vector3(4, 0, 0).ToString(), p.rigidbody.velocity.ToString());
		// The pitch rises to 0.06 when paint is redirected and drops back to zero within another
		// 0.1 seconds.
		Assert.Equal(0.06f, sound.pitch, 3);
		Run(0.1f);
		Assert.Equal(0, sound.pitch);

		// Switching off with green turns the redirector's renderer green with alpha 0.15. After
		// that, a new particle keeps its z speed of 5.
		g.SendMessage("Switch", new SwitchData(false, green));
		Assert.Equal(new Color(0, 1, 0, 0.15f), g.GetComponent<Renderer>().material.color);
		p = Shoot(new Vector3(0, 0, -1), new Vector3(0, 0, 5), red);
		Run(0.1f);
		Assert.Equal(5, p.rigidbody.velocity.z);
	}

	[Fact]
	public void FieldPaintsWhatPassesAndFloodsACanvasInsideOncePerColour()
	{
		GameObject f = Part("Field");
		f.layer = 11;
		f.transform.localScale = new Vector3(4, 2, 1);
		f.AddComponent<BoxCollider>();
		f.AddComponent<Renderer>();
		f.AddComponent<PaintField>().color = red;
		SwitchColor switchColor = f.AddComponent<SwitchColor>();
		switchColor.offColor = red;
		switchColor.onColor = green;
		CanvasPlane passing = Canvas(Part("Passing", -4), 1, 1.4f);
		passing.transform.rotation = Quaternion.Euler(90, 0, 0);
		passing.gameObject.AddComponent<Rigidbody>().useGravity = false;
		passing.rigidbody.velocity = new Vector3(2, 0, 0);
		CanvasPlane inside = Canvas(Part("Inside"), 0.5f, 0.5f);
		// The passing canvas starts at x -4 and moves at 2 units per second. Within 4 seconds it
		// crosses the field and picks up at least 16 red pixels. The small canvas inside the field
		// is flooded, all 1024 of its pixels.
		Run(4);
		Assert.InRange(Count(passing, red), 16, 1024);
		Assert.Equal(1024, Count(inside, red));

		inside.tex.SetPixel(0, 0, Color.white);
		Run(0.1f);
		// Flooding happens once per colour. A pixel cleared afterwards stays white while the
		// colour is unchanged, and switching to green floods the canvas again.
		Assert.Equal(1023, Count(inside, red));
		f.SendMessage("Switch", new SwitchData(true, green));
		Run(0.1f);
		Assert.Equal(1024, Count(inside, green));
	}

	[Fact]
	public void DetectorSwitchesOnANearColourAndHoldsASecond()
	{
		Probe door = Part("Door", 5).AddComponent<Probe>();
		GameObject d = Part("Detector");
		Transform beam = Part("Beam", 0, 0, 0, d).transform;
		beam.gameObject.AddComponent<Renderer>();
		Part("Indicator", 0, 0, 0, d).transform.localScale = Vector3.one * 0.2f;
		AudioSource hum = d.AddComponent<AudioSource>();
		d.AddComponent<Activate>().receivers = new[] { door.gameObject };
		d.AddComponent<ColorDetector>().detectColor = red;
		CanvasPlane wall = Canvas(Part("Wall", 0, 0, 3), 2, 2);
		Run(0.1f);
		Assert.False(door.switches.Last().switched);
		// With nothing red in view the detector reports off, hums at pitch 0.75 and sizes its beam
		// to 1.45 along local y and z. The beam's tint changes from frame to frame.
		Assert.Equal(0.75f, hum.pitch);
		Assert.Equal(1.45f, beam.localScale.y, 3);
		Assert.Equal(1.45f, beam.localPosition.z, 3);
		Color pulse = beam.renderer.material.GetColor("_TintColor");
		Run(0.02f);
		Assert.NotEqual(pulse, beam.renderer.material.GetColor("_TintColor"));

		// A fill of (0.75, 0.25, 0.2) is close enough to red to switch on, and it raises the pitch
		// to 1.1. The darker (0.65, 0, 0) fill then lets the detector fall off, but the switched
		// state holds for about a second first.
		Fill(wall, new Color(0.75f, 0.25f, 0.2f));
		Run(0.04f);
		Assert.True(door.switches.Last().switched);
		Assert.Equal(1.1f, hum.pitch);
		Fill(wall, new Color(0.65f, 0, 0));
		Run(0.9f);
		Assert.True(door.switches.Last().switched);
		Run(0.2f);
		Assert.False(door.switches.Last().switched);
	}

	[Fact]
	public void ScannerShowsTheColourItsRayHits()
	{
		GameObject s = Part("Scanner");
		s.AddComponent<Renderer>();
		s.AddComponent<ColorScanner>();
		CanvasPlane wall = Canvas(Part("Wall", 0, 0, 2));
		Run(0.02f);
		// Green is set at a point just in front of the wall, where the scanner's forward ray meets
		// it. One frame later the scanner's renderer shows that colour.
		wall.SetColor(new Vector3(0, 0, 1.9f), green);
		Run(0.02f);
		Assert.Equal(green, s.GetComponent<Renderer>().material.color);
	}

	[Fact]
	public void FollowSphereChasesItsColourLeavingBlackPaintAndDropsIt()
	{
		GameObject s = Part("Sphere");
		s.AddComponent<SphereCollider>();
		s.AddComponent<Rigidbody>().useGravity = false;
		s.AddComponent<Renderer>();
		AudioSource audio = s.AddComponent<AudioSource>();
		FollowSphere follow = s.AddComponent<FollowSphere>();
		follow.watchColor = red;
		follow.paintParticle_prefab = PaintPrefab();
		CanvasPlane wall = Canvas(Part("Wall", 0, 0, 3), 6, 6);
		// Run(0) activates the root but ticks no frame, so the wall is already red before any
		// frame runs.
		Run(0);
		Fill(wall, red);
		Run(0.1f);
		Vector3 v = s.rigidbody.velocity;
		// With red straight ahead, the sphere gains a z speed above 2 that is larger than its x or
		// y speed.
		Assert.True(v.z > 2 && v.z > System.Math.Abs(v.x) && v.z > System.Math.Abs(v.y));

		Fill(wall, Color.white);
		Run(0.02f);
		v = s.rigidbody.velocity;
		Run(0.8f);
		// Once the wall is white the sphere stops steering and keeps its velocity. Its audio pitch
		// is half its speed, and it leaves between 1 and 200 black pixels on the wall.
		Assert.Equal(v, s.rigidbody.velocity);
		Assert.Equal(v.magnitude / 2, audio.pitch, 3);
		Assert.InRange(Count(wall, Color.black), 1, 200);
	}

	/// <summary>
	/// Builds a Collectible box with one 8 by 8 CanvasPlane face at local z -0.5. Pixel coordinates
	/// on the face therefore run from 0 to 7.
	/// </summary>
	PaintableObject Sculpture(float z)
	{
		GameObject g = Part("Sculpture", 0, 0, z);
		g.tag = "Collectible";
		g.AddComponent<BoxCollider>();
		g.AddComponent<Rigidbody>().useGravity = false;
		Canvas(Part("Face", 0, 0, -0.5f, g)).texW = 8;
		g.transform.Find("Face").GetComponent<CanvasPlane>().texH = 8;
		return g.AddComponent<PaintableObject>();
	}

	[Fact]
	public void ObjectScannerHoldsAPlacedObjectUntilThePlayerTakesIt()
	{
		Probe check = Part("Check", 5).AddComponent<Probe>();
		Player player = BuildPlayer(0, 0, -2);
		GameObject s = Part("Scanner");
		s.AddComponent<BoxCollider>();
		Renderer glow = Part("Glow", 0, 0, 0, s).AddComponent<Renderer>();
		AudioSource sound = s.AddComponent<AudioSource>();
		ObjectScanner scanner = s.AddComponent<ObjectScanner>();
		scanner.targets = new[] { check.gameObject };
		scanner.onSound = new AudioClip();
		scanner.offSound = new AudioClip();
		PaintableObject sculpture = Sculpture(0);
		Run(1);
		// Placing the sculpture sends NoPainting and then NewPainting to the targets. It also
		// makes the sculpture kinematic, lifts it to between 0.3 and 0.45 with a tilt, turns the
		// glow green and plays onSound.
		Assert.Equal(new[] { "NoPainting", "NewPainting" }, check.paintings);
		Assert.True(sculpture.rigidbody.isKinematic);
		Assert.InRange(sculpture.transform.position.y, 0.3f, 0.45f);
		Assert.NotEqual(0, sculpture.transform.eulerAngles.x);
		Assert.Equal(new Color(0.12f, 1f, 0.06f, 0.4f), glow.material.GetColor("_TintColor"));
		Assert.Same(scanner.onSound, sound.clip);

		// Painting the placed sculpture sends exactly one more NewPainting within 0.6 seconds.
		sculpture.canvases[0].SetColor(sculpture.transform.position, red);
		Run(0.6f);
		Assert.Equal("NewPainting", check.paintings.Last());
		Assert.Equal(3, check.paintings.Count);

		// The player, two units away, takes the sculpture with Fire2. The scanner then sends
		// NoPainting, turns its glow red and plays offSound.
		Input.Press("Fire2");
		Run(0.04f);
		Assert.Equal("NoPainting", check.paintings.Last());
		Assert.Equal(new Color(1f, 0.1f, 0.1f, 0.4f), glow.material.GetColor("_TintColor"));
		Assert.Same(scanner.offSound, sound.clip);
	}

	[Fact]
	public void PaintingCheckMatchesTheReferenceInAnyOrientation()
	{
		Probe door = Part("Door", 5).AddComponent<Probe>();
		GameObject g = Part("Check");
		Part("Image", 0, 0, 0, g).AddComponent<Renderer>();
		AudioSource sound = g.AddComponent<AudioSource>();
		g.AddComponent<Activate>().receivers = new[] { door.gameObject };
		PaintingScan check = g.AddComponent<PaintingScan>();
		check.soundAccepted = new AudioClip();
		check.soundDenied = new AudioClip();
		// The 2 by 2 reference image is red in pixel (0, 0) and white everywhere else.
		check.reftx = new Texture2D(2, 2);
		for(int i = 0; i < 4; i++)
			check.reftx.SetPixel(i % 2, i / 2, i == 0 ? red : Color.white);
		PaintableObject sculpture = Sculpture(5);
		Run(0.02f);
		CanvasPlane face = sculpture.canvases[0];

		// A single red pixel at x 1 and at x 6, mirrored across the 8-wide face on row 2, both
		// pass the check. Each round first sends NoPainting, which switches the door off.
		foreach(int x in new[] { 1, 6 })
		{
			g.SendMessage("NoPainting");
			Assert.False(door.switches.Last().switched);
			Fill(face, Color.white);
			face.tex.SetPixel(x, 2, red);
			g.SendMessage("NewPainting", sculpture);
			Run(0.2f);
			Assert.True(door.switches.Last().switched);
			Assert.Same(check.soundAccepted, sound.clip);
		}

		// An all-green face fails the check, which switches the door off and plays soundDenied.
		Fill(face, green);
		g.SendMessage("NewPainting", sculpture);
		Run(0.2f);
		Assert.False(door.switches.Last().switched);
		Assert.Same(check.soundDenied, sound.clip);
	}
}
