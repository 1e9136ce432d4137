/*
 * Captures a paintable object that enters its trigger, floats and spins it above the scanner, and
 * sends "NewPainting" with it to every target. Targets get "NoPainting" at startup and when the
 * captured object reports isHeld. A coroutine polls every half second and sends the object again
 * once its canvases change. The glow is red while empty and green while holding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectScanner : MonoBehaviour
{
	public GameObject[] targets;
	public AudioClip offSound, onSound;
	PaintableObject heldObject;
	Transform glow;

	void Awake()
	{
		glow = transform.Find("Glow");
		foreach(GameObject g in targets)
		{
			g.SendMessage("NoPainting");
		}
	}

	IEnumerator Start()
	{
		for(;;)
		{
			yield return new WaitForSeconds(0.5f);
			// Clearing canvasUpdated after sending means each change is announced once.
			if(heldObject != null && heldObject.canvasUpdated)
			{
				Debug.Log("Detected painting change!");
				foreach(GameObject g in targets)
				{
					g.SendMessage("NewPainting", heldObject);
				}
				heldObject.canvasUpdated = false;
			}
		}
	}
	
	void Update () 
	{
		glow.localEulerAngles = new Vector3(270, UnityEngine.Random.Range(0f, 360f), 0f);

		// The object's rigidbody is left kinematic on release.
		if(heldObject != null && heldObject.isHeld)
		{
			audio.clip = offSound;
			audio.Play();
			heldObject = null;
			foreach(GameObject g in targets)
			{
				g.SendMessage("NoPainting");
			}
		}

		if(heldObject != null)
		{
			// Lerping by deltaTime closes that fraction of the gap each frame, about 1/60 at 60
			// fps, toward a point 0.6 units above the scanner.
			heldObject.transform.position = Vector3.Lerp(heldObject.transform.position, 
			                                             transform.position + Vector3.up * 0.6f, Time.deltaTime);
			// Turns 50 degrees per second about each axis.
			heldObject.transform.rotation *= Quaternion.Euler(Vector3.one * Time.deltaTime*50);
		}

		if(heldObject == null)
		{
			glow.renderer.material.SetColor("_TintColor", new Color(1f, 0.1f, 0.1f, 0.4f));
		}
		else
		{
			glow.renderer.material.SetColor("_TintColor", new Color(0.12f, 1f, 0.06f, 0.4f));
		}
	}

	void OnTriggerStay(Collider c)
	{
		// Only one object is captured at a time.
		if(heldObject != null)
			return;
		
		if(c.GetComponent<PaintableObject>() != null) 
		{
			if(!c.GetComponent<PaintableObject>().isHeld)
			{
				audio.clip = onSound;
				audio.Play();
				heldObject = c.GetComponent<PaintableObject>();
				// Making it kinematic stops physics from fighting the lerp.
				heldObject.rigidbody.isKinematic = true;
				foreach(GameObject g in targets)
				{
					g.SendMessage("NewPainting", heldObject);
				}
			}
		}
	}
}
