/*
 * Emits paint particles along its forward axis every time seconds. Launch speed is the current
 * velocity plus a random spread of velocity/12 per axis. A Switch message turns generation on or
 * off. Without externBuildup, the speed ramps between 0 and velocity; with it, the speed is
 * velocity times externIntensity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Generate : MonoBehaviour 
{
	public Color paintColor;
	public bool generate;
	public bool externBuildup;
	public GameObject obj;
	public float time, velocity;
	public float externIntensity;
	float currentVelocity;
	
	void Switch(SwitchData sd)
	{
		generate = sd.switched;

		// In extern mode, switching on gives velocity*velocity before the clamp in Update. For
		// example, 5 gives 25, clamped to 5, while 0.5 gives 0.25.
		externIntensity = generate ? velocity : 0;
	}

	void Update()
	{
		if(!externBuildup) 
		{
			if(currentVelocity < velocity && generate)
			{
				// Adding deltaTime*velocity each frame reaches full speed from zero in about one
				// second, and ramps back down at the same rate.
				currentVelocity += Time.deltaTime * velocity;
			}
			if(currentVelocity > 0 && !generate)
			{
				currentVelocity -= Time.deltaTime * velocity;
			}
		}
		else
		{
			currentVelocity = velocity * externIntensity;
		}
		currentVelocity = Mathf.Clamp(currentVelocity, 0f, velocity);
	}

	IEnumerator Start () 
	{
		for(;;)
		{
			// Particles keep spawning while the speed ramps down, each one slower, until the speed
			// reaches 0.
			if(currentVelocity > 0) 
			{
				GameObject gm = (GameObject) Instantiate(obj);
				gm.transform.position = transform.position;
				gm.rigidbody.velocity = transform.forward * currentVelocity + new Vector3(UnityEngine.Random.Range(-velocity / 12, velocity/ 12), 
				                                             UnityEngine.Random.Range(-velocity/12, velocity/12), 
				                                             UnityEngine.Random.Range(-velocity/12, velocity/12));
				gm.GetComponent<PaintParticle>().Init(paintColor);
			}
			yield return new WaitForSeconds(time);
		}
	}
}
