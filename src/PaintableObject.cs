/*
 * Gathers its child canvases' updated flags into canvasUpdated each frame. When updatePosition is
 * set and the object is painted, free and non-kinematic, it nudges itself up 0.005 units.
 */
using UnityEngine;

public class PaintableObject : MonoBehaviour 
{
	public bool canvasUpdated = false;
	public bool updatePosition;
	public bool isHeld;
	public CanvasPlane[] canvases;

	void Awake()
	{
		canvases = transform.GetComponentsInChildren<CanvasPlane>();
	}

	void Update()
	{
		bool u = false;
		for(int i = 0; i < canvases.Length; i++)
		{
			if(canvases[i].updated)
				u = true;
			// Every flag is cleared, so each upload counts once.
			canvases[i].updated = false;
		}
		if(u) canvasUpdated = true;
		if(updatePosition && u && !rigidbody.isKinematic && !isHeld)
			transform.position += Vector3.up * 0.005f;
	}
}
