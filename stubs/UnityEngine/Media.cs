// A plain stand-in for the game engine, which these machines do not have: textures keep real
// pixels; renderers, materials, particles and audio only keep what they are told.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture2D : Object
	{
		Color[] pixels;
		public TextureWrapMode wrapMode;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public int width { get; private set; }
		public int height { get; private set; }

		public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }
		public void SetPixel(int x, int y, Color color) { pixels[Index(x, y)] = color; }
		/// <summary>
		/// Does nothing in this stub. Unity's Apply uploads the pixel changes to the GPU.
		/// </summary>
		public void Apply() {}

		int Index(int x, int y)
		{
			if(wrapMode == TextureWrapMode.Clamp)
				return Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1);
			return (y % height + height) % height * width + (x % width + width) % width;
		}
	}

	public class Material
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Texture2D mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2(1, 1);

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetColor(string name, Color color) { colors[name] = color; }
		public Color GetColor(string name) { return colors.GetValueOrDefault(name, Color.white); }

		internal Material Copy()
		{
			Material m = (Material)MemberwiseClone();
			m.colors = new Dictionary<string, Color>(colors);
			return m;
		}
	}

	public class Renderer : Component
	{
		public Material material = new Material();

		// Each copy gets a material of its own.
		internal override Component CopyTo(GameObject g)
		{
			Renderer r = (Renderer)base.CopyTo(g);
			r.material = material.Copy();
			return r;
		}
	}

	public class ParticleSystem : Component
	{
		public Color startColor;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// Clear removes no particles here, unlike Unity's.
		/// </summary>
		public void Clear() {}
	}

	public class AudioClip : Object {}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float pitch = 1;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// No sound plays, and isPlaying stays true until Stop, while Unity's ends with the clip.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
