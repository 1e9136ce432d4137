/*
 * Runs a timed sequence: the object rises at 4*timeModifier and widens in x and z at
 * timeModifier*sizeModifier. After 15 s, timeModifier drops to 0.2. Four seconds later it becomes
 * 4, with size 30, so growth is 120 units per second, and audio plays. The camera jumps far away
 * after 0.15 s, and "Lobby" loads 6 s later.
 */
using UnityEngine;
using System.Collections;

public class SomethingAnimate : MonoBehaviour 
{
	public Transform camera;
	public float timeModifier;
	float sizeModifier;

	IEnumerator Start () 
	{
		sizeModifier = 0.5f;
		yield return new WaitForSeconds(15);
		timeModifier = 0.2f;
		yield return new WaitForSeconds(4);
		timeModifier = 4;
		sizeModifier = 30;
		audio.Play();
		yield return new WaitForSeconds(0.15f);
		camera.position = Vector3.one * 10000;
		yield return new WaitForSeconds(6);	

		Application.LoadLevel("Lobby");
	}

	void Update () 
	{
		transform.position = new Vector3(transform.position.x, transform.position.y + Time.deltaTime * timeModifier * 4, transform.position.z);
		transform.localScale = new Vector3(transform.localScale.x + Time.deltaTime * timeModifier*sizeModifier, transform.localScale.y, transform.localScale.z + Time.deltaTime * timeModifier*sizeModifier);
	}
}
