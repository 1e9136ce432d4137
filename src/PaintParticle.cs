/*
 * Holds a paint blob's colour and size.
 */
using UnityEngine;

public class PaintParticle : MonoBehaviour 
{
	public bool permanent = false;
	public Color paintColor { get; private set; }
	public float size { get; private set; }

	public void Init(Color c)
	{
		// Each channel is jittered by up to 0.1 without clamping, so black can yield slightly
		// negative channels. Alpha stays 1.
		paintColor = new Color(c.r + Random.Range(-0.1f, 0.1f), c.g + Random.Range(-0.1f, 0.1f), 
		                       c.b + Random.Range(-0.1f, 0.1f));
		renderer.material.color = paintColor;
	}

	void Start()
	{
		// Size is the collider radius scaled by x. It is set in Start, so it reads 0 before the
		// first frame.
		size = GetComponent<SphereCollider>().radius * transform.localScale.x;
	}
}
