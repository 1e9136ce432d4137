/*
 * Rolls a sphere toward canvas spots whose colour is within 0.3 of watchColor on every channel.
 * With no target, it tries up to 16 random ray directions, each 5 units long, per frame. With a
 * target, it pushes toward it, fires one black paint particle toward it each frame, and re-probes
 * up to 16 points around it. It drops the target when none of those points still matches.
 */
using System;
using UnityEngine;

public class FollowSphere : MonoBehaviour
{
	public GameObject paintParticle_prefab;
	private bool hasPoint = false;
	private Vector3 targetPoint;
	public Color watchColor;
	private float jitter = 1f;

	void Awake()
	{
		renderer.material.SetColor("_SpecColor", watchColor);
	}

	void Update()
	{
		// Pitch follows speed: at 4 units per second the pitch is 2.
		audio.pitch = rigidbody.velocity.magnitude / 2;

		if(hasPoint)
		{
			Vector3 tgtDir = (targetPoint - transform.position).normalized;
			rigidbody.AddForce(tgtDir * 75);

			GameObject pp = (GameObject) Instantiate(paintParticle_prefab);
			pp.transform.position = transform.position;
			pp.GetComponent<PaintParticle>().Init(Color.black);
			// Launch speed is 6 toward the target, plus up to jitter on each axis.
			pp.rigidbody.velocity = tgtDir*6f + new Vector3(UnityEngine.Random.Range(-jitter,jitter), 
			                                                UnityEngine.Random.Range(-jitter,jitter), 
			                                                UnityEngine.Random.Range(-jitter,jitter));

			// i is declared outside the loop, so ending at 16 means every probe failed.
			int i = 0;
			for (; i < 16; i++) 
			{
				float s = 1;
				// Each probe aims at a random point within 1 unit of the target on each axis.
				Vector3 newDir = (targetPoint + new Vector3(UnityEngine.Random.Range(-s, s), 
				                                            UnityEngine.Random.Range(-s, s), 
				                                            UnityEngine.Random.Range(-s, s)) 
					- transform.position).normalized;

				if(SearchForPoint(newDir))
					break;
			}
			if (i == 16)
				hasPoint = false;
		}
		else
		{
			for (int i = 0; i < 16; i++) {
				if (SearchForPoint(new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f))))
					break;
			}
		}
	}

	bool SearchForPoint(Vector3 direction)
	{
		RaycastHit rh;
		
		// Probes only layer 9 within 5 units, and the hit collider must have a CanvasPlane. On a
		// match, targetPoint and hasPoint are set as a side effect.
		if(Physics.Raycast(transform.position, direction, out rh, 5f, 1 << 9))
		{
			Color c = rh.collider.GetComponent<CanvasPlane>().GetColor(rh.point);
			if(Mathf.Max(Mathf.Abs(c.r - watchColor.r), Mathf.Abs(c.g - watchColor.g), Mathf.Abs(c.b - watchColor.b)) <= 0.3f)
			{
				targetPoint = rh.point;
				hasPoint = true;
				return true;
			}
		}
		return false;
	}
}
