/*
 * Tracks objects tagged "Collectible" that are inside this trigger. It adds each one while it
 * stays and removes it when it leaves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CollectObjects : MonoBehaviour 
{
	public List<GameObject> objects;

	void Awake()
	{
		objects = new List<GameObject>();
	}

	void OnTriggerStay(Collider c)
	{
		if(c.tag != "Collectible")
			return;
		Debug.Log("Entered trigger: " + c.name);
		// OnTriggerStay fires on every physics step, so the Contains check keeps out duplicates.
		if(!objects.Contains(c.gameObject))
			objects.Add(c.gameObject);
	}

	void OnTriggerExit(Collider c)
	{
		if(c.tag != "Collectible")
			return;
		Debug.Log("Left trigger: " + c.name);
		objects.Remove(c.gameObject);
	}
}
