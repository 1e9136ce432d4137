/*
 * While active, launches layer 8 bodies entering its trigger along its forward axis at strength. A
 * Switch message toggles it and sets the tint, with alpha 0.5 when on and 0.15 when off.
 */
using System;
using UnityEngine;

public class PaintRedirector : MonoBehaviour 
{
	public float strength = 10;
	public bool active = true;
	int particlePresent = 0;
	
	void OnTriggerEnter (Collider c)
	{
		if(!active) return;
		if(c.gameObject.layer == 8) 
		{
			c.rigidbody.velocity = transform.forward * strength;
			// The counter only records arrivals since the last Update, which resets it.
			particlePresent++;
		}
	}

	void Switch(SwitchData sd)
	{
		active = sd.switched;
		renderer.material.color = new Color(sd.color.r,sd.color.g,sd.color.b, (sd.switched ? 0.5f : 0.15f));
	}

	void Update()
	{
		if(particlePresent > 0)
		{
			transform.localScale = new Vector3(UnityEngine.Random.Range(0.9f, 1.1f), UnityEngine.Random.Range(0.9f, 1.1f), UnityEngine.Random.Range(0.9f, 1.1f));
			particlePresent = 0;
			// Pitch climbs 3 per second up to 1, so it takes a third of a second from silence. It
			// falls 2 per second down to 0.
			audio.pitch = Mathf.Min(audio.pitch + Time.deltaTime * 3, 1);
		}
		else
		{
			audio.pitch = Mathf.Max(audio.pitch - Time.deltaTime * 2, 0);
		}
	}
}
