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
		return Room.Part(name, parent ?? root, x, y, z);
	}

	protected Player BuildPlayer(float x = 0, float y = 0, float z = 0)
	{
		return Room.BuildPlayer(root, x, y, z);
	}

	// A paint particle as a generator fires it.
	protected static GameObject Shoot(Vector3 from, Vector3 velocity, Color color)
	{
		GameObject p = (GameObject)UnityEngine.Object.Instantiate(Room.PaintPrefab());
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
