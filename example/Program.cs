// The start: the host's part that the engine would do. It builds one small room in code, gives
// the input a player would and runs frames, printing what happens.
using System;
using UnityEngine;

class Program
{
	static Color red = new Color(1, 0, 0);
	static float clock;

	static void Main()
	{
		GameObject level = new GameObject("Room");
		// The root stays inactive while the parts are built, so no script wakes on a half-built
		// room; SetActive(true) then wakes the active ones together.
		level.SetActive(false);
		Player player = Room.BuildPlayer(level, 0, 1, 0);
		GameObject item = Room.Part("RedPaint", level, 0, 1, 3);
		item.AddComponent<BoxCollider>();
		Room.Part("Inner", item).AddComponent<Renderer>();
		item.AddComponent<PaintItem>().color = red;
		CanvasPlane wall = Room.Canvas(Room.Part("Wall", level, 0, 1, 8), 4, 3);

		// The detector looks at the wall from the side, where the gun will spray.
		GameObject detector = Room.Part("Detector", level, 2.3f, 0.8f, 5.9f);
		detector.transform.rotation = Quaternion.Euler(0, -45, 0);
		Room.Part("Beam", detector).AddComponent<Renderer>();
		Room.Part("Indicator", detector).transform.localScale = Vector3.one * 0.2f;
		AudioSource hum = detector.AddComponent<AudioSource>();
		GameObject door = Room.Part("Door", level, 3, 1, 10);
		door.AddComponent<AudioSource>();
		SlidePlatform slide = door.AddComponent<SlidePlatform>();
		slide.offPos = door.transform.position;
		slide.onPos = slide.offPos + Vector3.up * 3;
		detector.AddComponent<Activate>().receivers = new[] { door };
		detector.AddComponent<ColorDetector>().detectColor = red;
		GameObject portal = Room.Part("Portal", level, 3, 1, 12);
		Room.Part("Glow", portal);
		portal.AddComponent<BoxCollider>();
		portal.AddComponent<NextLevel>().nextLevelName = "Level2";
		level.SetActive(true);

		Say("the player walks to the red paint");
		Walk(player, new Vector3(0, 1, 3));
		Say("collected " + player.paintGenerator.paintColor + ", the paint gun is out: " + player.paintGun.activeSelf);

		Say("the player holds PaintStrength, aimed at the wall");
		Input.SetAxis("PaintStrength", 1);
		// Paints until the hum's pitch equals 1.1f or until 500 frames (10 simulated seconds) have
		// run, printing progress every tenth frame.
		for(int i = 0; hum.pitch != 1.1f && i < 500; i++)
		{
			Run(1);
			if(i % 10 == 0)
				Say("the wall has " + Red(wall) + " red pixels, the Target is at " + player.transform.Find("Target").position);
		}
		// Axes keep their value across Ticks, so the axis has to be set back to 0 to end the
		// spraying input.
		Input.SetAxis("PaintStrength", 0);
		Say("the detector sees red and switches on; the wall has " + Red(wall) + " red pixels");

		// Four rounds of 20 frames run 1.6 simulated seconds and print the door's position every
		// 0.4 s.
		for(int i = 0; i < 4; i++)
		{
			Say("the door is at " + door.transform.position);
			Run(20);
		}
		Say("the door is at " + door.transform.position + "; the player walks through the portal");
		Walk(player, portal.transform.position);
	}

	static void Walk(Player player, Vector3 to)
	{
		Vector3 from = player.transform.position;
		// Fifty lerp steps of 1/50, one frame each, move the player straight to the target, so
		// step 25 is halfway; a level load ends the walk early.
		for(int i = 1; i <= 50 && Application.loadedLevelName == null; i++)
		{
			player.transform.position = Vector3.Lerp(from, to, i / 50f);
			Run(1);
		}
	}

	static void Run(int frames)
	{
		for(int i = 0; i < frames; i++)
		{
			Engine.Tick(0.02f);
			clock += 0.02f;
		}
	}

	static int Red(CanvasPlane canvas)
	{
		int n = 0;
		// A pixel counts when its green channel is below 0.2. Red (1,0,0) counts and white (1,1,1)
		// does not, though black or blue would count as well.
		for(int y = 0; y < canvas.texH; y++)
			for(int x = 0; x < canvas.texW; x++)
				if(canvas.tex.GetPixel(x, y).g < 0.2f)
					n++;
		return n;
	}

	static void Say(string what)
	{
		// The clock is right-aligned in five characters with two decimals, so 1.6 prints as "
		// 1.60".
		Console.WriteLine("{0,5:F2}s  {1}", clock, what);
	}
}
