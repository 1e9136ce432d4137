/*
 * Each frame, tints its own material with the canvas pixel colour where a forward ray hits layer
 * 9; the collider it hits must have a CanvasPlane.
 */
using UnityEngine;

public class ColorScanner : MonoBehaviour 
{
	private void Update ()
	{
		RaycastHit rh;
		if(Physics.Raycast(transform.position, transform.forward, out rh, Mathf.Infinity, 1 << 9))
		{
			Color c = rh.collider.GetComponent<CanvasPlane>().GetColor(rh.point);
			renderer.material.color = c;
		}
	}
}
