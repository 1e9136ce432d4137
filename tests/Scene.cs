using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds its scene in code under an inactive root, as a level would hold it; the first
/// Run activates it and then runs frames of 0.02 seconds.
/// </summary>
public abstract class Scene
{
	protected readonly GameObject root;
	protected static readonly Color red = new Color(1, 0, 0), green = new Color(0, 1, 0);

	protected Scene()
	{
		Engine.Clear();
		Probe.awoken.Clear();
		root = new GameObject("Level");
		root.SetActive(false);
	}

	protected GameObject Part(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = (parent ?? root).transform;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	// An inactive object outside the level stands in for a prefab.
	protected static GameObject Prefab(string name)
	{
		GameObject g = new GameObject(name);
		g.SetActive(false);
		return g;
	}

	protected static GameObject PaintPrefab()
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
	protected static CanvasPlane Canvas(GameObject g, float width = 1, float height = 1)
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

	// The player as a level holds it: an inactive paint gun with its Color and Generator, the
	// screen canvas between the eye and the gun, a Target marker and the collect sound.
	protected Player BuildPlayer(float x = 0, float y = 0, float z = 0)
	{
		GameObject g = Part("Player", x, y, z);
		g.AddComponent<BoxCollider>();
		GameObject gun = Part("PaintGun", 0.3f, -0.2f, 0.5f, g);
		gun.SetActive(false);
		Part("Color", 0, 0, 0, gun).AddComponent<Renderer>();
		Generate generator = Part("Generator", 0, 0, 0.3f, gun).AddComponent<Generate>();
		generator.obj = PaintPrefab();
		generator.externBuildup = true;
		generator.time = 0.04f;
		generator.velocity = 5;
		Part("Target", 0, 0, 0, g);
		Player player = g.AddComponent<Player>();
		player.paintGun = gun;
		player.paintGenerator = generator;
		player.screenPaint = Canvas(Part("Screen", 0, 0, 0.2f, g), 0.4f, 0.3f);
		player.collectPaint = g.AddComponent<AudioSource>();
		return player;
	}

	// A paint particle as a generator fires it.
	protected static GameObject Shoot(Vector3 from, Vector3 velocity, Color color)
	{
		GameObject p = (GameObject)UnityEngine.Object.Instantiate(PaintPrefab());
		p.transform.position = from;
		p.rigidbody.velocity = velocity;
		p.GetComponent<PaintParticle>().Init(color);
		return p;
	}

	protected static void Fill(CanvasPlane canvas, Color color)
	{
		for(int y = 0; y < canvas.texH; y++)
			for(int x = 0; x < canvas.texW; x++)
				canvas.tex.SetPixel(x, y, color);
	}

	protected static int Count(CanvasPlane canvas, Color color)
	{
		int n = 0;
		for(int y = 0; y < canvas.texH; y++)
			for(int x = 0; x < canvas.texW; x++)
				if(Mathf.Max(Mathf.Abs(canvas.tex.GetPixel(x, y).r - color.r), Mathf.Abs(canvas.tex.GetPixel(x, y).g - color.g), Mathf.Abs(canvas.tex.GetPixel(x, y).b - color.b)) <= 0.15f)
					n++;
		return n;
	}

	protected void Run(float seconds)
	{
		root.SetActive(true);
		for(int i = 0; i < System.Math.Round(seconds / 0.02f); i++)
			Engine.Tick(0.02f);
	}
}

/// <summary>
/// A test script: records that it woke, what enters its trigger and the messages it receives.
/// </summary>
public class Probe : MonoBehaviour
{
	public static List<Probe> awoken = new List<Probe>();
	public List<GameObject> entered = new List<GameObject>();
	public List<SwitchData> switches = new List<SwitchData>();
	public List<string> paintings = new List<string>();

	void Awake()
	{
		awoken.Add(this);
	}

	void NewPainting(PaintableObject obj)
	{
		paintings.Add("NewPainting");
	}

	void NoPainting()
	{
		paintings.Add("NoPainting");
	}

	void OnTriggerEnter(Collider c)
	{
		entered.Add(c.gameObject);
	}

	void Switch(SwitchData sd)
	{
		switches.Add(sd);
	}
}
