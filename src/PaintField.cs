/*
 * A coloured paint volume. While a collider stays inside, it casts rays down through its height at
 * both x edges. The rays are spread along z around the collider, and each canvas they hit gets a
 * range-2 square of this colour. CanvasPlane also reads color to flood canvases that sit wholly
 * inside.
 */
using UnityEngine;

public class PaintField : MonoBehaviour 
{
	public Color color;

	void Awake()
	{
		SetColor(color);
	}

	void SetColor(Color c)
	{
		color = c;
		// The tint is shown at half brightness with 0.2 alpha.
		renderer.material.SetColor("_TintColor", 
		                            new Color(c.r*0.5f, c.g*0.5f, c.b*0.5f, 0.2f));
	}

	void OnTriggerStay(Collider collider)
	{
		for(int d = 0; d < 2; d++){
			for(float s = -1; s < 1; s+=0.2f) {
				// s steps from -1 by 0.2 for about ten steps. With two edges, that is roughly
				// twenty raycasts per staying collider per physics step.
				foreach(RaycastHit rh in Physics.RaycastAll(transform.position + (Vector3.up * (transform.localScale.y / 2f)) + 
				                                            (d == 0 ? -1 : 1) * Vector3.left * (transform.localScale.x / 2f) + 
				                                            new Vector3(0,0,transform.InverseTransformPoint(collider.transform.position).z + collider.transform.localScale.magnitude / 2 * s), 
				      							      Vector3.down, transform.localScale.y, 
				      							      1 << 9))
				{
					rh.collider.GetComponent<CanvasPlane>().SetColor(rh.point, color, 2);
				}
			}
		}
	}
}
