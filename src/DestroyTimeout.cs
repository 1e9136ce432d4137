/*
 * Destroys its GameObject a set number of seconds after it is enabled, starting a new timer on
 * each enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroyTimeout : MonoBehaviour 
{
	public float seconds;

	void OnEnable()
	{
		StartCoroutine(Timer());
	}

	IEnumerator Timer()
	{
		yield return new WaitForSeconds(seconds);
		Destroy(gameObject);
	}
}
