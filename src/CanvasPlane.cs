/*
 * Keeps a paintable texture on a plane. Paint particles on layer 8 splash random pixels around
 * where they hit, and paint fields on layer 11 flood the whole texture. Other scripts read or
 * write pixels by world point. Pixel writes only mark the texture dirty; Update uploads it once
 * per frame with Apply and raises updated, which PaintableObject polls and clears.
 */
using System;
using UnityEngine;

public class CanvasPlane : MonoBehaviour 
{
	public int texW = 32;
	public int texH = 32;
	public float alpha = 1.0f;
	/// <summary>
	/// Raised after each texture upload; readers clear it themselves.
	/// </summary>
	public bool updated = false;
	public GameObject paintBurst;
	public bool canvasEnabled = false;
	bool texChanged = false;

	public Texture2D tex;

	public void ChangedTex()
	{
		texChanged = true;
	}

	void Awake ()
	{
		// With canvasEnabled off, no texture is built and the collider is disabled, so no raycasts
		// or triggers reach this canvas.
		if(canvasEnabled)
		{
			tex = new Texture2D(texW, texH);
			tex.wrapMode = TextureWrapMode.Clamp;
			for(int y = 0; y < texH; y++)
			{
				for(int x = 0; x < texW; x++)
				{
					tex.SetPixel(x, y, Color.white);
				}
			}

			renderer.material.mainTexture = tex;
			tex.Apply();
		}
		else
		{
			collider.enabled = false;
		}
	}

	void Update()
	{
		if(texChanged)
		{
			tex.Apply();
			texChanged = false;
			updated = true;
		}
	}

	public Color GetColor(Vector3 point)
	{
		// The plane's local coordinates span -0.5 to 0.5, so adding 0.5 maps them to 0 to 1, and x
		// is mirrored. Example on a 32x32 texture: local (0.25, -0.5) becomes (0.75, 0), which
		// gives pixel ((1-0.75)*32, 0) = (8, 0).
		Vector3 localPoint = transform.InverseTransformPoint(point) + new Vector3(0.5f, 0.5f, 0);
		return tex.GetPixel((int)((1 - Mathf.Clamp01(localPoint.x)) * texW), (int)(Mathf.Clamp01(localPoint.y) * texH));
	}

	public void SetColor(Vector3 point, Color c)
	{
		Vector3 localPoint = transform.InverseTransformPoint(point) + new Vector3(0.5f, 0.5f, 0);
		tex.SetPixel((int)((1 - Mathf.Clamp01(localPoint.x)) * texW), (int)(Mathf.Clamp01(localPoint.y) * texH), c);
		texChanged = true;
	}

	public void SetColor(Vector3 point, Color c, int range)
	{
		Vector3 localPoint = transform.InverseTransformPoint(point) + new Vector3(0.5f, 0.5f, 0);
		// Paints a square of offsets from -range to range-1 on each axis, so range 2 covers 16
		// pixels, and clamping keeps it at the texture edges.
		for(int y = -range; y < range; y++)
		{
			for(int x = -range; x < range; x++)
			{
				tex.SetPixel(Mathf.Clamp(x + (int)((1 - Mathf.Clamp01(localPoint.x)) * texW), 0, texW), 
				             Mathf.Clamp(y + (int)(Mathf.Clamp01(localPoint.y) * texH), 0, texH), 
				             c);
			}
		}
		texChanged = true;
	}

	void OnTriggerEnter(Collider collider)
	{
		// Only objects on layer 8 paint, and such objects are expected to carry a PaintParticle.
		if(collider.gameObject.layer != 8) return;
		
		PaintParticle pp = collider.gameObject.GetComponent<PaintParticle>();

		GameObject p = (GameObject) Instantiate(paintBurst);
		p.transform.position = collider.transform.position;
		p.particleSystem.Stop();
		p.particleSystem.Clear();
		p.particleSystem.startColor = pp.paintColor;
		p.particleSystem.Play ();

		// The 32 scattered pixels fall within twice the particle size: the first 16 spread over
		// half that distance and the rest over all of it, plus up to 0.01 of jitter in texture
		// space.
		float s = pp.size * 2;
		Vector3 point = collider.transform.position;
		Color col = pp.paintColor;
		Color fcolor = new Color(col.r, col.g, col.b, alpha);
		for (int i = 0; i < 32; i++) 
		{
			Vector3 cursorPoint = transform.InverseTransformPoint(point 
			                                                      + new Vector3(UnityEngine.Random.Range(-s,s), 
			                                                                    UnityEngine.Random.Range(-s,s), 
			                                                                    UnityEngine.Random.Range(-s,s)) * (i < 16 ? 0.5f : 1)) + new Vector3(0.5f, 0.5f, 0);
			tex.SetPixel((int)((1 - Mathf.Clamp01(cursorPoint.x + UnityEngine.Random.Range(-0.01f, 0.01f))) * texW), 
			             (int)(Mathf.Clamp01(cursorPoint.y + UnityEngine.Random.Range(-0.01f, 0.01f))*texH), 
			             fcolor);
		}
		texChanged = true;
		// Clearing wasFilled lets a later paint field flood the canvas again, even with the same
		// colour.
		wasFilled = false;
		Destroy(collider.gameObject);
	}

	Color lastFill;
	bool wasFilled = false;
	void OnTriggerStay(Collider collider)
	{
		if(collider.gameObject.layer != 11) return;
		PaintField pf = collider.GetComponent<PaintField>();
		// Skips the flood while the canvas already shows this field's colour.
		if(wasFilled && pf.color == lastFill) return;
		// Floods only when the field's bounds hold both the min and max corners of this canvas's
		// bounds, that is, when the canvas is wholly inside the field.
		if(collider.bounds.Contains(this.collider.bounds.min) && collider.bounds.Contains(this.collider.bounds.max))
		{
			for(int y = 0; y < texH; y++)
			{
				for(int x = 0; x < texW; x++)
				{
					tex.SetPixel(x, y, pf.color);
				}
			}
			texChanged = true;
			wasFilled = true;
			lastFill = pf.color;
		}
	}
}
