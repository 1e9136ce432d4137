using UnityEngine;

/// <summary>
/// The parts of a room as a level holds them, built in code: the start and the tests build their
/// scenes from these under an inactive root and then activate it.
/// </summary>
public static class Room
{
	public static GameObject Part(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	// An inactive object outside the level stands in for a prefab.
	public static GameObject Prefab(string name)
	{
		GameObject g = new GameObject(name);
		g.SetActive(false);
		return g;
	}

	public static GameObject PaintPrefab()
	{
		GameObject g = Prefab("PaintParticle");
		g.layer = 8;
		g.transform.localScale = Vector3.one * 0.1f;
		g.AddComponent<SphereCollider>();
		g.AddComponent<Rigidbody>().useGravity = false;
		g.AddComponent<Renderer>();
		g.AddComponent<PaintParticle>();
		return g;
	}

	// A canvas: a thin box on layer 9 whose local XY square takes the paint.
	public static CanvasPlane Canvas(GameObject g, float width = 1, float height = 1)
	{
		g.layer = 9;
		g.transform.localScale = new Vector3(width, height, 0.2f);
		g.AddComponent<BoxCollider>();
		g.AddComponent<Renderer>();
		CanvasPlane canvas = g.AddComponent<CanvasPlane>();
		canvas.canvasEnabled = true;
		canvas.paintBurst = Prefab("PaintBurst");
		canvas.paintBurst.AddComponent<ParticleSystem>();
		return canvas;
	}

	// The player: an inactive paint gun with its Color and Generator, the screen canvas between
	// the eye and the gun, a Target marker and the collect sound.
	public static Player BuildPlayer(GameObject level, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = Part("Player", level, x, y, z);
		g.AddComponent<BoxCollider>();
		GameObject gun = Part("PaintGun", g, 0.3f, -0.2f, 0.5f);
		gun.SetActive(false);
		Part("Color", gun).AddComponent<Renderer>();
		Generate generator = Part("Generator", gun, 0, 0, 0.3f).AddComponent<Generate>();
		generator.obj = PaintPrefab();
		generator.externBuildup = true;
		generator.time = 0.04f;
		generator.velocity = 5;
		Part("Target", g);
		Player player = g.AddComponent<Player>();
		player.paintGun = gun;
		player.paintGenerator = generator;
		player.screenPaint = Canvas(Part("Screen", g, 0, 0, 0.2f), 0.4f, 0.3f);
		player.collectPaint = g.AddComponent<AudioSource>();
		return player;
	}
}
